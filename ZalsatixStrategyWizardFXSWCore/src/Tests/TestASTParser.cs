/*
 * Tests ASTParser by parsing short expressions against a mock syntax dictionary and comparing each
 * resulting tree, node by node, with a tree built by hand. SetupTest fills the dictionary once for
 * the whole fixture with operators, priorities, typed overloads, functions and one variable, then
 * creates the single parser all tests share. Most tests build the expected tree with Append(node,
 * start, length), parse the same text, print both trees and pass them to AssertASTLeaves. Parse
 * errors reach the fixture only through the ASTParsingError event: the handler records the
 * arguments and fails the test unless mIsExceptionExpected was set. ResetErrorExpectation clears
 * that flag before each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NUnit.Framework;
using Zalsatix.StrategyWizard;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.FXSWCore.AST;

using Zalsatix.StrategyWizard.FXSWCore.Tests;
using Zalsatix.StrategyWizard.Interfaces;

namespace Zalsatix.StrategyWizard.FXSWCore.Tests 
{
    /// <summary>
    /// Each test that builds an expected tree records, for every node, the zero-based index in the
    /// expression where the node's token starts and that token's length. AssertASTLeaves checks
    /// both numbers. An expected tree is only correct if these offsets match the expression text
    /// exactly.
    /// </summary>
    [TestFixture]
    public class TestASTParser
    {
        #region Fields

        /// <summary>
        /// One parser instance serves every test. Each Parse call therefore starts from whatever
        /// state the previous test's parse left behind.
        /// </summary>
        private ASTParser mParser;
        /// <summary>
        /// Holds the mock through its interface. The tests use it only for FindFirst lookups, so
        /// expected nodes carry the same entities the parser should select.
        /// </summary>
        private ISyntaxDictionary mDictionary;
        /// <summary>
        /// Arguments of the most recent parse error event. The error tests set this to null before
        /// parsing, so the value they read comes from their own call.
        /// </summary>
        private ASTParsingErrorEventArgs mParsingErrorEvArgs;
        /// <summary>
        /// Despite its name, this flag governs ASTParsingError events rather than thrown
        /// exceptions. When it is true, the handler records the error instead of failing the test.
        /// </summary>
        private bool mIsExceptionExpected;
        #endregion

        #region Initialization/cleanup

        /// <summary>
        /// This runs once per fixture, so the dictionary and parser are shared by all tests. The
        /// error flag is reset before each test by ResetErrorExpectation.
        /// </summary>
        [OneTimeSetUp]
        public void SetupTest()
        {
            // The concrete mock is kept in a local so its Add methods can be called. The field
            // only exposes the ISyntaxDictionary interface.
            SyntaxDictionaryMock dictionary = new SyntaxDictionaryMock();
            mDictionary = dictionary;
            // Arguments are the symbol, result type, priority, then the left and right operand
            // types. A higher priority binds tighter. "*" at 20 beats "+" at 10, so in "1+var1*3"
            // the "*" becomes a child of "+".
            dictionary.AddBinaryOperator("*", PlatformValueTypes.Integer, 20, PlatformValueTypes.Integer, PlatformValueTypes.Integer);
            dictionary.AddBinaryOperator("+", PlatformValueTypes.Integer, 10, PlatformValueTypes.Integer, PlatformValueTypes.Integer);
            // "+" and "-" share priority 10, so they group left to right. In
            // TestParsePlainExpressionString, "1+var1*3-..." yields "-" as the root, with "+" as
            // its left operand.
            dictionary.AddBinaryOperator("-", PlatformValueTypes.Integer, 10, PlatformValueTypes.Integer, PlatformValueTypes.Integer);

            // Unary "-" has priority 30, above every binary operator. In "-1 + -3" each minus
            // therefore takes only the literal right after it, before "+" combines the two
            // results.
            dictionary.AddUnaryOperator("-", PlatformValueTypes.Integer, 30, PlatformValueTypes.Integer);

            // These Double overloads of "+" give TestTypeSelection a choice. A mix of Integer and
            // Double operands must resolve to the overload that takes those operand types and
            // returns Double.
            dictionary.AddBinaryOperator("+", PlatformValueTypes.Double, 10, PlatformValueTypes.Double ,PlatformValueTypes.Integer);
            dictionary.AddBinaryOperator("+", PlatformValueTypes.Double, 10, PlatformValueTypes.Integer, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator("+", PlatformValueTypes.Double, 10, PlatformValueTypes.Double, PlatformValueTypes.Double);

            // ".and." and ".or." sit at 8, just below the comparisons at 9. A comparison on either
            // side is complete before the logical operator joins them.
            dictionary.AddBinaryOperator(".and.", PlatformValueTypes.Boolean, 8, PlatformValueTypes.Boolean, PlatformValueTypes.Boolean);

            dictionary.AddBinaryOperator(".or.", PlatformValueTypes.Boolean, 8, PlatformValueTypes.Boolean, PlatformValueTypes.Boolean);

            dictionary.AddBinaryOperator(".not.", PlatformValueTypes.Boolean, 7, PlatformValueTypes.Boolean, PlatformValueTypes.Boolean);

            // Every comparison is registered for all four Integer/Double operand pairings, so
            // either side may be either type.
            dictionary.AddBinaryOperator(">", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator(">", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator(">", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Integer);
            dictionary.AddBinaryOperator(">", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Integer);

            dictionary.AddBinaryOperator("<", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator("<", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator("<", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Integer);
            dictionary.AddBinaryOperator("<", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Integer);

            dictionary.AddBinaryOperator("==", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator("==", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator("==", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Integer);
            dictionary.AddBinaryOperator("==", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Integer);

            dictionary.AddBinaryOperator("<=", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator("<=", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator("<=", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Integer);
            dictionary.AddBinaryOperator("<=", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Integer);

            dictionary.AddBinaryOperator(">=", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator(">=", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Double);
            dictionary.AddBinaryOperator(">=", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Double, PlatformValueTypes.Integer);
            dictionary.AddBinaryOperator(">=", PlatformValueTypes.Boolean, 9, PlatformValueTypes.Integer, PlatformValueTypes.Integer);

            // Two overloads of "func" differ only in argument count, one Integer versus two
            // Integers. The parser has to pick by the number of arguments, which
            // TestParseNestedFunction checks.
            dictionary.AddFunction("func", PlatformValueTypes.Integer, new PlatformValueTypes[] { PlatformValueTypes.Integer });
            dictionary.AddFunction("func", PlatformValueTypes.Integer, new PlatformValueTypes[] { PlatformValueTypes.Integer, PlatformValueTypes.Integer });
            // DBL and INT convert between Integer and Double. TestTypeSelection uses them to force
            // type selection on literals and operators.
            dictionary.AddFunction("DBL", PlatformValueTypes.Double, new PlatformValueTypes[] { PlatformValueTypes.Integer });
            dictionary.AddFunction("INT", PlatformValueTypes.Integer, new PlatformValueTypes[] { PlatformValueTypes.Double });

            // "var1" is the only variable the dictionary registers. Expected trees take its entity
            // from FindFirst, so name and type match the registered entry.
            dictionary.AddVariable("var1", PlatformValueTypes.Integer);

            // The parser is given the dictionary filled above. This is the one parser instance
            // every test uses.
            mParser = new ASTParser(mDictionary);

            // This subscription is made once for the whole fixture. Every parse error in every
            // test passes through mParser_ASTParsingError.
            mParser.ASTParsingError += new EventHandler<ASTParsingErrorEventArgs>(mParser_ASTParsingError);
        }

        /// <summary>
        /// A parse error fails every test unless the test itself expects one.
        /// </summary>
        [SetUp]
        public void ResetErrorExpectation()
        {
            // Error tests set the flag to true. The fixture and parser are shared, so without this
            // reset a true value would leak into later tests and silence their errors.
            mIsExceptionExpected = false;
        }


        [OneTimeTearDown]
        public void CleanupTest()
        {
            // Removing a newly created delegate works because C# delegate equality compares target
            // and method, not the instance. This detaches the handler added in SetupTest.
            mParser.ASTParsingError -= new EventHandler<ASTParsingErrorEventArgs>(mParser_ASTParsingError);

            mDictionary = null;
            mParser = null;
        }
        #endregion

        #region Test methods

        /// <summary>
        /// In "-1 + (3 2)", index 8 is the "2" right after "3" inside the parentheses, with no
        /// operator between them. The test expects a null tree and an error that starts there.
        /// </summary>
        [Test]
        public void TestIncorrectExpression()
        {
            // Set before parsing, so the handler records the error instead of calling Assert.Fail.
            mIsExceptionExpected = true;
            mParsingErrorEvArgs = null;

            string expression = "-1 + (3 2)";
            // If no error event fires, mParsingErrorEvArgs stays null and reading
            // StartErrorPosition below throws, which also fails the test.
            IAbstractSyntaxTree actual = mParser.Parse(expression);

            Assert.Null(actual);
            // Only the start position is checked. The description text and the end of the error
            // are not compared.
            Assert.AreEqual(8, mParsingErrorEvArgs.StartErrorPosition);
        }


        /// <summary>
        /// In "1++", index 2 is the second "+". The dictionary registers a unary form only for "-",
        /// and the error is expected to start at that second "+".
        /// </summary>
        [Test]
        public void TestIncorrectExpression2()
        {
            mIsExceptionExpected = true;
            mParsingErrorEvArgs = null;

            string expression = "1++";
            IAbstractSyntaxTree actual = mParser.Parse(expression);
            // If the parser returns a tree anyway, it is printed first so the output shows what
            // was built before Assert.Null fails.
            if(actual != null)
            {
                Console.WriteLine("Invalid tree:");
                PrintASTLeaves(actual, 0);
            }

            Assert.Null(actual);
            Assert.AreEqual(2, mParsingErrorEvArgs.StartErrorPosition);
        }


        /// <summary>
        /// The expected tree for "-1 + -3" has "+" at index 3 as the root, unary minus nodes at 0
        /// and 5, and the literals "1" at 1 and "3" at 6, each with length 1.
        /// </summary>
        [Test]
        public void TestUnaryOperator()
        {
            string expression = "-1 + -3";

            AbstractSyntaxTree expected = new AbstractSyntaxTree();

            // FindFirst takes the symbol, the entity kind, the result type, then the operand
            // types, in the same order used by the Add calls in SetupTest.
            ASTBinaryOperatorNode plusNodeActual = new ASTBinaryOperatorNode((mDictionary.FindFirst("+", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                                        "+");
            // The unary minus is wrapped in an ASTBinaryOperatorNode. AssertASTLeaves never
            // compares node classes, only names, entity data and positions. What matters here is
            // that the entity's type is UnaryOperator.
            ASTBinaryOperatorNode minusUnaryNode = new ASTBinaryOperatorNode((mDictionary.FindFirst("-", SyntaxEntityTypes.UnaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer)),
                                                                                                                        "-");
            ASTBinaryOperatorNode minusUnaryNode2 = new ASTBinaryOperatorNode((mDictionary.FindFirst("-", SyntaxEntityTypes.UnaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer)),
                                                                                                                        "-");

            // Literals are not looked up in the dictionary. Their expected entity is built
            // directly with the literal text as its name and Integer as its result type.
            ASTConstantNode constantNode = new ASTConstantNode(new SyntaxEntity("1", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "1");
            ASTConstantNode constantNode2 = new ASTConstantNode(new SyntaxEntity("3", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "3");

            // Append takes the child, its start index in the expression and its source length. The
            // left operand is the minus at index 0.
            plusNodeActual.Leaves.Append(minusUnaryNode, 0, 1);
            plusNodeActual.Leaves.Append(minusUnaryNode2, 5, 1);

            minusUnaryNode.Leaves.Append(constantNode, 1 , 1);
            minusUnaryNode2.Leaves.Append(constantNode2, 6, 1);
            
            // The root is the "+" at index 3, which has the lowest priority in the expression.
            expected.Append(plusNodeActual, 3, 1);


            IAbstractSyntaxTree actual = mParser.Parse(expression);

            Console.WriteLine();
            Console.WriteLine("================Expression with unary operator test=========");
            Console.WriteLine(expression);

            Console.WriteLine("Etalon tree:");
            PrintASTLeaves(expected, 0);
            
            Console.WriteLine();
            Console.WriteLine("Tested tree:");
            PrintASTLeaves(actual, 0);

            // Printing happens before this assertion, so a failing run still shows both trees in
            // the output.
            AssertASTLeaves(expected, actual);
            Console.WriteLine();
        }

        /// <summary>
        /// In "( func( (1 + 2) ) * 3)", "*" is at 18, "func" at 2, the inner "(" at 8, "1" at 9,
        /// "+" at 11, "2" at 13 and "3" at 20. The whole text is 22 characters.
        /// </summary>
        [Test]
        public void TestExpressionWithSpaces()
        {
            string expression = "( func( (1 + 2) ) * 3)";

            AbstractSyntaxTree expected = new AbstractSyntaxTree();
            // A bracket entity is named with the exact bracketed source text, spaces included, and
            // AssertASTLeaves compares that name. Any change to the spacing in the expression must
            // be copied here.
            ASTBracketsNode node1 = new ASTBracketsNode(new SyntaxEntity("( func( (1 + 2) ) * 3)", SyntaxEntityTypes.Brackets, PlatformValueTypes.Integer, 100), "()");
            // The single-argument overload of "func" is expected because the call holds one
            // argument.
            ASTFunctionNode node2 = new ASTFunctionNode((SyntaxEntity)(mDictionary.FindFirst("func", SyntaxEntityTypes.Function, PlatformValueTypes.Integer,PlatformValueTypes.Integer)), "func");
            ASTBracketsNode node3 = new ASTBracketsNode(new SyntaxEntity("(1 + 2)", SyntaxEntityTypes.Brackets, PlatformValueTypes.Integer, 100), "()");
            ASTBinaryOperatorNode node4 = new ASTBinaryOperatorNode((SyntaxEntity)(mDictionary.FindFirst("+", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                                        "+");
            ASTConstantNode node5 = new ASTConstantNode(new SyntaxEntity("1", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "1");
            ASTConstantNode node6 = new ASTConstantNode(new SyntaxEntity("2", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "2");
            ASTBinaryOperatorNode node7 = new ASTBinaryOperatorNode((SyntaxEntity)(mDictionary.FindFirst("*", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                                        "*");
            ASTConstantNode node8 = new ASTConstantNode(new SyntaxEntity("3", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "3");

            // The outer bracket node starts at 0 and spans the full 22 characters, so it is the
            // only root.
            expected.Append(node1, 0, 22);
            node1.Leaves.Append(node7, 18, 1);
            // The function node's length 4 covers only the name "func". Its call parentheses at 6
            // and 16 produce no bracket node of their own; its child is the explicit "(1 + 2)"
            // bracket starting at 8, with length 7.
            node7.Leaves.Append(node2, 2, 4);
            node7.Leaves.Append(node8, 20, 1);
            node2.Leaves.Append(node3, 8, 7);
            // Inside the inner brackets, "+" at 11 is the only operator, so it is the bracket
            // node's single child.
            node3.Leaves.Append(node4, 11, 1);
            node4.Leaves.Append(node5, 9, 1);
            node4.Leaves.Append(node6, 13, 1);

            IAbstractSyntaxTree actual = mParser.Parse(expression);

            Console.WriteLine();
            Console.WriteLine("================Expression with spaces test=========");
            Console.WriteLine(expression);

            Console.WriteLine("Etalon tree:");
            PrintASTLeaves(expected, 0);

            Console.WriteLine();
            Console.WriteLine("Tested tree:");
            PrintASTLeaves(actual, 0);

            AssertASTLeaves(expected, actual);

            Console.WriteLine();
        }

        /// <summary>
        /// In "1+DBL(INT(2))", "+" is at 1, "1" at 0, "DBL" at 2, "INT" at 6 and "2" at 10. Each
        /// function node's length is 3, the length of its name.
        /// </summary>
        [Test]
        public void TestTypeSelection()
        {
            // INT takes a Double, so the literal "2" must be typed Double. DBL returns Double, so
            // the "+" must be the Integer+Double overload that returns Double.
            string expression = "1+DBL(INT(2))";

            AbstractSyntaxTree expected = new AbstractSyntaxTree();
            // The Double-returning "+" with an Integer left operand and a Double right operand is
            // expected. The left side is the Integer "1" and the right side is what DBL returns.
            ASTBinaryOperatorNode node1 = new ASTBinaryOperatorNode((SyntaxEntity)(mDictionary.FindFirst("+", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Double,
                                                                                                                PlatformValueTypes.Integer, PlatformValueTypes.Double)),
                                                                                                                "+");
            // The DBL entry takes an Integer, which matches the result type of INT, its argument.
            ASTFunctionNode node2 = new ASTFunctionNode((SyntaxEntity)(mDictionary.FindFirst("DBL", SyntaxEntityTypes.Function, PlatformValueTypes.Double,
                                                                                                PlatformValueTypes.Integer)),
                                                                                                "DBL");
            ASTFunctionNode node3 = new ASTFunctionNode((SyntaxEntity)(mDictionary.FindFirst("INT", SyntaxEntityTypes.Function, PlatformValueTypes.Integer,
                                                                                                PlatformValueTypes.Double)),
                                                                                                "INT");
            ASTConstantNode node4 = new ASTConstantNode(new SyntaxEntity("1", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "1");
            // The same literal text gets its type from where it is used. This "2" is Double, while
            // the "1" on the left of "+" stays Integer.
            ASTConstantNode node5 = new ASTConstantNode(new SyntaxEntity("2", SyntaxEntityTypes.Value, PlatformValueTypes.Double, 0), "2");

            node1.Leaves.Append(node4, 0, 1);
            node1.Leaves.Append(node2, 2, 3);
            node2.Leaves.Append(node3, 6, 3);
            node3.Leaves.Append(node5, 10, 1);

            // The root "+" sits at index 1 with length 1.
            expected.Append(node1, 1, 1);

            IAbstractSyntaxTree actual = mParser.Parse(expression);

            Console.WriteLine();
            Console.WriteLine("================Type selection test=========");
            Console.WriteLine(expression);

            Console.WriteLine("Etalon tree:");
            PrintASTLeaves(expected, 0);

            Console.WriteLine();
            Console.WriteLine("Tested tree:");
            PrintASTLeaves(actual, 0);

            AssertASTLeaves(expected, actual);

            Console.WriteLine();
        }

        [Test]
        public void TestLogicAndMathAndFunc()
        {
            // This test has no tree assertion of its own. It fails only through the error handler,
            // which fails on any parse error here because the flag is reset before each test.
            // Precedence makes the comparisons bind before ".and.", and unary minus applies to
            // func(2) before ">".
            string expression = "10 > 3 .and. -func(2) > 3";

            // Nothing is asserted about this tree. The result is printed only for inspection.
            IAbstractSyntaxTree actual = mParser.Parse(expression);
            PrintASTLeaves(actual, 0);
        }

        /// <summary>
        /// In "1+var1*3-1*4*func(1)*5", the "-" at 8 is the root. Its left side is "1+var1*3", with
        /// "+" at 1 over "*" at 6. Its right side is ((1*4)*func(1))*5, with "*" operators at 10,
        /// 12 and 20, which shows left-to-right grouping of equal priorities.
        /// </summary>
        [Test]
        public void TestParsePlainExpressionString()
        {
            string expression = "1+var1*3-1*4*func(1)*5";

            AbstractSyntaxTree expected = new AbstractSyntaxTree();
            ASTConstantNode actualNode = new ASTConstantNode(new SyntaxEntity("1", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "1");
            ASTVariableNode actualNode2 = new ASTVariableNode((SyntaxEntity)(mDictionary.FindFirst("var1", SyntaxEntityTypes.Variable, PlatformValueTypes.Integer)), "var1");
            ASTBinaryOperatorNode actualNode3 = new ASTBinaryOperatorNode((SyntaxEntity)(mDictionary.FindFirst("+", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                                        "+");
            // The "1" at index 0 is the left operand of "+".
            actualNode3.Leaves.Append(actualNode, 0, 1);

            ASTBinaryOperatorNode actualNode4 = new ASTBinaryOperatorNode((SyntaxEntity)(mDictionary.FindFirst("*", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                                        "*");
            // "var1*3" binds tighter than "+", so the "*" at 6 becomes the right operand of "+".
            actualNode3.Leaves.Append(actualNode4, 6, 1);

            ASTConstantNode constNode1 = new ASTConstantNode(new SyntaxEntity("3", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "3");
            // "var1" starts at index 2 and has length 4, the length of the variable name.
            actualNode4.Leaves.Append(actualNode2, 2, 4);
            actualNode4.Leaves.Append(constNode1, 7, 1);

            ASTBinaryOperatorNode actualNode5 = new ASTBinaryOperatorNode((SyntaxEntity)(mDictionary.FindFirst("-", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                                        "-");
            // The whole "1+var1*3" subtree, rooted at the "+" at index 1, is the left operand of
            // "-".
            actualNode5.Leaves.Append(actualNode3, 1, 1);

            ASTConstantNode constNode2 = new ASTConstantNode(new SyntaxEntity("1", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "1");
            ASTBinaryOperatorNode binOpNode1 = new ASTBinaryOperatorNode((SyntaxEntity)(mDictionary.FindFirst("*", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                                        "*");

            ASTConstantNode constNode3 = new ASTConstantNode(new SyntaxEntity("4", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "4");
            binOpNode1.Leaves.Append(constNode2, 9, 1);
            binOpNode1.Leaves.Append(constNode3, 11, 1);

            ASTBinaryOperatorNode binOpNode2 = new ASTBinaryOperatorNode((SyntaxEntity)(mDictionary.FindFirst("*", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                                        "*");
            // The innermost "1*4" product, whose "*" is at 10, is the left operand of the "*" at
            // 12, so the first pair is multiplied first.
            binOpNode2.Leaves.Append(binOpNode1, 10, 1);

            ASTFunctionNode funcNode = new ASTFunctionNode((SyntaxEntity)(mDictionary.FindFirst("func", SyntaxEntityTypes.Function, PlatformValueTypes.Integer,
                                                                                                            PlatformValueTypes.Integer)),
                                                                                                            "func");
            // The function name starts at 13. Its argument "1" sits at 18, after the opening
            // parenthesis at 17.
            binOpNode2.Leaves.Append(funcNode, 13, 4);
            funcNode.Leaves.Append(new ASTConstantNode(new SyntaxEntity("1", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "1"), 18, 1);

            ASTBinaryOperatorNode binOpNode3 = new ASTBinaryOperatorNode((SyntaxEntity)(mDictionary.FindFirst("*", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                                        "*");
            // The chain so far becomes the left operand of the last "*" at 20, and "5" at 21 is
            // its right operand.
            binOpNode3.Leaves.Append(binOpNode2, 12, 1);

            ASTConstantNode constNode4 = new ASTConstantNode(new SyntaxEntity("5", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "5");
            binOpNode3.Leaves.Append(constNode4, 21, 1);

            actualNode5.Leaves.Append(binOpNode3, 20, 1);

            // The root "-" at index 8 is added to the tree last, after all its descendants have
            // been linked.
            expected.Append(actualNode5, 8, 1);


            IAbstractSyntaxTree actual = mParser.Parse(expression);

            Console.WriteLine();
            Console.WriteLine("================Plain expression test=========");
            Console.WriteLine(expression);

            Console.WriteLine("Etalon tree:");
            PrintASTLeaves(expected, 0);

            Console.WriteLine();
            Console.WriteLine("Tested tree:");
            PrintASTLeaves(actual, 0);

            AssertASTLeaves(expected, actual);
            Console.WriteLine();
        }

        
        /// <summary>
        /// In "((1+2)*3)", the outer bracket spans 0 to 8 (length 9), the inner bracket starts at 1
        /// (length 5), "+" is at 3, "*" at 6, and the literals are at 2, 4 and 7.
        /// </summary>
        [Test]
        public void TestParseExpressionStringWithParenthess()
        {
            string expression = "((1+2)*3)";

            AbstractSyntaxTree expected = new AbstractSyntaxTree();
            // Each bracket entity is named with its own source text, so the outer and inner nodes
            // carry different entity names.
            ASTBracketsNode node1 = new ASTBracketsNode(new SyntaxEntity("((1+2)*3)", SyntaxEntityTypes.Brackets, PlatformValueTypes.Integer, 100), "()");
            ASTBracketsNode node2 = new ASTBracketsNode(new SyntaxEntity("(1+2)", SyntaxEntityTypes.Brackets, PlatformValueTypes.Integer, 100), "()");
            ASTBinaryOperatorNode node3 = new ASTBinaryOperatorNode((SyntaxEntity)mDictionary.FindFirst("+", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer),
                                                                                                                        "+");
            ASTConstantNode node4 = new ASTConstantNode(new SyntaxEntity("1", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "1");
            ASTConstantNode node5 = new ASTConstantNode(new SyntaxEntity("2", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "2");
            ASTBinaryOperatorNode node6 = new ASTBinaryOperatorNode((SyntaxEntity)mDictionary.FindFirst("*", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer),
                                                                                                                        "*");
            ASTConstantNode node7 = new ASTConstantNode(new SyntaxEntity("3", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "3");

            expected.Append(node1, 0, 9);
            // The outer bracket's single child is the "*" at 6. The inner bracket is that
            // operator's left operand.
            node1.Leaves.Append(node6, 6, 1);
            node6.Leaves.Append(node2, 1, 5);
            node6.Leaves.Append(node7, 7, 1);
            node2.Leaves.Append(node3, 3, 1);
            node3.Leaves.Append(node4, 2, 1);
            node3.Leaves.Append(node5, 4, 1);

            IAbstractSyntaxTree actual = mParser.Parse(expression);

            Console.WriteLine();
            Console.WriteLine("================Expression with parenthess test=========");
            Console.WriteLine(expression);

            Console.WriteLine("Etalon tree:");
            PrintASTLeaves(expected, 0);

            Console.WriteLine();
            Console.WriteLine("Tested tree:");
            PrintASTLeaves(actual, 0);

            AssertASTLeaves(expected, actual);
            Console.WriteLine();
        }


        /// <summary>
        /// A quoted literal is expected to become a single constant node that starts at 0 and spans
        /// all 7 characters, quotes included.
        /// </summary>
        [Test]
        public void TestStringLiteral()
        {
            string expression = "\"hello\"";

            AbstractSyntaxTree expected = new AbstractSyntaxTree();
            // The entity name keeps the quotes, while the name argument given to the node does
            // not. The expected result type is String, although no entry registered in SetupTest
            // uses String.
            ASTConstantNode node = new ASTConstantNode(new SyntaxEntity("\"hello\"", SyntaxEntityTypes.Value, PlatformValueTypes.String, 0), "hello");
            expected.Append(node, 0, 7);

            IAbstractSyntaxTree actual = mParser.Parse(expression);

            Console.WriteLine();
            Console.WriteLine("================Expression with string literal test=========");
            Console.WriteLine(expression);

            Console.WriteLine("Etalon tree:");
            PrintASTLeaves(expected, 0);

            Console.WriteLine();
            Console.WriteLine("Tested tree:");
            PrintASTLeaves(actual, 0);

            AssertASTLeaves(expected, actual);
            Console.WriteLine();
        }

        /// <summary>
        /// In "func(func(1),func((1+var1)))", the outer "func" is at 0, the inner calls at 5 and
        /// 13, "1" at 10, the bracket at 18 (length 8), "1" at 19, "+" at 20 and "var1" at 21.
        /// </summary>
        [Test]
        public void TestParseNestedFunction()
        {
            string expression = "func(func(1),func((1+var1)))";

            AbstractSyntaxTree expected = new AbstractSyntaxTree();
            // The outer call has two arguments separated by the comma at 12, so the two-Integer
            // overload is expected. Each inner call has one argument and uses the single-argument
            // overload.
            ASTFunctionNode node1 = new ASTFunctionNode((SyntaxEntity)(mDictionary.FindFirst("func", SyntaxEntityTypes.Function, PlatformValueTypes.Integer,
                                                                                                PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                "func");
            ASTFunctionNode node2 = new ASTFunctionNode((SyntaxEntity)(mDictionary.FindFirst("func", SyntaxEntityTypes.Function, PlatformValueTypes.Integer,
                                                                                                PlatformValueTypes.Integer)),
                                                                                                "func");
            ASTConstantNode node3 = new ASTConstantNode(new SyntaxEntity("1", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "1");

            ASTFunctionNode node4 = new ASTFunctionNode((SyntaxEntity)(mDictionary.FindFirst("func", SyntaxEntityTypes.Function, PlatformValueTypes.Integer,
                                                                                                PlatformValueTypes.Integer)),
                                                                                                "func");
            ASTBracketsNode node5 = new ASTBracketsNode(new SyntaxEntity("(1+var1)", SyntaxEntityTypes.Brackets, PlatformValueTypes.Integer, 100), "()");
            ASTBinaryOperatorNode node6 = new ASTBinaryOperatorNode((SyntaxEntity)(mDictionary.FindFirst("+", SyntaxEntityTypes.BinaryOperator, PlatformValueTypes.Integer,
                                                                                                                        PlatformValueTypes.Integer, PlatformValueTypes.Integer)),
                                                                                                                        "+");
            ASTConstantNode node7 = new ASTConstantNode(new SyntaxEntity("1", SyntaxEntityTypes.Value, PlatformValueTypes.Integer, 0), "1");
            ASTVariableNode node8 = new ASTVariableNode((SyntaxEntity)(mDictionary.FindFirst("var1", SyntaxEntityTypes.Variable, PlatformValueTypes.Integer)), "var1");

            node1.Leaves.Append(node2, 5, 4);
            node2.Leaves.Append(node3, 10, 1);
            node1.Leaves.Append(node4, 13, 4);
            // The second inner call's argument is the explicit bracket "(1+var1)". The call
            // parentheses at 17 and 26 add no node.
            node4.Leaves.Append(node5, 18, 8);
            node5.Leaves.Append(node6, 20, 1);
            node6.Leaves.Append(node7, 19, 1);
            node6.Leaves.Append(node8, 21, 4);
            // Only the outer function node is a root. It is appended after its subtree has been
            // linked.
            expected.Append(node1, 0, 4);

            IAbstractSyntaxTree actual = mParser.Parse(expression);

            Console.WriteLine();
            Console.WriteLine("================Nested functions test=========");
            Console.WriteLine(expression);

            Console.WriteLine("Etalon tree:");
            PrintASTLeaves(expected, 0);

            Console.WriteLine();
            Console.WriteLine("Tested tree:");
            PrintASTLeaves(actual, 0);

            AssertASTLeaves(expected, actual);
            Console.WriteLine();

            // The comma of an inner call's two arguments stays inside the outer call's argument.
            IASTNodeWithLeaves outer = (IASTNodeWithLeaves)mParser.Parse("func(func(1,2))").First;
            // This second parse runs with the error flag still false, so any parse error fails the
            // test. The outer call's only child must be the inner call, and that call must hold
            // both arguments.
            Assert.AreEqual(2, ((IASTNodeWithLeaves)outer.Leaves.First).Leaves.Count);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// This is the only path by which parse errors reach the tests. Assert.Fail throws NUnit's
        /// assertion exception from inside the event handler whenever no error was expected.
        /// </summary>
        void mParser_ASTParsingError(object sender, ASTParsingErrorEventArgs e)
        {
            mParsingErrorEvArgs = e;

            if (!mIsExceptionExpected)
            {
                Assert.Fail(string.Format("Parse error: {0}\n  in {1}", e.Description, e.StartErrorPosition));
            }
        }

        /// <summary>
        /// The walk is driven by the expected nodes, and the actual tree is stepped alongside in
        /// the same order; a missing or extra actual node fails. The check covers node name, entity
        /// name, entity type, result type, start offset and length, and recurses into child lists.
        /// </summary>
        private void AssertASTLeaves(IASTNodesContainer leaves1, IASTNodesContainer leaves2)
        {
            // The actual tree is enumerated by hand, so both sequences advance one node at a time
            // in step with the foreach over the expected nodes.
            IEnumerator<IASTNode> enum2 = leaves2.GetEnumerator();
            foreach (IASTNode node1 in leaves1)
            {
                // If the actual tree runs out while expected nodes remain, the test fails here.
                Assert.IsTrue(enum2.MoveNext(), "Fewer nodes than expected");
                IASTNode node2 = enum2.Current;

                Assert.AreEqual(node1.Name, node2.Name);
                Assert.AreEqual(node1.SyntaxEntity.Name, node2.SyntaxEntity.Name);
                Assert.AreEqual(node1.SyntaxEntity.Type, node2.SyntaxEntity.Type);
                Assert.AreEqual(node1.SyntaxEntity.ResultType, node2.SyntaxEntity.ResultType);

                Assert.AreEqual(node1.SourceStartPosition, node2.SourceStartPosition);
                Assert.AreEqual(node1.NodeSourceLength, node2.NodeSourceLength);

                if (node1 is IASTNodeWithLeaves)
                {
                    // The actual node is cast without a check. If it has no leaf list where the
                    // expected node has one, the cast throws and the test fails.
                    AssertASTLeaves(((IASTNodeWithLeaves)node1).Leaves, ((IASTNodeWithLeaves)node2).Leaves);
                }
            }
            // After all expected nodes are matched, any remaining actual node fails the test.
            Assert.IsFalse(enum2.MoveNext(), "More nodes than expected");
        }
        /// <summary>
        /// Writes each node on its own line, indented by one tab per depth level, as "name as
        /// result type at start index". It then recurses into the node's children with one more
        /// tab.
        /// </summary>
        private void PrintASTLeaves(IASTNodesContainer leaves, int indent)
        {
            foreach (IASTNode node in leaves)
            {
                Console.WriteLine();
                for (int i = 0; i < indent; i++)
                { Console.Write("\t"); }
                // The output shows the result type and start index, two of the values
                // AssertASTLeaves compares. A mismatch in those can be spotted by reading the two
                // printed trees.
                Console.Write("{0} as {1} at {2}", node.Name, node.SyntaxEntity.ResultType.ToString(), node.SourceStartPosition.ToString());

                if (node is IASTNodeWithLeaves)
                {
                    PrintASTLeaves(((IASTNodeWithLeaves)node).Leaves, indent + 1);
                }
            }
        }

        #endregion



    }
}
