/*
 * Lets the user edit the actions of one activation point definition on copies, and writes the
 * result back to the definition only when OK is pressed. The constructor copies each action of the
 * definition into a draft list, recording which original each copy came from, and fills an
 * editable list view with the drafts. View events add, remove or refresh drafts and re-check
 * whether OK may be enabled. While the dialog is shown, project change events for the same
 * definition trigger that check too. On OK, drafts are matched back to their originals through the
 * recorded map, and originals are then updated, deleted or joined by new actions; the Copy and
 * Differ helpers dispatch on each action's interface.
 */
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Views;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zalsatix.StrategyWizard.Dialogs
{
    public partial class ActionsDialog : Form
    {
        /// <summary>
        /// Hosts one row per draft. The constructor creates it and docks it into pnlPlaceholder,
        /// and its HasErrors result decides every time whether btnOK is enabled.
        /// </summary>
        private EditableListView<IAction, IEditableListItemView> mView;
        /// <summary>
        /// Builds the row views for the list; it is given the project when the constructor creates
        /// it.
        /// </summary>
        private IItemViewProvider<IAction, IEditableListItemView> mItemViewProvider;
        private IStrategyProject mProject;
        /// <summary>
        /// The definition being edited. Its Actions collection is read to make the drafts and used
        /// as the factory for new actions; btnOK_Click updates, removes and adds its actions.
        /// </summary>
        private IActivationPointDefinition mDef;
        /// <summary>
        /// The working list shown in the view: copies of the definition's actions plus any added
        /// ones. btnOK_Click removes each matched copy from it, so afterwards it holds only the
        /// drafts that were added as new actions.
        /// </summary>
        private List<IAction> mDraftActions;
        /// <summary>
        /// The original action each copy was made from; new drafts have no entry.
        /// </summary>
        private Dictionary<IAction, IAction> mOriginals = new Dictionary<IAction, IAction>();

        public ActionsDialog(IStrategyProject project, IActivationPointDefinition def)
        {
            InitializeComponent();

            // mDef must be set before CreateActionsCopy, which reads mDef.Actions. mOriginals is
            // already initialized by its field declaration, so the copy step can fill it.
            mDef = def;
            mDraftActions = CreateActionsCopy();

            mProject = project;
            mItemViewProvider = new ActionItemViewProvider(mProject);
            mView = new EditableListView<IAction, IEditableListItemView>(mItemViewProvider);
            pnlPlaceholder.Controls.Add(mView);
            mView.Dock = DockStyle.Fill;

            // The view must exist before FillActions, which adds each draft to it.
            FillActions();

            // Copies of existing actions may already hold invalid data, so OK starts disabled if
            // the view reports errors.
            btnOK.Enabled = !mView.HasErrors();
            mView.OnItemChangesRequired += mView_OnItemChangesRequired;    
            mView.OnItemHasInvalidData += mView_OnItemHasInvalidData;
        }

        private void mProject_OnActivationPointsChanged(object sender, OnProjectDataChangedEventArgs<IActivationPointDefinition> e)
        {
            // Only changes to the definition this dialog edits matter, and they are matched by ID
            // rather than by reference.
            if (e.ChangedObject.ID == mDef.ID)
            {
                btnOK.Enabled = !mView.HasErrors();
            }
        }

        private void mView_OnItemChangesRequired(object sender, EditableListItemChangedEventArgs<IAction> e)
        {
            // AddNewRequired asks for an action type first; if the type dialog is not confirmed
            // with OK, nothing is added.
            if (e.ChangeType == ChangeTypes.AddNewRequired)
            {
                using (SelectActionTypeDialog selectActionTypeDialog = new SelectActionTypeDialog())
                {
                    if (selectActionTypeDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Created through the definition's collection so the action has the concrete
                        // type for the chosen ActionTypes value. It never joins the definition itself:
                        // the add pass of btnOK_Click adds a new action copied from it.
                        IAction newAction = mDef.Actions.Create(selectActionTypeDialog.SelectedActionType);
                        mDraftActions.Add(newAction);
                        mView.AddItem(newAction);
                        btnOK.Enabled = !mView.HasErrors();
                    }
                }
            }
            else if (e.ChangeType == ChangeTypes.RemoveRequired)
            {
                // Removing a copy leaves its entry in mOriginals. Its original then finds no match
                // in btnOK_Click and is deleted from the definition.
                mDraftActions.Remove(e.Item);
                mView.RemoveItem(e.Item);
                btnOK.Enabled = !mView.HasErrors();
            }
            else
            {
                // Every other change type refreshes the row and re-checks OK.
                mView.RefreshItem(e.Item);
                btnOK.Enabled = !mView.HasErrors();
            }
        }

        /// <summary>
        /// A row that rejected an edit keeps OK disabled.
        /// </summary>
        private void mView_OnItemHasInvalidData(object sender, EventArgs e)
        {
            btnOK.Enabled = !mView.HasErrors();
        }

        /// <summary>
        /// Applies the draft to the definition in three passes: originals matched to their copy are
        /// updated in place, unmatched originals are deleted, and drafts left unmatched are added.
        /// For example, with originals A and B and drafts A (edited) and C, A is updated, B is
        /// deleted and C is added.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Deletions are collected here and applied after the loop, so mDef.Actions is not
            // changed while it is being enumerated.
            List<IAction> deleteActions = new List<IAction>();
            bool copyFound;
            // Each original is matched to the copy made from it. The names are not compared:
            // the model keeps names unique, so a copy cannot carry its original's name.
            foreach ( IAction origAction in mDef.Actions)
            {
                // Set when the original's copy is found. An original left without a match
                // goes to deleteActions.
                copyFound = false;
                foreach (IAction draftAction in mDraftActions)
                {
                    // A new draft has no mOriginals entry, so it never matches an original here.
                    if (mOriginals.ContainsKey(draftAction) && mOriginals[draftAction] == origAction)
                    {
                        copyFound = true;
                        // The original is passed first and the draft second. An original whose
                        // draft is unchanged is left untouched.
                        if (DoesActionsDiffer(origAction, draftAction))
                            CopyAction(draftAction, origAction);
                        // Removing the matched draft leaves only unmatched drafts for the add
                        // pass. The break is needed because a List<T> enumerator throws once its
                        // list has been modified.
                        mDraftActions.Remove(draftAction);
                        break;
                    }
                }
                if (!copyFound)
                    deleteActions.Add(origAction);
            }

            foreach (IAction action in deleteActions)
            {
                mDef.Actions.Remove(action);
            }

            // Each new action is created just before it is added, so the name the model generates
            // for it is unique among the actions already added.
            foreach (IAction action in mDraftActions)
            {
                IAction newAction = mDef.Actions.Create(action.Type);
                CopyAction(action, newAction);
                mDef.Actions.Add(newAction);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ActionsDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Pairs with the subscription in ActionsDialog_Shown. Without it the project would
            // keep a reference to the closed dialog and keep calling its handler.
            mProject.OnActivationPointsChanged -= mProject_OnActivationPointsChanged;
        }

        private void ActionsDialog_Shown(object sender, EventArgs e)
        {
            // Subscribing here, not in the constructor, ties the handler to the time the dialog is
            // open.
            mProject.OnActivationPointsChanged += mProject_OnActivationPointsChanged;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the draft copies were edited, and the write-back lives in btnOK_Click, so
                // closing here drops the drafts.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                // An exception from closing goes to the shared error service instead of escaping
                // the click handler.
                ErrorHandlingService.Instance.HandleError(ex);
            }
        }


        private void FillActions()
        {
            foreach (IAction action in mDraftActions)
            {
                mView.AddItem(action);
            }
        }


        /// <summary>
        /// Builds the drafts. For each action of the definition, a new action of the same type is
        /// created through mDef.Actions, its fields are copied over, and mOriginals records the
        /// copy and its original. An action that matches none of the four interfaces, or an order
        /// action of an unlisted type, gets no draft; it is then not shown, and on OK it has no
        /// match and is deleted.
        /// </summary>
        private List<IAction> CreateActionsCopy()
        {
            List<IAction> result = new List<IAction>();
            IAction copyAction = null;
            foreach (IAction action in mDef.Actions)
            {
                // Reset on each pass so that an action matching no branch is not added with the
                // previous iteration's copy.
                copyAction = null;
                // Several action types share ICreateOrderAction, so the switch picks the type to
                // create.
                if (action is ICreateOrderAction)
                {
                    switch (action.Type) {
                        case ActionTypes.OpenPosition:
                            copyAction = mDef.Actions.Create(ActionTypes.OpenPosition);
                            break;
                        case ActionTypes.ClosePosition:
                            copyAction = mDef.Actions.Create(ActionTypes.ClosePosition);
                            break;
                        case ActionTypes.CloseBuyOpenSell:
                            copyAction = mDef.Actions.Create(ActionTypes.CloseBuyOpenSell);
                            break;
                        case ActionTypes.CloseSellOpenBuy:
                            copyAction = mDef.Actions.Create(ActionTypes.CloseSellOpenBuy);
                            break;
                        default:
                            // continue skips the add step below, so an order type not listed here
                            // gets no draft.
                            continue;
                    }
                    CopyCreateOrderAction((ICreateOrderAction)action, (ICreateOrderAction)copyAction);
                }
                else if(action is IShowAlertAction)
                {
                    copyAction = mDef.Actions.Create(ActionTypes.ShowAlertMessage);
                    CopyShowAlertAction((IShowAlertAction)action, (IShowAlertAction)copyAction);
                }
                else if(action is ISendEmailAction)
                {
                    copyAction = mDef.Actions.Create(ActionTypes.SendEmailMessage);
                    CopySendEmailAction((ISendEmailAction)action, (ISendEmailAction)copyAction);
                }
                else if(action is IPlaySoundAction)
                {
                    copyAction = mDef.Actions.Create(ActionTypes.PlaySoundSignal);
                    CopyPlaySoundAction((IPlaySoundAction)action, (IPlaySoundAction)copyAction);
                }
                if(copyAction != null)
                {
                    result.Add(copyAction);
                    mOriginals.Add(copyAction, action);
                }
            }
            return result;
        }


        /// <summary>
        /// Dispatches on the interface both actions implement and throws ArgumentException when no
        /// branch fits both, for example an alert paired with an email action. In btnOK_Click,
        /// action1 is the original and action2 is its draft.
        /// </summary>
        private bool DoesActionsDiffer(IAction action1, IAction action2)
        {
            if (action1 is ICreateOrderAction && action2 is ICreateOrderAction)
            {
                return DoesCreateOrderActionsDiffer((ICreateOrderAction)action1, (ICreateOrderAction)action2);
            }
            else if (action1 is IShowAlertAction && action2 is IShowAlertAction)
            {
                return DoesShowAlertActionsDiffer((IShowAlertAction)action1, (IShowAlertAction)action2);
            }
            else if (action1 is IPlaySoundAction && action2 is IPlaySoundAction)
            {
                return DoesPlaySoundActionsDiffer((IPlaySoundAction)action1, (IPlaySoundAction)action2);
            }
            else if (action1 is ISendEmailAction && action2 is ISendEmailAction)
            {
                return DoesSendEmailActionsDiffer((ISendEmailAction)action1, (ISendEmailAction)action2);
            }
            else
            {
                throw new ArgumentException("Arguments types must be equal");
            }
        }

        /// <summary>
        /// Uses the same dispatch as DoesActionsDiffer and writes source's fields into target; the
        /// two must be of the same kind or ArgumentException is thrown.
        /// </summary>
        private void CopyAction(IAction source, IAction target)
        {
            if (source is ICreateOrderAction && target is ICreateOrderAction)
            {
                CopyCreateOrderAction((ICreateOrderAction)source, (ICreateOrderAction)target);
            }
            else if (source is IShowAlertAction && target is IShowAlertAction)
            {
                CopyShowAlertAction((IShowAlertAction)source, (IShowAlertAction)target);
            }
            else if (source is IPlaySoundAction && target is IPlaySoundAction)
            {
                CopyPlaySoundAction((IPlaySoundAction)source, (IPlaySoundAction)target);
            }
            else if (source is ISendEmailAction && target is ISendEmailAction)
            {
                CopySendEmailAction((ISendEmailAction)source, (ISendEmailAction)target);
            }
            else
            {
                throw new ArgumentException("Arguments types must be equal");
            }
        }

        private void CopyCreateOrderAction(ICreateOrderAction source, ICreateOrderAction target)
        {
            target.Instrument = source.Instrument;
            // OrderSide is not copied for the close-buy-open-sell and close-sell-open-buy kinds.
            if (!(source is ICloseBuyAndOpenSell) &&
                !(source is ICloseSellAndOpenBuy))
            {
                target.OrderSide = source.OrderSide;
            }
            // The target is cast without a check, so when the source is an open-position action
            // the target must be one as well, or the cast throws.
            if (source is IOpenPositionAction)
            {
                IOpenPositionAction trgAction = (IOpenPositionAction)target;
                IOpenPositionAction srcAction = (IOpenPositionAction)source;
                trgAction.IsTrailingStop = srcAction.IsTrailingStop;

                // Limit, Stop and Volume each hold either a value or an entity, chosen by IsValue,
                // and only the side in use is copied. For example, a Stop with IsValue false
                // copies just its Entity.
                if (srcAction.Limit.IsValue)
                {
                    trgAction.Limit.Value = srcAction.Limit.Value;
                }
                else
                {
                    trgAction.Limit.Entity = srcAction.Limit.Entity;
                }

                if (srcAction.Stop.IsValue)
                {
                    trgAction.Stop.Value = srcAction.Stop.Value;
                }
                else
                {
                    trgAction.Stop.Entity = srcAction.Stop.Entity;
                }

                if (srcAction.Volume.IsValue)
                {
                    trgAction.Volume.Value = srcAction.Volume.Value;
                }
                else
                {
                    trgAction.Volume.Entity = srcAction.Volume.Entity;
                }

            }
        }

        private void CopyShowAlertAction(IShowAlertAction source, IShowAlertAction target)
        {
            target.AllowUserToStop = source.AllowUserToStop;
            target.Instrument = source.Instrument;
            target.Message = source.Message;
        }

        private void CopySendEmailAction(ISendEmailAction source, ISendEmailAction target)
        {
            target.Message = source.Message;
            target.Subject = source.Subject;
        }

        private void CopyPlaySoundAction(IPlaySoundAction source, IPlaySoundAction target)
        {
            target.SoundFileOption = source.SoundFileOption;
        }


        /// <summary>
        /// Checks Type, Instrument and OrderSide, then for open-position actions the trailing-stop
        /// flag and Limit, Stop and Volume. For each of those three, a switch between value and
        /// entity counts as a difference before the stored side is compared: Limit value 10 against
        /// Limit value 10 is equal, but value 10 against an entity is not.
        /// </summary>
        private bool DoesCreateOrderActionsDiffer(ICreateOrderAction action1, ICreateOrderAction action2)
        {

            if (action1.Type != action2.Type)
            {
                return true;
            }
            if (action2.Instrument != action1.Instrument)
            {
                return true;
            }
            if (action2.OrderSide != action1.OrderSide)
            {
                return true;
            }
            if (action1 is IOpenPositionAction)
            {
                // trgAction is action1 and srcAction is action2, whatever the names say; none of
                // the comparisons depends on the order.
                IOpenPositionAction trgAction = (IOpenPositionAction)action1;
                IOpenPositionAction srcAction = (IOpenPositionAction)action2;

                if (srcAction.IsTrailingStop != trgAction.IsTrailingStop)
                {
                    return true;
                }

                if (trgAction.Limit.IsValue != srcAction.Limit.IsValue)
                {
                    return true;
                }
                else
                {
                    if (trgAction.Limit.IsValue)
                    {
                        if (srcAction.Limit.Value != trgAction.Limit.Value)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (srcAction.Limit.Entity != trgAction.Limit.Entity)
                        {
                            return true;
                        }
                    }
                }

                if (trgAction.Stop.IsValue != srcAction.Stop.IsValue)
                {
                    return true;
                }
                else
                {
                    if (trgAction.Stop.IsValue)
                    {
                        if (srcAction.Stop.Value != trgAction.Stop.Value)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (srcAction.Stop.Entity != trgAction.Stop.Entity)
                        {
                            return true;
                        }
                    }
                }

                if (trgAction.Volume.IsValue != srcAction.Volume.IsValue)
                {
                    return true;
                }
                else
                {
                    if (trgAction.Volume.IsValue)
                    {
                        if (srcAction.Volume.Value != trgAction.Volume.Value)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (srcAction.Volume.Entity != trgAction.Volume.Entity)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the same three fields that CopyShowAlertAction writes, so right after a copy
        /// this returns false.
        /// </summary>
        private bool DoesShowAlertActionsDiffer(IShowAlertAction action1, IShowAlertAction action2)
        {
            if (action2.AllowUserToStop != action1.AllowUserToStop)
            {
                return true;
            }
            if (action2.Instrument != action1.Instrument)
            {
                return true;
            }
            if (action2.Message != action1.Message)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the same two fields that CopySendEmailAction writes, so right after a copy this
        /// returns false.
        /// </summary>
        private bool DoesSendEmailActionsDiffer(ISendEmailAction action1, ISendEmailAction action2)
        {
            if (action2.Message != action1.Message)
            {
                return true;
            }
            if (action2.Subject != action1.Subject)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the one field that CopyPlaySoundAction writes, so right after a copy this
        /// returns false.
        /// </summary>
        private bool DoesPlaySoundActionsDiffer(IPlaySoundAction action1, IPlaySoundAction action2)
        {
            if (action2.SoundFileOption != action1.SoundFileOption)
            {
                return true;
            }
            return false;
        }
    }
}
