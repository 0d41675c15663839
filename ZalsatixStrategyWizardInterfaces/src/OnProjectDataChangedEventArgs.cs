using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Encapsulates event arguments which are passed to the event handler when project's data changed
    /// </summary>
    public class OnProjectDataChangedEventArgs<TEntityType> : EventArgs
    {
        #region construction
        /// <summary>
        /// Unlike the changing arguments there is no Cancel flag, because the change has already
        /// happened.
        /// </summary>
        private TEntityType mChangedObject;
        private ProjectDataChangeKinds mChangeKind;

        //construction
        public OnProjectDataChangedEventArgs(TEntityType changedObject, ProjectDataChangeKinds changeKind)
        {
            // Raised after the change, so ChangedObject already reflects it.
            mChangedObject = changedObject;
            mChangeKind = changeKind;
        }
        #endregion construction

        #region properties
        //changed object (which content was changed)
        public TEntityType ChangedObject
        {
            get
            {
                return mChangedObject;
            }
        }

        //change kind
        public ProjectDataChangeKinds ChangeKind
        {
            get
            {
                return mChangeKind;
            }
        }
        #endregion properties
    }
}
