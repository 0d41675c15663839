using Zalsatix.StrategyWizard.Interfaces.AST;
using System;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    //Formula interface
    public interface IFormula
    {
        /// <summary>
        /// Formula's unique identifier
        /// </summary>
        string ID
        {
            // Stable identifier for this formula, separate from its text.
            get;
        }

        /// <summary>
        /// Encapsulates formula parsing error event
        /// </summary>
        event EventHandler<FormulaParsingErrorEventArgs> OnFormulaParsingError;

        /// <summary>
        /// Tries to parse a string which describes formula
        /// </summary>
        /// <param name="sFormulaAsText">formula as a string</param>
        /// <returns> return true if succeed</returns>
        bool TryParse(string sFormulaAsText);

        /// <summary>
        /// Formula syntax tree.
        /// </summary>
        IAbstractSyntaxTree AbstractSyntaxTree
        {
            // Tree from the last parse.
            get;
        }

        /// <summary>
        /// Converts the syntax tree to the string.
        /// </summary>
        /// <returns>syntax tree as the string.</returns>
        string AsString();

        /// <summary>
        /// Formula dependencies
        /// </summary>
        IFormulaDependencies Dependencies
        {
            // Entities referenced by the formula; used to detect broken references.
            get;
        }

        /// <summary>
        /// Gets the dictionary object which owns the formula.
        /// </summary>
        /// <returns>The dictionary object.</returns>
        ISyntaxDictionary GetDictionary();

        /// <summary>
        /// Whether the formula is valid, meaning all dependinces are still available.
        /// </summary>
        bool IsValid
        {
            // False once any dependency is no longer available, for example after an entity is
            // removed.
            get;
        }

        /// <summary>
        /// Gets the formula's result type.
        /// </summary>
        Zalsatix.StrategyWizard.Interfaces.PlatformAdapter.PlatformValueTypes ResultType
        {
            // Type the whole formula produces, read from the tree's root.
            get;
        }
    }
}
