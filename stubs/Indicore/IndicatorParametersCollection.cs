// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.
using System.Collections.Generic;

namespace zalsatix.indicore
{
    /// <summary>
    /// The ordered parameters of an indicator.
    /// </summary>
    public class IndicatorParametersCollection
    {
        private List<IndicatorParameter> mParameters = new List<IndicatorParameter>();

        public IndicatorParametersCollection(params IndicatorParameter[] parameters)
        {
            mParameters.AddRange(parameters);
        }

        public int Count { get { return mParameters.Count; } }

        public IndicatorParameter this[int index] { get { return mParameters[index]; } }

        /// <summary>
        /// Finds a parameter by its ID; null when there is none.
        /// </summary>
        internal IndicatorParameter Find(string id)
        {
            return mParameters.Find(p => p.ID == id);
        }
    }
}
