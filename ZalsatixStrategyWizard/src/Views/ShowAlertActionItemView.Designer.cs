using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Properties;

namespace Zalsatix.StrategyWizard.Views
{
    partial class ShowAlertActionItemView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowAlertActionItemView));
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkBoxAllowStop = new System.Windows.Forms.CheckBox();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.lblAllowStopping = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.cmbInstrument = new System.Windows.Forms.ComboBox();
            this.lblInstrument = new System.Windows.Forms.Label();
            this.lblAction = new System.Windows.Forms.Label();
            this.txtType = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errProvider
            // 
            this.errProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;
            resources.ApplyResources(this.errProvider, "errProvider");
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.chkBoxAllowStop);
            this.panel1.Controls.Add(this.txtMessage);
            this.panel1.Controls.Add(this.lblAllowStopping);
            this.panel1.Controls.Add(this.lblMessage);
            this.panel1.Controls.Add(this.cmbInstrument);
            this.panel1.Controls.Add(this.lblInstrument);
            this.panel1.Controls.Add(this.lblAction);
            this.panel1.Controls.Add(this.txtType);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // chkBoxAllowStop
            // 
            resources.ApplyResources(this.chkBoxAllowStop, "chkBoxAllowStop");
            this.chkBoxAllowStop.Name = "chkBoxAllowStop";
            this.chkBoxAllowStop.UseVisualStyleBackColor = true;
            this.chkBoxAllowStop.CheckedChanged += new System.EventHandler(this.chkBoxAllowStop_CheckedChanged);
            // 
            // txtMessage
            // 
            resources.ApplyResources(this.txtMessage, "txtMessage");
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.TextChanged += new System.EventHandler(this.txtMessage_TextChanged);
            // 
            // lblAllowStopping
            // 
            resources.ApplyResources(this.lblAllowStopping, "lblAllowStopping");
            this.lblAllowStopping.Name = "lblAllowStopping";
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // cmbInstrument
            // 
            this.cmbInstrument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbInstrument.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInstrument, "cmbInstrument");
            this.cmbInstrument.Name = "cmbInstrument";
            this.cmbInstrument.SelectedIndexChanged += new System.EventHandler(this.cmbInstrument_SelectedIndexChanged);
            // 
            // lblInstrument
            // 
            resources.ApplyResources(this.lblInstrument, "lblInstrument");
            this.lblInstrument.Name = "lblInstrument";
            // 
            // lblAction
            // 
            resources.ApplyResources(this.lblAction, "lblAction");
            this.lblAction.Name = "lblAction";
            // 
            // txtType
            // 
            resources.ApplyResources(this.txtType, "txtType");
            this.txtType.Name = "txtType";
            this.txtType.ReadOnly = true;
            this.txtType.TabStop = false;
            // 
            // ShowAlertActionItemView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.MaximumSize = new System.Drawing.Size(500, 124);
            this.MinimumSize = new System.Drawing.Size(500, 124);
            this.Name = "ShowAlertActionItemView";
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ErrorProvider errProvider;
        private Panel panel1;
        private Label lblMessage;
        private ComboBox cmbInstrument;
        private Label lblInstrument;
        private Label lblAction;
        private TextBox txtType;
        private CheckBox chkBoxAllowStop;
        private TextBox txtMessage;
        private Label lblAllowStopping;

    }
}
