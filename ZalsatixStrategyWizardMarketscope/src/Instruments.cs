/*
 * Provides the instrument list offered for this platform: an optional current-instrument entry
 * with ID "/", followed by a built-in list of currency pairs. Entries are kept both in a list,
 * which sets the enumeration order, and in an ID map used for lookup. The current-instrument entry
 * is added only when the parent adapter's capabilities report HasCurrentInstrumentContext, and the
 * CURRENT property checks the same capability on each read.
 */
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces;
using System.Collections;
using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    internal class Instruments : IPlatformInstruments
    {
        /// <summary>
        /// Builds a new array on each read; the constructor reads it once. Each string is used as
        /// both ID and name.
        /// </summary>
        private string[] DefaultInstrumentList
        {
            get
            {
                return
                new string[]
                {
                    "EUR/USD",
                    "USD/JPY",
                    "GBP/USD",
                    "USD/CHF",
                    "EUR/CHF",
                    "USD/CAD",
                    "NZD/USD",
                    "EUR/GBP",
                    "EUR/JPY",
                    "GBP/JPY",
                    "CHF/JPY",
                    "GBP/CHF",
                    "EUR/AUD",
                    "EUR/CAD",
                    "AUD/CAD",
                    "AUD/JPY",
                    "CAD/JPY",
                    "NZD/JPY",
                    "GBP/CAD",
                    "GBP/NZD",
                    "GBP/AUD",
                    "AUD/NZD",
                    "USD/SEK",
                    "USD/DKK",
                    "EUR/SEK",
                    "EUR/NOK",
                    "USD/NOK",
                    "USD/MXN",
                    "AUD/CHF",
                    "EUR/NZD",
                    "USD/ZAR",
                    "USD/SGD",
                    "USD/HKD",
                    "EUR/DKK",
                    "GBP/SEK",
                    "NOK/JPY",
                    "SEK/JPY",
                    "SGD/JPY",
                    "HKD/JPY",
                    "ZAR/JPY",
                    "USD/TRY",
                    "EUR/TRY",
                    "NZD/CHF",
                    "CAD/CHF",
                    "NZD/CAD",
                    "CHF/SEK",
                    "CHF/NOK",
                    "TRY/JPY"
                };
            }
        }

        /// <summary>
        /// Read-only instrument record; the description is empty for the built-in pairs.
        /// </summary>
        internal class Instrument : IPlatformInstrument
        {
            private string mID;
            private string mName;
            private string mDescription;

            internal Instrument(string sID, string sName, string sDescription)
            {
                mID = sID;
                mName = sName;
                mDescription = sDescription;
            }

            public string ID { get { return mID; } }
            public string Name { get { return mName; } }
            public string Description { get { return mDescription; } }
        }

        private Adapter mParent;

        private List<IPlatformInstrument> mInstruments;
        private Dictionary<string, IPlatformInstrument> mIdMap;

        /// <summary>
        /// Built in the field initializer, so it exists before the constructor body checks the
        /// capability, and CURRENT_INSTRUMENT_ID reads it even when the capability is off.
        /// </summary>
        private Instrument mCURRENT_INSTRUMENT = new Instrument("/", Properties.Resources.CurrentInstrument, Properties.Resources.CurrentInstrumentDescription);

        public Instruments(Adapter parent)
        {
            mParent = parent;
            mInstruments = new List<IPlatformInstrument>();
            mIdMap = new Dictionary<string, IPlatformInstrument>();
            // Added first so that, when supported, it comes before every pair in enumeration.
            if (mParent.Capabilities.GetByID(PlatformCapabilities.HasCurrentInstrumentContext).IsSupported)
            {
                mInstruments.Add(mCURRENT_INSTRUMENT);
                mIdMap.Add(mCURRENT_INSTRUMENT.ID, mCURRENT_INSTRUMENT);
            }
            foreach (string sInstrument in DefaultInstrumentList)
            {
                Instrument oInstrument = new Instrument(sInstrument, sInstrument, string.Empty);
                mInstruments.Add(oInstrument);
                // Dictionary.Add throws on a repeated key, so the list must stay free of
                // duplicates and must not contain the "/" ID.
                mIdMap.Add(sInstrument, oInstrument);
            }
        }

        public void Add(Instrument item)
        {
            mInstruments.Add(item);
        }

        public IPlatformInstrument CURRENT
        {
            get
            {
                if (mParent.Capabilities.GetByID(PlatformCapabilities.HasCurrentInstrumentContext).IsSupported)
                {
                    return mCURRENT_INSTRUMENT;
                }
                // Thrown instead of returning null, so callers should check the capability before
                // reading this property.
                throw new System.NotSupportedException();
            }
        }

        public IPlatformInstrument GetByID(string sID)
        {
            // Unknown IDs yield null rather than an exception; a null ID would make ContainsKey
            // throw.
            if (mIdMap.ContainsKey(sID))
            {
                return mIdMap[sID];
            }
            return null;
        }

        public string CURRENT_INSTRUMENT_ID { get { return mCURRENT_INSTRUMENT.ID; } }

        public IEnumerator<IPlatformInstrument> GetEnumerator()
        {
            return mInstruments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mInstruments.GetEnumerator();
        }

        public void Dispose()
        {
            // Clears both collections and drops the parent reference; enumeration after this
            // yields nothing.
            mParent = null;
            mInstruments.Clear();
            mIdMap.Clear();
        }
    }
}
