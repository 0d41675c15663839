/*
 * Holds a project timeframe's link to a platform timeframe ID and a flag allowing tick data to be
 * chosen. Both setters follow the entity change protocol: skip an unchanged value, ask
 * Project.TimeframesChanging while the timeframe is in its collection, apply the value, then
 * report TimeframesChanged. Renames reach the same protocol through the ModelEntity name events
 * hooked in the constructor. A generated name comes from the platform's own timeframe name, from a
 * resource text for the user-selected marker, or from a default resource text.
 */
using System;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.Utils;
using Zalsatix.StrategyWizard.FXSWCore.Properties;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Timeframe defined in the project: a name, the identifier of the platform's timeframe and
    /// whether tick data may be chosen for it. Changes are reported to the project only while the
    /// timeframe is in it.
    /// </summary>
    internal class TimeframeDefinition : ModelEntity, ITimeframeDefinition
    {
        private string mPlatformTimeframeID;
        private bool mIsTickTimeframeSelectAllowed;

        /// <summary>
        /// The chained constructors still draw an ID and generate a name; sID then replaces only
        /// the ID.
        /// </summary>
        internal TimeframeDefinition(EntityDefinitions parent, string sID)
            : this(parent)
        {
            mID = sID;
        }

        /// <summary>
        /// Constructor: ID and name are left to the base class and no platform timeframe is linked.
        /// </summary>
        public TimeframeDefinition(EntityDefinitions parent)
            : base(parent)
        {
            // The base constructor already generated the name while the platform ID was unset, so
            // that name comes from STR_BASIC_TIMEFRAME_NAME.
            mPlatformTimeframeID = null;
            mIsTickTimeframeSelectAllowed = false;
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(TimeframeDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(TimeframeDefinition_OnNameChanged);
        }

        private void TimeframeDefinition_OnNameChanged(object sender, EventArgs e)
        {
            // The changed notification carries the kind NameChanging, the same kind used for the
            // veto.
            if (IsInProject())
                Parent.Project.TimeframesChanged(this, ProjectDataChangeKinds.NameChanging);
        }

        private void TimeframeDefinition_OnNameChanging(object sender, CancelableEventEventArgs e)
        {
            if (IsInProject())
                e.Cancel = !Parent.Project.TimeframesChanging(this, ProjectDataChangeKinds.NameChanging);
        }

        public string PlatformTimeframeID
        {
            get { return mPlatformTimeframeID; }
            set
            {
                // String == compares values, so reassigning an equal ID raises no events.
                if (mPlatformTimeframeID == value)
                    return;
                // A detached timeframe changes without asking; inside the project, a veto keeps
                // the old ID and skips the Changed event.
                if (!IsInProject() || Parent.Project.TimeframesChanging(this, ProjectDataChangeKinds.Modifying))
                {
                    mPlatformTimeframeID = value;
                    // Only a generated name follows the timeframe; a name the user typed is kept.
                    if (mIsNameGenerated)
                        GenerateName();
                    // Reported after the name regeneration, so listeners see the new name.
                    if (IsInProject())
                        Parent.Project.TimeframesChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        public bool IsTickTimeframeSelectAllowed
        {
            get { return mIsTickTimeframeSelectAllowed; }
            set
            {
                if (mIsTickTimeframeSelectAllowed == value)
                    return;
                // The flag does not affect the generated name, so no regeneration follows.
                if (!IsInProject() || Parent.Project.TimeframesChanging(this, ProjectDataChangeKinds.Modifying))
                {
                    mIsTickTimeframeSelectAllowed = value;
                    if (IsInProject())
                        Parent.Project.TimeframesChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        protected override string GetBaseNameForGenerate()
        {
            if (!String.IsNullOrEmpty(mPlatformTimeframeID))
            {
                // The parent must be a TimeframesDefinitions for this cast. The marker is checked
                // before the platform, so its name does not depend on the target platform.
                if (mPlatformTimeframeID.Equals(
                    ((TimeframesDefinitions)Parent).SELECTED_BY_USER_TIMEFRAME_ID))
                    return CommonUtils.ConvertToValidEntityName(
                        Resources.STR_USER_SELECT_TIMEFRAME);
                // With no available adapter, or an ID the platform does not know, the default name
                // is used.
                IPlatformAdapter platform = Parent.Project.Wizard.AvailablePlatforms.GetByID(
                    Parent.Project.TargetPlatformID);
                if (platform != null)
                {
                    IPlatformTimeframe ptTimeframe = platform.Timeframes.GetByID(mPlatformTimeframeID);
                    if (ptTimeframe != null)
                        return CommonUtils.ConvertToValidEntityName(ptTimeframe.Name);
                }
            }
            return CommonUtils.ConvertToValidEntityName(Resources.STR_BASIC_TIMEFRAME_NAME);
        }
    }
}
