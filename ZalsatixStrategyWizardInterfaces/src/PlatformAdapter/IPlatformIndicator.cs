using Zalsatix.StrategyWizard.Interfaces.AST;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents platform indicator
    /// </summary>
    public interface IPlatformIndicator
    {
        /// <summary>
        /// indicator ID
        /// </summary>
        string ID
        {
            // Stable key used by configurations.
            get;
        }

        /// <summary>
        /// indicator name
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// indicator description
        /// </summary>
        string Description
        {
            get;
        }

        /// <summary>
        /// kind of datasource indicator should works on
        /// </summary>
        RequiredSourceTypes RequiredSourceType
        {
            // Tick or bar input; a data source of the other kind cannot feed this indicator.
            get;
        }

        /// <summary>
        /// indicator parameters
        /// </summary>
        IPlatformIndicatorParameters Parameters
        {
            // Parameters that each configuration fills in.
            get;
        }

        /// <summary>
        /// Indicator type
        /// </summary>
        PlatformIndicatorTypes IndicatorType
        {
            // Indicator or oscillator category.
            get;
        }

        /// <summary>
        /// Output streams
        /// </summary>
        IPlatformIndicatorOutputStreams OutputStreams
        {
            // Each output stream is a separate series a formula can read.
            get;
        }

        /// <summary>
        /// Indicator name in group
        /// </summary>
        string GroupName
        {
            // Group the indicator is listed under.
            get;
        }
    }
}
