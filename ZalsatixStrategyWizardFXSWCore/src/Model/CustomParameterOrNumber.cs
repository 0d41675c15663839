/*
 * Holds both a fixed value and a custom parameter reference, with a flag that says which one is in
 * use. Both setters follow the same rule. While the owner is in a project, each change is first
 * offered to ActivationPointsChanging for the owner's activation point, is dropped if refused, and
 * is reported through ActivationPointsChanged after it is stored. Outside a project, changes are
 * stored silently.
 */
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Order number (volume, limit or stop): a fixed value or a reference to a custom parameter. Assigning Value switches
    /// to value mode, assigning Entity (even null) to parameter mode. Changes are reported through
    /// the owner's project.
    /// </summary>
    internal abstract class CustomParameterOrNumber<TValue> : IEntityReferenceOrValue<ICustomParameter, TValue>
    {
        /// <summary>
        /// The action that supplies the project check and the activation point to report against.
        /// </summary>
        private OpenPositionActionBase mOwner;
        private bool mIsValue;
        private TValue mValue;
        private ICustomParameter mEntity;

        protected CustomParameterOrNumber(OpenPositionActionBase owner)
        {
            mOwner = owner;
            // Starts in value mode holding default(TValue), for example 0 for a numeric type.
            mIsValue = true;
            mValue = default(TValue);
            mEntity = null;
        }

        public bool IsValue
        {
            get { return mIsValue; }
        }

        public TValue Value
        {
            get { return mValue; }
            set
            {
                // The change is skipped only in value mode. Example: in value mode with 5, setting
                // 5 does nothing. In parameter mode with a stored 5, setting 5 switches back to
                // value mode and is reported.
                if (mIsValue && mValue.Equals(value))
                    return;
                if (!mOwner.IsInProject() || mOwner.Parent.Project.ActivationPointsChanging(mOwner.GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying))
                {
                    // mEntity is kept, so switching back to parameter mode finds the earlier
                    // parameter.
                    mValue = value;
                    mIsValue = true;
                    if (mOwner.IsInProject())
                        mOwner.Parent.Project.ActivationPointsChanged(mOwner.GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying);
                }
            }
        }

        public ICustomParameter Entity
        {
            get { return mEntity; }
            set
            {
                // Parameters are compared by reference. Setting null while in value mode still
                // switches to parameter mode, now with no parameter.
                if (!mIsValue && mEntity == value)
                    return;
                if (!mOwner.IsInProject() || mOwner.Parent.Project.ActivationPointsChanging(mOwner.GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying))
                {
                    // mValue is kept, so the fixed number survives a switch to parameter mode.
                    mEntity = value;
                    mIsValue = false;
                    if (mOwner.IsInProject())
                        mOwner.Parent.Project.ActivationPointsChanged(mOwner.GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying);
                }
            }
        }
    }
}
