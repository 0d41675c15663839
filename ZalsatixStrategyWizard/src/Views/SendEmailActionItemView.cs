/*
 * Edits a send e-mail action as an item in a list of editable items: the action type, read-only,
 * and text boxes for the subject and the message. RefreshView loads the model with mFreezeHandlers
 * set and marks any blank field through the error provider. Each TextChanged goes through
 * ApplyText, which stores the text and raises a data-changed notice only when the text is not
 * blank, and otherwise raises an invalid-data notice. HasErrors reads back the marks the error
 * provider holds, so it reflects the last refresh or edit.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// A view of the send e-mail action item: the subject and the message of the e-mail.
    /// </summary>
    class SendEmailActionItemView : EditableListItemView
    {
        #region Members

        /// <summary>
        /// The action being edited; only non-blank text is written to it.
        /// </summary>
        private ISendEmailAction mDef;

        private ErrorProvider errProvider;
        private Panel panel1;
        private Label lblAction;
        private TextBox txtType;
        private Label lblSubject;
        private TextBox txtSubject;
        private Label lblMessage;
        private TextBox txtMessage;

        #endregion

        #region Constructors

        public SendEmailActionItemView(IStrategyProject project, ISendEmailAction def, bool readOnlyMode)
            : base(project, readOnlyMode)
        {
            mDef = def;
            InitializeComponent();
        }

        public SendEmailActionItemView(IStrategyProject project, ISendEmailAction def)
            : this(project, def, false)
        {
        }

        #endregion

        #region Interface implementation

        /// <summary>
        /// Reads the error marks set by RefreshView and the handlers.
        /// </summary>
        public override bool HasErrors()
        {
            return !String.IsNullOrEmpty(errProvider.GetError(txtSubject)) ||
                !String.IsNullOrEmpty(errProvider.GetError(txtMessage));
        }

        public override void RefreshView()
        {
            mFreezeHandlers = true;
            try
            {
                txtType.Text = WizardUtils.GetActionTypeReadableName(mDef.Type);
                txtSubject.Text = mDef.Subject;
                // Marks are also set on load, so a stored blank subject shows as an error before
                // any edit.
                SetEmptyError(txtSubject);
                txtMessage.Text = mDef.Message;
                SetEmptyError(txtMessage);
                Refresh();
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

        public override void FocusView()
        {
            txtSubject.Focus();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks a blank text box with ERR_EMPTY and clears the mark otherwise; returns true if
        /// the text is not blank.
        /// </summary>
        private bool SetEmptyError(TextBox txt)
        {
            // Trimming makes text of only spaces count as blank.
            if (String.IsNullOrEmpty(txt.Text.Trim()))
            {
                CommonUtils.SetErrorProvider(errProvider, txt, Resources.ERR_EMPTY);
                return false;
            }
            CommonUtils.SetErrorProvider(errProvider, txt, null);
            return true;
        }

        /// <summary>
        /// Blank text is flagged and not stored, as in the alert message; other text is stored
        /// and reported.
        /// </summary>
        private void ApplyText(TextBox txt, Action store)
        {
            // Changes made by RefreshView are ignored, so loading neither writes back nor raises
            // notices.
            if (mFreezeHandlers) return;

            try
            {
                if (SetEmptyError(txt))
                {
                    // The text is stored before the notice, so listeners read the new value.
                    store();
                    RaiseOnItemDataChanged();
                }
                else
                {
                    // The model keeps its last valid text. For example, clearing the subject
                    // leaves the old subject stored and only flags the box.
                    RaiseOnInvalidData();
                }
            }
            catch (Exception ex)
            {
                // Failures from storing or from listeners go to the shared error handler instead
                // of escaping TextChanged.
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        #endregion

        #region Event handlers

        private void txtSubject_TextChanged(object sender, EventArgs e)
        {
            ApplyText(txtSubject, delegate { mDef.Subject = txtSubject.Text; });
        }

        private void txtMessage_TextChanged(object sender, EventArgs e)
        {
            ApplyText(txtMessage, delegate { mDef.Message = txtMessage.Text; });
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblAction = new System.Windows.Forms.Label();
            this.txtType = new System.Windows.Forms.TextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.txtMessage = new System.Windows.Forms.TextBox();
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
            this.panel1.Controls.Add(this.lblAction);
            this.panel1.Controls.Add(this.txtType);
            this.panel1.Controls.Add(this.lblSubject);
            this.panel1.Controls.Add(this.txtSubject);
            this.panel1.Controls.Add(this.lblMessage);
            this.panel1.Controls.Add(this.txtMessage);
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
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(6, 36);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Text = "Subject:";
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(110, 33);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(350, 20);
            this.txtSubject.TabIndex = 0;
            this.txtSubject.TextChanged += new System.EventHandler(this.txtSubject_TextChanged);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(6, 63);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Text = "Message:";
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(110, 60);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(350, 20);
            this.txtMessage.TabIndex = 1;
            this.txtMessage.TextChanged += new System.EventHandler(this.txtMessage_TextChanged);
            // 
            // SendEmailActionItemView
            // 
            this.Controls.Add(this.panel1);
            this.MaximumSize = new System.Drawing.Size(500, 90);
            this.MinimumSize = new System.Drawing.Size(500, 90);
            this.Name = "SendEmailActionItemView";
            this.Size = new System.Drawing.Size(500, 90);
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
