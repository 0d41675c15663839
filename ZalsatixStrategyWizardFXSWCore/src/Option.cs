using System;
using Zalsatix.StrategyWizard.Interfaces;

namespace Zalsatix.StrategyWizard.FXSWCore
{
    /// <summary>
    /// Implements wizard option
    /// </summary>
    class Option : IWizardOption
    {
        #region Fields
        /// <summary>
        /// Option identifier
        /// </summary>
        private WizardOptions mID;
        /// <summary>
        /// Option value
        /// </summary>
        private Object mValue;
        /// <summary>
        /// Option value type
        /// </summary>
        private Type mValueType;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Option id</param>
        /// <param name="valueType">Type of option</param>
        /// <param name="value">Option value</param>
        public Option(WizardOptions id, Type valueType, Object value)
        {
            mID = id;
            mValue = value;
            mValueType = valueType;
        }
        #endregion
        #region IWizardOption interface methods
        /// <summary>
        /// Returns option identifier
        /// </summary>
        public WizardOptions ID
        {
            get { return mID; }
        }
        /// <summary>
        /// Returns option value
        /// </summary>
        public Object Value
        {
            get
            {
                return mValue;
            }
            set
            {
                // The type must match exactly, so subclasses are rejected; a null value throws
                // NullReferenceException from GetType.
                if (!mValueType.Equals(value.GetType()))
                    throw new InvalidCastException();
                mValue = value;
                // Subscribers are notified only after the new value is stored, so handlers read
                // the updated value.
                if (OptionValueChanged != null)
                    OptionValueChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Returns option type
        /// </summary>
        public Type ValueType
        {
            get { return mValueType; }
        }
        /// <summary>
        /// Сreates or removes event handler that will be called when option
        /// value had been changed by caller code
        /// </summary>
        public event EventHandler OptionValueChanged;
        #endregion
    }
}
