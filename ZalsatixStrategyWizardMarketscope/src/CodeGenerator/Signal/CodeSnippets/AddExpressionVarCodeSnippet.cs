using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using System.Text;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    /// <summary>
    /// Helper for signal generator, which generates variable for logic expression
    /// </summary>
    internal class AddExpressionVarCodeSnippet : ACodeSnippet
    {
        /// <summary>
        /// Unlike the template of the same name in AddLocalsDefinitionCodeSnippet, this one has no
        /// trailing line break.
        /// </summary>
        private static string msLocalsWithValue = "local {0} = {1};";
        /// <summary>
        /// The {1} text follows a Lua "--" line comment, so it must stay on one line. A line break
        /// in it would turn the rest into code.
        /// </summary>
        private static string msDSFilterBegin = "if id=={0} then --{1}";
        private static string msDSFilterEnd = "end";
        /// <summary>
        /// The template carries its own indentation and comment line. Its "if" is closed by
        /// msCheckDataEnd.
        /// </summary>
        private static string msCheckDataBegin = "    --Check that all data of used datasources is available\r\n        if {0} then";
        private static string msCheckDataEnd = "    end";
        private static string msSetupExpression = "        {0} = {1};";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="document">document</param>
        /// <param name="notificator">notificator</param>
        public AddExpressionVarCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator):
            base(document, notificator)
        {
        }

        /// <summary>
        /// Generate code block which begin DS filter
        /// </summary>
        /// <param name="sourceId"></param>
        /// <param name="sourceName"></param>
        /// <param name="timeframeValue"></param>
        public void AddDSFilterBegin(string sourceId, string sourceName, string timeframeValue)
        {
            try
            {
                // This opens a Lua "if" block that only AddDSFilterEnd closes. Expression setup
                // for this source is meant to go between the two calls.
                string sComment = string.Format(Resources.STR_COMMENT_DS_FILTER, sourceName, timeframeValue);
                mDocument.AddCode(Placeholders.Update_ExpressionDefinition, string.Format(msDSFilterBegin, sourceId, sComment));
            }
            catch (Exception ex)
            {
                // Failures are reported through the notificator instead of thrown, so generation
                // continues.
                mNotificator.OnError(new GeneratorEventArgs(ex.Message));
            }
        }

        
        /// <summary>
        /// Generate code block which end DS filter
        /// </summary>
        public void AddDSFilterEnd()
        {
            try
            {
                mDocument.AddCode(Placeholders.Update_ExpressionDefinition, msDSFilterEnd);
            }
            catch (Exception ex)
            {
                mNotificator.OnError(new GeneratorEventArgs(ex.Message));
            }
        }

      
        /// <summary>
        /// Setups code for variable expression
        /// </summary>
        /// <param name="expressionName">name of logic expression</param>
        /// <param name="sVarName">variable name</param>
        /// <param name="sExpression">expression</param>
        /// <param name="streamsUsage">range of stream (id and required period) which are used for calculation</param>
        public void SetupExpressionVar(string expressionName, string sVarName, string sExpression, StreamUsage[] streamsUsage)
        {
            try
            {
                StringBuilder streamUsageCheckCode = new StringBuilder();
                List<string> registered = new List<string>();
                string check;
                // A null array throws here and is reported below. An empty array yields no check.
                foreach (StreamUsage usage in streamsUsage)
                {
                    // For example, usages (S,10), (S,10) and (T,5) give "canCalculate( S , 10)
                    // and canCalculate( T , 5) ".
                    check = string.Format("canCalculate( {0} , {1}) ", usage.StreamName, usage.PeriodExpr);
                    // Duplicates are found by the formatted text. The same stream with a
                    // differently written period expression is checked twice.
                    if (!registered.Contains(check))
                    {
                        if (streamUsageCheckCode.Length > 0)
                        {
                            streamUsageCheckCode.Append(" and ");
                        }
                        streamUsageCheckCode.Append(check);
                        registered.Add(check);
                    }
                }
                // With no stream usage, the assignment is written without a guard.
                bool needCheck = streamUsageCheckCode.Length > 0;
                if (needCheck)
                {
                    mDocument.AddCode(Placeholders.Update_ExpressionDefinition, string.Format(msCheckDataBegin, streamUsageCheckCode.ToString()));
                }
                // The three calls share one placeholder, so their order puts the assignment inside
                // the data check.
                mDocument.AddCode(Placeholders.Update_ExpressionDefinition, string.Format(msSetupExpression, sVarName, sExpression));
                if (needCheck)
                {
                    mDocument.AddCode(Placeholders.Update_ExpressionDefinition, msCheckDataEnd);
                }
            }
            catch (Exception ex)
            {
                mNotificator.OnError(new GeneratorEventArgs(ex.Message));
            }
        }

        /// <summary>
        /// Generate code which add access to stream
        /// </summary>
        /// <param name="indicatorName">pointer to stream - indicator name</param>
        /// <returns></returns>
        public string CreateStreamAccessCodeFromIndicatorName(string indicatorName)
        {
            // This yields the same "<name>.DATA" key under which AddIndicator registers the
            // indicator's update period.
            return string.Format("{0}.DATA", indicatorName);
        }

        /// <summary>
        /// Creates local variable with value
        /// </summary>
        /// <param name="sVarName">name of variable</param>
        /// <param name="value">default value</param>
        public void AddLocalWithValue(string sVarName, object value)
        {
            try
            {
                mDocument.AddCode(Placeholders.Local_VariableDefinition, string.Format(msLocalsWithValue, sVarName, GetValueRepresentation(value)));
            }
            catch (Exception ex)
            {
                mNotificator.OnError(new GeneratorEventArgs(ex.Message));
            }
        }

    }
}
