using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy
{
    class StrategyProjectGeneralDataBuilder : ABuilder
    {
        private GenericDataCodeSnippet mGenericDataSnippet;
        private InstanceNameCodeSnippet mInstanceNameSnippet;
        private AddCommentaryCodeSnippet mCommentarySnippet;

        public StrategyProjectGeneralDataBuilder(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator)
        {
            mGenericDataSnippet = new GenericDataCodeSnippet(document, notificator);
            mInstanceNameSnippet = new InstanceNameCodeSnippet(document, notificator);
            mCommentarySnippet = new AddCommentaryCodeSnippet(document, notificator);
        }

        public void AddGenericData(IStrategyProject project)
        {
            mNotificator.OnInfo(new GeneratorEventArgs(string.Format(Properties.Resources.INF_PROJECT_PROPS_CODEGEN)));

            // A null description becomes empty text; a non-string value here would fail the cast.
            string sProjDescription = (string)project.Properties.GetByID(ProjectProperties.Description).Value ?? string.Empty;
            mGenericDataSnippet.AddGenericData(
                project.Name,
                sProjDescription
                );

            // The main comment always gets a first line: the description, or the project name when
            // the description is empty.
            if (!string.IsNullOrEmpty(sProjDescription))
            {
                mCommentarySnippet.AddCommentary(
                    Placeholders.MainComment,
                    sProjDescription
                );
            }
            else
            {
                mCommentarySnippet.AddCommentary(
                    Placeholders.MainComment,
                    project.Name
                );
            }

            string sAuthor = (string)project.Properties.GetByID(ProjectProperties.Author).Value ?? string.Empty;
            string sCopyrights = (string)project.Properties.GetByID(ProjectProperties.Copyright).Value ?? string.Empty;

            if (!string.IsNullOrEmpty(sAuthor))
            {
                mCommentarySnippet.AddCommentary(
                    Placeholders.MainComment,
                    string.Format(
                        Properties.Resources.STR_CODEGEN_MAIN_COMMENT_AUTHOR,
                        sAuthor
                )
                );
            }

            if (!string.IsNullOrEmpty(sCopyrights))
            {
                mCommentarySnippet.AddCommentary(
                    Placeholders.MainComment,
                    string.Format(
                        Properties.Resources.STR_CODEGEN_MAIN_COMMENT_COPYRIGHT,
                        sCopyrights
                )
                );
            }

            // Uses the first timeframe whose platform ID equals the user-selected marker and
            // returns at once, so the instance name is written exactly once; if none matches, null
            // is passed at the end. Example: a user-selected timeframe named TF gives
            // AddInstanceName("TF").
            foreach (ITimeframeDefinition tfdef in project.Timeframes)
            {
                if (tfdef.PlatformTimeframeID.Equals(project.Timeframes.SELECTED_BY_USER_TIMEFRAME_ID))
                {
                    mInstanceNameSnippet.AddInstanceName(tfdef.Name);
                    return;
                }
            }
            mInstanceNameSnippet.AddInstanceName(null);
        }
    }
}
