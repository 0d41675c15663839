/*
 * Edits one open-position action: its instrument, order side, amount, stop loss, limit profit and
 * trailing-stop flag. RefreshView copies the action into the controls, and each change handler
 * writes one control back into the same action object. The value and combo handlers also raise
 * OnItemDataChanged, but the check box handlers update the action without raising it. The shared
 * mFreezeHandlers flag mutes every handler while code is setting controls itself. ShowView must
 * fill the instrument and parameter lists before RefreshView runs, so that stored selections can
 * be matched against them.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.Services;
using Timer = System.Windows.Forms.Timer;
using Zalsatix.StrategyWizard.Views.ValueView;

namespace Zalsatix.StrategyWizard.Views
{
	internal partial class CreateOrderActionItemView : UserControl, IEditableListItemView
	{
		#region Members
		/// <summary>
		/// The action being edited; handlers write into it directly, so every user change lands in
		/// the object passed to the constructor.
		/// </summary>
		private IOpenPositionAction mDef;
		private IStrategyProject mProject;
		private bool mIsReadOnlyMode;
		/// <summary>
		/// True while code is setting controls, so that handlers return at once instead of writing
		/// half-loaded values back into mDef; RefreshView and ShowView reset it in finally blocks.
		/// </summary>
		private bool mFreezeHandlers;
		#endregion

		#region Constructors

		/// <summary>
		/// Leaves mDef and mProject null, and RefreshView, ShowView and FillAmountStopLimitCombo
		/// dereference both, so those calls need an instance built with the other constructor.
		/// </summary>
		public CreateOrderActionItemView()
		{
			mDef = null;
			mProject = null;

			InitializeComponent();
		}

		public CreateOrderActionItemView(IStrategyProject project, IOpenPositionAction def, bool readOnlyMode)
		{
			mDef = def;
			mProject = project;
			mIsReadOnlyMode = readOnlyMode;

			InitializeComponent();
			// Handlers stay muted while the lists and ranges are set, so this setup is not written
			// into mDef.
			mFreezeHandlers = true;

			FillAmountStopLimitCombo();

			// These ranges replace the designer's 0 to 100; the minimum of 1 matches RefreshView,
			// which treats stop or limit values below 1 as "not set".
			amountValue.Minimum = 1;
			amountValue.Maximum = 1000;
			amountValue.DecimalPlaces = 0;

			stopLossValue.Minimum = 1;
			stopLossValue.Maximum = 30000;
			stopLossValue.DecimalPlaces = 0;

			limitProfitValue.Minimum = 1;
			limitProfitValue.Maximum = 30000;
			limitProfitValue.DecimalPlaces = 0;

			mFreezeHandlers = false;
		}

		public CreateOrderActionItemView(IStrategyProject project, IOpenPositionAction def) : this(project, def, false)
		{
		}

		#endregion

		#region Interface Implementation

		public bool IsReadOnly
		{
			get { return mIsReadOnlyMode; }
		}

		public event EventHandler OnItemDataChanged;

		public event EventHandler OnInvalidData;

		public event EventHandler OnNewItemInsertRequested;

		public event EventHandler OnItemRemoveRequested;

		public event EventHandler OnPreviousItemMoveRequired;

		public event EventHandler OnNextItemMoveRequired;

		public event EventHandler OnSelectRequired;

		/// <summary>
		/// The instrument error is read back as the text stored in the error provider; the three
		/// value views report their own error state. Unchecking stop or limit clears that field's
		/// error, so a disabled field does not count.
		/// </summary>
		public bool HasErrors()
		{
			string strError;

			strError = errProvider.GetError(cmbInstrument);
			if (!string.IsNullOrEmpty(strError))
			{
				return true;
			}

			if (amountValue.HasError() || limitProfitValue.HasError() || stopLossValue.HasError())
			{
				return true;
			}

			return false;
		}

		public void RefreshView()
		{
			try
			{
				mFreezeHandlers = true;

				txtType.Text = WizardUtils.GetActionTypeReadableName(mDef.Type);
				// If mDef.Instrument is not one of the listed items, the selection stays empty and
				// the checks below handle it.
				cmbInstrument.SelectedItem = mDef.Instrument;

				if (cmbInstrument.SelectedItem == null)
				{
					// With exactly one instrument available, it is picked automatically and
					// written into mDef, even though handlers are muted.
					if (cmbInstrument.Items.Count == 1)
					{
						cmbInstrument.SelectedIndex = 0;
						mDef.Instrument = (IInstrumentDefinition)cmbInstrument.SelectedItem;
					}
				}

				if (cmbInstrument.SelectedItem == null)
				{
					CommonUtils.SetErrorProvider(errProvider, cmbInstrument,
												Resources.ERR_INVALID_INSTRUMENT);
				}
				else
					CommonUtils.SetErrorProvider(errProvider, cmbInstrument, null);

				// Index 0 is Buy and 1 is Sell, matching the two items the designer loads into
				// cmbOrderSide. CloseBuyOpenSell and CloseSellOpenBuy actions keep their stored
				// side, but the user cannot change it.
				cmbOrderSide.SelectedIndex = mDef.OrderSide == OrderSides.Buy ? 0 : 1;
				// These two action types keep their stored side, and the combo is locked so the
				// user cannot change it.
				if (mDef.Type == ActionTypes.CloseBuyOpenSell || mDef.Type == ActionTypes.CloseSellOpenBuy)
					cmbOrderSide.Enabled = false;
				else
					cmbOrderSide.Enabled = true;

				if (mDef.Volume.IsValue)
				{
					// No error
					amountValue.ClearError();

					amountValue.IsNumberMode = true;
					// A stored volume below 1, e.g. 0, is shown as 1 and also written back as 1,
					// so mDef changes here without OnItemDataChanged being raised.
					if (mDef.Volume.Value < 1)
					{
						amountValue.Value = 1;
						mDef.Volume.Value = 1;
					}
					else
						amountValue.Value = mDef.Volume.Value;
				}
				else
				{
					amountValue.IsNumberMode = false;

					if (mDef.Volume.Entity == null)
					{
						amountValue.SelectedItem = null;
						amountValue.SetError(Resources.ERR_INVALID_VALUE);
					}
					else
					{
						amountValue.SelectedItem = new ComboItem(mDef.Volume.Entity, mDef.Volume.Entity.Name);
						amountValue.ClearError();
					}
				}

				if (mDef.Stop.IsValue)
				{
					stopLossValue.IsNumberMode = true;

					// A numeric stop below 1 means "no stop": the box is unchecked, and the field
					// shows the minimum 1 but is disabled. The trailing box keeps the stored flag
					// but is disabled too.
					if (mDef.Stop.Value < 1d)
					{
						chkStop.Checked = false;
						stopLossValue.Value = 1;
						chkTrailing.Checked = mDef.IsTrailingStop;
						chkTrailing.Enabled = false;
						stopLossValue.Enabled = false;
					}
					else
					{
						chkStop.Checked = true;
						stopLossValue.Value = (decimal)mDef.Stop.Value;
						chkTrailing.Checked = mDef.IsTrailingStop;
						chkTrailing.Enabled = true;
						stopLossValue.Enabled = true;
					}
				}
				else
				{
					// A stop bound to a custom parameter always counts as enabled, even when no
					// parameter is chosen; in that case the field shows an error.
					chkStop.Checked = true;
					chkTrailing.Checked = mDef.IsTrailingStop;
					chkTrailing.Enabled = true;
					stopLossValue.Enabled = true;

					stopLossValue.IsNumberMode = false;

					if (mDef.Stop.Entity == null)
					{
						stopLossValue.SelectedItem = null;
						stopLossValue.SetError(Resources.ERR_INVALID_VALUE);
					}
					else
					{
						stopLossValue.ClearError();
						stopLossValue.SelectedItem = new ComboItem(mDef.Stop.Entity, mDef.Stop.Entity.Name);
					}
				}

				if (mDef.Limit.IsValue)
				{
					limitProfitValue.IsNumberMode = true;

					// Same rule as for stop: a numeric limit below 1 shows as unchecked and
					// disabled.
					if (mDef.Limit.Value < 1d)
					{
						chkLimit.Checked = false;
						limitProfitValue.Value = 1;
						limitProfitValue.Enabled = false;
					}
					else
					{
						chkLimit.Checked = true;
						limitProfitValue.Value = (decimal)mDef.Limit.Value;
						limitProfitValue.Enabled = true;
					}
				}
				else
				{
					chkLimit.Checked = true;
					limitProfitValue.Enabled = true;

					limitProfitValue.IsNumberMode = false;

					if (mDef.Limit.Entity == null)
					{
						limitProfitValue.SelectedItem = null;
						limitProfitValue.SetError(Resources.ERR_INVALID_VALUE);
					}
					else
					{
						limitProfitValue.ClearError();
						limitProfitValue.SelectedItem = new ComboItem(mDef.Limit.Entity, mDef.Limit.Entity.Name);
					}
				}

				this.Refresh();
			}
			finally
			{
				mFreezeHandlers = false;
			}
		}

		public void FocusView() { }

		public void SelectView() { }

		public void UnselectView() { }

		public Control ViewControl
		{
			get { return this; }
		}

		/// <summary>
		/// The lists are refilled on every show, so parameters or data sources added to the project
		/// since the last show appear before RefreshView selects from them.
		/// </summary>
		public void ShowView()
		{
			this.Visible = true;

			try
			{
				mFreezeHandlers = true;

				FillInstruments();
				FillAmountStopLimitCombo();
			}
			finally
			{
				mFreezeHandlers = false;
			}

			RefreshView();

		}

		public void HideView()
		{
			this.Visible = false;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Clearing first keeps the lists from doubling, since this runs both in the constructor
		/// and on every ShowView.
		/// </summary>
		private void FillAmountStopLimitCombo()
		{
			stopLossValue.Clear();
			limitProfitValue.Clear();
			amountValue.Clear();

			// Double parameters feed stop and limit, and Integer parameters feed amount. Other types
			// are not offered. The same ComboItem goes into both the stop and limit lists.
			foreach (ICustomParameter param in mProject.CustomParameters)
			{
				if (param.ValueType == Interfaces.PlatformAdapter.PlatformValueTypes.Double)
				{
					ComboItem item = new ComboItem(param, param.Name);
					stopLossValue.Add(item);
					limitProfitValue.Add(item);
				}
				else if (param.ValueType == Interfaces.PlatformAdapter.PlatformValueTypes.Integer)
				{
					amountValue.Add(new ComboItem(param, param.Name));
				}
			}
		}

		private void RaiseOnSelectEvent()
		{
			if (OnSelectRequired != null)
				OnSelectRequired(this, EventArgs.Empty);
		}

		private void RaiseOnNextItemMovingEvent()
		{
			if (OnNextItemMoveRequired != null)
				OnNextItemMoveRequired(this, EventArgs.Empty);
		}

		/// <summary>
		/// Several data sources can share one instrument definition; Contains skips repeats, so
		/// each instrument is listed once.
		/// </summary>
		private void FillInstruments()
		{
			cmbInstrument.Items.Clear();
			foreach (IDataSourceDefinition item in mProject.DataSources)
			{
				if (item.InstrumentDefinition == null)
					continue;

				if (!cmbInstrument.Items.Contains(item.InstrumentDefinition))
				{
					cmbInstrument.Items.Add(item.InstrumentDefinition);
				}
			}

			cmbInstrument.DisplayMember = "Name";
			cmbInstrument.ValueMember = "ID";
		}

		void cmbOrderSide_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (mFreezeHandlers) return;

			try
			{
				// Index 0 maps to Buy and any other index maps to Sell, the reverse of the mapping
				// in RefreshView.
				mDef.OrderSide = cmbOrderSide.SelectedIndex == 0 ? OrderSides.Buy : OrderSides.Sell;

				if (OnItemDataChanged != null)
				{
					OnItemDataChanged(this, EventArgs.Empty);
				}

			}
			catch (Exception exc)
			{
				ErrorHandlingService.Instance.HandleError(exc);
			}
		}

		void cmbInstrument_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (mFreezeHandlers) return;

			try
			{
				// Any pick the user makes clears the instrument error that RefreshView may have
				// set.
				mDef.Instrument = (IInstrumentDefinition)cmbInstrument.SelectedItem;
				CommonUtils.SetErrorProvider(errProvider, cmbInstrument, null);
				if (OnItemDataChanged != null)
				{
					OnItemDataChanged(this, EventArgs.Empty);
				}

			}
			catch (Exception exc)
			{
				ErrorHandlingService.Instance.HandleError(exc);
			}
		}

		void chkStop_CheckedChanged(object sender, System.EventArgs e)
		{
			if (mFreezeHandlers) return;

			try
			{
				// The trailing box follows the stop box because a trailing flag needs a stop.
				stopLossValue.Enabled = chkStop.Checked;
				chkTrailing.Enabled = chkStop.Checked;

				if (chkStop.Checked)
				{
					UpdateStopValueFromControl();
					mDef.IsTrailingStop = chkTrailing.Checked;
				}
				else
				{
					stopLossValue.ClearError();
					// 0 is the "no stop" value that RefreshView reads back as an unchecked box; no
					// OnItemDataChanged is raised here.
					mDef.Stop.Value = 0;
				}
			}
			catch (Exception exc)
			{
				ErrorHandlingService.Instance.HandleError(exc);
			}
		}

		void chkLimit_CheckedChanged(object sender, System.EventArgs e)
		{
			if (mFreezeHandlers) return;

			try
			{
				limitProfitValue.Enabled = chkLimit.Checked;
				if (chkLimit.Checked)
				{
					UpdateLimitValueFromControl();
				}
				else
				{
					limitProfitValue.ClearError();
					// Same "not set" marker as for stop, read back by RefreshView as an unchecked
					// limit box.
					mDef.Limit.Value = 0;
				}
			}
			catch (Exception exc)
			{
				ErrorHandlingService.Instance.HandleError(exc);
			}
		}

		/// <summary>
		/// In number mode the decimal is stored as a double, e.g. 25 becomes 25.0. In combo mode
		/// the chosen parameter is stored, or null together with an error when nothing is chosen.
		/// </summary>
		private void UpdateLimitValueFromControl()
		{
			limitProfitValue.ClearError();

			if (limitProfitValue.IsNumberMode)
				mDef.Limit.Value = (double)limitProfitValue.Value;
			else
			{
				if (limitProfitValue.SelectedItem != null)
				{
					mDef.Limit.Entity = (ICustomParameter)limitProfitValue.SelectedItem.Value;
				}
				else
				{
					mDef.Limit.Entity = null;
					limitProfitValue.SetError(Resources.ERR_INVALID_VALUE);
				}
			}
		}

		private void UpdateStopValueFromControl()
		{
			stopLossValue.ClearError();

			if (stopLossValue.IsNumberMode)
				mDef.Stop.Value = (double)stopLossValue.Value;
			else
			{
				if (stopLossValue.SelectedItem != null)
				{
					mDef.Stop.Entity = (ICustomParameter)stopLossValue.SelectedItem.Value;
				}
				else
				{
					stopLossValue.SetError(Resources.ERR_INVALID_VALUE);
					mDef.Stop.Entity = null;
				}
			}
		}

		private void UpdateAmountValueFromControl()
		{
			amountValue.ClearError();

			if (amountValue.IsNumberMode)
			{
				// The cast drops any fraction; with DecimalPlaces 0 the field only holds whole
				// numbers, e.g. 5 stays 5.
				mDef.Volume.Value = ((int)amountValue.Value);
			}
			else
			{
				if (amountValue.SelectedItem != null)
				{
					mDef.Volume.Entity = (ICustomParameter)amountValue.SelectedItem.Value;
				}
				else
				{
					amountValue.SetError(Resources.ERR_INVALID_VALUE);
					mDef.Volume.Entity = null;
				}
			}
		}

		private void limitProfitValue_ValueChanged(object sender, EventArgs e)
		{
			if (mFreezeHandlers) return;

			try
			{

				UpdateLimitValueFromControl();
				if (OnItemDataChanged != null)
				{
					OnItemDataChanged(this, EventArgs.Empty);
				}

			}
			catch (Exception exc)
			{
				ErrorHandlingService.Instance.HandleError(exc);
			}
		}

		private void stopLossValue_ValueChanged(object sender, EventArgs e)
		{
			if (mFreezeHandlers) return;


			try
			{
				UpdateStopValueFromControl();
				if (OnItemDataChanged != null)
				{
					OnItemDataChanged(this, EventArgs.Empty);
				}

			}
			catch (Exception exc)
			{
				ErrorHandlingService.Instance.HandleError(exc);
			}
		}

		private void amountValue_ValueChanged(object sender, EventArgs e)
		{
			if (mFreezeHandlers) return;

			try
			{
				UpdateAmountValueFromControl();
				if (OnItemDataChanged != null)
				{
					OnItemDataChanged(this, EventArgs.Empty);
				}

			}
			catch (Exception exc)
			{
				ErrorHandlingService.Instance.HandleError(exc);
			}
		}

		private void chkTrailing_CheckedChanged(object sender, EventArgs e)
		{
			if (mFreezeHandlers) return;

			try
			{
				// Written whatever the stop state is; when the stop is off, the box is disabled,
				// so only code could change it.
				mDef.IsTrailingStop = chkTrailing.Checked;
			}
			catch (Exception exc)
			{
				ErrorHandlingService.Instance.HandleError(exc);
			}
		}
		#endregion
	}
}
