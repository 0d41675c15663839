/*
 * These NUnit tests run expression strings through Lexer with one shared list of operator and
 * function-opening strings, then compare the resulting TokenNavigator against an expected token
 * tree built by hand. Each expected tree is built bottom-up: the innermost child lists come first,
 * then the tokens that own them, then the top-level list. Every asserting test prints both trees
 * and then creates fresh navigators before comparing them. PrintTokens and AssertTokens both walk
 * a navigator with GetNextToken until it returns null and recurse into child navigators, so nested
 * tokens are shown and checked to any depth.
 */
using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.FXSWCore.AST;
using NUnit.Framework;

namespace Zalsatix.StrategyWizard.FXSWCore.Tests
{
    [TestFixture]
    public class TestLexer
    {
        /// <summary>
        /// Shared dictionary handed to every Lexer in this fixture. It is filled once in SetupTest
        /// and is not modified by any test.
        /// </summary>
        List<string> mDict;

        /// <summary>
        /// Runs once before all tests in the fixture, so every test sees the same fifteen
        /// dictionary entries.
        /// </summary>
        [OneTimeSetUp]
        public void SetupTest()
        {
            mDict = new List<string>();
            mDict.Add("+");
            mDict.Add("-");
            mDict.Add("/");
            mDict.Add("*");
            // Both "<" and "<=" are listed, and likewise ">" and ">=", so the lexer can be given
            // one-character and two-character forms that share a first character.
            mDict.Add("<");
            mDict.Add("<=");
            mDict.Add(">");
            mDict.Add(">=");
            mDict.Add("==");
            mDict.Add(".and.");
            mDict.Add(".or.");
            mDict.Add(".not.");
            // The function entries include the opening bracket. In the expected trees below, a
            // Function token's Data is the bare name, such as "func", without the "(".
            mDict.Add("func(");
            mDict.Add("DBL(");
            mDict.Add("INT(");
        }

        [OneTimeTearDown]
        public void CleanupTest()
        {
            mDict = null;
        }

        /// <summary>
        /// This test has no assertions. It only prints the token tree, so it fails only if lexing
        /// or printing throws.
        /// </summary>
        [Test]
        public void TestLogicAndMathAndFunc()
        {
            String source = "10 > 3 .and. -func(2) > 3";

            Lexer lexer = new Lexer(source, mDict);
            TokenNavigator tokensNavigator = lexer.CreateTokensNavigator();

            Console.WriteLine("================TestLogicAndMathAndFunc visualization=========");
            PrintTokens(tokensNavigator, 0);
        }
        
        [Test]
        public void TestOperatorAfterFunc()
        {
            String source = "func(1)>3";

            Lexer lexer = new Lexer(source, mDict);

            //construction of expected tokens
            List<Token> etalonExprInnerTokensList = new List<Token>();
            // Expected nesting for "func(1)>3": the Function "func" at 0 holds one Expression "1",
            // which holds Literal "1". Both are at 5, the index of '1' after "func(" (indexes
            // 0–4).
            etalonExprInnerTokensList.Add(new Token(TokenTypes.Literal, "1", null, 5));

            List<Token> etalonFuncInnerTokensList = new List<Token>();
            etalonFuncInnerTokensList.Add(new Token(TokenTypes.Expression, "1", etalonExprInnerTokensList, 5));

            List<Token> etalonResultTokens = new List<Token>();
            etalonResultTokens.Add(new Token(TokenTypes.Function, "func", etalonFuncInnerTokensList, 0));
            // There are no spaces in the source, so no None tokens are expected. ">" is at index
            // 7, just after ")" at 6, and "3" is at 8.
            etalonResultTokens.Add(new Token(TokenTypes.Operator, ">", null, 7));
            etalonResultTokens.Add(new Token(TokenTypes.Literal, "3", null, 8));

            TokenNavigator etalonTokensNavigator = new TokenNavigator(etalonResultTokens);

            //real parsed tokens
            TokenNavigator testedTokensNavigator = lexer.CreateTokensNavigator();

            Console.WriteLine();
            Console.WriteLine("================Operator after func test=========");
            Console.WriteLine(source);
            Console.WriteLine("Etalon tokens:");
            PrintTokens(etalonTokensNavigator, 0);
            Console.WriteLine();
            Console.WriteLine("Tested tokens:");
            PrintTokens(testedTokensNavigator, 0);

            // Navigators are rebuilt here rather than reusing the ones PrintTokens has already
            // walked to their end.
            etalonTokensNavigator = new TokenNavigator(etalonResultTokens);
            testedTokensNavigator = lexer.CreateTokensNavigator();
            AssertTokens(etalonTokensNavigator, testedTokensNavigator);
            Console.WriteLine();
        }

