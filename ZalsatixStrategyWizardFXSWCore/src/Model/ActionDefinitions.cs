/*
 * Holds the actions of a single activation point, builds new action objects by type and checks
 * each stored action for missing data. The list takes its project from the activation point's own
 * parent. Every mutation goes through the project's change-request and change-notification pair,
 * so the project can refuse a change before it happens and learns of it once it is done.
 * Validation walks the whole list, raises one validation error event per failing action and only
 * then reports the overall result.
 */
using System;
using System.Collections.Generic;

using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// Action list owned by one activation point. Add and Remove are reported to the project as
    /// Modifying changes of that activation point, not of the action.
    /// </summary>
    internal class ActionDefinitions : EntityDefinitions, IActionDefinitions
    {
        /// <summary>
        /// Owning activation point; its IsInProject state decides whether Add and Remove consult
        /// the project at all.
        /// </summary>
        ActivationPointDefinition mParent;

        internal ActivationPointDefinition Parent { get { return mParent; } }

        /// <summary>
        /// The base list is bound to the project reached through parent.Parent, so the activation
        /// point must already have a parent when this list is built.
        /// </summary>
        public ActionDefinitions(ActivationPointDefinition parent): base(parent.Parent.Project)
        {
            mParent = parent;
        }

        /// <summary>
        /// Returns a new action of the requested kind, constructed with this list as its owner;
        /// Create itself does not call Add.
        /// </summary>
        public IAction Create(ActionTypes type)
        {
            switch (type)
            {
                case ActionTypes.OpenPosition:
                    return new OpenPositionActionDefinition(this);
                case ActionTypes.ClosePosition:
                    return new ClosePositionActionDefinition(this);
                case ActionTypes.CloseBuyOpenSell:
                    return new CloseBuyOpenSellPositionActionDefinition(this);
                case ActionTypes.CloseSellOpenBuy:
                    return new CloseSellOpenBuyPositionActionDefinition(this);
                case ActionTypes.PlaySoundSignal:
                    return new PlaySoundActionDefinition(this);
                case ActionTypes.SendEmailMessage:
                    return new SendEmailActionDefinition(this);
                case ActionTypes.ShowAlertMessage:
                    return new ShowAlertActionDefinition(this);
            }

            // Any ActionTypes value without a case yields null, so callers must check the result.
            return null;
        }

        public bool Add(IAction entity)
        {
            // Outside a project the action is added with no notification; inside one, a refused
            // ActivationPointsChanging returns false and leaves the list unchanged.
            if (!mParent.IsInProject() || mProject.ActivationPointsChanging(mParent, ProjectDataChangeKinds.Modifying))
            {
                base.Add(entity as ModelEntity);
                // Notified only after the base list has changed, so listeners see the new
                // contents.
                if (mParent.IsInProject())
                    mProject.ActivationPointsChanged(mParent, ProjectDataChangeKinds.Modifying);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same gating as Add: a project veto returns false without removing anything.
        /// </summary>
        public bool Remove(IAction entity)
        {
            if (!mParent.IsInProject() || mProject.ActivationPointsChanging(mParent, ProjectDataChangeKinds.Modifying))
            {
                base.Remove(entity as ModelEntity);
                if (mParent.IsInProject())
                    mProject.ActivationPointsChanged(mParent, ProjectDataChangeKinds.Modifying);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only if no action failed; checking continues after a failure so that every
        /// invalid action gets its own error event.
        /// </summary>
        public override bool Validate()
        {
            bool bInvalidFound = false;
            foreach (ModelEntity me in mEntities)
            {
                switch ((me as IAction).Type)
                {
                    case ActionTypes.OpenPosition:
                    case ActionTypes.CloseBuyOpenSell:
                    case ActionTypes.CloseSellOpenBuy:
                        OpenPositionActionBase openPositionBase = me as OpenPositionActionBase;
                        // Volume must be a non-zero fixed value or reference an entity; Stop and
                        // Limit may hold any fixed value, but when not fixed they need an entity.
                        // Example: Volume fixed at 0 fails even with an instrument set.
                        if (openPositionBase.Instrument == null ||
                            (
                            (openPositionBase.Volume.IsValue && openPositionBase.Volume.Value == 0) ||
                            (!openPositionBase.Volume.IsValue && openPositionBase.Volume.Entity == null) ||

                            (!openPositionBase.Stop.IsValue && openPositionBase.Stop.Entity == null) ||
                            (!openPositionBase.Limit.IsValue && openPositionBase.Limit.Entity == null)
                            ))
                        {
                            bInvalidFound = true;
                            FireOnValidationError(new ValidationErrorEvArgs(me, string.Format(Properties.Resources.ERR_INVALID_ENTITY_DATA, me.Name)));
                        }
                        break;
                    case ActionTypes.ClosePosition:
                        // ClosePosition is checked only for an instrument.
                        CreateOrderActionBase createOrderBase = me as CreateOrderActionBase;
                        if (createOrderBase.Instrument == null)
                        {
                            bInvalidFound = true;
                            FireOnValidationError(new ValidationErrorEvArgs(me, string.Format(Properties.Resources.ERR_INVALID_ENTITY_DATA, me.Name)));
                        }
                        break;
                    case ActionTypes.PlaySoundSignal:
                        PlaySoundActionDefinition playSoundEntity = me as PlaySoundActionDefinition;
                        // Any option other than SelectedByUser or SelectedByUserForActivationPoint
                        // counts as unset.
                        if (playSoundEntity.SoundFileOption != SoundFileOptions.SelectedByUser &&
                            playSoundEntity.SoundFileOption != SoundFileOptions.SelectedByUserForActivationPoint)
                        {
                            bInvalidFound = true;
                            FireOnValidationError(new ValidationErrorEvArgs(me, string.Format(Properties.Resources.ERR_INVALID_ENTITY_DATA, me.Name)));
                        }
                        break;
                    case ActionTypes.SendEmailMessage:
                        SendEmailActionDefinition sendEmailEntity = me as SendEmailActionDefinition;
                        // Null and whitespace-only text are treated alike: a Subject of "   "
                        // trims to empty and fails.
                        if (String.IsNullOrEmpty((sendEmailEntity.Message ?? String.Empty).Trim()) ||
                            String.IsNullOrEmpty((sendEmailEntity.Subject ?? String.Empty).Trim()))
                        {
                            bInvalidFound = true;
                            FireOnValidationError(new ValidationErrorEvArgs(me, string.Format(Properties.Resources.ERR_INVALID_ENTITY_DATA, me.Name)));
                        }
                        break;
                    case ActionTypes.ShowAlertMessage:
                        ShowAlertActionDefinition showAlertEntity = me as ShowAlertActionDefinition;
                        // An alert needs both an instrument and non-blank message text; actions of
                        // a type without a case here always pass.
                        if (showAlertEntity.Instrument == null ||
                            String.IsNullOrEmpty((showAlertEntity.Message ?? String.Empty).Trim()))
                        {
                            bInvalidFound = true;
                            FireOnValidationError(new ValidationErrorEvArgs(me, string.Format(Properties.Resources.ERR_INVALID_ENTITY_DATA, me.Name)));
                        }
                        break;
                }
            }
            return !bInvalidFound;
        }
    }
}
