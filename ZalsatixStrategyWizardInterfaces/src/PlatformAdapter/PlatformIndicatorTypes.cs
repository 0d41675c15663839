namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// platform indicator definition
    /// </summary>
    public enum PlatformIndicatorTypes
    {
        /// <summary>
        /// Type of a platform indicator.
        /// </summary>
        Indicator = 0,
        Oscillator = 1,
    }
}
