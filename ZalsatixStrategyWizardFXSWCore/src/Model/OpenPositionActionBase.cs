/*
 * Holds the volume, limit, stop and trailing-stop settings shared by position-opening actions, on
 * top of CreateOrderActionBase. Each setter returns early when nothing changes. Otherwise it asks
 * the project to approve a change to the owning activation point, stores the value, and then
 * reports the change. An entity that isn't in a project stores the value directly, with no
 * approval or report.
 */
using Zalsatix.StrategyWizard.FXSWCore.AST;
using Zalsatix.StrategyWizard.FXSWCore.Services;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using System;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    internal abstract class OpenPositionActionBase : CreateOrderActionBase, IOpenPositionAction
    {
        protected ICustomParameterOrDouble    mLimitValue;
        protected ICustomParameterOrDouble    mStopValue;
        protected bool        mIsTrailingStop;

        /// <summary>
        /// Created once in the constructor. Volume has no setter, so this reference is never
        /// replaced.
        /// </summary>
        private ICustomParameterOrInteger mVolume;        


        /// <summary>
        /// Chains to the public constructor first, so the defaults and name handlers are in place
        /// before the known ID is assigned.
        /// </summary>
        internal OpenPositionActionBase(EntityDefinitions parent, string sId)
            : this(parent)
        {
            mID = sId;
        }

        public OpenPositionActionBase(EntityDefinitions parent): base(parent)
        {
            // Volume, stop and limit start as new holders bound to this entity. The instrument
            // starts empty and the side starts as Buy, which derived constructors may overwrite.
            mVolume = new IntegerOrCustomParameter(this);
            mInstrument = null;
            mStopValue = new DoubleOrCustomParameter(this);
            mLimitValue = new DoubleOrCustomParameter(this);
            mOrderSide = OrderSides.Buy;

            // The handlers are attached once per instance here, and the ID constructor reaches
            // this point through chaining.
            OnNameChanging += new EventHandler<CancelableEventEventArgs>(CreateOrderActionDefinition_OnNameChanging);
            OnNameChanged += new EventHandler(CreateOrderActionDefinition_OnNameChanged);
        }

        public virtual ICustomParameterOrInteger Volume { get { return mVolume; } }

        public virtual ICustomParameterOrDouble Limit
        {
            get { return mLimitValue; }
            set
            {
                // This is a reference comparison on the interface, so a different holder object
                // still goes through approval even if it carries the same value.
                if (mLimitValue == value)
                    return;
                // Outside a project the value is stored at once. Inside one, a false from
                // ActivationPointsChanging vetoes the change and keeps the old value.
                if (!IsInProject() || Parent.Project.ActivationPointsChanging(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying))
                {
                    mLimitValue = value;

                    // Reported only after the new value is stored, and only for an entity in a
                    // project.
                    if (IsInProject())
                        Parent.Project.ActivationPointsChanged(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying);
                }
            }
        }

        public virtual ICustomParameterOrDouble Stop
        {
            get { return mStopValue; }
            set
            {
                if (mStopValue == value)
                    return;
                if (!IsInProject() || Parent.Project.ActivationPointsChanging(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying))
                {
                    mStopValue = value;

                    if (IsInProject())
                        Parent.Project.ActivationPointsChanged(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying);
                }
            }
        }

        public virtual bool IsTrailingStop
        {
            get { return mIsTrailingStop; }
            set
            {
                if (mIsTrailingStop == value)
                    return;
                if (!IsInProject() || Parent.Project.ActivationPointsChanging(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying))
                {
                    mIsTrailingStop = value;

                    if (IsInProject())
                        Parent.Project.ActivationPointsChanged(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying);
                }
            }
        }
    }
}
