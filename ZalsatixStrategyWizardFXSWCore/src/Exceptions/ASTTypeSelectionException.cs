namespace Zalsatix.StrategyWizard.FXSWCore.Exceptions
{
    /// <summary>
    /// The exception is generated if the parser found extra operators (types selection symbols) instead of the iteration or logical symbols
    /// </summary>
    public class ASTTypeSelectionException : ASTParseException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sMessage">a problem description</param>
        /// <param name="iSrcPosition">problem line position</param>
        /// <param name="iLength">The length of problem string</param>
        public ASTTypeSelectionException(string sMessage, int iSrcPosition, int iLength)
            : base(sMessage, iSrcPosition, iLength)
        {
        }
    }
}
