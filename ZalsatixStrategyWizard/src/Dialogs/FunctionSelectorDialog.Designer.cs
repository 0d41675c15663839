namespace Zalsatix.StrategyWizard.Dialogs
{
	partial class FunctionSelectorDialog
	{
		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"> true if managed resources should be disposed </param>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( FunctionSelectorDialog ) );
			this.cmbFunctionType = new System.Windows.Forms.ComboBox();
			this.btnInsert = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tlpParameters = new System.Windows.Forms.TableLayoutPanel();
			this.txtInfo = new System.Windows.Forms.TextBox();
			this.lblType = new System.Windows.Forms.Label();
			this.tipFunctionType = new System.Windows.Forms.ToolTip( this.components );
			this.SuspendLayout();
			// 
			// cmbFunctionType
			// 
			resources.ApplyResources( this.cmbFunctionType, "cmbFunctionType" );
			this.cmbFunctionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFunctionType.FormattingEnabled = true;
			this.cmbFunctionType.Name = "cmbFunctionType";
			this.cmbFunctionType.SelectedIndexChanged += new System.EventHandler( this.cmbFunctionType_SelectedIndexChanged );
			// 
			// btnInsert
			// 
			resources.ApplyResources( this.btnInsert, "btnInsert" );
			this.btnInsert.Name = "btnInsert";
			this.btnInsert.UseVisualStyleBackColor = true;
			this.btnInsert.Click += new System.EventHandler( this.btnInsert_Click );
			// 
			// btnCancel
			// 
			resources.ApplyResources( this.btnCancel, "btnCancel" );
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// tlpParameters
			// 
			resources.ApplyResources( this.tlpParameters, "tlpParameters" );
			this.tlpParameters.Name = "tlpParameters";
			// 
			// txtInfo
			// 
			resources.ApplyResources( this.txtInfo, "txtInfo" );
			this.txtInfo.Name = "txtInfo";
			this.txtInfo.ReadOnly = true;
			this.txtInfo.TabStop = false;
			// 
			// lblType
			// 
			resources.ApplyResources( this.lblType, "lblType" );
			this.lblType.Name = "lblType";
			// 
			// FunctionSelectorDialog
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add( this.lblType );
			this.Controls.Add( this.txtInfo );
			this.Controls.Add( this.tlpParameters );
			this.Controls.Add( this.btnCancel );
			this.Controls.Add( this.btnInsert );
			this.Controls.Add( this.cmbFunctionType );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FunctionSelectorDialog";
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		private System.Windows.Forms.ComboBox cmbFunctionType;
		private System.Windows.Forms.Button btnInsert;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TableLayoutPanel tlpParameters;
		private System.Windows.Forms.TextBox txtInfo;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ToolTip tipFunctionType;
	}
}
