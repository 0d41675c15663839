/*
 * Shows and edits the general project settings: strategy name, target platform and three free-text
 * properties. Callers read and write them through the IGeneralStepView members. Writes from code
 * go through SetText or the PlatformID setter, which raise mFreezeHandlers around the change so
 * Data_Changed swallows the TextChanged and SelectedIndexChanged events they cause. Only user
 * edits reach OnDataChanged. The platform list is filled once, at construction, from
 * MainController.Instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zalsatix.StrategyWizard.Controllers;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// View of the General step: strategy name, target platform and the user-defined project
    /// properties (author, copyright, description). Every user edit raises OnDataChanged; values
    /// set from code raise nothing.
    /// </summary>
    internal class GeneralStepView : UserControl, IGeneralStepView
    {
        #region Members

        /// <summary>
        /// Carries no data, so handlers read the new values back through the properties.
        /// </summary>
        public event EventHandler OnDataChanged;

        /// <summary>
        /// Set while a value is written from code, so the change handlers raise nothing.
        /// </summary>
        private bool mFreezeHandlers;

        private Label lblName;
        private TextBox txtName;
        private Label lblPlatform;
        private ComboBox cmbPlatform;
        private Label lblAuthor;
        private TextBox txtAuthor;
        private Label lblCopyright;
        private TextBox txtCopyright;
        private Label lblDescription;
        private TextBox txtDescription;

        #endregion

        public GeneralStepView()
        {
            InitializeComponent();

            // The view gets no project, so the platforms come from the main controller; each
            // item shows the platform's name and keeps its adapter ID.
            mFreezeHandlers = true;
            // The finally clears the flag even if listing the platforms throws, so later user
            // edits are not dropped.
            try
            {
                foreach (IPlatformAdapter adapter in MainController.Instance.AvailablePlatforms)
                {
                    cmbPlatform.Items.Add(new ComboItem(adapter.PlatformAdapterID, adapter.PlatformName));
                }
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

        #region IGeneralStepView Members

        public string StrategyName
        {
            get
            {
                return txtName.Text;
            }
            set
            {
                SetText(txtName, value);
            }
        }

        /// <summary>
        /// The adapter ID of the selected platform, or null when none is selected; an ID that no
        /// platform has clears the selection.
        /// </summary>
        public string PlatformID
        {
            get
            {
                ComboItem item = (ComboItem)cmbPlatform.SelectedItem;
                // Value holds the adapter ID string that the constructor stored in the item.
                return item == null ? null : (string)item.Value;
            }
            set
            {
                mFreezeHandlers = true;
                try
                {
                    // Cleared first, so a null or unknown ID leaves nothing selected instead of
                    // the previous platform.
                    cmbPlatform.SelectedIndex = -1;
                    foreach (ComboItem item in cmbPlatform.Items)
                    {
                        // The loop does not stop at a match, so if IDs repeat, the last matching
                        // item stays selected.
                        if (CommonUtils.IsEquals(item.Value, value))
                        {
                            cmbPlatform.SelectedItem = item;
                        }
                    }
                }
                finally
                {
                    mFreezeHandlers = false;
                }
            }
        }

        public void SetProjectProperty(ProjectProperties propID, object value)
        {
            TextBox txt = GetPropertyTextBox(propID);
            if (txt != null)
            {
                // A null value empties the box. Any other object is shown through ToString, so
                // GetProjectProperty later returns a string, not the original type.
                SetText(txt, value == null ? string.Empty : value.ToString());
            }
        }

        public object GetProjectProperty(ProjectProperties propID)
        {
            TextBox txt = GetPropertyTextBox(propID);
            // Null only for properties with no text box, which lets callers tell them apart from
            // an empty text.
            return txt == null ? null : txt.Text;
        }

        #endregion

        #region IView Members

        public Control ViewControl
        {
            get { return this; }
        }

        public void ShowView()
        {
            Visible = true;
        }

        public void HideView()
        {
            Visible = false;
        }

        #endregion

        #region Internals

        /// <summary>
        /// The text box that edits a user-defined property; null for the other properties.
        /// </summary>
        private TextBox GetPropertyTextBox(ProjectProperties propID)
        {
            switch (propID)
            {
                case ProjectProperties.Author:
                    return txtAuthor;
                case ProjectProperties.Copyright:
                    return txtCopyright;
                case ProjectProperties.Description:
                    return txtDescription;
                default:
                    return null;
            }
        }

        private void SetText(TextBox txt, string value)
        {
            mFreezeHandlers = true;
            try
            {
                // Null is stored as an empty string.
                txt.Text = value == null ? string.Empty : value;
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

        private void Data_Changed(object sender, EventArgs e)
        {
            try
            {
                // True only inside SetText, the PlatformID setter and the constructor, so only
                // changes made by the user go on.
                if (mFreezeHandlers)
                {
                    return;
                }
                if (OnDataChanged != null)
                {
                    OnDataChanged(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // An exception from a subscriber is reported here and not rethrown, so it does not
                // leave the WinForms event handler.
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Labels sit at x=12, 3 pixels lower than the control on the same row, so the text lines
        /// up with the box.
        /// </summary>
        private Label CreateLabel(string name, string text, int top)
        {
            Label lbl = new Label();
            lbl.Name = name;
            lbl.Text = text;
            lbl.Location = new Point(12, top + 3);
            lbl.Size = new Size(110, 20);
            return lbl;
        }

        private TextBox CreateTextBox(string name, int top)
        {
            TextBox txt = new TextBox();
            txt.Name = name;
            txt.Location = new Point(128, top);
            txt.Size = new Size(360, 20);
            txt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txt.TextChanged += new EventHandler(this.Data_Changed);
            return txt;
        }

        /// <summary>
        /// Rows are 30 pixels apart (12, 42, 72, 102, 132). The description box is last and
        /// anchored on all four sides, so it alone grows with the view's height.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.lblName = CreateLabel("lblName", "Strategy name:", 12);
            this.txtName = CreateTextBox("txtName", 12);

            this.lblPlatform = CreateLabel("lblPlatform", "Target platform:", 42);
            this.cmbPlatform = new ComboBox();
            this.cmbPlatform.Name = "cmbPlatform";
            this.cmbPlatform.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPlatform.Location = new Point(128, 42);
            this.cmbPlatform.Size = new Size(360, 21);
            this.cmbPlatform.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbPlatform.SelectedIndexChanged += new EventHandler(this.Data_Changed);

            this.lblAuthor = CreateLabel("lblAuthor", "Author:", 72);
            this.txtAuthor = CreateTextBox("txtAuthor", 72);

            this.lblCopyright = CreateLabel("lblCopyright", "Copyright:", 102);
            this.txtCopyright = CreateTextBox("txtCopyright", 102);

            this.lblDescription = CreateLabel("lblDescription", "Description:", 132);
            this.txtDescription = CreateTextBox("txtDescription", 132);
            this.txtDescription.Multiline = true;
            this.txtDescription.ScrollBars = ScrollBars.Vertical;
            this.txtDescription.Size = new Size(360, 120);
            this.txtDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.Controls.AddRange(new Control[] {
                this.lblName, this.txtName, this.lblPlatform, this.cmbPlatform,
                this.lblAuthor, this.txtAuthor, this.lblCopyright, this.txtCopyright,
                this.lblDescription, this.txtDescription });
            this.Name = "GeneralStepView";
            this.Size = new Size(500, 270);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
