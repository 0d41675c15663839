/*
 * Defines a strategy code snippet that only passes the document and notificator to ACodeSnippet
 * and adds nothing of its own.
 */
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets
{
    internal class AddLocalFunctionCodeSnippet : ACodeSnippet
    {
        public AddLocalFunctionCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            :base(document, notificator)
        {
        }
    }
}
