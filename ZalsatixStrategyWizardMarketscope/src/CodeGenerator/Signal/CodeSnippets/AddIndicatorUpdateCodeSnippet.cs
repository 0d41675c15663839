using System;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator.Signal.CodeSnippets
{
    /// <summary>
    /// Represents the snippet of the signal's source code which adds code to call indicator's 
    /// update function for every updated bar or tick.
    /// </summary>
    class AddIndicatorUpdateCodeSnippet : ACodeSnippet
    {
        /// <summary>
        /// e.g. "ma1" gives "ma1:update(core.UpdateLast);". Each call adds one line, so adding the
        /// same indicator twice updates it twice.
        /// </summary>
        private static string msUpdate = "{0}:update(core.UpdateLast);";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AddIndicatorUpdateCodeSnippet"/> class.
        /// </summary>
        /// <param name="document">
        /// The <see cref="ICodeDocument"/> reference which represents the source code of the 
        /// generated signal.
        /// </param>
        /// <param name="notificator">
        /// The <see cref="ICodeBuildErrorNotificator"/> object reference which notifies GUI shell 
        /// about progress and errors of the signal generation process.
        /// </param>
        public AddIndicatorUpdateCodeSnippet(ICodeDocument document, ICodeBuildErrorNotificator notificator)
            : base(document, notificator)
        {
        }

        /// <summary>
        ///  Inserts the code into the Placeholders.Update_IndicatorUpdate placeholder in the 
        ///  code document
        /// </summary>
        /// <param name="indicatorName">The name of the variable which refers to the indicator</param>
        public void Add(string indicatorName)
        {
            // Failures go to the notificator instead of being thrown, so one bad indicator does
            // not stop the rest of the generation.
            try
            {
                mDocument.AddCode(Placeholders.Update_IndicatorUpdate, string.Format(msUpdate, indicatorName));
            }
            catch (Exception exc)
            {
                mNotificator.OnError(new GeneratorEventArgs(exc.Message));
            }
        }
    }
}
