namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Formula which gives a numerical or a logical result, e.g. an expression
    /// </summary>
    public interface INumericalOrLogicalFormula : IFormula
    {
    }
}
