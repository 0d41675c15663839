/*
 * Project window contract. It exposes three child placements (workspace, steps panel and
 * navigation panel) and a command manager, and raises OnCommand for Cancel, previous, next, Finish
 * and GotoStep.
 */
using System;
using Zalsatix.StrategyWizard.Services;

namespace Zalsatix.StrategyWizard.Interfaces
{
    enum ProjectViewCommands
    {
        Cancel,
        GoPreviousStep,
        GoNextStep,
        Finish,
        GotoStep
    }

    interface IProjectView : IView, IDisposable
    {
        event EventHandler<ViewCommandEventArgs<ProjectViewCommands>> OnCommand;
        
        IChildViewPlacement WorkspacePlacement
        {
            get;
        }

        IChildViewPlacement StepsPanelPlacement
        {
            get;
        }

        IChildViewPlacement NavigationPanelPlacement
        {
            get;
        }

        ViewCommandsManager<ProjectViewCommands> CommandManager
        {
            get;
        }
    }
}
