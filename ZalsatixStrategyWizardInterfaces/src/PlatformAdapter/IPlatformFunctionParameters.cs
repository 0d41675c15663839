using System;
using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represent function's parameters container
    /// </summary>
    public interface IPlatformFunctionParameters : IEnumerable<IPlatformFunctionParameter>
    {
        /// <summary>
        /// Gets the function parameter by its identifier
        /// </summary>
        /// <param name="sParameterID">parameter's identifier</param>
        /// <returns>parameter if found</returns>
        IPlatformFunctionParameter GetByID(string sParameterID);

        /// <summary>
        /// Gets the function parameter by its name
        /// </summary>
        /// <param name="sParameterName">parameter's name</param>
        /// <returns>parameter if found</returns>
        IPlatformFunctionParameter GetByName(string sParameterName);

        /// <summary>
        /// parameters count in the container
        /// </summary>
        int Count
        {
            // Valid indexer positions run from 0 to Count minus 1.
            get;
        }

        /// <summary>
        /// child by its index starting with 0
        /// </summary>
        /// <param name="Index">Index</param>
        IPlatformFunctionParameter this[int Index]
        {
            // Index starts at 0, in declaration order.
            get;
        }
    }
}
