using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Represents the collection of all platform adapters available in the system
    /// </summary>
    public interface IPlatformAdapters : IEnumerable<IPlatformAdapter>
    {
        /// <summary>
        /// Gets platform adapter object by the adapter's identifier
        /// </summary>
        /// <param name="ID">platform adapter's identifier</param>
        IPlatformAdapter GetByID(string ID);
    }
}
