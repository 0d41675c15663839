namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents platform indicator output stream
    /// </summary>
    public interface IPlatformIndicatorOutputStream
    {
        /// <summary>
        /// Stream ID
        /// </summary>
        string ID
        {
            // Stable stream key.
            get;
        }

        /// <summary>
        /// Stream name
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// Stream precision
        /// </summary>
        int GetPrecision();

        /// <summary>
        /// Stream first period
        /// </summary>
        int GetFirstPeriod();
    }
}