        [Test]
        public void TestPlainExpression()
        {
            String source = "-1 + 3*2";

            Lexer lexer = new Lexer(source, mDict);

            //construction of expected tokens
            List<Token> etalonResultTokens = new List<Token>();
            // The leading "-" is expected as its own Operator token, not as part of the literal.
            // Each space is expected as a None token with Data " " at its own index, here 2 and 4.
            etalonResultTokens.Add(new Token(TokenTypes.Operator, "-", null, 0));
            etalonResultTokens.Add(new Token(TokenTypes.Literal, "1", null, 1));
            etalonResultTokens.Add(new Token(TokenTypes.None, " ", null, 2));
            etalonResultTokens.Add(new Token(TokenTypes.Operator, "+", null, 3));
            etalonResultTokens.Add(new Token(TokenTypes.None, " ", null, 4));
            etalonResultTokens.Add(new Token(TokenTypes.Literal, "3", null, 5));
            etalonResultTokens.Add(new Token(TokenTypes.Operator, "*", null, 6));
            etalonResultTokens.Add(new Token(TokenTypes.Literal, "2", null, 7));

            TokenNavigator etalonTokensNavigator = new TokenNavigator(etalonResultTokens);

            //real parsed tokens
            TokenNavigator testedTokensNavigator = lexer.CreateTokensNavigator();

            Console.WriteLine();
            Console.WriteLine("================Plain expression test=========");
            Console.WriteLine(source);
            Console.WriteLine("Etalon tokens:");
            PrintTokens(etalonTokensNavigator, 0);
            Console.WriteLine();
            Console.WriteLine("Tested tokens:");
            PrintTokens(testedTokensNavigator, 0);

            etalonTokensNavigator = new TokenNavigator(etalonResultTokens);
            testedTokensNavigator = lexer.CreateTokensNavigator();
            AssertTokens(etalonTokensNavigator, testedTokensNavigator);
            Console.WriteLine();
        }

        [Test]
        public void TestWithExpressionsAndFunctions()
        {
            String source = "-1 + (3* func(2))";

            Lexer lexer = new Lexer(source, mDict);

            //construction of expected tokens
            List<Token> etalonExprInnerTokensList = new List<Token>();
            // Indexes in "-1 + (3* func(2))": '(' is at 5, '3' at 6, '*' at 7, the space at 8,
            // "func" starts at 9, and '2' at 14. The inner Expression and Literal both carry 14.
            etalonExprInnerTokensList.Add(new Token(TokenTypes.Literal, "2", null, 14));

            List<Token> etalonFuncInnerTokensList = new List<Token>();
            etalonFuncInnerTokensList.Add(new Token(TokenTypes.Expression, "2", etalonExprInnerTokensList, 14));

            List<Token> etalonParenthessInnerTokensList = new List<Token>();
            etalonParenthessInnerTokensList.Add(new Token(TokenTypes.Literal, "2", null, 1));

            List<Token> etalonExpr1InnerTokensList = new List<Token>();
            etalonExpr1InnerTokensList.Add(new Token(TokenTypes.Literal, "3", null, 6));
            etalonExpr1InnerTokensList.Add(new Token(TokenTypes.Operator, "*", null, 7));
            etalonExpr1InnerTokensList.Add(new Token(TokenTypes.None, " ", null, 8));
            etalonExpr1InnerTokensList.Add(new Token(TokenTypes.Function, "func", etalonFuncInnerTokensList, 9));

            List<Token> etalonResultTokens = new List<Token>();
            etalonResultTokens.Add(new Token(TokenTypes.Operator, "-", null, 0));
            etalonResultTokens.Add(new Token(TokenTypes.Literal, "1", null, 1));
            etalonResultTokens.Add(new Token(TokenTypes.None, " ", null, 2));
            etalonResultTokens.Add(new Token(TokenTypes.Operator, "+", null, 3));
            etalonResultTokens.Add(new Token(TokenTypes.None, " ", null, 4));
            // Unlike a Function token, the Parenthess token's Data keeps both outer brackets. Its
            // children start from the first character inside them, '3' at 6.
            etalonResultTokens.Add(new Token(TokenTypes.Parenthess, "(3* func(2))", etalonExpr1InnerTokensList, 5));

            TokenNavigator etalonTokensNavigator = new TokenNavigator(etalonResultTokens);

            //real parsed tokens
            TokenNavigator testedTokensNavigator = lexer.CreateTokensNavigator();

            Console.WriteLine();
            Console.WriteLine("================Plain expression test=========");
            Console.WriteLine(source);
            Console.WriteLine("Etalon tokens:");
            PrintTokens(etalonTokensNavigator, 0);
            Console.WriteLine();
            Console.WriteLine("Tested tokens:");
            PrintTokens(testedTokensNavigator, 0);

            etalonTokensNavigator = new TokenNavigator(etalonResultTokens);
            testedTokensNavigator = lexer.CreateTokensNavigator();
            AssertTokens(etalonTokensNavigator, testedTokensNavigator);
            Console.WriteLine();
        }

