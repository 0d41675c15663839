using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using System.Text;
using System;
using Zalsatix.StrategyWizard.Interfaces;
namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
    /// <summary>
    /// Maps element of either mathematical formulae: operator, function or variable
    /// </summary>
    class SyntaxEntity : ISyntaxEntity
    {
        #region Fields
        /// <summary>
        /// Associated object, usually is a object that represents formula,
        /// if formula is not created yet, then will be created and stored in collection
        /// in the future. It is NOT used in this particular project - just a
        /// recommended way to implement such object
        /// </summary>
        private IFormulaTermEntity mTag;
        /// <summary>
        /// Operator priority
        /// </summary>
        private int mPriority;
        /// <summary>
        /// Name
        /// </summary>
        private string mName;
        /// <summary>
        /// Operands
        /// </summary>
        private ISyntaxEntityOperands mOperands;
        /// <summary>
        /// Resulting type
        /// </summary>
        private PlatformValueTypes mResultType;
        /// <summary>
        /// Type of entity
        /// </summary>
        private SyntaxEntityTypes mType;
        #endregion
        #region Constructors
        /// <summary>
        /// Creates a new instance of SyntaxEntityRepresentation class
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="type">Syntax entity type</param>
        /// <param name="resultType">Syntax entity result type</param>
        /// <param name="priority">Priority</param>
        /// <param name="operands">List with operands</param>
        public SyntaxEntity(string name, SyntaxEntityTypes type, PlatformValueTypes resultType, 
            int priority, params PlatformValueTypes[] operands) 
            : this(name, type, resultType, priority)
        {
            // The chained constructor creates mOperands first, so adding here is safe; operand
            // order is kept.
            foreach (PlatformValueTypes operand in operands)
            {
                mOperands.Add(operand);
            }
        }
        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="name">Name of syntax element</param>
        ///<param name="type">Type of syntax element</param>
        ///<param name="resultType">Result type of syntax element</param>
        ///<param name="tag">Associated entity within formula term, i.e. variable of indicator</param>
        ///<param name="priority">Entity priority</param>
        ///<param name="operands">Optional parameters</param>
        public SyntaxEntity(string name, SyntaxEntityTypes type, PlatformValueTypes resultType,
            int priority, IFormulaTermEntity tag, params PlatformValueTypes[] operands)
            : this(name, type, resultType, priority, operands)
        {
            // This runs after all operands are added by the chained constructor.
            AssociatedEntity = tag;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of syntax element</param>
        /// <param name="type">Type of syntax element</param>
        /// <param name="resultType">Result type of syntax element</param>
        /// <param name="priority">Entity priority</param>
        public SyntaxEntity(string name, SyntaxEntityTypes type, PlatformValueTypes resultType,
            int priority)
        {
            mPriority = priority;
            // The operand list always exists, even for entities with no operands.
            mOperands = new SyntaxEntityOperands();
            mName = name;
            mType = type;
            mResultType = resultType;
        }
        #endregion
        #region ISyntaxEntity interface methods
        ///<summary>
        /// Associated entity within formula term, i.e. variable of indicator
        ///</summary>
        public IFormulaTermEntity AssociatedEntity
        {
            get { return mTag; }
            internal set { mTag = value; }
        }
        /// <summary>
        /// Returns entity priority
        /// </summary>
        public int Priority
        {
            get { return mPriority; }
            set { mPriority = value; }
        }
        /// <summary>
        /// Returns name
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        /// <summary>
        /// Returns operands
        /// </summary>
        public ISyntaxEntityOperands Operands
        {
            get { return mOperands; }
        }
        /// <summary>
        /// Returns result type
        /// </summary>
        public PlatformValueTypes ResultType
        {
            get { return mResultType; }
            set { mResultType = value; }
        }
        /// <summary>
        /// Returns type
        /// </summary>
        public SyntaxEntityTypes Type
        {
            get { return mType; }
            set { mType = value; }
        }
        /// <summary>
        /// Returns string representation for the entity
        /// </summary>
        /// <returns>Formula as string</returns>
        public string AsString()
        {
            var sbResult = new StringBuilder();
            // None renders as empty text; unknown types fall to default and also render as empty
            // text.
            switch (mType)
            {
                case SyntaxEntityTypes.None:
                    return string.Empty;
                case SyntaxEntityTypes.BinaryOperator:
                    sbResult.Append(mName);
                    break;
                case SyntaxEntityTypes.Brackets:
                    sbResult.Append(mName);
                    break;
                case SyntaxEntityTypes.Constant:
                    sbResult.Append(mName);
                    break;
                case SyntaxEntityTypes.Function:
                    sbResult.Append(mName);
                    sbResult.Append("(");
                    // Each parameter is shown as a placeholder of its type; a Double and an
                    // Integer parameter on "f" give "f(0.0,0)".
                    for (int i = 0; i < mOperands.Count; i++)
                    {
                        if (i > 0)
                            sbResult.AppendFormat(",{0}", GetOperandRepr(mOperands[i]));
                        else
                            sbResult.Append(GetOperandRepr(mOperands[i]));
                    }
                    sbResult.Append(")");
                    break;
                case SyntaxEntityTypes.UnaryOperator:
                    sbResult.Append(mName);
                    break;
                case SyntaxEntityTypes.Variable:
                    sbResult.Append(mName);
                    break;
                default:
                    break;
            }
            return sbResult.ToString();
        }
        /// <summary>
        /// Returns string representation of operand
        /// </summary>
        /// <param name="operandType">Operand type</param>
        private string GetOperandRepr(PlatformValueTypes operandType)
        {
            switch (operandType)
            {
                case PlatformValueTypes.Double:
                    return "0.0";
                case PlatformValueTypes.Integer:
                    return "0";
                case PlatformValueTypes.String:
                    return "\"\"";
                default:
                    // Types without a placeholder literal render as "?".
                    return "?";
            }
        }
        #endregion
    }
}
