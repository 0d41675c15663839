namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Formula which gives a logical (Boolean) result, e.g. an activation point condition
    /// </summary>
    public interface ILogicalFormula : IFormula
    {
    }
}
