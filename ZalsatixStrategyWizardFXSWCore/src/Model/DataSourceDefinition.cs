/*
 * Holds one data source's instrument, timeframe, price type and stream type, and routes every edit
 * through the owning project's change protocol. Each setter returns early on an unchanged value
 * and asks Project.DataSourcesChanging only while the entity is found in its collection. It then
 * applies the value, regenerates a still-generated name for instrument or timeframe edits, and
 * reports DataSourcesChanged. Renames reach the same protocol through the ModelEntity name events
 * hooked in the constructor. CalculateKind combines the timeframe with the project's target
 * platform adapter.
 */
using System;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.Utils;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Data stream of an instrument in a timeframe. Changes are offered to the project first
    /// (Changing may veto) and reported after (Changed), only while the data source is in it.
    /// </summary>
    internal class DataSourceDefinition : ModelEntity, IDataSourceDefinition
    {
        private IInstrumentDefinition mInstrument;
        private ITimeframeDefinition mTimeframe;
        private PriceTypes mPriceType;
        private DataSourceStreamTypes mStreamType;

        /// <summary>
        /// The chained constructors still draw an ID from IDGenerator and generate a name; sID then
        /// replaces only the ID, and the generated name is kept.
        /// </summary>
        internal DataSourceDefinition(EntityDefinitions parent, string sID)
            : this(parent)
        {
            mID = sID;
        }

        public DataSourceDefinition(EntityDefinitions parent)
            : base(parent)
        {
            // The base constructor has already generated the name at this point, while the
            // instrument and timeframe were still null, so the override fell back to the base
            // name.
            mInstrument = null;
            mTimeframe = null;
            mPriceType = PriceTypes.Bid;
            mStreamType = DataSourceStreamTypes.Bar;
            // Without these handlers, renaming a data source that is in the project would bypass
            // OnDataSourcesChanging and OnDataSourcesChanged.
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(DataSourceDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(DataSourceDefinition_OnNameChanged);
        }

        private void DataSourceDefinition_OnNameChanged(object sender, EventArgs e)
        {
            // The changed notification carries the kind NameChanging, the same kind used for the
            // veto.
            if (IsInProject())
                Parent.Project.DataSourcesChanged(this, ProjectDataChangeKinds.NameChanging);
        }

        private void DataSourceDefinition_OnNameChanging(object sender, CancelableEventEventArgs e)
        {
            // Outside the project this handler never cancels, so a detached data source can always
            // be renamed if the name is valid.
            if (IsInProject())
                e.Cancel = !Parent.Project.DataSourcesChanging(this, ProjectDataChangeKinds.NameChanging);
        }

        #region IDataSourceDefinition Members

        public IInstrumentDefinition InstrumentDefinition
        {
            get { return mInstrument; }
            set
            {
                // Interface references compare by identity, so assigning the same instance raises
                // no events.
                if (mInstrument == value)
                    return;
                // Detached entities change without asking; inside the project, a cancelling
                // handler leaves the old value and no Changed event follows.
                if (!IsInProject() || Parent.Project.DataSourcesChanging(this, ProjectDataChangeKinds.Modifying))
                {
                    mInstrument = value;
                    // A user-typed name is kept. With instrument "EURUSD" and timeframe "H1", the
                    // base is the converted "EURUSD_H1", and 1, 2, and so on are appended if that
                    // name is taken.
                    if (mIsNameGenerated)
                        GenerateName();
                    // Reported after the regeneration, so listeners already see the new name.
                    if (IsInProject())
                        Parent.Project.DataSourcesChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        public ITimeframeDefinition TimeframeDefinition
        {
            get { return mTimeframe; }
            set
            {
                if (mTimeframe == value)
                    return;
                if (!IsInProject() || Parent.Project.DataSourcesChanging(this, ProjectDataChangeKinds.Modifying))
                {
                    mTimeframe = value;
                    if (mIsNameGenerated)
                        GenerateName();
                    if (IsInProject())
                        Parent.Project.DataSourcesChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        public DataSourceStreamTypes StreamType
        {
            get { return mStreamType; }
            set
            {
                if (mStreamType == value)
                    return;
                if (!IsInProject() || Parent.Project.DataSourcesChanging(this, ProjectDataChangeKinds.Modifying))
                {
                    mStreamType = value;
                    if (IsInProject())
                        Parent.Project.DataSourcesChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        public PriceTypes PriceType
        {
            get { return mPriceType; }
            set
            {
                if (mPriceType == value)
                    return;
                if (!IsInProject() || Parent.Project.DataSourcesChanging(this, ProjectDataChangeKinds.Modifying))
                {
                    mPriceType = value;
                    if (IsInProject())
                        Parent.Project.DataSourcesChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        /// <summary>
        /// Kind of the data: none without instrument or timeframe; undetermined when the user picks
        /// a timeframe that may be a tick one; tick for a platform tick timeframe; bar otherwise.
        /// </summary>
        public CalculatedDatasourceKinds CalculateKind()
        {
            if (mInstrument == null || mTimeframe == null)
                return CalculatedDatasourceKinds.None;
            // A user-selected timeframe counts as undetermined only when tick selection is
            // allowed; otherwise it falls through to the platform lookup.
            if (mTimeframe.IsTickTimeframeSelectAllowed &&
                Parent.Project.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID.Equals(mTimeframe.PlatformTimeframeID))
                return CalculatedDatasourceKinds.Undeterminate;
            // A missing target platform adapter or an empty platform timeframe ID skips the tick
            // check and yields Bar.
            IPlatformAdapter platform = Parent.Project.Wizard.AvailablePlatforms.GetByID(Parent.Project.TargetPlatformID);
            if (platform != null && !String.IsNullOrEmpty(mTimeframe.PlatformTimeframeID))
            {
                IPlatformTimeframe ptTimeframe = platform.Timeframes.GetByID(mTimeframe.PlatformTimeframeID);
                // An ID the platform does not know also ends as Bar.
                if (ptTimeframe != null && ptTimeframe.IsTickTimeframe)
                    return CalculatedDatasourceKinds.Tick;
            }
            return CalculatedDatasourceKinds.Bar;
        }

        #endregion

        protected override string GetBaseNameForGenerate()
        {
            // The name needs both parts; with either one missing, the base class supplies the
            // name.
            if (mInstrument != null && mTimeframe != null)
                return CommonUtils.ConvertToValidEntityName(mInstrument.Name + "_" + mTimeframe.Name);
            return base.GetBaseNameForGenerate();
        }
    }
}
