/*
 * Assigns concrete types to a parsed expression tree by listing every typed reading of each node
 * and keeping the readings the syntax dictionary accepts. SelectNode walks the tree recursively
 * and lazily. Constants, values and variables yield their own type plus numeric widening or
 * narrowing alternatives. Operators and functions combine their operands' readings and ask
 * mDictionary for entries that match the name, the entity type and the operand types. Readings
 * come out in a fixed order and SelectTypes keeps only the root's first one, so that order acts as
 * a preference; a node with no accepted reading throws ASTTypeSelectionException once its
 * enumeration is used up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.FXSWCore.Properties;
using Zalsatix.StrategyWizard.FXSWCore.Utils;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	class TypesSelectorForAST
	{
		/// <summary>
		/// Tree whose First node is the root that SelectTypes types; it is read only through First.
		/// </summary>
		private AbstractSyntaxTree mSourceTree;
		/// <summary>
		/// Source of accepted readings: all operator and function readings, and the extra constant
		/// and variable readings, come from its Select overloads, keyed by name, entity type and
		/// operand types.
		/// </summary>
		private ISyntaxDictionary mDictionary;

		public TypesSelectorForAST(AbstractSyntaxTree tree, ISyntaxDictionary dictionary)
		{
			mSourceTree = tree;
			mDictionary = dictionary;
		}

		#region Type selecting methods
		/// <summary>
		/// Appends the root's first reading to a new tree, using the root's source span; the
		/// other readings are not built. The selection is lazy, so a type mismatch surfaces here,
		/// during the foreach, and not when the selector is built.
		/// </summary>
		public IAbstractSyntaxTree SelectTypes()
		{
			AbstractSyntaxTree t = new AbstractSyntaxTree ();
			foreach (IASTNode node in SelectNode(mSourceTree.First))
			{
				// The root's span comes from the source node, because the reading is a newly built
				// node.
				t.Append (node, mSourceTree.First.SourceStartPosition, mSourceTree.First.NodeSourceLength);
				// Leaving after one reading abandons the whole iterator chain, so later
				// combinations are never built and no dictionary lookups are made for them.
				break;
			}
			return t;
		}

		/// <summary>
		/// Yields every accepted reading of the node's subtree as new nodes whose leaves copy the
		/// source leaves' spans. A null node, or a node kind that no branch handles, yields
		/// nothing. The interface checks run before the SyntaxEntity.Type checks, so a node that
		/// implements IASTFunctionNode is handled as a function whatever its entity type is.
		/// </summary>
		private IEnumerable<IASTNode> SelectNode (IASTNode node)
		{
			if (node != null)
			{
				if (node is IASTBinaryOperatorNode)
				{
					// Cleared by the first accepted reading and tested only after every left and
					// right combination is used up, so the throw fires only when none matched.
					bool bTypeMismatch = true;
					IASTBinaryOperatorNode bonode = (IASTBinaryOperatorNode)node;
					// A binary operator without both operands is a parse error, like the unary one below.
					if (bonode.Leaves.Count < 2)
						throw new ASTParseException(string.Format(Resources.ERR_AST_PARSING, node.Name), node.SourceStartPosition, node.NodeSourceLength);
					// The right readings are enumerated again for each left reading, in left-major
					// order. For example, a left Integer value with readings Integer, Double, Long
					// and Period and a right operand with one reading gives four lookups, in that
					// order.
					foreach (IASTNode leftMember in SelectNode (bonode.Leaves.First))
					{
						foreach (IASTNode rightMember in SelectNode (bonode.Leaves.Last)) 
						{
							// Provisional node: it keeps the source entity but records the two
							// operand reading types, which SelectBinaryOperatorNode passes to the
							// dictionary as Operands[0] and Operands[1].
							ASTBinaryOperatorNode nbonode = new ASTBinaryOperatorNode (
								new SyntaxEntity (node.SyntaxEntity.Name, node.SyntaxEntity.Type, node.SyntaxEntity.ResultType, 
								node.SyntaxEntity.Priority, ((SyntaxEntity) node.SyntaxEntity).AssociatedEntity, 
								leftMember.SyntaxEntity.ResultType, rightMember.SyntaxEntity.ResultType), node.Name);
							nbonode.Leaves.Append(leftMember, bonode.Leaves.First.SourceStartPosition, bonode.Leaves.First.NodeSourceLength);
							nbonode.Leaves.Append(rightMember, bonode.Leaves.Last.SourceStartPosition, bonode.Leaves.Last.NodeSourceLength);

							foreach (IASTNode subNode in SelectBinaryOperatorNode (nbonode))
							{
								bTypeMismatch = false;
								yield return subNode;
							}
						}

					}

					if (bTypeMismatch)
						throw new ASTTypeSelectionException (string.Format(Resources.ERR_AST_PARSE_TYPE_MISMATCH, GetOperandTypes(bonode), node.Name), node.SourceStartPosition, node.NodeSourceLength);
				}
				else if (node is IASTBracketsNode)
				{
					IASTBracketsNode bnode = (IASTBracketsNode)node;
					// Brackets pass readings through one to one and take the inner reading's
					// result type; there is no lookup and no mismatch check here, because the
					// inner node reports its own.
					foreach (IASTNode statement in SelectNode (bnode.Leaves.First))
					{
						ASTBracketsNode nbnode = new ASTBracketsNode (
							new SyntaxEntity (node.SyntaxEntity.Name, node.SyntaxEntity.Type, statement.SyntaxEntity.ResultType, 
							node.SyntaxEntity.Priority, ((SyntaxEntity) node.SyntaxEntity).AssociatedEntity), node.Name);
						nbnode.Leaves.Append(statement, bnode.Leaves.First.SourceStartPosition, bnode.Leaves.First.NodeSourceLength);
						yield return nbnode;
					}
				}
				else if (node is IASTFunctionNode)
				{
					IASTFunctionNode fnode = (IASTFunctionNode)node;
					bool bTypeMismatch = true;
					if (fnode.Leaves.Count > 0) // если есть параметры
					{
						// One lazy enumeration of readings per parameter, in leaf order.
						List<IEnumerable<IASTNode>> enumerators = new List<IEnumerable<IASTNode>>();
						foreach (IASTNode operand in fnode.Leaves)
							enumerators.Add (SelectNode (operand));
						MeterEnumerator<IASTNode> parameterMeter = new MeterEnumerator<IASTNode>(enumerators.ToArray());
						// пройти по всем 'параметрам' и найти доступные параметры. 
						parameterMeter.Reset();
						// Each step's Current holds one reading per parameter, which forms one
						// candidate signature for the lookup.
						while (parameterMeter.MoveNext())
						{
							List<PlatformValueTypes> operandTypes = new List<PlatformValueTypes>();
							foreach (IASTNode argument in parameterMeter.Current)
								operandTypes.Add(argument.SyntaxEntity.ResultType);
							ASTFunctionNode fn =
								new ASTFunctionNode(
									new SyntaxEntity(node.SyntaxEntity.Name, node.SyntaxEntity.Type, node.SyntaxEntity.ResultType,
										node.SyntaxEntity.Priority, ((SyntaxEntity) node.SyntaxEntity).AssociatedEntity,
										operandTypes.ToArray()), node.Name);
							// Walks the source leaves in step with the chosen arguments so that
							// each argument gets its parameter's source span. Pairing is by
							// position and the MoveNext result is not checked, so Current must
							// hold exactly one argument per leaf.
							IEnumerator<IASTNode> operands = fnode.Leaves.GetEnumerator();
							foreach (IASTNode argument in parameterMeter.Current)
							{
								operands.MoveNext();
								fn.Leaves.Append(argument, operands.Current.SourceStartPosition, operands.Current.NodeSourceLength);
							}
							// A signature with no dictionary match yields nothing, and the meter
							// moves on to the next combination.
							foreach (IASTNode n in SelectFunctionNode(fn))
							{
								bTypeMismatch = false;
								yield return n;
							}
						}
					} else
					{
						// A call with no arguments is looked up once, with an empty operand list.
						ASTFunctionNode fnNoParams = new ASTFunctionNode(
							new SyntaxEntity(node.SyntaxEntity.Name, node.SyntaxEntity.Type, node.SyntaxEntity.ResultType,
							node.SyntaxEntity.Priority, ((SyntaxEntity) node.SyntaxEntity).AssociatedEntity), node.Name);
						foreach (IASTNode n in SelectFunctionNode(fnNoParams))
						{
							bTypeMismatch = false;
							yield return n;
						}
					}
					if (bTypeMismatch)
						throw new ASTTypeSelectionException (string.Format(Resources.ERR_AST_PARSE_TYPE_MISMATCH, GetOperandTypes(fnode), node.Name), node.SourceStartPosition, node.NodeSourceLength);
				}
				else if (node.SyntaxEntity.Type == SyntaxEntityTypes.UnaryOperator)
				{
					// Reached by entity type rather than by interface. A unary node with no
					// operand is a parse error, not a type mismatch.
					bool bTypeMismatch = true;
					IASTUnaryOperatorNode tnode = (IASTUnaryOperatorNode)node;
					if (tnode.Leaves.Count == 0)
						throw new ASTParseException(string.Format(Resources.ERR_AST_PARSING, node.Name), node.SourceStartPosition, node.NodeSourceLength);
					// Each operand reading gives one provisional node and one lookup with that
					// single operand type.
					foreach (IASTNode operand in SelectNode(tnode.Leaves.First))
					{
						ASTUnaryOperatorNode nunode = new ASTUnaryOperatorNode (
							new SyntaxEntity (node.SyntaxEntity.Name, node.SyntaxEntity.Type, node.SyntaxEntity.ResultType, 
							node.SyntaxEntity.Priority, ((SyntaxEntity) node.SyntaxEntity).AssociatedEntity, operand.SyntaxEntity.ResultType), node.Name);
						nunode.Leaves.Append(operand, tnode.Leaves.First.SourceStartPosition, tnode.Leaves.First.NodeSourceLength);
						
						foreach (IASTNode subNode in SelectUnaryOperatorNode(nunode))
						{
							bTypeMismatch = false;
							yield return subNode;
						}
					}
					if (bTypeMismatch)
						throw new ASTTypeSelectionException(string.Format(Resources.ERR_AST_PARSE_TYPE_MISMATCH, GetOperandTypes(tnode), node.Name), node.SourceStartPosition, node.NodeSourceLength);
				}
				else if (node.SyntaxEntity.Type == SyntaxEntityTypes.Variable)
				{
					// Leaf kinds return their own reading lists and never throw a mismatch
					// themselves; the enclosing operator or function does.
					foreach (IASTNode n in SelectVariableNode((IASTVariableNode) node)) 
						yield return n;
				}
				else if (node.SyntaxEntity.Type == SyntaxEntityTypes.Constant)
				{
					foreach (IASTNode n in SelectConstantNode((IASTConstantNode) node))
						yield return n;
				}
				else if (node.SyntaxEntity.Type == SyntaxEntityTypes.Value)
				{
					foreach (IASTNode n in SelectValueNode((IASTValueNode) node))
						yield return n;
				}
			}
		}

		/// <summary>
		/// Readings in order: the constant's own type; then Double and Long for Integer, or Integer
		/// and Double for Long; then each dictionary entry with the same name and entity type. For
		/// example, an Integer constant with two dictionary matches yields five readings: Integer,
		/// Double, Long, then the two entries. The list is built in full on the first pull, so the
		/// dictionary is queried even when only the first reading is used.
		/// </summary>
		private IEnumerable<IASTNode> SelectConstantNode(IASTConstantNode astNode)
		{
			List<IASTNode> lList = new List<IASTNode>();
			lList.Add(new ASTConstantNode(
				new SyntaxEntity(
					astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, astNode.SyntaxEntity.ResultType,
					astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
				astNode.Name));
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Integer)
			{
				lList.Add(new ASTConstantNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Double,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			// The separate tests keep Double ahead of Long in the reading order.
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Integer)
			{
				lList.Add(new ASTConstantNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Long,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			// A Long is offered narrowed to Integer before it is offered widened to Double.
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Long)
			{
				lList.Add(new ASTConstantNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Integer,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Long)
			{
				lList.Add(new ASTConstantNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Double,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			// Dictionary readings take the entry's name, type, result type and priority but keep
			// the source node's AssociatedEntity.
			foreach (ISyntaxEntity se in mDictionary.Select(
				astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type))
				lList.Add(new ASTConstantNode(
							new SyntaxEntity(
								se.Name, se.Type, se.ResultType,
								se.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
							astNode.Name));

			foreach (IASTNode node in lList)
				yield return node;
		}

		/// <summary>
		/// Same widening and narrowing as constants, but values get no dictionary lookup. So a
		/// non-numeric value has exactly one reading. An Integer value may also be read as a
		/// Period (a number of bars back).
		/// </summary>
		private IEnumerable<IASTNode> SelectValueNode(IASTValueNode astNode)
		{
			List<IASTNode> lList = new List<IASTNode>();
			lList.Add(new ASTValueNode(
				new SyntaxEntity(
					astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, astNode.SyntaxEntity.ResultType,
					astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
				astNode.Name));
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Integer)
			{
				lList.Add(new ASTValueNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Double,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Integer)
			{
				lList.Add(new ASTValueNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Long,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Long)
			{
				lList.Add(new ASTValueNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Integer,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Long)
			{
				lList.Add(new ASTValueNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Double,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			// Period comes last, so any accepted numeric combination is reached ahead of it.
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Integer)
			{
				lList.Add(new ASTValueNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Period,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}

			foreach (IASTNode node in lList)
				yield return node;
		}

		/// <summary>
		/// Same reading order as constants: the own type, the Integer or Long alternatives, then
		/// dictionary entries by name and entity type with the source AssociatedEntity kept. Unlike
		/// values, there is no Period reading.
		/// </summary>
		private IEnumerable<IASTNode> SelectVariableNode(IASTVariableNode astNode)
		{
			List<IASTNode> lList = new List<IASTNode>();
			lList.Add(new ASTVariableNode(
				new SyntaxEntity(
					astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, astNode.SyntaxEntity.ResultType,
					astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
				astNode.Name));
			 
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Integer)
			{
				lList.Add(new ASTVariableNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Double,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			 
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Integer)
			{
				lList.Add(new ASTVariableNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Long,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Long)
			{
				lList.Add(new ASTVariableNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Integer,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}
			if (astNode.SyntaxEntity.ResultType == PlatformValueTypes.Long)
			{
				lList.Add(new ASTVariableNode(
					new SyntaxEntity(
						astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, PlatformValueTypes.Double,
						astNode.SyntaxEntity.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
					astNode.Name));
			}

			foreach (ISyntaxEntity se in mDictionary.Select(
				astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type))
					lList.Add(new ASTVariableNode(
							new SyntaxEntity(
								se.Name, se.Type, se.ResultType,
								se.Priority, ((SyntaxEntity)astNode.SyntaxEntity).AssociatedEntity),
							astNode.Name));

			foreach (IASTNode node in lList)
				yield return node;
		}

		/// <summary>
		/// Second stage for binary operators: it yields one node for each dictionary entry that
		/// accepts the name, the entity type and both operand types. The entry itself becomes the
		/// entity, so result type, priority and AssociatedEntity come from the dictionary. The
		/// provisional node's leaves are reused. No match yields nothing, and SelectNode then
		/// throws the mismatch.
		/// </summary>
		private IEnumerable<IASTNode> SelectBinaryOperatorNode (IASTBinaryOperatorNode astNode)
		{
			foreach (ISyntaxEntity se in mDictionary.Select(astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, astNode.SyntaxEntity.Operands[0], astNode.SyntaxEntity.Operands[1]))
			{
				ASTBinaryOperatorNode ab = new ASTBinaryOperatorNode(
					(SyntaxEntity)se, astNode.Name);
				ab.Leaves.Append(astNode.Leaves.First, astNode.Leaves.First.SourceStartPosition, astNode.Leaves.First.NodeSourceLength);
				ab.Leaves.Append(astNode.Leaves.Last, astNode.Leaves.Last.SourceStartPosition, astNode.Leaves.Last.NodeSourceLength);
				yield return ab;
			}
		}

		/// <summary>
		/// Same as the binary case, with a single operand type in the lookup and one leaf carried
		/// over.
		/// </summary>
		private IEnumerable<IASTNode> SelectUnaryOperatorNode(IASTUnaryOperatorNode astNode)
		{
			foreach (ISyntaxEntity se in mDictionary.Select(astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, astNode.SyntaxEntity.Operands[0]))
			{
				ASTUnaryOperatorNode ab = new ASTUnaryOperatorNode(
					(SyntaxEntity)se, astNode.Name);
				ab.Leaves.Append(astNode.Leaves.First, astNode.Leaves.First.SourceStartPosition, astNode.Leaves.First.NodeSourceLength);
				yield return ab;
			}
		}

		/// <summary>
		/// Reads the operand types back from the leaves rather than from Operands, so the same code
		/// serves the no-argument node, which passes an empty array.
		/// </summary>
		private IEnumerable<IASTNode> SelectFunctionNode(IASTFunctionNode astNode)
		{
			List<PlatformValueTypes> pvt = new List<PlatformValueTypes>();
			foreach (IASTNode operand in astNode.Leaves)
				pvt.Add(operand.SyntaxEntity.ResultType);
			foreach (ISyntaxEntity se in mDictionary.Select(astNode.SyntaxEntity.Name, astNode.SyntaxEntity.Type, pvt.ToArray()))
			{
				ASTFunctionNode af = new ASTFunctionNode(
					(SyntaxEntity)se, astNode.Name);
				// Leaves are re-appended with their own spans, which SelectNode copied from the
				// source leaves.
				foreach (IASTNode operand in astNode.Leaves)
					af.Leaves.Append(operand, operand.SourceStartPosition, operand.NodeSourceLength);
				yield return af;
			}
		}

		/// <summary>
		/// Lists the type of each operand's first reading, for the type mismatch message.
		/// </summary>
		private string GetOperandTypes(IASTNodeWithLeaves node)
		{
			// FirstOrDefault stops after one reading, so a leaf that has readings does not reach
			// its own mismatch check, and the selection for each leaf runs again from the start.
			return string.Join(", ", node.Leaves.Select(leaf => SelectNode(leaf).Select(n => n.SyntaxEntity.ResultType).FirstOrDefault()));
		}
		#endregion
	}
}
