using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.AST;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
    /// <summary>
    /// Base syntax-tree node: it holds a name, the syntax entity, and the span in the source text.
    /// </summary>
    internal abstract class ASTNode :IASTNode
    {
        #region Внутренние поля
        private ASTNodesContainer mParent;
        protected string mName;
        private ISyntaxEntity mSyntaxEntity;
        private int mStart;
        private int mLength;
        #endregion

        public ASTNode(ISyntaxEntity syntaxEntity, string name)
        {
            mSyntaxEntity = syntaxEntity;
            mName = name;
            // A new node has no parent; the code shown never sets one.
            mParent = null;
        }

        #region Реализация полей интерфейса
        #region IASTNode

        //Очень спорное поле, хотя интересная идея, если достучаться до него конвертера и получить его имена
        internal ASTNodesContainer Parent
        {
            get { return mParent; }
        }
        
        public string Name
        {
            get { return mName; }
        }

        public ISyntaxEntity SyntaxEntity
        {
            get { return mSyntaxEntity; }
        }

        /// <summary>
        /// Start offset and length are set only inside the assembly, by whoever parses the text,
        /// and both are zero until then.
        /// </summary>
        public int SourceStartPosition
        {
            get
            {
                return mStart;
            }
            internal set
            {
                mStart = value;
            }
        }

        public int NodeSourceLength
        {
            get
            {
                return mLength;
            }
            internal set
            {
                mLength = value;
            }
        }

        /// <summary>
        /// The parser stores every node's start as an offset in the whole source line, so the
        /// stored start is already the absolute one.
        /// </summary>
        public int CalculateAbsoluteSourceStartPosition()
        {
            return mStart;
        }

        #endregion
        #endregion
    }
}
