namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Node of a named constant
    /// </summary>
    public interface IASTConstantNode : IASTNode
    {
    }
}
