using System;
using System.Text;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets
{
    /// <summary>
    /// Helper that generates source code of indicator definition
    /// </summary>
    internal class AddIndicatorDefinitionCodeSnippet : ACodeSnippet
    {
        private static string msParam = "instance.parameters.{0}";
        /// <summary>
        /// For example, source "src" and value text "X" give getTickStreamOfPriceType(src,"X").
        /// </summary>
        private static string msDataSourceToTick = "getTickStreamOfPriceType({0},\"{1}\")";
        /// <summary>
        /// Plain field access on a bar source, for example src.X.
        /// </summary>
        private static string msBarDataSourceToTick = "{0}.{1}";
        /// <summary>
        /// {2} is used twice: once as the source the indicator is created on, and once as the key
        /// whose update period is copied to the indicator's DATA stream.
        /// </summary>
        private static string msIndicatorDef = "{0} = core.indicators:create(\"{1}\", {2}{3});\n    _gUpdatePeriods[{0}.DATA]=_gUpdatePeriods[{2}];";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">document</param>
        /// <param name="notificator">notificator</param>
        public AddIndicatorDefinitionCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator)
        {
        }

        /// <summary>
        /// Adds indicator definition
        /// </summary>
        /// <param name="indicatorName">name of indicator instance</param>
        /// <param name="indicatorPlatfromId">platform id for indicator - can be buildin or can be user defined</param>
        /// <param name="datasourceName">nam of ds instance</param>
        /// <param name="parameters">range of literal values</param>
        public void AddIndicator(string indicatorName, string indicatorPlatfromId, string datasourceName, params string[] parameters)
        {
            try
            {
                StringBuilder sbParam = new StringBuilder();
                // Each parameter gets a leading ", " so that it follows the datasource argument,
                // and no parameters add nothing. For example, "14" and "instance.parameters.P"
                // give create("id", src, 14, instance.parameters.P).
                foreach (string p in parameters)
                {
                    sbParam.Append(", ");
                    sbParam.Append(p);
                }
                mDocument.AddCode(Placeholders.Prepare_IndicatorDefinition, 
                    string.Format(msIndicatorDef, indicatorName, indicatorPlatfromId, datasourceName, sbParam.ToString()));
            }
            catch (Exception ex)
            {
                mNotificator.OnError(new GeneratorEventArgs(ex.Message));
            }
        }

        /// <summary>
        /// Gets access to strategy parameter (inside of update method)
        /// </summary>
        /// <param name="prmName">name of param</param>
        /// <returns>parameter value</returns>
        public string GetStrategyParamReference(string prmName)
        {
            // Only text is built here. The name is resolved when the Lua script runs.
            return string.Format(msParam, prmName);
        }

        /// <summary>
        /// Gets expression which can be used inside of update method for getting access to some undefined datasource
        /// </summary>
        /// <param name="dsName">name of datasource</param>
        /// <param name="dsType">type</param>
        /// <returns>expression</returns>
        public string GetTickValueOfUndeterminatedDataSourceCode(string dsName, DatasourceValueTypes dsType)
        {
            // When the type has no value text, the datasource name is returned unchanged and used
            // as the stream itself.
            string sDsType = CodePartFactory.GetDataSourceValue(dsType);
            if (string.IsNullOrEmpty(sDsType))
            {
                return dsName;
            }
            return string.Format(msDataSourceToTick, dsName, sDsType);
        }

        /// <summary>
        /// Gets expression which can be used inside of update method for getting access to bar datasource
        /// </summary>
        /// <param name="dsName">name of datasource</param>
        /// <param name="dsType">type</param>
        /// <returns>expression</returns>
        public string GetTickValueOfBarDataSourceCode(string dsName, DatasourceValueTypes dsType)
        {
            // Same fallback as for undetermined sources: with no value text, the bare datasource
            // name is returned.
            string sDsType = CodePartFactory.GetDataSourceValue(dsType);
            if (string.IsNullOrEmpty(sDsType))
            {
                return dsName;
            }
            return string.Format(msBarDataSourceToTick, dsName, sDsType);
        }
    }
}
