using System;

namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Parses formula and described it as abstract syntax tree (AST).
    /// </summary>
    public interface IASTParser
    {
        /// <summary>
        /// Encapsulates parsing method.
        /// </summary>
        /// <param name="sExpression">formula as the string</param>
        IAbstractSyntaxTree Parse(string sExpression);

        /// <summary>
        /// This events is raised when some term can't be recognized.
        /// </summary>
        event EventHandler<ASTParsingErrorEventArgs> ASTParsingError;
    }
}
