namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Node of a literal value
    /// </summary>
    public interface IASTValueNode : IASTNode
    {
    }
}
