using System;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Strategy project
    /// </summary>
    public interface IStrategyProject : IValidate
    {
        /// <summary>
        /// Project name
        /// </summary>
        string Name
        {
            get;
            // Changing this raises OnNameChanged.
            set;
        }

        /// <summary>
        /// Name changed event
        /// </summary>
        event EventHandler OnNameChanged;

        /// <summary>
        /// Platform identifier
        /// </summary>
        string TargetPlatformID
        {
            get;
            // A change is announced first through OnTargetPlatformChanging, which can cancel it.
            set;
        }

        /// <summary>
        /// Event when TargetPlatformID changes
        /// </summary>
        event EventHandler<OnProjectDataChangingEventArgs<string>> OnTargetPlatformChanging;

        /// <summary>
        /// Event when TargetPlatformID changed (or cancelled)
        /// </summary>
        event EventHandler<OnProjectDataChangedEventArgs<string>> OnTargetPlatformChanged;

        /// <summary>
        /// project properties
        /// </summary>
        IProjectProperties Properties
        {
            get;
        }

        /// <summary>
        /// ProjectProperties Changing handler
        /// </summary>
        event EventHandler<OnProjectDataChangingEventArgs<IProjectProperty>> OnProjectPropertiesChanging;

        /// <summary>
        /// ProjectProperties Changed handler
        /// </summary>
        event EventHandler<OnProjectDataChangedEventArgs<IProjectProperty>> OnProjectPropertiesChanged;

        /// <summary>
        /// Strategy instruments
        /// </summary>
        IInstrumentsDefinitions Instruments
        {
            get;
        }

        /// <summary>
        /// Instruments changing handler
        /// </summary>
        event EventHandler<OnProjectDataChangingEventArgs<IInstrumentDefinition>> OnInstrumentsChanging;

        /// <summary>
        /// Instruments changed handler
        /// </summary>
        event EventHandler<OnProjectDataChangedEventArgs<IInstrumentDefinition>> OnInstrumentsChanged;

        /// <summary>
        /// Strategy timeframes
        /// </summary>
        ITimeframesDefinitions Timeframes
        {
            get;
        }

        /// <summary>
        /// Timeframe changing handler
        /// </summary>
        event EventHandler<OnProjectDataChangingEventArgs<ITimeframeDefinition>> OnTimeframeChanging;

        /// <summary>
        /// Timeframe changed hadler
        /// </summary>
        event EventHandler<OnProjectDataChangedEventArgs<ITimeframeDefinition>> OnTimeframeChanged;

        /// <summary>
        /// Strategy datasource
        /// </summary>
        IDataSourcesDefinitions DataSources
        {
            get;
        }

        /// <summary>
        /// Datasource changing handler
        /// </summary>
        event EventHandler<OnProjectDataChangingEventArgs<IDataSourceDefinition>> OnDataSourcesChanging;

        /// <summary>
        /// Datasource changed handler
        /// </summary>
        event EventHandler<OnProjectDataChangedEventArgs<IDataSourceDefinition>> OnDataSourcesChanged;

        /// <summary>
        /// Strategy indicators
        /// </summary>
        IIndicatorsDefinitions Indicators
        {
            get;
        }

        /// <summary>
        /// indicator changing handler
        /// </summary>
        event EventHandler<OnProjectDataChangingEventArgs<IIndicatorDefinition>> OnIndicatorsChanging;

        /// <summary>
        /// indicator changed handler
        /// </summary>
        event EventHandler<OnProjectDataChangedEventArgs<IIndicatorDefinition>> OnIndicatorsChanged;

        /// <summary>
        /// strategy custom parameters
        /// </summary>
        ICustomParameters CustomParameters
        {
            get;
        }

        /// <summary>
        /// custom parameter changing handler
        /// </summary>
        event EventHandler<OnProjectDataChangingEventArgs<ICustomParameter>> OnCustomParametersChanging;

        /// <summary>
        /// custom parameter changed handler
        /// </summary>
        event EventHandler<OnProjectDataChangedEventArgs<ICustomParameter>> OnCustomParametersChanged;

        /// <summary>
        /// strategy expressions
        /// </summary>
        IExpressionsDefinitions Expressions
        {
            get;
        }

        /// <summary>
        /// expression changing handler
        /// </summary>
        event EventHandler<OnProjectDataChangingEventArgs<IExpressionDefinition>> OnExpressionsChanging;

        //expression changed handler
        event EventHandler<OnProjectDataChangedEventArgs<IExpressionDefinition>> OnExpressionsChanged;

        /// <summary>
        /// strategy activation points
        /// </summary>
        IActivationPointsDefinitions ActivationPoints
        {
            get;
        }

        /// <summary>
        /// activation point changing  handler
        /// </summary>
        event EventHandler<OnProjectDataChangingEventArgs<IActivationPointDefinition>> OnActivationPointsChanging;

        //activation point changed handler
        event EventHandler<OnProjectDataChangedEventArgs<IActivationPointDefinition>> OnActivationPointsChanged;

        //integrity check, which should be executed before saving
        bool CheckProjectValidity();
    }
}
