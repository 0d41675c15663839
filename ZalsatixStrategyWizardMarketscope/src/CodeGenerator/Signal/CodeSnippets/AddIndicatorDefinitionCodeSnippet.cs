using System;
using System.Linq;
using System.Text;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    /// <summary>
    /// Represents the snippet of the signal's source code which adds the indicator's
    /// creation logic into the source code.
    /// </summary>
    internal class AddIndicatorDefinitionCodeSnippet : ACodeSnippet
    {
        /// <summary>
        /// e.g. "Period" gives "instance.parameters.Period".
        /// </summary>
        private static string msParam = "instance.parameters.{0}";
        private static string msDataSourceToTick = "getTickStreamOfPriceType({0},\"{1}\")";
        private static string msBarDataSourceToTick = "{0}.{1}";

        /// <summary>
        /// Template of the source code for indicator creation.
        /// </summary>
        private static string msIndicatorDef = 
            "{0} = core.indicators:create(\"{1}\", {2}{3});\n    _gUpdatePeriods[{0}.DATA]=_gUpdatePeriods[{2}];";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AddIndicatorDefinitionCodeSnippet"/> class.
        /// </summary>
        /// <param name="document">
        /// The <see cref="ICodeDocument"/> reference which represents the source code of the 
        /// generated signal.
        /// </param>
        /// <param name="notificator">
        /// The <see cref="ICodeBuildErrorNotificator"/> object reference which notifies GUI shell 
        /// about progress and errors of the signal generation process.
        /// </param>
        public AddIndicatorDefinitionCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator)
        {
        }

        /// <summary>
        /// Adds the indicator creation to the code of the signal.
        /// </summary>
        /// <param name="indicatorName">
        /// The name of the indicator object variable which refers the indicator instance.
        /// </param>
        /// <param name="indicatorPlatfromId">
        /// The platform identifier of the indicator in the form usually accepted by the creation 
        /// method (For example, for Marketscope the identifier of the <b>Moving Average</b> indicator 
        /// should be &quot;SMA&quot;, not the &quot;Moving Average&quot; or "SimpleMovingAverage").
        /// </param>
        /// <param name="datasourceName">The variable name of the datasource in the code</param>
        /// <param name="parameters">
        /// The array of the parameters of the indicator. Usually the dta source and the parameters 
        /// of the indicator calculation.
        /// </param>
        public void AddIndicator(string indicatorName, string indicatorPlatfromId, string datasourceName, params string[] parameters)
        {
            try
            {
                // Each parameter is prefixed with ", " so it follows the datasource argument; with
                // no parameters only the datasource is passed.
                StringBuilder sb = new StringBuilder();
                foreach (string param in parameters)
                {
                    sb.Append(", ");
                    sb.Append(param);
                }

                // e.g. "ma1", "SMA", "src", "14" gives: ma1 = core.indicators:create("SMA", src,
                // 14); then _gUpdatePeriods[ma1.DATA]=_gUpdatePeriods[src]; so the output stream
                // inherits its source's entry. datasourceName must therefore also be valid as a
                // table key.
                mDocument.AddCode(Placeholders.Prepare_IndicatorDefinition, string.Format(msIndicatorDef, indicatorName, indicatorPlatfromId, datasourceName, sb.ToString()));
            }
            catch (Exception exc)
            {
                mNotificator.OnError(new GeneratorEventArgs(exc.Message));
            }
        }

        public string GetStrategyParamReference(string prmName)
        {
            return string.Format(msParam,  prmName);
        }

        public string GetTickValueOfUndeterminatedDataSourceCode(string dsName, DatasourceValueTypes dsType)
        {
            string sValueType = CodePartFactory.GetDataSourceValue(dsType);            

            // With no mapped value type the datasource name is used unchanged.
            if (string.IsNullOrEmpty(sValueType))
                return dsName;

            // Otherwise the datasource is wrapped so that a tick stream of the given price type is
            // taken from it.
            return string.Format(msDataSourceToTick, dsName, sValueType);
        }

        public string GetTickValueOfBarDataSourceCode(string dsName, DatasourceValueTypes dsType)
        {
            string sValueType = CodePartFactory.GetDataSourceValue(dsType);

            if (string.IsNullOrEmpty(sValueType))
                return dsName;

            // A bar datasource exposes the price type as a member, e.g. "src" gives "src.<value
            // type>".
            return string.Format(msBarDataSourceToTick, dsName, sValueType);
        }
    }
}
