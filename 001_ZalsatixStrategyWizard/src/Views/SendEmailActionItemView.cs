using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces;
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
    class SendEmailActionItemView : UserControl, IEditableListItemView
    {
        #region Members

        private ISendEmailAction mDef;
        private IStrategyProject mProject;
        private bool mIsReadOnlyMode;
        private bool mFreezeHandlers;

        private IContainer components;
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
        {
            mDef = def;
            mProject = project;
            mIsReadOnlyMode = readOnlyMode;
            InitializeComponent();
        }

        public SendEmailActionItemView(IStrategyProject project, ISendEmailAction def)
            : this(project, def, false)
        {
        }

        #endregion

        #region Events

        public event EventHandler OnItemDataChanged;
        public event EventHandler OnInvalidData;
        public event EventHandler OnNewItemInsertRequested;
        public event EventHandler OnItemRemoveRequested;
        public event EventHandler OnPreviousItemMoveRequired;
        public event EventHandler OnNextItemMoveRequired;
        public event EventHandler OnSelectRequired;

        #endregion

        #region Interface implementation

        public bool IsReadOnly
        {
            get { return mIsReadOnlyMode; }
        }

        /// <summary>
        /// Reads the error marks set by RefreshView and the handlers.
        /// </summary>
        public bool HasErrors()
        {
            return !String.IsNullOrEmpty(errProvider.GetError(txtSubject)) ||
                !String.IsNullOrEmpty(errProvider.GetError(txtMessage));
        }

        public void RefreshView()
        {
            mFreezeHandlers = true;
            try
            {
                txtType.Text = WizardUtils.GetActionTypeReadableName(mDef.Type);
                txtSubject.Text = mDef.Subject;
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

        public void FocusView()
        {
            txtSubject.Focus();
        }

        public void SelectView()
        {
        }

        public void UnselectView()
        {
        }

        public Control ViewControl
        {
            get { return this; }
        }

        public void ShowView()
        {
            Visible = true;
            RefreshView();
        }

        public void HideView()
        {
            Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks a blank text box with ERR_EMPTY and clears the mark otherwise; returns true if
        /// the text is not blank.
        /// </summary>
        private bool SetEmptyError(TextBox txt)
        {
            if (String.IsNullOrEmpty(txt.Text.Trim()))
            {
                CommonUtils.SetErrorProvider(errProvider, txt, Resources.ERR_EMPTY);
                return false;
            }
            CommonUtils.SetErrorProvider(errProvider, txt, null);
            return true;
        }

        #endregion

        #region Event handlers

        private void txtSubject_TextChanged(object sender, EventArgs e)
        {
            if (mFreezeHandlers) return;

            try
            {
                // Blank text is flagged and not stored, as in the alert message.
                if (SetEmptyError(txtSubject))
                {
                    mDef.Subject = txtSubject.Text;
                    if (OnItemDataChanged != null)
                    {
                        OnItemDataChanged(this, EventArgs.Empty);
                    }
                }
                else if (OnInvalidData != null)
                {
                    OnInvalidData(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void txtMessage_TextChanged(object sender, EventArgs e)
        {
            if (mFreezeHandlers) return;

            try
            {
                if (SetEmptyError(txtMessage))
                {
                    mDef.Message = txtMessage.Text;
                    if (OnItemDataChanged != null)
                    {
                        OnItemDataChanged(this, EventArgs.Empty);
                    }
                }
                else if (OnInvalidData != null)
                {
                    OnInvalidData(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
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
