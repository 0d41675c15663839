// Stand-in for the ScintillaNet source-editor control (outside code, not served by any registry).
// Written from the callers in the program's FormulaDialog: a multi-line Windows Forms text box that keeps the
// selection, inserts text at the caret, raises CharAdded after a typed character and shows call tips.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ScintillaNet
{
    /// <summary>
    /// Source editor control: a multi-line text box with selection, call tips and inert lexer settings.
    /// </summary>
    public class Scintilla : TextBox, ISupportInitialize
    {
        private Selection mSelection;
        private CallTip mCallTip;
        private AutoComplete mAutoComplete = new AutoComplete();
        private Caret mCaret = new Caret();
        private Indentation mIndentation = new Indentation();
        private Lexing mLexing = new Lexing();
        private Styles mStyles = new Styles();
        private ConfigurationManager mConfigurationManager = new ConfigurationManager();
        private bool mIsBraceMatching;
        /// <summary>
        /// Character typed by the user and not yet seen in the text
        /// </summary>
        private char? mPendingChar;

        /// <summary>
        /// Raised after a typed character has been put into the text
        /// </summary>
        public event EventHandler<CharAddedEventArgs> CharAdded;

        /// <summary>
        /// Raised when the user clicks the call tip
        /// </summary>
        public event EventHandler<CallTipClickEventArgs> CallTipClick;

        /// <summary>
        /// Creates the editor
        /// </summary>
        public Scintilla()
        {
            Multiline = true;
            WordWrap = true;
            ScrollBars = ScrollBars.Vertical;
            mSelection = new Selection(this);
            mCallTip = new CallTip(this);
        }

        /// <summary>
        /// Current selection (caret position and selected text)
        /// </summary>
        public Selection Selection
        {
            get { return mSelection; }
        }

        /// <summary>
        /// Call tip shown under the caret
        /// </summary>
        public CallTip CallTip
        {
            get { return mCallTip; }
        }

        /// <summary>
        /// Auto-completion settings and word list
        /// </summary>
        public AutoComplete AutoComplete
        {
            get { return mAutoComplete; }
        }

        /// <summary>
        /// Caret settings
        /// </summary>
        public Caret Caret
        {
            get { return mCaret; }
        }

        /// <summary>
        /// Indentation settings
        /// </summary>
        public Indentation Indentation
        {
            get { return mIndentation; }
        }

        /// <summary>
        /// Lexer settings
        /// </summary>
        public Lexing Lexing
        {
            get { return mLexing; }
        }

        /// <summary>
        /// Text styles
        /// </summary>
        public Styles Styles
        {
            get { return mStyles; }
        }

        /// <summary>
        /// Language configuration
        /// </summary>
        public ConfigurationManager ConfigurationManager
        {
            get { return mConfigurationManager; }
        }

        /// <summary>
        /// Brace matching flag
        /// </summary>
        public bool IsBraceMatching
        {
            get { return mIsBraceMatching; }
            set { mIsBraceMatching = value; }
        }

        /// <summary>
        /// Remembers a typed printable character, so CharAdded is raised once it is in the text
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled && !char.IsControl(e.KeyChar) && !ReadOnly)
                mPendingChar = e.KeyChar;
        }

        /// <summary>
        /// Raises CharAdded for the character typed just before this change
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (mPendingChar.HasValue)
            {
                char ch = mPendingChar.Value;
                mPendingChar = null;
                if (CharAdded != null)
                    CharAdded(this, new CharAddedEventArgs(ch));
            }
        }

        /// <summary>
        /// Hides the call tip when the editor is left
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            mCallTip.Hide();
        }

        /// <summary>
        /// Called by the call tip when the user clicks it
        /// </summary>
        internal void RaiseCallTipClick(int newIndex, OverloadList overloadList)
        {
            if (CallTipClick != null)
                CallTipClick(this, new CallTipClickEventArgs(newIndex, overloadList));
        }

        #region ISupportInitialize Members

        /// <summary>
        /// Starts designer initialization
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>
        /// Ends designer initialization
        /// </summary>
        public void EndInit()
        {
        }

        #endregion
    }
}
