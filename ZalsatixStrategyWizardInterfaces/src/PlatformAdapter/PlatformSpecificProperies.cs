namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// custom platform properies, which can be defined in the platform adapter
    /// </summary>
    public enum PlatformSpecificProperies
    {
        /// <summary>
        /// Look these up through IPlatformProperties.GetByID; it returns null if an adapter lacks
        /// one.
        /// </summary>
        StrategyFileExtension = 0, //strategy file extension
        DefaultSoundFile = 1 //default sound ifle
    }
}
