/*
 * Writes generated script text into the code document, mostly into the Update_ExpressionDefinition
 * placeholder. AddDSFilterBegin and AddDSFilterEnd each emit only one half of an "if id==... then
 * ... end" block, so a caller opens the filter, adds SetupExpressionVar calls, then closes it.
 * SetupExpressionVar wraps each assignment in a guard built from canCalculate checks.
 * AddLocalWithValue writes into a separate local-definition placeholder. Every writer catches
 * exceptions and passes the message to the notificator instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Strategy.CodeSnippets
{
    /// <summary>
    /// Represents the snippet of the strategy source code which adds code to the update function 
    /// of the generated signal to process strategy's datasources.
    /// </summary>
    class AddExpressionVarCodeSnippet : ACodeSnippet
    {
        private static string msLocalsWithValue = "local {0} = {1};";
        /// <summary>
        /// The second argument follows "--", so the formatted data source description becomes a
        /// trailing comment in the generated script.
        /// </summary>
        private static string msDSFilterBegin = "if id=={0} then --{1}";
        private static string msDSFilterEnd = "end";
        private static string msCheckDataBegin = "    --Check that all data of used datasources is available\r\n        if {0} then";
        private static string msCheckDataEnd = "    end";
        private static string msSetupExpression = "        {0} = {1};";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddExpressionVarCodeSnippet"/> class.
        /// </summary>
        /// <param name="document">
        /// The <see cref="ICodeDocument"/> reference which represents the source code of the 
        /// generated signal.
        /// </param>
        /// <param name="notificator">
        /// The <see cref="ICodeBuildErrorNotificator"/> object reference which notifies GUI shell 
        /// about progress and errors of the signal generation process.
        /// </param>
        public AddExpressionVarCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator)
        {
        }

        /// <summary>
        /// Emits only the opening line; without a later AddDSFilterEnd the generated block has no
        /// closing "end".
        /// </summary>
        public void AddDSFilterBegin(string sourceId, string sourceName,string timeframeValue)
        {
            try
            {
                string dataSource = string.Format(Resources.STR_COMMENT_DS_FILTER, sourceName, timeframeValue);
                mDocument.AddCode(Placeholders.Update_ExpressionDefinition, string.Format(msDSFilterBegin, sourceId, dataSource));
            }
            catch (Exception exc)
            {
                // Failures are reported rather than rethrown, so generation goes on even though
                // this line may be missing from the placeholder.
                mNotificator.OnError(new GeneratorEventArgs(exc.Message));
            }
        }

        public void AddDSFilterEnd()
        {
            try
            {
                mDocument.AddCode(Placeholders.Update_ExpressionDefinition, msDSFilterEnd);
            }
            catch (Exception exc)
            {
                mNotificator.OnError(new GeneratorEventArgs(exc.Message));
            }
        }

        /// <summary>
        /// Joins one canCalculate check per distinct stream and period pair with " and ". For
        /// usages (A,p), (B,p), (A,p) the guard is "canCalculate( A , p)  and canCalculate( B , p)
        /// ", because the repeated pair is skipped through usedChecks.
        /// </summary>
        public void SetupExpressionVar(string expressionName, string sVarName, string sExpression, StreamUsage[] streamsUsage)
        {
            try
            {
                StringBuilder checkSb = new StringBuilder();
                List<string> usedChecks = new List<string>();
                foreach (StreamUsage usage in streamsUsage)
                {
                    string check = string.Format("canCalculate( {0} , {1}) ", usage.StreamName, usage.PeriodExpr);
                    if (!usedChecks.Contains(check))
                    {
                        if (checkSb.Length > 0)
                            checkSb.Append(" and ");
                        checkSb.Append(check);
                        usedChecks.Add(check);
                    }
                }

                // An empty streamsUsage array means the assignment is emitted with no guard around
                // it.
                bool hasCheck = checkSb.Length > 0;
                if (hasCheck)
                    mDocument.AddCode(Placeholders.Update_ExpressionDefinition, string.Format(msCheckDataBegin, checkSb.ToString()));

                mDocument.AddCode(Placeholders.Update_ExpressionDefinition, string.Format(msSetupExpression, sVarName, sExpression));

                // The closing "end" is written only when the guard was opened, which keeps the
                // generated blocks balanced.
                if (hasCheck)
                    mDocument.AddCode(Placeholders.Update_ExpressionDefinition, msCheckDataEnd);
            }
            catch (Exception exc)
            {
                mNotificator.OnError(new GeneratorEventArgs(exc.Message));
            }
        }

        /// <summary>
        /// For an indicator variable X this returns "X.DATA".
        /// </summary>
        public string CreateStreamAccessCodeFromIndicatorName(string indicatorName)
        {
            return string.Format("{0}.DATA", indicatorName);
        }

        /// <summary>
        /// The value is turned into script text by GetValueRepresentation before it is placed into
        /// the "local name = value;" template.
        /// </summary>
        public void AddLocalWithValue(string sVarName, object value)
        {
            try
            {
                mDocument.AddCode(Placeholders.Local_VariableDefinition,
                    string.Format(msLocalsWithValue, sVarName, GetValueRepresentation(value)));
            }
            catch (Exception exc)
            {
                mNotificator.OnError(new GeneratorEventArgs(exc.Message));
            }
        }

    }
}
