/*
 * Gives IASTValueNode a concrete type on ASTNode, and adds no members.
 */
using Zalsatix.StrategyWizard.Interfaces.AST;


namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	internal class ASTValueNode:ASTNode, IASTValueNode
	{
		/// <summary>
		/// Takes a concrete SyntaxEntity and passes the value string in the slot where the other
		/// nodes pass name.
		/// </summary>
		public ASTValueNode (SyntaxEntity entity, string value)  : base (entity, value)
		{
		}

	}
}
