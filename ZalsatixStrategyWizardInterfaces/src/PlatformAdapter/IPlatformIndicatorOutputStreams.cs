using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// represent platform indicator's output streams
    /// </summary>
    public interface IPlatformIndicatorOutputStreams : IEnumerable<IPlatformIndicatorOutputStream>
    {
        /// <summary>
        /// Gets the output stream by its ID
        /// </summary>
        IPlatformIndicatorOutputStream GetByID(string sOutputStreamID);

        /// <summary>
        /// Finds the IPlatformIndicatorOutputStream definition by its name
        /// </summary>
        /// <param name="sName">Stream name</param>
        /// <returns>IPlatformIndicatorOutputStream definition or NULL if not found</returns>
        IPlatformIndicatorOutputStream GetByName(string sName);

        /// <summary>
        /// Output stream count
        /// </summary>
        int Count
        {
            // Number of output streams.
            get;
        }
    }
}
