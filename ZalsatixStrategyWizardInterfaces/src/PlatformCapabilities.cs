namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Describes platform capabilities
    /// </summary>
    public enum PlatformCapabilities
    {
        /// <summary>
        /// Explicit values tie each capability to a stable identifier across adapters.
        /// </summary>
        HasCurrentInstrumentContext = 0,//whether platform has instrument context
        HasCurrentTimeframeContext = 1, //whether platform has timeframe context
        /// <summary>
        /// Checked before the InstallStrategyToPlatform project property can take effect.
        /// </summary>
        CanInstallStrategyToPlatform = 2//whether strategy can be installed on platform
    }
}