        /// <summary>
        /// Steps through both navigators in lockstep. For each pair it checks Data, Type,
        /// SourcePosition and ChildrenCount, then recurses into both child navigators. The loop
        /// ends only when the first navigator returns null, and only if the second returns null on
        /// the same step. Example: if the tested chain has one extra trailing token, token1 is null
        /// while token2 is not, and the assertion fails.
        /// </summary>
        void AssertTokens(TokenNavigator navigator1, TokenNavigator navigator2)
        {
            while (true)
            {
                Token token1 = navigator1.GetNextToken();
                Token token2 = navigator2.GetNextToken();
                if (token1 == null)
                {
                    if (token2 != null)
                    {
                        Assert.Fail("Not equal length of TokenNavigators chains");
                    }
                    break;
                }
                else if (token2 == null)
                {
                    // Assert.Fail throws, so the comparisons below never run with a null token2.
                    Assert.Fail("Not equal length of TokenNavigators chains");
                }

                Assert.AreEqual(token1.Data, token2.Data);
                Assert.AreEqual(token1.Type, token2.Type);
                Assert.AreEqual(token1.SourcePosition, token2.SourcePosition);
                // Counts are compared before recursing. The recursion therefore runs only when
                // both tokens have the same nonzero number of children, and the nested call checks
                // their lengths again.
                Assert.AreEqual(token1.ChildrenCount, token2.ChildrenCount);
                if (token1.ChildrenCount > 0)
                {
                    AssertTokens(token1.CreateChildTokensNavigator(), token2.CreateChildTokensNavigator());
                }
            }
        }

        /// <summary>
        /// Writes a depth-first listing with one tab per nesting level. Each token goes on a new
        /// line as "Data as Type at Position", for example "func as Function at 0", followed by its
        /// children indented one more tab, such as "\t1 as Expression at 5".
        /// </summary>
        void PrintTokens(TokenNavigator navigator, int indent)
        {
            while (true)
            {
                Token token = navigator.GetNextToken();
                if (token == null)
                {
                    break;
                }

                // The line break comes before each token rather than after it, so the listing
                // starts on a fresh line and the last token's line is left unterminated.
                Console.WriteLine();

                for (int i = 0; i < indent; i++)
                {
                    Console.Write("\t");
                }
                Console.Write("{0} as {1} at {2}", token.Data, token.Type.ToString(), token.SourcePosition.ToString());
                if (token.ChildrenCount > 0)
                {
                    PrintTokens(token.CreateChildTokensNavigator(), indent + 1);
                }
            }
        }

        
    }
}
