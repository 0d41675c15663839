using System;
using System.Collections.Generic;
using System.Linq;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.FXSWCore
{
    /// <summary>
    /// Contains only static methods that can be used by core component
    /// at any moment. This methods are not part of any interface, just
    /// can be reused in wizard (FXSWWizard) and internal (FXSWCore) projects
    /// </summary>
    public static class CoreUtils
    {
        #region Methods
        /// <summary>
        /// Returns names for indicator output stream given indicator name
        /// </summary>
        /// <param name="ind">Indicator</param>
        /// <returns>Names if indicator is valid and have output streams, empty list otherwise</returns>
        public static string[] GetNamesForIndicatorOutputStreams(IIndicatorDefinition ind)
        {
            var result = new List<string>();
            var name = ind.Name;
            if (ind.PlatformIndicatorConfiguration != null)
            {
                // With a single output stream, the bare indicator name is used; with several, each
                // stream name is prefixed, as in "ma.upper".
                if (ind.PlatformIndicatorConfiguration.Indicator.OutputStreams.Count > 1)
                {
                    foreach (IPlatformIndicatorOutputStream stream
                        in ind.PlatformIndicatorConfiguration.Indicator.OutputStreams)
                    {
                        result.Add(string.Format("{0}.{1}", name, stream.Name));
                    }
                }
                else
                {
                    result.Add(name);
                }
            }
            // An indicator with no platform configuration yields an empty array.
            return result.ToArray();
        }
        /// <summary>
        /// Returns name for bar stream propert translated into FXCodeBase
        /// </summary>
        /// <param name="type">Bar stream preferred type for which name will be returned</param>
        /// <returns>String representing bar stream function</returns>
        public static string GetBarStreamPropertyName(DatasourceValueTypes type)
        {
            switch (type)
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
                    // BarWeightedPrice maps to "weighted", not to the enum name.
                    return "weighted";
            }
            // Unlisted types return an empty string, so a caller building "stream." + name would
            // end up with a trailing dot.
            return "";
        }
        /// <summary>
        /// Returns list of functions defined by this data source
        /// </summary>
        /// <param name="barStreamName">Name of bar stream for which names will be returned</param>
        /// <returns>List of functions</returns>
        public static string[] GetFuncNamesForBarStream(string barStreamName)
        {
            // Fixed order: open, high, low, close, median, typical, weighted, volume; for "bars"
            // the first item is "bars.open".
            return new string[] {
                barStreamName + "." + GetBarStreamPropertyName(DatasourceValueTypes.BarOpenPrice), 
                barStreamName + "." + GetBarStreamPropertyName(DatasourceValueTypes.BarHighPrice), 
                barStreamName + "." + GetBarStreamPropertyName(DatasourceValueTypes.BarLowPrice),
                barStreamName + "." + GetBarStreamPropertyName(DatasourceValueTypes.BarClosePrice), 
                barStreamName + "." + GetBarStreamPropertyName(DatasourceValueTypes.BarMedianPrice),
                barStreamName + "." + GetBarStreamPropertyName(DatasourceValueTypes.BarTypicalPrice), 
                barStreamName + "." + GetBarStreamPropertyName(DatasourceValueTypes.BarWeightedPrice),
                barStreamName + "." + GetBarStreamPropertyName(DatasourceValueTypes.BarVolume)
                };
        }
        #endregion
    }
}
