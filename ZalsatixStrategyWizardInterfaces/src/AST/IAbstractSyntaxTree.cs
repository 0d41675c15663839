namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Root container of a parsed formula's nodes
    /// </summary>
    public interface IAbstractSyntaxTree : IASTNodesContainer
    {
    }
}
