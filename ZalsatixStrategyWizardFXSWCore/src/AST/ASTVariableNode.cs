/*
 * Gives IASTVariableNode a concrete type on ASTNode, and adds no members.
 */
using Zalsatix.StrategyWizard.Interfaces;

using Zalsatix.StrategyWizard.Interfaces.AST;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	internal class ASTVariableNode:ASTNode, IASTVariableNode
	{
		/// <summary>
		/// Passes entity and name unchanged to the ASTNode constructor.
		/// </summary>
		public ASTVariableNode (ISyntaxEntity entity, string name) : base (entity, name)
		{
		}
	}
}
