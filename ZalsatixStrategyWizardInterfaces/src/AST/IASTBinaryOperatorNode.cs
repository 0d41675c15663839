namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Binary operator node; its leaves are the left and right operands
    /// </summary>
    public interface IASTBinaryOperatorNode : IASTNodeWithLeaves
    {
    }
}
