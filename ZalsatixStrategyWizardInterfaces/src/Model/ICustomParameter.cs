using System;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Custom parameter, which can be used in the formulas and indicator parameters
    /// </summary>
    public interface ICustomParameter : IModelEntity, IFormulaTermEntity
    {
        /// <summary>
        /// Value type.
        /// </summary>
        PlatformValueTypes ValueType
        {
            get;
            set;
        }

        /// <summary>
        /// Minimal value. When user try to set parameter value less than minimal, error should rise.
        /// </summary>
        IParameterValue MinValue
        {
            // Compared against only when HasMinValueRestriction is true.
            get;
        }

        /// <summary>
        /// this flag controls whether MinValue should be checked
        /// </summary>
        bool HasMinValueRestriction
        {
            // When false, MinValue is ignored, so a stale MinValue has no effect.
            get;
            set;
        }

        /// <summary>
        /// Maximal value. When user try to set parameter value greater than maximal, error should rise.
        /// </summary>
        IParameterValue MaxValue
        {
            // Compared against only when HasMaxValueRestriction is true.
            get;
        }

        /// <summary>
        /// this flag controls whether MaxValue should be checked
        /// </summary>
        bool HasMaxValueRestriction
        {
            get;
            set;
        }

        /// <summary>
        /// Default parameter value
        /// </summary>
        IParameterValue DefaultValue
        {
            // Returned object is edited through its setters; there is no property setter.
            get;
        }
    }
}
