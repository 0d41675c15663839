/*
 * Routes an exception to both the log and the user: it writes the exception through
 * LoggingService, then shows its message in an error dialog. The single instance is created on
 * first access to Instance.
 */
using System;
using System.Windows.Forms;
using NLog;

namespace Zalsatix.StrategyWizard.Services
{
    internal class ErrorHandlingService
    {
        private static ErrorHandlingService msInstance;
        public static ErrorHandlingService Instance
        {
            get
            {
                if (msInstance == null)
                {
                    msInstance = new ErrorHandlingService();
                }
                return msInstance;
            }
        }

        private ErrorHandlingService()
        {
        }

        public void HandleError(Exception exc)
        {
            // A failure while logging is swallowed so that the error dialog below still shows.
            try
            {
                LoggingService.Instance.LogError(exc);
            }
            catch (Exception)
            {
            }

            DialogService.ShowDialog(exc.Message, DialogService.DialogTypes.Error);
        }
    }
}
