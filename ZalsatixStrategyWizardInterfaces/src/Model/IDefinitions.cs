using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// represents container of something
    /// </summary>
    public interface IDefinitions : IEnumerable<IModelEntity>, IValidate
    {
        //how much entities does container contain
        int Count
        {
            // Valid indexes for GetByIndex run from 0 to Count minus 1.
            get;
        }

        /// <summary>
        /// Gets the entity by its identifier
        /// </summary>
        /// <param name="sID">identifier</param>
        /// <returns>null if not found</returns>
        IModelEntity GetByID(string sID);

        /// <summary>
        /// Gets the entity by its index
        /// </summary>
        /// <param name="iIndex">index, starting from 0</param>
        /// <returns>null if not found</returns>
        IModelEntity GetByIndex(int iIndex);

        /// <summary>
        /// Gets the entity by its name.
        /// </summary>
        /// <param name="sName">name</param>
        /// <returns>null if not found</returns>
        IModelEntity GetByName(string sName);
    }
}
