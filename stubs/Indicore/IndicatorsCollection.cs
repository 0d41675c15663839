// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.
using System.Collections.Generic;

namespace zalsatix.indicore
{
    /// <summary>
    /// The indicators loaded into a manager, in load order.
    /// </summary>
    public class IndicatorsCollection
    {
        private List<Indicator> mIndicators = new List<Indicator>();

        internal void Add(Indicator indicator)
        {
            mIndicators.Add(indicator);
        }

        /// <summary>
        /// Whether an indicator with this ID is loaded.
        /// </summary>
        internal bool Contains(string id)
        {
            return mIndicators.Exists(i => i.getID() == id);
        }

        public int Count { get { return mIndicators.Count; } }

        public Indicator this[int index] { get { return mIndicators[index]; } }
    }
}
