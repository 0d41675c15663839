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
    class AddActivationPointCodeSnippet : ACodeSnippet
    {        
        /// <summary>
        /// Subject and message go inside double-quoted literals of the generated script, escaped by
        /// GetEmailActionCode.
        /// </summary>
        private static string msSendEmail = "            if mSendEmail then terminal:alertEmail(mEmail, \"{0}\", \"{1}\"); end";
        /// <summary>
        /// The alert time is the later of the last bid date and the last ask date; {1}[period]
        /// reads the datasource variable at the period being processed.
        /// </summary>
        private static string msShowAlert = "            if mShowAlert then terminal:alertMessage({0}, {1}[period], \"{2}\", math.max(instance.bid:date(instance.bid:size() - 1), instance.ask:date(instance.ask:size() - 1))); end";
        private static string msPlaySound = "            if mPlaySound then terminal:alertSound( {0}, mReccurentSound); end";

        /// <summary>
        /// Opens an if-block on the datasource id, so every call must be matched by AddDSFilterEnd,
        /// which writes the closing "end".
        /// </summary>
        private static string msDSFilterBegin = "if id=={0} then --{1}";
        private static string msDSFilterEnd = "end";
        private static string msCheckDataBegin = "    --Check that all data of used datasources is available\r\n        if {0} then";
        private static string msCheckDataEnd = "    end";
        /// <summary>
        /// {0} is the condition expression and {1} is the point name, which only appears in the
        /// generated comment.
        /// </summary>
        private static string msConditionBegin = "        --'{1}' activation point logic \r\n            if {0} then";
        private static string msActivationPointActions = "{0}";
        private static string msConditionEnd = "        end";
        /// <summary>
        /// Only the side is quoted; amount, instrument, stop and limit are inserted as they are, so
        /// each can be a literal or a variable name.
        /// </summary>
        private static string msCreateOrder = "        if mAllowTrade then createTrueMarketOrder(\"{0}\", {1}, {2}, {3}, {4},{5}); end";
        private static string msAddStopCommand = "core.host:execute(\"addCommand\", {0}, \"Stop\", \"\");";
        /// <summary>
        /// The cookie must equal the one passed to addCommand, or the Stop command never reaches
        /// this branch.
        /// </summary>
        private static string msHandleAddStopCommand = "    if cookie == {0} then\r\n        core.host:execute(\"stop\");\r\n    end";
        /// <summary>
        /// The trailing CRLF and indent let an order line be concatenated directly after this one.
        /// </summary>
        private static string msClosePosition = "        if mAllowTrade then close(\"{0}\", core.host:findTable(\"offers\"):find(\"Instrument\", {1}).OfferID); end\r\n    ";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AddActivationPointCodeSnippet"/> class.
        /// </summary>
        /// <param name="document">
        /// The <see cref="ICodeDocument"/> reference which represents the source code of the 
        /// generated signal.
        /// </param>
        /// <param name="notificator">
        /// The <see cref="ICodeBuildErrorNotificator"/> object reference which notifies GUI shell 
        /// about progress and errors of the signal generation process.
        /// </param>
        public AddActivationPointCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator)
        {
        }

        /// <summary>
        /// Exceptions are reported to the notificator instead of thrown, so generation continues
        /// after a failure.
        /// </summary>
        public void AddDSFilterBegin(string sourceId, string sourceName, string timeframeValue)
        {
            try
            {
                string dataSource = string.Format(Resources.STR_COMMENT_DS_FILTER, sourceName, timeframeValue);
                mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, string.Format(msDSFilterBegin, sourceId, dataSource));
            }
            catch (Exception exc)
            {
                mNotificator.OnError(new GeneratorEventArgs(exc.Message));
            }
        }

        public void AddDSFilterEnd()
        {
            try
            {
                mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, msDSFilterEnd);
            }
            catch (Exception exc)
            {
                mNotificator.OnError(new GeneratorEventArgs(exc.Message));
            }
        }

        /// <summary>
        /// The same cookie is written into both placeholders to tie the Stop command to its
        /// handler. Unlike the other methods here, exceptions propagate to the caller.
        /// </summary>
        public void AddStopCommand(int iCookie)
        {             
            mDocument.AddCode(Placeholders.Prepare_AddCommand, string.Format( msAddStopCommand , iCookie.ToString() ));
            mDocument.AddCode(Placeholders.HandleCommand , string.Format(msHandleAddStopCommand, iCookie.ToString()));
        }

        /// <summary>
        /// This method should insert the code fragents of the activation point into the 
        /// Placeholders.Update_ActivationPointProcessing  placeholder of the code document.
        /// The code fragments of actions should be given in form of the array of strings. 
        /// Each element of the array represents code fragment of one action in the point.
        /// </summary>
        /// <param name="activationPointName">Name of the activation point.</param>
        /// <param name="condition">The condition as an expression.</param>
        /// <param name="actions">An array of strings. Each element should contain code fragment of one action</param>
        /// <param name="streamsUsage">Description of the usage of workspace streams methods in this activation point.</param>
        public void AddActivationPoint(string activationPointName, string condition, string[] actions, StreamUsage[] streamsUsage)
        {
            try
            {
                StringBuilder actionsSb = new StringBuilder();
                // Each action gets four more spaces of indent and a CRLF, e.g. "x()" becomes "
                // x()\r\n".
                foreach (string actionSnippet in actions)
                {
                    actionsSb.AppendFormat("    {0}\r\n", actionSnippet);
                }

                StringBuilder checkSb = new StringBuilder();
                List<string> usedChecks = new List<string>();
                // Builds one "and" chain of canCalculate calls, deduplicated by exact text; e.g.
                // usages (src, p), (src, p), (ma1.DATA, p) yield two checks, not three.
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

                // With no stream usage the condition is emitted unguarded.
                bool hasCheck = checkSb.Length > 0;
                if (hasCheck)
                    mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, string.Format(msCheckDataBegin, checkSb.ToString()));

                // Emission order is check open, condition open, actions, condition close, check
                // close; changing it unbalances the generated blocks.
                mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, string.Format(msConditionBegin, condition, activationPointName));
                mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, string.Format(msActivationPointActions, actionsSb.ToString()));
                mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, msConditionEnd);

                // The closing "end" is written only when the opening check was, keeping the blocks
                // balanced.
                if (hasCheck)
                    mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, msCheckDataEnd);
            }
            catch (Exception exc)
            {
                mNotificator.OnError(new GeneratorEventArgs(exc.Message));
            }

        }

        public string GetCreateOrderActionCode( bool isBuy ,  string AmountOrVariableName, string instrumentName , string stopOrVariableName, bool isTrailing , string limitOrVariableName , bool needClose)
        {
            string closeStr = "";
            if(needClose){
                // The opposite side is closed before the new order opens, e.g. a buy emits a close
                // of "S" followed by a "B" order.
                closeStr = GetCloseOrderActionCode(!isBuy, instrumentName);
            }
            return closeStr + string.Format(msCreateOrder , isBuy ? "B" : "S" , AmountOrVariableName , instrumentName , stopOrVariableName, isTrailing ? "true" : "false" , limitOrVariableName);
        }

        public string GetCloseOrderActionCode( bool isBuy , string instrumentName){
            return string.Format(msClosePosition, isBuy ? "B" : "S" , instrumentName);
        }

        public string GetEmailActionCode(string subject, string message)
        {
            // The message is prefixed with a backslash and n, which the script literal reads as a
            // newline, so the body starts on its own line.
            return string.Format(msSendEmail, EscapeString(subject), string.Format("\\n{0}", EscapeString(message)));
        }

        public string GetAlertCode(string instrumentVarName, string dsVarName, string message)
        {
            return string.Format(msShowAlert, instrumentVarName, dsVarName, EscapeString(message));
        }

        public string GetSoundCode(string soundVarName)
        {
            return string.Format(msPlaySound, soundVarName);
        }

        public string CreateStreamAccessCodeFromIndicatorName(string indicatorName)
        {
            // e.g. "ma1" gives "ma1.DATA", the output stream of the indicator held in that
            // variable.
            return string.Format("{0}.DATA", indicatorName);
        }
    }
}
