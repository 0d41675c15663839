using System;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Services
{
    /// <summary>
    /// Generates identifier for project entities
    /// </summary>
    internal class IDGenerator
    {
        #region Fields
        /// <summary>
        /// Service instance (singletone)
        /// </summary>
        private static IDGenerator msInstance;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        private IDGenerator()
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Returns single instnace of the object
        /// </summary>
        public static IDGenerator Instance
        {
            get
            {
                // Lazy creation is not synchronized, the same as for the formulas constructor.
                if (msInstance == null)
                    msInstance = new IDGenerator();
                return msInstance;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns unused id for model entity
        /// </summary>
        /// <param name="entities">Entity collection for which generated id will be used</param>
        /// <returns>New not used id.</returns>
        public String GetNextID(IDefinitions entities)
        {
            // The entity collection is not consulted; uniqueness rests only on GUID generation.
            return Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Returns unused global id for any entity. Global id cannot be reverted.
        /// </summary>
        public String GetGlobalID()
        {
            return Guid.NewGuid().ToString();
        }
        /// <summary>
        /// Resets all id's in projec
        /// </summary>
        /// <param name="entities">Entity collection for which generated id will be used</param>
        public void Clear(IDefinitions entities)
        {
        }
        #endregion
    }
}
