namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Empty node
    /// </summary>
    public interface IASTNoneNode : IASTNode
    {
    }
}
