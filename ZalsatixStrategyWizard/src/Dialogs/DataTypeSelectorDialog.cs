/*
 * Shows a modal picker for one price or volume value of a data source and for how that value is
 * used, then exposes the choice through read-only properties. The constructor builds the controls
 * and fills the value list according to whether the source is bar or tick based. Selecting a list
 * entry, whether by code or by the user, stores its value type. The three radio buttons set the
 * usage and whether the periods spinner is active. Insert reads the spinner into Period only when
 * the spinner is enabled, then closes with OK.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;

namespace Zalsatix.StrategyWizard.Dialogs
{
	/// <summary>
	/// Lets the user pick a price value and whether to use the current value, a value some periods
	/// back, or the whole stream. Results are read from the properties after the dialog closes.
	/// </summary>
	public class DataTypeSelectorDialog : Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnInsert;
		private System.Windows.Forms.RadioButton rbtCurrent;
		private System.Windows.Forms.RadioButton rbtSpecified;
		private System.Windows.Forms.RadioButton rbtStream;
		private System.Windows.Forms.NumericUpDown updnPeriods;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox gbxPeriod;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cmbDataStream;

		/// <summary>
		/// Stays 0 until Insert is clicked. It is then the spinner value, capped at 10000 by the
		/// spinner's Maximum.
		/// </summary>
		private int mPeriod;
		/// <summary>
		/// Holds the enum's default value until one of the radio handlers runs.
		/// </summary>
		private SelectedUsage mUsage;
		private bool mIsBarSource = false;
		/// <summary>
		/// Written only by the combo's selection handler.
		/// </summary>
		private DatasourceValueTypes mValueType;

		public DataTypeSelectorDialog(bool isBarSource)
		{
			InitializeComponent();
			// Must be set before FillStreamType, which reads it to choose between the bar list and
			// the tick list.
			mIsBarSource = isBarSource;
            // Must run after InitializeComponent. The combo and its SelectedIndexChanged handler
            // have to exist so that the preset selection below also sets mValueType.
            FillStreamType();
		}

		public bool IsBarSource
		{
			get
			{
				return this.mIsBarSource;
			}
		}

		public DatasourceValueTypes ValueType
		{
			get
			{
				return mValueType;
			}
		}

		public SelectedUsage Usage
		{
			get
			{
				return mUsage;
			}
		}

		public int Period
		{
			get
			{
				return mPeriod;
			}
		}

		#region Screen routines
		private void FillStreamType()
		{
            // Clearing first keeps entries from piling up if the list is filled again.
            cmbDataStream.Items.Clear();
            if (this.mIsBarSource)
            {
                cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarOpenPrice, Resources.STR_BAR_OPEN));
                cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarHighPrice, Resources.STR_BAR_HIGH));
                cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarLowPrice, Resources.STR_BAR_LOW));
                cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarClosePrice, Resources.STR_BAR_CLOSE));
                cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarTypicalPrice, Resources.STR_BAR_TYPICAL));
                cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarMedianPrice, Resources.STR_BAR_MEDIAN));
                cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarWeightedPrice, Resources.STR_BAR_WEIGHTED));
                cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarVolume, Resources.STR_BAR_VOLUME));
                

                // Index 3 is BarClosePrice in the order added above. This raises SelectedIndexChanged,
                // which stores it in mValueType.
                cmbDataStream.SelectedIndex = 3;
                cmbDataStream.Enabled = true;
            }
            else
            {
                cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.Tick, Resources.STR_TICK));
                // Setting index 0 raises SelectedIndexChanged, which stores Tick in mValueType.
                cmbDataStream.SelectedIndex = 0;
                // A tick source offers only one value, so there is nothing to choose.
                cmbDataStream.Enabled = false;
            }
		}

		private void rbtSpecified_CheckedChanged(object sender, EventArgs e)
		{
			updnPeriods.Enabled = true;
			// Current and Specified share this usage and are told apart only by Period. A
			// specified count of 0 reads the same as Current.
			mUsage = SelectedUsage.Selected;
			btnInsert.Enabled = true;
		}

		private void rbtCurrent_CheckedChanged(object sender, EventArgs e)
		{
			updnPeriods.Enabled = false;
			mUsage = SelectedUsage.Selected;
			btnInsert.Enabled = true;
		}

		/// <summary>
		/// These handlers ignore Checked, so they also run for the button being cleared. Whichever
		/// runs last sets the state.
		/// </summary>
		private void rbtStream_CheckedChanged(object sender, EventArgs e)
		{
			updnPeriods.Enabled = false;
            mUsage = SelectedUsage.Stream;
			btnInsert.Enabled = true;
		}


		#endregion Screen routines

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes a dialog shown modally. The properties keep whatever the
			// handlers last stored.
			this.DialogResult = DialogResult.Cancel;
		}

        private void btnInsert_Click(object sender, System.EventArgs e)
		{
			// Only Specified enables the spinner. Current and Stream always report Period 0.
			if (updnPeriods.Enabled)
			{
			    // For example, a spinner showing 5 with Specified checked gives Period 5.
			    mPeriod = (int)updnPeriods.Value;
			}
			else
			{
				this.mPeriod = 0;
			}
			this.DialogResult = DialogResult.OK;
		}

        private void cmbDataStream_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedItem is null when nothing is selected, for instance right after
                // Items.Clear. In that case mValueType keeps its previous value.
                if (cmbDataStream.SelectedItem != null)
                {
                    // If the cast fails, the exception goes to the shared error handler and
                    // mValueType is left unchanged.
                    this.mValueType = (DatasourceValueTypes)((ComboItem)cmbDataStream.SelectedItem).Value;
                }
            }
            catch (Exception ex)
            {
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Releases the designer's component container when disposing explicitly, then lets the
        /// base form release its own resources.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Maximum is assigned after ApplyResources, so the value set here takes precedence over
		/// any resource value. BeginInit and EndInit hold back the spinner's value checks until all
		/// of its properties are set.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataTypeSelectorDialog));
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
            // DataTypeSelectorDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbDataStream);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.gbxPeriod);
            this.Controls.Add(this.btnInsert);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DataTypeSelectorDialog";
            ((System.ComponentModel.ISupportInitialize)(this.updnPeriods)).EndInit();
            this.gbxPeriod.ResumeLayout(false);
            this.gbxPeriod.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
