/*
 * Shows a fixed dialog with a message, a check box and two buttons. ShowNextTime reads and writes
 * the check box directly, so the choice is there whichever button closed the dialog.
 */
using System.Windows.Forms;

namespace Zalsatix.StrategyWizard.Dialogs
{
    /// <summary>
    /// Shown at start. OK starts a new project; the check box says whether it shows next time.
    /// </summary>
    internal class WelcomeDialog : Form
    {
        public WelcomeDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Whether the dialog is shown at the next start.
        /// </summary>
        public bool ShowNextTime
        {
            get { return chkShowNextTime.Checked; }
            set { chkShowNextTime.Checked = value; }
        }

        /// <summary>
        /// OK has the first tab stop, and Esc returns Cancel through the Close button.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblWelcome = new System.Windows.Forms.Label();
            this.chkShowNextTime = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            this.lblWelcome.Location = new System.Drawing.Point(12, 12);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(376, 110);
            this.lblWelcome.Text = "Welcome to the FX Strategy Wizard.\n\nThe wizard leads you step by step through instruments, "
                + "timeframes, data sources, parameters, indicators, expressions and activation points, "
                + "and generates the strategy's Lua code.\n\nPress OK to start a new project.";
            // 
            // chkShowNextTime
            // 
            this.chkShowNextTime.Location = new System.Drawing.Point(12, 128);
            this.chkShowNextTime.Name = "chkShowNextTime";
            this.chkShowNextTime.Size = new System.Drawing.Size(376, 22);
            this.chkShowNextTime.TabIndex = 2;
            this.chkShowNextTime.Text = "&Show this window at start";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(216, 160);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(82, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(306, 160);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(82, 25);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";
            // 
            // WelcomeDialog
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(400, 196);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.chkShowNextTime);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WelcomeDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Welcome";
            this.ResumeLayout(false);
        }

        #region Controls

        private System.Windows.Forms.Label lblWelcome;
        private System.Windows.Forms.CheckBox chkShowNextTime;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnClose;

        #endregion
    }
}
