/*
 * Wizard state values: the current step changed, canceled, or finished.
 */
namespace Zalsatix.StrategyWizard.Services
{
    public enum WizardStates
    {
        CurrentStepChanged,
        Canceled,
        Finished
    }
}
