using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Encapsulates event arguments which are passed to the event handler when project's data changing
    /// </summary>
    public class OnProjectDataChangingEventArgs<TEntityType> : EventArgs
    {
        #region construction
        /// <summary>
        /// The object whose content is about to change; set once by the constructor and read-only
        /// afterwards.
        /// </summary>
        private TEntityType mChangedObject;
        private ProjectDataChangeKinds mChangeKind;

        //construction
        public OnProjectDataChangingEventArgs(TEntityType changedObject, ProjectDataChangeKinds changeKind)
        {
            mChangedObject = changedObject;
            mChangeKind = changeKind;
            // Every change starts uncancelled, so a handler has to opt in to veto it.
            mCancel = false;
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

        //operation cancelation flag
        private bool mCancel;
        /// <summary>
        /// A handler sets this to true to veto the pending change; the same instance is shared by
        /// all handlers, so a later handler can overwrite an earlier veto.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return mCancel;
            }
            set
            {
                mCancel = value;
            }
        }
        #endregion properties
    }
}
