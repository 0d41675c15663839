/*
 * Adds a comment to a chosen placeholder section of the generated script, putting "-- " before the
 * first line and "--" before each later line so multi-line text stays commented.
 */
namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets
{
    class AddCommentaryCodeSnippet: ACodeSnippet
    {
        public AddCommentaryCodeSnippet (ICodeDocument document, ICodeBuildErrorNotificator notificator) : base (document, notificator)
        {

        }



        public void AddCommentary (Placeholders forSection, string sComment)
        {
            mDocument.AddCode(forSection, string.Format(msComment, sComment.Replace("\n", "\n--")));
        }

        private static string msComment = "-- {0}";


    }
}
