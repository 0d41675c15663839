/*
 * Wraps a step panel view so the wizard talks to one controller. Selection, enabling and error
 * messages pass straight through to the view, and commands raised by the view come back out as
 * this controller's OnCommand event. Activate and Deactivate show or remove the view in the shared
 * placement.
 */
using System;
using Zalsatix.StrategyWizard.Interfaces;

namespace Zalsatix.StrategyWizard.Controllers
{
    class StepPanelController : IController
    {
        IStepPanelView mView;
        IChildViewPlacement mPlacement;

        public StepPanelController(IStepPanelView view, IChildViewPlacement placement)
        {
            this.mView = view;
            this.mPlacement = placement;

            this.mView.OnCommand += mView_OnCommand;
        }


        private event EventHandler<ViewCommandEventArgs<StepPanelViewCommands>> mOnCommand;
        public event EventHandler<ViewCommandEventArgs<StepPanelViewCommands>> OnCommand
        {
            add
            {
                mOnCommand += value;
            }
            remove
            {
                mOnCommand -= value;
            }
        }

        public int SelectedStepIndex
        {
            get
            {
                return this.mView.SelectedStep;
            }

            set
            {
                this.mView.SelectedStep = value;
            }
        }

        public void EnableStep(int index, bool enabled)
        {
            this.mView.EnableStep(index, enabled);
        }

        public void SetStepError(int index, string sMessage)
        {
            this.mView.SetStepError(index, sMessage);
        }

        public void Activate()
        {
            this.mPlacement.PlaceChildView(mView);
        }

        public void Deactivate()
        {
            // Removes the view only while the placement still shows it, so a view that another
            // controller has placed there is left alone.
            if (this.mPlacement.ChildView == this.mView)
                this.mPlacement.RemoveChildView();
        }

        public void Dispose()
        {
            // Deactivate runs before the fields are cleared because it reads both the view and the
            // placement.
            this.Deactivate();
            this.mView = null;
            this.mPlacement = null;
        }

        void mView_OnCommand(object sender, ViewCommandEventArgs<StepPanelViewCommands> e)
        {
            // Re-raises the view's command with this controller as sender and the same arguments;
            // nothing happens when no handler is attached.
            if (this.mOnCommand != null)
                this.mOnCommand(this, e);
        }

    }
}
