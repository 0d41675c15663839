namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Node of a variable (a model entity or its stream)
    /// </summary>
    public interface IASTVariableNode : IASTNode
    {
    }
}
