/*
 * Generates the Lua that runs a signal's activation points. AddDSFilterBegin, AddActivationPoint
 * and AddDSFilterEnd write into the Update_ActivationPointProcessing placeholder. The pieces nest
 * as: source filter, then data check, then condition, then actions. The Get methods only return
 * Lua text and do not write it. AddStopCommand writes to two other placeholders and uses
 * mCommandAdded so it runs once per instance. AddDSFilterBegin, AddDSFilterEnd and
 * AddActivationPoint pass failures to the notificator instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    internal class AddActivationPointCodeSnippet : ACodeSnippet
    {
        /// <summary>
        /// The message is placed inside a Lua string literal, escaped by GetAlertCode. The date
        /// comes from the last bar of mSource.
        /// </summary>
        private static string msShowAlert = "            core.host:trace(\"Alert: \"..{0}..\", \"..tostring({1}[period])..\", \"..\"{2}\"..\", \".. date2str(mSource:date(mSource:size() - 1)));";
        /// <summary>
        /// The argument is inserted as the bare Lua literal true or false, so showSignal receives a
        /// boolean rather than a string.
        /// </summary>
        private static string msShowSignal = "        showSignal({0});";
        /// <summary>
        /// {0} is compared with id as raw Lua, and {1} ends up inside a Lua line comment, so a line
        /// break in the block name would push text out of the comment and into code.
        /// </summary>
        private static string msDSFilterBegin = "if id=={0} then --{1}";
        private static string msDSFilterEnd = "end";
        /// <summary>
        /// {0} is a chain of canCalculate calls built by AddActivationPoint, joined with and.
        /// </summary>
        private static string msCheckDataBegin = "    --Check that all data of used datasources is available\r\n        if {0} then";
        private static string msCheckDataEnd = "    end";
        /// <summary>
        /// The condition in {0} is inserted as a raw Lua expression, while the activation point
        /// name in {1} goes into a comment.
        /// </summary>
        private static string msConditionBegin = "        --'{1}' activation point logic \r\n            if {0} then";
        private static string msActivationPointActions = "{0}";
        private static string msConditionEnd = "        end";
        private static string msAddStopCommand = "core.host:execute(\"addCommand\", {0}, \"Stop\", \"\");";
        /// <summary>
        /// The handler stops the strategy only when the incoming cookie equals the number that was
        /// registered with addCommand.
        /// </summary>
        private static string msHandleAddStopCommand = "    if cookie == {0} then\r\n        core.host:execute(\"stop\");\r\n    end";

        /// <summary>
        /// The flag is set by the first AddStopCommand call, so later calls add nothing even when
        /// they pass a different cookie, and the first cookie stays in effect.
        /// </summary>
        private bool mCommandAdded;

        public AddActivationPointCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            :base(document, notificator)
        {
            
        }

        /// <summary>
        /// This opens a Lua if block that nothing closes until AddDSFilterEnd is called, so every
        /// call must be paired with one to AddDSFilterEnd.
        /// </summary>
        public void AddDSFilterBegin(string sourceId, string sourceName, string timeframeValue)
        {
            try
            {
                string blockName = String.Format(Resources.STR_COMMENT_DS_FILTER, sourceName, timeframeValue);
                mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, String.Format(msDSFilterBegin, sourceId, blockName));
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public void AddDSFilterEnd()
        {
            try
            {
                mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, msDSFilterEnd);
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        /// <summary>
        /// Unlike the other emitters, this method has no try block, so an exception from AddCode
        /// reaches the caller.
        /// </summary>
        public void AddStopCommand(int iCookie)
        {
            if (!mCommandAdded)
            {
                mDocument.AddCode(Placeholders.Prepare_AddCommand, String.Format(msAddStopCommand, iCookie.ToString()));
                mDocument.AddCode(Placeholders.HandleCommand, String.Format(msHandleAddStopCommand, iCookie.ToString()));
                mCommandAdded = true;
            }
        }

        /// <summary>
        /// Writes four pieces in order: an optional data check, the condition, the indented
        /// actions, and the closing ends. The two ends are written in reverse order, so the
        /// condition block sits inside the data check.
        /// </summary>
        public void AddActivationPoint(string activationPointName, string condition, string[] actions, StreamUsage[] streamsUsage)
        {
            try
            {
                StringBuilder actionsToUse = new StringBuilder();
                foreach (string action in actions)
                {
                    // Each action gets four spaces of extra indentation and a CRLF, so an empty
                    // actions array leaves the condition block empty.
                    actionsToUse.AppendFormat("    {0}\r\n", action);
                }

                StringBuilder dataCheckSB = new StringBuilder();
                List<string> existChecks = new List<string>();

                // Duplicates are removed by exact text. For example, streams A/p, A/p, B/p give
                // "canCalculate( A , p)  and canCalculate( B , p) ", where the trailing space of
                // each check doubles the space before "and".
                foreach (StreamUsage streamForCheck in streamsUsage)
                {
                    string targetString = String.Format("canCalculate( {0} , {1}) ", streamForCheck.StreamName, streamForCheck.PeriodExpr);
                    if (existChecks.Contains(targetString))
                        continue;

                    if (dataCheckSB.Length > 0)
                    {
                        dataCheckSB.Append(" and ");
                    }
                    dataCheckSB.Append(targetString);
                    existChecks.Add(targetString);
                }

                // With an empty streamsUsage array, no data check is written, and the condition is
                // emitted without the surrounding if.
                bool bCheckRequired = dataCheckSB.Length > 0;
                if (bCheckRequired)
                {
                    //Start of check for data availability
                    mDocument.AddCode(Placeholders.Update_ActivationPointProcessing,String.Format(msCheckDataBegin, dataCheckSB.ToString()));
                }
                //Start of the activation point block
                mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, String.Format(msConditionBegin, condition, activationPointName));
                //Actions begin           
                mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, String.Format(msActivationPointActions, actionsToUse.ToString()));
                //End of the activation point block
                mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, msConditionEnd);
                //End of check for data availability
                if (bCheckRequired)
                {
                    mDocument.AddCode(Placeholders.Update_ActivationPointProcessing, msCheckDataEnd);
                }
            }
            catch (Exception e)
            {
                mNotificator.OnError(new GeneratorEventArgs(e.Message));
            }
        }

        public string GetShowSignalActionCode(bool isBuy)
        {
            return String.Format(msShowSignal, isBuy ? "true" : "false");
        }

        /// <summary>
        /// This passes the opposite flag, so closing a buy shows showSignal(false) and closing a
        /// sell shows showSignal(true).
        /// </summary>
        public string GetCloseSignalActionCode(bool isBuy)
        {
            return String.Format(msShowSignal, isBuy ? "false" : "true");
        }

        public string GetEmailActionCode(string emailAddress, string subject, string message)
        {
            return string.Empty;
        }

        /// <summary>
        /// Only the message is escaped. The instrument and data source names are inserted as Lua
        /// expressions, so they must be valid variable names.
        /// </summary>
        public string GetAlertCode(string instrumentVarName, string dsVarName, string message)
        {
            return String.Format(msShowAlert, instrumentVarName, dsVarName, EscapeString(message));
        }

        public string GetSoundCode(string soundPath)
        {
            return string.Empty;
        }

        /// <summary>
        /// For example, the name "ma1" yields "ma1.DATA".
        /// </summary>
        public string CreateStreamAccessCodeFromIndicatorName(string indicatorName)
        {
            return String.Format("{0}.DATA", indicatorName);
        }
    }
}
