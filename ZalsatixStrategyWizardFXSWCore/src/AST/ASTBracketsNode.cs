/*
 * Gives IASTBracketsNode a concrete type built on ASTNodeWithLeaves, and adds no members of its
 * own.
 */
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.AST;


namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	internal class ASTBracketsNode : ASTNodeWithLeaves, IASTBracketsNode

	{
		/// <summary>
		/// Passes entity and name unchanged to the base constructor.
		/// </summary>
		public ASTBracketsNode (ISyntaxEntity entity, string name) : base (entity, name)
		{
        }
	}
}
