using System;
using System.Drawing;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// Common part of the indicator and expression rows: the definition's name, one choice from a
    /// list, a read-only summary and a button that opens the dialog editing the rest. The row
    /// edits the definition itself; the error marks are computed from the definition, so they
    /// hold before the row is shown.
    /// </summary>
    internal abstract class DialogEditableListItemView : EditableListItemView
    {
        private IModelEntity mDef;
        /// <summary>
        /// Error the model gave for the last name typed, null if it was accepted
        /// </summary>
        private string mNameError;

        private TextBox txtName;
        protected ComboBox cmbChoice;
        private TextBox txtSummary;
        private Button btnOpen;
        private ErrorProvider errProvider;

        protected DialogEditableListItemView(IStrategyProject project, IModelEntity def)
            : base(project, false)
        {
            mDef = def;
            InitializeComponent();
        }

        #region Members for the concrete rows

        /// <summary>
        /// Fills cmbChoice with ComboItems and selects the definition's current choice
        /// </summary>
        protected abstract void FillChoices();

        /// <summary>
        /// Writes the chosen value (the Value of the selected ComboItem, null if none) into the definition
        /// </summary>
        protected abstract void ApplyChoice(object value);

        /// <summary>
        /// Text shown in the summary box
        /// </summary>
        protected abstract string GetSummary();

        /// <summary>
        /// Errors of the choice and of what the dialog edits (null for none)
        /// </summary>
        protected abstract string GetChoiceError();
        protected abstract string GetDialogError();

        /// <summary>
        /// False while the dialog cannot be opened
        /// </summary>
        protected virtual bool CanOpenDialog()
        {
            return true;
        }

        /// <summary>
        /// Opens the dialog; true when it changed the definition
        /// </summary>
        protected abstract bool OpenDialog();

        #endregion

        #region IEditableListItemView Members

        /// <summary>
        /// Refills the choices (another step may have changed them) and shows the definition with
        /// its error marks
        /// </summary>
        public override void RefreshView()
        {
            mFreezeHandlers = true;
            try
            {
                cmbChoice.Items.Clear();
                FillChoices();
                if (mNameError == null && txtName.Text != mDef.Name)
                    txtName.Text = mDef.Name;
                btnOpen.Enabled = CanOpenDialog();
                txtSummary.Text = GetSummary();
                HasErrors();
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

        /// <summary>
        /// Checks the definition and marks the fields in error
        /// </summary>
        public override bool HasErrors()
        {
            string sNameError = mNameError;
            if (sNameError == null && string.IsNullOrEmpty((mDef.Name ?? string.Empty).Trim()))
                sNameError = Resources.ERR_EMPTY;
            string sChoiceError = GetChoiceError();
            string sDialogError = GetDialogError();
            CommonUtils.SetErrorProvider(errProvider, txtName, sNameError);
            CommonUtils.SetErrorProvider(errProvider, cmbChoice, sChoiceError);
            CommonUtils.SetErrorProvider(errProvider, btnOpen, sDialogError);
            return sNameError != null || sChoiceError != null || sDialogError != null;
        }

        #endregion

        #region Handlers

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            if (mFreezeHandlers)
                return;
            try
            {
                try
                {
                    mDef.Name = txtName.Text;
                    mNameError = null;
                }
                catch (InvalidValueException ex)
                {
                    mNameError = ex.Message;
                    HasErrors();
                    RaiseOnInvalidData();
                    return;
                }
                RaiseDataChanged();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void cmbChoice_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyEdit(delegate
            {
                ApplyChoice(cmbChoice.SelectedItem == null ? null : ((ComboItem)cmbChoice.SelectedItem).Value);
                RefreshView();
            });
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                RaiseSelectRequired();
                if (OpenDialog())
                    RaiseDataChanged();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Shows the new state and tells the list the definition changed
        /// </summary>
        private void RaiseDataChanged()
        {
            RefreshView();
            RaiseOnItemDataChanged();
        }

        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtName = new TextBox();
            this.cmbChoice = new ComboBox();
            this.txtSummary = new TextBox();
            this.btnOpen = new Button();
            this.errProvider = new ErrorProvider(this.components);
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Location = new Point(4, 4);
            this.txtName.Name = "txtName";
            this.txtName.Size = new Size(130, 20);
            this.txtName.TabIndex = 0;
            this.txtName.TextChanged += new EventHandler(this.txtName_TextChanged);
            this.txtName.KeyDown += new KeyEventHandler(this.ListKeys_KeyDown);
            // 
            // cmbChoice
            // 
            this.cmbChoice.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbChoice.Location = new Point(152, 4);
            this.cmbChoice.Name = "cmbChoice";
            this.cmbChoice.Size = new Size(150, 21);
            this.cmbChoice.TabIndex = 1;
            this.cmbChoice.SelectedIndexChanged += new EventHandler(this.cmbChoice_SelectedIndexChanged);
            // 
            // txtSummary
            // 
            this.txtSummary.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtSummary.Location = new Point(320, 4);
            this.txtSummary.Name = "txtSummary";
            this.txtSummary.ReadOnly = true;
            this.txtSummary.Size = new Size(120, 20);
            this.txtSummary.TabIndex = 2;
            this.txtSummary.TabStop = false;
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOpen.Location = new Point(446, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new Size(30, 23);
            this.btnOpen.TabIndex = 3;
            this.btnOpen.Text = "...";
            this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
            // 
            // errProvider
            // 
            this.errProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;
            // 
            // DialogEditableListItemView
            // 
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.cmbChoice);
            this.Controls.Add(this.txtSummary);
            this.Controls.Add(this.btnOpen);
            this.MinimumSize = new Size(500, 30);
            this.Size = new Size(500, 30);
            this.Click += new EventHandler(this.Row_Click);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
