using System;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Contains event agruments which is passed to the event handler when error occured in some entity.
    /// </summary>
    public class ValidationErrorEvArgs : EventArgs
    {
        #region construction
        /// <summary>
        /// The entity holding the bad data, so the UI can point to it; stored as given, may be
        /// null.
        /// </summary>
        private IModelEntity mInvalidEntity;
        private string mDescription;

        //Constructs object.
        //invalidEntity - reference to entity which has incorrect data
        //sValidationDescription - validation error descritpion
        public ValidationErrorEvArgs(IModelEntity invalidEntity, string sValidationDescription)
        {
            // Both values are stored unchanged and cannot be altered later.
            mInvalidEntity = invalidEntity;
            mDescription = sValidationDescription;
        }
        #endregion construction

        //reference to entity which has incorrect data
        public IModelEntity InvalidEntity
        {
            get
            {
                return mInvalidEntity;
            }
        }

        //validation error descritpion
        public string Description
        {
            get
            {
                return mDescription;
            }
        }
    }
}
