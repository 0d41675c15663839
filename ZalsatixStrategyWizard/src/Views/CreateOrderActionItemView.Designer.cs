namespace Zalsatix.StrategyWizard.Views
{
	partial class CreateOrderActionItemView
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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateOrderActionItemView));
			this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.limitProfitValue = new Zalsatix.StrategyWizard.Views.ValueView.NumberOrComboView();
			this.amountValue = new Zalsatix.StrategyWizard.Views.ValueView.NumberOrComboView();
			this.stopLossValue = new Zalsatix.StrategyWizard.Views.ValueView.NumberOrComboView();
			this.lblAmountMeasure = new System.Windows.Forms.Label();
			this.lblLimitMeasure = new System.Windows.Forms.Label();
			this.lblStopMeasure = new System.Windows.Forms.Label();
			this.chkTrailing = new System.Windows.Forms.CheckBox();
			this.chkLimit = new System.Windows.Forms.CheckBox();
			this.chkStop = new System.Windows.Forms.CheckBox();
			this.lblLimitProfit = new System.Windows.Forms.Label();
			this.lblStopLoss = new System.Windows.Forms.Label();
			this.lblAmount = new System.Windows.Forms.Label();
			this.cmbInstrument = new System.Windows.Forms.ComboBox();
			this.cmbOrderSide = new System.Windows.Forms.ComboBox();
			this.lblInstrument = new System.Windows.Forms.Label();
			this.lblOrderSide = new System.Windows.Forms.Label();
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
			this.panel1.Controls.Add(this.limitProfitValue);
			this.panel1.Controls.Add(this.amountValue);
			this.panel1.Controls.Add(this.stopLossValue);
			this.panel1.Controls.Add(this.lblAmountMeasure);
			this.panel1.Controls.Add(this.lblLimitMeasure);
			this.panel1.Controls.Add(this.lblStopMeasure);
			this.panel1.Controls.Add(this.chkTrailing);
			this.panel1.Controls.Add(this.chkLimit);
			this.panel1.Controls.Add(this.chkStop);
			this.panel1.Controls.Add(this.lblLimitProfit);
			this.panel1.Controls.Add(this.lblStopLoss);
			this.panel1.Controls.Add(this.lblAmount);
			this.panel1.Controls.Add(this.cmbInstrument);
			this.panel1.Controls.Add(this.cmbOrderSide);
			this.panel1.Controls.Add(this.lblInstrument);
			this.panel1.Controls.Add(this.lblOrderSide);
			this.panel1.Controls.Add(this.lblAction);
			this.panel1.Controls.Add(this.txtType);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// limitProfitValue
			// 
			this.limitProfitValue.DecimalPlaces = 0;
			this.limitProfitValue.IsNumberMode = true;
			resources.ApplyResources(this.limitProfitValue, "limitProfitValue");
			this.limitProfitValue.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.limitProfitValue.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.limitProfitValue.Name = "limitProfitValue";
			this.limitProfitValue.SelectedItem = null;
			this.limitProfitValue.Value = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.limitProfitValue.ValueChanged += new System.EventHandler(this.limitProfitValue_ValueChanged);
			// 
			// amountValue
			// 
			this.amountValue.DecimalPlaces = 0;
			this.amountValue.IsNumberMode = true;
			resources.ApplyResources(this.amountValue, "amountValue");
			this.amountValue.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.amountValue.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.amountValue.Name = "amountValue";
			this.amountValue.SelectedItem = null;
			this.amountValue.Value = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.amountValue.ValueChanged += new System.EventHandler(this.amountValue_ValueChanged);
			// 
			// stopLossValue
			// 
			this.stopLossValue.DecimalPlaces = 0;
			this.stopLossValue.IsNumberMode = true;
			resources.ApplyResources(this.stopLossValue, "stopLossValue");
			this.stopLossValue.Maximum = new decimal(new int[] {
			100,
			0,
			0,
			0});
			this.stopLossValue.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.stopLossValue.Name = "stopLossValue";
			this.stopLossValue.SelectedItem = null;
			this.stopLossValue.Value = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this.stopLossValue.ValueChanged += new System.EventHandler(this.stopLossValue_ValueChanged);
			// 
			// lblAmountMeasure
			// 
			resources.ApplyResources(this.lblAmountMeasure, "lblAmountMeasure");
			this.lblAmountMeasure.Name = "lblAmountMeasure";
			// 
			// lblLimitMeasure
			// 
			resources.ApplyResources(this.lblLimitMeasure, "lblLimitMeasure");
			this.lblLimitMeasure.Name = "lblLimitMeasure";
			// 
			// lblStopMeasure
			// 
			resources.ApplyResources(this.lblStopMeasure, "lblStopMeasure");
			this.lblStopMeasure.Name = "lblStopMeasure";
			// 
			// chkTrailing
			// 
			resources.ApplyResources(this.chkTrailing, "chkTrailing");
			this.chkTrailing.Name = "chkTrailing";
			this.chkTrailing.UseVisualStyleBackColor = true;
			this.chkTrailing.CheckedChanged += new System.EventHandler(this.chkTrailing_CheckedChanged);
			// 
			// chkLimit
			// 
			resources.ApplyResources(this.chkLimit, "chkLimit");
			this.chkLimit.Name = "chkLimit";
			this.chkLimit.UseVisualStyleBackColor = true;
			this.chkLimit.CheckedChanged += new System.EventHandler(this.chkLimit_CheckedChanged);
			// 
			// chkStop
			// 
			resources.ApplyResources(this.chkStop, "chkStop");
			this.chkStop.Name = "chkStop";
			this.chkStop.UseVisualStyleBackColor = true;
			this.chkStop.CheckedChanged += new System.EventHandler(this.chkStop_CheckedChanged);
			// 
			// lblLimitProfit
			// 
			resources.ApplyResources(this.lblLimitProfit, "lblLimitProfit");
			this.lblLimitProfit.Name = "lblLimitProfit";
			// 
			// lblStopLoss
			// 
			resources.ApplyResources(this.lblStopLoss, "lblStopLoss");
			this.lblStopLoss.Name = "lblStopLoss";
			// 
			// lblAmount
			// 
			resources.ApplyResources(this.lblAmount, "lblAmount");
			this.lblAmount.Name = "lblAmount";
			// 
			// cmbInstrument
			// 
			this.cmbInstrument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbInstrument.FormattingEnabled = true;
			resources.ApplyResources(this.cmbInstrument, "cmbInstrument");
			this.cmbInstrument.Name = "cmbInstrument";
			this.cmbInstrument.Sorted = true;
			this.cmbInstrument.SelectedIndexChanged += new System.EventHandler(this.cmbInstrument_SelectedIndexChanged);
			// 
			// cmbOrderSide
			// 
			this.cmbOrderSide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOrderSide.FormattingEnabled = true;
			this.cmbOrderSide.Items.AddRange(new object[] {
			resources.GetString("cmbOrderSide.Items"),
			resources.GetString("cmbOrderSide.Items1")});
			resources.ApplyResources(this.cmbOrderSide, "cmbOrderSide");
			this.cmbOrderSide.Name = "cmbOrderSide";
			this.cmbOrderSide.SelectedIndexChanged += new System.EventHandler(this.cmbOrderSide_SelectedIndexChanged);
			// 
			// lblInstrument
			// 
			resources.ApplyResources(this.lblInstrument, "lblInstrument");
			this.lblInstrument.Name = "lblInstrument";
			// 
			// lblOrderSide
			// 
			resources.ApplyResources(this.lblOrderSide, "lblOrderSide");
			this.lblOrderSide.Name = "lblOrderSide";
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
			// CreateOrderActionItemView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.MaximumSize = new System.Drawing.Size(500, 160);
			this.MinimumSize = new System.Drawing.Size(500, 160);
			this.Name = "CreateOrderActionItemView";
			((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ErrorProvider errProvider;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblAmount;
		private System.Windows.Forms.ComboBox cmbInstrument;
		private System.Windows.Forms.ComboBox cmbOrderSide;
		private System.Windows.Forms.Label lblInstrument;
		private System.Windows.Forms.Label lblOrderSide;
		private System.Windows.Forms.Label lblAction;
		private System.Windows.Forms.TextBox txtType;
		private System.Windows.Forms.CheckBox chkStop;
		private System.Windows.Forms.Label lblLimitProfit;
		private System.Windows.Forms.Label lblStopLoss;
		private System.Windows.Forms.CheckBox chkLimit;
		private System.Windows.Forms.CheckBox chkTrailing;
		private System.Windows.Forms.Label lblStopMeasure;
		private System.Windows.Forms.Label lblAmountMeasure;
		private System.Windows.Forms.Label lblLimitMeasure;
		private Zalsatix.StrategyWizard.Views.ValueView.NumberOrComboView stopLossValue;
		private Zalsatix.StrategyWizard.Views.ValueView.NumberOrComboView limitProfitValue;
		private Zalsatix.StrategyWizard.Views.ValueView.NumberOrComboView amountValue;
	}
}
