/*
 * Turns an expression string into an abstract syntax tree using the syntax dictionary: the
 * dictionary's function and operator names become lexemes for the Lexer, its tokens are turned
 * into nodes by CreateAST, and TypesSelectorForAST then assigns types to the finished tree.
 * CreateAST dispatches each token to a Process method, and those for functions, brackets and
 * sub-expressions recurse on the token's child tokens. Operator precedence is handled by a stack
 * of ASTContext objects, one per nesting level, each remembering the chain of open operators on
 * its right branch. Errors are reported through the ASTParsingError event, and Parse then returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zalsatix.StrategyWizard.FXSWCore.Exceptions;
using Zalsatix.StrategyWizard.FXSWCore.Properties;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	/// <summary>
	/// Summary description for ASTParser.
	/// </summary>
	internal class ASTParser : IASTParser
	{
		#region Private members

		/// <summary>
		/// Source of every function, operator, variable and constant name; it is looked up by token
		/// text during parsing.
		/// </summary>
		private ISyntaxDictionary mSyntaxDictionary;
		/// <summary>
		/// Tree built by the latest Parse call; it is replaced on each call and then by the typed
		/// tree from TypesSelectorForAST.
		/// </summary>
		private AbstractSyntaxTree mTree = null;
		/// <summary>
		/// One context per nesting level being parsed: the bottom one is for the tree root, and
		/// each function, bracket or sub-expression pushes its own while its child tokens are
		/// parsed.
		/// </summary>
		private Stack<ASTContext> mContextsStack = new Stack<ASTContext>();

		#endregion
	
		#region Constructor(s)

		/// <summary>
		///		Creates new instance of ASTParser
		/// </summary>
		/// <param name="dictionary"></param>
		public ASTParser(ISyntaxDictionary dictionary)
		{
			mSyntaxDictionary = dictionary;
		}

		#endregion

		#region IASTParser Members

		/// <summary>
		///		Parses expression
		/// </summary>
		/// <param name="sExpression"></param>
		/// <returns></returns>
		public IAbstractSyntaxTree Parse(string sExpression)
		{
			try
			{
				Lexer lexer;
				TokenNavigator tokensNavigator;

				// Rebuilt on every call, so changes to the dictionary between calls reach the
				// lexer.
				List<string> syntaxEntitiesDictionary = CreateTokensDictionary(mSyntaxDictionary);

				lexer = new Lexer(sExpression, syntaxEntitiesDictionary);
				mTree = new AbstractSyntaxTree();
				// The root context must be on the stack before CreateAST, because every Process
				// method starts by peeking at the top context.
				mContextsStack.Push(new ASTContext(mTree));
				tokensNavigator = lexer.CreateTokensNavigator();
				CreateAST(mTree, tokensNavigator);

				TypesSelectorForAST typesSelector = new TypesSelectorForAST(mTree, mSyntaxDictionary);
				// Type selection returns a tree that replaces the untyped one built above.
				mTree = (AbstractSyntaxTree)typesSelector.SelectTypes();

				return mTree;
			}
			catch (LexerException e)
			{
				if (ASTParsingError != null)
				{
					// The end position is inclusive: an error at position 5 with length 3 is
					// reported as 5..7.
					ASTParsingError(this, new ASTParsingErrorEventArgs(
						sExpression, e.Message, 
						e.SourcePosition, e.SourcePosition + e.Length - 1));
				}
				// With no subscriber the failure shows only as the null result.
				return null;
			}
			catch (ASTParseException e)
			{
				if (ASTParsingError != null)
				{
					ASTParsingError(this, new ASTParsingErrorEventArgs(sExpression,
						e.Message, e.SourcePosition, e.SourcePosition + e.Length - 1));
				}
				return null;
			}
			catch (OperationCanceledException)
			{
				// Cancellation returns null without raising ASTParsingError.
				return null;
			}
			finally
			{
				// The contexts of this call, including those left by an error inside a function
				// or brackets, are dropped so the next call starts from an empty stack.
				mContextsStack.Clear();
			}
		}

		/// <summary>
		/// Parsing error event
		/// </summary>
		public event EventHandler<ASTParsingErrorEventArgs> ASTParsingError;

		#endregion

		#region Private methods

		/// <summary>
		///		Creates AST
		/// </summary>
		/// <param name="ast"></param>
		/// <param name="tokensNavigator"></param>
		private void CreateAST(IASTNodesContainer ast, TokenNavigator tokensNavigator)
		{
			// Walks one level of tokens in order; prevType is local, so the adjacency check below
			// only compares tokens of the same level.
			Token token = tokensNavigator.GetNextToken();
			TokenTypes prevType = TokenTypes.None;
			while (token != null)
			{
				switch (token.Type)
				{
					// Tokens of type None are skipped and leave prevType unchanged.
					case TokenTypes.None:
						break;

					case TokenTypes.Operator:
						ProcessOperator(token, ast, tokensNavigator);
						prevType = TokenTypes.Operator;
						break;

					case TokenTypes.Literal:
						// Outside a function's argument list an operand must start the level or
						// follow an operator, so "a b" fails; inside a function, adjacent child
						// tokens are appended side by side as separate leaves.
						if (!IsASTParentIsFunction(ast))
						{
							if (prevType != TokenTypes.None && prevType != TokenTypes.Operator)
							{
								throw new ASTParseException(string.Format(Resources.ERR_PARSER_SYNTAX_ERROR, token.SourcePosition, token.Data, GetBinaryOperatorNames()), token.SourcePosition, token.Data.Length);
							}
						}
						ProcessLiteral(token, ast, tokensNavigator);
						prevType = TokenTypes.Literal;
						break;

					case TokenTypes.Expression:
						if (!IsASTParentIsFunction(ast))
						{
							if (prevType != TokenTypes.None && prevType != TokenTypes.Operator)
							{
								throw new ASTParseException(string.Format(Resources.ERR_PARSER_SYNTAX_ERROR, token.SourcePosition, token.Data, GetBinaryOperatorNames()), token.SourcePosition, token.Data.Length);
							}
						}
						ProcessExpression(token, ast, tokensNavigator);
						prevType = TokenTypes.Expression;
						break;

					case TokenTypes.Function:
						if (!IsASTParentIsFunction(ast))
						{
							if (prevType != TokenTypes.None && prevType != TokenTypes.Operator)
							{
								throw new ASTParseException(string.Format(Resources.ERR_PARSER_SYNTAX_ERROR, token.SourcePosition, token.Data, GetBinaryOperatorNames()), token.SourcePosition, token.Data.Length);
							}
						}
						ProcessFunction(token, ast, tokensNavigator);
						prevType = TokenTypes.Function;
						break;

					case TokenTypes.Parenthess:
						if (!IsASTParentIsFunction(ast))
						{
							if (prevType != TokenTypes.None && prevType != TokenTypes.Operator)
							{
								throw new ASTParseException(string.Format(Resources.ERR_PARSER_SYNTAX_ERROR, token.SourcePosition, token.Data, GetBinaryOperatorNames()), token.SourcePosition, token.Data.Length);
							}
						}
						ProcessParenthess(token, ast, tokensNavigator);
						prevType = TokenTypes.Parenthess;
						break;
					default:
						// Any other token type is a syntax error.
						throw new ASTParseException(string.Format(Resources.ERR_PARSER_SYNTAX_ERROR, token.SourcePosition, token.Data, GetBinaryOperatorNames()), token.SourcePosition, token.SourcePosition + token.Data.Length);
				}
				token = tokensNavigator.GetNextToken();
			}
		}

		/// <summary>
		///		Checks if AST node parent is function
		/// </summary>
		/// <param name="ast"></param>
		/// <returns></returns>
		private bool IsASTParentIsFunction(IASTNodesContainer ast)
		{
			// The tree itself is the top level and has no parent node.
			if (ast is IAbstractSyntaxTree) return false;
			// Any other container is the leaves of a node, and that node's syntax entity decides.
			return ((ASTNodesContainer)ast).Parent.SyntaxEntity.Type == SyntaxEntityTypes.Function;
		}

		/// <summary>
		///		Processes operator typed token
		/// </summary>
		/// <param name="token"></param>
		/// <param name="ast"></param>
		/// <param name="tokensNavigator"></param>
		private void ProcessOperator(Token token, IASTNodesContainer ast, TokenNavigator tokensNavigator)
		{
			// Several entities may share one name (for example a binary and a unary minus); the
			// first one in dictionary order that fits the token's position is used.
			ISyntaxEntities se = mSyntaxDictionary.FindAll(token.Data);
			bool bFound = false;
			foreach (ISyntaxEntity entity in se)
			{
				Token prevToken = tokensNavigator.PeekPreviousToken();
				if (entity.Type == SyntaxEntityTypes.BinaryOperator)
				{
					// A binary operator needs an operand before it, so the previous token must
					// exist and not be an operator.
					if (prevToken != null && prevToken.Type != TokenTypes.Operator)
					{
						if (prevToken.Type == TokenTypes.Operator)
						{
							throw new ASTParseException(string.Format(Resources.ERR_AST_PARSING,
								entity.Type.ToString()), token.SourcePosition, token.Data.Length);
						}
						else
						{
							ASTBinaryOperatorNode astBinaryOperatorNode =
								new ASTBinaryOperatorNode((SyntaxEntity)entity, entity.Name);

							ASTContext context = mContextsStack.Peek();
							// Finds where the operator belongs by precedence: for "1 + 2 * 3",
							// when * (higher priority) arrives, + is still open, so * goes into
							// +'s leaves; for "2 * 3 + 1", * is popped and + goes back to the
							// root.
							IASTNodesContainer container = context.SeekASTContextContainer(entity.Priority);

							// The last node of that container becomes the left operand: it is
							// moved out of the container and into the operator's leaves before the
							// operator takes its place.
							IASTNode prevNode = container.Last;
							if (prevNode != null)
							{
								container.Remove(prevNode);
								astBinaryOperatorNode.Leaves.Append(prevNode, prevNode.SourceStartPosition, prevNode.NodeSourceLength);
							}

							container.Append(astBinaryOperatorNode, token.SourcePosition, token.Data.Length);
							// The operator now tops the right branch, so the next operand is
							// appended to its leaves.
							context.SetASTContextContainer(astBinaryOperatorNode, entity.Priority);
							bFound = true;
							break;
						}
					}
				}
				else if (entity.Type == SyntaxEntityTypes.UnaryOperator)
				{
					// A unary operator is accepted only at the start of a level or right after
					// another operator, as in "-2" or "1 + -2".
					if (prevToken == null || prevToken.Type == TokenTypes.Operator)
					{
						ASTContext context = mContextsStack.Peek();
						IASTNodesContainer container = context.GetASTContextContainer();
						ASTUnaryOperatorNode astUnaryOperatorNode =
							new ASTUnaryOperatorNode((SyntaxEntity)entity, entity.Name);

						container.Append(astUnaryOperatorNode, token.SourcePosition, token.Data.Length);
						// The unary node stays open until the next binary operator, whose
						// SeekASTContextContainer pops it, so in "-2 + 3" the unary node becomes
						// the left operand of +.
						context.SetASTContextContainer(astUnaryOperatorNode, entity.Priority);
						bFound = true;
						break;
					}
				}
			}
			// Also reached when the name exists but no entity fits the position, such as a
			// binary-only operator at the start.
			if (!bFound)
			{
				throw new ASTParseException(string.Format(Resources.ERR_AST_UNKNOWN_OPERATOR, 
					token.Data), token.SourcePosition, token.Data.Length);
			}
		}

		/// <summary>
		///		Processes literal typed token
		/// </summary>
		/// <param name="token"></param>
		/// <param name="ast"></param>
		/// <param name="tokensNavigator"></param>
		private void ProcessLiteral(Token token, IASTNodesContainer ast, TokenNavigator tokensNavigator)
		{
			ISyntaxEntities se = mSyntaxDictionary.FindAll(token.Data);
			PlatformValueTypes type = PlatformValueTypes.String, valueType;
			ISyntaxEntity varEntity = null, constantEntity = null;
			// The loop stops at the first entity that is a variable or a constant, so dictionary
			// order decides when a name has both.
			foreach (ISyntaxEntity entity in se)
			{
				if (entity.Type == SyntaxEntityTypes.Variable)
				{
					varEntity = entity;
					break;
				}
				else if (entity.Type == SyntaxEntityTypes.Constant)
				{
					constantEntity = entity;
					break;
				}
			}

			ASTContext context = mContextsStack.Peek();
			IASTNodesContainer container = context.GetASTContextContainer();
			// A dictionary constant wins over any attempt to read the text as a value.
			if (constantEntity != null)
			{
				container.Append(new ASTConstantNode((SyntaxEntity)constantEntity, token.Data), token.SourcePosition, token.Data.Length);
			}
			else
			{
				if (varEntity == null)
				{
					string value = token.Data;
					// Text in double quotes is a string value with the quotes stripped: "\"abc\""
					// gives abc.
					if (token.Data.StartsWith("\"") && token.Data.EndsWith("\""))
					{
						type = PlatformValueTypes.String;
						value = token.Data.Substring(1, token.Data.Length - 2);
					}
					else
					{
						int nInteger;
						// Integer is tried before double: "42" becomes Integer, while "1.5" and
						// "1e3" fail int.TryParse and become Double via the invariant culture.
						if (int.TryParse(token.Data, out nInteger))
						{
							type = PlatformValueTypes.Integer;
						}
						else
						{
							double dbl;
							if (double.TryParse(token.Data, NumberStyles.Float, CultureInfo.InvariantCulture, out dbl))
							{
								type = PlatformValueTypes.Double;
							}
							else
							{
								// Text that is not in the dictionary, not quoted and not numeric
								// is treated as an unknown variable name.
								throw new ASTParseException(string.Format(Resources.ERR_AST_INVALID_VAR_NAME, 
									token.Data), token.SourcePosition, token.Data.Length);
							}
						}
					}
					// The new entity is named with the raw token text, quotes included, while the
					// node value holds the unquoted text.
					container.Append(new ASTValueNode(new SyntaxEntity(token.Data,
						SyntaxEntityTypes.Value, type, 0), value), token.SourcePosition, token.Data.Length);
				}
				else
				{
					container.Append(new ASTVariableNode((SyntaxEntity)varEntity, token.Data), token.SourcePosition, token.Data.Length); 
				}					
			}
		}

		/// <summary>
		///		Processes function typed token
		/// </summary>
		/// <param name="token"></param>
		/// <param name="ast"></param>
		/// <param name="tokensNavigator"></param>
		private void ProcessFunction(Token token, IASTNodesContainer ast, TokenNavigator tokensNavigator)
		{
			ISyntaxEntities se = mSyntaxDictionary.FindAll(token.Data);
			bool bFound = false;
			foreach (ISyntaxEntity entity in se)
			{
				// Functions are matched by name and argument count, so overloads with different
				// operand counts can share a name; a name with no matching count raises the
				// unknown-function error.
				if (entity.Type == SyntaxEntityTypes.Function && entity.Operands.Count == token.ChildrenCount)
				{
					ASTContext context = mContextsStack.Peek();
					IASTNodesContainer container = context.GetASTContextContainer();
					ASTFunctionNode astFunctionNode = 
						new ASTFunctionNode((SyntaxEntity)entity, token.Data);

					container.Append(astFunctionNode, token.SourcePosition, token.Data.Length);

					// Arguments are parsed in a fresh context rooted at the function's leaves, so
					// operators inside cannot attach outside the call.
					mContextsStack.Push(new ASTContext(astFunctionNode.Leaves));
					CreateAST(astFunctionNode.Leaves, token.CreateChildTokensNavigator());
					mContextsStack.Pop();

					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
				throw new ASTParseException(string.Format(Resources.ERR_AST_UNKNOWN_FUNCTION, 
					token.Data), token.SourcePosition, token.Data.Length);
			}
		}

		/// <summary>
		///		Processes expression typed token
		/// </summary>
		/// <param name="token"></param>
		/// <param name="ast"></param>
		/// <param name="tokensNavigator"></param>
		private void ProcessExpression(Token token, IASTNodesContainer ast, TokenNavigator tokensNavigator)
		{
			// A sub-expression adds no node of its own; its tokens go straight into the current
			// container.
			ASTContext context = mContextsStack.Peek();
			IASTNodesContainer container = context.GetASTContextContainer();

			// A fresh context keeps the sub-expression's operators from reaching operators open
			// outside it.
			mContextsStack.Push(new ASTContext(container));
			CreateAST(container, token.CreateChildTokensNavigator());
			mContextsStack.Pop();
		}
		
		/// <summary>
		///		Processes parenthess typed token
		/// </summary>
		/// <param name="token"></param>
		/// <param name="ast"></param>
		/// <param name="tokensNavigator"></param>
		private void ProcessParenthess(Token token, IASTNodesContainer ast, TokenNavigator tokensNavigator)
		{
			ASTContext context = mContextsStack.Peek();
			IASTNodesContainer container = context.GetASTContextContainer();
			// Brackets become a node whose leaves hold the inner expression, and its fresh context
			// keeps inner operators inside them.
			ASTBracketsNode astParenthessNode = 
				new ASTBracketsNode(new SyntaxEntity(token.Data,
				SyntaxEntityTypes.Brackets, PlatformValueTypes.Double, 100), "()");

			container.Append(astParenthessNode, token.SourcePosition, token.Data.Length);

			mContextsStack.Push(new ASTContext(astParenthessNode.Leaves));
			CreateAST(astParenthessNode.Leaves, token.CreateChildTokensNavigator());
			mContextsStack.Pop();
		}

		/// <summary>
		///		Creates list of the syntax entitites for to use itval as the source of lexemes dictionary
		/// </summary>
		/// <param name="syntaxDictionary"></param>
		/// <returns></returns>
		private List<string> CreateTokensDictionary(ISyntaxDictionary syntaxDictionary)
		{
			List<string> dictionary = new List<string>();
			List<string> names = new List<string>();
			// The first entity with a given name decides: a variable or constant adds no lexeme,
			// yet its name is recorded, so a later function or operator with that name adds none
			// either.
			foreach (ISyntaxEntity entity in syntaxDictionary)
			{
				if (!names.Contains(entity.Name))
				{
					if (entity.Type == SyntaxEntityTypes.Function)
					{
						// Functions are stored as "name(" so the lexer matches the name only when
						// an opening bracket follows.
						dictionary.Add(string.Format("{0}(", entity.Name));
					}
					else if (entity.Type == SyntaxEntityTypes.BinaryOperator ||
						entity.Type == SyntaxEntityTypes.UnaryOperator)
					{
						dictionary.Add(entity.Name);
					}
					names.Add(entity.Name);
				}
			}
			return dictionary;
		}

		/// <summary>
		///		Lists the names of the dictionary's binary operators, for the syntax error message
		/// </summary>
		/// <returns></returns>
		private string GetBinaryOperatorNames()
		{
			// Each name appears once, for example "+, -, *" for those three binary operators.
			return string.Join(", ", mSyntaxDictionary.Where(e => e.Type == SyntaxEntityTypes.BinaryOperator).Select(e => e.Name).Distinct());
		}

		#endregion

		#region Private classes

		/// <summary>
		/// Context class
		/// </summary>
		private class ASTContext
		{
			/// <summary>
			/// Container that receives nodes when no operator is open in this context.
			/// </summary>
			private IASTNodesContainer mRoot;
			/// <summary>
			/// Open operators on the right branch with their priorities, most recent on top; the
			/// top node's leaves receive the next operand.
			/// </summary>
			private Stack<KeyValuePair<IASTNodeWithLeaves, int>> mASTNodeRightBranchPriorities =
				new Stack<KeyValuePair<IASTNodeWithLeaves, int>>();

			/// <summary>
			///		Creates new instance of ASTContext
			/// </summary>
			/// <param name="root"></param>
			public ASTContext(IASTNodesContainer root)
			{
				mRoot = root;
			}

			/// <summary>
			///		Returns/sets root container of the context
			/// </summary>
			public IASTNodesContainer RootContainer
			{
				get { return mRoot; }
				set { mRoot = value; }
			}

			/// <summary>
			///		Returns context node
			/// </summary>
			/// <returns></returns>
			public IASTNodesContainer GetASTContextContainer()
			{            
				IASTNodesContainer container = null;
				// An open operator takes the next operand; otherwise it goes to the root
				// container.
				if (mASTNodeRightBranchPriorities.Count > 0)
				{
					container = mASTNodeRightBranchPriorities.Peek().Key.Leaves;
				}
				else
				{
					container = mRoot;
				}
				return container;
			}

			/// <summary>
			///		Sets context node
			/// </summary>
			/// <param name="nodeWithLeaves"></param>
			/// <param name="priority"></param>
			public void SetASTContextContainer(IASTNodeWithLeaves nodeWithLeaves, int priority)
			{
				mASTNodeRightBranchPriorities.Push(new KeyValuePair
					<IASTNodeWithLeaves, int>(nodeWithLeaves, priority));
			}

			/// <summary>
			///		Seeks AST container by priority
			/// </summary>
			/// <param name="priority"></param>
			/// <returns></returns>
			public IASTNodesContainer SeekASTContextContainer(int priority)
			{
				// With nothing open, a binary operator attaches at the root.
				if (mASTNodeRightBranchPriorities.Count == 0){
					return mRoot;
				}
				else{
					do
					{
						KeyValuePair<IASTNodeWithLeaves, int> pair = mASTNodeRightBranchPriorities.Peek();
						// Since && binds tighter than ||, the priority test applies only to binary
						// operator nodes; a bracket or function node stops the search whatever the
						// priority.
						if (pair.Value < priority && pair.Key is IASTBinaryOperatorNode ||
							pair.Key is IASTBracketsNode ||
							pair.Key is IASTFunctionNode){
							return pair.Key.Leaves;
						}
						// Open nodes of equal or higher priority are closed, which makes "1 - 2 -
						// 3" group as (1 - 2) - 3; open unary nodes are always closed here.
						mASTNodeRightBranchPriorities.Pop();
					} while(mASTNodeRightBranchPriorities.Count > 0);
				}
				return mRoot;
			}
		}

		#endregion
	}
}
