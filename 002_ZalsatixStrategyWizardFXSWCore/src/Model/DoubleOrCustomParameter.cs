using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Limit or stop: a fixed double or a reference to a custom parameter. Assigning Value switches
    /// to value mode, assigning Entity (even null) to parameter mode. Changes are reported through
    /// the owner's project.
    /// </summary>
    internal class DoubleOrCustomParameter : ICustomParameterOrDouble
    {
        private OpenPositionActionBase mOwner;
        private bool mIsValue;
        private double mValue;
        private ICustomParameter mEntity;

        public DoubleOrCustomParameter(OpenPositionActionBase owner)
        {
            mOwner = owner;
            mIsValue = true;
            mValue = 0;
            mEntity = null;
        }

        public bool IsValue
        {
            get { return mIsValue; }
        }

        public double Value
        {
            get { return mValue; }
            set
            {
                if (mIsValue && mValue == value)
                    return;
                if (!mOwner.IsInProject() || mOwner.Parent.Project.ActivationPointsChanging(mOwner.GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying))
                {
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
                if (!mIsValue && mEntity == value)
                    return;
                if (!mOwner.IsInProject() || mOwner.Parent.Project.ActivationPointsChanging(mOwner.GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying))
                {
                    mEntity = value;
                    mIsValue = false;
                    if (mOwner.IsInProject())
                        mOwner.Parent.Project.ActivationPointsChanged(mOwner.GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying);
                }
            }
        }
    }
}
