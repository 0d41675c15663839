namespace Zalsatix.StrategyWizard.Interfaces.Model.Actions
{
    /// <summary>
    /// Closes sell positions and opens a buy position
    /// </summary>
    public interface ICloseSellAndOpenBuy : IOpenPositionAction
    {
    }
}
