using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    //Interface to be implemented by entity to which validation is applied
    public interface IValidate
    {
        /// <summary>
        /// Checks whether entity's itself, and all associated entities are valid
        /// </summary>
        bool Validate();

        /// <summary>
        /// This event is invoked when the validation error occured
        /// </summary>
        event EventHandler<ValidationErrorEvArgs> OnValidationError;
    }
}
