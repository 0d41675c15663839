using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy;

using Zalsatix.StrategyWizard.Interfaces.Generator.CodeDocument;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.EasyLanguage;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    /// <summary>
    /// Add local functions
    /// </summary>
    internal class AddLocalFunctionCodeSnippet : ACodeSnippet
    {
        /// <summary>
        /// Declares no members of its own; it only passes the document and notificator to
        /// ACodeSnippet.
        /// </summary>
        public AddLocalFunctionCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator) { }

    }
}
