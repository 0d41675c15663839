/*
 * Shows a play sound action as an item in a list of editable items: the action type, read-only,
 * and a combo that picks the sound file option. RefreshView copies the model into the controls
 * with mFreezeHandlers set, so the combo's change event does not write back while the view loads.
 * A change the user makes goes through ApplyEdit, which sets SoundFileOption on the action object.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// A view of the play sound action item: the sound file is either one file the user chooses
    /// for all activation points or one chosen for this activation point.
    /// </summary>
    class PlaySoundActionItemView : EditableListItemView
    {
        #region Members

        /// <summary>
        /// The action being edited; the combo handler writes its changes to this object directly.
        /// </summary>
        private IPlaySoundAction mDef;

        private Panel panel1;
        private Label lblAction;
        private TextBox txtType;
        private Label lblSoundFile;
        private ComboBox cmbSoundFile;

        #endregion

        #region Constructors

        public PlaySoundActionItemView(IStrategyProject project, IPlaySoundAction def, bool readOnlyMode)
            : base(project, readOnlyMode)
        {
            mDef = def;
            InitializeComponent();
        }

        public PlaySoundActionItemView(IStrategyProject project, IPlaySoundAction def)
            : this(project, def, false)
        {
        }

        #endregion

        #region Interface implementation

        /// <summary>
        /// Both sound options are valid, so the view never has errors.
        /// </summary>
        public override bool HasErrors()
        {
            return false;
        }

        public override void RefreshView()
        {
            mFreezeHandlers = true;
            try
            {
                txtType.Text = WizardUtils.GetActionTypeReadableName(mDef.Type);
                // Index 0 is SelectedByUser and 1 is SelectedByUserForActivationPoint.
                cmbSoundFile.SelectedIndex = mDef.SoundFileOption == SoundFileOptions.SelectedByUser ? 0 : 1;
                Refresh();
            }
            finally
            {
                // Cleared in finally so that a failing refresh does not leave the change handlers
                // switched off.
                mFreezeHandlers = false;
            }
        }

        public override void FocusView()
        {
            cmbSoundFile.Focus();
        }

        #endregion

        #region Event handlers

        private void cmbSoundFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyEdit(delegate
            {
                // The reverse of RefreshView: index 0 maps to SelectedByUser and any other index
                // to SelectedByUserForActivationPoint.
                mDef.SoundFileOption = cmbSoundFile.SelectedIndex == 0
                    ? SoundFileOptions.SelectedByUser
                    : SoundFileOptions.SelectedByUserForActivationPoint;
            });
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblAction = new System.Windows.Forms.Label();
            this.txtType = new System.Windows.Forms.TextBox();
            this.lblSoundFile = new System.Windows.Forms.Label();
            this.cmbSoundFile = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblAction);
            this.panel1.Controls.Add(this.txtType);
            this.panel1.Controls.Add(this.lblSoundFile);
            this.panel1.Controls.Add(this.cmbSoundFile);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            // 
            // lblAction
            // 
            this.lblAction.AutoSize = true;
            this.lblAction.Location = new System.Drawing.Point(6, 9);
            this.lblAction.Name = "lblAction";
            this.lblAction.Text = "Action:";
            // 
            // txtType
            // 
            this.txtType.Location = new System.Drawing.Point(110, 6);
            this.txtType.Name = "txtType";
            this.txtType.ReadOnly = true;
            this.txtType.Size = new System.Drawing.Size(200, 20);
            this.txtType.TabStop = false;
            // 
            // lblSoundFile
            // 
            this.lblSoundFile.AutoSize = true;
            this.lblSoundFile.Location = new System.Drawing.Point(6, 36);
            this.lblSoundFile.Name = "lblSoundFile";
            this.lblSoundFile.Text = "Sound file:";
            // 
            // cmbSoundFile
            // 
            this.cmbSoundFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSoundFile.Items.AddRange(new object[] {
            "One file chosen by the user for all points",
            "A file chosen by the user for this point"});
            this.cmbSoundFile.Location = new System.Drawing.Point(110, 33);
            this.cmbSoundFile.Name = "cmbSoundFile";
            this.cmbSoundFile.Size = new System.Drawing.Size(280, 21);
            this.cmbSoundFile.TabIndex = 0;
            this.cmbSoundFile.SelectedIndexChanged += new System.EventHandler(this.cmbSoundFile_SelectedIndexChanged);
            // 
            // PlaySoundActionItemView
            // 
            this.Controls.Add(this.panel1);
            this.MaximumSize = new System.Drawing.Size(500, 64);
            this.MinimumSize = new System.Drawing.Size(500, 64);
            this.Name = "PlaySoundActionItemView";
            this.Size = new System.Drawing.Size(500, 64);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
