/*
 * Holds the timeframe choices the adapter offers. It lists an optional current-timeframe entry
 * followed by fourteen defaults from tick to one month, kept in a list for enumeration order and
 * in an ID dictionary for lookup. The constructor asks the parent adapter's capability table
 * whether the current-timeframe context is supported, and only then puts the current entry first.
 * CURRENT returns that entry or throws, GetByID returns null instead of throwing, and Dispose
 * empties both collections and drops the parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter
{
    internal class Timeframes : IPlatformTimeframes
    {
        /// <summary>
        /// Read-only description of one timeframe. The shorter constructors fill in an empty
        /// description, and the two-argument one also marks the timeframe as non-tick.
        /// </summary>
        internal class Timeframe : IPlatformTimeframe
        {
            private string mID;
            private string mName;
            private string mDescription;
            private bool mIsTickTimeframe;

            internal Timeframe(string sID, string sName, string sDescription, bool IsTickTimeframe)
            {
                mID = sID;
                mName = sName;
                mDescription = sDescription;
                mIsTickTimeframe = IsTickTimeframe;
            }

            internal Timeframe(string sID, string sName, bool IsTickTimeframe)
                : this(sID, sName, String.Empty, IsTickTimeframe)
            {
            }

            internal Timeframe(string sID, string sName)
                : this(sID, sName, String.Empty, false)
            {
            }
            #region IPlatformTimeframe Members

            public string ID
            {
                get { return mID; }
            }

            public string Name
            {
                get { return mName; }
            }

            public string Description
            {
                get { return mDescription; }
            }

            public bool IsTickTimeframe
            {
                get { return mIsTickTimeframe; }
            }

            #endregion
        }

        private Adapter mParent;
        private List<IPlatformTimeframe> mTimeframes;
        private Dictionary<String, IPlatformTimeframe> mIdMap;

        /// <summary>
        /// Builds a new array on each read, so each Timeframes instance gets its own Timeframe
        /// objects. IDs are case-sensitive under the dictionary's default comparer, so m1 is one
        /// minute and M1 is one month.
        /// </summary>
        private Timeframe[] DefaultTimeframesList
        {
            get
            {
                return new[] {
                             new Timeframe("t1", "Tick", true),
                             new Timeframe("m1", "Minute"),
                             new Timeframe("m5", "5 Minutes"),
                             new Timeframe("m15", "15 Minutes"),
                             new Timeframe("m30", "30 Minutes"),
                             new Timeframe("H1", "Hour"),
                             new Timeframe("H2", "2 Hours"),
                             new Timeframe("H3", "3 Hours"),
                             new Timeframe("H4", "4 Hours"),
                             new Timeframe("H6", "6 Hours"),
                             new Timeframe("H8", "8 Hours"),
                             new Timeframe("D1", "1 Day"),
                             new Timeframe("W1", "1 Week"),
                             new Timeframe("M1", "1 Month")
                             };
            }
        }

        public Timeframes(Adapter parent)
        {
            mParent = parent;
            mTimeframes = new List<IPlatformTimeframe>();
            mIdMap = new Dictionary<string, IPlatformTimeframe>();
            
            // mCURRENT_TIMEFRAME is already set at this point, because field initializers run
            // before the constructor body even though the field is declared further down.
            if (mParent.Capabilities.GetByID(PlatformCapabilities.HasCurrentTimeframeContext).IsSupported)
            {
                mTimeframes.Add(mCURRENT_TIMEFRAME);
                mIdMap.Add(mCURRENT_TIMEFRAME.ID, mCURRENT_TIMEFRAME);
            }
            
            // Dictionary.Add throws on a repeated key, so the default IDs must stay unique and
            // none may equal "/" when the current entry has been added.
            foreach (Timeframe tmf in DefaultTimeframesList)
            {
                mTimeframes.Add(tmf);
                mIdMap.Add(tmf.ID, tmf);
            }
        }

        /// <summary>
        /// Created whether or not it is listed; CURRENT_TIMEFRAME_ID reads its ID even when CURRENT
        /// would throw.
        /// </summary>
        private Timeframe mCURRENT_TIMEFRAME = 
           new Timeframe("/", Resources.CurrentTimeframe, Resources.CurrentTimeframeDescription, false);

        public void Add(Timeframe item)
        {
           mTimeframes.Add(item);
        }

        #region IPlatformTimeframes Members

        public IPlatformTimeframe CURRENT
        {
            get
            {
                // The capability is checked on every call through mParent, so after Dispose this
                // lookup fails on the null parent.
                if (mParent.Capabilities.GetByID(PlatformCapabilities.HasCurrentTimeframeContext).IsSupported)
                {
                    return mCURRENT_TIMEFRAME;
                }
                throw new NotSupportedException();
            }
        }

        public IPlatformTimeframe GetByID(string sID)
        {
            // Null, empty and unknown IDs all give null, and the lookup covers only the dictionary
            // filled in the constructor.
            if (String.IsNullOrEmpty(sID)) 
                return null;

            if (mIdMap.ContainsKey(sID))
                return mIdMap[sID];
            
            return null;
        }

        public string CURRENT_TIMEFRAME_ID
        {
            get { return mCURRENT_TIMEFRAME.ID; }
        }

        #endregion

        #region IEnumerable<IPlatformTimeframe> Members

        public IEnumerator<IPlatformTimeframe> GetEnumerator()
        {
            return mTimeframes.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mTimeframes.GetEnumerator();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// After this call the instance enumerates nothing and finds no ID by GetByID.
        /// </summary>
        public void Dispose()
        {
            mParent = null;
            mTimeframes.Clear();
            mIdMap.Clear();
        }

        #endregion
    }
}
