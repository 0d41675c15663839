/*
 * Edits one activation point as a fixed-size row. The name box and the timeframe combo write
 * straight into the model. The condition and actions are shown read-only and change only through
 * modal dialogs, which write to the model themselves. RefreshView copies the model into the
 * controls and puts error marks on the parts that are invalid. HasErrors reads the name mark from
 * the error provider but checks the timeframe, condition and actions on the model directly. After
 * a dialog closes with OK, ShowEditDialog refreshes the row before it raises the data-changed
 * notification, so listeners see the updated text.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Dialogs;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// A row of the activation points list: name, event timeframe, the condition (edited in
    /// FormulaDialog) and the actions (edited in ActionsDialog). Errors are read from the model,
    /// so HasErrors answers before the row is shown.
    /// </summary>
    class ActivationPointEditableListItemView : EditableListItemView
    {
        #region Members

        /// <summary>
        /// The point this row edits. FormulaDialog and ActionsDialog receive it too and change its
        /// condition and actions in place.
        /// </summary>
        private IActivationPointDefinition mDef;

        private ErrorProvider errProvider;
        private Panel panel1;
        private Label lblName;
        private TextBox txtName;
        private Label lblTimeframe;
        private ComboBox cmbTimeframe;
        private Label lblCondition;
        private TextBox txtCondition;
        private Button btnCondition;
        private Label lblActions;
        private TextBox txtActions;
        private Button btnActions;

        #endregion

        #region Constructors

        public ActivationPointEditableListItemView(IStrategyProject project, IActivationPointDefinition def, bool readOnlyMode)
            : base(project, readOnlyMode)
        {
            mDef = def;
            InitializeComponent();
        }

        /// <summary>
        /// This is the editable form of the row, with readOnlyMode false; ActivationPointsStepView
        /// creates rows through it.
        /// </summary>
        public ActivationPointEditableListItemView(IStrategyProject project, IActivationPointDefinition def)
            : this(project, def, false)
        {
        }

        #endregion

        #region Interface implementation

        /// <summary>
        /// A rejected name, no event timeframe, an invalid condition, or no or invalid actions.
        /// </summary>
        public override bool HasErrors()
        {
            // The name is judged by its error mark, which ApplyName keeps. The other parts are
            // judged on the model, so the answer holds before RefreshView has set any marks. An
            // empty action list is an error on its own, before Validate is asked.
            return !String.IsNullOrEmpty(errProvider.GetError(txtName))
                || mDef.EventPeriodTimeframe == null
                || !mDef.Condition.IsValid
                || mDef.Actions.Count == 0
                || !mDef.Actions.Validate();
        }

        public override void RefreshView()
        {
            // The flag stays set while the controls are filled from the model, and finally clears
            // it even if reading the model throws.
            mFreezeHandlers = true;
            try
            {
                txtName.Text = mDef.Name;

                // The timeframes are refilled on each refresh, so the list follows the
                // Timeframes step.
                cmbTimeframe.Items.Clear();
                foreach (ITimeframeDefinition tf in mProject.Timeframes)
                {
                    cmbTimeframe.Items.Add(tf);
                }
                // The combo holds the timeframe definition objects themselves and shows each one's
                // Name property, so SelectedItem can be set to the model's own object.
                cmbTimeframe.DisplayMember = "Name";
                // After Items.Clear nothing is selected. If the model's timeframe is null or is
                // not among the project's timeframes, the selection stays empty and the combo gets
                // ERR_INVALID_TIMEFRAME.
                cmbTimeframe.SelectedItem = mDef.EventPeriodTimeframe;
                CommonUtils.SetErrorProvider(errProvider, cmbTimeframe,
                    cmbTimeframe.SelectedItem == null ? Resources.ERR_INVALID_TIMEFRAME : null);

                txtCondition.Text = mDef.Condition.AsString();
                // The condition mark goes on the button rather than on the read-only text, next to
                // the control that opens the editor.
                CommonUtils.SetErrorProvider(errProvider, btnCondition,
                    mDef.Condition.IsValid ? null : Resources.ERR_INVALID_LOGICAL_FORMULA);

                // The separator is added only once the builder holds text, so three actions give
                // three names joined by ", " with none before the first or after the last.
                StringBuilder sb = new StringBuilder();
                foreach (IAction action in mDef.Actions)
                {
                    if (sb.Length > 0)
                        sb.Append(", ");
                    sb.Append(WizardUtils.GetActionTypeReadableName(action.Type));
                }
                txtActions.Text = sb.ToString();
                // This is the same rule HasErrors uses: an empty action list, or actions that fail
                // Validate, mark the actions button.
                CommonUtils.SetErrorProvider(errProvider, btnActions,
                    mDef.Actions.Count > 0 && mDef.Actions.Validate() ? null : Resources.ERR_ACTION_INVALID);

                Refresh();
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

        public override void FocusView()
        {
            txtName.Focus();
        }

        public override void SelectView()
        {
            // Selection is shown only by the panel's back colour; UnselectView puts back the
            // default Control colour.
            panel1.BackColor = System.Drawing.SystemColors.ControlLight;
        }

        public override void UnselectView()
        {
            panel1.BackColor = System.Drawing.SystemColors.Control;
        }

        #endregion

        #region Event handlers

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // A name the model rejects is marked and reported as invalid data.
            ApplyName(mDef, txtName, errProvider);
        }

        private void cmbTimeframe_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo is a DropDownList, so a pick is always one of the listed timeframes. Once
            // the pick is written to the model, the missing-timeframe mark that RefreshView set is
            // cleared.
            ApplyEdit(delegate
            {
                mDef.EventPeriodTimeframe = (ITimeframeDefinition)cmbTimeframe.SelectedItem;
                CommonUtils.SetErrorProvider(errProvider, cmbTimeframe, null);
            });
        }

        /// <summary>
        /// Shows the dialog the function creates; on OK the row shows the new state and reports the change.
        /// </summary>
        private void ShowEditDialog(Func<Form> createDialog)
        {
            try
            {
                // The dialog is created inside the try, so a failure in its constructor is
                // reported as well. The using block disposes the dialog whether or not it ends
                // with OK.
                using (Form dlg = createDialog())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // RefreshView runs before the change event, so the row's text and marks
                        // already show the new state when listeners react. Cancel skips both
                        // steps.
                        RefreshView();
                        RaiseOnItemDataChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from creating or running the dialog are handed to ErrorHandlingService
                // instead of leaving the click handler.
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void btnCondition_Click(object sender, EventArgs e)
        {
            // On OK the dialog parses its text into mDef.Condition itself.
            ShowEditDialog(delegate { return new FormulaDialog(mDef.Condition, mProject, true); });
        }

        private void btnActions_Click(object sender, EventArgs e)
        {
            // On OK the dialog writes its actions into mDef.Actions itself.
            ShowEditDialog(delegate { return new ActionsDialog(mProject, mDef); });
        }

        #endregion

        #region Designer

        /// <summary>
        /// Every control sits in panel1, which fills the row. The row's minimum and maximum sizes
        /// are both 510x92, so the list cannot stretch it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblTimeframe = new System.Windows.Forms.Label();
            this.cmbTimeframe = new System.Windows.Forms.ComboBox();
            this.lblCondition = new System.Windows.Forms.Label();
            this.txtCondition = new System.Windows.Forms.TextBox();
            this.btnCondition = new System.Windows.Forms.Button();
            this.lblActions = new System.Windows.Forms.Label();
            this.txtActions = new System.Windows.Forms.TextBox();
            this.btnActions = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errProvider
            // 
            this.errProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblName);
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.lblTimeframe);
            this.panel1.Controls.Add(this.cmbTimeframe);
            this.panel1.Controls.Add(this.lblCondition);
            this.panel1.Controls.Add(this.txtCondition);
            this.panel1.Controls.Add(this.btnCondition);
            this.panel1.Controls.Add(this.lblActions);
            this.panel1.Controls.Add(this.txtActions);
            this.panel1.Controls.Add(this.btnActions);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(6, 9);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(80, 6);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(150, 20);
            this.txtName.TabIndex = 0;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblTimeframe
            // 
            this.lblTimeframe.AutoSize = true;
            this.lblTimeframe.Location = new System.Drawing.Point(256, 9);
            this.lblTimeframe.Name = "lblTimeframe";
            this.lblTimeframe.Text = "Timeframe:";
            // 
            // cmbTimeframe
            // 
            this.cmbTimeframe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTimeframe.Location = new System.Drawing.Point(330, 6);
            this.cmbTimeframe.Name = "cmbTimeframe";
            this.cmbTimeframe.Size = new System.Drawing.Size(150, 21);
            this.cmbTimeframe.TabIndex = 1;
            this.cmbTimeframe.SelectedIndexChanged += new System.EventHandler(this.cmbTimeframe_SelectedIndexChanged);
            // 
            // lblCondition
            // 
            this.lblCondition.AutoSize = true;
            this.lblCondition.Location = new System.Drawing.Point(6, 37);
            this.lblCondition.Name = "lblCondition";
            this.lblCondition.Text = "Condition:";
            // 
            // txtCondition
            // 
            this.txtCondition.Location = new System.Drawing.Point(80, 34);
            this.txtCondition.Name = "txtCondition";
            this.txtCondition.ReadOnly = true;
            this.txtCondition.Size = new System.Drawing.Size(364, 20);
            this.txtCondition.TabStop = false;
            // 
            // btnCondition
            // 
            this.btnCondition.Location = new System.Drawing.Point(450, 33);
            this.btnCondition.Name = "btnCondition";
            this.btnCondition.Size = new System.Drawing.Size(30, 22);
            this.btnCondition.TabIndex = 2;
            this.btnCondition.Text = "...";
            this.btnCondition.UseVisualStyleBackColor = true;
            this.btnCondition.Click += new System.EventHandler(this.btnCondition_Click);
            // 
            // lblActions
            // 
            this.lblActions.AutoSize = true;
            this.lblActions.Location = new System.Drawing.Point(6, 65);
            this.lblActions.Name = "lblActions";
            this.lblActions.Text = "Actions:";
            // 
            // txtActions
            // 
            this.txtActions.Location = new System.Drawing.Point(80, 62);
            this.txtActions.Name = "txtActions";
            this.txtActions.ReadOnly = true;
            this.txtActions.Size = new System.Drawing.Size(364, 20);
            this.txtActions.TabStop = false;
            // 
            // btnActions
            // 
            this.btnActions.Location = new System.Drawing.Point(450, 61);
            this.btnActions.Name = "btnActions";
            this.btnActions.Size = new System.Drawing.Size(30, 22);
            this.btnActions.TabIndex = 3;
            this.btnActions.Text = "...";
            this.btnActions.UseVisualStyleBackColor = true;
            this.btnActions.Click += new System.EventHandler(this.btnActions_Click);
            // 
            // ActivationPointEditableListItemView
            // 
            this.Controls.Add(this.panel1);
            this.MaximumSize = new System.Drawing.Size(510, 92);
            this.MinimumSize = new System.Drawing.Size(510, 92);
            this.Name = "ActivationPointEditableListItemView";
            this.Size = new System.Drawing.Size(510, 92);
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
