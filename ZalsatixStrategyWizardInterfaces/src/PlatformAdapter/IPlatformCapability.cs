namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents platform capability
    /// </summary>
    public interface IPlatformCapability
    {
        /// <summary>
        /// capability identifier
        /// </summary>
        PlatformCapabilities ID
        {
            // Look capabilities up by ID.
            get;
        }

        /// <summary>
        /// capability name
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// flag which controls whether capability is supported
        /// </summary>
        bool IsSupported
        {
            // An unsupported capability still appears in the list, but with this false.
            get;
        }
    }
}
