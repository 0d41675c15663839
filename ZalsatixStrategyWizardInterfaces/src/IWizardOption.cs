using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Represents wizard user option
    /// </summary>
    public interface IWizardOption
    {
        /// <summary>
        /// wizard option ID.
        /// </summary>
        WizardOptions ID
        {
            // Fixed for the life of the option; used as the lookup key in IWizardOptions.
            get;
        }

        /// <summary>
        /// option value (user can override this value) 
        /// </summary>
        object Value
        {
            // Untyped; callers should check ValueType before casting.
            get;
            set;
        }

        /// <summary>
        /// Option value type.
        /// </summary>
        Type ValueType
        {
            get;
        }

        /// <summary>
        /// This event is invoked when option value changed
        /// </summary>
        event EventHandler OptionValueChanged;
    }
}
