using Zalsatix.StrategyWizard.Services;

namespace Zalsatix.StrategyWizard.Views
{
    public partial class IndicatorParameterValueView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorParameterValueView));
            this.chkSetup = new System.Windows.Forms.CheckBox();
            this.pnlPlaceholder = new System.Windows.Forms.Panel();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSetup
            // 
            this.chkSetup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkSetup.AutoSize = true;
            this.chkSetup.Location = new System.Drawing.Point(207, 3);
            this.chkSetup.Name = "chkSetup";
            this.chkSetup.Size = new System.Drawing.Size(15, 14);
            this.chkSetup.TabIndex = 0;
            this.chkSetup.UseVisualStyleBackColor = true;
            this.chkSetup.CheckedChanged += new System.EventHandler(this.chkSetup_CheckedChanged);
            // 
            // pnlPlaceholder
            // 
            this.pnlPlaceholder.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPlaceholder.Location = new System.Drawing.Point(0, 0);
            this.pnlPlaceholder.Name = "pnlPlaceholder";
            this.pnlPlaceholder.Size = new System.Drawing.Size(190, 23);
            this.pnlPlaceholder.TabIndex = 1;
            // 
            // errProvider
            // 
            this.errProvider.ContainerControl = this;
            this.errProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("errProvider.Icon")));
            // 
            // IndicatorParameterValueView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkSetup);
            this.Controls.Add(this.pnlPlaceholder);
            this.Name = "IndicatorParameterValueView";
            this.Size = new System.Drawing.Size(224, 24);
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkSetup;
        private System.Windows.Forms.Panel pnlPlaceholder;
        private System.Windows.Forms.ErrorProvider errProvider;
    }
}
