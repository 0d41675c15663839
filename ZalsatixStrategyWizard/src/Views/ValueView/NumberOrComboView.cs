/*
 * Lets one value be entered either as a number or as a choice from a list. The number field and
 * the list sit at the same place, and IsNumberMode decides which one is visible. The mode button
 * opens a two-item menu whose items set IsNumberMode. Value, Minimum, Maximum and DecimalPlaces
 * are forwarded to the number field. The list is filled through Add and Clear and is read and set
 * through SelectedItem. The error text is attached to the control as a whole.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views.ValueView
{
    /// <summary>
    /// Edits a value that is either a number or an item chosen from a list (e.g. a custom
    /// parameter). The mode button switches between the number field and the list.
    /// ValueChanged is raised on a number change, a list change and a mode switch.
    /// </summary>
    public class NumberOrComboView : UserControl
    {
        #region Members

        private NumericUpDown mNumber;
        private ComboBox mCombo;
        private Button mModeButton;
        private ContextMenuStrip mModeMenu;
        private ToolStripMenuItem mNumberModeItem;
        private ToolStripMenuItem mComboModeItem;
        private ErrorProvider mErrorProvider;
        private IContainer mComponents;
        /// <summary>
        /// Starts as true, which matches the list being hidden in the constructor.
        /// </summary>
        private bool mIsNumberMode = true;

        #endregion

        #region Constructor

        public NumberOrComboView()
        {
            mNumber = new NumericUpDown();
            mCombo = new ComboBox();
            mModeButton = new Button();
            // Owns the menu and the error provider so that Dispose releases both.
            mComponents = new Container();
            mModeMenu = new ContextMenuStrip(mComponents);
            mErrorProvider = new ErrorProvider(mComponents);

            SuspendLayout();
            Size = new Size(120, 21);

            // The field and the list share the space left of the mode button.
            mNumber.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mNumber.Location = new Point(0, 0);
            mNumber.Name = "mNumber";
            // Leaves a 2 px gap before the 24 px button at Width - 24. Example: at width 120 the
            // field is 94 px wide and the button spans 96 to 120.
            mNumber.Width = Width - 26;
            mNumber.ValueChanged += new EventHandler(mNumber_ValueChanged);
            mNumber.Leave += new EventHandler(mNumber_Leave);

            mCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            mCombo.Location = new Point(0, 0);
            mCombo.Name = "mCombo";
            mCombo.Visible = false;
            mCombo.Width = Width - 26;
            mCombo.SelectedIndexChanged += new EventHandler(mCombo_SelectedIndexChanged);

            mNumberModeItem = new ToolStripMenuItem(Resources.STR_SETUP_AS_NUMBER);
            mNumberModeItem.Click += new EventHandler(mNumberModeItem_Click);
            mComboModeItem = new ToolStripMenuItem(Resources.STR_SELECT_FROM_CUSTOM_PARAMETER);
            mComboModeItem.Click += new EventHandler(mComboModeItem_Click);
            mModeMenu.Items.AddRange(new ToolStripItem[] { mNumberModeItem, mComboModeItem });

            // Right anchoring keeps the button at the right edge while the anchored field and list
            // stretch.
            mModeButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            mModeButton.Location = new Point(Width - 24, 0);
            mModeButton.Name = "mModeButton";
            // A smaller font so that the "..." text fits the narrow button.
            mModeButton.Font = new Font(Font.FontFamily, 6.75f);
            mModeButton.Padding = Padding.Empty;
            // The height is taken when the constructor runs, when it is 21, the height of the
            // first Size.
            mModeButton.Size = new Size(24, Height);
            mModeButton.Text = "...";
            // Tab moves only between the number field and the list, never onto the button.
            mModeButton.TabStop = false;
            mModeButton.Click += new EventHandler(mModeButton_Click);

            mErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            Controls.Add(mNumber);
            Controls.Add(mCombo);
            Controls.Add(mModeButton);
            Name = "NumberOrComboView";

            ResumeLayout(false);
        }

        #endregion

        #region Events

        public event EventHandler ValueChanged;

        #endregion

        #region Properties

        public int DecimalPlaces
        {
            get { return mNumber.DecimalPlaces; }
            set { mNumber.DecimalPlaces = value; }
        }

        public decimal Minimum
        {
            get { return mNumber.Minimum; }
            set { mNumber.Minimum = value; }
        }

        public decimal Maximum
        {
            get { return mNumber.Maximum; }
            set { mNumber.Maximum = value; }
        }

        public decimal Value
        {
            get { return mNumber.Value; }
            // Reads and writes the number field even in list mode. NumericUpDown rejects a value
            // outside Minimum and Maximum with ArgumentOutOfRangeException.
            set { mNumber.Value = value; }
        }

        /// <summary>
        /// True shows the number field, false the list. A switch raises ValueChanged.
        /// </summary>
        public bool IsNumberMode
        {
            get { return mIsNumberMode; }
            set
            {
                // Returning early means picking the mode that is already active raises no
                // ValueChanged.
                if (mIsNumberMode == value)
                {
                    return;
                }
                mIsNumberMode = value;
                mNumber.Visible = value;
                mCombo.Visible = !value;
                RaiseValueChanged();
            }
        }

        /// <summary>
        /// The chosen list item, or null. The setter matches the list items by Value, so a new
        /// ComboItem for the same value selects the existing item.
        /// </summary>
        public ComboItem SelectedItem
        {
            get { return (ComboItem)mCombo.SelectedItem; }
            set
            {
                // Index -1 clears the selection for a null value or a value with no matching item.
                int index = -1;
                if (value != null)
                {
                    for (int i = 0; i < mCombo.Items.Count; i++)
                    {
                        // object.Equals also copes with null values. The cast holds because Add is
                        // the only way items enter the list.
                        if (object.Equals(((ComboItem)mCombo.Items[i]).Value, value.Value))
                        {
                            index = i;
                            break;
                        }
                    }
                }
                // When the index actually changes, the list raises SelectedIndexChanged and so
                // ValueChanged.
                mCombo.SelectedIndex = index;
            }
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (mComponents != null))
            {
                // Releases the menu and the error provider. The child controls are released by the
                // base class.
                mComponents.Dispose();
            }
            base.Dispose(disposing);
        }

        public void Add(ComboItem item)
        {
            mCombo.Items.Add(item);
        }

        public void Clear()
        {
            mCombo.Items.Clear();
        }

        public bool HasError()
        {
            // True only while SetError has left non-empty text. ClearError stores an empty string,
            // which counts as no error.
            return !string.IsNullOrEmpty(mErrorProvider.GetError(this));
        }

        public void SetError(string sError)
        {
            mErrorProvider.SetError(this, sError);
        }

        public void ClearError()
        {
            mErrorProvider.SetError(this, string.Empty);
        }

        private void RaiseValueChanged()
        {
            // Skips raising the event when nothing is subscribed.
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Event handlers

        private void mNumber_ValueChanged(object sender, EventArgs e)
        {
            RaiseValueChanged();
        }

        /// <summary>
        /// The number typed into the field is taken when the field is left, kept within Minimum
        /// and Maximum; under Mono leaving the field does not do it by itself.
        /// </summary>
        private void mNumber_Leave(object sender, EventArgs e)
        {
            decimal dValue;
            // Text that does not parse under the current culture is ignored and the field keeps
            // its last value.
            if (decimal.TryParse(mNumber.Text, out dValue))
            {
                // Example: with Minimum 0 and Maximum 100, a typed "150" becomes 100 and "-3"
                // becomes 0.
                Value = Math.Max(Minimum, Math.Min(Maximum, dValue));
            }
        }

        private void mCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            RaiseValueChanged();
        }

        private void mModeButton_Click(object sender, EventArgs e)
        {
            // The check marks are reset on every opening so they show the current mode.
            mNumberModeItem.Checked = mIsNumberMode;
            mComboModeItem.Checked = !mIsNumberMode;
            // Opens the menu just below the button.
            mModeMenu.Show(mModeButton, new Point(0, mModeButton.Height));
        }

        private void mNumberModeItem_Click(object sender, EventArgs e)
        {
            IsNumberMode = true;
        }

        private void mComboModeItem_Click(object sender, EventArgs e)
        {
            IsNumberMode = false;
        }

        #endregion
    }
}
