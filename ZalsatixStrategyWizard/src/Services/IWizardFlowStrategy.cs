/*
 * Decides which navigation actions are allowed from the current step. WizardMode names a straight
 * or a custom flow.
 */
namespace Zalsatix.StrategyWizard.Services
{
    interface IWizardFlowStrategy
    {
        bool CanMovePrevious(string sCurrentStepID);
        bool CanMoveNext(string sCurrentStepID);
        bool CanGotoStep(string sCurrentStepID, IWizardStep step);
        bool CanCancel(string sCurrentStepID);
        bool CanFinish(string sCurrentStepID);
    }

    enum WizardMode
    {
        StraightFlow,
        CustomFlow
    }
}
