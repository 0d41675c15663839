using System;

namespace Zalsatix.StrategyWizard.Controllers
{
    /// <summary>
    /// Owns the help process of the program. The program ships no help, so there is nothing to
    /// start or to stop; MainController disposes it when the main window has closed.
    /// </summary>
    internal class HelpProcessController : IDisposable
    {
        private static HelpProcessController msInstance;

        /// <summary>
        /// The single instance; never null.
        /// </summary>
        public static HelpProcessController Instance
        {
            get
            {
                if (msInstance == null)
                {
                    msInstance = new HelpProcessController();
                }
                return msInstance;
            }
        }

        private HelpProcessController()
        {
        }

        public void Dispose()
        {
        }
    }
}
