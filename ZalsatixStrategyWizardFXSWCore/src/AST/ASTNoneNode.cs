/*
 * Gives IASTNoneNode a concrete type on ASTNode, and adds no members.
 */
using Zalsatix.StrategyWizard.Interfaces;

using Zalsatix.StrategyWizard.Interfaces.AST;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	internal class ASTNoneNode: ASTNode, IASTNoneNode
	{
		/// <summary>
		/// Passes entity and name unchanged to the ASTNode constructor.
		/// </summary>
		public ASTNoneNode (ISyntaxEntity entity, string name) : base (entity, name)
		{
        }
	}
}
