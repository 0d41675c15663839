/*
 * Gives IASTFunctionNode a concrete type built on ASTNodeWithLeaves, and adds no members.
 */
using Zalsatix.StrategyWizard.Interfaces;

using Zalsatix.StrategyWizard.Interfaces.AST;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	internal class ASTFunctionNode:ASTNodeWithLeaves, IASTFunctionNode
	{
		/// <summary>
		/// Passes entity and name straight to the base constructor.
		/// </summary>
		public ASTFunctionNode (ISyntaxEntity entity, string name) : base (entity, name)
		{
        }
	}
}
