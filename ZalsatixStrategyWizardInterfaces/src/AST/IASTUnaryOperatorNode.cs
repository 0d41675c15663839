namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Unary operator node; its one leaf is the operand
    /// </summary>
    public interface IASTUnaryOperatorNode : IASTNodeWithLeaves
    {
    }
}
