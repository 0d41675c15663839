/*
 * Steps panel contract. It holds the selected step by index, can enable or disable each step,
 * shows error text for each step, and raises GotoPage commands.
 */
using System;

namespace Zalsatix.StrategyWizard.Interfaces
{
    enum StepPanelViewCommands
    {
        GotoPage
    }

    interface IStepPanelView : IView, IDisposable
    {
        event EventHandler<ViewCommandEventArgs<StepPanelViewCommands>> OnCommand;

        int SelectedStep 
        { 
            get; 
            set;
        }

        void EnableStep(int iStepIndex, bool Enabled);
        void SetStepError(int iStepIndex, string sErrorDescription);
    }
}
