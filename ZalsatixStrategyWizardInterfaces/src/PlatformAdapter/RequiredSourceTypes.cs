namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// defines input datasource types
    /// </summary>
    public enum RequiredSourceTypes
    {
        /// <summary>
        /// Matched against a data source's calculated kind.
        /// </summary>
        Tick = 0, //tick
        Bar = 1 //bar
    }
}
