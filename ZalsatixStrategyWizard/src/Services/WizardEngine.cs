/*
 * Runs a wizard over steps supplied by an IStepsProvider. The engine holds the current step ID and
 * a history of passed steps, and hands each Can* question to one flow strategy picked at
 * construction. The straight flow moves forward only to the next step once the current one is
 * done, while the custom flow jumps to any step that has data or is allowed. A successful move
 * updates the history through the CurrentStep setter and raises WizardStateChanged with the new
 * and the previous step.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections;

namespace Zalsatix.StrategyWizard.Services
{
    internal class WizardEngine : IEnumerable<IWizardStep>
    {
        /// <summary>
        /// Steps left behind on the way to the current one. The same list object is handed to the
        /// flow strategy, which reads it in its checks, so replacing it would leave the strategy
        /// reading the old list.
        /// </summary>
        internal List<IWizardStep> mPassedSteps;
        private IStepsProvider mProvider;
        /// <summary>
        /// Null until CurrentStep is first read, which sets it to the provider's first step ID.
        /// </summary>
        private string mCurrentStepID;
        private IWizardFlowStrategy mFlowStrategy;
        private bool mIsActive;

        public WizardEngine(IStepsProvider provider, WizardMode mode)
        {
            mProvider = provider;
            mIsActive = true;
            mPassedSteps = new List<IWizardStep>();

            // Any mode other than StraightFlow gets the custom flow. The engine itself is passed
            // as the strategy's step list, so the strategy's CanFinish enumerates steps through
            // StepsEnumerator.
            if(mode.Equals(WizardMode.StraightFlow))
            {
                mFlowStrategy = new StraightFlowStrategy(this, mPassedSteps, mProvider);
            }
            else
            {
                mFlowStrategy = new CustomFlowStrategy(this, mPassedSteps, mProvider);
            }
        }

        public bool IsActive
        {
            get
            {
                return mIsActive;
            }
        }

        /// <summary>
        /// Each Can* check reads CurrentStep, which on first use fixes the current step to the
        /// first one.
        /// </summary>
        public bool CanMovePrevious()
        {
            if(!mIsActive)
            {
                return false;
            }
            return mFlowStrategy.CanMovePrevious(CurrentStep.StepID);
        }

        public bool CanMoveNext()
        {
            if(!mIsActive)
            {
                return false;
            }
            return mFlowStrategy.CanMoveNext(CurrentStep.StepID);
        }

        public bool CanGotoStep(IWizardStep step)
        {
            if(!mIsActive)
            {
                return false;
            }
            return mFlowStrategy.CanGotoStep(CurrentStep.StepID, step);

        }

        public bool CanCancel()
        {
            if(!mIsActive)
            {
                return false;
            }
        	return mFlowStrategy.CanCancel(CurrentStep.StepID);
        }

        public bool CanFinish()
        {
            if (!mIsActive)
            {
                return false;
            }
        	return mFlowStrategy.CanFinish(CurrentStep.StepID);
        }

        public IWizardStep CurrentStep
        {
            get
            {
                if(!mIsActive)
                {
                    return null;
                }

                if(mCurrentStepID == null)
                {
                    mCurrentStepID = mProvider.GetFirstStepID();
                }

                return mProvider.GetStepByID(mCurrentStepID);
            }
            // Pushes the step being left onto the history, then drops the target from it, so going
            // back shortens the history. Example: with history [A] and current B, going to A adds
            // B to give [A, B], then removes A to give [B], and A becomes current.
            private set
            {
                IWizardStep curStep = CurrentStep;
                if (curStep != null)
                {
                    mPassedSteps.Add(curStep);
                }
                if (mPassedSteps.Contains(value))
                {
                    mPassedSteps.Remove(value);
                }
                mCurrentStepID = value.StepID;
            }
        }

        public bool GotoStep(IWizardStep step)
        {
            // The old ID is read before the move, so the event reports both the new and the
            // previous step. Before the current step is first read the old ID is still null and
            // no previous step is reported; ProjectController.Activate counts on that to load the
            // step it opens with.
            string sOldStepID = mCurrentStepID;

            if(CanGotoStep(step))
            {
                CurrentStep = step;
				// The event arguments carry the new step, then the step that was left.
				if (WizardStateChanged != null)
				{
					WizardStateChanged(this, new WizardStateChangedEventArgs(WizardStates.CurrentStepChanged, mProvider.GetStepByID(mCurrentStepID), mProvider.GetStepByID(sOldStepID)));
				}
                return true;
            }

            return false;
        }

        public bool MoveNext()
        {
            if(CanMoveNext())
            {
                // Read after CanMoveNext, which fixes the current step if it was not read yet.
                string sOldStepID = mCurrentStepID;
                string id = mProvider.GetNextStepID(mCurrentStepID);
                IWizardStep nextStep = mProvider.GetStepByID(id);
                CurrentStep = nextStep;
                if (WizardStateChanged != null)
                {
                    WizardStateChanged(this, new WizardStateChangedEventArgs(WizardStates.CurrentStepChanged, nextStep, mProvider.GetStepByID(sOldStepID)));
                }
                return true;
            }

            return false;
        }

        public bool MovePrevious()
        {
            // As in GotoStep, the old ID is read before the check, so before the current step is
            // first read it is still null.
            string sOldStepID = mCurrentStepID;

            if(CanMovePrevious())
            {
                string id = mProvider.GetPreviousStepID(mCurrentStepID);
                IWizardStep prevStep = mProvider.GetStepByID(id);
                CurrentStep = prevStep;
                if (WizardStateChanged != null)
                {
                    WizardStateChanged(this, new WizardStateChangedEventArgs(WizardStates.CurrentStepChanged, prevStep, mProvider.GetStepByID(sOldStepID)));
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancel and Finish only raise the event, passing no new step and the current step as the
        /// previous one. They change neither the current step nor the history.
        /// </summary>
        public bool Cancel()
        {
            if(CanCancel())
            {
                if(WizardStateChanged != null)
                {
                    WizardStateChanged(this, new WizardStateChangedEventArgs(WizardStates.Canceled, null, mProvider.GetStepByID(mCurrentStepID)));
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Both strategies allow Finish only when every step enumerated from the engine counts as
        /// done by IsStepWorkIsOver.
        /// </summary>
        public bool Finish()
        {
            if(CanFinish())
            {
                if(WizardStateChanged != null)
                {
                    WizardStateChanged(this, new WizardStateChangedEventArgs(WizardStates.Finished, null, mProvider.GetStepByID(mCurrentStepID)));
                }

                return true;
            }

            return false;
        }

        public event EventHandler<WizardStateChangedEventArgs> WizardStateChanged;

        public IEnumerator<IWizardStep> GetEnumerator()
        {
            return new StepsEnumerator(mProvider);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new StepsEnumerator(mProvider);
        }

        /// <summary>
        /// A step counts as done when it is optional and still empty, or when it has data that is
        /// valid; a null step counts as done. Example: optional with no data gives true, required
        /// with no data gives false, and any step with invalid data gives false.
        /// </summary>
        internal bool IsStepWorkIsOver(IWizardStep step)
        {
            if (step == null)
            {
                return true;
            }

            return step.IsOptional() && !step.HasData() || step.HasData() && step.IsValid();
        }

		/// <summary>
		/// Re-raises an event received from another sender with the engine as sender, keeping the
		/// original arguments.
		/// </summary>
		internal void OnWizardStateChanged(object sender, WizardStateChangedEventArgs evArgs)
		{
			if (WizardStateChanged != null)
			{
				WizardStateChanged(this, evArgs);
			}
		}

        /// <summary>
        /// Walks step IDs in provider order. Current is looked up through the provider on every
        /// read.
        /// </summary>
        private class StepsEnumerator : IEnumerator<IWizardStep>
        {
            private string mCurrentID;
            private IStepsProvider mProvider;

            public StepsEnumerator(IStepsProvider provider)
            {
                mProvider = provider;
                Reset();
            }

            public IWizardStep Current
            {
                get
                {
                    return mProvider.GetStepByID(mCurrentID);
                }
            }

            public void Dispose()
            {
                mProvider = null;
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return mProvider.GetStepByID(mCurrentID);
                }
            }

            /// <summary>
            /// The first call loads the first step ID. Later calls follow GetNextStepID and return
            /// false when it gives null or empty, which leaves the enumerator on the last step.
            /// </summary>
            public bool MoveNext()
            {
                if(mCurrentID == null)
                {
                    mCurrentID = mProvider.GetFirstStepID();
                }
                else
                {
                    string id = mProvider.GetNextStepID(mCurrentID);
                    if (string.IsNullOrEmpty(id))
                    {
                        return false;
                    }
                    else
                    {
                        mCurrentID = id;
                    }
                }

                return true;
            }

            /// <summary>
            /// Moves back to the position before the first step; the constructor calls this so that
            /// enumeration starts there.
            /// </summary>
            public void Reset()
            {
                mCurrentID = null;
            }
        }
    }

    /// <summary>
    /// Linear flow: moving forward needs the current step done, and jumps go only to the current
    /// step, a passed step or the next step.
    /// </summary>
    internal class StraightFlowStrategy : IWizardFlowStrategy
    {
        private IStepsProvider mProvider;
        private List<IWizardStep> mPassedSteps;
        private IEnumerable<IWizardStep> mSteps;

        public StraightFlowStrategy(IEnumerable<IWizardStep> steps, List<IWizardStep> passedSteps, IStepsProvider provider)
        {
            mPassedSteps = passedSteps;
            mProvider = provider;
            mSteps = steps;
        }

        /// <summary>
        /// Going back is allowed from any step that has steps before it, with no check on the step
        /// being left or on the target.
        /// </summary>
        public bool CanMovePrevious(string sCurrentStepID)
        {
            if (mProvider.NumberOfStepsBefore(sCurrentStepID) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Example: if the current step is required and empty, the result is false even when the
        /// next step is allowed.
        /// </summary>
        public bool CanMoveNext(string sCurrentStepID)
        {
            if (mProvider.NumberOfStepsAfter(sCurrentStepID) == 0)
            {
                return false;
            }
            
            string id = mProvider.GetNextStepID(sCurrentStepID);
            IWizardStep nextStep = mProvider.GetStepByID(id);

            return IsStepWorkIsOver(CurrentStep(sCurrentStepID)) && nextStep.IsAllowed();
        }

        /// <summary>
        /// A passed step is reachable without further checks in this method. A forward jump is
        /// limited to the immediate next step under the CanMoveNext rule.
        /// </summary>
        public bool CanGotoStep(string sCurrentStepID, IWizardStep step)
        {
            if (CurrentStep(sCurrentStepID) == step)
            {
                return true;
            }

            if (mPassedSteps.Contains(step))
            {
                return true;
            }

            string id = mProvider.GetNextStepID(sCurrentStepID);
            return step.StepID.Equals(id) && CanMoveNext(sCurrentStepID);
        }

        public bool CanCancel(string sCurrentStepID)
        {
            return CurrentStep(sCurrentStepID).IsInterruptable();
        }

        /// <summary>
        /// An empty step sequence gives true.
        /// </summary>
        public bool CanFinish(string sCurrentStepID)
        {
			foreach (IWizardStep step in mSteps)
			{
				if (!IsStepWorkIsOver(step))
				{
					return false;
				}
			}

        	return true;
        }

        private IWizardStep CurrentStep(string sCurrentStepID)
        {
            return mProvider.GetStepByID(sCurrentStepID);
        }

        internal bool IsStepWorkIsOver(IWizardStep step)
        {
            if (step == null)
            {
                return true;
            }

            return step.IsOptional() && !step.HasData() || step.HasData() && step.IsValid();
        }
    }

    /// <summary>
    /// Free flow: a neighbouring step can be reached without finishing the current one once that
    /// neighbour is in the history. Jumps reach any step that has data or is allowed.
    /// </summary>
    internal class CustomFlowStrategy : IWizardFlowStrategy
    {
        private IStepsProvider mProvider;
        private List<IWizardStep> mPassedSteps;
        private IEnumerable<IWizardStep> mSteps;

        public CustomFlowStrategy(IEnumerable<IWizardStep> steps, List<IWizardStep> passedSteps, IStepsProvider provider)
        {
            mPassedSteps = passedSteps;
            mProvider = provider;
            mSteps = steps;
        }

        public bool CanMovePrevious(string sCurrentStepID)
        {
            if (mProvider.NumberOfStepsBefore(sCurrentStepID) == 0)
            {
                return false;
            }

            string id = mProvider.GetPreviousStepID(sCurrentStepID);
            IWizardStep step = mProvider.GetStepByID(id);

            // Example: with an invalid current step, an allowed previous step gives false when it
            // is not in the history and true when it is.
            return (mPassedSteps.Contains(step) || IsStepWorkIsOver(CurrentStep(sCurrentStepID))) && step.IsAllowed();
        }

        public bool CanMoveNext(string sCurrentStepID)
        {
            if (mProvider.NumberOfStepsAfter(sCurrentStepID) == 0)
            {
                return false;
            }

            string id = mProvider.GetNextStepID(sCurrentStepID);
            IWizardStep nextStep = mProvider.GetStepByID(id);

            return (mPassedSteps.Contains(nextStep) || IsStepWorkIsOver(CurrentStep(sCurrentStepID))) && nextStep.IsAllowed();
        }

        /// <summary>
        /// Unlike the straight flow, the current step's state is not checked here, so the user can
        /// jump away from an incomplete step.
        /// </summary>
        public bool CanGotoStep(string sCurrentStepID, IWizardStep step)
        {
            if (CurrentStep(sCurrentStepID) == step)
            {
                return true;
            }

            return step.HasData() || step.IsAllowed();
        }

        public bool CanCancel(string sCurrentStepID)
        {
           return CurrentStep(sCurrentStepID).IsInterruptable();
        }

        public bool CanFinish(string sCurrentStepID)
        {
            foreach (IWizardStep step in mSteps)
            {
                if (!IsStepWorkIsOver(step))
                {
                    return false;
                }
            }

            return true;
        }

        internal bool IsStepWorkIsOver(IWizardStep step)
        {
            if (step == null)
            {
                return true;
            }

            return step.IsOptional() && !step.HasData() || step.HasData() && step.IsValid();
        }

        private IWizardStep CurrentStep(string sCurrentStepID)
        {
            return mProvider.GetStepByID(sCurrentStepID);
        }
    }
}
