// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace zalsatix.indicore
{
    /// <summary>
    /// An indicator the engine knows: its identity, kind, required source, parameters and output streams.
    /// </summary>
    public class Indicator
    {
        /// <summary>
        /// Whether the indicator is drawn over prices or in its own (oscillator) area.
        /// </summary>
        public enum OutputType
        {
            OUTPUT_PRICE,
            OUTPUT_OSCILLATOR
        }

        /// <summary>
        /// The kind of source the indicator is applied to.
        /// </summary>
        public enum RequiredSource
        {
            SOURCE_TICK,
            SOURCE_BAR
        }

        /// <summary>
        /// Precision of oscillator streams, whose values do not follow the source's prices.
        /// </summary>
        private const int cOscillatorPrecision = 2;

        private string mID;
        private string mName;
        private string mDescription;
        private Dictionary<string, string> mTags = new Dictionary<string, string>();
        private OutputType mType;
        private RequiredSource mRequiredSource;
        private IndicatorParametersCollection mParameters;
        private string mPeriodParameterID;
        private string[] mStreamIDs;

        /// <summary>
        /// The period parameter (an integer) delays the first period of every output stream
        /// by its value less one; null means the streams start with the source.
        /// </summary>
        public Indicator(string id, string name, string description, string group, OutputType type,
            RequiredSource requiredSource, IndicatorParametersCollection parameters, string periodParameterID,
            params string[] streamIDs)
        {
            mID = id;
            mName = name;
            mDescription = description;
            mTags["group"] = group;
            mType = type;
            mRequiredSource = requiredSource;
            mParameters = parameters;
            mPeriodParameterID = periodParameterID;
            mStreamIDs = streamIDs;
        }

        public string getID()
        {
            return mID;
        }

        public string getName()
        {
            return mName;
        }

        public string getDescription()
        {
            return mDescription;
        }

        /// <summary>
        /// Returns the tag's value, or null when the indicator has no such tag.
        /// </summary>
        public string getTag(string name)
        {
            string value;
            return mTags.TryGetValue(name, out value) ? value : null;
        }

        public OutputType getType()
        {
            return mType;
        }

        public RequiredSource getRequiredSource()
        {
            return mRequiredSource;
        }

        public IndicatorParametersCollection getParameters()
        {
            return mParameters;
        }

        /// <summary>
        /// Applies the indicator to the source with the given parameters. The id names the
        /// instance by indicator, source and parameter values, e.g. "MVA(EUR/USD,14,255)".
        /// </summary>
        public IndicatorInstance getInstance(IndicatorSource source, IndicatorParametersCollection parameters, out string id)
        {
            if (source.isBar() != (mRequiredSource == RequiredSource.SOURCE_BAR))
                throw new ArgumentException(string.Format("{0} needs a {1} source.", mID, mRequiredSource == RequiredSource.SOURCE_BAR ? "bar" : "tick"));

            List<string> values = new List<string>();
            values.Add(source.getInstrument());
            for (int i = 0; i < parameters.Count; i++)
                values.Add(ValueText(parameters[i].Value));
            id = string.Format("{0}({1})", mID, string.Join(",", values.ToArray()));

            int period = 1;
            if (mPeriodParameterID != null)
                period = parameters.Find(mPeriodParameterID).Value.getInteger();
            int firstPeriod = source.getFirstPeriod() + period - 1;
            int precision = mType == OutputType.OUTPUT_PRICE ? source.getPrecision() : cOscillatorPrecision;

            IndicatorOutputStreamsCollection streams = new IndicatorOutputStreamsCollection();
            foreach (string streamID in mStreamIDs)
                streams.Add(new IndicatorOutputStream(streamID, precision, firstPeriod));
            return new IndicatorInstance(streams);
        }

        private static string ValueText(IndicatorParameterConstant value)
        {
            switch (value.getType())
            {
                case IndicatorParameterConstant.Type.BOOLEAN:
                    return value.getBoolean() ? "true" : "false";
                case IndicatorParameterConstant.Type.COLOR:
                    return value.getColor().ToString(CultureInfo.InvariantCulture);
                case IndicatorParameterConstant.Type.DOUBLE:
                    return value.getDouble().ToString(CultureInfo.InvariantCulture);
                case IndicatorParameterConstant.Type.INTEGER:
                    return value.getInteger().ToString(CultureInfo.InvariantCulture);
                case IndicatorParameterConstant.Type.STRING:
                    return value.getString();
                case IndicatorParameterConstant.Type.FILE:
                    return value.getFile();
                case IndicatorParameterConstant.Type.DATETIME:
                    return value.getDate().ToString("s", CultureInfo.InvariantCulture);
            }
            return value.getType().ToString();
        }
    }
}
