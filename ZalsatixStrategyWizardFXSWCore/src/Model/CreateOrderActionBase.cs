/*
 * Keeps the instrument and the order side of an order action. Each setter ignores a value equal to
 * the current one. Otherwise, while the action is in a project, it first asks
 * ActivationPointsChanging about a modification of the owning activation point. It stores the
 * value only when that call consents and then reports ActivationPointsChanged. The two name
 * handlers apply the same consent check and report to name changes.
 */
using System;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Common part of the actions that place or close orders on one instrument. Changes are
    /// reported to the project as changes of the owning activation point, only while the action is
    /// in it.
    /// </summary>
    internal abstract class CreateOrderActionBase : ModelEntity, ICreateOrderAction
    {
        protected IInstrumentDefinition mInstrument;
        protected OrderSides mOrderSide;

        /// <summary>
        /// The chained constructor sets the defaults first, and then the given ID replaces mID.
        /// </summary>
        internal CreateOrderActionBase(EntityDefinitions parent, string sId)
            : this(parent)
        {
            mID = sId;
        }

        public CreateOrderActionBase(EntityDefinitions parent)
            : base(parent)
        {
            mInstrument = null;
            // A new action places no instrument yet and defaults to buying.
            mOrderSide = OrderSides.Buy;
        }

        protected void CreateOrderActionDefinition_OnNameChanged(object sender, EventArgs e)
        {
            if (IsInProject())
                Parent.Project.ActivationPointsChanged(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying);
        }

        protected void CreateOrderActionDefinition_OnNameChanging(object sender, CancelableEventEventArgs e)
        {
            // A refusal from the project sets Cancel. Outside a project, Cancel is left as the
            // caller set it.
            if (IsInProject())
                e.Cancel = !Parent.Project.ActivationPointsChanging(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying);
        }

        #region ICreateOrderAction Members

        public abstract ActionTypes Type { get; }

        public IInstrumentDefinition Instrument
        {
            get { return mInstrument; }
            set
            {
                // Interfaces are compared by reference, so only the same instrument object counts
                // as unchanged.
                if (mInstrument == value)
                    return;
                // Short-circuit evaluation: outside a project the change is never offered to the
                // project, and the value is set directly.
                if (!IsInProject() || Parent.Project.ActivationPointsChanging(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying))
                {
                    mInstrument = value;
                    if (IsInProject())
                        Parent.Project.ActivationPointsChanged(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying);
                }
            }
        }

        /// <summary>
        /// Virtual so that derived actions can replace the order side behaviour.
        /// </summary>
        public virtual OrderSides OrderSide
        {
            get { return mOrderSide; }
            set
            {
                if (mOrderSide == value)
                    return;
                if (!IsInProject() || Parent.Project.ActivationPointsChanging(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying))
                {
                    mOrderSide = value;
                    if (IsInProject())
                        Parent.Project.ActivationPointsChanged(GetActivationPointDefinition(), ProjectDataChangeKinds.Modifying);
                }
            }
        }

        #endregion

        /// <summary>
        /// The activation point that owns the action
        /// </summary>
        protected internal ActivationPointDefinition GetActivationPointDefinition()
        {
            // The action's parent collection must be an ActionDefinitions, or the cast throws
            // InvalidCastException. The parent of that collection is the owning activation point.
            return ((ActionDefinitions)Parent).Parent;
        }
    }
}
