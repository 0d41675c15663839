using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.Interfaces.AST;
using System.Windows.Forms;

namespace Zalsatix.StrategyWizard.Dialogs
{
	/// <summary>
	/// Holding the text to be shown in Calltip and the range to be highlighted
	/// </summary>
	internal class TipInfo
	{
		/// <summary>
		/// Highlight range is a character offset pair into TipText; StartHighlight equal to
		/// EndHighlight (both 0) means nothing is highlighted.
		/// </summary>
		public TipInfo(string sTip, int iStartHighlight, int iEndHighlight)
		{
			TipText = sTip;
			StartHighlight = iStartHighlight;
			EndHighlight = iEndHighlight;
		}

		public string TipText;
		public int StartHighlight;
		public int EndHighlight;
	}

	/// <summary>
	/// Call Tips generator
	/// </summary>
	internal class CallTipsGenerator
	{
		private IFormula mFormula;
		private FormulaWordExtractor mExtractor;

		public CallTipsGenerator(IFormula formula, FormulaWordExtractor wordExtractor)
		{
			mFormula = formula;
			mExtractor = wordExtractor;
		}

		/// <summary>
		/// Get the "call tips", also provide the range to highlight the current parameter
		/// </summary>
		/// <param name="sText">formula text</param>
		/// <param name="iPos">cursor position</param>
		/// <returns>List of tips with their highlight ranges, or null if no function is found</returns>
		public List<TipInfo> GetCallTip(string sText, int iPos)
		{
			// The extractor returns a null FuncNameWord when the caret sits in text with no
			// function name before its bracket, so both checks are needed before building tips.
			FuncPartInfo oInfo = mExtractor.GetFuncPartInfo(sText, iPos);

			if (null != oInfo && null != oInfo.FuncNameWord)
				return CreateCallTipsLists(oInfo.FuncNameWord.Word, oInfo.ParameterNdx);
			else
				return null;

		}

