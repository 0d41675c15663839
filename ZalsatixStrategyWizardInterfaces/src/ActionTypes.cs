/*
 * Identifies the action an IAction performs; explicit numbers keep each value fixed regardless of
 * declaration order.
 */
using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    /// <summary>
    /// Action ID.
    /// </summary>
    public enum ActionTypes
    {
        ShowAlertMessage = 0,
        PlaySoundSignal = 1,
        SendEmailMessage = 2,
        OpenPosition = 3,
        ClosePosition = 4,
        CloseBuyOpenSell = 5,
        CloseSellOpenBuy = 6
    }
}
