/*
 * Writes caller text as a comment into a chosen section of the generated code, so every line of
 * that text begins with "--".
 */
using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    class AddCommentaryCodeSnippet : ACodeSnippet
    {
        static string msComment = "-- {0}";

        public AddCommentaryCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator) : base(document, notificator)
        { }

        public void AddCommentary(Placeholders forSection, string sComment)
        {
            // "a\nb" becomes "-- a\n--b"; only the first line gets a space after the dashes.
            mDocument.AddCode(forSection, String.Format(msComment, sComment.Replace("\n", "\n--")));
        }
    }
}
