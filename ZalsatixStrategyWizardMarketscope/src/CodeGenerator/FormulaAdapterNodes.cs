using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator
{
    /// <summary>
    /// The node dispatch of the formula to Lua translation.
    /// </summary>
    static partial class FormulaAdapter
    {
        /// <summary>
        /// Hands a node to the generator of its kind; values, constants and any other node are
        /// written as literals.
        /// </summary>
        private static string GenerateForNode(IASTNode node, IStrategyProject project, List<StreamUsage> usedEntities, ICodeBuildErrorNotificator notificator)
        {
            if (node is IASTBinaryOperatorNode)
            {
                return GenerateForBinaryOperator((IASTBinaryOperatorNode)node, project, usedEntities, notificator);
            }

            if (node is IASTUnaryOperatorNode)
            {
                return GenerateForUnaryOperator((IASTUnaryOperatorNode)node, project, usedEntities, notificator);
            }

            if (node is IASTFunctionNode)
            {
                return GenerateForFunction((IASTFunctionNode)node, project, usedEntities, notificator);
            }

            if (node is IASTBracketsNode)
            {
                return GenerateForParenthess((IASTBracketsNode)node, project, usedEntities, notificator);
            }

            if (node is IASTVariableNode)
            {
                return GenerateForVariable((IASTVariableNode)node, project, notificator);
            }

            return GenerateForLiteral(node, project, notificator);
        }
    }
}
