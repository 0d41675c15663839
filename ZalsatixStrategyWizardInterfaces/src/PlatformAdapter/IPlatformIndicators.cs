using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents platform indicators container
    /// </summary>
    public interface IPlatformIndicators : IEnumerable<IPlatformIndicator>
    {
        /// <summary>
        /// Gets the platform indicator by its ID
        /// </summary>
        /// <param name="sID">platform indicator id</param>
        /// <returns>platform indicator if found, NULL if not</returns>
        IPlatformIndicator GetByID(string sID);
    }
}
