using System;
using System.Threading;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Controllers;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Views;

namespace Zalsatix.StrategyWizard
{
    /// <summary>
    /// Entry point of the program.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Creates the main window, hands it to MainController and runs the message loop.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            MainView view = new MainView();
            MainController.Initialize(view);
            MainController.Instance.Activate();
        }

        /// <summary>
        /// An error escaping a window's event goes to ErrorHandlingService, which logs and shows it.
        /// </summary>
        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ErrorHandlingService.Instance.HandleError(e.Exception);
        }
    }
}
