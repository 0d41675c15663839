using System;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// represents project property  
    /// </summary>
    public interface IProjectProperty
    {
        /// <summary>
        /// property type. ID is constant for all projects
        /// </summary>
        ProjectProperties ID
        {
            // The same ID set is shared across projects.
            get;
        }

        /// <summary>
        /// property's value
        /// </summary>
        object Value
        {
            get;
            // Untyped; check Type before casting.
            set;
        }

        /// <summary>
        /// property's value type.
        /// </summary>
        Type Type
        {
            get;
        }
    }
}
