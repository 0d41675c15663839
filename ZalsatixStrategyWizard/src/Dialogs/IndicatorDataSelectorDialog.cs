/*
 * Lets the user choose which data an indicator reads and which output stream it uses, and exposes
 * the choices through read-only properties after the dialog is closed. The constructor fills both
 * combo boxes, and setting their SelectedIndex raises the SelectedIndexChanged handlers, which
 * copy the stream name and value type into fields. Those properties therefore hold defaults before
 * the user touches anything. The radio buttons set the usage mode and whether the period box is
 * active, and the insert button reads the period and sets DialogResult to OK.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Dialogs
{
	public partial class IndicatorDataSelectorDialog : Form
	{
		/// <summary>
		/// Order matters: InitializeComponent creates the controls that the fill methods use, and
		/// mIsBarSource must be set before FillStreamType reads it.
		/// </summary>
		public IndicatorDataSelectorDialog(
			bool								isBarSource,
			string[]							streamsNames)
		{
			InitializeComponent();
			mIsBarSource = isBarSource;
			FillOutputStreams(streamsNames);
			FillStreamType();
		}

		public bool IsBarSource
		{
			get { return mIsBarSource; }
		}

		public string OutputStreamName
		{
			get	{ return mOutputStreamName; }
		}

		public DatasourceValueTypes ValueType
		{
			get	{ return mValueType; }
		}

		/// <summary>
		/// Индикатор использует текущий элемент
		/// </summary>
		public SelectedUsage Usage
		{
			get	{ return mUsage; }
		}

		/// <summary>
		/// Период действия
		/// </summary>
		public int Period
		{
			get	{ return mPeriod; }
		}

		/// <summary>
		/// With an empty array the combo box is disabled and no selection event fires, so
		/// OutputStreamName stays null.
		/// </summary>
		private void FillOutputStreams(
			string[]							streamsNames)
		{
			cmbOutputStream.Items.Clear();
			if (streamsNames.Length > 0)
			{
				foreach (string name in streamsNames)
				{
					cmbOutputStream.Items.Add(name);
				}
				cmbOutputStream.SelectedIndex = 0;
			}
			else
			{
				cmbOutputStream.Enabled = false;
			}
			
		}

		/// <summary>
		/// Bar sources offer eight price and volume choices; any other source gets only Tick, with
		/// the list disabled, so ValueType is then always Tick.
		/// </summary>
		private void FillStreamType()
		{
			cmbDataStream.Items.Clear();
			if (mIsBarSource)
			{
				cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarOpenPrice, Resources.STR_BAR_OPEN));
				cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarHighPrice, Resources.STR_BAR_HIGH));
				cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarLowPrice, Resources.STR_BAR_LOW));
				cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarClosePrice, Resources.STR_BAR_CLOSE));
				cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarTypicalPrice, Resources.STR_BAR_TYPICAL));
				cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarMedianPrice, Resources.STR_BAR_MEDIAN));
				cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarWeightedPrice, Resources.STR_BAR_WEIGHTED));
				cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.BarVolume, Resources.STR_BAR_VOLUME));
				// Index 3 is BarClosePrice, the fourth item added. Reordering the list changes this
				// default.
				cmbDataStream.SelectedIndex = 3;
				cmbDataStream.Enabled = true;
			}
			else
			{
				cmbDataStream.Items.Add(new ComboItem(DatasourceValueTypes.Tick, Resources.STR_TICK));
				cmbDataStream.SelectedIndex = 0;
				cmbDataStream.Enabled = false;
			}
			
		}

		/// <summary>
		/// Only this option enables the period box, and btnInsert_Click checks that box to decide
		/// whether a period is read.
		/// </summary>
		private void rbtSpecified_CheckedChanged(object sender, EventArgs e)
		{
			updnPeriods.Enabled = true;
			mUsage = SelectedUsage.Selected;
			btnInsert.Enabled = true;
		}

		private void rbtCurrent_CheckedChanged(object sender, EventArgs e)
		{
			updnPeriods.Enabled = false;
			mUsage = SelectedUsage.Selected;
			btnInsert.Enabled = true;
		}

		private void rbtStream_CheckedChanged(object sender, EventArgs e)
		{
			updnPeriods.Enabled = false;
			mUsage = SelectedUsage.Stream;
			btnInsert.Enabled = true;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Period is read only while the period box is enabled; for example, Specified with 14
		/// gives Period 14, while Current or Stream give 0. The Maximum of 10000 keeps the cast to
		/// int in range.
		/// </summary>
		private void btnInsert_Click(object sender, EventArgs e)
		{
			if (updnPeriods.Enabled)
			{
				mPeriod = (int)updnPeriods.Value;
			}
			else
			{
				mPeriod = 0;
			}
			DialogResult = DialogResult.OK;
		}

		private int mPeriod;
		private SelectedUsage mUsage;
		private bool mIsBarSource;
		private DatasourceValueTypes mValueType;
		private string mOutputStreamName;

		/// <summary>
		/// The selected ComboItem's Value is cast back to the enum; any error goes to the shared
		/// error service instead of propagating.
		/// </summary>
		private void cmbDataStream_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (cmbDataStream.SelectedItem != null)
				{
					mValueType = (DatasourceValueTypes)((ComboItem)cmbDataStream.SelectedItem).Value;
				}
			}
			catch (Exception ex)
			{
				ErrorHandlingService.Instance.HandleError(ex);
			}
		}

		private void cmbOutputStream_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (cmbOutputStream.SelectedItem != null)
				{
					mOutputStreamName = (string)cmbOutputStream.SelectedItem;
				}
			}
			catch (Exception ex)
			{
				ErrorHandlingService.Instance.HandleError(ex);
			}
		}
	}
}
