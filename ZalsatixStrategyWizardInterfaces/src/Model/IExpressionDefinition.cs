using Zalsatix.StrategyWizard.Interfaces.AST;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Described user named expression, which can be used in formulas
    /// </summary>
    public interface IExpressionDefinition : IModelEntity, IFormulaTermEntity
    {
        /// <summary>
        /// Expression formula
        /// </summary>
        INumericalOrLogicalFormula Formula
        {
            // Read-only; the formula is edited in place.
            get;
        }

        /// <summary>
        /// The timeframe on which expression should be calculated (if null project main timeframe will used)
        /// </summary>
        ITimeframeDefinition CalculationTimeframe
        {
            get;
            // Null means the project's main timeframe is used.
            set;
        }
    }
}
