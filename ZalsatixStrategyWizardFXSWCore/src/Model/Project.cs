/*
 * Owns a strategy project's name, target platform, properties, entity collections, syntax
 * dictionary and formula parser, and is the hub of its change notifications. The constructor
 * builds the properties and the collections, registers the project with NamesUniquenessService,
 * and only then creates the syntax dictionary and its parser. Collections and entities call the
 * internal XxxChanging method before an edit and XxxChanged after it. Both route through the
 * generic Changing and Changed helpers, so an edit nobody listens to is always allowed.
 * TargetPlatformID has its own cancelable event pair and reinitializes the syntax dictionary after
 * each accepted change. Validate only checks that the target platform adapter is available.
 */
using System;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.FXSWCore.AST;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.FXSWCore.Properties;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Strategy project. It owns the seven entity collections, the properties, the syntax
    /// dictionary and the formula parser. Every change of its data is offered first through
    /// XxxChanging, which raises OnXxxChanging and returns false when a handler cancels it, and is
    /// reported after through XxxChanged, which raises OnXxxChanged.
    /// </summary>
    internal class Project : IStrategyProject
    {
        #region Fields

        /// <summary>
        /// Provides AvailablePlatforms, which Validate and the entities' platform lookups go
        /// through.
        /// </summary>
        private StrategyWizard mWizard;
        private string mName;
        /// <summary>
        /// Starts empty; entities that resolve the platform from it get null until an available
        /// adapter ID is set.
        /// </summary>
        private string mTargetPlatformID;
        private PredefinedProjectProperties mProperties;
        private TimeframesDefinitions mTimeframes;
        private InstrumentsDefinitions mInstruments;
        private DataSourcesDefinitions mDataSources;
        private CustomParameters mCustomParameters;
        private IndicatorsDefinitions mIndicators;
        private ExpressionsDefinitions mExpressions;
        private ActivationPointsDefinitions mActivationPoints;
        private SyntaxDictionary mSyntaxDictionary;
        private IASTParser mASTParser;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty project without a target platform
        /// </summary>
        /// <param name="wizard">the wizard the project belongs to</param>
        public Project(StrategyWizard wizard)
        {
            mWizard = wizard;
            mName = string.Empty;
            // Both name and target start non-null, so the setters' equality checks and the
            // entities' lookups get a real string.
            mTargetPlatformID = string.Empty;

            // Every collection gets this project, which is how its entities reach the Changing and
            // Changed methods below.
            mProperties = new PredefinedProjectProperties(this);
            mTimeframes = new TimeframesDefinitions(this);
            mInstruments = new InstrumentsDefinitions(this);
            mDataSources = new DataSourcesDefinitions(this);
            mCustomParameters = new CustomParameters(this);
            mIndicators = new IndicatorsDefinitions(this);
            mExpressions = new ExpressionsDefinitions(this);
            mActivationPoints = new ActivationPointsDefinitions(this);

            // ModelEntity.IsNameUnique asks this service whether a name is free across the
            // project, not just in one collection.
            NamesUniquenessService.Instance.AttachProject(this);

            // The dictionary is not initialized here; the first accepted TargetPlatformID change
            // calls Initialize.
            mSyntaxDictionary = new SyntaxDictionary(this);
            // The parser is built on this project's dictionary.
            mASTParser = new ASTParser(mSyntaxDictionary);
        }

        #endregion

        #region Internal members

        /// <summary>
        /// The wizard the project belongs to
        /// </summary>
        internal IStrategyWizard Wizard
        {
            // DataSourceDefinition and TimeframeDefinition reach the platform adapters through
            // this property.
            get { return mWizard; }
        }

        /// <summary>
        /// Vocabulary of the project's formulas
        /// </summary>
        internal SyntaxDictionary SyntaxDictionary
        {
            get { return mSyntaxDictionary; }
        }

        /// <summary>
        /// Parser of the project's formulas
        /// </summary>
        internal IASTParser ASTParser
        {
            get { return mASTParser; }
        }

        /// <summary>
        /// These return the concrete collection types for internal code, while the explicit
        /// IStrategyProject properties below expose only the interfaces.
        /// </summary>
        internal TimeframesDefinitions Timeframes { get { return mTimeframes; } }
        internal InstrumentsDefinitions Instruments { get { return mInstruments; } }
        internal DataSourcesDefinitions DataSources { get { return mDataSources; } }
        internal CustomParameters CustomParameters { get { return mCustomParameters; } }
        internal IndicatorsDefinitions Indicators { get { return mIndicators; } }
        internal ExpressionsDefinitions Expressions { get { return mExpressions; } }
        internal ActivationPointsDefinitions ActivationPoints { get { return mActivationPoints; } }

        #endregion

        #region Change protocol

        /// <summary>
        /// Each pair below wraps one event pair: the Changing method returns whether the edit may
        /// proceed, and the Changed method only notifies.
        /// </summary>
        internal bool ProjectPropertiesChanging(IProjectProperty entity, ProjectDataChangeKinds kind)
        {
            return Changing(OnProjectPropertiesChanging, entity, kind);
        }

        internal void ProjectPropertiesChanged(IProjectProperty entity, ProjectDataChangeKinds kind)
        {
            Changed(OnProjectPropertiesChanged, entity, kind);
        }

        internal bool InstrumentsChanging(IInstrumentDefinition entity, ProjectDataChangeKinds kind)
        {
            return Changing(OnInstrumentsChanging, entity, kind);
        }

        internal void InstrumentsChanged(IInstrumentDefinition entity, ProjectDataChangeKinds kind)
        {
            Changed(OnInstrumentsChanged, entity, kind);
        }

        internal bool TimeframesChanging(ITimeframeDefinition entity, ProjectDataChangeKinds kind)
        {
            // The timeframe pair raises the events named OnTimeframeChanging and
            // OnTimeframeChanged.
            return Changing(OnTimeframeChanging, entity, kind);
        }

        internal void TimeframesChanged(ITimeframeDefinition entity, ProjectDataChangeKinds kind)
        {
            Changed(OnTimeframeChanged, entity, kind);
        }

        internal bool DataSourcesChanging(IDataSourceDefinition entity, ProjectDataChangeKinds kind)
        {
            return Changing(OnDataSourcesChanging, entity, kind);
        }

        internal void DataSourcesChanged(IDataSourceDefinition entity, ProjectDataChangeKinds kind)
        {
            Changed(OnDataSourcesChanged, entity, kind);
        }

        internal bool IndicatorsChanging(IIndicatorDefinition entity, ProjectDataChangeKinds kind)
        {
            return Changing(OnIndicatorsChanging, entity, kind);
        }

        internal void IndicatorsChanged(IIndicatorDefinition entity, ProjectDataChangeKinds kind)
        {
            Changed(OnIndicatorsChanged, entity, kind);
        }

        internal bool CustomParametersChanging(ICustomParameter entity, ProjectDataChangeKinds kind)
        {
            return Changing(OnCustomParametersChanging, entity, kind);
        }

        internal void CustomParametersChanged(ICustomParameter entity, ProjectDataChangeKinds kind)
        {
            Changed(OnCustomParametersChanged, entity, kind);
        }

        internal bool ExpressionsChanging(IExpressionDefinition entity, ProjectDataChangeKinds kind)
        {
            return Changing(OnExpressionsChanging, entity, kind);
        }

        internal void ExpressionsChanged(IExpressionDefinition entity, ProjectDataChangeKinds kind)
        {
            Changed(OnExpressionsChanged, entity, kind);
        }

        internal bool ActivationPointsChanging(IActivationPointDefinition entity, ProjectDataChangeKinds kind)
        {
            return Changing(OnActivationPointsChanging, entity, kind);
        }

        internal void ActivationPointsChanged(IActivationPointDefinition entity, ProjectDataChangeKinds kind)
        {
            Changed(OnActivationPointsChanged, entity, kind);
        }

        /// <summary>
        /// Raises a changing event; returns false when a handler cancelled the change
        /// </summary>
        private bool Changing<T>(EventHandler<OnProjectDataChangingEventArgs<T>> handler, T entity, ProjectDataChangeKinds kind)
        {
            // With no subscribers, every change is allowed.
            if (handler == null)
                return true;
            // All subscribers receive the same args object in order, so the result reflects Cancel
            // as the last handler left it, and a later handler can clear an earlier veto.
            OnProjectDataChangingEventArgs<T> e = new OnProjectDataChangingEventArgs<T>(entity, kind);
            handler(this, e);
            return !e.Cancel;
        }

        /// <summary>
        /// Raises a changed event
        /// </summary>
        private void Changed<T>(EventHandler<OnProjectDataChangedEventArgs<T>> handler, T entity, ProjectDataChangeKinds kind)
        {
            // Changed carries no return value; callers have already applied the edit when it runs.
            if (handler != null)
                handler(this, new OnProjectDataChangedEventArgs<T>(entity, kind));
        }

        #endregion

        #region IStrategyProject Members

        public string Name
        {
            get { return mName; }
            set
            {
                // The project name has no changing event, so a rename cannot be vetoed.
                if (mName == value)
                    return;
                mName = value;
                if (OnNameChanged != null)
                    OnNameChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler OnNameChanged;

        /// <summary>
        /// Identifier of the target platform adapter. A change can be cancelled through
        /// OnTargetPlatformChanging; afterwards the syntax dictionary reloads the platform functions.
        /// </summary>
        public string TargetPlatformID
        {
            get { return mTargetPlatformID; }
            set
            {
                if (mTargetPlatformID == value)
                    return;
                // The args carry the new platform ID; handlers can read the old one from the
                // property, which is not yet changed.
                OnProjectDataChangingEventArgs<string> e = new OnProjectDataChangingEventArgs<string>(value, ProjectDataChangeKinds.Modifying);
                if (OnTargetPlatformChanging != null)
                    OnTargetPlatformChanging(this, e);
                // A veto leaves both the ID and the syntax dictionary untouched.
                if (e.Cancel)
                    return;
                mTargetPlatformID = value;
                // The changed event runs before Initialize, so its handlers still see the
                // dictionary built for the previous platform.
                if (OnTargetPlatformChanged != null)
                    OnTargetPlatformChanged(this, new OnProjectDataChangedEventArgs<string>(value, ProjectDataChangeKinds.Modifying));
                mSyntaxDictionary.Initialize();
            }
        }

        public event EventHandler<OnProjectDataChangingEventArgs<string>> OnTargetPlatformChanging;
        public event EventHandler<OnProjectDataChangedEventArgs<string>> OnTargetPlatformChanged;

        public IProjectProperties Properties
        {
            get { return mProperties; }
        }

        public event EventHandler<OnProjectDataChangingEventArgs<IProjectProperty>> OnProjectPropertiesChanging;
        public event EventHandler<OnProjectDataChangedEventArgs<IProjectProperty>> OnProjectPropertiesChanged;

        /// <summary>
        /// The explicit implementations give callers of IStrategyProject interface types, while the
        /// internal properties with the same names return the concrete collections.
        /// </summary>
        IInstrumentsDefinitions IStrategyProject.Instruments
        {
            get { return mInstruments; }
        }

        public event EventHandler<OnProjectDataChangingEventArgs<IInstrumentDefinition>> OnInstrumentsChanging;
        public event EventHandler<OnProjectDataChangedEventArgs<IInstrumentDefinition>> OnInstrumentsChanged;

        ITimeframesDefinitions IStrategyProject.Timeframes
        {
            get { return mTimeframes; }
        }

        public event EventHandler<OnProjectDataChangingEventArgs<ITimeframeDefinition>> OnTimeframeChanging;
        public event EventHandler<OnProjectDataChangedEventArgs<ITimeframeDefinition>> OnTimeframeChanged;

        IDataSourcesDefinitions IStrategyProject.DataSources
        {
            get { return mDataSources; }
        }

        public event EventHandler<OnProjectDataChangingEventArgs<IDataSourceDefinition>> OnDataSourcesChanging;
        public event EventHandler<OnProjectDataChangedEventArgs<IDataSourceDefinition>> OnDataSourcesChanged;

        IIndicatorsDefinitions IStrategyProject.Indicators
        {
            get { return mIndicators; }
        }

        public event EventHandler<OnProjectDataChangingEventArgs<IIndicatorDefinition>> OnIndicatorsChanging;
        public event EventHandler<OnProjectDataChangedEventArgs<IIndicatorDefinition>> OnIndicatorsChanged;

        ICustomParameters IStrategyProject.CustomParameters
        {
            get { return mCustomParameters; }
        }

        public event EventHandler<OnProjectDataChangingEventArgs<ICustomParameter>> OnCustomParametersChanging;
        public event EventHandler<OnProjectDataChangedEventArgs<ICustomParameter>> OnCustomParametersChanged;

        IExpressionsDefinitions IStrategyProject.Expressions
        {
            get { return mExpressions; }
        }

        public event EventHandler<OnProjectDataChangingEventArgs<IExpressionDefinition>> OnExpressionsChanging;
        public event EventHandler<OnProjectDataChangedEventArgs<IExpressionDefinition>> OnExpressionsChanged;

        IActivationPointsDefinitions IStrategyProject.ActivationPoints
        {
            get { return mActivationPoints; }
        }

        public event EventHandler<OnProjectDataChangingEventArgs<IActivationPointDefinition>> OnActivationPointsChanging;
        public event EventHandler<OnProjectDataChangedEventArgs<IActivationPointDefinition>> OnActivationPointsChanged;

        /// <summary>
        /// Integrity check before saving: the same as Validate
        /// </summary>
        public bool CheckProjectValidity()
        {
            // Only the availability of the target platform adapter is checked here.
            return Validate();
        }

        #endregion

        #region IValidate Members

        /// <summary>
        /// The project is valid when the adapter of its target platform is available; otherwise
        /// STR_INVALID_PLATFORMID is reported through OnValidationError
        /// </summary>
        public bool Validate()
        {
            if (mWizard.AvailablePlatforms.GetByID(mTargetPlatformID) == null)
            {
                // The error args carry no entity because the failure concerns the project itself.
                if (OnValidationError != null)
                    OnValidationError(this, new ValidationErrorEvArgs(null, Resources.STR_INVALID_PLATFORMID));
                return false;
            }
            return true;
        }

        public event EventHandler<ValidationErrorEvArgs> OnValidationError;

        #endregion
    }
}
