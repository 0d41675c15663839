using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents container of platform specific functions
    /// </summary>
    public interface IPlatformFunctions : IEnumerable<IPlatformFunction>
    {
        /// <summary>
        /// Gets the function by its identifier
        /// </summary>
        /// <returns>function if found, null if not</returns>
        IPlatformFunction GetByID(string sFunctionID);

        /// <summary>
        /// Gets the function by its name
        /// function names can be doubly packed, so should return IEnumerable
        /// </summary>
        IEnumerable<IPlatformFunction> FindByName(string sFunctionName);
    }
}
