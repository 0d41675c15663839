/*
 * Holds one indicator of a project, made of a data source and a platform indicator configuration,
 * and keeps the owning project informed of each edit. Both property setters and the rename
 * handlers first ask the project through IndicatorsChanging and then, once the change is applied,
 * report it through IndicatorsChanged. An indicator that is not in a project applies changes
 * without asking. While the name is generated, changing either property regenerates it from the
 * data source name, a suffix for the value type and the configuration's digest.
 */
using System;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.Utils;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Definition of an indicator.
    /// </summary>
    internal class IndicatorDefinition : ModelEntity, IIndicatorDefinition
    {
        /// <summary>
        /// Datasource. <see cref="IDataSourceDefinition"/>
        /// </summary>
        private IDataSourceDefinition mDatasource;
        /// <summary>
        /// Information about the indicator.
        /// </summary>
        private IPlatformIndicatorConfiguration mPlatformIndicatorConfig;

        /// <summary>
        /// Creates a new instance of the indicator
        /// </summary>
        /// <param name="parent">definitions collection</param>
        /// <param name="sId">a Id to assign to the indicator</param>
        public IndicatorDefinition(EntityDefinitions parent, string sId)
            : this(parent)
        {
            // The chained constructor has already hooked the name handlers by the time the ID is
            // assigned.
            mID = sId;
        }

        /// <summary>
        /// Creates a new instance of the indicator
        /// </summary>
        /// <param name="parent">definitions collection</param>
        public IndicatorDefinition(EntityDefinitions parent)
            : base(parent)
        {
            // These handlers route renames of an indicator in a project through the project's veto
            // and change notice, the same way the property setters below do.
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(IndicatorDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(IndicatorDefinition_OnNameChanged);
        }

        private void IndicatorDefinition_OnNameChanged(object sender, EventArgs e)
        {
            // When IsInProject is false, the rename is not reported to anyone.
            if (IsInProject())
                Parent.Project.IndicatorsChanged(this, ProjectDataChangeKinds.NameChanging);
        }

        private void IndicatorDefinition_OnNameChanging(object sender, CancelableEventEventArgs e)
        {
            // A false answer from IndicatorsChanging sets Cancel, which blocks the rename. Outside
            // a project, Cancel keeps the value it came in with.
            if (IsInProject())
                e.Cancel = !Parent.Project.IndicatorsChanging(this, ProjectDataChangeKinds.NameChanging);
        }

        #region IIndicatorDefinition Members

        /// <summary>
        /// <see cref="IDataSourceDefinition"/>
        /// </summary>
        public IDataSourceDefinition Datasource
        {
            get
            {
                return mDatasource;
            }
            set
            {
                // Assigning the same reference returns at once, so no veto request, name
                // regeneration or change notice happens.
                if (mDatasource == value)
                    return;
                // Outside a project the value is applied at once. Inside a project, a refusal from
                // IndicatorsChanging leaves the field unchanged and reports nothing to the caller.
                if ((!IsInProject()) || (Parent.Project.IndicatorsChanging(this, ProjectDataChangeKinds.Modifying)))
                {
                    mDatasource = value;
                    // The generated name is refreshed before the Modifying notice is sent.
                    if (mIsNameGenerated)
                        GenerateName();
                    if (IsInProject())
                        Parent.Project.IndicatorsChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        /// <summary>
        /// <see cref="IPlatformIndicatorConfiguration"/>
        /// </summary>
        public IPlatformIndicatorConfiguration PlatformIndicatorConfiguration
        {
            get
            {
                return mPlatformIndicatorConfig;
            }
            set
            {
                // Same rule as Datasource: assigning the same reference changes nothing.
                if (mPlatformIndicatorConfig == value)
                    return;
                // Inside a project the change needs the project's consent; if it is refused, the
                // old configuration stays.
                if ((!IsInProject()) || (Parent.Project.IndicatorsChanging(this, ProjectDataChangeKinds.Modifying)))
                {
                    mPlatformIndicatorConfig = value;
                    if (mIsNameGenerated)
                        GenerateName();
                    if (IsInProject())
                        Parent.Project.IndicatorsChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        /// <summary>
        /// Creates a new configuration based on the provided indicator 
        /// <see cref="IPlatformIndicatorConfiguration"/>
        /// </summary>
        /// <param name="platformIndicator">the indicator</param>
        /// <returns>New instance of the PlatformIndicatorConfiguration</returns>
        public IPlatformIndicatorConfiguration CreatePlatformIndicatorConfiguration(IPlatformIndicator platformIndicator)
        {
            // The new configuration is only returned and is not assigned to
            // PlatformIndicatorConfiguration, so the caller must set it for it to take effect. It
            // is built against the parent collection's project.
            return new PlatformIndicatorConfiguration(platformIndicator, mParent.Project);
        }

        #endregion

        protected override string GetBaseNameForGenerate()
        {
            // Until both parts are set, the base class's name is used. With both set, a data
            // source named EURUSD1 and BarClosePrice give the text EURUSD1.Close, which goes to
            // CreateDigest; the result is then made a valid entity name.
            if ((Datasource == null) || (PlatformIndicatorConfiguration == null))
                return base.GetBaseNameForGenerate();
            return CommonUtils.ConvertToValidEntityName(PlatformIndicatorConfiguration.CreateDigest(string.Format("{0}{1}", mDatasource.Name, BaseNamePartName(mPlatformIndicatorConfig.DatasourceValueType))));
        }

        private string BaseNamePartName(DatasourceValueTypes vt)
        {
            // A value type without a case adds an empty suffix, so only the data source name goes
            // into the digest.
            switch (vt)
            {
                case DatasourceValueTypes.BarClosePrice:
                    return ".Close";

                case DatasourceValueTypes.BarHighPrice:
                    return ".High";

                case DatasourceValueTypes.BarLowPrice:
                    return ".Low";

                case DatasourceValueTypes.BarMedianPrice:
                    return ".Median";

                case DatasourceValueTypes.BarOpenPrice:
                    return ".Open";

                case DatasourceValueTypes.BarTypicalPrice:
                    return ".Typical";

                case DatasourceValueTypes.BarVolume:
                    return ".Volume";

                case DatasourceValueTypes.BarWeightedPrice:
                    return ".Weighted";

                default:
                    return string.Empty;
            }
        }
    }
}
