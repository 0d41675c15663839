using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents the collection of platform capabilities
    /// </summary>
    public interface IPlatformCapabilities : IEnumerable<IPlatformCapability>
    {
        /// <summary>
        /// Get the platform capability object by its identifier
        /// </summary>
        /// <param name="ID">identifier</param>
        /// <returns>platform capability</returns>
        IPlatformCapability GetByID(PlatformCapabilities ID);
    }
}
