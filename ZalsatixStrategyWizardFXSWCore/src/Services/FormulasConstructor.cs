using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Services
{
    /// <summary>
    /// Service that can create formulas
    /// </summary>
    public class FormulasConstructor : IFormulasConstructor
    {
        #region fields
        /// <summary>
        /// Singleton helper
        /// </summary>
        private static FormulasConstructor msInstance;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        private FormulasConstructor()
        {
        }
        /// <summary>
        /// Returns instance of the formulas constructor
        /// </summary>
        public static IFormulasConstructor Instance
        {
            get
            {
                // Lazy creation is not synchronized, so the first access from two threads at once
                // could create two instances.
                if (msInstance == null)
                    msInstance = new FormulasConstructor();
                return msInstance;
            }
        }
        #endregion
        #region IFormulasConstructor methods
        /// <summary>
        /// Creates numeric or logical formula for specified project
        /// </summary>
        /// <param name="project">Project (needed for parsing, modify operations)</param>
        /// <returns>Numeric or logical formual</returns>
        public INumericalOrLogicalFormula CreateNumericalOrLogicalFormula(IStrategyProject project)
        {
            // The cast requires the concrete Project type; any other IStrategyProject
            // implementation throws InvalidCastException.
            return new NumericOrLogicFormula((Project)project);
        }
        /// <summary>
        /// Creates logical formula fro spcified projcet
        /// </summary>
        /// <param name="project">Porject (needed for parsing, modify operations)</param>
        /// <returns>Logical formula</returns>
        public ILogicalFormula CreateLogicalFormula(IStrategyProject project)
        {
            // The same rule applies here: the argument must be a Project or the cast throws.
            return new LogicFormula((Project)project);
        }
        #endregion
    }
}
