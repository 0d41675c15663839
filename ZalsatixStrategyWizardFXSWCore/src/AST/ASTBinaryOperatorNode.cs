/*
 * Gives binary-operator tree nodes their own type while keeping the base node's behaviour
 * unchanged.
 */
using Zalsatix.StrategyWizard.FXSWCore;
using Zalsatix.StrategyWizard.Interfaces.AST;
namespace Zalsatix.StrategyWizard.FXSWCore.AST {
    internal class ASTBinaryOperatorNode : ASTNodeWithLeaves, IASTBinaryOperatorNode {
        /// <summary>
        /// Passes both arguments to the base constructor and adds no state of its own.
        /// </summary>
        public ASTBinaryOperatorNode (ISyntaxEntity entity, string name) : base (entity, name) {}
    }
}
