/*
 * Emits one generated-code statement that subscribes a data source and stores the result in a
 * named variable, appending it at the datasource-definition placeholder of the shared document.
 * The two overloads differ only in how the bid flag is written.
 */
using System;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets
{
    class AddDatasourceCodeSnippet : ACodeSnippet
    {
        public AddDatasourceCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator) :
            base(document, notificator)
        {
        }

        /// <summary>
        /// Fills in target variable, data source id, instrument, period and bid flag unquoted; the
        /// stream type goes in as a quoted string.
        /// </summary>
        private static string msDS = "{0} = ExtSubscribe({1}, {2}, {3}, {4}, \"{5}\");";

        public void AddDataSourceUpdateSubscription(string dsName, string dsId, string instrumentId, string periodId, bool isBid, DataSourceStreamTypes streamType)
        {
            // The bool becomes a literal, so true gives the text true, and the stream type's enum
            // name is lowercased.
            mDocument.AddCode(Placeholders.Prepare_DatasourceDefinition, string.Format(msDS, dsName, dsId, instrumentId, periodId, (isBid ? "true" : "false"), streamType.ToString().ToLower()));
        }

        public void AddDataSourceUpdateSubscription(string dsName, string dsId, string instrumentId, string periodId, string sIsBidVarName, DataSourceStreamTypes streamType)
        {
            // The variable name is inserted verbatim, so the generated code reads the bid flag
            // when it runs.
            mDocument.AddCode(Placeholders.Prepare_DatasourceDefinition, string.Format(msDS, dsName, dsId, instrumentId, periodId, sIsBidVarName, streamType.ToString().ToLower()));
        }
    }
}
