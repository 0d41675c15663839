using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

using Zalsatix.StrategyWizard.FXSWCore.Properties;
namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// This class implements the logic formula (an activation point condition): its result must be Boolean
    /// </summary>
    internal class LogicFormula : Formula, ILogicalFormula
    {
        #region constructors
        public LogicFormula(Project project)
            : base(project)
        {
        }

        #endregion

        public override bool TryParse(string sFormulaAsText)
        {
            bool bParseResult = base.TryParse(sFormulaAsText);

            if (string.IsNullOrWhiteSpace(AsString()))
            {
                Formula_ASTParsingError(this, new ASTParsingErrorEventArgs(mAsString, Resources.ERR_FORMULA_EMPTY, 0, mAsString.Length - 1));
                mIsValid = false;
                return false;
            }

            // A condition must give a Boolean result; any other type makes the formula invalid.
            if (bParseResult && mAST.First.SyntaxEntity.ResultType != PlatformValueTypes.Boolean)
            {
                Formula_ASTParsingError(this, new ASTParsingErrorEventArgs(mAsString, Resources.ERR_FORMULA_INVALID_RESULT_TYPE, 0, mAsString.Length - 1));
                mIsValid = false;
                return false;
            }

            return bParseResult;
        }

        protected override PlatformValueTypes GetDefaultResultType()
        {
            return PlatformValueTypes.Boolean;
        }
    }
}
