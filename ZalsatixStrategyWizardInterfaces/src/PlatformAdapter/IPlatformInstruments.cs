using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// contains platform instruments
    /// </summary>
    public interface IPlatformInstruments : IEnumerable<IPlatformInstrument>
    {
        //instrument ID for current context instrument
        string CURRENT_INSTRUMENT_ID
        {
            // Reserved ID for the platform's current instrument; useful only with
            // HasCurrentInstrumentContext.
            get;
        }

        /// <summary>
        /// Gets the platform instrument by its ID 
        /// </summary>
        /// <param name="sID"> platform instrument ID </param>
        /// <returns>platform instrument if found, null if not found</returns>
        IPlatformInstrument GetByID(string sID);
    }
}
