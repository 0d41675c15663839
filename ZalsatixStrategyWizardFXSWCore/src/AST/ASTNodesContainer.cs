using Zalsatix.StrategyWizard.FXSWCore.Utils;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.AST;
using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	//implements the container to contain the collection of node objects
	internal class ASTNodesContainer : IASTNodesContainer
	{
		//stores the list of nodes within the container
		protected List<IASTNode> mNodes;
		//stores the reference to parent node object (owner of this container)
		private ASTNode mParent;

		//construigs the container
		public ASTNodesContainer(ASTNode parent)
		{
			mParent = parent;
			mNodes = new List<IASTNode>();
		}

		//returns the reference to the owner of the container
		internal ASTNode Parent
		{
			get { return mParent; }
		}

		//returns the number of the nodes in the container
		public int Count
		{
			get { return mNodes.Count; }
		}

		//adds a node object
		public void Append(IASTNode node, int relativeStartSourceIndex, int nodeSourceLength)
		{
			((ASTNode)node).SourceStartPosition = relativeStartSourceIndex;
			((ASTNode)node).NodeSourceLength = nodeSourceLength;
			mNodes.Add(node);
		}

		//removes the node object
		public void Remove(IASTNode node)
		{
			mNodes.Remove(node);
		}

		//returns the last element of the container
		public IASTNode Last
		{
			get
			{
				// an empty container yields null instead of throwing
				if (mNodes.Count > 0)
					return mNodes[mNodes.Count - 1];
				return null;
			}
		}

		//returns the fist element of the container
		public IASTNode First
		{
			get
			{
				if (mNodes.Count > 0)
					return mNodes[0];
				return null;
			}
		}

		//returns the enumerator object to enumerate the container
		public IEnumerator<IASTNode> GetEnumerator()
		{
			return mNodes.GetEnumerator();
		}

		//returns the enumerator object to enumerate the container
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return mNodes.GetEnumerator();
		}
	}

	//implements the base class for abstract syntax tree
	//actuall AST object would consist of one attribute, representing the collection
	//container for list of the child nodes (all child nodes)
	internal class AbstractSyntaxTree : ASTNodesContainer, IAbstractSyntaxTree
	{
		/// <summary>
		/// the tree root has no parent node
		/// </summary>
		public AbstractSyntaxTree()
			: base(null)
		{
		}
	}
}
