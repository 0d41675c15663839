// Stand-in for the ScintillaNet source-editor control: arguments of the CharAdded event.
using System;

namespace ScintillaNet
{
    /// <summary>
    /// Character that was typed into the editor
    /// </summary>
    public class CharAddedEventArgs : EventArgs
    {
        private char mCh;

        public CharAddedEventArgs(char ch)
        {
            mCh = ch;
        }

        /// <summary>
        /// The typed character
        /// </summary>
        public char Ch
        {
            get { return mCh; }
        }
    }
}
