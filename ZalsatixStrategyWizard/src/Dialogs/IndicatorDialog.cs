/*
 * Lets the user pick a platform indicator for an indicator definition, choose which value of the
 * data source feeds it, and edit its required parameters, building a separate configuration that
 * the caller reads back only after OK. Construction copies any configuration the definition
 * already has into a new one (mConf), fills the usage combo according to the data source kind, and
 * adds a label and value view for each non-optional parameter. Picking another indicator replaces
 * mConf and rebuilds the combo and parameter rows. Combo changes write the chosen usage into mConf
 * except while loading, and OK is enabled only while the configuration validates and a usage is
 * selected.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Views;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Properties;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Exceptions;
using System.Drawing;

namespace Zalsatix.StrategyWizard.Dialogs
{
	public partial class IndicatorDialog : Form
	{
		#region Implementation details

		#region Types

		/// <summary>
		/// Ordered catalogue of the ten data source usages, with a lookup by value; enumeration
		/// keeps insertion order, which is the order the combo shows.
		/// </summary>
		internal class SourceValueTypesList : IEnumerable<SourceValueTypesItem>
		{
			List<SourceValueTypesItem> mItems;
			/// <summary>
			/// Index by value for GetByValue; a second item with the same value would make Add
			/// throw, because Dictionary.Add rejects duplicate keys.
			/// </summary>
			Dictionary<DatasourceValueTypes, SourceValueTypesItem> mVMap;

			public SourceValueTypesList()
			{
				mItems = new List<SourceValueTypesItem>();
				mVMap = new Dictionary<DatasourceValueTypes, SourceValueTypesItem>();

				// The third flag marks items usable with a tick-source indicator and the fourth
				// marks items usable with a bar data source. Bar is bar-only and Tick is
				// tick-only, so each one passes a different filter.
				Add(new SourceValueTypesItem(DatasourceValueTypes.Bar, Resources.STR_BAR, false, true));
				Add(new SourceValueTypesItem(DatasourceValueTypes.Tick, Resources.STR_TICK, true, false));
				Add(new SourceValueTypesItem(DatasourceValueTypes.BarOpenPrice, Resources.STR_BAR_OPEN, true, true));
				Add(new SourceValueTypesItem(DatasourceValueTypes.BarHighPrice, Resources.STR_BAR_HIGH, true, true));
				Add(new SourceValueTypesItem(DatasourceValueTypes.BarLowPrice, Resources.STR_BAR_LOW, true, true));
				Add(new SourceValueTypesItem(DatasourceValueTypes.BarClosePrice, Resources.STR_BAR_CLOSE, true, true));
				Add(new SourceValueTypesItem(DatasourceValueTypes.BarMedianPrice, Resources.STR_BAR_MEDIAN, true, true));
				Add(new SourceValueTypesItem(DatasourceValueTypes.BarTypicalPrice, Resources.STR_BAR_TYPICAL, true, true));
				Add(new SourceValueTypesItem(DatasourceValueTypes.BarVolume, Resources.STR_BAR_VOLUME, true, true));
				Add(new SourceValueTypesItem(DatasourceValueTypes.BarWeightedPrice, Resources.STR_BAR_WEIGHTED, true, true));
			}

			/// <summary>
			/// Returns null for a value that is not in the catalogue, so callers comparing against
			/// combo items simply find no match.
			/// </summary>
			public SourceValueTypesItem GetByValue(DatasourceValueTypes value)
			{
				if (!mVMap.ContainsKey(value)) return null;
				else return mVMap[value];
			}

			private void Add(SourceValueTypesItem item)
			{
				mItems.Add(item);
				mVMap.Add(item.Value, item);
			}

			#region IEnumerable<SourceValueTypesItem> Members

			public IEnumerator<SourceValueTypesItem> GetEnumerator()
			{
				return mItems.GetEnumerator();
			}

			#endregion

			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return mItems.GetEnumerator();
			}

			#endregion
		}

		/// <summary>
		/// One combo entry; ToString returns the title, which is what the ComboBox displays.
		/// </summary>
		internal class SourceValueTypesItem
		{
			private bool mIsAppliedForBarDatasource;

			public bool IsAppliedForBarDatasource
			{
				get { return mIsAppliedForBarDatasource; }
				set { mIsAppliedForBarDatasource = value; }
			}

			DatasourceValueTypes mValue;

			public DatasourceValueTypes Value
			{
				get { return mValue; }
			}

			string mTitle;

			public string Title
			{
				get { return mTitle; }
			}

			public override string ToString()
			{
				return mTitle;
			}

			private bool mIsAppliedForTickSourceIndicator;

			public bool IsAppliedForTickSourceIndicator
			{
				get { return mIsAppliedForTickSourceIndicator; }
			}

			public SourceValueTypesItem(DatasourceValueTypes value, string sTitle, bool bIsAppliedForTickSourceIndicator, bool bIsAppliedForBarDataSource)
			{
				mValue = value;
				mIsAppliedForTickSourceIndicator = bIsAppliedForTickSourceIndicator;
				mIsAppliedForBarDatasource = bIsAppliedForBarDataSource;
				mTitle = sTitle;
			}
		}
		#endregion

		/// <summary>
		/// Shared by every dialog instance; its items are the same objects placed in the combo, so
		/// Items.Contains and SelectedItem comparisons work by reference.
		/// </summary>
		private static SourceValueTypesList msSourceValueTypes = new SourceValueTypesList();

		private IIndicatorDefinition mDef;

		private IStrategyProject mProject;

		private IPlatformIndicatorConfiguration mConf;

        private SelectIndicatorDialog mSelDlg;

        /// <summary>
        /// True while InitByIndicatorDefinition fills the combo, so the SelectedIndexChanged
        /// handler does not write into mConf mid-load.
        /// </summary>
        private bool mInInitialization;

        /// <summary>
        /// Parameter ID to error message, filled only while loading the definition for custom
        /// parameters that could not be attached; AddParameterControlSet shows the message on the
        /// matching view.
        /// </summary>
        private Dictionary<string, string> mErrorParameters;

        delegate bool FilterDelegate(SourceValueTypesItem item);

		/// <summary>
		/// Rejects every item. It is the starting filter in FillSourceValueType, so a data source
		/// kind that matches none of the branches leaves the combo empty.
		/// </summary>
		private static FilterDelegate msFilterNone =
			(SourceValueTypesItem itm) =>
			{
				return false;
			};

		/// <summary>
		/// Passes only the eight bar fields (BarOpenPrice through BarWeightedPrice), which are
		/// usable by both source kinds.
		/// </summary>
		private static FilterDelegate msFilterTickAndBarValues =
			(SourceValueTypesItem itm) =>
			{
				return itm.IsAppliedForTickSourceIndicator && itm.IsAppliedForBarDatasource;
			};

		/// <summary>
		/// Passes only the Tick item.
		/// </summary>
		private static FilterDelegate msFilterTickOnlyValues =
			(SourceValueTypesItem itm) =>
			{
				return itm.IsAppliedForTickSourceIndicator && !itm.IsAppliedForBarDatasource;
			};

		/// <summary>
		/// Passes only the Bar item.
		/// </summary>
		private static FilterDelegate msFilterBarOnlyValues =
			(SourceValueTypesItem itm) =>
			{
				return !itm.IsAppliedForTickSourceIndicator && itm.IsAppliedForBarDatasource;
			};

		/// <summary>
		/// Same test as msFilterTickAndBarValues, so it passes the eight bar fields; it is used for
		/// an Undeterminate source.
		/// </summary>
		private static FilterDelegate msFilterBarSourceValues =
			(SourceValueTypesItem itm) =>
			{
				return itm.IsAppliedForTickSourceIndicator && itm.IsAppliedForBarDatasource;
			};
		#endregion

		#region Constructors

		public IndicatorDialog(IIndicatorDefinition def, IStrategyProject project)
		{			
			mInInitialization = false;
			mDef = def;
			mProject = project;

			mErrorParameters = new Dictionary<string, string>();

			// Controls must exist before InitByIndicatorDefinition fills them, and
			// RefreshButtonsState runs last so OK reflects the loaded state.
			InitializeComponent();

			InitByIndicatorDefinition();

			RefreshButtonsState();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Null unless the dialog closed with OK, so a cancelled edit never leaks the working
		/// configuration.
		/// </summary>
		public IPlatformIndicatorConfiguration PlatformIndicatorConfiguration
		{
			get
			{
				if (DialogResult == DialogResult.OK)
				{
					return mConf;
				}

				return null;
			}
		}

		#endregion

		#region UI handlers		

		private void cmbDataSourceType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Update data source type usage
			if (cmbDataSourceUsage.SelectedItem != null && mConf != null && !mInInitialization)
			{
				// Writes straight into the working configuration, so the chosen usage is kept even
				// though the parameter rows are not rebuilt here.
				mConf.DatasourceValueType = ((SourceValueTypesItem)cmbDataSourceUsage.SelectedItem).Value;
			}

			RefreshButtonsState();
		}

		#endregion

		#region Filling Controls

		/// <summary>
		/// With no existing configuration, mConf stays null, the indicator box stays blank and
		/// validation flags it, which keeps OK disabled until an indicator is selected.
		/// </summary>
		private void InitByIndicatorDefinition()
		{
            if (mDef.PlatformIndicatorConfiguration != null)
            {
				// A fresh configuration for the same indicator is filled by copying, so edits made
				// in the dialog do not touch the definition's own configuration.
				mConf = mDef.CreatePlatformIndicatorConfiguration(mDef.PlatformIndicatorConfiguration.Indicator);
				mConf.DatasourceValueType = mDef.PlatformIndicatorConfiguration.DatasourceValueType;

                // Fill parameters
                foreach (var parameter in mDef.PlatformIndicatorConfiguration.Indicator.Parameters)
                {
					try
					{
						 CopyParameterValue(mConf.GetByID(parameter.ID), mDef.PlatformIndicatorConfiguration.GetByID(parameter.ID));
					}
					catch (InvalidCustomParameterAsValueException)
					{
						mErrorParameters.Add(parameter.ID, string.Format(Resources.ERR_INVALID_CUSTOM_PARAMETER_USAGE, parameter.Name));
					}
					// Defaults are copied outside the try, so they are still copied when the value
					// copy fails.
					CopyParameterValue(mConf.GetDefaultByID(parameter.ID), mDef.PlatformIndicatorConfiguration.GetDefaultByID(parameter.ID));
                }
				
				//Fill indicator
				mInInitialization = true;

				if( mConf.Indicator != null)
				{
					txtIndicator.Text = mConf.Indicator.ID;
					txtIndicator.Tag = mConf.Indicator;
				}
				else
				{
					txtIndicator.Text = string.Empty;
					txtIndicator.Tag = null;
				}

                FillSourceValueType();
				// Only a usage the combo offers is selected, so a stored one the source does not
				// offer leaves the default the combo was filled with.
				if (cmbDataSourceUsage.Items.Contains(msSourceValueTypes.GetByValue(mConf.DatasourceValueType)))
					cmbDataSourceUsage.SelectedItem = msSourceValueTypes.GetByValue(mConf.DatasourceValueType);

				mInInitialization = false;
				// A stored usage the source no longer offers is replaced by the one shown.
				if (cmbDataSourceUsage.SelectedItem != null)
					mConf.DatasourceValueType = ((SourceValueTypesItem)cmbDataSourceUsage.SelectedItem).Value;
            }

			// Validates the definition's original configuration rather than mConf, only to set the
			// error icon on the indicator box; the result is ignored here.
			ValidateIndicator(mDef.PlatformIndicatorConfiguration);
		}

		/// <summary>
		/// Returns false for a missing configuration or indicator, and otherwise checks it against
		/// the definition's data source. An empty message clears the error icon and any other
		/// message sets it.
		/// </summary>
		private bool ValidateIndicator(IPlatformIndicatorConfiguration conf)
		{
			if (conf == null || conf.Indicator == null)
			{
				CommonUtils.SetErrorProvider(errProvider, txtIndicator, Resources.ERR_INVALID_INDICATOR);
				return false;
			}

			if( conf.ValidateFor(mDef.Datasource) )
			{
				CommonUtils.SetErrorProvider(errProvider, txtIndicator, string.Empty);
				return true;
			}

			CommonUtils.SetErrorProvider(errProvider, txtIndicator, Resources.ERR_INVALID_INDICATOR_TYPE);
			return false;
		}

		/// <summary>
		/// Requires a non-null mConf. Returning early on a missing indicator or data source, or on
		/// kind None, leaves the combo empty and skips FillParameters.
		/// </summary>
		private void FillSourceValueType()
		{
			// Fill comboboxes for data source usage

			cmbDataSourceUsage.Items.Clear();

			if (mConf.Indicator == null) return;

			FilterDelegate srcFilter = msFilterNone;

            if (mDef.Datasource == null) return;

			// For a Bar source, an indicator that requires a Bar source is offered only Bar. A Tick
			// source is offered only Tick. An Undeterminate source, or a Bar source with any other
			// indicator, is offered the eight bar fields. A source of kind None is offered nothing.
			CalculatedDatasourceKinds dataSourceKind = mDef.Datasource.CalculateKind();
			if (dataSourceKind == CalculatedDatasourceKinds.Bar)
            {
				if( mConf.Indicator.RequiredSourceType == RequiredSourceTypes.Bar)
				{
					srcFilter = msFilterBarOnlyValues;
				}
				else
				{
					srcFilter = msFilterTickAndBarValues;
				}
			}
			else if (dataSourceKind == CalculatedDatasourceKinds.Tick)
			{
				srcFilter = msFilterTickOnlyValues;
			}
			else if (dataSourceKind == CalculatedDatasourceKinds.Undeterminate)
			{
				srcFilter = msFilterBarSourceValues;
			}
			else if (dataSourceKind == CalculatedDatasourceKinds.None)
			{
				return;
			}

            // Parameters are built after the combo because FillParameters builds nothing while no
            // usage is selected.
            FillDataSourceUsageCombobox(srcFilter);
			FillParameters();
		}

		/// <summary>
		/// Selects the item matching mConf's stored usage. If none matches, it falls back to
		/// BarClosePrice when offered, otherwise the first item. For an Undeterminate source whose
		/// stored usage is Tick, the list is Open, High, Low, Close and so on, so index 3, Close,
		/// is chosen; a Tick source offers only Tick, so index 0 is chosen.
		/// </summary>
		private void FillDataSourceUsageCombobox(FilterDelegate filterMethod)
		{
			int iSelectIndex = 0;
			cmbDataSourceUsage.Items.Clear();

			foreach (SourceValueTypesItem item in msSourceValueTypes)
			{
				if (filterMethod(item))
				{
					cmbDataSourceUsage.Items.Add(item);

					if (item.Value == DatasourceValueTypes.BarClosePrice)
					{
						iSelectIndex = cmbDataSourceUsage.Items.Count - 1;
					}

					if (mConf.DatasourceValueType == item.Value)
					{
						// Setting SelectedItem raises SelectedIndexChanged, which writes the value
						// back into mConf when not initializing.
						cmbDataSourceUsage.SelectedItem = item;
					}
				}
			}

			if (cmbDataSourceUsage.SelectedIndex == -1 && cmbDataSourceUsage.Items.Count > 0)
			{
				cmbDataSourceUsage.SelectedIndex = iSelectIndex;
			}
		}

		/// <summary>
		/// Removes every existing row before rebuilding, so switching indicators leaves no controls
		/// from the previous one.
		/// </summary>
		private void FillParameters()
		{
			// Fill indicator parameters; disposing a control also removes it from the table.
			while (tlpParameters.Controls.Count > 0)
				tlpParameters.Controls[0].Dispose();

			if (mConf == null) return;

			if (cmbDataSourceUsage.SelectedItem == null) return;

			// Optional parameters get no row, so they keep whatever value the configuration holds.
			foreach (IPlatformIndicatorParameter parameter in mConf.Indicator.Parameters)
			{
				if (!parameter.IsOptional)
				{
					AddParameterControlSet(parameter);
				}
			}
		}
		#endregion

		#region Ctor Helpers

		private void AddParameterControlSet(IPlatformIndicatorParameter prm)
		{
			Label lbl = new Label();
			lbl.Text = prm.Name;
			// Only an absolute first column gives a usable width; percent or auto-size columns
			// leave the label's default width.
			if (tlpParameters.ColumnStyles[0].SizeType == SizeType.Absolute)
			{
				lbl.Width = (int)tlpParameters.ColumnStyles[0].Width;
			}

			lbl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			// The view receives mConf's own value and default entries for this ID, along with the
			// parameter's Min and Max range.
			IndicatorParameterValueView view =
				new IndicatorParameterValueView
				(
					mProject,
					mConf.GetByID(prm.ID),
					mConf.GetDefaultByID(prm.ID),
					prm.Min,
					prm.Max
				);

		    lbl.TextAlign = ContentAlignment.MiddleRight;
            // The label is added before the view, so it comes first in the table's fill order.
            tlpParameters.Controls.Add(lbl);
			tlpParameters.Controls.Add(view);

			if (mErrorParameters.ContainsKey(prm.ID))
			{
				view.SetError(mErrorParameters[prm.ID]);
			}
			else
			{
				view.ClearError();
			}

			view.Dock = DockStyle.Fill;

		}

		/// <summary>
		/// A plain value is copied field by field and then marked as a value. A reference to a
		/// custom parameter is re-attached to the same entity, and failure surfaces as
		/// InvalidCustomParameterAsValueException, which InitByIndicatorDefinition records per
		/// parameter.
		/// </summary>
		private void CopyParameterValue(ICustomParameterOrValue target, ICustomParameterOrValue source)
		{
			if (source.IsValue)
			{
				CopyParameterValue(target.Value, source.Value);
				target.SetupAsValue();
			}
			else
			{
				try
				{
					target.SetupAsCustomParameter(source.Entity);
				}
				catch(ArgumentException)
				{
					//If custom parameter is unable to be connected with this parameter, ArgumentException is thrown
					throw new InvalidCustomParameterAsValueException();
				}

			}
		}

		/// <summary>
		/// An empty source empties the target. Otherwise the value is copied through the typed
		/// accessor for its type, and a type not listed leaves the target unchanged.
		/// </summary>
		private void CopyParameterValue(IParameterValue target, IParameterValue source)
		{
			if (source.IsEmpty)
				target.Empty();
			else
				switch (source.Type)
				{
					case PlatformValueTypes.Boolean:
						target.SetBoolean(source.GetBoolean());
						break;
					case PlatformValueTypes.Color:
						target.SetColor(source.GetColor());
						break;
					case PlatformValueTypes.Date:
						target.SetDateTime(source.GetDateTime());
						break;
					case PlatformValueTypes.Double:
						target.SetDouble(source.GetDouble());
						break;
					case PlatformValueTypes.File:
						target.SetFile(source.GetFile());
						break;
					case PlatformValueTypes.Integer:
						target.SetInteger(source.GetInteger());
						break;
					case PlatformValueTypes.String:
						target.SetString(source.GetString());
						break;
				}
		}

		#endregion

		#region Buttons handlers

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes a modal form, after which PlatformIndicatorConfiguration
			// returns mConf.
			DialogResult = DialogResult.OK;
		}


		/// <summary>
		/// Any exception, including one from a missing data source, goes to ErrorHandlingService
		/// and leaves the dialog open.
		/// </summary>
		private void btnSelect_Click(object sender, EventArgs e)
		{
			try
			{
				//Initializing dialog for selecting indicator
				if (mSelDlg == null)
				{
					IPlatformAdapter adapter = WizardUtils.GetPlatformAdapter(mProject);
					List<IPlatformIndicator> indicators = new List<IPlatformIndicator>();
				
					if (adapter != null)
					{
						CalculatedDatasourceKinds kind = mDef.Datasource.CalculateKind();

						// With kind None or no platform adapter, the selection dialog gets an
						// empty list.
						if (kind != CalculatedDatasourceKinds.None)
						{
							foreach (IPlatformIndicator indicator in adapter.AvailableIndicators)
							{
								// Indicators that require a Bar source are offered only for a Bar source.
								if (kind == CalculatedDatasourceKinds.Tick || kind == CalculatedDatasourceKinds.Undeterminate)
								{
									if (indicator.RequiredSourceType == RequiredSourceTypes.Bar)
									{
										continue;
									}
								}

								indicators.Add(indicator);
							}
						}
					}

					mSelDlg = new SelectIndicatorDialog(indicators);
					// Disposed with the designer components when this dialog is disposed.
					components.Add(mSelDlg);
				}

                // Preselects the indicator currently shown so the selection dialog opens on it.
                if (txtIndicator.Tag != null && txtIndicator.Tag is IPlatformIndicator)
                {
					mSelDlg.SelectedIndicator = ((IPlatformIndicator)txtIndicator.Tag);
                }

				if (mSelDlg.ShowDialog() == DialogResult.OK)
				{
					txtIndicator.Text = mSelDlg.SelectedIndicator.ID;
					txtIndicator.Tag = mSelDlg.SelectedIndicator;

					// Replaces the working configuration outright; nothing entered for the
					// previous indicator is copied across.
					mConf = mDef.CreatePlatformIndicatorConfiguration((IPlatformIndicator)txtIndicator.Tag);

					FillSourceValueType();

					RefreshButtonsState();
				}
			}
			catch (Exception err)
			{
				ErrorHandlingService.Instance.HandleError(err);
			}
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// Runs after every usage change and indicator choice. ValidateIndicator also updates the
		/// error icon as a side effect.
		/// </summary>
		private void RefreshButtonsState()
		{
			//Buttons state basing on controls data. They are enabled, if all controls are filled correctly.  
			btnOK.Enabled = ValidateIndicator(mConf) && !(cmbDataSourceUsage.SelectedIndex == -1);
		}
		#endregion

	}
}
