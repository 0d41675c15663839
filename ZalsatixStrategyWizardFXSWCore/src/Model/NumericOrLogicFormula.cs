using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

using Zalsatix.StrategyWizard.FXSWCore.AST;
using Zalsatix.StrategyWizard.FXSWCore.Services;

using Zalsatix.StrategyWizard.FXSWCore.Properties;
namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// This class implements all required functions for numeric of logic formula
    /// </summary>
    internal class NumericOrLogicFormula : Formula, INumericalOrLogicalFormula
    {


        #region constructors
        public NumericOrLogicFormula(Project project)
            : base(project)
        {
        }

        #endregion


        public override bool TryParse(string sFormulaAsText)
        {
            // The base parse runs first so that the text, the tree and any parser errors are
            // already recorded before the checks below.
            bool bParseResult = base.TryParse(sFormulaAsText) ;

            if (string.IsNullOrWhiteSpace(AsString()))
            {
                // An empty or blank formula is reported as an error spanning the whole text. For "" that
                // end position is -1, and this check fires even when the base parse succeeded.
                Formula_ASTParsingError(this, new ASTParsingErrorEventArgs(mAsString, Resources.ERR_FORMULA_EMPTY, 0, mAsString.Length - 1));
                mIsValid = false;
                return false;
            }

            // A numeric or logic formula must produce an Integer, Double or Boolean result; any
            // other type makes the formula invalid.
            if (bParseResult && mAST.First.SyntaxEntity.ResultType != PlatformValueTypes.Integer &&
                mAST.First.SyntaxEntity.ResultType != PlatformValueTypes.Double &&
                mAST.First.SyntaxEntity.ResultType != PlatformValueTypes.Boolean)
            {
                // This runs after the base parse has already raised OnFormulaChanged and rebuilt
                // dependencies, so subscribers may see a change that is rejected here.
                Formula_ASTParsingError(this, new ASTParsingErrorEventArgs(mAsString, Resources.ERR_FORMULA_INVALID_RESULT_TYPE, 0, mAsString.Length - 1));
                mIsValid = false;
                return false;
            }

            return bParseResult;
        }
    }
}
