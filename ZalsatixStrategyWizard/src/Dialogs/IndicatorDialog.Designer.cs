namespace Zalsatix.StrategyWizard.Dialogs
{
	partial class IndicatorDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorDialog));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cmbDataSourceUsage = new System.Windows.Forms.ComboBox();
			this.tlpParameters = new System.Windows.Forms.TableLayoutPanel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.pnlParamList = new System.Windows.Forms.Panel();
			this.lblAddAsParameter = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.lblDefaultValue = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.btnSelect = new System.Windows.Forms.Button();
			this.txtInfo = new System.Windows.Forms.TextBox();
			this.txtIndicator = new System.Windows.Forms.TextBox();
			this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.pnlParamList.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cmbDataSourceUsage
			// 
			resources.ApplyResources(this.cmbDataSourceUsage, "cmbDataSourceUsage");
			this.cmbDataSourceUsage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDataSourceUsage.FormattingEnabled = true;
			this.cmbDataSourceUsage.Name = "cmbDataSourceUsage";
			this.cmbDataSourceUsage.SelectedIndexChanged += new System.EventHandler(this.cmbDataSourceType_SelectedIndexChanged);
			// 
			// tlpParameters
			// 
			resources.ApplyResources(this.tlpParameters, "tlpParameters");
			this.tlpParameters.Name = "tlpParameters";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// pnlParamList
			// 
			resources.ApplyResources(this.pnlParamList, "pnlParamList");
			this.pnlParamList.Controls.Add(this.tlpParameters);
			this.pnlParamList.Name = "pnlParamList";
			// 
			// lblAddAsParameter
			// 
			resources.ApplyResources(this.lblAddAsParameter, "lblAddAsParameter");
			this.lblAddAsParameter.Name = "lblAddAsParameter";
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			// 
			// lblDefaultValue
			// 
			resources.ApplyResources(this.lblDefaultValue, "lblDefaultValue");
			this.lblDefaultValue.Name = "lblDefaultValue";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// btnSelect
			// 
			resources.ApplyResources(this.btnSelect, "btnSelect");
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// txtInfo
			// 
			resources.ApplyResources(this.txtInfo, "txtInfo");
			this.txtInfo.Name = "txtInfo";
			this.txtInfo.ReadOnly = true;
			this.txtInfo.TabStop = false;
			// 
			// txtIndicator
			// 
			resources.ApplyResources(this.txtIndicator, "txtIndicator");
			this.txtIndicator.Name = "txtIndicator";
			this.txtIndicator.ReadOnly = true;
			// 
			// errProvider
			// 
			this.errProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errProvider.ContainerControl = this;
			resources.ApplyResources(this.errProvider, "errProvider");
			// 
			// IndicatorDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.lblAddAsParameter);
			this.Controls.Add(this.txtIndicator);
			this.Controls.Add(this.lblDefaultValue);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtInfo);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.pnlParamList);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.cmbDataSourceUsage);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "IndicatorDialog";
			this.ShowIcon = false;
			this.pnlParamList.ResumeLayout(false);
			this.pnlParamList.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cmbDataSourceUsage;
		private System.Windows.Forms.TableLayoutPanel tlpParameters;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel pnlParamList;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.TextBox txtInfo;
		private System.Windows.Forms.Label lblAddAsParameter;
		private System.Windows.Forms.Label lblDefaultValue;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtIndicator;
		private System.Windows.Forms.ErrorProvider errProvider;
	}
}