		/// <summary>
		/// Create call tips List objects which describe formula function call together with logic to highlight current parameter
		/// </summary>
		/// <param name="sText">Function-related word (function name without parameters, or keyword, identifier etc that 
		/// can be mainly substituted as parameter)</param>
		/// <param name="iHighlightIndex">index of parameter</param>
		/// <returns>List of tips for tooltips</returns>
		private List<TipInfo> CreateCallTipsLists(string sText, int iHighlightIndex)
		{
			List<TipInfo> toolTips = new List<TipInfo>();
			StringBuilder resStr;
			string sFuncDesc = string.Empty;

			// One name can map to several dictionary entries (overloads, indicator output
			// streams); each matching function, indicator or data source yields its own tip, so
			// the list may hold more than one entry or be empty.
			foreach (ISyntaxEntity entity in mFormula.GetDictionary().FindAll(sText))
			{
				if (entity.Type != SyntaxEntityTypes.Function || entity.AssociatedEntity == null)
					continue;
				if (entity.AssociatedEntity is IPlatformFunction)
				{
					IPlatformFunction func = (IPlatformFunction)entity.AssociatedEntity;

					// ParameterNdx is 1-based (0 means the caret is on the name itself), so an
					// index equal to Parameters.Count is still a valid last parameter; only a
					// larger one skips this overload.
					if (iHighlightIndex > func.Parameters.Count)
						continue;

					sFuncDesc = func.Description;

					resStr = new StringBuilder();
					ParamPosition pars = null;
					resStr.AppendLine(CreatePlatfromFunctionSignature(func, iHighlightIndex, out pars));
					resStr.Append(sFuncDesc);

					if (null != pars)
						toolTips.Add(new TipInfo(resStr.ToString(), pars.StartPosition, pars.StartPosition + pars.Length));
					else
						toolTips.Add(new TipInfo(resStr.ToString(), 0, 0));

				}
				else if (entity.AssociatedEntity is IIndicatorDefinition)
				{
					if (((IIndicatorDefinition)entity.AssociatedEntity).PlatformIndicatorConfiguration != null && ((IIndicatorDefinition)entity.AssociatedEntity).PlatformIndicatorConfiguration.Indicator != null)
					{
						// A single-stream indicator is described by its name alone; with two or
						// more streams the entity name is matched against ".StreamName" to tell
						// which stream this entry refers to.
						if (((IIndicatorDefinition)entity.AssociatedEntity).PlatformIndicatorConfiguration.Indicator.OutputStreams.Count < 2)
							sFuncDesc = ((IIndicatorDefinition)entity.AssociatedEntity).PlatformIndicatorConfiguration.Indicator.Name;
						else
						{
							string outputStreamName = "The first output stream";
							foreach (IPlatformIndicatorOutputStream outputStream in ((IIndicatorDefinition)entity.AssociatedEntity).PlatformIndicatorConfiguration.Indicator.OutputStreams)
							{
								if (entity.Name.EndsWith("." + outputStream.Name))
								{
									outputStreamName = outputStream.Name;
									break;
								}
							}
							sFuncDesc = string.Format("{1} output stream of {0}", ((IIndicatorDefinition)entity.AssociatedEntity).PlatformIndicatorConfiguration.Indicator.Name, outputStreamName);
						}

						resStr = new StringBuilder();
						// Indicators and data sources are always shown as "name(period)"; the
						// offsets Name.Length + 1 to Name.Length + 7 cover the six letters of
						// "period" right after the opening bracket, e.g. name "rsi" gives 4..10.
						resStr.AppendFormat("{0}(period)", entity.Name);
						if (!string.IsNullOrEmpty(sFuncDesc))
						{
							resStr.AppendLine();
							resStr.Append(sFuncDesc);
						}

						// Index 0 means the caret is on the name rather than inside the brackets,
						// so no parameter is highlighted.
						if (iHighlightIndex == 0)
						{
							toolTips.Add(new TipInfo(resStr.ToString(), 0, 0));
						}
						else
						{
							toolTips.Add(new TipInfo(resStr.ToString(), entity.Name.Length + 1, entity.Name.Length + 7));
						}
					}
					else
					{
						// Without a platform indicator configuration there is no description, so
						// the tip is just the name or the "(period)" form.
						if (iHighlightIndex == 0)
							toolTips.Add(new TipInfo(entity.Name, 0, 0));
						else
							toolTips.Add(new TipInfo(string.Format("{0}(period)", entity.Name), entity.Name.Length + 1, entity.Name.Length + 7));
					}
				}
				else if (entity.AssociatedEntity is IDataSourceDefinition)
				{
					if (iHighlightIndex == 0)
						toolTips.Add(new TipInfo(entity.Name, 0, 0));
					else
						toolTips.Add(new TipInfo(string.Format("{0}(period)", entity.Name), entity.Name.Length + 1, entity.Name.Length + 7));
				}

			}
			return toolTips;
		}

		/// <summary>
		/// Create function signature (e.g. ema( period ) )
		/// </summary>
		/// <param name="func">function instance</param>
		/// <param name="iHighlightIndex">highlighted parameter index</param>
		/// <param name="prmPos">output parameter, that will be filled by parameter position</param>
		/// <returns>string containing an usage example</returns>
		private string CreatePlatfromFunctionSignature(IPlatformFunction func, int iHighlightIndex, out ParamPosition prmPos)
		{
			StringBuilder resBuilder = new StringBuilder();
			int prmBegining = 0, prmLength = 0, iCounter = 0;

			foreach (IPlatformFunctionParameter prm in func.Parameters)
			{
				iCounter++;
				if (resBuilder.Length > 0)
					resBuilder.Append(", ");
				// iCounter is 1-based to match ParameterNdx, so index 0 never matches any
				// parameter.
				if (iCounter == iHighlightIndex) // current param should be highlited
				{
					// Taken after the ", " separator is appended, so the start points at the
					// parameter name itself.
					prmBegining = resBuilder.Length;
					prmLength = prm.Name.Length;
				}
				resBuilder.Append(prm.Name);
			}

			// The final string is "name( p1, p2 )", so a parameter's offset in it is name length +
			// 2 + its offset in the list: with "ema" and first parameter "period" the range is
			// 5..11, as literal as the indicator and data-source "(period)" ranges. With index 0
			// the function name itself is highlighted instead.
			if (iHighlightIndex > 0)
				prmPos = new ParamPosition(func.Name.Length + 2 + prmBegining, prmLength);
			else
				prmPos = new ParamPosition(0, func.Name.Length);

			return string.Format("{0}( {1} )", func.Name, resBuilder.ToString());
		}

