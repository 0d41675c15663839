using System.Windows.Forms;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Dialogs
{
	partial class IndicatorDataSelectorDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorDataSelectorDialog));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnInsert = new System.Windows.Forms.Button();
            this.rbtCurrent = new System.Windows.Forms.RadioButton();
            this.rbtSpecified = new System.Windows.Forms.RadioButton();
            this.rbtStream = new System.Windows.Forms.RadioButton();
            this.updnPeriods = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.gbxPeriod = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbDataStream = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbOutputStream = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.updnPeriods)).BeginInit();
            this.gbxPeriod.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnInsert
            // 
            resources.ApplyResources(this.btnInsert, "btnInsert");
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // rbtCurrent
            // 
            resources.ApplyResources(this.rbtCurrent, "rbtCurrent");
            this.rbtCurrent.Name = "rbtCurrent";
            this.rbtCurrent.TabStop = true;
            this.rbtCurrent.UseVisualStyleBackColor = true;
            this.rbtCurrent.CheckedChanged += new System.EventHandler(this.rbtCurrent_CheckedChanged);
            // 
            // rbtSpecified
            // 
            resources.ApplyResources(this.rbtSpecified, "rbtSpecified");
            this.rbtSpecified.Name = "rbtSpecified";
            this.rbtSpecified.TabStop = true;
            this.rbtSpecified.UseVisualStyleBackColor = true;
            this.rbtSpecified.CheckedChanged += new System.EventHandler(this.rbtSpecified_CheckedChanged);
            // 
            // rbtStream
            // 
            resources.ApplyResources(this.rbtStream, "rbtStream");
            this.rbtStream.Name = "rbtStream";
            this.rbtStream.TabStop = true;
            this.rbtStream.UseVisualStyleBackColor = true;
            this.rbtStream.CheckedChanged += new System.EventHandler(this.rbtStream_CheckedChanged);
            // 
            // updnPeriods
            // 
            resources.ApplyResources(this.updnPeriods, "updnPeriods");
            this.updnPeriods.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.updnPeriods.Name = "updnPeriods";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gbxPeriod
            // 
            this.gbxPeriod.Controls.Add(this.rbtCurrent);
            this.gbxPeriod.Controls.Add(this.label1);
            this.gbxPeriod.Controls.Add(this.rbtSpecified);
            this.gbxPeriod.Controls.Add(this.updnPeriods);
            this.gbxPeriod.Controls.Add(this.rbtStream);
            resources.ApplyResources(this.gbxPeriod, "gbxPeriod");
            this.gbxPeriod.Name = "gbxPeriod";
            this.gbxPeriod.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbDataStream
            // 
            resources.ApplyResources(this.cmbDataStream, "cmbDataStream");
            this.cmbDataStream.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataStream.FormattingEnabled = true;
            this.cmbDataStream.Name = "cmbDataStream";
            this.cmbDataStream.SelectedIndexChanged += new System.EventHandler(this.cmbDataStream_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cmbOutputStream
            // 
            resources.ApplyResources(this.cmbOutputStream, "cmbOutputStream");
            this.cmbOutputStream.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutputStream.FormattingEnabled = true;
            this.cmbOutputStream.Name = "cmbOutputStream";
            this.cmbOutputStream.SelectedIndexChanged += new System.EventHandler(this.cmbOutputStream_SelectedIndexChanged);
            // 
            // IndicatorDataSelectorDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbOutputStream);
            this.Controls.Add(this.cmbDataStream);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.gbxPeriod);
            this.Controls.Add(this.btnInsert);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "IndicatorDataSelectorDialog";
            ((System.ComponentModel.ISupportInitialize)(this.updnPeriods)).EndInit();
            this.gbxPeriod.ResumeLayout(false);
            this.gbxPeriod.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private Button btnCancel;
		private Button btnInsert;
		private RadioButton rbtCurrent;
		private RadioButton rbtSpecified;
		private RadioButton rbtStream;
		private NumericUpDown updnPeriods;
		private Label label1;
		private GroupBox gbxPeriod;
		private Label label2;
		private ComboBox cmbDataStream;
		private Label label3;
		private ComboBox cmbOutputStream;
	}
}
