// Stand-in for the ScintillaNet source-editor control: the selection of the editor.
using System;

namespace ScintillaNet
{
    /// <summary>
    /// Caret position and selected text of a Scintilla editor
    /// </summary>
    public class Selection
    {
        private Scintilla mOwner;

        internal Selection(Scintilla owner)
        {
            mOwner = owner;
        }

        /// <summary>
        /// Start of the selection (the caret position when nothing is selected)
        /// </summary>
        public int Start
        {
            get { return mOwner.SelectionStart; }
            set { mOwner.Select(Math.Max(0, Math.Min(value, mOwner.TextLength)), 0); }
        }

        /// <summary>
        /// Length of the selection
        /// </summary>
        public int Length
        {
            get { return mOwner.SelectionLength; }
            set { mOwner.Select(mOwner.SelectionStart, Math.Max(0, Math.Min(value, mOwner.TextLength - mOwner.SelectionStart))); }
        }

        /// <summary>
        /// Selected text; setting it replaces the selection and puts the caret after the new text
        /// </summary>
        public string Text
        {
            get { return mOwner.SelectedText; }
            set
            {
                int start = mOwner.SelectionStart;
                string text = mOwner.Text;
                string inserted = value ?? string.Empty;
                mOwner.Text = text.Substring(0, start) + inserted + text.Substring(start + mOwner.SelectionLength);
                mOwner.Select(start + inserted.Length, 0);
            }
        }
    }
}
