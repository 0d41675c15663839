namespace Zalsatix.StrategyWizard.Interfaces.Model.Actions
{
    /// <summary>
    /// Closes buy positions and opens a sell position
    /// </summary>
    public interface ICloseBuyAndOpenSell : IOpenPositionAction
    {
    }
}
