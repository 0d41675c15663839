// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.
using System.Collections.Generic;

namespace zalsatix.indicore
{
    /// <summary>
    /// The ordered output streams of an indicator instance.
    /// </summary>
    public class IndicatorOutputStreamsCollection
    {
        private List<IndicatorOutputStream> mStreams = new List<IndicatorOutputStream>();

        internal void Add(IndicatorOutputStream stream)
        {
            mStreams.Add(stream);
        }

        public int Count { get { return mStreams.Count; } }

        public IndicatorOutputStream this[int index] { get { return mStreams[index]; } }
    }
}
