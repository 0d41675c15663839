/*
 * Holds a slot that is either a fixed parameter value or a reference to a custom parameter, with
 * mIsValue choosing which one is active. A value object is kept in every constructor, so Type
 * always reports that value's type, and switching to value mode leaves any parameter reference in
 * place.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.FXSWCore.Utils;
using Zalsatix.StrategyWizard.FXSWCore.Properties;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    internal class CustomParameterOrValue : ICustomParameterOrValue
    {
        private bool mIsValue;
        private IParameterValue mValue;
        private ICustomParameter mEntity;

        internal CustomParameterOrValue(PlatformValueTypes type)
        {
            mEntity = null;
            mValue = new ParameterValue(type);
            mIsValue = true;
        }

        public CustomParameterOrValue(IParameterValue value)
        {
            mEntity = null;
            mValue = value;
            mIsValue = true;
        }

        /// <summary>
        /// The chained constructor builds a value of the parameter's own type, so the stored value
        /// type matches the referenced parameter.
        /// </summary>
        public CustomParameterOrValue(ICustomParameter customParameter)
            : this(customParameter.ValueType)
        {
            mEntity = customParameter;
            mIsValue = false;
        }

        public bool IsValue
        {
            get
            {
                return mIsValue;
            }
        }

        public IParameterValue Value
        {
            get
            {
                return mValue;
            }
        }

        public ICustomParameter Entity
        {
            get
            {
                return mEntity;
            }
        }

        /// <summary>
        /// Only the mode flag changes; Entity keeps any earlier reference.
        /// </summary>
        public void SetupAsValue()
        {
            mIsValue = true;
        }

        /// <summary>
        /// A null prm skips the type check, clears the reference and still leaves the slot in
        /// parameter mode. An inconvertible type throws ArgumentException before any field changes.
        /// </summary>
        public void SetupAsCustomParameter(ICustomParameter prm)
        {
            if (prm != null && 
                !CommonUtils.IsTypeConvertibleFromTo(prm.ValueType, mValue.Type))
            {
                throw new ArgumentException(Resources.ERR_INVALID_PARAM_TYPE);
            }

            mEntity = prm;
            mIsValue = false;
        }

        public PlatformValueTypes Type
        {
            get
            {
                return mValue.Type;
            }
        }
    }
}
