using System;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using GenericDataCodeSnippet = Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets.GenericDataCodeSnippet;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal
{
    internal class SignalProjectGeneralDataBuilder : ABuilder
    {
        private GenericDataCodeSnippet mGenericDataSnippet = null;
        private InstanceNameCodeSnippet mInstanceNameSnippet = null;
        private AddCommentaryCodeSnippet mCommentarySnippet = null;

        public SignalProjectGeneralDataBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator) :
            base(document, notificator)
        {
            // The generic data snippet is the strategy-side class, aliased above, reused here with
            // "indicator" as its last constructor argument.
            mGenericDataSnippet = new GenericDataCodeSnippet(document, notificator, "indicator");
            mInstanceNameSnippet = new InstanceNameCodeSnippet(document, notificator);
            mCommentarySnippet = new AddCommentaryCodeSnippet(document, notificator);
        }

        public void AddGenericData(IStrategyProject project)
        {
            mNotificator.OnInfo(new GeneratorEventArgs(String.Format(Resources.INF_PROJECT_PROPS_CODEGEN)));

            // A missing description becomes an empty string so the emptiness checks below need
            // no null test.
            string sComment = (string)project.Properties.GetByID(ProjectProperties.Description).Value ?? String.Empty;

            mGenericDataSnippet.AddGenericData(project.Name, sComment);

            // The main comment falls back to the project name when no description is given, so
            // the header is never left without a first line.
            if (!String.IsNullOrEmpty(sComment))
            {
                mCommentarySnippet.AddCommentary(Placeholders.MainComment, sComment);
            }
            else
            {
                mCommentarySnippet.AddCommentary(Placeholders.MainComment, project.Name);
            }

            string sAuthor = (string)project.Properties.GetByID(ProjectProperties.Author).Value ?? String.Empty;
            string sCopyright = (string)project.Properties.GetByID(ProjectProperties.Copyright).Value ?? String.Empty;

            if (!String.IsNullOrEmpty(sAuthor))
            {
                mCommentarySnippet.AddCommentary(Placeholders.MainComment,
                    String.Format(Resources.STR_CODEGEN_MAIN_COMMENT_AUTHOR, sAuthor));
            }
            if (!String.IsNullOrEmpty(sCopyright))
            {
                mCommentarySnippet.AddCommentary(Placeholders.MainComment,
                    String.Format(Resources.STR_CODEGEN_MAIN_COMMENT_COPYRIGHT, sCopyright));
            }

            // The return after the first match means only one instance name is written. The null
            // call below runs only when no timeframe matches, including when the timeframe list is
            // empty.
            foreach (ITimeframeDefinition timeframe in project.Timeframes)
            {
                if (timeframe.PlatformTimeframeID.Equals(project.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID))
                {
                    mInstanceNameSnippet.AddInstanceName(timeframe.Name);
                    return;
                }
            }

            mInstanceNameSnippet.AddInstanceName(null);
        }
    }
}
