using Zalsatix.StrategyWizard.FXSWCore.Properties;
using Zalsatix.StrategyWizard.FXSWCore.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
	//this class represent an information about token - its source representation, type and sub-tokens
	internal class Token
	{
		//token source position
		private int mSourcePosition;
		//token type
		private TokenTypes mType;
		//source representation of the token
		private string mData;
		//the tokens that should be tokenized separately:
		//L0: body of the function $IsBarCompleted({Bar0}.low - (CurrentBid)*10) == 1
		//    will be:
		//    "$IsBarCompleted()" with  mSubTokens[0] = Token("{Bar0}.low - (CurrentBid)*10", TT_Expression)
		//L1: (arguments for the function) of sub-expression within parenthess:
		//    any expression (CurrentBid)*10 will be parsed to list of sub tokens
		private List<Token> mSubToken;

		//construcs the token
		internal Token(TokenTypes type, string data, List<Token> subTokens, int iGlobalSourceShift)
		{
			// subTokens may be null for leaf tokens; ChildrenCount treats null as zero
			mType = type;
			mSubToken = subTokens;
			mData = data;
			mSourcePosition = iGlobalSourceShift;
		}

		public int SourcePosition
		{
			get { return mSourcePosition; }
		}

		//returns the type of the token
		internal TokenTypes Type
		{
			get
			{
				return mType;
			}
		}

		//return the source representation of the token
		internal string Data
		{
			get
			{
				return mData;
			}
		}

		//creates the token navigator instance to navigate in the sub-tokens list
		internal TokenNavigator CreateChildTokensNavigator()
		{
			return new TokenNavigator(mSubToken);
		}

		//returns the count of sub-tokens in the token
		internal  int ChildrenCount
		{
			get
			{
				if (mSubToken == null)
					return 0;
				return mSubToken.Count;
			}
		}
	}

	/// <summary>
	/// Class describing an exception, which may occur from Lexer while expression is
	/// being analyzed
	/// </summary>
	internal class LexerException : Exception
	{
		//the length of token
		private int mLength;
		//the beginning position of the token
		private int mSourcePosition;

		//constructs the exception class
		internal LexerException(string sMessage, int iSourcePosition, int iLength)
			: base(sMessage)
		{
			// position and length let callers mark the failing span in the source text
			mSourcePosition = iSourcePosition;
			mLength = iLength;
		}

		/// <summary>
		/// Returns the length of the token, at which exception occurred
		/// </summary>
		public int Length
		{
			get
			{
				return mLength;
			}
		}

		/// <summary>
		/// Returns the position of the token, at which exception occurred
		/// </summary>
		public int SourcePosition
		{
			get
			{
				return mSourcePosition;
			}
		}
	}

	
	/// <summary>
	/// Class provides the goal-keeping for symbols, expected to be recived 
	/// for expression being analyzed
	/// </summary>
	internal class RunningExpectations
	{
		//symbol match result
		internal enum RunningMatchResults
		{
			//nothing is matched
			None,
			//the exact symbol is matched
			ExactMatch,
			//the symbol may be match, but the full matching is required
			HasMatches,
			//the symbol is partially matched
			PartialMatching,
			//the symbol is not matched
			NoMatches
		}
		
		//the kind of the token to be matched
		internal enum TokenizeType
		{
			None,
			Function,
			Operator,
			Parenthess,
			Quotes,
			Literal
		}
		
		//internal structure to store the token info
		internal class TokenInfo
		{
			/// <summary>
			/// a pattern ending with "(" is a function name with its opening parenthesis, e.g.
			/// "$IsBarCompleted("
			/// </summary>
			public string TokenMatchPattern;
			public TokenizeType Type;

			public TokenInfo(string matchPattern, TokenizeType type)
			{
				TokenMatchPattern = matchPattern;
				Type = type;
			}
		}
		
		//internal structure to store the token and its matching info
		internal class RunningInfo
		{
			public TokenInfo Info;
			public Queue<char> Running;

			public RunningInfo(TokenInfo info)
			{
				Running = new Queue<char>(info.TokenMatchPattern);
				Info = info;
			}
		}

		List<TokenInfo> mTokenDictionary;
		private List<RunningInfo> mRunningExpected = new List<RunningInfo>();
		private RunningMatchResults mPreviousMatching;
		private RunningMatchResults mLastMatching;
		private TokenInfo mExactMatch;

		//construct the running expectation
		public RunningExpectations(List<string> tokenDictionary)
		{
			// every dictionary entry is a candidate; a trailing "(" marks it as a function,
			// anything else as an operator
			mTokenDictionary = new List<TokenInfo>();

			foreach (string sToken in tokenDictionary)
				mTokenDictionary.Add(new TokenInfo(sToken, sToken.EndsWith("(") ? TokenizeType.Function : TokenizeType.Operator));

			//put the additional symbols to be analyzed as well 
			mTokenDictionary.Add(new TokenInfo("(", TokenizeType.Parenthess));
			// whitespace entries are typed None so they split literals and are later dropped by
			// TokenNavigator
			mTokenDictionary.Add(new TokenInfo("\"", TokenizeType.Quotes));

			//insert symbols allowed as delimeters for literals
			mTokenDictionary.Add(new TokenInfo(" ", TokenizeType.None));
			mTokenDictionary.Add(new TokenInfo("\n", TokenizeType.None));
			mTokenDictionary.Add(new TokenInfo("\r", TokenizeType.None));
			mTokenDictionary.Add(new TokenInfo("\t", TokenizeType.None));

			

			ResetRunningExpected();
		}

		//initialize the expectation intance to match new token
		public void ResetRunningExpected()
		{
			foreach (TokenInfo tokenInfo in mTokenDictionary)
			{
				// rebuilds the candidate list with fresh queues, since matching consumes them; the
				// list is not cleared first, so leftover candidates stay alongside the new ones
				mRunningExpected.Add(new RunningInfo(tokenInfo));
			}

			mPreviousMatching = RunningMatchResults.None;
			mLastMatching = RunningMatchResults.None;
			mExactMatch = null;
		}

		//append the new character to the running expectation procedure
		//the character should be the character from source expression
		public RunningMatchResults SetCharToRunningExpected(char c)
		{
			mPreviousMatching = mLastMatching;
			bool bItemRemoved = false;

			// works on a copy so candidates can be removed while iterating; each candidate either
			// consumes c from its queue or drops out
			foreach (RunningInfo pi in mRunningExpected.ToArray())
			{
				if (pi.Running.Count > 0 && pi.Running.Peek().Equals(c))
				{
					pi.Running.Dequeue();
					if (pi.Running.Count == 0)
					{
						mExactMatch = pi.Info;
						// a fully consumed pattern stays in the list, so ExactMatch means it is
						// the only one left and HasMatches means longer patterns may still match
						bItemRemoved = true;
					}
				}
				else
					mRunningExpected.Remove(pi);
			}

			if (bItemRemoved)
				if (mRunningExpected.Count == 1)
				{
					mLastMatching = RunningMatchResults.ExactMatch;
					return RunningMatchResults.ExactMatch;
				}
				else
				{
					mLastMatching = RunningMatchResults.HasMatches;
					return RunningMatchResults.HasMatches;
				}
			else if (mRunningExpected.Count == 0)
			{
				mLastMatching = RunningMatchResults.NoMatches;
				return RunningMatchResults.NoMatches;
			}
			else
			{
				mLastMatching = RunningMatchResults.PartialMatching;
				return RunningMatchResults.PartialMatching;
			}
		}

		//returns the previous matching result
		public RunningMatchResults PreviousMatchResult
		{
			get { return mPreviousMatching; }
		}

		//returns the last matching result
		public RunningMatchResults LastMatchResult
		{
			get { return mLastMatching; }
		}

		//returns the exact mathcing result (set, if exactly item is matched)
		public TokenInfo ExactMatch
		{
			get { return mExactMatch; }
		}
	}

	/// <summary>
	/// Class to provide the lexical analysis of the expression
	/// </summary>
	internal class Lexer
	{
		//stores the list of tokens, that should be recognized by the lexer
		private List<string> mTokenDictionary;
		//stores the list of tokens, recognized by the lexer
		private List<Token> mTokens = new List<Token>();

		//construct the lexer
		internal Lexer(string sData, List<string> tokenDictionary)
		{
			mTokenDictionary = tokenDictionary;
			mTokens = Tokenize(sData, 0);
		}

		//create the token navigator instance to navigate in the tohen list
		internal TokenNavigator CreateTokensNavigator()
		{
			return new TokenNavigator(mTokens);
		}

		//transforms ths source of the expression into list of tokens
		private List<Token> Tokenize(string sData, int iGlobalSourceShift)
		{
			RunningExpectations re = new RunningExpectations(mTokenDictionary);
			List<Token> result = new List<Token>();

			StringBuilder sb = new StringBuilder();

			int iSourceLength = sData.Length;

			for (int i = 0; i < iSourceLength; i++)
			{
				char c = sData[i];
				string sReadWithLastChar = Concat(sb, c);
				RunningExpectations.RunningMatchResults mr = re.SetCharToRunningExpected(c);
				switch (mr)
				{
					case RunningExpectations.RunningMatchResults.ExactMatch:
						i = ProcessMatch(result, i, sReadWithLastChar, re, sData, iGlobalSourceShift);
						re.ResetRunningExpected();
						sb = new StringBuilder();
						break;

					case RunningExpectations.RunningMatchResults.HasMatches:
						sb.Append(c);
						break;

					case RunningExpectations.RunningMatchResults.PartialMatching:
						sb.Append(c);
						break;

					case RunningExpectations.RunningMatchResults.NoMatches:
						// a longer pattern failed after a shorter one had completed (e.g. "="
						// done, "==" broken by the next char); step back one char and emit the
						// shorter match
						if (re.PreviousMatchResult.Equals(RunningExpectations.RunningMatchResults.HasMatches))
						{
							i--;
							sReadWithLastChar = sReadWithLastChar.Substring(0, sReadWithLastChar.Length - 1);
							i = ProcessMatch(result, i, sReadWithLastChar, re, sData, iGlobalSourceShift);
							re.ResetRunningExpected();
							sb = new StringBuilder();
						}
						else
						{
							re.ResetRunningExpected();
							// characters valid in entity names build up a literal; any other
							// unmatched char ends it, and only white space may stand alone
							if (IsWordChar(c))
								sb.Append(c);
							else if (sb.Length == 0 && !Char.IsWhiteSpace(c))
								throw new LexerException(String.Format(Resources.ERR_LEXER_INVALID_CHARACTER, iGlobalSourceShift + i), iGlobalSourceShift + i, 1);
							else
							{
								if (sb.Length > 0)
								{
									result.Add(new Token(TokenTypes.Literal, sb.ToString(), null, iGlobalSourceShift + i - sReadWithLastChar.Length + 1));
									// the char that ended the literal is processed again from a
									// fresh state
									i--;
								}
								sb = new StringBuilder();
							}
						}
						break;
				}
			}

			// a literal running to the end of the input has no delimiter and is flushed here
			if (sb.Length > 0)
			{
				string sLiteral = sb.ToString();
				result.Add(new Token(TokenTypes.Literal, sLiteral, null, iGlobalSourceShift + sData.Length - sLiteral.Length));
			}

			return result;
		}

		//check (by the symbol), whether the symbol is valid literal symbol
		private bool IsWordChar(char c)
		{
			return CommonUtils.IsSymbolValidForEntityName(c);
		}

		//adds the token(s) for the matched pattern and returns the index to continue from
		private int ProcessMatch(List<Token> result, int ii, string sReadWithLastChar, RunningExpectations expectations, string sData, int iGlobalSourceShift)
		{
			int i = ii;
			string sRead = sReadWithLastChar;

			// text read before the matched pattern is emitted as a literal first; e.g. "abc+" with
			// pattern "+" yields literal "abc" then operator "+"
			if (expectations.ExactMatch.TokenMatchPattern.Length < sReadWithLastChar.Length)
			{
				string sLiteral = sReadWithLastChar.Substring(0, sReadWithLastChar.Length - expectations.ExactMatch.TokenMatchPattern.Length);
				result.Add(new Token(TokenTypes.Literal, sLiteral, null, iGlobalSourceShift + ii - sReadWithLastChar.Length + 1));
				sRead = expectations.ExactMatch.TokenMatchPattern;
			}

			if (expectations.ExactMatch.Type == RunningExpectations.TokenizeType.Function)
			{
				string sFuncName = sRead.Substring(0, sRead.Length - 1);
				// the function name without "(" is passed; its arguments are scanned from the "("
				// at ii and i jumps past the closing ")"
				i += TokenizeFunction(result, sFuncName, sData.Substring(ii), iGlobalSourceShift + ii - sFuncName.Length) - 1;
			}
			else if (expectations.ExactMatch.Type == RunningExpectations.TokenizeType.Operator)
				result.Add(new Token(TokenTypes.Operator, sRead, null, iGlobalSourceShift + ii - sRead.Length + 1));
			else if (expectations.ExactMatch.Type == RunningExpectations.TokenizeType.None)
				result.Add(new Token(TokenTypes.None, sRead, null, iGlobalSourceShift + ii - sRead.Length + 1));
			else if (expectations.ExactMatch.Type == RunningExpectations.TokenizeType.Quotes)
				i += TokenizeQuotes(result, sData.Substring(ii), iGlobalSourceShift + ii - sRead.Length + 1) - 1;
			else if (expectations.ExactMatch.Type == RunningExpectations.TokenizeType.Parenthess)
				i += TokenizeParenthess(result, sData.Substring(ii), iGlobalSourceShift + ii - sRead.Length + 1) - 1;
			else if (expectations.ExactMatch.Type == RunningExpectations.TokenizeType.Literal)
				result.Add(new Token(TokenTypes.Literal, sRead, null, iGlobalSourceShift + ii - sRead.Length + 1));

			// the returned index is the last consumed char; the caller's loop increment moves past
			// it
			return i;

		}

		//concat the character to the end of the string builder
		private string Concat(StringBuilder sb, char c)
		{
			return String.Format("{0}{1}", sb.ToString(), c);
		}

		//tokenize the sub-expression wrapped into parenthess
		private int TokenizeParenthess(List<Token> result, string sData, int iGlobalSourceShift)
		{
			//stores the body of parenthess
			StringBuilder sb = new StringBuilder();
			//stores the child sub-expression parenthess count
			int iChildParethess = 0;
			//length of all data
			int iLength = sData.Length;

			//assume that sData[0] == '('
			for (int i = 1; i < iLength; i++)
			{
				char c = sData[i];
				if (c == '(')
					iChildParethess++;
				else if (c == ')')
				{
					if (iChildParethess == 0)
					{
						string sInternalData = sb.ToString();
						int iInternalShift = iGlobalSourceShift + i - sInternalData.Length;
						// the token keeps the full text with both parentheses, and its body is
						// tokenized again as children with its own source offset
						result.Add(new Token(TokenTypes.Parenthess, sData.Substring(0, i + 1), Tokenize(sInternalData, iInternalShift), iGlobalSourceShift));
						sb = new StringBuilder();
						return i + 1;
					}
					iChildParethess--;
				}
				sb.Append(c);
			}

			// reaching the end without the matching ")" is an error pointing just past the input
			throw new LexerException(String.Format(Resources.ERR_LEXER_CLOSING_PARENTHESS_EXPECTED, sData, iGlobalSourceShift + sData.Length), iGlobalSourceShift + sData.Length, 1);
		}

		//tokenize the function
		private int TokenizeFunction(List<Token> result, string sFuncName, string sData, int iGlobalSourceShift)
		{
			//contains sub-tokens to represent the arguments list of the function
			List<Token> args = new List<Token>();

			StringBuilder sb = new StringBuilder();
			//contains the number of parentheses, not closed, within the argument body
			//(functions may contain the other functions within its body)
			int iParethessCount = 0;
			int iSourceLength = sData.Length;
			// i starts at 1 because sData[0] is the opening "("
			for (int i = 1; i < iSourceLength; i++)
			{
				char c = sData[i];
				if (c == '(')
				{
					iParethessCount++;
					sb.Append(c);
				}
				else if (c == ')')
				{
					if (iParethessCount == 0)
					{
						//Lexer encounter the argument of the function or argument itslef
						int iDataLength = sb.ToString().Length;
						int iInternalShift = iGlobalSourceShift + sFuncName.Length + i - iDataLength;
						if (sb.Length > 0)
						{
							string sRawData = sb.ToString();
							// an empty argument list, as in "f()", adds no argument token
							args.Add(new Token(TokenTypes.Expression, sRawData, Tokenize(sRawData, iInternalShift), iInternalShift));
							sb = new StringBuilder();
						}
						result.Add(new Token(TokenTypes.Function, sFuncName, args, iGlobalSourceShift));
						sb = new StringBuilder();
						return i + 1;
					}
					iParethessCount--;
					sb.Append(c);
				}
				else if (c == ',' && iParethessCount == 0)
				{
					// a comma inside unclosed parentheses belongs to a nested call or group and is
					// kept in the argument text by the branch below
					string sArgument = sb.ToString();
					int iDataLength = sArgument.Length;
					int iInternalShift = iGlobalSourceShift + sFuncName.Length + i - iDataLength;

					// each comma-separated argument becomes an Expression token with its own
					// sub-tokens
					args.Add(new Token(TokenTypes.Expression, sArgument, Tokenize(sArgument, iInternalShift), iInternalShift));
					sb = new StringBuilder();

				}
				else
					sb.Append(c);
			}
			throw new LexerException(String.Format(Resources.ERR_LEXER_CLOSING_PARENTHESS_EXPECTED, sFuncName + sData, iGlobalSourceShift + sData.Length),  iGlobalSourceShift + sData.Length, 1);
		}

		//tokenize the quoted string literal
		private int TokenizeQuotes(List<Token> result, string sData, int iGlobalSourceShift)
		{
			StringBuilder sb = new StringBuilder();
			char cPrevious = '\0';
			int iSourceLength = sData.Length;

			//assume that sData[0] is '"'
			for (int i = 1; i < iSourceLength; i++)
			{
				char c = sData[i];
				// a quote right after a backslash is kept as text; the token keeps its surrounding
				// quotes
				if (c == '"' && cPrevious != '\\')
				{
					string sInternalData = sb.ToString();
					result.Add(new Token(TokenTypes.Literal, String.Format("\"{0}\"", sInternalData), null, iGlobalSourceShift + i + 1 - sInternalData.Length - 2));
					sb = new StringBuilder();
					return i + 1;
				}
				sb.Append(c);
				cPrevious = c;
			}

			// an unclosed string reports the whole remaining text as the error span
			throw new LexerException(String.Format(Resources.ERR_LEXER_QUOTE_EXPECTED, iGlobalSourceShift + sData.Length), iGlobalSourceShift, sData.Length);
		}

		//some stuff to be used for expression parsing
		private bool ValidSymbol(char c)
		{
			return Char.IsLetterOrDigit(c) || c == '.';
		}

		private bool ValidNumericLiteral(string sData)
		{
			bool dot = true;
			foreach (char c in sData)
			{
				if (!Char.IsDigit(c))
				{
					if (!(c == '.' && dot))
						return false;
				}
				if (c == '.')
					dot = false;
			}
			return true;
		}

	}

	//class to navigate int list of tokens after lexical analysis
	internal class TokenNavigator
	{
		private List<Token> mTokens;
		private int mCurrentIndex = -1;
		
		//construct the token navigator instance on the base of list of tokens after lexical analysis
		internal TokenNavigator(List<Token> tokens)
		{
			// whitespace tokens (type None) are filtered out so the parser sees only meaningful
			// tokens
			mTokens = new List<Token>();

			foreach (Token t in tokens)
				if (t.Type != TokenTypes.None)
					mTokens.Add(t);
			
			// starts before the first token; the first GetNextToken returns index 0
			mCurrentIndex = -1;
		}

		//returns the previous token
		internal Token GetPreviousToken()
		{
			// when the index is still -1 this does not return null and the index lookup throws
			if (mTokens == null || mCurrentIndex == 0)
				return null;
			mCurrentIndex--;
			return mTokens[mCurrentIndex];
		}

		//returns the previous token without moving fo the place of the previous token
		//essentially, the next invokation of GetPreviousToken will return the same token
		internal Token PeekPreviousToken()
		{
			if (mTokens == null || mCurrentIndex == 0)
				return null;
			return mTokens[mCurrentIndex - 1];
		}
		
		//returns the next token
		internal Token GetNextToken()
		{
			// returns null at the end without moving, so repeated calls keep returning null
			if (mTokens == null || mCurrentIndex >= mTokens.Count - 1)
				return null;
			mCurrentIndex++;
			return mTokens[mCurrentIndex];
		}
	}
}
