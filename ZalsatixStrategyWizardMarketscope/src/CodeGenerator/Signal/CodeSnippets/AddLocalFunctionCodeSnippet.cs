/*
 * Declares a code snippet whose constructor only passes the document and error notificator to
 * ACodeSnippet, adding no members of its own.
 */
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy;

using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    /// <summary>
    /// Add local functions
    /// </summary>
    internal class AddLocalFunctionCodeSnippet : ACodeSnippet
    {
        public AddLocalFunctionCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator) { }

    }
}
