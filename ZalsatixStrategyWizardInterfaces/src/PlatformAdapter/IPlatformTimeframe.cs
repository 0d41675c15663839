namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents platform timeframe
    /// </summary>
    public interface IPlatformTimeframe
    {
        /// <summary>
        /// timeframe ID
        /// </summary>
        string ID
        {
            // Matched against ITimeframeDefinition.PlatformTimeframeID.
            get;
        }

        /// <summary>
        /// timeframe name
        /// </summary>
        string Name
        {
            get;
        }

        //whether timeframe is tick one
        bool IsTickTimeframe
        {
            // Tick timeframes are offered only when tick selection is allowed.
            get;
        }
    }
}
