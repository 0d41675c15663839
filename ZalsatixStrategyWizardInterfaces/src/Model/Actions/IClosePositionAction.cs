namespace Zalsatix.StrategyWizard.Interfaces.Model.Actions
{
    /// <summary>
    /// This interface describes closing of positions
    /// </summary>
    public interface IClosePositionAction : ICreateOrderAction
    {
    }
}
