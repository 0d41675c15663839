namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    /// <summary>
    /// Represents syntax node, encapsulated ISyntaxEntity which describes some formula term
    /// </summary>
    public interface IASTNode
    {
        /// <summary>
        /// Node's name. In most cases it will contain name of the ISyntaxEntity
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// Syntax entity associated with the node
        /// </summary>
        ISyntaxEntity SyntaxEntity
        {
            get;
        }

        /// <summary>
        /// associated term's start position in the source line
        /// </summary>
        int SourceStartPosition
        {
            // Start offset of the term, relative to the node's parent rather than to the whole
            // formula.
            get;
        }

        /// <summary>
        /// Associated term's length in the source line
        /// </summary>
        int NodeSourceLength
        {
            // Number of source characters the term spans, counted from SourceStartPosition.
            get;
        }

        /// <summary>
        /// Turns the relative start into an offset in the full source line by adding up parent
        /// offsets.
        /// </summary>
        int CalculateAbsoluteSourceStartPosition();
    }

    /// <summary>
    /// Represents node which has child leaves
    /// </summary>
    public interface IASTNodeWithLeaves : IASTNode
    {
        //Leaves container
        IASTNodesContainer Leaves
        {
            // Child nodes; their start positions are relative to this node.
            get;
        }
    }
}
