/*
 * Action container: Create makes an action by type; Add and Remove return success.
 */
namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    public interface IActionDefinitions : IDefinitions
    {
        IAction Create(ActionTypes type);

        bool Add(IAction entity);

        bool Remove(IAction entity);
    }
}
