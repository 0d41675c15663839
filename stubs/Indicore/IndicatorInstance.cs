// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.

namespace zalsatix.indicore
{
    /// <summary>
    /// An indicator applied to a source with a set of parameters.
    /// </summary>
    public class IndicatorInstance
    {
        private IndicatorOutputStreamsCollection mStreams;

        internal IndicatorInstance(IndicatorOutputStreamsCollection streams)
        {
            mStreams = streams;
        }

        public IndicatorOutputStreamsCollection getStreams()
        {
            return mStreams;
        }
    }
}
