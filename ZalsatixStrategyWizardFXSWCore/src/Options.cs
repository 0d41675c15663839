using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces;

namespace Zalsatix.StrategyWizard.FXSWCore
{
    /// <summary>
    /// Implements option list
    /// </summary>
    class Options : IWizardOptions
    {
        #region Fields
        /// <summary>
        /// Options as dictionary
        /// </summary>
        private Dictionary<WizardOptions, Option> mOptions;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public Options()
        {
            // Заполняем словарь возможных опций
            mOptions = new Dictionary<WizardOptions, Option>();
            // This is the only registered option; it holds a String and starts out empty.
            mOptions.Add(WizardOptions.EmailAddress, new Option(
                WizardOptions.EmailAddress, typeof(String), String.Empty));
        }
        #endregion
        #region IWizardOptions interface methods
        /// <summary>
        /// Returns option by identifier
        /// </summary>
        /// <param name="ID">Option identifier</param>
        /// <returns>Option object</returns>
        public IWizardOption GetByID(WizardOptions ID)
        {
            Option option;
            if (mOptions.TryGetValue(ID, out option))
                return option;
            // Identifiers with no registered option throw rather than return null.
            throw new ArgumentOutOfRangeException();
        }
        #endregion
    }
}
