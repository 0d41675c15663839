/*
 * Appends an update call for a named indicator at the indicator-update placeholder, reporting any
 * exception through the notificator rather than throwing it.
 */
using System;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets
{
    /// <summary>
    /// Add indicator update
    /// </summary>
    internal class AddIndicatorUpdateCodeSnippet : ACodeSnippet
    {
        public AddIndicatorUpdateCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator) { }

        public void Add(string indicatorName)
        {
            try
            {
                // The indicator name is inserted unchanged as the receiver, so Add("ma1") writes
                // "ma1:update(core.UpdateLast);" and the name must match the indicator object in
                // the generated script.
                mDocument.AddCode(Placeholders.Update_IndicatorUpdate, string.Format(msUpdate, indicatorName));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        private static string msUpdate = "{0}:update(core.UpdateLast);";
    }
}
