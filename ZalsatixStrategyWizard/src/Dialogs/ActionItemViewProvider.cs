/*
 * Builds the editor view for one action in an editable list. The view class is chosen by the
 * action's Type, the item is cast to the matching action interface, and every view is given the
 * project passed to the constructor.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Views;
using Zalsatix.StrategyWizard.Interfaces.Model.Actions;

namespace Zalsatix.StrategyWizard.Dialogs
{
    class ActionItemViewProvider : IItemViewProvider<IAction, IEditableListItemView>
    {
        private IStrategyProject mProject;

        public ActionItemViewProvider(IStrategyProject project)
        {
            mProject = project;
        }

        #region IItemViewProvider<IAction,IEditableListItemView> Members

        /// <summary>
        /// OpenPosition, CloseBuyOpenSell and CloseSellOpenBuy all share CreateOrderActionItemView
        /// and must implement IOpenPositionAction. A type that is not listed returns null, which
        /// callers must handle. If an item's runtime type does not match its Type, the cast throws
        /// InvalidCastException.
        /// </summary>
        public IEditableListItemView CreateItemView(IAction item)
        {
            switch( item.Type )
            {
                case ActionTypes.OpenPosition:
                case ActionTypes.CloseBuyOpenSell:
                case ActionTypes.CloseSellOpenBuy:
                    return new CreateOrderActionItemView(mProject, (IOpenPositionAction)item);
                case ActionTypes.ClosePosition:
                    return new ClosePositionActionItemView(mProject, (IClosePositionAction)item);
                case ActionTypes.ShowAlertMessage:
                    return new ShowAlertActionItemView(mProject, (IShowAlertAction)item);
                case ActionTypes.PlaySoundSignal:
                    return new PlaySoundActionItemView(mProject, (IPlaySoundAction)item);
                case ActionTypes.SendEmailMessage:
                    return new SendEmailActionItemView(mProject, (ISendEmailAction)item);
                default:
                    return null;
            }
        }

        #endregion
    }
}
