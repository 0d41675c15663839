using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator
{
    /// <summary>
    /// Lua code parts shared by the Strategy and Signal snippets.
    /// </summary>
    static class CodePartFactory
    {
        /// <summary>
        /// The instrument a strategy runs on.
        /// </summary>
        public const string InstrumentNamePart = "instance.bid:instrument()";

        /// <summary>
        /// The instrument of the source a signal is attached to.
        /// </summary>
        public const string IndicatorInstrumentNamePart = "mSource:instrument()";

        /// <summary>
        /// Gives the bar stream field of a value type, e.g. BarClosePrice gives "close"; the
        /// whole bar and the tick give "", which means the source itself.
        /// </summary>
        public static string GetDataSourceValue(DatasourceValueTypes valueType)
        {
            switch (valueType)
            {
                case DatasourceValueTypes.BarClosePrice:
                    return "close";
                case DatasourceValueTypes.BarHighPrice:
                    return "high";
                case DatasourceValueTypes.BarLowPrice:
                    return "low";
                case DatasourceValueTypes.BarMedianPrice:
                    return "median";
                case DatasourceValueTypes.BarOpenPrice:
                    return "open";
                case DatasourceValueTypes.BarTypicalPrice:
                    return "typical";
                case DatasourceValueTypes.BarVolume:
                    return "volume";
                case DatasourceValueTypes.BarWeightedPrice:
                    return "weighted";
                default:
                    return string.Empty;
            }
        }
    }
}
