using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Responsible for instantiation of different formulas
    /// </summary>
    public interface IFormulasConstructor
    {
        /// <summary>
        /// Constructs  new logical formula
        /// </summary>
        /// <param name="project"> The project instance with which formula instance will be associated</param>
        /// <returns>Logical formula instance</returns>
        ILogicalFormula CreateLogicalFormula(IStrategyProject project);

        /// <summary>
        /// Constructs new numerical or logical formula
        /// </summary>
        /// <param name="project"> The project instance with which formula instance will be associated</param>
        /// <returns>Numerical or logical formula instance</returns>
        INumericalOrLogicalFormula CreateNumericalOrLogicalFormula(IStrategyProject project);
    }
}
