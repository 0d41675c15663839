/*
 * Declares an ordered, enumerable node container: Append takes each node with its start index and
 * source length, and First and Last expose both ends.
 */
using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.Interfaces.AST
{
    //represents nodes container
    public interface IASTNodesContainer : IEnumerable<IASTNode>
    {
        int Count
        {
            get;
        }

        void Append(IASTNode node, int relativeStartSourceIndex, int nodeSourceLength);

        void Remove(IASTNode node);

        IASTNode Last
        {
            get;
        }

        IASTNode First
        {
            get;
        }
    }
}
