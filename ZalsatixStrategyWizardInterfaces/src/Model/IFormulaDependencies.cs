using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// collection of model entities, which are being used in the particular formula.
    /// </summary>
    public interface IFormulaDependencies : IEnumerable<IFormulaDependency>
    {
        /// <summary>
        /// finds dependency by entity ID
        /// </summary>
        IFormulaDependency GetByModelEntityID(string sID);

        /// <summary>
        /// finds dependency by entity name
        /// </summary>
        IFormulaDependency GetByModelEntityName(string sName);
    }
}
