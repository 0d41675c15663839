/*
 * Looks up a user wizard option by its WizardOptions identifier.
 */
namespace Zalsatix.StrategyWizard.Interfaces
{
    public interface IWizardOptions
    {
        IWizardOption GetByID(WizardOptions ID);
    }
}
