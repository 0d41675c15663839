/*
 * Gives IASTConstantNode a concrete type on ASTNode, and adds no members.
 */
using Zalsatix.StrategyWizard.Interfaces.AST;


namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	internal class ASTConstantNode:ASTNode, IASTConstantNode
	{
		/// <summary>
		/// Takes the concrete SyntaxEntity type rather than ISyntaxEntity, so callers must pass
		/// that type.
		/// </summary>
		public ASTConstantNode (SyntaxEntity entity, string name) : base (entity, name)
		{
        }
	}
}
