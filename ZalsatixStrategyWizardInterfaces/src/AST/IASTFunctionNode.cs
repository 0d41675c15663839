namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Function call node; its leaves are the arguments
    /// </summary>
    public interface IASTFunctionNode : IASTNodeWithLeaves
    {
    }
}
