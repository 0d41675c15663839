// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.

namespace zalsatix.indicore
{
    /// <summary>
    /// One parameter of an indicator: its identity, flag, current value, default and optional range.
    /// </summary>
    public class IndicatorParameter
    {
        private string mID;
        private string mName;
        private string mDescription;
        private int mFlag;
        private IndicatorParameterConstant mValue;
        private IndicatorParameterConstant mDefault;
        private IndicatorParameterConstant mMin;
        private IndicatorParameterConstant mMax;

        /// <summary>
        /// The current value starts as the default; min and max may be null (no range).
        /// </summary>
        public IndicatorParameter(string id, string name, string description, int flag,
            IndicatorParameterConstant defaultValue, IndicatorParameterConstant min, IndicatorParameterConstant max)
        {
            mID = id;
            mName = name;
            mDescription = description;
            mFlag = flag;
            mDefault = defaultValue;
            mValue = defaultValue;
            mMin = min;
            mMax = max;
        }

        public string ID { get { return mID; } }
        public string Name { get { return mName; } }
        public string Description { get { return mDescription; } }
        public int Flag { get { return mFlag; } }
        public IndicatorParameterConstant Value { get { return mValue; } }
        public IndicatorParameterConstant Default { get { return mDefault; } }
        public IndicatorParameterConstant Min { get { return mMin; } }
        public IndicatorParameterConstant Max { get { return mMax; } }
    }
}
