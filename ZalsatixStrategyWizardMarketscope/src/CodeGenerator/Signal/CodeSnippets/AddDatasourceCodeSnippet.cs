/*
 * Adds one ExtSubscribe statement to the datasource-definition section, assigning its result to
 * the named variable. The two overloads differ only in the bid argument: one writes a Boolean as a
 * literal true or false, the other inserts a variable name so the choice happens at run time.
 */
using System;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    class AddDatasourceCodeSnippet : ACodeSnippet
    {
        /// <summary>
        /// Slots 0–4 are inserted as raw text, so callers pass ready-made expressions; only the
        /// stream type in slot 5 is quoted.
        /// </summary>
        static string msDS = "{0} = ExtSubscribe({1}, {2}, {3}, {4}, \"{5}\");";

        public AddDatasourceCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator) : base(document, notificator)
        { }

        public void AddDataSourceUpdateSubscription(string dsName, string dsId, string instrumentId, string periodId, Boolean isBid, DataSourceStreamTypes streamType)
        {
            mDocument.AddCode(Placeholders.Prepare_DatasourceDefinition, String.Format(msDS, dsName, dsId, instrumentId, periodId, isBid ? "true" : "false", streamType.ToString().ToLower()));
        }

        public void AddDataSourceUpdateSubscription(string dsName, string dsId, string instrumentId, string periodId, string sIsBidVarName, DataSourceStreamTypes streamType)
        {
            mDocument.AddCode(Placeholders.Prepare_DatasourceDefinition, String.Format(msDS, dsName, dsId, instrumentId, periodId, sIsBidVarName, streamType.ToString().ToLower()));
        }
    }
}
