// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.

namespace zalsatix.indicore
{
    /// <summary>
    /// One output stream of an indicator instance.
    /// </summary>
    public class IndicatorOutputStream
    {
        private string mID;
        private int mPrecision;
        private int mFirstPeriod;

        public IndicatorOutputStream(string id, int precision, int firstPeriod)
        {
            mID = id;
            mPrecision = precision;
            mFirstPeriod = firstPeriod;
        }

        public string getID()
        {
            return mID;
        }

        public int getPrecision()
        {
            return mPrecision;
        }

        /// <summary>
        /// The first period of the source at which the stream has a value.
        /// </summary>
        public int getFirstPeriod()
        {
            return mFirstPeriod;
        }
    }
}
