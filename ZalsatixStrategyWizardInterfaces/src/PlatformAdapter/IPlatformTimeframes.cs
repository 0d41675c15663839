using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    //platform timeframe container
    public interface IPlatformTimeframes : IEnumerable<IPlatformTimeframe>
    {
        //id for current timeframe context, may be NULL. Also value will be NULL if empty string passsed to GetByID function.
        string CURRENT_TIMEFRAME_ID
        {
            // May be null; passing an empty string to GetByID also gives null.
            get;
        }

        /// <summary>
        /// Gets the timeframe by its ID
        /// </summary>
        /// <param name="sID">timeframe id</param>
        /// <returns>IPlatformTimeframe if found, NULL if not</returns>
        IPlatformTimeframe GetByID(string sID);
    }
}
