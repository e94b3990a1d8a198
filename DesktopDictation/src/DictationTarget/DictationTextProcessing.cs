/*
 * Edits plain text for dictation: it splits dictated text into words, fixes spacing and
 * capitalization against the text on either side of the caret, finds words, sentences, paragraphs
 * and bracketed fields around a character index, works out delete ranges, and strips protected
 * markers. Every member is static, and the only shared state is a set of read-only character and
 * word tables. For insertion, GetTextInsertionCriteria builds the criteria and sets each piece's
 * sentence-end and capitalize-next flags, which Adjust and its helpers then read. Navigation is
 * layered: whitespace tokens are split into words, words are gathered into sentences, and FindText
 * maps a found word back to its index in the full text.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;

namespace DesktopDictation.DictationTarget
{
	/// <summary>
	/// Stateless helper class. Ranges returned through out parameters are start-inclusive and
	/// end-exclusive indexes into the text passed in. Many finders report -1/-1 when nothing is
	/// found.
	/// </summary>
	public class DictationTextProcessing
	{
		public const int LEFT_CONTEXT_WORD_COUNT = 1;
		public const int RIGHT_CONTEXT_WORD_COUNT = 1;

		#region Formatting Helper Functions

		//
		// ADJUSTMENT HELPER FUNCTIONS
		//
		public static void Adjust(TextInsertionCriteria criteria)
		{
			// The criteria is left untouched when it is null, when automatic adjustment is off, or
			// when there are no inserted words, so callers can pass any criteria without checking
			// it first.
			if (criteria == null)
			{
				return;
			}

			if (!criteria.IsAutoAdjustmentEnabled)
			{
				return;
			}

			if (!criteria.HasInsertTextWords)
			{
				return;
			}

			// Inserted words are first adjusted against each other, and only then against the
			// surrounding context. That way the boundary checks see padding already added. For
			// example, a last word "done." with 2 sentence spaces becomes "done.  ", and if the
			// right context's value is empty the boundary pass needs 0 spaces and trims those 2
			// again.
			Adjust(criteria.InsertTextWords, criteria.NumSpacesAfterSentence, criteria.NumNewLinesAfterParagraph);

			AdjustSpacing(criteria);
			AdjustCapitalization(criteria);
		}

		/// <summary>
		/// Walks the inserted words in order and normalizes each one against the word before it,
		/// changing only AdjustedValue. Null or empty arrays are ignored.
		/// </summary>
		public static void Adjust(TextInsertionCriteria.Text[] words, int numSpacesAfterSentence, int numNewLinesAfterParagraph)
		{
			if (words == null || words.Length == 0)
			{
				return;
			}

			for (int wordCt = 0; wordCt < words.Length; wordCt++)
			{
				TextInsertionCriteria.Text word1 = wordCt > 0 ? words[wordCt - 1] : null;
				TextInsertionCriteria.Text word2 = words[wordCt];

				// GetWords returns a CR LF pair as a single "\r" word, so every dictated line
				// break lands here and is replaced by numNewLinesAfterParagraph copies of "\r\n".
				// With 2 it becomes "\r\n\r\n"; with 0 the word becomes empty.
				if (word2.AdjustedValue == "\r\n" || word2.AdjustedValue == "\r")
				{
					word2.AdjustedValue = string.Empty;
					for (int newLineCt = 0; newLineCt < numNewLinesAfterParagraph; newLineCt++)
					{
						word2.AdjustedValue += "\r\n";
					}
				}
				else if (word2.AdjustedValue == "\n")
				{
					// A lone LF is normalized to CR LF. No paragraph multiplier is applied.
					word2.AdjustedValue = "\r\n";
				}
				else if (word1 != null && !string.IsNullOrEmpty(word1.AdjustedValue))
				{
					// RightFirst means any spaces needed between the two words are added to, or
					// removed from, the front of the current word, so earlier words are not
					// rewritten.
					AdjustSpacing(word1, word2, numSpacesAfterSentence, AdjustmentPriority.RightFirst);
					AdjustCapitalization(word1, word2);
				}
				else
				{
					// This covers the first word, and any word whose predecessor became empty (for
					// example a line break with 0 new lines). Only plain spaces are trimmed, from
					// both ends.
					word2.AdjustedValue = word2.AdjustedValue.Trim(' ');
				}
			}

			// Pad sentence terminator with spaces for periods, exclamations and question marks
			TextInsertionCriteria.Text lastWord = words[words.Length - 1];
			// The sentence flag comes from GetTextInsertionCriteria. Only the final word is
			// padded, because spaces between inner words are already handled by the pairwise
			// spacing above.
			if (lastWord.IsEndOfSentence)
			{
				lastWord.AdjustedValue += new string(' ', numSpacesAfterSentence);
			}
		}

		/// <summary>
		/// Adjusts the two boundaries. At the left one, RightFirst makes changes land on the first
		/// inserted word; at the right one, LeftFirst makes them land on the last inserted word.
		/// Context values are therefore never rewritten here. The method expects at least one
		/// inserted word.
		/// </summary>
		public static void AdjustSpacing(TextInsertionCriteria criteria)
		{
			if (criteria.IsAutoSpacingEnabled)
			{
				AdjustSpacing(criteria.LeftContext, criteria.InsertTextWords[0], criteria.NumSpacesAfterSentence, AdjustmentPriority.RightFirst);
				AdjustSpacing(criteria.InsertTextWords[criteria.InsertTextWords.Length - 1], criteria.RightContext, criteria.NumSpacesAfterSentence, AdjustmentPriority.LeftFirst);
			}
		}

		/// <summary>
		/// Makes the total number of space-separator characters at the junction equal to what
		/// GetNumSpacesNeededBetween requires. Only one side, chosen by adjustmentPriority, is
		/// edited.
		/// </summary>
		public static void AdjustSpacing(TextInsertionCriteria.Text leftText, TextInsertionCriteria.Text rightText, int numSpacesAfterSentence, AdjustmentPriority adjustmentPriority)
		{
			int numSpacesNeededBetween = GetNumSpacesNeededBetween(leftText, rightText, numSpacesAfterSentence);
			int numTrailingSpaces = GetNumTrailingSpaces(leftText.AdjustedValue);
			int numLeadingSpaces = GetNumLeadingSpaces(rightText.AdjustedValue);

			// Exactly one of these two values can be positive. When the current spacing is already
			// correct, both are zero and nothing changes.
			int numSpacesToRemove = numTrailingSpaces + numLeadingSpaces - numSpacesNeededBetween;
			int numSpaceToAdd = numSpacesNeededBetween - (numTrailingSpaces + numLeadingSpaces);
			if (numSpacesToRemove > 0)
			{
				// Surplus spaces are taken only from the prioritized side, and at most as many as
				// it has. For example, left "the  " with right " cat", RightFirst, 1 needed: 3
				// present, 2 to remove, but only 1 can come from " cat", giving "cat" while left
				// keeps its two spaces.
				if (adjustmentPriority == AdjustmentPriority.LeftFirst)
				{
					int numSpacesToRemoveFromLeftText = Math.Min(numTrailingSpaces, numSpacesToRemove);
					if (numSpacesToRemoveFromLeftText > 0)
					{
						leftText.AdjustedValue = leftText.AdjustedValue.Substring(0, leftText.AdjustedValue.Length - numSpacesToRemoveFromLeftText);
						return;
					}
				} else {
					int numSpacesToRemoveFromRightText = Math.Min(numLeadingSpaces, numSpacesToRemove);
					if (numSpacesToRemoveFromRightText > 0)
					{
						rightText.AdjustedValue = rightText.AdjustedValue.Substring(numSpacesToRemoveFromRightText, rightText.AdjustedValue.Length - numSpacesToRemoveFromRightText);
						return;
					}
				}
			}
			else if (numSpaceToAdd > 0)
			{
				// Missing spaces are added whole to the prioritized side: appended to the left
				// text for LeftFirst, or prepended to the right text otherwise.
				if (adjustmentPriority == AdjustmentPriority.LeftFirst)
				{
					leftText.AdjustedValue = leftText.AdjustedValue + new string(' ', numSpaceToAdd);
				} else {
					rightText.AdjustedValue = new string(' ', numSpaceToAdd) + rightText.AdjustedValue;
				}
			}
		}

		/// <summary>
		/// Only the left boundary is checked for capitalization. Capitals inside the inserted text
		/// were already set by the word-by-word pass in Adjust.
		/// </summary>
		public static void AdjustCapitalization(TextInsertionCriteria criteria)
		{
			if (criteria.IsAutoCapitalizationEnabled)
			{
                AdjustCapitalization(criteria.LeftContext, criteria.InsertTextWords[0]);
			}
		}

		/// <summary>
		/// Uppercases the first non-space character of rightText when the left text ends a
		/// sentence, is blank on its last line, or ends with a line break. For example, left
		/// "Hello." and right "  world" become "  World".
		/// </summary>
		public static void AdjustCapitalization(TextInsertionCriteria.Text leftText, TextInsertionCriteria.Text rightText)
		{
            // Nothing is capitalized when rightText has no visible character before its first CR
            // or LF, for example when it is only spaces or starts a new line.
            if (!ContainsNonWhiteSpaceBeforeStarting(rightText.AdjustedValue, IsCarriageReturnOrNewLine))
			{
				return;
			}

			// There are three triggers. The left text has no visible character after its last line
			// break (which also covers empty), it ends with a line break ignoring spaces and tabs,
			// or its CanUpperCaseNextWord flag is set.
			bool capitalizeFirstWord = !ContainsNonWhiteSpaceAfterEnding(leftText.AdjustedValue, IsCarriageReturnOrNewLine) || EndsWith(leftText.AdjustedValue, IsCarriageReturnOrNewLine) || leftText.CanUpperCaseNextWord;
			if (capitalizeFirstWord)
			{
				string temp = rightText.AdjustedValue;
				rightText.AdjustedValue = string.Empty;

				// The value is rebuilt as its leading space-separator characters, then the
				// uppercased next character, then the rest. The earlier visibility check ensures
				// that there is a character at index numLeadingSpaces.
				int numLeadingSpaces = GetNumLeadingSpaces(temp);
				if (numLeadingSpaces > 0)
				{
					rightText.AdjustedValue += temp.Substring(0, numLeadingSpaces);
				}
				rightText.AdjustedValue += Char.ToUpper(temp[numLeadingSpaces]);
				if (temp.Length > numLeadingSpaces + 1)
				{
					rightText.AdjustedValue += temp.Substring(numLeadingSpaces + 1);
				}
			}
		}

		//
		// HELPER FUNCTIONS
		//
		public static bool IsSpace(char c)
		{
			// Counts only Unicode space separators, such as the ordinary and no-break space. Tabs
			// and line breaks are not counted, which is why callers test IsTab and line breaks
			// separately.
			bool retVal = (Char.GetUnicodeCategory(c) == UnicodeCategory.SpaceSeparator);
			return retVal;
		}

		public static bool IsTab(char c)
		{
			return (c == '\t');
		}

		/// <summary>
		/// Colon counts as sentence-final together with period, question mark and exclamation mark.
		/// This affects spacing, sentence detection and where GetCurrentSentence stops.
		/// </summary>
		private static char[] _sentenceFinalPunctuation = new char[] { '.', ':', '?', '!' };
		private static char[] _nonSentenceFinalPunctuation = new char[] { ',' };
		private static char[] _carriageReturnOrNewLine = new char[] { '\r', '\n' };

		public static bool IsSentenceFinalPunctuation(char c)
		{
			bool retVal = false;
			foreach (char punctuation in _sentenceFinalPunctuation)
			{
				if (c == punctuation)
				{
					retVal = true;
					break;
				}
			}
			return retVal;
		}

		public static bool IsNonSentenceFinalPunctuation(char c)
		{
			bool retVal = false;
			foreach (char punctuation in _nonSentenceFinalPunctuation)
			{
				if (c == punctuation)
				{
					retVal = true;
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// This set is narrower than Char.IsPunctuation: only . : ? ! and comma. GetWords and
		/// spacing rely on that small set.
		/// </summary>
		public static bool IsPunctuation(char c)
		{
			bool retVal = IsSentenceFinalPunctuation(c) || IsNonSentenceFinalPunctuation(c);
			return retVal;
		}

		/// <summary>
		/// Uses the full Unicode punctuation categories, but lets the apostrophe through so words
		/// like "don't" count as one unit in whole-word matching.
		/// </summary>
		public static bool IsNonApostrophePunctuation(char c)
		{
			bool retVal = Char.IsPunctuation(c) && (c != '\'');
			return retVal;
		}

		public static bool IsOpenBracket(char c)
		{
			bool retVal = (c == '(' ||
				c == '{' ||
                c == '[');
			return retVal;
		}

		public static bool IsCloseBracket(char c)
		{
			bool retVal = (c == ')' ||
				c == '}' ||
                c == ']');
			return retVal;
		}

		/// <summary>
		/// Covers the apostrophe, the straight double quote and both curly double quotes. Only the
		/// curly pair have a fixed side, checked by IsLeftQuote and IsRightQuote.
		/// </summary>
		public static bool IsQuote(char c)
		{
			bool retVal = (c == '\'' ||
				c == '"' ||
				c == '\u201C' ||
				c == '\u201D');
			return retVal;
		}

		public static bool IsLeftQuote(char c)
		{
			bool retVal = (c == '\u201C');
			return retVal;
		}

		public static bool IsRightQuote(char c)
		{
			bool retVal = (c == '\u201D');
			return retVal;
		}

		public static bool IsSemicolon(char c)
		{
			bool retVal = (c == ';');
			return retVal;
		}

		public static bool IsSlashOrDash(char c)
		{
			bool retVal = (c == '-' || c == '/' || c == '\\');
			return retVal;
		}

		public static bool IsCarriageReturnOrNewLine(char c)
		{
			bool retVal = false;
			foreach (char crnl in _carriageReturnOrNewLine)
			{
				if (c == crnl)
				{
					retVal = true;
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// True for exactly "\r", "\n" or "\r\n". Longer runs such as "\r\n\r\n" return false.
		/// </summary>
		public static bool IsCarriageReturnOrNewLine(string str)
		{
			bool retVal = false;
			if (!string.IsNullOrEmpty(str))
			{
				if (str.Length == 1 && IsCarriageReturnOrNewLine(str[0]))
				{
					retVal = true;
				}
				else if (str.Equals("\r\n"))
				{
					retVal = true;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Skips leading spaces and tabs, then reports whether the first other character satisfies
		/// match. A match is tested before the skip, so a predicate that accepts spaces stops at
		/// the first one. Null gives false.
		/// </summary>
		public static bool BeginsWith(string text, Predicate<char> match)
		{
			bool retVal = false;
			if (text != null)
			{
				for (int textCt = 0; textCt < text.Length; textCt++)
				{
					char c = text[textCt];
					if (match(c))
					{
						retVal = true;
						break;
					}
					else if (!(IsSpace(c) || IsTab(c)))
					{
						break;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Mirror of BeginsWith from the end. For example, "Hi.\r\n " with
		/// IsCarriageReturnOrNewLine skips the trailing space and matches the LF.
		/// </summary>
		public static bool EndsWith(string text, Predicate<char> match)
		{
			bool retVal = false;
			if (text != null)
			{
				for (int textCt = text.Length - 1; textCt >= 0; textCt--)
				{
					char c = text[textCt];
					if (match(c))
					{
						retVal = true;
						break;
					}
					else if (!(IsSpace(c) || IsTab(c)))
					{
						break;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Treats a straight quote (or the left curly quote) at the very end as an opening quote
		/// when it stands alone or follows whitespace. For example, `said "` gives true and `word"`
		/// gives false. A right curly quote never qualifies.
		/// </summary>
		public static bool ProbablyEndsWithLeftQuote(string text)
		{
			if (text == null || text.Trim() == string.Empty)
			{
				return false;
			}

			bool retVal = IsQuote(text[text.Length - 1]) && !IsRightQuote(text[text.Length - 1]);
			if (!retVal)
			{
				return false;
			}

			if (text.Length == 1)
			{
				return true;
			}

			char secondToLastChar = text[text.Length - 2];
			if (char.IsWhiteSpace(secondToLastChar))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Scans forward and returns true if a non-whitespace character appears before the first CR
		/// or LF. It returns false when the text is null, all whitespace, or starts its first line
		/// with a break.
		/// </summary>
		public static bool ContainsNonWhiteSpaceBeforeStarting(string text, Predicate<char> match)
		{
			bool retVal = false;
			if (text != null)
			{
				for (int textCt = 0; textCt < text.Length; textCt++)
				{
					char c = text[textCt];
					if (IsCarriageReturnOrNewLine(c))
					{
						break;
					}
					else if (!char.IsWhiteSpace(c))
					{
						retVal = true;
						break;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Scans backward and returns true if a non-whitespace character appears after the last
		/// character accepted by match. With the line-break predicate it answers whether the last
		/// line has visible content.
		/// </summary>
		public static bool ContainsNonWhiteSpaceAfterEnding(string text, Predicate<char> match)
		{
			bool retVal = false;
			if (text != null)
			{
				for (int textCt = text.Length - 1; textCt >= 0; textCt--)
				{
					char c = text[textCt];
					if (match(c))
					{
						break;
					}
					else if (!char.IsWhiteSpace(c))
					{
						retVal = true;
						break;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Stops at the first character that is not a space separator, so a leading tab gives a
		/// count of 0. GetNumTrailingSpaces applies the same rule from the end.
		/// </summary>
		public static int GetNumLeadingSpaces(string text)
		{
			int numSpaces = 0;
			if (text != null)
			{
				for (int textCt = 0; textCt < text.Length; textCt++)
				{
					char c = text[textCt];
					if (!IsSpace(c))
					{
						break;
					}
					numSpaces++;
				}
			}
			return numSpaces;
		}

		public static int GetNumTrailingSpaces(string text)
		{
			int numSpaces = 0;
			if (text != null)
			{
				for (int textCt = text.Length - 1; textCt >= 0; textCt--)
				{
					char c = text[textCt];
					if (!IsSpace(c))
					{
						break;
					}
					numSpaces++;
				}
			}
			return numSpaces;
		}

		/// <summary>
		/// Returns 0, 1 or numSpacesAfterSentence. A zero-space case wins over the sentence case.
		/// For example, left "Hello." (flagged end of sentence) with right "world" gives
		/// numSpacesAfterSentence, but with right ", world" gives 0.
		/// </summary>
		public static int GetNumSpacesNeededBetween(TextInsertionCriteria.Text leftText, TextInsertionCriteria.Text rightText, int numSpacesAfterSentence)
		{
			int numSpaces = 1;
			if (!ContainsNonWhiteSpaceAfterEnding(leftText.AdjustedValue, IsCarriageReturnOrNewLine) ||
				EndsWith(leftText.AdjustedValue, IsCarriageReturnOrNewLine) ||
				EndsWith(leftText.AdjustedValue, IsTab) ||
				EndsWith(leftText.AdjustedValue, IsOpenBracket) ||
				EndsWith(leftText.AdjustedValue, IsLeftQuote) ||
				ProbablyEndsWithLeftQuote(leftText.AdjustedValue) ||
				EndsWith(leftText.AdjustedValue, IsSlashOrDash) ||
				string.IsNullOrEmpty(rightText.AdjustedValue) ||
                BeginsWith(rightText.AdjustedValue, IsCarriageReturnOrNewLine) ||
				BeginsWith(rightText.AdjustedValue, IsTab) ||
				BeginsWith(rightText.AdjustedValue, IsSentenceFinalPunctuation) ||
				BeginsWith(rightText.AdjustedValue, IsPunctuation) ||
				BeginsWith(rightText.AdjustedValue, IsCloseBracket) ||
				BeginsWith(rightText.AdjustedValue, IsRightQuote) ||
				BeginsWith(rightText.AdjustedValue, IsSemicolon) ||
				BeginsWith(rightText.AdjustedValue, IsSlashOrDash))
			{
				numSpaces = 0;
			}
			else if (leftText.IsEndOfSentence)
			{
				// IsEndOfSentence is the flag set by GetTextInsertionCriteria, not a check made
				// here, so a Text built elsewhere needs that flag set for sentence spacing to
				// apply.
				numSpaces = numSpacesAfterSentence;
			}

			return numSpaces;
		}

		//
		// WORD SELECTION HELPER FUNCTIONS
		//
		public static string[] GetWords(string text)
		{
			// Splits dictated text into insertion words. Space separators end a word and are
			// dropped. Each line break, each curly quote, and each . : ? ! or comma that starts a
			// token become separate one-character words. For example, "Hi, there.\r\nNext" gives
			// "Hi,", "there.", "\r", "Next". Tabs stay inside tokens, and text made only of spaces
			// gives an empty array.
			List<string> words = new List<string>();
			if (text != null)
			{
				if (text.Trim(' ') != string.Empty)
				{
					string token = string.Empty;
					for (int textCt = 0; textCt < text.Length; textCt++)
					{
						char c = text[textCt];
						if (IsSpace(c))
						{
							if (token != string.Empty)
							{
								words.Add(token);
								token = string.Empty;
							}
						}
						else if (IsCarriageReturnOrNewLine(c))
						{
							char prevChar = textCt > 0 ? text[textCt - 1] : char.MinValue;
							// An LF directly after a CR is skipped, so a CR LF pair yields the
							// single word "\r", which Adjust later expands.
							if (c == '\r' || (c == '\n' && prevChar != '\r'))
							{
								if (token != string.Empty)
								{
									words.Add(token);
									token = string.Empty;
								}
								words.Add(new string(c, 1));
							}
						}
						else if (IsLeftQuote(c) || IsRightQuote(c))
						{
							if (token != string.Empty)
							{
								words.Add(token);
								token = string.Empty;
							}
							words.Add(new string(c, 1));
						}
						else if (token == string.Empty && IsPunctuation(c))
						{
							// Punctuation only splits off when no token is in progress. Trailing
							// punctuation such as the period in "there." stays attached.
							words.Add(new string(c, 1));
						}
						else
						{
							token += c;
							// Every other branch flushes on its own character, so the last token
							// is flushed only here, when the final character was added to it.
							if (textCt == text.Length - 1)
							{
								words.Add(token);
								token = string.Empty;
							}
						}
					}
				}
			}

			return words.ToArray();
		}

		/// <summary>
		/// Returns the first run of non-whitespace characters, or empty for null or blank text.
		/// GetLastWord does the same from the end.
		/// </summary>
		public static string GetFirstWord(string text)
		{
			if (text == null || text.Trim() == string.Empty)
			{
				return string.Empty;
			}

			int wordStart = int.MinValue;
			int wordEnd = int.MaxValue;
			bool wordStarted = false;
			for (int textCt = 0; textCt < text.Length; textCt++)
			{
				char c = text[textCt];
				if (!char.IsWhiteSpace(c))
				{
					wordEnd = textCt;
					if (!wordStarted)
					{
						wordStart = textCt;
						wordStarted = true;
					}
				}
				else if (wordStarted)
				{
					break;
				}
			}

			string retVal = string.Empty;
			if (wordStarted)
			{
				retVal = text.Substring(wordStart, (wordEnd - wordStart) + 1);
			}

			return retVal;
		}

		public static string GetLastWord(string text)
		{
			if (text == null || text.Trim() == string.Empty)
			{
				return string.Empty;
			}

			int wordStart = int.MinValue;
			int wordEnd = int.MaxValue;
			bool wordStarted = false;
			for (int textCt = text.Length - 1; textCt >= 0; textCt--)
			{
				char c = text[textCt];
				if (!char.IsWhiteSpace(c))
				{
					wordStart = textCt;
					if (!wordStarted)
					{
						wordEnd = textCt;
						wordStarted = true;
					}
				}
				else if (wordStarted)
				{
					break;
				}
			}

			string retVal = string.Empty;
			if (wordStarted)
			{
				retVal = text.Substring(wordStart, (wordEnd - wordStart) + 1);
			}

			return retVal;
		}

		/// <summary>
		/// Splits from the left into tokens, each a run of non-whitespace plus the whitespace after
		/// it. Leading whitespace forms its own first token. For example, "ab  cd ef" with tokenCt
		/// 2 gives "ab  " and "cd ".
		/// </summary>
		public static List<string> GetLeadingTokens(string text, int tokenCt)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (tokenCt <= 0)
			{
				throw new ArgumentException("tokenCt must be > 0", "tokenCt");
			}

			List<string> tokens = new List<string>();

			string token = string.Empty;
			for (int textCt = 0; textCt < text.Length; textCt++)
			{
				char c1 = text[textCt];

				bool c1WS = char.IsWhiteSpace(c1);
				if (c1WS)
				{
					token += c1;
				}
				else
				{
					// A visible character that follows collected whitespace closes the current
					// token. The count is checked only at that point, so trailing whitespace stays
					// with its word.
					bool prevIncluded = token.Length > 0 && char.IsWhiteSpace(token[token.Length - 1]);
					if (prevIncluded)
					{
						tokens.Add(token);
						token = string.Empty;

						if (tokens.Count == tokenCt)
						{
							break;
						}
					}

					token += c1;
				}
			}

			if (token != string.Empty)
			{
				tokens.Add(token);
			}

			return tokens;
		}

		/// <summary>
		/// Produces the same token boundaries as GetLeadingTokens but collects from the right. For
		/// example, "ab  cd ef" with tokenCt 2 gives "cd " and "ef", in text order, because each
		/// token is inserted at the front.
		/// </summary>
		public static List<string> GetTrailingTokens(string text, int tokenCt)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (tokenCt <= 0)
			{
				throw new ArgumentException("tokenCt must be > 0", "tokenCt");
			}

			List<string> tokens = new List<string>();

			string token = string.Empty;
			for (int textCt = text.Length - 1; textCt >= 0; textCt--)
			{
				char c1 = text[textCt];

				bool c1WS = char.IsWhiteSpace(c1);
				if (c1WS)
				{
					// A whitespace character closes the collected token only when it holds a
					// visible character. Trailing whitespace at the very end is therefore kept and
					// joined to the last word.
					bool prevIncluded = token.Trim() != string.Empty;
					if (prevIncluded)
					{
						tokens.Insert(0, token);
						token = string.Empty;

						prevIncluded = false;

						if (tokens.Count == tokenCt)
						{
							break;
						}
					}

					token = c1 + token;
				}
				else
				{
					token = c1 + token;
				}
			}

			if (token != string.Empty)
			{
				tokens.Insert(0, token);
			}

			return tokens;
		}

		/// <summary>
		/// When the split point falls inside a token, the left part's trailing token and the right
		/// part's leading token are joined back into one. For example, "say hel" with "lo there"
		/// gives "hello ". A right side that starts with whitespace or is empty gives that right
		/// token, or empty.
		/// </summary>
		public static string GetCurrentToken(string leftText, string rightText)
		{
			if (leftText == null)
			{
				throw new ArgumentNullException("leftText");
			}

			if (rightText == null)
			{
				throw new ArgumentNullException("rightText");
			}

			string currentToken = string.Empty;

			List<string> rightTokens = GetLeadingTokens(rightText, 1);
			string rightToken = (rightTokens.Count > 0) ? rightTokens[0] : string.Empty;

			bool rWS = rightToken != string.Empty && !char.IsWhiteSpace(rightToken[0]);
			if (rWS)
			{
				bool prevWS = leftText != string.Empty && !char.IsWhiteSpace(leftText[leftText.Length - 1]);
				if (prevWS)
				{
					currentToken = GetTrailingTokens(leftText + rightToken, 1)[0];
				}
				else
				{
					currentToken = rightToken;
				}
			}
			else
			{
				currentToken = rightToken;
			}

			return currentToken;
		}

		/// <summary>
		/// Splits one whitespace-delimited token into words. Letters and digits stay together, as
		/// do an apostrophe between letters and a period before a digit. Other punctuation becomes
		/// its own word and keeps any following whitespace. For example, "end. " gives "end" and ".
		/// ", while "Dr. " gives "Dr. " because of the abbreviation rule.
		/// </summary>
		public static List<string> GetWordsFromToken(string token)
		{
			if (token == null)
			{
				throw new ArgumentNullException("text");
			}

			List<string> words = new List<string>();

			string word = string.Empty;
			bool wordAdded = false;
			for (int t = 0; t < token.Length; t++)
			{
				char c0 = t > 0 ? token[t - 1] : char.MinValue;
				char c1 = token[t];
				char c2 = (t < token.Length - 1) ? token[t + 1] : char.MinValue;

				bool c1WS = char.IsWhiteSpace(c1);
				if (c1WS)
				{
					word = word + c1;
				}
				else
				{
					bool prevIncluded = word.Length > 0 && char.IsWhiteSpace(word[word.Length - 1]);
					if (prevIncluded)
					{
						words.Add(word);
						word = string.Empty;

						wordAdded = false;
					}

					bool acronymAdded = false;
					// Abbreviation detection runs only at the start of a word: a letter followed
					// by a letter or period begins a candidate run of letters and periods.
					if (!wordAdded && char.IsLetter(c1))
					{
						if (char.IsLetter(c2) || c2 == '.')
						{
							string acronymCandidate = string.Empty;

							acronymCandidate += c1;
							acronymCandidate += c2;

							for (int ti = t + 2; ti < token.Length; ti++)
							{
								char ic = token[ti];
								if (!(char.IsLetter(ic) || ic == '.'))
								{
									break;
								}
								acronymCandidate += ic;
							}

							// The run is kept whole only if it ends with a period and
							// IsEndOfSentence rejects it, so "U.S." and "e.g." stay intact while
							// "end." is split into "end" and ".".
							acronymAdded = (acronymCandidate[acronymCandidate.Length - 1] == '.' && !IsEndOfSentence(acronymCandidate));
							if (acronymAdded)
							{
								word = acronymCandidate;
								// The loop index jumps to the run's last character; the loop's own
								// increment then moves past it.
								t += word.Length - 1;
							}
						}
					}
					if (!acronymAdded)
					{
						// These characters extend the current word: letters, digits, an apostrophe
						// between two letters as in "don't", and a period before a digit as in
						// "3.5".
						bool addToWord =
						    char.IsLetterOrDigit(c1) ||
						    (char.IsLetter(c0) && c1 == '\'' && char.IsLetter(c2)) ||
						    (c1 == '.' && char.IsDigit(c2));

						if (addToWord)
						{
							word = word + c1;
						}
						else
						{
							if (wordAdded)
							{
								words.Add(word);
								word = string.Empty;

								wordAdded = false;
							}

							word = word + c1;

							// A CR LF pair is kept as one word, and the lookahead is refreshed so
							// the whitespace test below looks past the LF.
							bool crnl = c1 == '\r' && c2 == '\n';
							if (crnl)
							{
								word += c2;
								t++;
								c2 = (t < token.Length - 1) ? token[t + 1] : char.MinValue;
							}

							// A punctuation word is closed at once unless whitespace follows. If
							// whitespace follows, the word stays open so that whitespace attaches
							// to it.
							bool nextCharWS = char.IsWhiteSpace(c2);
							if (!nextCharWS)
							{
								words.Add(word);
								word = string.Empty;

								wordAdded = false;
							}
						}
					}
				}

				// Records whether a word is in progress. The next iteration uses it to decide
				// whether punctuation first closes that word and whether abbreviation detection
				// may start.
				wordAdded = word != string.Empty;
			}

			if (word != string.Empty)
			{
				words.Add(word);
			}

			return words;
		}

		/// <summary>
		/// Reads wordCt tokens, which is enough because every token yields at least one word,
		/// splits them into words, and returns at most wordCt of them. Whitespace-only words count
		/// toward the total.
		/// </summary>
		public static List<string> GetLeadingWords(string text, int wordCt)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (wordCt <= 0)
			{
				throw new ArgumentException("tokenCt must be > 0", "tokenCt");
			}

			List<string> words = new List<string>();

			List<string> tokens = GetLeadingTokens(text, wordCt);
			foreach (string token in tokens)
			{
				List<string> tokenWords = GetWordsFromToken(token);
				foreach (string word in tokenWords)
				{
					words.Add(word);
					if (words.Count == wordCt)
					{
						break;
					}
				}
				if (words.Count == wordCt)
				{
					break;
				}
			}

			return words;
		}

		public static List<string> GetTrailingWords(string text, int wordCt)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (wordCt <= 0)
			{
				throw new ArgumentException("tokenCt must be > 0", "tokenCt");
			}

			List<string> words = new List<string>();

			List<string> tokens = GetTrailingTokens(text, wordCt);
			// Tokens and their words are walked backward and inserted at the front, so the result
			// keeps text order and holds the last wordCt words.
			for (int tokenCt = tokens.Count - 1; tokenCt >= 0; tokenCt--)
			{
				string token = tokens[tokenCt];
				List<string> tokenWords = GetWordsFromToken(token);
				for (int wordCt2 = tokenWords.Count - 1; wordCt2 >= 0; wordCt2--)
				{
					string word = tokenWords[wordCt2];
					words.Insert(0, word);
					if (words.Count == wordCt)
					{
						break;
					}
				}
				if (words.Count == wordCt)
				{
					break;
				}
			}

			return words;
		}

		//
		// GENERAL MOVEMENT HELPER FUNCTIONS
		//
		public static string GetCurrentWord(string text, int start)
		{
			// Splits text at start and delegates to the two-part overload. A start beyond the text
			// length makes Substring throw.
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			string leftText = text.Substring(0, start);
			string rightText = text.Substring(start);

			string retVal = GetCurrentWord(leftText, rightText);
			return retVal;
		}

		public static string GetCurrentWord(string text, int start, out int currentWordStart, out int currentWordEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			string leftText = text.Substring(0, start);
			string rightText = text.Substring(start);

			string retVal = GetCurrentWord(leftText, rightText, out currentWordStart, out currentWordEnd);
			return retVal;
		}

		/// <summary>
		/// Convenience form that discards the located range.
		/// </summary>
		public static string GetCurrentWord(string leftText, string rightText)
		{
			if (leftText == null)
			{
				throw new ArgumentNullException("leftText");
			}

			if (rightText == null)
			{
				throw new ArgumentNullException("rightText");
			}
			int currentWordStart = 0, currentWordEnd = 0;
			string retVal = GetCurrentWord(leftText, rightText, out currentWordStart, out currentWordEnd);
			return retVal;
		}

		public static string GetCurrentWord(string leftText, string rightText, out int currentWordStart, out int currentWordEnd)
		{
			if (leftText == null)
			{
				throw new ArgumentNullException("leftText");
			}

			if (rightText == null)
			{
				throw new ArgumentNullException("rightText");
			}

			// The range defaults to an empty span at the split point, and that default is returned
			// when no word touches it.
			string currentWord = string.Empty;
			currentWordStart = leftText.Length;
			currentWordEnd = currentWordStart;
			List<string> rightTokens = GetLeadingTokens(rightText, 1);
			string rightToken = (rightTokens.Count > 0) ? rightTokens[0] : string.Empty;

			// A word is reported only when the character right after the split point is
			// non-whitespace. A caret before a space, or at the end, yields an empty word.
			bool rWS = rightToken != string.Empty && !char.IsWhiteSpace(rightToken[0]);
			if (rWS)
			{
				List<string> leftTokens = GetTrailingTokens(leftText, 1);
				string leftToken = (leftTokens.Count > 0) ? leftTokens[0] : string.Empty;

				// If the left side also ends in a visible character, the caret sits inside a word,
				// and the two halves are rejoined and split into words.
				bool lWS = leftToken != string.Empty && !char.IsWhiteSpace(leftToken[leftToken.Length - 1]);
				if (lWS)
				{
					List<string> tokenWords = GetWordsFromToken(leftToken + rightToken);
					int lWSLength = 0;
					// Picks the first word whose cumulative length passes the left half's length,
					// which is the word covering the caret. For example, left token "hel" and
					// right token "lo " join to "hello ", and its 6 characters pass 3.
					foreach (string word in tokenWords)
					{
						lWSLength += word.Length;
						if (lWSLength > leftToken.Length)
						{
							currentWord = word;
							break;
						}
					}
				}
				else
				{
					// The caret is at a word start, so the first word of the right-hand token is
					// used.
					currentWord = GetLeadingWords(rightToken, 1)[0];
				}

				string text = leftText + rightText;
				int start = leftText.Length;
				// The word's position is found again with a whole-word search spreading outward
				// from the split point, which returns its nearest occurrence. For example, "say
				// hello there" split at 7 gives "hello " at 4 to 10. The word includes any
				// trailing whitespace.
				DictationTextProcessing.FindText(currentWord, text, start, true, out currentWordStart, out currentWordEnd);
			}

			return currentWord;
		}

		/// <summary>
		/// Returns the word at start plus the following words until wordCt non-blank words are
		/// collected or the text ends. nextWordsStart is the current word's start (or start
		/// itself), and nextWordsEnd moves past every word returned.
		/// </summary>
		public static List<string> GetNextWordsList(string text, int start, int wordCt, out int nextWordsStart, out int nextWordsEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			if (wordCt <= 0)
			{
				throw new ArgumentException("wordCt must be > 0", "wordCt");
			}

			List<string> words = new List<string>();

			int numWords = 0;
			string currentWord = GetCurrentWord(text, start, out nextWordsStart, out nextWordsEnd);
			if (currentWord != string.Empty)
			{
				words.Add(currentWord);
				numWords++;
			}

			while (numWords < wordCt && nextWordsEnd < text.Length)
			{
				string rightText = text.Substring(nextWordsEnd);
				List<string> rightWords = GetLeadingWords(rightText, wordCt - numWords);
				foreach (string rightWord in rightWords)
				{
					// Whitespace-only pieces are appended and extend the range but do not count
					// toward wordCt, so the loop keeps reading past them.
					bool wordNotEmpty = rightWord.Trim() != string.Empty;
					if (wordNotEmpty)
					{
						numWords++;
					}
					nextWordsEnd += rightWord.Length;
					words.Add(rightWord);
					if (numWords == wordCt)
					{
						break;
					}
				}
			}

			return words;
		}

		public static string GetNextWords(string text, int start, int wordCt, out int nextWordsStart, out int nextWordsEnd)
		{
			return GetNextWords(text, start, wordCt, false, out nextWordsStart, out nextWordsEnd);
		}

		public static string GetNextWords(string text, int start, int wordCt, bool trimWhiteSpace, out int nextWordsStart, out int nextWordsEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			if (wordCt <= 0)
			{
				throw new ArgumentException("wordCt must be > 0", "wordCt");
			}

			// The joined text covers exactly nextWordsStart to nextWordsEnd before any optional
			// trim.
			List<string> words = GetNextWordsList(text, start, wordCt, out nextWordsStart, out nextWordsEnd);
			string retVal = string.Empty;
			foreach (string word in words)
			{
				retVal += word;
			}

			// Trimming also shrinks the out range by the whitespace removed from each end.
			if (trimWhiteSpace)
			{
				retVal = TrimWhiteSpace(retVal, ref nextWordsStart, ref nextWordsEnd);
			}

			return retVal;
		}

		/// <summary>
		/// Collects words ending at the caret, working leftward. A start of 0 gives an empty list
		/// and the range 0..0.
		/// </summary>
		public static List<string> GetPreviousWordsList(string text, int start, int wordCt, out int previousWordsStart, out int previousWordsEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			if (wordCt <= 0)
			{
				throw new ArgumentException("wordCt must be > 0", "wordCt");
			}

			List<string> words = new List<string>();

			int numWords = 0;
			if (start == 0)
			{
				previousWordsStart = 0;
				previousWordsEnd = 0;
				return words;
			}

			// The word is looked up at start - 1, so a word that ends exactly at the caret counts
			// as the current word.
			string currentWord = GetCurrentWord(text, start - 1, out previousWordsStart, out previousWordsEnd);
			if (currentWord != string.Empty)
			{
				words.Insert(0, currentWord);
				numWords++;
			}
			else
			{
				// With no word there, the range collapses to start and the loop reads words to its
				// left.
				previousWordsStart = start;
				previousWordsEnd = start;
			}

			// Blank pieces widen the range but do not count toward wordCt. Collection stops at
			// wordCt words or at the start of the text.
			while (numWords < wordCt && previousWordsStart > 0)
			{
				string leftText = text.Substring(0, previousWordsStart);
				List<string> leftWords = GetTrailingWords(leftText, wordCt - numWords);
				for (int wordCt2 = leftWords.Count - 1; wordCt2 >= 0; wordCt2--)
				{
					string leftWord = leftWords[wordCt2];
					bool wordNotEmpty = leftWord.Trim() != string.Empty;
					if (wordNotEmpty)
					{
						numWords++;
					}
					previousWordsStart -= leftWord.Length;
					words.Insert(0, leftWord);
					if (numWords == wordCt)
					{
						break;
					}
				}
			}

			return words;
		}

		public static string GetPreviousWords(string text, int start, int wordCt, out int previousWordsStart, out int previousWordsEnd)
		{
			return GetPreviousWords(text, start, wordCt, false, out previousWordsStart, out previousWordsEnd);
		}

		/// <summary>
		/// Same joining and optional trimming as GetNextWords, applied to the leftward range.
		/// </summary>
		public static string GetPreviousWords(string text, int start, int wordCt, bool trimWhiteSpace, out int previousWordsStart, out int previousWordsEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			if (wordCt <= 0)
			{
				throw new ArgumentException("wordCt must be > 0", "wordCt");
			}

			List<string> words = GetPreviousWordsList(text, start, wordCt, out previousWordsStart, out previousWordsEnd);
			string retVal = string.Empty;
			foreach (string word in words)
			{
				retVal += word;
			}

			if (trimWhiteSpace)
			{
				retVal = TrimWhiteSpace(retVal, ref previousWordsStart, ref previousWordsEnd);
			}

			return retVal;
		}

		public static string GetCurrentSentence(string text, int start, out int sentenceStart, out int sentenceEnd)
		{
			return GetCurrentSentence(text, start, false, out sentenceStart, out sentenceEnd);
		}

		/// <summary>
		/// Finds the sentence around start. It walks left word by word until a boundary, then,
		/// unless the left walk already passed a terminator, walks right to the next terminator or
		/// line break. An empty result sets both range values to -1.
		/// </summary>
		public static string GetCurrentSentence(string text, int start, bool trimWhiteSpace, out int sentenceStart, out int sentenceEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			string retVal = string.Empty;
			sentenceStart = start;
			sentenceEnd = start;

			int newWordStart = 0;
			int newWordEnd = 0;

			// The walk starts from the beginning of the word under the caret. Otherwise it starts
			// from start.
			string newWord = GetCurrentWord(text, start, out newWordStart, out newWordEnd);
			if (newWord != string.Empty)
			{
				sentenceStart = newWordStart;
				sentenceEnd = newWordStart;
			}

			bool hitSentenceEnd = false;
			while (sentenceStart > 0)
			{
				string leftText = text.Substring(0, sentenceStart);
				string leftWord = GetTrailingWords(leftText, 1)[0];

				bool lecr = IsEndOfLineOrParagraph(leftWord);
				bool lese = !lecr && IsEndOfSentence(leftWord);

				// A line-break word always stops the leftward walk. A terminator word longer than
				// one character, such as ". ", belongs to the previous sentence and stops it too.
				if (lecr || (lese && leftWord.Length > 1))
				{
					break;
				}
				else if (lese)
				{
					// A bare terminator with no whitespace after it is the caret sentence's own
					// end. For "One. Two." with the caret at 9, "." is included, the walk
					// continues to "Two", and the result is "Two." at 5..9 with no rightward walk.
					hitSentenceEnd = true;
				}

				retVal = leftWord + retVal;
				sentenceStart = sentenceStart - leftWord.Length;
			}

			// The rightward walk is skipped when the left walk already included this sentence's
			// terminator.
			if (!hitSentenceEnd)
			{
				while (sentenceEnd < text.Length)
				{
					string rightText = text.Substring(sentenceEnd);
					string rightWord = GetLeadingWords(rightText, 1)[0];

					// When nothing was collected and the caret did not move, a following
					// whitespace-only word means the caret is between sentences, and no sentence
					// is returned.
					if (retVal == string.Empty)
					{
						bool rightWordEmpty = rightWord.Trim() == string.Empty;
						if (sentenceStart == start)
						{
							if (rightWordEmpty)
							{
								break;
							}
						}
					}

					// Only spaces and tabs are trimmed, so a word consisting of a line break still
					// shows it as its first character and stops the walk before being appended.
					string rightWordTrimmed = rightWord.TrimEnd(new char[] { ' ', '\t' });
					char rightWordTrimmedFirstChar = rightWordTrimmed != string.Empty ? rightWordTrimmed[0] : char.MinValue;
					if (IsCarriageReturnOrNewLine(rightWordTrimmedFirstChar))
					{
						break;
					}

					retVal += rightWord;
					sentenceEnd += rightWord.Length;

					// The word holding the terminator is appended before stopping, so the sentence
					// includes its final punctuation and any whitespace attached to it.
					if (IsSentenceFinalPunctuation(rightWordTrimmedFirstChar))
					{
						break;
					}
				}
			}

			if (retVal != string.Empty)
			{
				if (trimWhiteSpace)
				{
					retVal = TrimWhiteSpace(retVal, ref sentenceStart, ref sentenceEnd);
				}
			}
			else
			{
				sentenceStart = -1;
				sentenceEnd = -1;
			}

			return retVal;
		}

		public static string GetNextSentence(string text, int start, out int nextSentenceStart, out int nextSentenceEnd)
		{
			return GetNextSentence(text, start, false, out nextSentenceStart, out nextSentenceEnd);
		}

		/// <summary>
		/// Skips to the end of the current sentence, then over whitespace, and collects words up to
		/// and including the next terminator or line-break word. Both range values stay -1 if no
		/// visible word follows.
		/// </summary>
		public static string GetNextSentence(string text, int start, bool trimWhiteSpace, out int nextSentenceStart, out int nextSentenceEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			string retVal = string.Empty;
			nextSentenceStart = -1;
			nextSentenceEnd = -1;

			int currentSentenceStart = 0;
			int currentSentenceEnd = 0;

			// The current sentence is measured trimmed, so its trailing whitespace is crossed by
			// the skip loop below rather than counted as part of it.
			string currentSentence = GetCurrentSentence(text, start, true, out currentSentenceStart, out currentSentenceEnd);
			if (currentSentence != string.Empty)
			{
				start = currentSentenceEnd;
			}

			while (start < text.Length)
			{
				string rightText = text.Substring(start);
				string rightWord = GetLeadingWords(rightText, 1)[0];

				// The first non-whitespace word fixes nextSentenceStart. Whitespace before it
				// advances start but is not collected.
				if (nextSentenceStart == -1)
				{
					char rw0 = rightWord[0];
					if (!char.IsWhiteSpace(rw0))
					{
						nextSentenceStart = start;
						nextSentenceEnd = start;
					}
				}

				if (nextSentenceStart != -1)
				{
					retVal += rightWord;
					nextSentenceEnd += rightWord.Length;

					// The terminator or line-break word is included before stopping, so a
					// following CR LF can end up inside the returned text.
					bool recr = IsEndOfLineOrParagraph(rightWord);
					bool rese = !recr && IsEndOfSentence(rightWord);
					if (recr || rese)
					{
						break;
					}
				}

				start += rightWord.Length;
			}

			if (trimWhiteSpace)
			{
				retVal = TrimWhiteSpace(retVal, ref nextSentenceStart, ref nextSentenceEnd);
			}

			return retVal;
		}

		public static string GetPreviousSentence(string text, int start, out int previousSentenceStart, out int previousSentenceEnd)
		{
			return GetPreviousSentence(text, start, false, out previousSentenceStart, out previousSentenceEnd);
		}

		/// <summary>
		/// Moves to the current sentence's start, then walks left. The first visible word becomes
		/// the previous sentence's last word, normally its terminator, and earlier words are
		/// prepended until the next line-break or terminator word.
		/// </summary>
		public static string GetPreviousSentence(string text, int start, bool trimWhiteSpace, out int previousSentenceStart, out int previousSentenceEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			string retVal = string.Empty;
			previousSentenceStart = -1;
			previousSentenceEnd = -1;

			int currentSentenceStart = 0;
			int currentSentenceEnd = 0;

			string currentSentence = GetCurrentSentence(text, start, true, out currentSentenceStart, out currentSentenceEnd);
			if (currentSentence != string.Empty)
			{
				start = currentSentenceStart;
			}

			while (start > 0)
			{
				string leftText = text.Substring(0, start);
				string leftWord = GetTrailingWords(leftText, 1)[0];

				// The first visible word is taken without the boundary check, because the previous
				// sentence's own terminator must be included rather than stop the walk.
				if (previousSentenceEnd == -1)
				{
					char lw0 = leftWord[0];
					if (!char.IsWhiteSpace(lw0))
					{
						retVal = leftWord;
						previousSentenceStart = start - leftWord.Length;
						previousSentenceEnd = start;
					}
				}
				else
				{
					// Later boundaries belong to the sentence before, so they end the walk without
					// being included.
					bool lecr = IsEndOfLineOrParagraph(leftWord);
					bool lese = !lecr && IsEndOfSentence(leftWord);

					if (lecr || lese)
					{
						break;
					}

					retVal = leftWord + retVal;
					previousSentenceStart = previousSentenceStart - leftWord.Length;
				}

				start = start - leftWord.Length;
			}

			if (trimWhiteSpace)
			{
				retVal = TrimWhiteSpace(retVal, ref previousSentenceStart, ref previousSentenceEnd);
			}

			return retVal;
		}

		/// <summary>
		/// The first marker style found in the text, checked in the order CR LF, CR, LF, is used as
		/// the paragraph separator for the whole text. Text with no break defaults to CR LF.
		/// </summary>
		public static string GetParagraphMarker(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (text.Contains("\r\n"))
			{
				return "\r\n";
			}
			else if (text.Contains("\r"))
			{
				return "\r";
			}
			else if (text.Contains("\n"))
			{
				return "\n";
			}

			return "\r\n";
		}
		
		public static string GetCurrentParagraph(string text, int start, out int paragraphStart, out int paragraphEnd)
		{
			return GetCurrentParagraph(text, start, false, out paragraphStart, out paragraphEnd);
		}

		/// <summary>
		/// A paragraph runs from the end of the nearest marker to the left of start up to the next
		/// marker at or after start. When whitespace is not trimmed, the end is extended over the
		/// following marker and blank lines.
		/// </summary>
		public static string GetCurrentParagraph(string text, int start, bool trimWhiteSpace, out int paragraphStart, out int paragraphEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			paragraphStart = 0;
			paragraphEnd = 0;
			string paragraphMarker = GetParagraphMarker(text);
			
			int found = 0;
			int length = 0;
			// The FindText outputs are the match start and end, despite these variable names. Only
			// the end is used, as the paragraph start. The leftward search begins at start - 1, so
			// a marker ending exactly at start is found.
			bool hasBeginning = FindText(paragraphMarker, text, true, false, false, start, true, out found, out length);
			paragraphStart = hasBeginning ? length : 0;
				
			int found2 = 0;
			int length2 = 0;
			// A case-insensitive, non-whole-word search to the right from start. With no later
			// marker the paragraph runs to the end of the text.
			bool hasPrecedingEnd = FindText(paragraphMarker, text, false, true, false, start, true, out found2, out length2);
			paragraphEnd = hasPrecedingEnd ? found2 : text.Length;

			string retVal = string.Empty;
			// For "A\r\nB\r\n\r\nC" with start 3, the start is 3, the marker at 4 sets the end,
			// and the whitespace extension moves it to 8, returning "B\r\n\r\n". A caret at the
			// edge of an empty paragraph gives empty text while the range values are kept.
			if (paragraphEnd > paragraphStart)
			{
				if (!trimWhiteSpace)
				{
					for (int textCt = paragraphEnd; textCt < text.Length; textCt++)
					{
						if (!char.IsWhiteSpace(text[textCt]))
						{
							break;
						}
						paragraphEnd++;
					}
				}
				retVal = text.Substring(paragraphStart, paragraphEnd - paragraphStart);
			}
			return retVal;
		}

		public static string GetNextParagraph(string text, int start, out int nextParagraphStart, out int nextParagraphEnd)
		{
			return GetNextParagraph(text, start, false, out nextParagraphStart, out nextParagraphEnd);
		}

		/// <summary>
		/// Finds the marker at or after start, skips whitespace after it, and takes the paragraph
		/// from the next visible character to the marker after that. Without a following marker,
		/// empty text is returned with the range 0..0.
		/// </summary>
		public static string GetNextParagraph(string text, int start, bool trimWhiteSpace, out int nextParagraphStart, out int nextParagraphEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			nextParagraphStart = 0;
			nextParagraphEnd = 0;
			string paragraphMarker = GetParagraphMarker(text);
			
			int found0 = 0;
			int length0 = 0;
			bool hasEnd = FindText(paragraphMarker, text, false, true, false, start, true, out found0, out length0);
			if (hasEnd)
			{
				int found1;
				// The scan begins at the marker's end index. nextParagraphStart stays 0 if only
				// whitespace follows, which the check below treats as nothing found.
				for (found1 = length0; found1 < text.Length; found1++)
				{
					char c = text[found1];
					if (!char.IsWhiteSpace(c))
					{
						nextParagraphStart = found1;
						break;
					}
				}
				// A result of 0 cannot be a real next paragraph, because the marker found lies
				// before it, so 0 works as the not-found value here.
				if (nextParagraphStart > 0)
				{
					int found2 = 0;
					int length2 = 0;
					bool hasPrecedingEnd2 = FindText(paragraphMarker, text, false, true, false, nextParagraphStart, true, out found2, out length2);
					nextParagraphEnd = hasPrecedingEnd2 ? found2 : text.Length;
				}
			}

			string retVal = string.Empty;
			if (nextParagraphEnd > nextParagraphStart)
			{
				if (!trimWhiteSpace)
				{
					for (int textCt = nextParagraphEnd; textCt < text.Length; textCt++)
					{
						if (!char.IsWhiteSpace(text[textCt]))
						{
							break;
						}
						nextParagraphEnd++;
					}
				}
				retVal = text.Substring(nextParagraphStart, nextParagraphEnd - nextParagraphStart);
			}
			
			return retVal;
		}

		public static string GetPreviousParagraph(string text, int start, out int previousParagraphStart, out int previousParagraphEnd)
		{
			return GetPreviousParagraph(text, start, false, out previousParagraphStart, out previousParagraphEnd);
		}

		/// <summary>
		/// Takes the marker that begins the current paragraph, steps back over whitespace to the
		/// last visible character before it, and bounds the previous paragraph from the marker
		/// before that (or the text start) to just after that character.
		/// </summary>
		public static string GetPreviousParagraph(string text, int start, bool trimWhiteSpace, out int previousParagraphStart, out int previousParagraphEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			previousParagraphStart = 0;
			previousParagraphEnd = 0;
			string paragraphMarker = GetParagraphMarker(text);
			
			int found0 = 0;
			int length0 = 0;
			bool hasBeginning = FindText(paragraphMarker, text, true, false, false, start, true, out found0, out length0);
			if (hasBeginning)
			{
				int found1;
				// The end is set one past the last visible character, so the marker and blank
				// lines between the paragraphs are excluded unless the extension below adds them
				// back.
				for (found1 = found0 - 1; found1 >= 0; found1--)
				{
					char c = text[found1];
					if (!char.IsWhiteSpace(c))
					{
						previousParagraphEnd = found1 + 1;
						break;
					}
				}
				if (previousParagraphEnd > 0)
				{
					int found2 = 0;
					int length2 = 0;
					// The start is the end index of the marker preceding the previous paragraph,
					// or 0 when it is the first paragraph.
					bool hasPrecedingEnd2 = FindText(paragraphMarker, text, true, false, false, previousParagraphEnd, true, out found2, out length2);
					previousParagraphStart = hasPrecedingEnd2 ? length2 : 0;	
				}
			}

			string retVal = string.Empty;
			if (previousParagraphEnd > previousParagraphStart)
			{
				if (!trimWhiteSpace)
				{
					for (int textCt = previousParagraphEnd; textCt < text.Length; textCt++)
					{
						if (!char.IsWhiteSpace(text[textCt]))
						{
							break;
						}
						previousParagraphEnd++;
					}
				}
				retVal = text.Substring(previousParagraphStart, previousParagraphEnd - previousParagraphStart);
			}
			
			return retVal;
		}
		
		//
		// FIELD MOVEMENT HELPER FUNCTIONS
		//
		public static string GetNextField(string text, int start, out int nextFieldStart, out int nextFieldEnd)
		{
			// Fields are spans from "[" to the next "]", both included. Blank text returns empty
			// with -1/-1.
			if (text == null || text.Trim() == string.Empty)
			{
				nextFieldStart = -1;
				nextFieldEnd = -1;
				return string.Empty;
			}
			
			string retVal = string.Empty;

			int findResult;
			// This overload searches only to the right, case-insensitively and whole-word. Single
			// punctuation characters always count as whole words, so any bracket matches.
			bool leftBracketFound = FindText("[", text, false, true, start, true, out nextFieldStart, out findResult);
			// The closing bracket is searched from the opening bracket's index, so a "]" before it
			// is never paired.
			bool rightBracketFound = FindText("]", text, false, true, nextFieldStart, true, out nextFieldEnd, out findResult);
			if (leftBracketFound && rightBracketFound != false)
			{
				nextFieldEnd += 1;
				retVal = text.Substring(nextFieldStart, nextFieldEnd - nextFieldStart);
			} else if (start > 0) {
				// When no complete field lies after start, the search wraps around once from the
				// text start. The call with start 0 cannot wrap again.
				retVal = GetNextField(text, 0, out nextFieldStart, out nextFieldEnd);
			}

			return retVal;
		}

		/// <summary>
		/// Mirror of GetNextField: finds the nearest "]" strictly before start, then the nearest
		/// "[" before it, and returns the bracketed span including both.
		/// </summary>
		public static string GetPreviousField(string text, int start, out int previousFieldStart, out int previousFieldEnd)
		{
			if (text == null || text.Trim() == string.Empty)
			{
				previousFieldStart = -1;
				previousFieldEnd = -1;
				return string.Empty;
			}
			
			string retVal = string.Empty;

			int findResult;
			bool rightBracketFound = FindText("]", text, true, false, start, true, out previousFieldEnd, out findResult);
			bool leftBracketFound = FindText("[", text, true, false, previousFieldEnd, true, out previousFieldStart, out findResult);
			if (leftBracketFound && rightBracketFound != false)
			{
				previousFieldEnd += 1;
				retVal = text.Substring(previousFieldStart, previousFieldEnd - previousFieldStart);
			} else if (start < text.Length) {
				// Wraps around once by searching back from the text end. That call cannot wrap
				// again, because start then equals the text length.
				retVal = GetPreviousField(text, text.Length, out previousFieldStart, out previousFieldEnd);
			}

			return retVal;
		}
		
		/// <summary>
		/// The first field is the next one after index 0. GetLastField likewise takes the previous
		/// one before the text end.
		/// </summary>
		public static string GetFirstField(string text, out int firstFieldStart, out int firstFieldEnd)
		{
			if (text == null || text.Trim() == string.Empty)
			{
				firstFieldStart = -1;
				firstFieldEnd = -1;
				return string.Empty;
			}

			string retVal = GetNextField(text, 0, out firstFieldStart, out firstFieldEnd);
			return retVal;
		}
		
		public static string GetLastField(string text, out int lastFieldStart, out int lastFieldEnd)
		{
			if (text == null || text.Trim() == string.Empty)
			{
				lastFieldStart = -1;
				lastFieldEnd = -1;
				return string.Empty;
			}

			string retVal = GetPreviousField(text, text.Length, out lastFieldStart, out lastFieldEnd);
			return retVal;
		}
		
		//
		// DELETING HELPER FUNCTIONS
		//
		public static string DeleteNextWords(string text, int start, int wordCt, out int deleteStart, out int deleteEnd, out int adjustedNextWordLength, int numSpacesAfterSentence)
		{
			// Finds the words to delete, then checks whether the words on either side need
			// different spacing or capitalization once they meet. If they do, the delete range
			// grows to cover both neighbours, and the returned string is their adjusted
			// replacement. Otherwise empty is returned and the range covers only the deleted
			// words.
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			if (wordCt <= 0)
			{
				throw new ArgumentException("wordCt must be > 0", "wordCt");
			}

			// For "Hello big world" with start 6 and wordCt 1, the range is 6..10, covering "big
			// ".
			List<string> deletedWords = GetNextWordsList(text, start, wordCt, out deleteStart, out deleteEnd);
			if (deletedWords.Count == 0)
			{
				deleteStart = -1;
				deleteEnd = -1;
				adjustedNextWordLength = 0;
				return string.Empty;
			}

			// A leading whitespace-only piece is left out of the deletion when real words follow,
			// so the space before the first deleted word survives.
			if (deletedWords.Count > 1)
			{
				if (deletedWords[0].Trim().Length == 0)
				{
					deleteStart += deletedWords[0].Length;
				}
			}

			int leftWordStart = 0;
			int leftWordEnd = 0;
			// The left neighbour is the word ending at deleteStart, and the right neighbour is the
			// word starting at deleteEnd. Either may be empty at the text edges.
			List<string> leftWords = GetPreviousWordsList(text, deleteStart, 1, out leftWordStart, out leftWordEnd);
			string leftWord = leftWords.Count > 0 ? leftWords[0] : string.Empty;

			int nextWordStart = 0;
			int nextWordEnd = 0;
			List<string> nextWords = GetNextWordsList(text, deleteEnd, 1, out nextWordStart, out nextWordEnd);
			string nextWord = nextWords.Count > 0 ? nextWords[0] : string.Empty;

			// The neighbours are passed as left and right context with no inserted text.
			// GetTextInsertionCriteria sets their sentence flags, which the spacing and
			// capitalization checks need.
			TextInsertionCriteria criteria = GetTextInsertionCriteria(string.Empty, leftWord, nextWord, null, null);
			AdjustSpacing(criteria.LeftContext, criteria.RightContext, numSpacesAfterSentence, AdjustmentPriority.LeftFirst);
			AdjustCapitalization(criteria.LeftContext, criteria.RightContext);

			string deletedWordsString = leftWord + nextWord;
			string adjustedWordString = criteria.LeftContext.AdjustedValue + criteria.RightContext.AdjustedValue;
			// The replacement is returned only when adjustment changed the neighbours.
			// adjustedNextWordLength then gives the length of the original right neighbour
			// included in the range.
			if (adjustedWordString != deletedWordsString)
			{
				deleteStart -= leftWord.Length;
				deleteEnd += nextWord.Length;
				adjustedNextWordLength = nextWord.Length;
			}
			else
			{
				adjustedWordString = string.Empty;
				adjustedNextWordLength = 0;
			}

			return adjustedWordString;
		}
		
		/// <summary>
		/// Same neighbour adjustment as DeleteNextWords, applied to the words before the caret.
		/// There is no leading-whitespace skip here.
		/// </summary>
		public static string DeletePreviousWords(string text, int start, int wordCt, out int deleteStart, out int deleteEnd, out int adjustedNextWordLength, int numSpacesAfterSentence)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			if (wordCt <= 0)
			{
				throw new ArgumentException("wordCt must be > 0", "wordCt");
			}

			List<string> deletedWords = GetPreviousWordsList(text, start, wordCt, out deleteStart, out deleteEnd);
			if (deletedWords.Count == 0)
			{
				deleteStart = -1;
				deleteEnd = -1;
				adjustedNextWordLength = 0;
				return string.Empty;
			}

			int leftWordStart = 0;
			int leftWordEnd = 0;
			List<string> leftWords = GetPreviousWordsList(text, deleteStart, 1, out leftWordStart, out leftWordEnd);
			string leftWord = leftWords.Count > 0 ? leftWords[0] : string.Empty;

			int nextWordStart = 0;
			int nextWordEnd = 0;
			List<string> nextWords = GetNextWordsList(text, deleteEnd, 1, out nextWordStart, out nextWordEnd);
			string nextWord = nextWords.Count > 0 ? nextWords[0] : string.Empty;

			TextInsertionCriteria criteria = GetTextInsertionCriteria(string.Empty, leftWord, nextWord, null, null);
			AdjustSpacing(criteria.LeftContext, criteria.RightContext, numSpacesAfterSentence, AdjustmentPriority.LeftFirst);
			AdjustCapitalization(criteria.LeftContext, criteria.RightContext);

			string deletedWordsString = leftWord + nextWord;
			string adjustedWordString = criteria.LeftContext.AdjustedValue + criteria.RightContext.AdjustedValue;
			if (adjustedWordString != deletedWordsString)
			{
				deleteStart -= leftWord.Length;
				deleteEnd += nextWord.Length;
				adjustedNextWordLength = nextWord.Length;
			}
			else
			{
				adjustedWordString = string.Empty;
				adjustedNextWordLength = 0;
			}

			return adjustedWordString;
		}
		
		public static string DeleteCurrentSentence(string text, int start, out int deleteStart, out int deleteEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			string sentenceText = GetCurrentSentence(text, start, out deleteStart, out deleteEnd);
			if (sentenceText == string.Empty)
			{
				deleteStart = -1;
				deleteEnd = -1;
				return string.Empty;
			}

			// The first line break inside the sentence, with CR LF searched before a lone CR and a
			// lone LF, marks where the delete range is cut short.
			int crnlIndex = sentenceText.IndexOf("\r\n");
			if (crnlIndex == -1)
			{
				crnlIndex = sentenceText.IndexOf("\r");
				if (crnlIndex == -1)
				{
					crnlIndex = sentenceText.IndexOf("\n");
				}
			}

			// The range end moves back to just before that break, so the line break stays in the
			// text. The returned string is still the full sentence.
			if (crnlIndex >= 0)
			{
				deleteEnd -= (sentenceText.Length - crnlIndex);
			}

			return sentenceText;
		}
		
		public static string DeleteNextSentence(string text, int start, out int deleteStart, out int deleteEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			// Same line-break cut as DeleteCurrentSentence, applied to the following sentence.
			string sentenceText = GetNextSentence(text, start, out deleteStart, out deleteEnd);
			if (sentenceText == string.Empty)
			{
				deleteStart = -1;
				deleteEnd = -1;
				return string.Empty;
			}

			int crnlIndex = sentenceText.IndexOf("\r\n");
			if (crnlIndex == -1)
			{
				crnlIndex = sentenceText.IndexOf("\r");
				if (crnlIndex == -1)
				{
					crnlIndex = sentenceText.IndexOf("\n");
				}
			}

			if (crnlIndex >= 0)
			{
				deleteEnd -= (sentenceText.Length - crnlIndex);
			}

			return sentenceText;
		}
		
		public static string DeletePreviousSentence(string text, int start, out int deleteStart, out int deleteEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			// Same line-break cut, applied to the preceding sentence.
			string sentenceText = GetPreviousSentence(text, start, out deleteStart, out deleteEnd);
			if (sentenceText == string.Empty)
			{
				deleteStart = -1;
				deleteEnd = -1;
				return string.Empty;
			}

			int crnlIndex = sentenceText.IndexOf("\r\n");
			if (crnlIndex == -1)
			{
				crnlIndex = sentenceText.IndexOf("\r");
				if (crnlIndex == -1)
				{
					crnlIndex = sentenceText.IndexOf("\n");
				}
			}

			if (crnlIndex >= 0)
			{
				deleteEnd -= (sentenceText.Length - crnlIndex);
			}
			
			return sentenceText;
		}
		
		public static string DeleteCurrentParagraph(string text, int start, out int deleteStart, out int deleteEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			// Empty paragraphs are reported as -1/-1, unlike GetCurrentParagraph, which can leave
			// other range values when it returns empty.
			string paraText = GetCurrentParagraph(text, start, out deleteStart, out deleteEnd);
			if (paraText == string.Empty)
			{
				deleteStart = -1;
				deleteEnd = -1;
				return string.Empty;
			}

			return paraText;
		}
		
		public static string DeleteNextParagraph(string text, int start, out int deleteStart, out int deleteEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			string paraText = GetNextParagraph(text, start, out deleteStart, out deleteEnd);
			if (paraText == string.Empty)
			{
				deleteStart = -1;
				deleteEnd = -1;
				return string.Empty;
			}

			return paraText;
		}
		
		public static string DeletePreviousParagraph(string text, int start, out int deleteStart, out int deleteEnd)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (start < 0)
			{
				throw new ArgumentException("start must be >= 0", "start");
			}

			string paraText = GetPreviousParagraph(text, start, out deleteStart, out deleteEnd);
			if (paraText == string.Empty)
			{
				deleteStart = -1;
				deleteEnd = -1;
				return string.Empty;
			}

			return paraText;
		}
		
		//
		// CONTEXT HELPER FUNCTIONS
		//
		public static string GetLeftContext(string textToLeftOfSelection, int wordCt)
		{
			// Returns the tail of the text that starts at the wordCt-th whitespace-delimited word
			// from the end, keeping whitespace after it. For example, "two three " with wordCt 1
			// gives "three ". Fewer words than wordCt returns the whole text.
			if (string.IsNullOrEmpty(textToLeftOfSelection) || wordCt == 0)
			{
				return string.Empty;
			}

			bool wordStarted = false;
			int wordCount = 0;
			int leftContextStartIndex = textToLeftOfSelection.Length - 1;
			char c;
			while (true)
			{
				c = textToLeftOfSelection[leftContextStartIndex];

				// The scan runs right to left. Reaching whitespace or a new word after wordCt
				// words are counted means the index is one before the context, hence the
				// increment.
				if (char.IsWhiteSpace(c))
				{
					wordStarted = false;
					if (wordCount == wordCt)
					{
						leftContextStartIndex++;
						break;
					}
				}
				else if (!wordStarted)
				{
					if (wordCount == wordCt)
					{
						leftContextStartIndex++;
						break;
					}
					wordStarted = true;
					wordCount++;
				}

				// Stops at index 0 without moving further, so the whole text is returned when the
				// count is never reached.
				if (leftContextStartIndex == 0)
				{
					break;
				}

				leftContextStartIndex--;
			}

			string retVal = textToLeftOfSelection.Substring(leftContextStartIndex);
			return retVal;
		}

		public static string GetRightContext(string textToRightOfSelection, int wordCt)
		{
			if (string.IsNullOrEmpty(textToRightOfSelection) || wordCt == 0)
			{
				return string.Empty;
			}

			// Returns text from the start through the wordCt-th word, keeping whitespace before
			// it. For example, " big world" with wordCt 1 gives " big". The do-while runs at least
			// once, which the empty check above makes valid.
			bool wordStarted = false;
			int wordCount = 0;
			int rightContextEndIndex = 0;
			char c;
			do
			{
				c = textToRightOfSelection[rightContextEndIndex];

				if (char.IsWhiteSpace(c))
				{
					wordStarted = false;
					if (wordCount == wordCt)
					{
						break;
					}
				}
				else if (!wordStarted)
				{
					if (wordCount == wordCt)
					{
						break;
					}
					wordStarted = true;
					wordCount++;
				}

				rightContextEndIndex++;
			} while (rightContextEndIndex != textToRightOfSelection.Length);

			string retVal = textToRightOfSelection.Substring(0, rightContextEndIndex);
			return retVal;
		}

		/// <summary>
		/// Builds the criteria with GetWords as its word splitter, then sets IsEndOfSentence and
		/// CanUpperCaseNextWord on every inserted word and on both contexts from their current
		/// values. Adjust and the spacing and capitalization helpers read these flags, so criteria
		/// must be created here before adjusting.
		/// </summary>
		public static TextInsertionCriteria GetTextInsertionCriteria(string insertText, string leftContext, string rightContext, List<int> leftQuotes, List<int> rightQuotes)
		{
			TextInsertionCriteria retVal = new TextInsertionCriteria(insertText, new TextInsertionCriteria.GetWordsDelegate(DictationTextProcessing.GetWords), leftContext, rightContext, leftQuotes, rightQuotes);
			foreach (var word in retVal.InsertTextWords)
			{
				word.IsEndOfSentence = DictationTextProcessing.IsEndOfSentence(word.AdjustedValue);
				word.CanUpperCaseNextWord = DictationTextProcessing.CanUpperCaseNextWord(word.AdjustedValue);
			}
			retVal.LeftContext.IsEndOfSentence = DictationTextProcessing.IsEndOfSentence(retVal.LeftContext.AdjustedValue);
			retVal.LeftContext.CanUpperCaseNextWord = DictationTextProcessing.CanUpperCaseNextWord(retVal.LeftContext.AdjustedValue);
			retVal.RightContext.IsEndOfSentence = DictationTextProcessing.IsEndOfSentence(retVal.RightContext.AdjustedValue);
			retVal.RightContext.CanUpperCaseNextWord = DictationTextProcessing.CanUpperCaseNextWord(retVal.RightContext.AdjustedValue);
			return retVal;
		}

		/// <summary>
		/// True when the text ends in CR or LF, ignoring trailing spaces and tabs. Empty text gives
		/// false and null throws.
		/// </summary>
		public static bool IsEndOfLineOrParagraph(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			if (text == string.Empty)
			{
				return false;
			}

			bool retVal = EndsWith(text, IsCarriageReturnOrNewLine);
			return retVal;
		}

		//
		// SENTENCE/CAPITALIZATION HELPER FUNCTIONS
		//

		public static bool IsEndOfSentence(string text)
		{
			// Decides whether text ends a sentence. Line-break endings, numbers followed directly
			// by a period, known abbreviations and letter-period patterns such as "e.g." do not.
			// Other endings in . : ? ! do.
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			if (text == string.Empty)
			{
				return false;
			}

			// Text ending in a line break is reported as not a sentence end, because
			// IsEndOfLineOrParagraph handles it and callers test that first.
			bool retVal = EndsWith(text, IsCarriageReturnOrNewLine);
			if (retVal)
			{
				return false;
			}

			bool quote = EndsWith(text, IsQuote);
			// A closing quote is stripped first, so "stop." and "stop.\"" both end a sentence.
			if (quote && text.Length > 1)
			{
				text = text.Substring(0, text.Length - 1);
			}
			string trimmed = text.Trim();

			retVal = EndsWith(trimmed, IsSentenceFinalPunctuation);
			if (!retVal)
			{
				return false;
			}

			// A bare terminator such as "." or "?" is always a sentence end.
			if (trimmed.Length == 1)
			{
				return true;
			}

			// Only the period is ambiguous. The other three terminators end a sentence without
			// further checks.
			if (trimmed[trimmed.Length - 1] != '.')
			{
				return true;
			}

			string lastWord = GetLastWord(text);

			float f = 0;
			// The number is parsed with the current culture's format. A number ends the sentence
			// only when whitespace follows the period: "costs 3." gives false and "costs 3. "
			// gives true.
			bool isNumeric = float.TryParse(lastWord, out f);
			if (isNumeric)
			{
				if (Char.IsWhiteSpace(text[text.Length - 1]))
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			// The lists are compared case-insensitively against the last whitespace-delimited
			// word, so "dr." matches too.
			if (IsWordInList(lastWord, honorifics) ||
				IsWordInList(lastWord, abbreviations) ||
				IsSingleLetterPeriodPlus(lastWord))
			{
				return false;
			}

			if (lastWord.Length >= 2)
			{
				char prevChar = lastWord[lastWord.Length - 2];
				if (Char.IsPunctuation(prevChar) || Char.IsSymbol(prevChar))
				{
					return true;
				}
			}

			return true;
		}

		/// <summary>
		/// True for empty text and for text that ends a sentence, a line or a paragraph, or opens a
		/// quote. Also true for a number ending in a period such as "3.", which IsEndOfSentence
		/// alone treats as unfinished.
		/// </summary>
		public static bool CanUpperCaseNextWord(string word)
		{
			bool retVal = string.IsNullOrEmpty(word) || IsEndOfSentence(word) || IsEndOfLineOrParagraph(word) || EndsWith(word, IsLeftQuote) || ProbablyEndsWithLeftQuote(word);
			if (retVal)
			{
				return true;
			}

			// The period test skips trailing spaces and tabs. The last word is then trimmed before
			// the number check.
			bool hasTrailingPeriod = EndsWith(word, c => c == '.');
			if (hasTrailingPeriod)
			{
				string lastWord = GetLastWord(word).Trim();
				
				float floatVal = 0;
				bool isNumeric = float.TryParse(lastWord, out floatVal);
				if (isNumeric)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Case-insensitive exact match against each entry. Null, blank words and null lists give
		/// false.
		/// </summary>
		public static bool IsWordInList(string searchWord, string[] wordsList)
		{
			if (searchWord == null || searchWord.Trim() == string.Empty || wordsList == null)
			{
				return false;
			}

			foreach (string word in wordsList)
			{
				if (string.Compare(word, searchWord, true) == 0)
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Accepts strings that strictly alternate a single letter and a period, start with a
		/// letter and end with a period: "a.", "e.g." and "U.S.A." pass, while "ab." and "a.b"
		/// fail.
		/// </summary>
		public static bool IsSingleLetterPeriodPlus(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}

			if (!char.IsLetter(text[0]))
			{
				return false;
			}

			if (text[text.Length - 1] != '.')
			{
				return false;
			}

			// The flag means a letter may come next. It starts true and flips at each letter or
			// period, so two letters or two periods in a row fail.
			bool hasLetter = true;
			for (int textCt = 0; textCt < text.Length; textCt++)
			{
				if (char.IsLetter(text[textCt]))
				{
					if (!hasLetter)
					{
						return false;
					}
					hasLetter = false;
				}
				else if (text[textCt] == '.')
				{
					if (hasLetter)
					{
						return false;
					}
					hasLetter = true;
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		//
		// TEXT CONTROL HELPER FUNCTIONS
		//
		public static bool FindText(string findText, string searchText, int start, out int textStart, out int textEnd)
		{
			// Convenience overloads. Any option not given defaults to true: search both
			// directions, whole words only, and ignore case.
			return FindText(findText, searchText, true, true, true, start, out textStart, out textEnd);
		}

		public static bool FindText(string findText, string searchText, int start, bool ignoreCase, out int textStart, out int textEnd)
		{
			return FindText(findText, searchText, true, true, true, start, ignoreCase, out textStart, out textEnd);
		}

		public static bool FindText(string findText, string searchText, bool wholeWordsOnly, int start, out int textStart, out int textEnd)
		{
			return FindText(findText, searchText, true, true, wholeWordsOnly, start, out textStart, out textEnd);
		}
		
		public static bool FindText(string findText, string searchText, bool wholeWordsOnly, int start, bool ignoreCase, out int textStart, out int textEnd)
		{
			return FindText(findText, searchText, true, true, wholeWordsOnly, start, ignoreCase, out textStart, out textEnd);
		}

		public static bool FindText(string findText, string searchText, bool searchLeft, bool searchRight, int start, out int textStart, out int textEnd)
		{
			return FindText(findText, searchText, searchLeft, searchRight, true, start, out textStart, out textEnd);
		}

		public static bool FindText(string findText, string searchText, bool searchLeft, bool searchRight, int start, bool ignoreCase, out int textStart, out int textEnd)
		{
			return FindText(findText, searchText, searchLeft, searchRight, true, start, ignoreCase, out textStart, out textEnd);
		}

		public static bool FindText(string findText, string searchText, bool searchLeft, bool searchRight, bool wholeWordsOnly, int start, out int textStart, out int textEnd)
		{
			return FindText(findText, searchText, searchLeft, searchRight, wholeWordsOnly, start, true, out textStart, out textEnd);
		}

		/// <summary>
		/// Searches outward from start, one step left and then one step right per round, so the
		/// nearest match wins and ties go left. Left candidates start at start - 1, right ones at
		/// start. On success the match's start and end-exclusive indexes are returned; on failure
		/// they are 0.
		/// </summary>
		public static bool FindText(string findText, string searchText, bool searchLeft, bool searchRight, bool wholeWordsOnly, int start, bool ignoreCase, out int textStart, out int textEnd)
		{
			textStart = 0;
			textEnd = 0;
			
			if (string.IsNullOrEmpty(findText) || string.IsNullOrEmpty(searchText) || findText.Length > searchText.Length)
			{
				return false;
			}

			// For "ab ab" searching "ab" from 2: left 1 fails, right 2 fails, then left 0 matches,
			// giving 0..2.
			int left = start > 0 ? start - 1 : 0;
			int right = start;
			// The left side is active only for start > 0. A left candidate starting past the end
			// is skipped until left moves back into range.
			bool leftActive = start > 0 && searchLeft;
			bool rightActive = searchRight;
			do
			{
				if (leftActive)
				{
					if (searchText.Length >= left + findText.Length)
					{
						string textToCompare = searchText.Substring(left, findText.Length);
						if (string.Compare(findText, textToCompare, ignoreCase) == 0)
						{
							if (!wholeWordsOnly || IsSubstringAWholeWord(searchText, left, findText.Length))
							{
								textStart = left;
								textEnd = left + findText.Length;
								return true;
							}
						}
					}
					left--;
				}

				if (rightActive && searchText.Length >= right + findText.Length)
				{
					string textToCompare = searchText.Substring(right, findText.Length);
					if (string.Compare(findText, textToCompare, ignoreCase) == 0)
					{
						if (!wholeWordsOnly || IsSubstringAWholeWord(searchText, right, findText.Length))
						{
							textStart = right;
							textEnd = right + findText.Length;
							return true;
						}
					}
					right++;
				}
				
				// Each side switches off once it runs out of room, and the loop ends when neither
				// side can still match.
				if (left < 0)
				{
					leftActive = false;
				}
				if (searchText.Length < right + findText.Length)
				{
					rightActive = false;
				}
			} while (leftActive || rightActive);

			return false;
		}

		/// <summary>
		/// Reports whether the span is bounded by text edges, whitespace, non-apostrophe
		/// punctuation or symbols. The span's own first and last characters also count as
		/// boundaries. For example, "cat" in "the cat." passes while "cat" in "concat" fails.
		/// </summary>
		public static bool IsSubstringAWholeWord(string text, int startIndex, int length)
		{
			bool retVal = false;
			if (!string.IsNullOrEmpty(text) && length > 0 && length <= text.Length)
			{
				// One punctuation mark or symbol always counts as a whole word. Bracket and marker
				// searches rely on this.
				bool shortPunctuationMark = length == 1 && (IsNonApostrophePunctuation(text[startIndex]) || char.IsSymbol(text[startIndex]));
				if (shortPunctuationMark)
				{
					retVal = true;
				}
				else
				{
					// A one- or two-character line break also always counts as a whole word.
					bool shortCRNL = (length == 1 || length == 2) && IsCarriageReturnOrNewLine(text.Substring(startIndex, length));
					if (shortCRNL)
					{
						retVal = true;
					}
					else
					{
						char c0 = startIndex > 0 ? text[startIndex - 1] : char.MinValue;
						char c1 = text[startIndex];
						char c2 = text[startIndex + length - 1];
						char c3 = (text.Length > (startIndex + length)) ? text[startIndex + length] : char.MinValue;

						bool prevIsSplit = c0 == char.MinValue || char.IsWhiteSpace(c0) || IsNonApostrophePunctuation(c0) || char.IsSymbol(c0) || char.IsWhiteSpace(c1) || IsNonApostrophePunctuation(c1) || char.IsSymbol(c1);
						if (prevIsSplit)
						{
							bool nextIsSplit = c3 == char.MinValue || char.IsWhiteSpace(c3) || IsNonApostrophePunctuation(c3) || char.IsSymbol(c3) || char.IsWhiteSpace(c2) || IsNonApostrophePunctuation(c2) || char.IsSymbol(c2);
							if (nextIsSplit)
							{
								retVal = true;
							}
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Strips protected text. If the result exceeds maxLength, cuts a window of maxLength
		/// around selStart and trims partial words at both ends, so the result can be shorter than
		/// maxLength.
		/// </summary>
		public static string GetSelectableText(string text, int selStart, int selEnd, int maxLength)
		{
			text = RemoveProtectedText(text);
			if (text.Length > maxLength)
			{
				// The window is centred on selStart and kept inside the text. For length 100,
				// maxLength 40 and selStart 90, begin is 70, then 70 + 40 overruns by 10, so begin
				// becomes 60.
				int begin = selStart - (maxLength / 2);
				if (begin < 0)
				{
					begin = 0;
				}
				else if (begin + maxLength > text.Length)
				{
					begin -= begin + maxLength - text.Length;
				}
				text = text.Substring(begin, maxLength);
				text = TrimToWhiteSpace(text);
			}
			return text;
		}

		/// <summary>
		/// Removes whitespace at both ends and moves the range to match: start grows by the leading
		/// count and end shrinks by the trailing count. For example, " ab  " with range 10..15
		/// becomes "ab" with 11..13.
		/// </summary>
		public static string TrimWhiteSpace(string text, ref int start, ref int end)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			// An empty character array makes TrimStart and TrimEnd remove all Unicode whitespace,
			// not just spaces.
			string trimmedStart = text.TrimStart(new char[] { });
			start += text.Length - trimmedStart.Length;
			string trimmedEnd = trimmedStart.TrimEnd(new char[] { });
			end -= trimmedStart.Length - trimmedEnd.Length;
			return trimmedEnd;
		}

		/// <summary>
		/// Drops the partial word at each end, keeping the first and last whitespace characters.
		/// For example, "lo world he" becomes " world ". Text without inner whitespace is returned
		/// unchanged.
		/// </summary>
		public static string TrimToWhiteSpace(string text)
		{
			if (text == null || text.Trim() == string.Empty)
			{
				return text;
			}
			for (int textCt = 0; textCt < text.Length; textCt++)
			{
				if (char.IsWhiteSpace(text[textCt]))
				{
					text = text.Substring(textCt);
					break;
				}
			}
			for (int textCt = text.Length - 1; textCt >= 0; textCt--)
			{
				if (char.IsWhiteSpace(text[textCt]))
				{
					text = text.Substring(0, textCt + 1);
					break;
				}
			}
			return text;
		}

		/// <summary>
		/// Markers checked by case-sensitive substring search. Any whitespace-delimited piece
		/// containing one is dropped by RemoveProtectedText.
		/// </summary>
		private static readonly string[] _protectedText = new string[]
		{
			"SectionStart",
			"SectionEnd",
			"ControlStart",
			"ControlEnd",
			"FormStart",
			"FormEnd",
			"VStart",
			"VEnd",
			"GroupHeading",
            "TextFinding"
		};

		/// <summary>
		/// Checked by IsEndOfSentence so that a period after these titles does not end a sentence.
		/// </summary>
		private static readonly string[] honorifics = new string[] { "Mr.", "Ms.", "Mrs.", "Dr." };

		/// <summary>
		/// Words whose final period does not end a sentence in IsEndOfSentence. Because
		/// GetWordsFromToken uses IsEndOfSentence, entries here also stay whole when words are
		/// split.
		/// </summary>
		private static readonly string[] abbreviations = new string[]
		{
			"p.o.", "Dr.", "q.day", "p.r.n.", "b.i.d.", "t.i.d.", "a.m.", "q.h.s.", "q.", "Ms.", "Mr.", "q.6h", "h.s.", "q.i.d.", "q.4h", "q.8h",
			"q.a.m.", "St.", "q.12h", "p.m.", "q.p.m.", "i.d.", "C.", "E.", "Mrs.", "H.", "q.2h", "a.c.", "B.", "q.a.c.", "O.D.", "q.3h",
			"q.24h", "D.O.", "q.week", "A.", "M.D.", "G.", "e.d.", "M.", "T.", "i.e.", "J.", "S.", "q.month", "q.1h", "P.", "q.o.d.",
			"I.", "q.daily", "D.", "q.72h", "K.", "q.3day", "Jr.", "q.noon", "p.r.", "O.", "R.", "q.3month", "L.", "F.", "m.d.", "P.O.",
			"N.", "U.S.", "q.6", "q.48h", "V.", "q.6month", "p.c.", "I.V.", "F.N.P.", "P.M.", "o.", "q.2week", "W.", "V.A.C.", "q.hour", "v.",
			"O.S.", "q.8", "l.a.", "E.E.S.", "w.", "s.c.", "q.shift", "O.U.", "D.C.", "U.", "q.12", "q.h.", "q.36h", "q.18h", "Ph.D.", "gm.",
			"e.coli", "Sr.", "q.3week", "mg.", "Amazon.com", "X.", "R.N.", "b.i.w.", "q.4week", "y.", "e.g.", "Z.", "Q.", "q.2month", "p.a.", "M.A.",
			"B.J.", "Y.", "t.i.w.", "p.i.d.", "D.J.", "Mt."
		};

		public static bool DoesStartWithProtectedText(string text)
		{
			bool retVal = false;
			if (!string.IsNullOrEmpty(text))
			{
				// Only the first whitespace-delimited word is checked, and
				// DoesEndWithProtectedText checks only the last.
				string token = GetFirstWord(text);
				retVal = ContainsProtectedText(token);
			}
			return retVal;
		}

		public static bool DoesEndWithProtectedText(string text)
		{
			bool retVal = false;
			if (!string.IsNullOrEmpty(text))
			{
				string token = GetLastWord(text);
				retVal = ContainsProtectedText(token);
			}
			return retVal;
		}

		/// <summary>
		/// True when any protected marker occurs anywhere in the text as a case-sensitive
		/// substring.
		/// </summary>
		public static bool ContainsProtectedText(string text)
		{
			bool retVal = false;
			if (!string.IsNullOrEmpty(text))
			{
				foreach (string protectedText in _protectedText)
				{
					if (text.Contains(protectedText))
					{
						retVal = true;
						break;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Drops every whitespace-delimited piece containing a protected marker, then removes short
		/// brace-enclosed spans that contain a colon directly followed by a digit.
		/// </summary>
		public static string RemoveProtectedText(string text)
		{
			string output = string.Empty;
			bool protectedTextFound = ContainsProtectedText(text);
			if (protectedTextFound)
			{
				// An empty separator array splits on all whitespace. Rebuilding with one space
				// after each kept piece turns line breaks and runs of whitespace into single
				// spaces and leaves a trailing space.
				string[] phrases = text.Split(new char[] { });
				foreach (string phrase in phrases)
				{
					bool containsProtectedText = ContainsProtectedText(phrase);
					if (!containsProtectedText)
					{
						output += phrase + " ";
					}
				}
			}
			else
			{
				output = text;
			}

			//
			// FINDING NAVIGATION SUPPORT
			//
			Regex findingRx = new Regex(".*:[0-9].*");
			// Each span from "{" to the next "}" of up to 100 characters is removed when the
			// pattern finds a colon followed by an ASCII digit. For example, "{x:1}" is removed
			// while "{x}" is kept.
			int start = output.IndexOf('{');
			while (start >= 0)
			{
				int end = output.IndexOf('}', start);
				if (end > start)
				{
					bool removed = false;
					string s = output.Substring(start, end - start + 1);
					if (s.Length <= 100)
					{
						var m = findingRx.IsMatch(s);
						if (m)
						{
							output = output.Substring(0, start) + output.Substring(end + 1);
							removed = true;
						}
					}
					// After a removal the search resumes at the same index, because new text has
					// moved there. Otherwise it moves one past the current brace.
					start = output.IndexOf('{', removed ? start : start + 1);
				}
				else
				{
					start = -1;
				}
			}

			return output;
		}

		/// <summary>
		/// Maps null to the empty string and returns any other string unchanged.
		/// </summary>
		public static string ReturnStringOrEmptyString(string str)
		{
			if (str == null)
			{
				return string.Empty;
			}
			return str;
		}
		#endregion

		#region Internal things

		/// <summary>
		/// Selects which side of a junction AdjustSpacing edits. LeftFirst edits the end of the
		/// left text; RightFirst edits the start of the right text.
		/// </summary>
		public enum AdjustmentPriority
		{
			LeftFirst,
			RightFirst
		}
		#endregion
	}
}
