/*
 * Looks up wizard steps by string ID. It gives the first, previous and next step IDs, counts the
 * steps before and after a step, and returns the step object itself.
 */
namespace Zalsatix.StrategyWizard.Services
{
    interface IStepsProvider
    {
        int NumberOfStepsBefore(string sStepID);
        int NumberOfStepsAfter(string sStepID);
        string GetPreviousStepID(string sStepID);
        string GetNextStepID(string sStepID);
        string GetFirstStepID();

        IWizardStep GetStepByID(string sStepID);
    }
}
