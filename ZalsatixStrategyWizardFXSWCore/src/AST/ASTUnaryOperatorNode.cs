/*
 * Gives IASTUnaryOperatorNode a concrete type built on ASTNodeWithLeaves, and adds no members.
 */
using Zalsatix.StrategyWizard.Interfaces;

using Zalsatix.StrategyWizard.Interfaces.AST;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	internal class ASTUnaryOperatorNode:ASTNodeWithLeaves, IASTUnaryOperatorNode
	{

		/// <summary>
		/// Passes entity and name unchanged to the base constructor.
		/// </summary>
		public ASTUnaryOperatorNode (ISyntaxEntity entity, string name) : base (entity, name)
		{
        }
	}
}
