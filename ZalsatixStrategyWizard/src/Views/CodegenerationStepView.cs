/*
 * Holds the code generation settings in its own controls and keeps no copies of them, so the
 * target file and both options are read and written through properties that use the text box and
 * check boxes. Each change to the text or to either box raises OnDataChanged, which tells a
 * controller to read the values back. The target file is checked on each text change and on each
 * set, and HasErrors only reads the mark that check leaves. Exceptions in the handlers go to
 * ErrorHandlingService instead of leaving the event.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// The code generation step: the target file (typed or chosen with a save dialog), whether a
    /// strategy (or else a signal) is generated, and whether it is installed to the platform.
    /// </summary>
    class CodegenerationStepView : UserControl, ICodegenerationStepView
    {
        #region Members

        private IStrategyProject mProject;

        private IContainer components;
        private ErrorProvider errProvider;
        private Label lblTargetFile;
        private TextBox txtTargetFile;
        private Button btnBrowse;
        private CheckBox chkGenerateStrategy;
        private CheckBox chkInstallToPlatform;

        #endregion

        #region Constructor

        public CodegenerationStepView(IStrategyProject project)
        {
            mProject = project;
            InitializeComponent();
        }

        #endregion

        #region ICodegenerationStepView Members

        /// <summary>
        /// Raised with EventArgs.Empty after a text or check box change. Changes made through the
        /// property setters raise it too, because they fire the control events whenever the value
        /// actually differs.
        /// </summary>
        public event EventHandler OnDataChanged;

        /// <summary>
        /// Reads the mark that the target file box gets on each change.
        /// </summary>
        public bool HasErrors()
        {
            return !string.IsNullOrEmpty(errProvider.GetError(txtTargetFile));
        }

        public bool DoesGenerateStrategy
        {
            get { return chkGenerateStrategy.Checked; }
            set { chkGenerateStrategy.Checked = value; }
        }

        public bool DoesInstallToPlatform
        {
            get { return chkInstallToPlatform.Checked; }
            set { chkInstallToPlatform.Checked = value; }
        }

        public string TargetFileName
        {
            get { return txtTargetFile.Text; }
            // Setting Text fires TextChanged, which checks the name again. The explicit check also
            // covers a value equal to the current text, where no event fires.
            set
            {
                txtTargetFile.Text = value;
                CheckTargetFileName();
            }
        }

        /// <summary>
        /// Only enables or disables the box and keeps its Checked state, so DoesInstallToPlatform
        /// can still be true while the box is disabled.
        /// </summary>
        public void EnableInstallToPlatform(bool IsEnabled)
        {
            chkInstallToPlatform.Enabled = IsEnabled;
        }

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
        /// Marks an empty target with ERR_EMPTY and a target in a folder that does not exist with
        /// ERR_DIRECTORY_NOT_EXIST.
        /// </summary>
        private void CheckTargetFileName()
        {
            string sError = null;
            // The name is trimmed only for the check and the box keeps the text as typed; a name
            // of only spaces counts as empty.
            string sTarget = txtTargetFile.Text.Trim();
            if (sTarget.Length == 0)
            {
                sError = Resources.ERR_EMPTY;
            }
            else
            {
                try
                {
                    // GetFullPath resolves a relative name against the current directory, so
                    // "out\a.lua" is checked as the folder "out" under it. Only the folder has to
                    // exist, not the file.
                    if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(sTarget))))
                        sError = Resources.ERR_DIRECTORY_NOT_EXIST;
                }
                catch (ArgumentException)
                {
                    // A malformed path or one with illegal characters gets the same folder error
                    // instead of throwing out of the check.
                    sError = Resources.ERR_DIRECTORY_NOT_EXIST;
                }
                catch (NotSupportedException)
                {
                    sError = Resources.ERR_DIRECTORY_NOT_EXIST;
                }
            }
            // A null error clears the mark, so correcting the name removes an earlier mark.
            CommonUtils.SetErrorProvider(errProvider, txtTargetFile, sError);
        }

        private void RaiseOnDataChanged()
        {
            if (OnDataChanged != null)
            {
                OnDataChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Event handlers

        private void txtTargetFile_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The check runs before the event, so a listener that calls HasErrors sees the new
                // state.
                CheckTargetFileName();
                RaiseOnDataChanged();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void chkBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RaiseOnDataChanged();
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.Title = Resources.STR_TARGET_FILENAME_DIALOG;
                    // Lua files come first in the filter and so are the default. DefaultExt adds
                    // ".lua" when the user types a name without an extension.
                    dlg.Filter = "Lua files (*.lua)|*.lua|All files (*.*)|*.*";
                    dlg.DefaultExt = "lua";
                    // The dialog starts at the name already typed in the box.
                    dlg.FileName = txtTargetFile.Text;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // The text change writes the name into the project.
                        txtTargetFile.Text = dlg.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Both check boxes share chkBox_CheckedChanged, because each one only reports that the
        /// data changed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblTargetFile = new System.Windows.Forms.Label();
            this.txtTargetFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.chkGenerateStrategy = new System.Windows.Forms.CheckBox();
            this.chkInstallToPlatform = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // errProvider
            // 
            this.errProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;
            // 
            // lblTargetFile
            // 
            this.lblTargetFile.AutoSize = true;
            this.lblTargetFile.Location = new System.Drawing.Point(12, 19);
            this.lblTargetFile.Name = "lblTargetFile";
            this.lblTargetFile.Text = "Target file:";
            // 
            // txtTargetFile
            // 
            this.txtTargetFile.Location = new System.Drawing.Point(100, 16);
            this.txtTargetFile.Name = "txtTargetFile";
            this.txtTargetFile.Size = new System.Drawing.Size(360, 20);
            this.txtTargetFile.TabIndex = 0;
            this.txtTargetFile.TextChanged += new System.EventHandler(this.txtTargetFile_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(486, 15);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(30, 22);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // chkGenerateStrategy
            // 
            this.chkGenerateStrategy.AutoSize = true;
            this.chkGenerateStrategy.Location = new System.Drawing.Point(100, 50);
            this.chkGenerateStrategy.Name = "chkGenerateStrategy";
            this.chkGenerateStrategy.TabIndex = 2;
            this.chkGenerateStrategy.Text = "Generate a strategy (unchecked: a signal)";
            this.chkGenerateStrategy.UseVisualStyleBackColor = true;
            this.chkGenerateStrategy.CheckedChanged += new System.EventHandler(this.chkBox_CheckedChanged);
            // 
            // chkInstallToPlatform
            // 
            this.chkInstallToPlatform.AutoSize = true;
            this.chkInstallToPlatform.Location = new System.Drawing.Point(100, 76);
            this.chkInstallToPlatform.Name = "chkInstallToPlatform";
            this.chkInstallToPlatform.TabIndex = 3;
            this.chkInstallToPlatform.Text = "Install the script to the platform";
            this.chkInstallToPlatform.UseVisualStyleBackColor = true;
            this.chkInstallToPlatform.CheckedChanged += new System.EventHandler(this.chkBox_CheckedChanged);
            // 
            // CodegenerationStepView
            // 
            this.Controls.Add(this.lblTargetFile);
            this.Controls.Add(this.txtTargetFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.chkGenerateStrategy);
            this.Controls.Add(this.chkInstallToPlatform);
            this.Name = "CodegenerationStepView";
            this.Size = new System.Drawing.Size(540, 120);
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
