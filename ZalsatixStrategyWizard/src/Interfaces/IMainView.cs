/*
 * Main window contract. It raises OnCommand for the MainViewCommands values, takes a
 * ViewCommandStates value for each command, and exposes the workspace placement that hosts child
 * views.
 */
using System;
using Zalsatix.StrategyWizard.Services;

namespace Zalsatix.StrategyWizard.Interfaces
{
    enum MainViewCommands
    {
        Exit,
        New,
        Open,
        SaveAs,
        Options,
        About
    }

    interface IMainView : IView, IDisposable
    {
        event EventHandler<ViewCommandEventArgs<MainViewCommands>> OnCommand;

        void SetCommandState(MainViewCommands command, ViewCommandStates state);

        IChildViewPlacement WorkspacePlacement { get; }
    }
}
