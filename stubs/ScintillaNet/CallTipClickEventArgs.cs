// Stand-in for the ScintillaNet source-editor control: arguments of the CallTipClick event.
using System;

namespace ScintillaNet
{
    /// <summary>
    /// Overload index shown after a click on the call tip
    /// </summary>
    public class CallTipClickEventArgs : EventArgs
    {
        private int mNewIndex;
        private OverloadList mOverloadList;

        public CallTipClickEventArgs(int newIndex, OverloadList overloadList)
        {
            mNewIndex = newIndex;
            mOverloadList = overloadList;
        }

        /// <summary>
        /// Index of the overload now shown
        /// </summary>
        public int NewIndex
        {
            get { return mNewIndex; }
        }

        /// <summary>
        /// Overloads of the tip, null for a single tip
        /// </summary>
        public OverloadList OverloadList
        {
            get { return mOverloadList; }
        }
    }
}
