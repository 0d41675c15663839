/*
 * Base for syntax-tree nodes that own child nodes: each instance builds its own ASTNodesContainer
 * at construction and exposes it through Leaves as the interface type.
 */
using Zalsatix.StrategyWizard.Interfaces.AST;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
    internal abstract class ASTNodeWithLeaves : ASTNode, IASTNodeWithLeaves
    {
        #region Внутренние поля
        //В поле Parent ложится родительский контейнер, в котором этот узел содержится
        private ASTNodesContainer mLeaves;
        #endregion
        public ASTNodeWithLeaves(ISyntaxEntity entity, string name)
            : base(entity, name)
        {
            // The container is given this node when it is created, and the field is set only here,
            // so Leaves is never null after construction.
            mLeaves = new ASTNodesContainer(this);
        }

        #region Реализация интерфейса
        #region Реализация полей интерфейса
        public IASTNodesContainer Leaves
        {
            get { return mLeaves; }
        }
        #endregion
        #endregion
    }
}
