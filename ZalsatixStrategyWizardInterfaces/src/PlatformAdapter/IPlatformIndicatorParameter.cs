using System;

namespace Zalsatix.StrategyWizard.Interfaces.PlatformAdapter
{
    /// <summary>
    /// describes indicator parameter
    /// </summary>
    public interface IPlatformIndicatorParameter
    {
        /// <summary>
        /// indicator identifier
        /// </summary>
        string ID
        {
            // Identifier of this parameter.
            get;
        }

        /// <summary>
        /// parameter name
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// parameter description
        /// </summary>
        string Description
        {
            get;
        }

        /// <summary>
        /// parameter default value. may be NULL (in cae of non constant type)
        /// </summary>
        IPlatformValue Default
        {
            // May be null for types that are not constant.
            get;
        }

        /// <summary>
        /// parameter min value. Used for numeric types
        /// </summary>
        IPlatformValue Min
        {
            // Min and Max apply only to numeric types.
            get;
        }

        /// <summary>
        /// parameter max value. Used for numeric types
        /// </summary>
        IPlatformValue Max
        {
            get;
        }

        /// <summary>
        /// value type.. 
        /// </summary>
        PlatformValueTypes ValueType
        {
            // The value type the parameter takes.
            get;
        }

        //is optional
        bool IsOptional
        {
            // An optional parameter may be left unset.
            get;
        }
    }
}
