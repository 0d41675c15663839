using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represents indicator's parameters container
    /// </summary>
    public interface IPlatformIndicatorParameters : IEnumerable<IPlatformIndicatorParameter>
    {
        /// <summary>
        /// Gets the parameter by its identifier or NULL if not found
        /// </summary>
        /// <param name="ParameterID">parameter identifier</param>
        /// <returns>found platform indicator parameter</returns>
        IPlatformIndicatorParameter GetByID(string ParameterID);
    }
}
