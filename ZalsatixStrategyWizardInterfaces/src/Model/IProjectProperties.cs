using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// contains project  properties container
    /// </summary>
    public interface IProjectProperties : IEnumerable<IProjectProperty>
    {
        //property count
        int Count
        {
            // Property count; valid indexes run from 0 to Count minus 1.
            get;
        }

        /// <summary>
        /// Gets container item by its ID
        /// </summary>
        /// <param name="iID">unique item's ID</param>
        /// <returns>property ont found if null</returns>
        IProjectProperty GetByID(ProjectProperties iID);

        /// <summary>
        /// Gets container item by its index
        /// </summary>
        /// <param name="iIndex">item misition starting with 0</param>
        /// <returns>property ont found if null</returns>
        IProjectProperty GetByIndex(int iIndex);
    }
}
