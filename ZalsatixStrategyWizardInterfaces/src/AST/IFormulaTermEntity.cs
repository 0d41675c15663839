namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// What a formula term stands for: a model entity or a platform function
    /// </summary>
    public interface IFormulaTermEntity
    {
    }
}