		#region helper classes

		/// <summary>
		/// Contain wordinfo: position of a word's first char and word itself
		/// </summary>
		internal class WordInfo
		{
			public string Word;
			public int StartPosition;
			public WordInfo(string sWord, int iStart)
			{
				Word = sWord;
				StartPosition = iStart;
			}
		}

		/// <summary>
		/// Contain information of function fragment (function name and parameter number)
		/// </summary>
		internal class FuncPartInfo
		{
			public WordInfo FuncNameWord;
			public int ParameterNdx;
			public FuncPartInfo(WordInfo sFuncNameWord, int iParameterNdx)
			{
				FuncNameWord = sFuncNameWord;
				ParameterNdx = iParameterNdx;
			}
		}
		internal class FormulaWordExtractor
		{

			/// <summary>
			/// Word characters include '.' so that dotted names such as an indicator output stream
			/// are taken as one word.
			/// </summary>
			private static string msWordChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789._";

			public FormulaWordExtractor()
			{
			}

			/// <summary>
			/// Check if the character is a character of a word (a..z A..Z . _ 0..9)
			/// </summary>
			/// <param name="c">Character to be tested</param>
			/// <returns>true if character belong a word</returns>
			public bool IsWordChar(char c)
			{
				return msWordChars.IndexOf(c) > -1;
			}

			public WordInfo GetWordBeginInfo(string sText, int iPos)
			{
				int iWordStartIndex = iPos;
				int iWordEndIndex = iPos;
				if (sText.Length == 0) return null;

				int iTextIndex = iPos;
				// A caret at or past the end of text is clamped to the last character so the
				// backward scan can start there.
				if (sText.Length <= iTextIndex) iTextIndex = sText.Length - 1;

				// detect word start 
				for (int i = iTextIndex; i >= 0; i--)
				{
					char nextChar = sText[i];
					if (IsWordChar(nextChar))
						iWordStartIndex = i;
					else
					{
						// A non-word character directly at the caret is skipped once so a caret
						// placed just after a word still finds that word; any later non-word
						// character ends the scan.
						if (iTextIndex != i)
							break;
						iWordEndIndex = iPos - 1;
					}
				}

				//word found?
				if (iWordStartIndex < iWordEndIndex)
				{
					int iWordLength = iWordEndIndex - iWordStartIndex + 1;
					if ((iWordLength + iWordStartIndex) > sText.Length) iWordLength = sText.Length - iWordStartIndex;
					string sWord = sText.Substring(iWordStartIndex, iWordLength).Trim();

					return new WordInfo(sWord, iWordStartIndex);

				}
				else
					return null; // not found

			}

