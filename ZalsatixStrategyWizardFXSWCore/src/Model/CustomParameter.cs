/*
 * Models a user-defined numeric parameter of Double or Integer type with a default value and
 * optional minimum and maximum bounds. Every mutation is first offered to the owning project
 * through CustomParametersChanging, which can refuse it, and reported afterwards through
 * CustomParametersChanged; outside a project both calls are skipped. The three values are
 * ParameterValue objects whose change events this class subscribes to, so edits made directly on
 * them are vetted and then used to keep the default within the enabled bounds. Changing the value
 * type rebuilds all three values, converting them where possible and otherwise resetting them to
 * zero.
 */
using System;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    internal class CustomParameter : ModelEntity, ICustomParameter
    {
        /// <summary>
        /// Type of all three values; the setter converts them, and GetValueAccessor chooses how to
        /// read them from it.
        /// </summary>
        private PlatformValueTypes mValueType;
        private IParameterValue mMinValue;
        /// <summary>
        /// The flags decide whether MinValue and MaxValue expose their values at all; the stored
        /// values are kept while a flag is off.
        /// </summary>
        private bool mHasMinValueRestriction;
        private IParameterValue mMaxValue;
        private bool mHasMaxValueRestriction;
        private IParameterValue mDefaultValue;

        /// <summary>
        /// Captured in OnDataChanging and used to undo a default that lands outside a bound.
        /// </summary>
        private decimal mPrevValue;
        /// <summary>
        /// Set while OnDataChanged adjusts values, so those nested edits neither raise another
        /// project check nor re-enter clamping.
        /// </summary>
        private bool mFreezeHandlers;

        /// <summary>
        /// Used when the ID is already known; the chained constructor attaches the name handlers.
        /// </summary>
        public CustomParameter(EntityDefinitions parent, string sId) : this(parent)
        {
            mID = sId;
        }

        /// <summary>
        /// Values are left null here and created lazily by the getters or by a type change.
        /// </summary>
        public CustomParameter(EntityDefinitions parent) : base(parent)
        {
            mValueType = PlatformValueTypes.Double;
            mHasMinValueRestriction = false;
            mHasMinValueRestriction = false;
            mMinValue = null;
            mMaxValue = null;
            mDefaultValue = null;

            // Both handlers report a rename to the project with the NameChanging kind, before and
            // after the change.
            OnNameChanging += CustomParameter_OnNameChanging;
            OnNameChanged += CustomParameter_OnNameChanged;
        }

        private void CustomParameter_OnNameChanged(object sender, EventArgs e)
        {
            if (IsInProject())
                Parent.Project.CustomParametersChanged(this, ProjectDataChangeKinds.NameChanging);
        }

        /// <summary>
        /// A refused request sets e.Cancel, which is how the rename is vetoed.
        /// </summary>
        private void CustomParameter_OnNameChanging(object sender, CancelableEventEventArgs e)
        {
            if (IsInProject())
                e.Cancel = !Parent.Project.CustomParametersChanging(this, ProjectDataChangeKinds.NameChanging);
        }

        public PlatformValueTypes ValueType
        {
            get
            {
                return mValueType;
            }

            set
            {
                // Setting the current type again does nothing and sends no project notifications.
                if (mValueType == value)
                    return;

                if (!IsInProject() || Parent.Project.CustomParametersChanging(this, ProjectDataChangeKinds.Modifying))
                {
                    // Each old value is unsubscribed because a new object replaces it below, and
                    // the handlers are attached to that new object.
                    DetachEventsFromParameterValue(mMinValue);
                    // A null value cannot be converted and is replaced by a zero of the new type;
                    // an empty value stays empty.
                    if (CanConvertValue(mMinValue, value))
                        mMinValue = AttachEventsToParameterValue(ConvertValue(mMinValue, value));
                    else
                    {
                        mMinValue = AttachEventsToParameterValue(GetInitValue(value));
                        // A bound that could not be converted is turned off as well as reset to
                        // zero.
                        mHasMinValueRestriction = false;
                    }

                    DetachEventsFromParameterValue(mMaxValue);
                    if (CanConvertValue(mMaxValue, value))
                        mMaxValue = AttachEventsToParameterValue(ConvertValue(mMaxValue, value));
                    else
                    {
                        mMaxValue = AttachEventsToParameterValue(GetInitValue(value));
                        mHasMaxValueRestriction = false;
                    }

                    DetachEventsFromParameterValue(mDefaultValue);
                    if (CanConvertValue(mDefaultValue, value))
                        mDefaultValue = AttachEventsToParameterValue(ConvertValue(mDefaultValue, value));
                    else
                        mDefaultValue = AttachEventsToParameterValue(GetInitValue(value));

                    // Stored only after the values are rebuilt; GetInitValue throws
                    // NotSupportedException for types other than Double and Integer.
                    mValueType = value;

                    if (IsInProject())
                        Parent.Project.CustomParametersChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        public IParameterValue MinValue
        {
            get
            {
                // Returns null whenever the bound is off, even if a value is stored; when on, a
                // missing value is created as zero.
                if (!HasMinValueRestriction)
                    return null;

                if (mMinValue == null)
                    mMinValue = AttachEventsToParameterValue(GetInitValue(mValueType));
                return mMinValue;
            }
        }

        public bool HasMinValueRestriction
        {
            get
            {
                return mHasMinValueRestriction;
            }

            set
            {
                // Toggling a bound neither edits the bound value nor re-clamps the default;
                // clamping happens only when a value itself changes.
                if (mHasMinValueRestriction == value)
                    return;

                if (!IsInProject() || Parent.Project.CustomParametersChanging(this, ProjectDataChangeKinds.Modifying))
                {
                    mHasMinValueRestriction = value;
                    if (IsInProject())
                        Parent.Project.CustomParametersChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        public IParameterValue MaxValue
        {
            get
            {
                if (!HasMaxValueRestriction)
                    return null;

                if (mMaxValue == null)
                    mMaxValue = AttachEventsToParameterValue(GetInitValue(mValueType));
                return mMaxValue;
            }
        }

        public bool HasMaxValueRestriction
        {
            get
            {
                return mHasMaxValueRestriction;
            }

            set
            {
                if (mHasMaxValueRestriction == value)
                    return;

                if (!IsInProject() ||
                    Parent.Project.CustomParametersChanging(this, ProjectDataChangeKinds.Modifying))
                {
                    mHasMaxValueRestriction = value;
                    if (IsInProject())
                        Parent.Project.CustomParametersChanged(this, ProjectDataChangeKinds.Modifying);
                }
            }
        }

        public IParameterValue DefaultValue
        {
            get
            {
                // Created lazily as zero; clamping in value_OnDataChanged also creates it here.
                if (mDefaultValue == null)
                    mDefaultValue = AttachEventsToParameterValue(GetInitValue(mValueType));
                return mDefaultValue;
            }
        }

        protected override string GetBaseNameForGenerate()
        {
            return "var";
        }

        /// <summary>
        /// Returns a new value of the given type holding zero; any type other than Double or
        /// Integer throws NotSupportedException.
        /// </summary>
        private IParameterValue GetInitValue(PlatformValueTypes type)
        {
            IParameterValue ret = new ParameterValue(type);
            switch (type)
            {
                case PlatformValueTypes.Double:
                    ret.SetDouble(0);
                    break;
                case PlatformValueTypes.Integer:
                    ret.SetInteger(0);
                    break;
                default:
                    throw new NotSupportedException();
            }
            return ret;
        }

        /// <summary>
        /// Null is not convertible, an empty value converts to any type, and otherwise both source
        /// and target must be Double or Integer.
        /// </summary>
        private bool CanConvertValue(IParameterValue value, PlatformValueTypes newType)
        {
            if (value == null)
                return false;

            if (value.IsEmpty)
                return true;

            switch (newType)
            {
                case PlatformValueTypes.Double:
                case PlatformValueTypes.Integer:
                    if (value.Type == PlatformValueTypes.Integer ||
                        value.Type == PlatformValueTypes.Double)
                        return true;
                    else
                        return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns a new value object of the target type; anything it cannot convert comes back
        /// empty rather than zero.
        /// </summary>
        private IParameterValue ConvertValue(IParameterValue value, PlatformValueTypes newType)
        {
            IParameterValue ret = new ParameterValue(newType);
            if (value != null && !value.IsEmpty && CanConvertValue(value, newType))
            {
                switch (newType)
                {
                    case PlatformValueTypes.Double:
                        switch (value.Type)
                        {
                            case PlatformValueTypes.Double:
                                ret.SetDouble(value.GetDouble());
                                return ret;
                            case PlatformValueTypes.Integer:
                                ret.SetDouble((double)value.GetInteger());
                                return ret;
                        }
                        break;
                    case PlatformValueTypes.Integer:
                        switch (value.Type)
                        {
                            case PlatformValueTypes.Double:
                                // The cast truncates toward zero: 2.7 becomes 2 and -2.7 becomes
                                // -2.
                                ret.SetInteger((int)value.GetDouble());
                                return ret;
                            case PlatformValueTypes.Integer:
                                ret.SetInteger(value.GetInteger());
                                return ret;
                        }
                        break;
                }
            }

            ret.Empty();
            return ret;
        }

        /// <summary>
        /// Subscribes the veto and clamping handlers and returns the same object, so the call can
        /// wrap an assignment.
        /// </summary>
        private IParameterValue AttachEventsToParameterValue(IParameterValue value)
        {
            (value as ParameterValue).OnDataChanged += value_OnDataChanged;
            (value as ParameterValue).OnDataChanging += value_OnDataChanging;
            return value;
        }

        /// <summary>
        /// Null is ignored because a value may never have been created.
        /// </summary>
        private void DetachEventsFromParameterValue(IParameterValue value)
        {
            if (value == null)
                return;
            (value as ParameterValue).OnDataChanged -= value_OnDataChanged;
            (value as ParameterValue).OnDataChanging -= value_OnDataChanging;
        }

        /// <summary>
        /// Reads and writes a value as decimal so the clamping code compares Double and Integer
        /// values the same way.
        /// </summary>
        private interface IParameterValueAccessor
        {
            decimal GetValue(IParameterValue prm);
            void SetValue(IParameterValue prm, decimal value);
        }

        private class ParameterDoubleValueAccessor : IParameterValueAccessor
        {
            public decimal GetValue(IParameterValue prm)
            {
                // The double-to-decimal cast throws OverflowException for NaN, infinity or
                // magnitudes beyond decimal's range.
                return (decimal)prm.GetDouble();
            }

            public void SetValue(IParameterValue prm, decimal value)
            {
                prm.SetDouble((double)value);
            }
        }

        private class ParameterIntegerValueAccessor : IParameterValueAccessor
        {
            public decimal GetValue(IParameterValue prm)
            {
                return (decimal)prm.GetInteger();
            }

            public void SetValue(IParameterValue prm, decimal value)
            {
                // The decimal-to-int cast truncates toward zero; under Integer type the saved
                // previous value was read as an integer, so it fits exactly.
                prm.SetInteger((int)value);
            }
        }

        private void value_OnDataChanging(object sender, EventArgs e)
        {
            if (mFreezeHandlers)
                return;

            IParameterValue value = (IParameterValue)sender;

            IParameterValueAccessor acc = GetValueAccessor();
            // Recorded for whichever value is changing, though only a change of the default ever
            // restores it.
            mPrevValue = acc.GetValue(value);
            // A refused change is signalled by throwing OperationCanceledException out through the
            // code that raised OnDataChanging.
            if (IsInProject() &&
                !Parent.Project.CustomParametersChanging(this, ProjectDataChangeKinds.Modifying))
                throw new OperationCanceledException();
        }

        private void value_OnDataChanged(object sender, EventArgs e)
        {
            if (mFreezeHandlers)
                return;

            // Writes to the default below raise its events again; the flag makes both handlers
            // return at once for them, and finally clears it even if a write throws.
            mFreezeHandlers = true;
            try
            {
                IParameterValue value = (IParameterValue)sender;

                IParameterValueAccessor acc = GetValueAccessor();
                // A bound that is off is not matched here, so editing it leaves the default alone
                // but still notifies the project.
                if (value == mMinValue && HasMinValueRestriction)
                {
                    // A raised minimum pulls the default up: minimum 0 changed to 10 with default
                    // 5 makes the default 10. Reading DefaultValue may create it as zero first.
                    if (acc.GetValue(DefaultValue) < acc.GetValue(mMinValue))
                        acc.SetValue(DefaultValue, acc.GetValue(mMinValue));
                }
                else if (value == mMaxValue && HasMaxValueRestriction)
                {
                    if (acc.GetValue(DefaultValue) > acc.GetValue(mMaxValue))
                        acc.SetValue(DefaultValue, acc.GetValue(mMaxValue));
                }
                else if (value == mDefaultValue)
                {
                    // A default edited beyond a bound is reverted rather than clamped: with
                    // maximum 100 and default 50, setting 150 restores 50.
                    if (HasMaxValueRestriction && acc.GetValue(mDefaultValue) > acc.GetValue(MaxValue))
                    {
                        acc.SetValue(mDefaultValue, mPrevValue);
                    }
                    else if (HasMinValueRestriction && acc.GetValue(mDefaultValue) < acc.GetValue(MinValue))
                    {
                        acc.SetValue(mDefaultValue, mPrevValue);
                    }
                }

                // Sent once, after any clamping or revert, and also when nothing was adjusted.
                if (IsInProject())
                    Parent.Project.CustomParametersChanged(this, ProjectDataChangeKinds.Modifying);
            }
            finally
            {
                mFreezeHandlers = false;
            }
        }

        /// <summary>
        /// A new accessor is created on each call, chosen by the current value type.
        /// </summary>
        private IParameterValueAccessor GetValueAccessor()
        {
            if (mValueType == PlatformValueTypes.Double)
                return new ParameterDoubleValueAccessor();
            else if (mValueType == PlatformValueTypes.Integer)
                return new ParameterIntegerValueAccessor();
            throw new NotSupportedException("Only Double and Integer types for custom parameters are supported");
        }
    }
}
