using System;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// This interface can be used for the values, which one can type directly or using the reference to ICustomParameter object.
    /// </summary>
    public interface ICustomParameterOrValue
    {
        /// <summary>
        /// Whether the value is fixed value
        /// </summary>
        bool IsValue
        {
            // When true read Value; when false read Entity. The other one is not used.
            get;
        }

        /// <summary>
        /// If value is fixed, return fixed value, otherwise return NULL
        /// </summary>
        IParameterValue Value
        {
            get;
        }

        /// <summary>
        /// If value is not fixed, return reference to custom parameter
        /// </summary>
        ICustomParameter Entity
        {
            // Null when IsValue is true.
            get;
        }

        /// <summary>
        /// Switches type of the object to fixed value.
        /// value will be NULL
        /// </summary>
        void SetupAsValue();

        /// <summary>
        /// Switches type of the object to reference to ICustomParameter
        /// value will be NULL
        /// </summary>
        /// <param name="prm">reference to custom parameter</param>
        void SetupAsCustomParameter(ICustomParameter prm);

        /// <summary>
        /// Underlying value type. e.g. if underlying refefence to custom parameter has type Boolean
        /// this method will return Boolean as well.
        /// </summary>
        PlatformValueTypes Type
        {
            // Comes from the referenced parameter when linked, so changing that parameter's type
            // changes this.
            get;
        }
    }
}