			/// <summary>
			/// Find the word of formula text by caret position index 
			/// </summary>
			/// <param name="sText">text of the formula text</param>
			/// <param name="iPos">caret index within of formula text</param>
			/// <returns>WordInfo object of null if no words in formula text</returns>
			public WordInfo GetWordInfo(string sText, int iPos)
			{
				int iWordStartIndex = iPos;
				int iWordEndIndex = iPos;
				if (sText.Length == 0) return null;

				int iTextIndex = iPos;
				if (sText.Length <= iTextIndex) iTextIndex = sText.Length - 1;



				// detect word start 
				for (int i = iTextIndex; i >= 0; i--)
				{
					char nextChar = sText[i];
					if (IsWordChar(nextChar))
						iWordStartIndex = i;
					else
					{
						if (iTextIndex != i)
							break;
						// When the caret is on a non-word character, the start is moved past it, so
						// a word is found only if word characters come right before it.
						iWordStartIndex = i + 1;
					}
				}

				// detect word end
				for (int i = iPos; i < sText.Length; i++)
				{
					char nextChar = sText[i];
					if (IsWordChar(nextChar))
						iWordEndIndex = i;
					else
					{
						iWordEndIndex = i - 1;
						break;
					}
				}

				//word found?
				if (iWordStartIndex <= iWordEndIndex && iWordStartIndex < sText.Length)
				{
					int iLength = iWordEndIndex - iWordStartIndex + 1;
					// Clamps the length so Substring never runs past the end of the text.
					if ((iLength + iWordStartIndex) > sText.Length) iLength = sText.Length - iWordStartIndex;
					return new WordInfo(sText.Substring(iWordStartIndex, iLength), iWordStartIndex);
				}
				else
					return null; // not found

			}

			/// <summary>
			/// Find function name of a function parameter and parameter sequence number by caret position in formula text
			/// </summary>
			/// <param name="sText">formula text</param>
			/// <param name="iPos">caret position</param>
			/// <returns>FuncPartInfo structure containing fuction name and sequence number of function parameter</returns>
			public FuncPartInfo GetFuncPartInfo(string sText, int iPos)
			{
				WordInfo oWordInfo = GetWordInfo(sText, iPos);
				int iFuncStart = -1;
				if (sText.Length == 0) return null;

				int iTextIndex = iPos;
				if (sText.Length <= iTextIndex) iTextIndex = sText.Length - 1;

				// Scanning backwards, each ')' opens a nested call to skip and its matching '('
				// closes it; only an unmatched '(' marks the bracket of the enclosing function.
				int iBracesCounter = 0;
				// Parameters are counted from 1; every top-level comma met before reaching the
				// opening bracket adds one.
				int iParams = 1;

				for (int i = iTextIndex; i >= 0; i--)
				{
					char nextChar = sText[i];

					// A ')' right after the caret closes the call the caret is in, so it is not
					// counted.
					if (')'.Equals(nextChar) && i < iPos)
						iBracesCounter++;
					else
					{
						if ('('.Equals(nextChar))
						{
							if (iBracesCounter > 0)
								iBracesCounter--;
							else
							{
								// The caret itself sits on the opening bracket, so it is still on
								// the function name rather than inside the parameter list.
								if (i == iTextIndex && iTextIndex == iPos)
									iParams = 0;
								iFuncStart = i;
								break;
							}
						}
						else
						{
							if (','.Equals(nextChar))
							{
								if ((iBracesCounter == 0) && (i < iTextIndex)) // if current param is not the first param but the first param of one of the parameter
									iParams++;
								else // if the cursor is placed behind the comma (then the comma his the first char of the current parameter)
									if ((iBracesCounter == 0) && (i == iTextIndex) && (iTextIndex < iPos))
										iParams++;
							}
						}
					}
				}
				// Reaching the start of text means no enclosing bracket: the word under the caret
				// is returned as a bare name with parameter index 0.
				if (iFuncStart < 0)
					return new FuncPartInfo(oWordInfo, 0);
				if (iFuncStart == 0) // one left bracket was detected, but nothing before
					return null;

				// get a function name
				oWordInfo = GetWordInfo(sText, iFuncStart - 1);
				if (null == oWordInfo)
					return null;

				return new FuncPartInfo(oWordInfo, iParams);
			}

		}


		/// <summary>
		/// Contains a position and length of text string
		/// </summary>
		internal class ParamPosition
		{
			public int StartPosition;
			public int Length;
			public ParamPosition(int iStart, int iLength)
			{
				StartPosition = iStart;
				Length = iLength;
			}
		}

		#endregion

	}


}
