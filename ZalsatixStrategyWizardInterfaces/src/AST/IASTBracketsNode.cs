namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Brackets node; its leaf is the enclosed expression
    /// </summary>
    public interface IASTBracketsNode : IASTNodeWithLeaves
    {
    }
}
