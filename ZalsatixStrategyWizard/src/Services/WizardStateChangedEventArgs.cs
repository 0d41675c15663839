/*
 * Carries a wizard state change to event handlers: the new state plus the step now current and the
 * one before it, all fixed at construction and readable only through properties.
 */
using System;

namespace Zalsatix.StrategyWizard.Services
{

    /// <summary>
    /// An event args object for a wizard state change event.
    /// </summary>
    internal class WizardStateChangedEventArgs : EventArgs
    {
        IWizardStep mPreviousStep;
        IWizardStep mCurrentStep;
        WizardStates mState;

        /// <summary>
        /// The current step comes before the previous step in the argument order.
        /// </summary>
        public WizardStateChangedEventArgs(WizardStates state, IWizardStep currentStep, IWizardStep previousStep)
        {
            mState = state;
            mCurrentStep = currentStep;
            mPreviousStep = previousStep;
        }

        public IWizardStep PreviousStep
        {
            get
            { return mPreviousStep; }
        }

        public IWizardStep CurrentStep
        {
            get
            { return mCurrentStep; }
        }

        public WizardStates State
        {
            get
            { return mState; }
        }
    }
}
