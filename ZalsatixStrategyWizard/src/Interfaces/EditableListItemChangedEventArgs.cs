using System;
using Zalsatix.StrategyWizard.Interfaces;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Carries one list change: the item, what kind of change it was, and an index.
    /// </summary>
    internal class EditableListItemChangedEventArgs<TItemType> : EventArgs
    {
        private TItemType mItem;
        private ChangeTypes mChangeType;
        private int mCurrentItemIndex;

        /// <summary>
        /// Constructs a new EditableListItemChangedEventArgs
        /// </summary>
        /// <param name="contextItem">Changed item</param>
        /// <param name="changeType">Change type</param>
        /// <param name="currentItemIndex">Current item index</param>
        public EditableListItemChangedEventArgs(TItemType contextItem, ChangeTypes changeType, int currentItemIndex)
        {
            mItem = contextItem;
            mChangeType = changeType;
            // The index may be -1 when the change type does not use it, so check it before
            // indexing into the list.
            mCurrentItemIndex = currentItemIndex;
        }

        /// <summary>
        /// Gets Context item
        /// </summary>
        public TItemType Item { get { return mItem; } }
        /// <summary>
        /// Gets change type
        /// </summary>
        public ChangeTypes ChangeType { get { return mChangeType; } }
        /// <summary>
        /// Gets current item index (can by -1 if value not used)
        /// </summary>
        public int CurrentItemIndex { get { return mCurrentItemIndex; } }
    }
}
