/*
 * Writes error, warning and info messages to the NLog logger named "FXSW", through one shared
 * instance created on first access. Before an error is logged, FormatException turns it into
 * multi-line text. That text holds the message, the source, the target method, the inner
 * exception's message and the stack trace, each on its own line when present.
 */
using System;
using System.Text;
using System.Windows.Forms;
using NLog;

namespace Zalsatix.StrategyWizard.Services
{
    public class LoggingService
    {
        private static LoggingService msInstance;
        private Logger mLogger;
        public static LoggingService Instance
        {
            get
            {
                if (msInstance == null)
                {
                    msInstance = new LoggingService();
                }
                return msInstance;
            }
        }

        private LoggingService()
        {
            mLogger = LogManager.GetLogger("FXSW");
            // If no logger comes back, a null logger is used, so the Log methods can call mLogger
            // without a null check.
            if (mLogger == null)
            {
                mLogger = LogManager.CreateNullLogger();
            }
        }

        public void LogError(Exception exc)
        {
            string sLogMessage = FormatException(exc);
            mLogger.Error(sLogMessage);
        }

        public void LogWarning(string sMessage)
        {
            mLogger.Warn(sMessage);
        }

        public void LogInfo(string sMessage)
        {
            mLogger.Info(sMessage);
        }

        /// <summary>
        /// Each optional part opens with AppendLine, so the text never ends with a newline. A
        /// sample result is the message, then "Source: X", then "Target Site: path::Method", then
        /// "Inner Exception: ..." and the stack trace.
        /// </summary>
        private string FormatException(Exception exc)
        {
            try
            {
                StringBuilder sbErrMsg = new StringBuilder();
                sbErrMsg.Append(exc.Message);
                sbErrMsg.AppendLine();
                sbErrMsg.AppendFormat("Source: {0}", exc.Source);
                if (exc.TargetSite != null)
                {
                    sbErrMsg.AppendLine();
                    sbErrMsg.Append("Target Site: ");
                    if (exc.TargetSite.Module != null)
                    {
                        sbErrMsg.AppendFormat("{0}::{1}", exc.TargetSite.Module.FullyQualifiedName, exc.TargetSite.Name);
                    }
                    else
                    {
                        sbErrMsg.Append(exc.TargetSite.Name);
                    }
                }
                if (exc.InnerException != null)
                {
                    sbErrMsg.AppendLine();
                    sbErrMsg.AppendFormat("Inner Exception: {0}", exc.InnerException.Message);
                }
                if (!string.IsNullOrEmpty(exc.StackTrace))
                {
                    sbErrMsg.AppendLine();
                    sbErrMsg.Append(exc.StackTrace);
                }
                return sbErrMsg.ToString();
            }
            catch (Exception)
            {
                // Any failure while formatting, including a null exc, falls back to the bare
                // message. It gives an empty string when the exception or its message is null.
                return exc == null ? string.Empty : exc.Message ?? string.Empty;
            }
        }
    }
}
