/*
 * Adapts a rich-text editor window to the dictation interface by sending window messages for text,
 * selection, scrolling and menu commands. GetInstance checks the real window class name and the
 * window's title and process before creating an instance. Each Do* override first calls
 * KillSelectionBug or TryKillSelectionBug, then reads the whole text with GetText and the
 * selection with GetSelection, and works out positions with DictationTextProcessing. It applies
 * the result through SetSelection, InsertText or a WM_COMMAND id. DoSelectText records the
 * selection and the target range in shared fields, and DoInsertCorrection or DoCancelCorrection
 * later consume and reset them.
 */
using System;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace DesktopDictation.DictationTarget
{
	public class ApplicationTeEdit : ApplicationBase
	{
		/// <summary>
		/// Version number taken from the class name, or Int32.MaxValue for a name that only
		/// contains "Ter" and "Class". It is at least 14 for any instance that GetInstance creates.
		/// </summary>
		private int _version;
		/// <summary>
		/// These four positions are set by DoSelectText and read by
		/// RestoreSelectionBeforeCorrection. A value of -1 means no correction is pending, and
		/// CanRestoreSelectionBeforeCorrection refuses to restore while any of them is negative.
		/// </summary>
		private int _selStartBeforeCorrection;
		private int _selEndBeforeCorrection;
		private int _selStartToBeCorrectedText;
		private int _selEndToBeCorrectedText;
		/// <summary>
		/// Text that DoSelectText found and selected. DoInsertCorrection passes it as the original
		/// text so the length change of the correction can be measured.
		/// </summary>
		private string _toBeCorrectedText;
		/// <summary>
		/// Last vertical scroll position read by HasScrollPosChanged. Int32.MinValue means no valid
		/// reading yet, so no change can be reported until two valid readings exist.
		/// </summary>
		private int _lastScrollPos;

		// Menu/toolbar command Ids
		private const int ID_DEL = 606;
		private const int ID_SELECT_ALL = 625;
		private const int ID_CUT = 628;
		private const int ID_COPY = 629;
		private const int ID_PASTE = 630;
		private const int ID_UNDO = 638;
		private const int ID_BOLD_ON = 648;
		private const int ID_ULINE_ON = 649;
		private const int ID_ITALIC_ON = 650;
		/// <summary>
		/// Posted, not sent, by KillSelectionBug whenever the scroll position has moved.
		/// </summary>
		private const int ID_REPAGINATE = 671;

		// TE Edit class name
		private const string TE_EDIT_CLS_NAME_REGEX_PATTERN = @"Ter\d\dClass";

		/// <summary>
		/// Returns an instance only when every test passes: the window is valid, its class name
		/// yields version 14 or higher, and IsIgnoredWindow returns false. Any exception is logged
		/// and turned into null, so callers only need a null check.
		/// </summary>
		public static IApplicationTextField GetInstance(AppWindow dictationAppWin)
		{
			try
			{
				if (!IsValidAppWin(dictationAppWin))
				{
					return null;
				}

				// The real class name is used for the version test, not any name shown to the
				// user.
				string realClsName = dictationAppWin.GetRealClassName();

				int version = 0;
				Regex rx = new Regex(TE_EDIT_CLS_NAME_REGEX_PATTERN);
				if (rx.IsMatch(realClsName))
				{
					// The two characters after "Ter" hold the version, for example "Ter15Class"
					// gives "15" and version 15. The regex is not anchored, so a match further
					// into the name takes other characters here; TryParse then fails, version
					// stays 0 and the fallback below decides.
					string verString = realClsName.Substring(3, 2);
					int.TryParse(verString, out version);
				}
				if (version == 0)
				{
					// not the standard TeClass, but could be a modified/generated class name
					int teIndex = realClsName.IndexOf("Ter", 0, StringComparison.OrdinalIgnoreCase);
					int classIndex = realClsName.IndexOf("Class", 0, StringComparison.OrdinalIgnoreCase);
					if (teIndex >= 0 && classIndex >= 0)
					{
						// assume latest version of the TE Edit class
						version = Int32.MaxValue;
					}
				}

				// Version 0 is also rejected here, meaning names with neither a parsable version
				// nor both "Ter" and "Class".
				if (version < 14)
				{
					return null;
				}

				// The editor is recognised but refused for some host windows, so it is checked
				// only after the version test passes.
				if (IsIgnoredWindow(dictationAppWin))
				{
					Logging.writeLine("ApplicationTeEdit::GetInstance - found TE Edit, but is not supported in the current window");
					return null;
				}
				return new ApplicationTeEdit(dictationAppWin, version);
			}
			catch (Exception ex)
			{
				Logging.writeLine("ApplicationTeEdit::GetInstance exception", ex);
				return null;
			}
		}

		/// <summary>
		/// Returns true when the top-level title contains either of two fixed substrings
		/// (case-insensitive) or the process name equals one of two exact names. A title match or a
		/// process match alone is enough.
		/// </summary>
		private static bool IsIgnoredWindow(AppWindow appWin)
		{
			string windowTitle = appWin.GetTopWindowTitle();
			string processName = appWin.GetProcessName();

			// is Practice Partner's "Process Worklist" window?
			bool pwProcessWorklist = windowTitle.IndexOf("practice partner", 0, StringComparison.OrdinalIgnoreCase) >= 0
										|| processName == "prw";
			if (pwProcessWorklist)
			{
				// this window is entirely a table with its own update logic
				return true;
			}

			// is the Centricity application window?
			bool ml = windowTitle.IndexOf("centricity", 0, StringComparison.OrdinalIgnoreCase) >= 0
							|| processName == "ml";
			if (ml)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Protected, so instances come from GetInstance, which has already validated the window
		/// and the version.
		/// </summary>
		protected ApplicationTeEdit(AppWindow dictationAppWin, int version)
			: base(dictationAppWin)
		{
			IsTargetWindowSupported = true;
			_version = version;
			// Starting at MinValue makes the first KillSelectionBug call only record a baseline,
			// so it never posts a repaginate.
			_lastScrollPos = int.MinValue;

			// Marks that no correction is pending until DoSelectText records one.
			ResetSelectionBeforeCorrection();
		}

		/// <summary>
		/// Inserts at the current selection and then returns the context around the new caret. Only
		/// the adjusted text is inserted; the other context arguments are not used in this
		/// override.
		/// </summary>
		override protected InsertTextResult DoInsertText2(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext, int leftWordCount, int rightWordCount)
		{
			KillSelectionBug();

			InsertText(adjustedText);

			// account for trailing blank spaces to account for the sequence of commands sent to the underlying
			// application that builds the correction alternates list in the DWM interface
			int numTrailingSpaces = DictationTextProcessing.GetNumTrailingSpaces(adjustedText);
			if (numTrailingSpaces > 0)
			{
				int start, end;
				GetSelection(out start, out end);
				// For example, inserting "word  " leaves the caret at 20, and 20 minus the 2
				// trailing spaces puts it at 18.
				int selPos = start - numTrailingSpaces;
				SetSelection(selPos, selPos);
			}

			// The left context always covers at least every inserted word plus one. For example,
			// "the red car" (3 words) asks for at least 4 words even if the caller asked for 2.
			leftWordCount = Math.Max(DictationTextProcessing.GetWords(adjustedText).Length + 1, leftWordCount);
			return new InsertTextResult()
			{
				InsertedText = adjustedText,
				Context = GetContext(leftWordCount, rightWordCount)
			};
		}

		override protected void DoCutSelection()
		{
			// Editing operations call the unconditional KillSelectionBug, while read-only queries
			// use TryKillSelectionBug, which acts only when the caret is visible.
			KillSelectionBug();

			SendCommand(ID_CUT);
		}

		override protected void DoCopySelection()
		{
			KillSelectionBug();

			SendCommand(ID_COPY);
		}

		override protected void DoPasteSelection()
		{
			KillSelectionBug();

			SendCommand(ID_PASTE);
		}

		override protected void DoDeleteSelection()
		{
			KillSelectionBug();

			ClearSelection();
		}

		override protected void DoUndo()
		{
			KillSelectionBug();

			SendCommand(ID_UNDO);
		}

		/// <summary>
		/// Replaces the selection with its upper-case form through EM_REPLACESEL. It does nothing
		/// when nothing is selected or when the selection contains protected text, because
		/// GetSelectedText returns empty in both cases.
		/// </summary>
		override protected void DoUppercaseSelection()
		{
			KillSelectionBug();

			string text = GetText();
			string selectedText = GetSelectedText(text);
			if (string.IsNullOrEmpty(selectedText))
			{
				return;
			}
			string newText = selectedText.ToUpper();
			InsertText(newText);
		}

		override protected void DoLowercaseSelection()
		{
			KillSelectionBug();

			string text = GetText();
			string selectedText = GetSelectedText(text);
			if (string.IsNullOrEmpty(selectedText))
			{
				return;
			}
			string newText = selectedText.ToLower();
			InsertText(newText);
		}

		override protected void DoPropercaseSelection()
		{
			KillSelectionBug();

			string text = GetText();
			string selectedText = GetSelectedText(text);
			if (string.IsNullOrEmpty(selectedText))
			{
				return;
			}
			// Lower-casing first makes ToTitleCase recase all-capital words as well. For example,
			// "NEW YORK" becomes "New York" rather than staying unchanged.
			string newText = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(selectedText.ToLower());
			InsertText(newText);
		}

		override protected void DoToggleBoldOnSelection()
		{
			KillSelectionBug();

			SendCommand(ID_BOLD_ON);
		}

		/// <summary>
		/// Applies the bold command to a given piece of text without disturbing the user's
		/// selection. It finds the text around the caret, selects it, sends the command, and then
		/// restores the saved selection. The italic and underline variants below follow the same
		/// steps.
		/// </summary>
		override protected void DoToggleBold(string text)
		{
			KillSelectionBug();

			int textStart = 0;
			int textEnd = 0;
			string allText = GetText();
			bool found = FindText(text, allText, out textStart, out textEnd);
			if (found)
			{
				int start, end;
				// The selection must be saved before SetSelection moves it, or the restore would
				// return to the found text.
				GetSelection(allText.Length, out start, out end);
				SetSelection(textStart, textEnd);
				SendCommand(ID_BOLD_ON);
				SetSelection(start, end);
			}
		}

		override protected void DoToggleItalicOnSelection()
		{
			KillSelectionBug();

			SendCommand(ID_ITALIC_ON);
		}

		override protected void DoToggleItalic(string text)
		{
			KillSelectionBug();

			int textStart = 0;
			int textEnd = 0;
			string allText = GetText();
			bool found = FindText(text, allText, out textStart, out textEnd);
			if (found)
			{
				int start, end;
				GetSelection(allText.Length, out start, out end);
				SetSelection(textStart, textEnd);
				SendCommand(ID_ITALIC_ON);
				SetSelection(start, end);
			}
		}

		override protected void DoToggleUnderlineOnSelection()
		{
			KillSelectionBug();

			SendCommand(ID_ULINE_ON);
		}

		override protected void DoToggleUnderline(string text)
		{
			KillSelectionBug();

			int textStart = 0;
			int textEnd = 0;
			string allText = GetText();
			bool found = FindText(text, allText, out textStart, out textEnd);
			if (found)
			{
				int start, end;
				GetSelection(allText.Length, out start, out end);
				SetSelection(textStart, textEnd);
				SendCommand(ID_ULINE_ON);
				SetSelection(start, end);
			}
		}

		/// <summary>
		/// Read-only queries use the conditional variant, which skips the repaginate while the
		/// caret is not visible.
		/// </summary>
		override protected string DoGetAllText()
		{
			TryKillSelectionBug();

			string text = GetText();
			return text;
		}

		/// <summary>
		/// The selectable text is capped at MAX_SELECTABLE_TEXT_LENGTH characters around the
		/// current selection.
		/// </summary>
		override protected string DoGetSelectableText()
		{
			TryKillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			string selectableText = GetSelectableText(text, start, end);
			return selectableText;
		}

		override protected string DoGetLeftContext(int wordCt)
		{
			TryKillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			string leftContext = GetLeftContext(wordCt, text, start, end);
			return leftContext;
		}

		override protected string DoGetRightContext(int wordCt)
		{
			TryKillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			string rightContext = GetRightContext(wordCt, text, start, end);
			return rightContext;
		}

		override protected Context DoGetContext(int leftWordCount, int rightWordCount)
		{
			TryKillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			Context context = GetContext(leftWordCount, rightWordCount, text, start, end);
			return context;
		}

		/// <summary>
		/// Selects the given text near the caret and records the prior selection and the target
		/// range, so a later correction can put the caret back. It returns the requested text when
		/// it is found, even if the selection check below logs a mismatch, and returns null
		/// otherwise.
		/// </summary>
		override protected string DoSelectText(string text)
		{
			KillSelectionBug();

			try
			{
				// Clears any pending correction state first, so a failed or empty request never
				// leaves stale positions from an earlier one.
				ResetSelectionBeforeCorrection();

				if (string.IsNullOrEmpty(text))
				{
					return null;
				}

				string allText = GetText();

				int selStart, selEnd;
				GetSelection(allText.Length, out selStart, out selEnd);
				// This is the user's selection before anything moves.
				// RestoreSelectionBeforeCorrection later returns to it, shifted by the length
				// change of the correction.
				_selStartBeforeCorrection = selStart;
				_selEndBeforeCorrection = selEnd;

				int textStart = 0;
				int textEnd = 0;
				bool found = FindText(text, allText, out textStart, out textEnd);
				if (found)
				{
					_selStartToBeCorrectedText = textStart;
					_selEndToBeCorrectedText = textEnd;
					_toBeCorrectedText = text;
					SetSelection(textStart, textEnd);
					string selectedText = GetSelectedText();
					// Reads back the selection, because the editor may select something other than
					// the requested range. Protected text also comes back empty here; either case
					// is only logged.
					if (selectedText != text)
					{
						Logging.writeLine(string.Format("ApplicationTeEdit::SelectText failed to select '{0}', selectedText='{1}'",
							TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text),
							TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(selectedText)));
					}
					return text;
				}

				// Text not found means no correction is pending.
				ResetSelectionBeforeCorrection();
				return null;
			}
			catch
			{
				// Resets and rethrows, so an exception leaves no half-recorded state.
				ResetSelectionBeforeCorrection();
				throw;
			}
		}

		/// <summary>
		/// Finds the next occurrence of the selected text after the selection and selects it,
		/// returning that text, or returns null.
		/// </summary>
		override protected string DoSelectNext()
		{
			KillSelectionBug();

			string text = GetText();
			string selectedText = GetSelectedText(text);
			if (!string.IsNullOrEmpty(selectedText))
			{
				int selStart, selEnd;
				GetSelection(text.Length, out selStart, out selEnd);
				// FindText takes its search origin from the live selection, so collapsing to the
				// selection end makes the rightward search start after the current match.
				SetSelection(selEnd, selEnd);

				int textStart = 0;
				int textEnd = 0;
				// Searches only to the right. The previous-match variant below collapses to the
				// start and searches only left.
				bool found = FindText(selectedText, text, false, true, out textStart, out textEnd);
				if (found)
				{
					SetSelection(textStart, textEnd);
					return selectedText;
				}
			}
			return null;
		}

		override protected string DoSelectPrevious()
		{
			KillSelectionBug();

			string text = GetText();
			string selectedText = GetSelectedText(text);
			if (!string.IsNullOrEmpty(selectedText))
			{
				int selStart, selEnd;
				GetSelection(text.Length, out selStart, out selEnd);
				SetSelection(selStart, selStart);

				int textStart = 0;
				int textEnd = 0;
				bool found = FindText(selectedText, text, true, false, out textStart, out textEnd);
				if (found)
				{
					SetSelection(textStart, textEnd);
					return selectedText;
				}
			}
			return null;
		}

		/// <summary>
		/// Collapses the caret to the selection end and selects the next wordCount words from
		/// there. If no word is found, the caret stays collapsed at that end.
		/// </summary>
		override protected string DoSelectNextWord(int wordCount)
		{
			KillSelectionBug();

			string text = GetText();

			int start, end;
			GetSelection(text.Length, out start, out end);
			SetSelection(end, end);

			int selStart = 0, selEnd = 0;
			// Positions are worked out on the normalized text, so selStart and selEnd are offsets
			// into the same string that GetText returned.
			string nextWord = DictationTextProcessing.GetNextWords(text, end, wordCount, true, out selStart, out selEnd);
			if (!string.IsNullOrEmpty(nextWord))
			{
				SetSelection(selStart, selEnd);
			}
			return nextWord;
		}

		override protected string DoSelectPreviousWord(int wordCount)
		{
			KillSelectionBug();

			string text = GetText();

			int start, end;
			GetSelection(text.Length, out start, out end);
			SetSelection(start, start);

			int selStart = 0, selEnd = 0;
			string prevWord = DictationTextProcessing.GetPreviousWords(text, start, wordCount, true, out selStart, out selEnd);
			if (!string.IsNullOrEmpty(prevWord))
			{
				SetSelection(selStart, selEnd);
			}
			return prevWord;
		}

		/// <summary>
		/// Uses the selection end as the reference point. When no sentence is found, it collapses
		/// the caret there and returns null.
		/// </summary>
		override protected string DoSelectCurrentSentence()
		{
			KillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			int selStart = 0, selEnd = 0;
			string currentSentence = DictationTextProcessing.GetCurrentSentence(text, end, true, out selStart, out selEnd);
			if (!String.IsNullOrEmpty(currentSentence))
			{
				SetSelection(selStart, selEnd);
				return currentSentence;
			}

			SetSelection(end, end);
			return null;
		}

		override protected string DoSelectNextSentence()
		{
			KillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			int selStart = 0, selEnd = 0;
			string nextSentence = DictationTextProcessing.GetNextSentence(text, end, true, out selStart, out selEnd);
			if (!string.IsNullOrEmpty(nextSentence))
			{
				SetSelection(selStart, selEnd);
				return nextSentence;
			}

			SetSelection(end, end);
			return null;
		}

		override protected string DoSelectPreviousSentence()
		{
			KillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			int selStart = 0, selEnd = 0;
			string prevSentence = DictationTextProcessing.GetPreviousSentence(text, start, true, out selStart, out selEnd);
			if (!string.IsNullOrEmpty(prevSentence))
			{
				SetSelection(selStart, selEnd);
				return prevSentence;
			}

			SetSelection(start, start);
			return null;
		}

		/// <summary>
		/// An empty paragraph counts as not found. The caret is then collapsed at the selection end
		/// and null is returned.
		/// </summary>
		override protected string DoSelectCurrentParagraph()
		{
			KillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			int selStart = 0, selEnd = 0;
			string currentParagraph = DictationTextProcessing.GetCurrentParagraph(text, end, true, out selStart, out selEnd);
			if (currentParagraph != String.Empty)
			{
				SetSelection(selStart, selEnd);
				return currentParagraph;
			}

			SetSelection(end, end);
			return null;
		}

		override protected string DoSelectNextParagraph()
		{
			KillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			int selStart = 0, selEnd = 0;
			string nextParagraph = DictationTextProcessing.GetNextParagraph(text, end, true, out selStart, out selEnd);
			if (nextParagraph != String.Empty)
			{
				SetSelection(selStart, selEnd);
				return nextParagraph;
			}

			SetSelection(end, end);
			return null;
		}

		override protected string DoSelectPreviousParagraph()
		{
			KillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			int selStart = 0, selEnd = 0;
			string prevParagraph = DictationTextProcessing.GetPreviousParagraph(text, start, true, out selStart, out selEnd);
			if (prevParagraph != String.Empty)
			{
				SetSelection(selStart, selEnd);
				return prevParagraph;
			}

			SetSelection(start, start);
			return null;
		}

		override protected void DoSelectAll()
		{
			KillSelectionBug();

			SendCommand(ID_SELECT_ALL);
		}

		/// <summary>
		/// Deselects by collapsing the caret to the selection end, so the text stays and the caret
		/// sits after it.
		/// </summary>
		override protected void DoUnselectText()
		{
			KillSelectionBug();

			int start, end;
			GetSelection(GetText().Length, out start, out end);
			SetSelection(end, end);
		}

		override protected string DoGetSelectedText()
		{
			TryKillSelectionBug();

			string text = GetText();
			string selectedText = GetSelectedText(text);
			return selectedText;
		}

		/// <summary>
		/// Writes the correction, then tries to put the user's earlier selection back.
		/// _toBeCorrectedText, recorded by DoSelectText, is passed as the original text so the
		/// length change can be computed.
		/// </summary>
		override protected void DoInsertCorrection(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
		{
			KillSelectionBug();

			InsertText(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext);

			// review caret placement after correction
			RestoreSelectionBeforeCorrection(leftContext, adjustedLeftContext, _toBeCorrectedText, adjustedText, rightContext, adjustedRightContext);
		}

		/// <summary>
		/// With all contexts empty, the restore puts back the recorded selection unshifted, unless
		/// a boundary lay inside the selected target. The pending state is reset either way.
		/// </summary>
		override protected void DoCancelCorrection()
		{
			KillSelectionBug();

			// review caret placement after correction cancel
			RestoreSelectionBeforeCorrection();
		}

		/// <summary>
		/// Returns Rectangle.Empty for remote applications and when the window lacks focus. With a
		/// selection, it briefly collapses the caret near the selection end to read the caret
		/// position and then reselects.
		/// </summary>
		override protected Rectangle DoGetClientCaretRectangle()
		{
			TryKillSelectionBug();

			if (IsRemoteApp)
			{
				return Rectangle.Empty;
			}

			Rectangle caretBounds = Rectangle.Empty;

			bool isFocused = DoesWindowHaveFocus(_dictationWindow);
			if (isFocused)
			{
				int start, end;

				string text = GetText();
				int selLen = GetSelection(text.Length, out start, out end);
				if (selLen == 0)
				{
					ScreenLocation.GetClientCaretRectangle(out caretBounds);
				}
				else
				{
					// pull back the selection part way to force caret placement at the end of the selection
					int offset = 0;
					string selText = GetSelectedText(text);
					if (!string.IsNullOrEmpty(selText))
					{
						// Trailing whitespace is excluded so the rectangle marks the last visible
						// character. For example, selecting "word  " ending at 20 gives an offset
						// of 2 and a caret at 18.
						offset = selText.Length - selText.TrimEnd().Length;
					}

					SetSelection(end - offset, end - offset);
					ScreenLocation.GetClientCaretRectangle(out caretBounds);

					// restore the current selection
					SetSelection(start, end);
				}
			}

			return caretBounds;
		}

		/// <summary>
		/// Places the caret before the nearest match of the given text. It does nothing when the
		/// text is empty or not found.
		/// </summary>
		override protected void DoInsertBefore(string text)
		{
			KillSelectionBug();

			if (string.IsNullOrEmpty(text))
			{
				return;
			}

			int textStart = 0;
			int textEnd = 0;
			string allText = GetText();
			bool found = FindText(text, allText, out textStart, out textEnd);
			if (found)
			{
				SetSelection(textStart, textStart);
			}
		}

		override protected void DoInsertAfter(string text)
		{
			KillSelectionBug();

			if (string.IsNullOrEmpty(text))
			{
				return;
			}

			int textStart = 0;
			int textEnd = 0;
			string allText = GetText();
			bool found = FindText(text, allText, out textStart, out textEnd);
			if (found)
			{
				SetSelection(textEnd, textEnd);
			}
		}

		/// <summary>
		/// Uses the selection start to find the sentence and moves the caret to that sentence's
		/// start. If no sentence is found, it collapses the caret at the selection end.
		/// </summary>
		override protected void DoMoveToBeginningOfSentence()
		{
			KillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			int selStart = 0, selEnd = 0;
			string currentSentence = DictationTextProcessing.GetCurrentSentence(text, start, true, out selStart, out selEnd);
			if (currentSentence != String.Empty)
			{
				SetSelection(selStart, selStart);
				return;
			}

			SetSelection(end, end);
		}

		override protected void DoMoveToEndOfSentence()
		{
			KillSelectionBug();

			string text = GetText();

			int start = 0, end = 0;
			GetSelection(text.Length, out start, out end);

			int selStart = 0, selEnd = 0;
			string currentSentence = DictationTextProcessing.GetCurrentSentence(text, end, true, out selStart, out selEnd);
			if (currentSentence != String.Empty)
			{
				SetSelection(selEnd, selEnd);
				return;
			}

			SetSelection(end, end);
		}

		/// <summary>
		/// The nearest CRLF to the left marks the paragraph start; with none, the caret goes to 0.
		/// The search origin is the live selection start.
		/// </summary>
		override protected void DoMoveToBeginningOfParagraph()
		{
			KillSelectionBug();

			int paraStart = 0, paraEnd = 0;
			string text = GetText();
			bool found = FindText("\r\n", text, true, false, out paraStart, out paraEnd);
			int pos = found ? paraEnd : 0;
			SetSelection(pos, pos);
		}

		override protected void DoMoveToEndOfParagraph()
		{
			KillSelectionBug();

			int paraStart = 0, paraEnd = 0;
			string text = GetText();
			bool found = FindText("\r\n", text, false, true, out paraStart, out paraEnd);
			// With no CRLF to the right, the caret goes to the end of the normalized text.
			int pos = found ? paraStart : text.Length;
			SetSelection(pos, pos);
		}

		override protected void DoMoveToBeginningOfDocument()
		{
			KillSelectionBug();

			SetSelection(0, 0);
		}

		override protected void DoMoveToEndOfDocument()
		{
			KillSelectionBug();

			// This is the raw length from WM_GETTEXTLENGTH, not the length of the normalized
			// GetText string.
			int textLen = GetTextLength();
			SetSelection(textLen, textLen);
		}

		/// <summary>
		/// Changes the nearest match of the text through ReplaceText and keeps the user's selection
		/// positions.
		/// </summary>
		override protected void DoUppercase(string text)
		{
			KillSelectionBug();

			string repText = text.ToUpper();
			ReplaceText(text, repText);
		}

		override protected void DoLowercase(string text)
		{
			KillSelectionBug();

			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			string repText = text.ToLower();
			ReplaceText(text, repText);
		}

		override protected void DoPropercase(string text)
		{
			KillSelectionBug();

			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			string repText = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
			ReplaceText(text, repText);
		}

		/// <summary>
		/// Deletes wordCount words after the caret. When DeleteNextWords returns spacing text to
		/// keep the neighbours apart, that text replaces the deleted range; otherwise the range is
		/// deleted outright.
		/// </summary>
		override protected void DoDeleteNextWord(int wordCount)
		{
			KillSelectionBug();

			string text = GetText();

			int selStart, selEnd;
			GetSelection(text.Length, out selStart, out selEnd);
			SetSelection(selEnd, selEnd);

			int delStart, delEnd, delTrailingSpace;
			// adjacentText is what should replace the range, and delTrailingSpace is how many of
			// its trailing characters the caret should end up before.
			string adjacentText = DictationTextProcessing.DeleteNextWords(text, selEnd, wordCount, out delStart, out delEnd, out delTrailingSpace, NumSpacesAfterSentence);
			// The range is acted on only when it is valid and not empty.
			if (delStart >= 0 && delEnd > delStart)
			{
				SetSelection(delStart, delEnd);
				if (adjacentText != string.Empty)
				{
					InsertText(adjacentText);
					// The text is re-read because the insertion changed it. The caret then steps
					// back, for example from 25 with 1 trailing space to 24.
					GetSelection(GetText().Length, out selStart, out selEnd);
					int pos = selStart - delTrailingSpace;
					SetSelection(pos, pos);
				}
				else
				{
					ClearSelection();
				}
			}
		}

		override protected void DoDeletePreviousWord(int wordCount)
		{
			KillSelectionBug();

			string text = GetText();

			int selStart, selEnd;
			GetSelection(text.Length, out selStart, out selEnd);
			SetSelection(selStart, selStart);

			int delStart, delEnd, delTrailingSpace;
			string adjacentText = DictationTextProcessing.DeletePreviousWords(text, selStart, wordCount, out delStart, out delEnd, out delTrailingSpace, NumSpacesAfterSentence);
			if (delStart >= 0 && delEnd > delStart)
			{
				SetSelection(delStart, delEnd);
				if (adjacentText != string.Empty)
				{
					InsertText(adjacentText);
					GetSelection(GetText().Length, out selStart, out selEnd);
					int pos = selStart - delTrailingSpace;
					SetSelection(pos, pos);
				}
				else
				{
					ClearSelection();
				}
			}
		}

		/// <summary>
		/// The sentence is located from the selection end, and its range is removed with the delete
		/// command.
		/// </summary>
		override protected void DoDeleteCurrentSentence()
		{
			KillSelectionBug();

			string text = GetText();

			int selStart, selEnd;
			GetSelection(text.Length, out selStart, out selEnd);
			SetSelection(selEnd, selEnd);

			int deleteStart, deleteEnd;
			DictationTextProcessing.DeleteCurrentSentence(text, selEnd, out deleteStart, out deleteEnd);
			if (deleteStart >= 0 && deleteEnd > deleteStart)
			{
				SetSelection(deleteStart, deleteEnd);
				ClearSelection();
			}
		}

		override protected void DoDeleteNextSentence()
		{
			KillSelectionBug();

			string text = GetText();

			int selStart, selEnd;
			GetSelection(text.Length, out selStart, out selEnd);
			SetSelection(selEnd, selEnd);

			int deleteStart, deleteEnd;
			DictationTextProcessing.DeleteNextSentence(text, selEnd, out deleteStart, out deleteEnd);
			if (deleteStart >= 0 && deleteEnd > deleteStart)
			{
				SetSelection(deleteStart, deleteEnd);
				ClearSelection();
			}
		}

		override protected void DoDeletePreviousSentence()
		{
			KillSelectionBug();

			string text = GetText();

			int selStart, selEnd;
			GetSelection(text.Length, out selStart, out selEnd);
			SetSelection(selStart, selStart);

			int deleteStart, deleteEnd;
			DictationTextProcessing.DeletePreviousSentence(text, selStart, out deleteStart, out deleteEnd);
			if (deleteStart >= 0 && deleteEnd > deleteStart)
			{
				SetSelection(deleteStart, deleteEnd);
				ClearSelection();
			}
		}

		override protected void DoDeleteCurrentParagraph()
		{
			KillSelectionBug();

			string text = GetText();

			int selStart, selEnd;
			GetSelection(text.Length, out selStart, out selEnd);
			SetSelection(selEnd, selEnd);

			int deleteStart, deleteEnd;
			DictationTextProcessing.DeleteCurrentParagraph(text, selEnd, out deleteStart, out deleteEnd);
			if (deleteStart >= 0 && deleteEnd > deleteStart)
			{
				SetSelection(deleteStart, deleteEnd);
				ClearSelection();
			}
		}

		override protected void DoDeleteNextParagraph()
		{
			KillSelectionBug();

			string text = GetText();

			int selStart, selEnd;
			GetSelection(text.Length, out selStart, out selEnd);
			SetSelection(selEnd, selEnd);

			int deleteStart, deleteEnd;
			DictationTextProcessing.DeleteNextParagraph(text, selEnd, out deleteStart, out deleteEnd);
			if (deleteStart >= 0 && deleteEnd > deleteStart)
			{
				SetSelection(deleteStart, deleteEnd);
				ClearSelection();
			}
		}

		override protected void DoDeletePreviousParagraph()
		{
			KillSelectionBug();

			string text = GetText();

			int selStart, selEnd;
			GetSelection(text.Length, out selStart, out selEnd);
			SetSelection(selStart, selStart);

			int deleteStart, deleteEnd;
			DictationTextProcessing.DeletePreviousParagraph(text, selStart, out deleteStart, out deleteEnd);
			if (deleteStart >= 0 && deleteEnd > deleteStart)
			{
				SetSelection(deleteStart, deleteEnd);
				ClearSelection();
			}
		}

		/// <summary>
		/// Scrolls first and then calls KillSelectionBug, so the new scroll position is detected at
		/// once and a repaginate is posted.
		/// </summary>
		override protected void DoScrollUp()
		{
			User32.SendMessage(_dictationWindow, User32.WM_VSCROLL, (IntPtr)2, IntPtr.Zero);

			KillSelectionBug();
		}

		override protected void DoScrollDown()
		{
			User32.SendMessage(_dictationWindow, User32.WM_VSCROLL, (IntPtr)3, IntPtr.Zero);

			KillSelectionBug();
		}

		#region Private support methods

		/// <summary>
		/// Returns the control's plain text with line breaks as CRLF and without one trailing CRLF;
		/// all offsets in this class are into this string. An empty control gives string.Empty
		/// without sending WM_GETTEXT.
		/// </summary>
		string GetText()
		{
			int textLength = GetTextLength();
			if (textLength <= 0)
			{
				return string.Empty;
			}

			// The buffer needs one more slot for the terminating null that WM_GETTEXT writes.
			textLength++;
			StringBuilder textWrapper = new StringBuilder(textLength);
			User32.SendMessage(_dictationWindow, User32.WM_GETTEXT, new IntPtr(textLength), textWrapper);
			string text = textWrapper.ToString();
			// RTF output is converted to plain text, and its bare LF line breaks are widened to
			// CRLF. For example, "a\nb" becomes "a\r\nb", which matches the CRLF searches used for
			// paragraphs.
			if (!string.IsNullOrEmpty(text) && text.StartsWith(@"{\rtf"))
			{
				text = CompresssionUtils.convertRtfToPlainText(text);
				text = text.Replace("\n", "\r\n");
			}

			// TE Edit adds an unexpected rendering of carriage return line feed at the end of the text
			// when the selection is out beyond the end of the text.
			// Strip the unexpected characters and return the normalized text.  
			if (!string.IsNullOrEmpty(text) && text.EndsWith("\r\n"))
			{
				// Any text ending in CRLF loses those two characters, so "abc\r\n" becomes "abc".
				text = text.Substring(0, text.Length - 2);
			}
			return text;
		}

		int GetTextLength()
		{
			int textLength = (int)User32.SendMessage(_dictationWindow,
														User32.WM_GETTEXTLENGTH,
														IntPtr.Zero, IntPtr.Zero);

			return textLength;
		}

		/// <summary>
		/// With no length limit, the end offset is returned exactly as the control reports it.
		/// </summary>
		int GetSelection(out int start, out int end)
		{
			return GetSelection(Int32.MaxValue, out start, out end);
		}

		/// <summary>
		/// Returns end minus start, after clamping only the end to textLength. For example, a caret
		/// at 12 with a text length of 10 gives start 12 and end 10, so the result is -2, and
		/// callers treat any value of zero or less as no selection.
		/// </summary>
		int GetSelection(int textLength, out int start, out int end)
		{
			start = 0;
			end = 0;

			IntPtr startWrap = new IntPtr(0);
			IntPtr endWrap = new IntPtr(0);
			User32.SendMessageGetSel(_dictationWindow, ref startWrap, ref endWrap);
			start = startWrap.ToInt32();
			end = endWrap.ToInt32();
			if (end > textLength)
			{
				end = textLength;
			}

			int selLen = end - start;
			return selLen;
		}

		int GetSelectionLength(int textLength)
		{
			int start = 0;
			int end = 0;
			int selLength = GetSelection(textLength, out start, out end);
			return selLength;
		}

		/// <summary>
		/// Returns empty when nothing is selected or when the selection holds protected text.
		/// </summary>
		string GetSelectedText(string text)
		{
			int selStart = 0;
			int selEnd = 0;
			GetSelection(text.Length, out selStart, out selEnd);
			string selText = GetSelectedText(text, selStart, selEnd);
			return selText;
		}

		string GetSelectedText(string text, int selStart, int selEnd)
		{
			int selLen = selEnd - selStart;
			if (selLen <= 0)
			{
				return string.Empty;
			}

			string selText = text.Substring(selStart, selEnd - selStart);
			// Selections containing protected text are reported as empty, so later case changes
			// and searches leave them alone.
			bool selFormatted = DictationTextProcessing.ContainsProtectedText(selText);
			if (selFormatted)
			{
				selText = string.Empty;
			}
			return selText;
		}

		string GetSelectableText(string text, int selStart, int selEnd)
		{
			text = DictationTextProcessing.GetSelectableText(text, selStart, selEnd, MAX_SELECTABLE_TEXT_LENGTH);
			return text;
		}

		/// <summary>
		/// Returns up to wordCt words before selStart. It returns empty at the start of the text,
		/// past its end, or when the context ends in protected text.
		/// </summary>
		string GetLeftContext(int wordCt, string text, int selStart, int selEnd)
		{
			if (selStart == 0)
			{
				return string.Empty;
			}
			if (selStart > text.Length)
			{
				return string.Empty;
			}

			string initLeftContext = text.Substring(0, selStart);
			string leftContext = DictationTextProcessing.GetLeftContext(initLeftContext, wordCt);

			// remove protected text information out of the left context
			bool endsWithProtectedText = DictationTextProcessing.DoesEndWithProtectedText(leftContext);
			if (endsWithProtectedText)
			{
				leftContext = String.Empty;
			}
			return leftContext;
		}

		/// <summary>
		/// Returns up to wordCt words after selEnd, or empty when the selection reaches the end of
		/// the text or the context starts with protected text.
		/// </summary>
		string GetRightContext(int wordCt, string text, int selStart, int selEnd)
		{
			if (selEnd >= text.Length)
			{
				return string.Empty;
			}

			string initRightContext = text.Substring(selEnd);
			string rightContext = DictationTextProcessing.GetRightContext(initRightContext, wordCt);

			// remove protected text information out of the right context
			bool startsWithProtectedText = DictationTextProcessing.DoesStartWithProtectedText(rightContext);
			if (startsWithProtectedText)
			{
				rightContext = String.Empty;
			}
			return rightContext;
		}

		/// <summary>
		/// Reads the text again, so the offsets must refer to the control's current content.
		/// </summary>
		Context GetContext(int leftWordCt, int rightWordCt, int selStart, int selEnd)
		{
			string text = GetText();
			Context context = GetContext(leftWordCt, rightWordCt, text, selStart, selEnd);
			return context;
		}

		/// <summary>
		/// Builds all four parts of the context from one text snapshot and one pair of offsets, so
		/// they stay consistent with each other.
		/// </summary>
		Context GetContext(int leftWordCt, int rightWordCt, string text, int selStart, int selEnd)
		{
			Context context = new Context()
			{
				Left = GetLeftContext(leftWordCt, text, selStart, selEnd),
				Right = GetRightContext(rightWordCt, text, selStart, selEnd),
				Selected = GetSelectedText(text, selStart, selEnd),
				Selectable = GetSelectableText(text, selStart, selEnd)
			};

			return context;
		}

		/// <summary>
		/// Every selection change scrolls the caret into view.
		/// </summary>
		void SetSelection(int start, int end)
		{
			User32.SendMessage(_dictationWindow, User32.EM_SETSEL, start, end);
			ScrollToCaret();
		}

		/// <summary>
		/// Deletes through the editor's own delete command rather than by replacing the text with
		/// an empty string.
		/// </summary>
		void ClearSelection()
		{
			SendCommand(ID_DEL);
			ScrollToCaret();
		}

		void InsertText(string text)
		{
			InsertText(text, 0, 0);
		}

		/// <summary>
		/// Passing 0,0 means use the live selection. A non-empty range is selected first, and the
		/// text then replaces whatever is selected.
		/// </summary>
		void InsertText(string text, int selStart, int selEnd)
		{
			if (selStart == 0 && selEnd == 0)
			{
				GetSelection(out selStart, out selEnd);
			}

			if (selStart != selEnd)
			{
				SetSelection(selStart, selEnd);
			}

			// EM_REPLACESEL reads its string from the StringBuilder passed as the lParam.
			StringBuilder strWrapper = new StringBuilder(text);
			User32.SendMessage(_dictationWindow,
						User32.EM_REPLACESEL,
						new IntPtr(1),
						strWrapper);
		}

		bool FindText(string findText, string searchText, out int textStart, out int textEnd)
		{
			return FindText(findText, searchText, true, true, out textStart, out textEnd);
		}

		/// <summary>
		/// Looks for findText in searchText, using the control's current selection start as the
		/// origin. Callers that move the caret first can therefore steer where the search begins.
		/// </summary>
		bool FindText(string findText, string searchText, bool searchLeft, bool searchRight, out int textStart, out int textEnd)
		{
			textStart = 0;
			textEnd = 0;

			int selStart = 0, selEnd = 0;
			GetSelection(searchText.Length, out selStart, out selEnd);

			bool found = DictationTextProcessing.FindText(findText,
															searchText,
															searchLeft,
															searchRight,
															selStart,
															out textStart,
															out textEnd);
			return found;
		}

		/// <summary>
		/// Selects the nearest match, replaces it, and then reselects the same numeric positions
		/// saved beforehand. It returns false without changing anything when the text is not found.
		/// </summary>
		bool ReplaceText(string findText, string replaceWithText)
		{
			int textStart = 0;
			int textEnd = 0;
			string text = GetText();
			bool found = FindText(findText, text, out textStart, out textEnd);
			if (!found)
			{
				return false;
			}

			int selStart1, selEnd1;
			GetSelection(text.Length, out selStart1, out selEnd1);
			SetSelection(textStart, textEnd);
			InsertText(replaceWithText);
			SetSelection(selStart1, selEnd1);
			return true;
		}

		void ScrollToCaret()
		{
			User32.SendMessage(_dictationWindow, User32.EM_SCROLLCARET, IntPtr.Zero, IntPtr.Zero);
		}

		/// <summary>
		/// Sent synchronously, so the command has finished before the next message is sent.
		/// </summary>
		void SendCommand(int commandId)
		{
			User32.SendMessage(_dictationWindow,
				User32.WM_COMMAND,
				commandId,
				0);
		}

		/// <summary>
		/// Posted asynchronously, so the caller must wait if it depends on the command's effect;
		/// KillSelectionBug sleeps for that.
		/// </summary>
		void PostCommand(int commandId)
		{
			User32.PostMessage(_dictationWindow,
				User32.WM_COMMAND,
				commandId,
				0);
		}

		/// <summary>
		/// Puts back the selection recorded by DoSelectText when
		/// CanRestoreSelectionBeforeCorrection allows it. Boundaries after the corrected text are
		/// shifted by the total length change. The pending state is always reset, whether or not a
		/// restore happened.
		/// </summary>
		private void RestoreSelectionBeforeCorrection(string leftContext, string adjustedLeftContext, string originalText, string correctedText, string rightContext, string adjustedRightContext)
		{
			bool canRestoreSel = CanRestoreSelectionBeforeCorrection(leftContext, adjustedLeftContext, rightContext, adjustedRightContext);
			if (canRestoreSel)
			{
				// compute shift of previous selection in the text based on changes to the 
				// left and right context adjustments (perform no adjustment otherwise)
				int selStart = _selStartBeforeCorrection;
				int selEnd = _selEndBeforeCorrection;

				// apply changes to the left/right context
				if (_selStartBeforeCorrection > _selEndToBeCorrectedText ||
					_selEndBeforeCorrection > _selEndToBeCorrectedText)
				{
					// Each shift is counted only when both its original and adjusted strings are
					// non-empty. For example, "colour" becoming "color" with unchanged contexts
					// shifts a caret at 30 to 29.
					int leftContextShift = (!string.IsNullOrEmpty(leftContext) && !string.IsNullOrEmpty(adjustedLeftContext)) ? (adjustedLeftContext.Length - leftContext.Length) : 0;
					int originalCorrectedTextShift = (!string.IsNullOrEmpty(originalText) && !string.IsNullOrEmpty(correctedText)) ? (correctedText.Length - originalText.Length) : 0;
					int rightContextShift = (!string.IsNullOrEmpty(rightContext) && !string.IsNullOrEmpty(adjustedRightContext)) ? (adjustedRightContext.Length - rightContext.Length) : 0;

					if (_selStartBeforeCorrection > _selEndToBeCorrectedText)
					{
						// Only boundaries after the corrected range move; a boundary before it
						// keeps its index, because edits lie to its right.
						selStart += leftContextShift + originalCorrectedTextShift + rightContextShift;
					}
					if (_selEndBeforeCorrection > _selEndToBeCorrectedText)
					{
						selEnd += leftContextShift + originalCorrectedTextShift + rightContextShift;
					}
				}

				// restore caret position
				SetSelection(selStart, selEnd);
			}

			ResetSelectionBeforeCorrection();
		}

		private void RestoreSelectionBeforeCorrection(string originalText, string correctedText)
		{
			RestoreSelectionBeforeCorrection(string.Empty, string.Empty, originalText, correctedText, string.Empty, string.Empty);
		}

		private void RestoreSelectionBeforeCorrection()
		{
			RestoreSelectionBeforeCorrection(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
		}

		/// <summary>
		/// Returns false when any recorded index is still -1. It also refuses when a selection
		/// boundary lies strictly inside a context that was adjusted, or inside or touching the
		/// corrected range.
		/// </summary>
		private bool CanRestoreSelectionBeforeCorrection(string leftContext, string adjustedLeftContext, string rightContext, string adjustedRightContext)
		{
			// ensure all indexes are valid
			if (_selStartBeforeCorrection < 0 || _selEndBeforeCorrection < 0 ||
				_selStartToBeCorrectedText < 0 || _selEndToBeCorrectedText < 0)
			{
				return false;
			}

			// The context ranges sit directly either side of the corrected range. For example, a
			// target at 10..15 with a 4-character left context gives a left range of 6..10.
			int leftContextStart = _selStartToBeCorrectedText - leftContext.Length;
			int leftContextEnd = _selStartToBeCorrectedText;
			int rightContextStart = _selEndToBeCorrectedText;
			int rightContextEnd = _selEndToBeCorrectedText + rightContext.Length;

			// check whether a selection boundary lies within a context
			bool leftContextUsesSelection = (_selStartBeforeCorrection > leftContextStart && _selStartBeforeCorrection < leftContextEnd) ||
										(_selEndBeforeCorrection > leftContextStart && _selEndBeforeCorrection < leftContextEnd);
			// For the right context only a length change blocks the restore, while the left
			// context is compared by full content.
			bool rightContextUsesSelection = (_selStartBeforeCorrection > rightContextStart && _selStartBeforeCorrection < rightContextEnd) ||
										(_selEndBeforeCorrection > rightContextStart && _selEndBeforeCorrection < rightContextEnd);

			// disallow selection restore if a context holding a selection boundary was adjusted
			if (leftContextUsesSelection && leftContext != adjustedLeftContext ||
				rightContextUsesSelection && rightContext.Length != adjustedRightContext.Length)
			{
				return false;
			}

			// disallow selection restore if the selection changes within the text to be corrected
			bool selectionWithinText = (_selStartBeforeCorrection >= _selStartToBeCorrectedText && _selStartBeforeCorrection <= _selEndToBeCorrectedText) ||
									(_selEndBeforeCorrection >= _selStartToBeCorrectedText && _selEndBeforeCorrection <= _selEndToBeCorrectedText);
			// For example, a prior caret at 12 with a target at 10..15 blocks the restore, because
			// the caret lay inside the replaced text.
			if (selectionWithinText)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// -1 is the value CanRestoreSelectionBeforeCorrection treats as nothing recorded.
		/// </summary>
		void ResetSelectionBeforeCorrection()
		{
			_selStartBeforeCorrection = -1;
			_selEndBeforeCorrection = -1;
			_selStartToBeCorrectedText = -1;
			_selEndToBeCorrectedText = -1;
			_toBeCorrectedText = string.Empty;
		}

		void TryKillSelectionBug()
		{
			KillSelectionBug(true);
		}

		void KillSelectionBug()
		{
			KillSelectionBug(false);
		}

		/// <summary>
		/// Posts a repaginate command and waits whenever the vertical scroll position has changed
		/// since the last check. With killOnlyWhenCaretVisible set and the caret hidden, it skips
		/// the repaginate and keeps the old baseline.
		/// </summary>
		void KillSelectionBug(bool killOnlyWhenCaretVisible)
		{
			int previousScrollPos = _lastScrollPos;
			if (HasScrollPosChanged())
			{
				bool isCaretVisible = ApplicationBase.IsCaretVisible();
				if (isCaretVisible || !killOnlyWhenCaretVisible)
				{
					Logging.writeLine("ApplicationTeEdit::KillSelectionBug - Killing selection bug");
					PostCommand(ID_REPAGINATE);
					// The command was posted, so this pause gives the control time to handle it
					// before the caller sends more messages.
					Thread.Sleep(500);
				}
				else
				{
					// Putting back the previous reading undoes the update HasScrollPosChanged just
					// made, so the same scroll change is detected again on the next call.
					_lastScrollPos = previousScrollPos;
				}
			}
		}

		/// <summary>
		/// Returns Int32.MinValue when GetScrollInfo fails.
		/// </summary>
		int GetScrollPos()
		{
			int scrollPos = Int32.MinValue;

			User32.SCROLLINFO si = new User32.SCROLLINFO();
			si.cbSize = (uint)Marshal.SizeOf(si);
			si.fMask = User32.SIF_POS;

			bool success = User32.GetScrollInfo(_dictationWindow, User32.SB_VERT, ref si);
			if (success)
			{
				scrollPos = si.nPos;
			}

			return scrollPos;
		}

		/// <summary>
		/// Reports a change only when both the new and the stored reading are valid. It always
		/// stores the new reading, even a failed one, which makes the next comparison report no
		/// change.
		/// </summary>
		bool HasScrollPosChanged()
		{
			bool hasPosChanged = false;

			int scrollPos = GetScrollPos();
			hasPosChanged = scrollPos != Int32.MinValue &&
							_lastScrollPos != Int32.MinValue &&
							scrollPos != _lastScrollPos;
			_lastScrollPos = scrollPos;

			return hasPosChanged;
		}
		#endregion
	}
}
