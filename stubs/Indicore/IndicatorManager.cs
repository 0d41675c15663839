// Stand-in for zalsatix.indicore, the trading platform's indicator engine SDK, which no package registry serves.
// Written from the calls in the platform adapter (MarketscopeAdapter): only the members it calls.

namespace zalsatix.indicore
{
    /// <summary>
    /// Loads indicators and lists them. The stand-in defines its own few built-in indicators.
    /// </summary>
    public class IndicatorManager
    {
        private IndicatorsCollection mIndicators;

        /// <summary>
        /// Loads the built-in indicators; an indicator already loaded is not added again.
        /// </summary>
        public void loadDefaultIndicators()
        {
            if (mIndicators == null)
                mIndicators = new IndicatorsCollection();
            foreach (Indicator indicator in DefaultIndicators())
            {
                if (!mIndicators.Contains(indicator.getID()))
                    mIndicators.Add(indicator);
            }
        }

        /// <summary>
        /// Would load the indicator scripts of a platform install folder. The adapter calls it only when
        /// the platform's registry key names that folder, which no machine running this stand-in
        /// has (and the stand-in runs no indicator scripts), so it loads nothing.
        /// </summary>
        public void loadIndicators(string folder)
        {
        }

        /// <summary>
        /// Null until indicators have been loaded.
        /// </summary>
        public IndicatorsCollection getIndicators()
        {
            return mIndicators;
        }

        private static Indicator[] DefaultIndicators()
        {
            return new Indicator[]
            {
                new Indicator("MVA", "Moving Average", "Simple moving average of the source over N periods.", "Trend",
                    Indicator.OutputType.OUTPUT_PRICE, Indicator.RequiredSource.SOURCE_TICK,
                    new IndicatorParametersCollection(
                        Integer("N", "Periods", "Number of periods to average.", 14, 1, 1000),
                        Color("clr", "Line color", "Color of the line.", 0x0000FF)),
                    "N", "MVA"),
                new Indicator("RSI", "Relative Strength Index", "Oscillator of the source's gains against its losses over N periods.", "Oscillators",
                    Indicator.OutputType.OUTPUT_OSCILLATOR, Indicator.RequiredSource.SOURCE_TICK,
                    new IndicatorParametersCollection(
                        Integer("N", "Periods", "Number of periods.", 14, 2, 1000),
                        Double("OB", "Overbought level", "Level above which the source is overbought.", 70, 50, 100),
                        Double("OS", "Oversold level", "Level below which the source is oversold.", 30, 0, 50),
                        Color("clr", "Line color", "Color of the line.", 0x00FF00)),
                    "N", "RSI"),
                new Indicator("ATR", "Average True Range", "Average of the bars' true ranges over N periods.", "Volatility",
                    Indicator.OutputType.OUTPUT_OSCILLATOR, Indicator.RequiredSource.SOURCE_BAR,
                    new IndicatorParametersCollection(
                        Integer("N", "Periods", "Number of periods.", 14, 1, 1000),
                        Color("clr", "Line color", "Color of the line.", 0xFF0000)),
                    "N", "ATR"),
                new Indicator("BB", "Bollinger Bands", "Moving average of the source with bands Dev standard deviations away.", "Volatility",
                    Indicator.OutputType.OUTPUT_PRICE, Indicator.RequiredSource.SOURCE_TICK,
                    new IndicatorParametersCollection(
                        Integer("N", "Periods", "Number of periods.", 20, 1, 1000),
                        Double("Dev", "Deviations", "Number of standard deviations.", 2.0, 0.1, 10.0),
                        Color("clr", "Line color", "Color of the lines.", 0x808080)),
                    "N", "TL", "AL", "BL"),
            };
        }

        private static IndicatorParameter Integer(string id, string name, string description, int value, int min, int max)
        {
            return Ranged(id, name, description, IndicatorParameterConstant.Type.INTEGER, value, min, max);
        }

        private static IndicatorParameter Double(string id, string name, string description, double value, double min, double max)
        {
            return Ranged(id, name, description, IndicatorParameterConstant.Type.DOUBLE, value, min, max);
        }

        private static IndicatorParameter Ranged(string id, string name, string description, IndicatorParameterConstant.Type type, object value, object min, object max)
        {
            return new IndicatorParameter(id, name, description, 0, new IndicatorParameterConstant(type, value),
                new IndicatorParameterConstant(type, min), new IndicatorParameterConstant(type, max));
        }

        private static IndicatorParameter Color(string id, string name, string description, int value)
        {
            return new IndicatorParameter(id, name, description, 0,
                new IndicatorParameterConstant(IndicatorParameterConstant.Type.COLOR, value), null, null);
        }
    }
}
