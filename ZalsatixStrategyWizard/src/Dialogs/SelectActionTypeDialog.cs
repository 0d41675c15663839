/*
 * Fills a drop-down list with one entry per ActionTypes value and selects the first entry.
 * SelectedActionType returns the enum value of the chosen entry. The DropDownList style allows no
 * typed text, so the selection is always one of those entries.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Dialogs
{
    /// <summary>
    /// Lets the user pick the type of a new action. OK closes the dialog with the chosen type in
    /// SelectedActionType.
    /// </summary>
    public class SelectActionTypeDialog : Form
    {
        #region Members

        private Label lblActionType;
        private ComboBox cmbActionType;
        private Button btnOK;
        private Button btnCancel;

        #endregion

        #region Constructor

        public SelectActionTypeDialog()
        {
            InitializeComponent();

            // One item per action type, titled with its readable name.
            foreach (ActionTypes type in Enum.GetValues(typeof(ActionTypes)))
            {
                // ActionTypeItem pairs the enum value with its readable title, and
                // SelectedActionType casts the selected item back to that type.
                cmbActionType.Items.Add(new ActionTypeItem(type, WizardUtils.GetActionTypeReadableName(type)));
            }
            // Selecting the first entry keeps SelectedItem non-null, so the getter's cast works
            // even when OK is pressed at once. This requires ActionTypes to have at least one
            // value.
            cmbActionType.SelectedIndex = 0;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The type chosen in the list.
        /// </summary>
        public ActionTypes SelectedActionType
        {
            get { return ((ActionTypeItem)cmbActionType.SelectedItem).Value; }
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            this.lblActionType = new System.Windows.Forms.Label();
            this.cmbActionType = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblActionType
            // 
            this.lblActionType.AutoSize = true;
            this.lblActionType.Location = new System.Drawing.Point(12, 15);
            this.lblActionType.Name = "lblActionType";
            this.lblActionType.Text = "Action type:";
            // 
            // cmbActionType
            // 
            this.cmbActionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbActionType.Location = new System.Drawing.Point(90, 12);
            this.cmbActionType.Name = "cmbActionType";
            this.cmbActionType.Size = new System.Drawing.Size(240, 21);
            this.cmbActionType.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(174, 50);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(255, 50);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SelectActionTypeDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(344, 86);
            this.Controls.Add(this.lblActionType);
            this.Controls.Add(this.cmbActionType);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectActionTypeDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New action";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
