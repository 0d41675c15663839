namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// platform specific properties container
    /// </summary>
    public interface IPlatformProperties
    {
        /// <summary>
        /// platform property value
        /// </summary>
        /// <param name="propertyID">property ID</param>
        /// <returns>IPlatformValue or NULL if there is no such property</returns>
        IPlatformValue GetByID(PlatformSpecificProperies propertyID);
    }
}
