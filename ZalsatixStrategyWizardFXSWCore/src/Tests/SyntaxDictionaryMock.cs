using Zalsatix.StrategyWizard.FXSWCore.AST;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
namespace Zalsatix.StrategyWizard.FXSWCore.Tests
{
    /// <summary>
    /// Test dictionary that registers operators, functions and variables directly through the base
    /// Add.
    /// </summary>
    class SyntaxDictionaryMock : ASyntaxDictionary
    {
        #region Constructors
        public SyntaxDictionaryMock()
        {
        }
        #endregion
        #region AST services
        /// <summary>
        /// Registers binary operator
        /// </summary>
        /// <param name="sOperatorName">Operator name</param>
        /// <param name="resultType">Resulting operand type</param>
        /// <param name="priority">Operator priority</param>
        /// <param name="leftOperand">Type of left operand</param>
        /// <param name="rightOperand">Type of right operand</param>
        public void AddBinaryOperator(string sOperatorName, PlatformValueTypes resultType, int priority, 
            PlatformValueTypes leftOperand, 
            PlatformValueTypes rightOperand)
        {
            base.Add(new SyntaxEntity(sOperatorName, SyntaxEntityTypes.BinaryOperator, resultType,
                priority, leftOperand, rightOperand));
        }
        /// <summary>
        /// Registers unary operator
        /// </summary>
        /// <param name="sOperatorName">Operator name</param>
        /// <param name="resultType">Resuting operand tyoe</param>
        /// <param name="priority">Operator priority</param>
        /// <param name="operand">Operand type</param>
        public void AddUnaryOperator(string sOperatorName, PlatformValueTypes resultType, int priority, 
            PlatformValueTypes operand)
        {
            base.Add(new SyntaxEntity(sOperatorName, SyntaxEntityTypes.UnaryOperator, resultType,
                priority, operand));
        }
        /// <summary>
        /// Registers function with optional parameters
        /// </summary>
        /// <param name="sName">Function name</param>
        /// <param name="resultType">Function return value type</param>
        /// <param name="parametersTypes">Function parameters types</param>
        public void AddFunction(string sName, PlatformValueTypes resultType, 
            params PlatformValueTypes[] parametersTypes)
        {
            // Functions and variables get a fixed priority of 5; parameter types are added in the
            // order given, which sets the operand order.
            var entity = new SyntaxEntity(sName, SyntaxEntityTypes.Function, resultType, 5);
            foreach (var operand in parametersTypes)
            {
                entity.Operands.Add(operand);
            }
            base.Add(entity);
        }
        /// <summary>
        /// Registers variable 
        /// </summary>
        /// <param name="sName">Variable name</param>
        /// <param name="type">Variable type</param>
        public void AddVariable(string sName, PlatformValueTypes type)
        {
            // Variables have no operands; only the name, result type and priority 5 are stored.
            base.Add(new SyntaxEntity(sName, SyntaxEntityTypes.Variable, type,
                5));
        }
        #endregion
    }
}
