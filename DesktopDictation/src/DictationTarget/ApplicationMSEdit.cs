/*
 * Drives a standard Win32 edit or rich edit control as a dictation target by sending window
 * messages straight to its handle: WM_GETTEXT and WM_GETTEXTLENGTH to read text, EM_SETSEL to move
 * the selection and EM_REPLACESEL to insert. GetInstance picks the control by its window class
 * name and records whether it is a rich edit and whether it is a Delphi one. Those flags decide
 * line-break normalization and whether formatting commands are allowed. Most Do* operations read
 * the selection, read and normalize the full text, ask DictationTextProcessing for a target range,
 * then select, insert or clear that range. Correction is a two-step protocol: DoSelectText stores
 * the prior selection and the found range in fields, and DoInsertCorrection or DoCancelCorrection
 * later consumes them and resets them to -1.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;

namespace DesktopDictation.DictationTarget
{
	/// <summary>
	/// Edit-control dictation target. Outside code obtains instances through GetInstance, because
	/// the constructor is protected.
	/// </summary>
	public class ApplicationMSEdit : ApplicationBase
	{
		#region Private properties

		private const int IDM_BOLD = 32799;
		private const int IDM_ITALIC = 32800;
		private const int IDM_UNDERLINE = 32802;

		/// <summary>
		/// Set when the class name is one of the rich edit names. It enables the bold, italic and
		/// underline commands and the CR-LF normalization.
		/// </summary>
		private bool _isRichEdit = false;
		/// <summary>
		/// True for the TEdit and TRichEdit class names. It only changes behavior together with
		/// _isRichEdit, where it switches the line-break normalization off.
		/// </summary>
		private bool _isDelphi = false;
		/// <summary>
		/// True when the process name contains "iexplore". In that case every formatting toggle
		/// throws NotSupportedException.
		/// </summary>
		private bool _isIE = false;

		// For restoring selection before correction if possible
		private int _selStartBeforeCorrection;
		private int _selEndBeforeCorrection;
		/// <summary>
		/// Start and end of the text found by DoSelectText, as offsets into normalized text.
		/// CanRestoreSelectionBeforeCorrection compares the saved selection against this range. The
		/// value -1 means nothing is stored.
		/// </summary>
		private int _selStartToBeCorrectedText;
		private int _selEndToBeCorrectedText;
		/// <summary>
		/// Normalized copy of the text passed to DoSelectText. DoInsertCorrection passes it as the
		/// original text, so its length difference to the corrected text can shift later selection
		/// points.
		/// </summary>
		private string _toBeCorrectedText;

		/// <summary>
		/// Per-class log4net logger, keyed on the declaring type found through reflection.
		/// </summary>
		private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(
			System.Reflection.MethodBase.GetCurrentMethod().DeclaringType
		);

		#endregion

		#region Constructor

		/// <summary>
		/// Returns null for an invalid window, an unsupported class name or any exception, which is
		/// logged. The caller therefore only ever sees a usable instance or null.
		/// </summary>
		public static IApplicationTextField GetInstance(AppWindow dictationAppWin)
		{
			try
			{
				if ( !ApplicationBase.IsValidAppWin(dictationAppWin) )
					return null;

				string realClassName = dictationAppWin.GetRealClassName();

				// The "WindowsForms10." prefix is 15 characters long. The class name part runs
				// from there up to the next dot, so "WindowsForms10.EDIT.app.0.x" becomes
				// "EDIT.app.0.x" and then "EDIT". A name with no further dot makes Substring
				// throw, and the catch below turns that into null.
				if ( realClassName.StartsWith("WindowsForms10.") )
				{
					realClassName = realClassName.Substring(15);
					realClassName = realClassName.Substring(0, realClassName.IndexOf('.'));
				}

				// Every comparison passes true for ignoreCase, so "EDIT" from a WinForms name
				// matches "Edit".
				bool isEdit = (string.Compare(realClassName, "Edit", true) == 0 || string.Compare(realClassName, "TEdit", true) == 0);
				bool isRichEdit = (
					string.Compare(realClassName, "RichEdit", true) == 0 ||
					string.Compare(realClassName, "RichEdit20A", true) == 0 ||
					string.Compare(realClassName, "RichEdit20W", true) == 0 ||
					string.Compare(realClassName, "RichEdit20WPT", true) == 0 ||
					string.Compare(realClassName, "RichEdit30A", true) == 0 ||
					string.Compare(realClassName, "RichEdit30W", true) == 0 ||
					string.Compare(realClassName, "RichEdit41A", true) == 0 ||
					string.Compare(realClassName, "RichEdit41W", true) == 0 ||
					string.Compare(realClassName, "RichEdit50A", true) == 0 ||
					string.Compare(realClassName, "RichEdit50W", true) == 0 ||
					string.Compare(realClassName, "RichTextWndClass", true) == 0 ||
					string.Compare(realClassName, "TRichEdit", true) == 0
				);
				// TEdit counts as a plain edit and TRichEdit as a rich edit. The Delphi flag only
				// takes effect in the normalizers, and only for TRichEdit.
				bool isDelphi = ( string.Compare(realClassName, "TEdit", true) == 0 || string.Compare(realClassName, "TRichEdit", true) == 0 );

				if ( !isEdit && !isRichEdit )
					return null;

				var inst = new ApplicationMSEdit(dictationAppWin, isRichEdit, isDelphi);
				return inst;
			}
			catch (Exception ex)
			{
				Logging.writeLine("ApplicationMSEdit::GetInstance exception", ex);
				return null;
			}
		}

		protected ApplicationMSEdit(AppWindow dictationAppWin, bool isRichEdit, bool isDelphi)
			: base(dictationAppWin)
		{
			this._isRichEdit = isRichEdit;
			this._isDelphi = isDelphi;
			// _processName comes from the base constructor, which has already run at this point.
			this._isIE = ( this._processName != null && this._processName.IndexOf("iexplore", 0, StringComparison.OrdinalIgnoreCase) >= 0 );

			this.IsTargetWindowSupported = true;
			// Marks every correction field as -1, so no selection restore happens until
			// DoSelectText has stored one.
			this.ResetSelectionBeforeCorrection();
		}

		#endregion

		#region DoMethods

		/// <summary>
		/// Replaces the current selection with the adjusted text through EM_REPLACESEL, then
		/// returns the inserted text with fresh context around the new caret.
		/// </summary>
		protected override InsertTextResult DoInsertText2(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext, int leftWordCount, int rightWordCount)
		{
			this.InsertText(adjustedText);

			//Naturally selecting after inserting replaces the selection,
			//and will not overwrite any trailing spaces or bail out if this happens

			int numSpacesAfter = DictationTextProcessing.GetNumTrailingSpaces(adjustedText);
			if ( numSpacesAfter > 0 )
			{
				int selStart, selEnd;
				this.GetSelection(out selStart, out selEnd);

				// After EM_REPLACESEL the caret sits after the inserted text. For an inserted
				// "hello  " ending at offset 20, two trailing spaces move the caret to 18, so the
				// spaces stay to the right of it and the next insertion lands before them.
				int z = selStart - numSpacesAfter;
				this.SetSelection(z, z);
			}

			// Left context must reach back past every inserted word plus one more. Inserting "the
			// quick fox" (3 words) with leftWordCount 2 asks for 4 words.
			leftWordCount = Math.Max(DictationTextProcessing.GetWords(adjustedText).Length + 1, leftWordCount);
			return new InsertTextResult { InsertedText = adjustedText, Context = this.GetContext(leftWordCount, rightWordCount) };
		}

		/// <summary>
		/// Cut, copy, paste and undo are sent synchronously with SendMessage, so the control has
		/// finished acting when each call returns.
		/// </summary>
		protected override void DoCutSelection()
		{
			_log.DebugFormat("DoCutSelection - sending WM_CUT to {0}", _dictationWindow);

			User32.SendMessage(_dictationWindow, WindowsMessageConstants.WM_CUT, 0, 0);
		}

		protected override void DoCopySelection()
		{
			_log.DebugFormat("DoCopySelection - sending WM_COPY to {0}", _dictationWindow);

			User32.SendMessage(_dictationWindow, WindowsMessageConstants.WM_COPY, 0, 0);
		}

		protected override void DoPasteSelection()
		{
			_log.DebugFormat("DoPasteSelection - sending WM_PASTE to {0}", _dictationWindow);

			User32.SendMessage(_dictationWindow, WindowsMessageConstants.WM_PASTE, 0, 0);
		}

		/// <summary>
		/// Deletes through WM_CLEAR, which also scrolls the caret into view.
		/// </summary>
		protected override void DoDeleteSelection()
		{
			this.ClearSelection();
		}

		protected override void DoUndo()
		{
			_log.DebugFormat("DoUndo - sending WM_UNDO to {0}", _dictationWindow);

			User32.SendMessage(_dictationWindow, WindowsMessageConstants.WM_UNDO, 0, 0);
		}

		/// <summary>
		/// Replaces the selection with its uppercase form through EM_REPLACESEL. A null or empty
		/// selected text makes this a no-op.
		/// </summary>
		protected override void DoUppercaseSelection()
		{
			string selText = this.GetSelectedText();
			if ( string.IsNullOrEmpty(selText) )
				return;
			string newText = selText.ToUpper();
			this.InsertText(newText);
		}

		protected override void DoLowercaseSelection()
		{
			string selText = this.GetSelectedText();
			if ( string.IsNullOrEmpty(selText) )
				return;
			string newText = selText.ToLower();
			this.InsertText(newText);
		}

		protected override void DoPropercaseSelection()
		{
			string selText = this.GetSelectedText();
			if ( string.IsNullOrEmpty(selText) )
				return;
			// The text is lowercased first because TextInfo.ToTitleCase leaves all-uppercase words
			// unchanged. "HELLO world" becomes "hello world" and then "Hello World", using the
			// current thread's culture.
			string newText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(selText.ToLower());
			this.InsertText(newText);
		}

		/// <summary>
		/// Formatting works only on a rich edit outside Internet Explorer. The shortcut goes out as
		/// keystrokes through AutoItHelper, so it is sent only when the control has focus and the
		/// selection is not empty.
		/// </summary>
		protected override void DoToggleBoldOnSelection()
		{
			if ( !this._isRichEdit || this._isIE )
				throw new NotSupportedException();

			bool dictationWindowHasFocus = DoesWindowHaveFocus(this._dictationWindow);

			if ( dictationWindowHasFocus )
			{
				int start = 0, end = 0;
				int size = this.GetSelection(out start, out end);

				if ( size > 0 )
				{
					_log.DebugFormat("DoToggleBoldOnSelection - SendBoldKeys to {0}", _dictationWindow);

					AutoItHelper.SendBoldKeys(_dictationWindow);
				}
			}
		}

		/// <summary>
		/// Finds the occurrence of text nearest the selection, searching both directions, and
		/// selects it. It then sends the bold keys and puts back the earlier selection offsets.
		/// Nothing happens when the control lacks focus or the text is not found.
		/// </summary>
		protected override void DoToggleBold(string text)
		{
			if ( !this._isRichEdit || this._isIE )
				throw new NotSupportedException();

			bool dictationWindowHasFocus = DoesWindowHaveFocus(this._dictationWindow);

			if ( dictationWindowHasFocus )
			{
				int start, end;

				bool found = this.FindText(text, out start, out end);
				if ( found )
				{
					//Remember current selection
					int sel = 0, selEnd = 0;
					this.GetSelection(out sel, out selEnd);

					this.SetSelection(start, end);

					_log.DebugFormat("DoToggleBold - SendBoldKeys to {0}", _dictationWindow);

					AutoItHelper.SendBoldKeys(_dictationWindow);

					//Restore current selection
					this.SetSelection(sel, selEnd);
				}
			}
		}

		/// <summary>
		/// Same rules as the bold variant: rich edit only, not in IE, focus required and a
		/// non-empty selection.
		/// </summary>
		protected override void DoToggleItalicOnSelection()
		{
			if ( !this._isRichEdit || this._isIE )
				throw new NotSupportedException();

			bool dictationWindowHasFocus = DoesWindowHaveFocus(this._dictationWindow);

			if ( dictationWindowHasFocus )
			{
				int start = 0, end = 0;
				int size = this.GetSelection(out start, out end);

				if ( size > 0 )
				{
					_log.DebugFormat("DoToggleItalicOnSelection - SendItalicKeys to {0}", _dictationWindow);

					AutoItHelper.SendItalicKeys(_dictationWindow);
				}
			}
		}

		/// <summary>
		/// Same find, select, send keys and restore sequence as DoToggleBold, using the italic
		/// keys.
		/// </summary>
		protected override void DoToggleItalic(string text)
		{
			if ( !this._isRichEdit || this._isIE )
				throw new NotSupportedException();

			bool dictationWindowHasFocus = DoesWindowHaveFocus(this._dictationWindow);

			if ( dictationWindowHasFocus )
			{
				int start, end;

				bool found = this.FindText(text, out start, out end);
				if ( found )
				{
					//Remember current selection
					int sel = 0, selEnd = 0;
					this.GetSelection(out sel, out selEnd);

					this.SetSelection(start, end);

					_log.DebugFormat("DoToggleItalic - SendItalicKeys to {0}", _dictationWindow);

					AutoItHelper.SendItalicKeys(_dictationWindow);

					//Restore current selection
					this.SetSelection(sel, selEnd);
				}
			}
		}

		/// <summary>
		/// Same rules as the bold variant: rich edit only, not in IE, focus required and a
		/// non-empty selection.
		/// </summary>
		protected override void DoToggleUnderlineOnSelection()
		{
			if ( !this._isRichEdit || this._isIE )
				throw new NotSupportedException();

			bool dictationWindowHasFocus = DoesWindowHaveFocus(this._dictationWindow);

			if ( dictationWindowHasFocus )
			{
				int start = 0, end = 0;
				int size = this.GetSelection(out start, out end);

				if ( size > 0 )
				{
					_log.DebugFormat("DoToggleUnderlineOnSelection - SendUnderlineKeys to {0}", _dictationWindow);

					AutoItHelper.SendUnderlineKeys(_dictationWindow);
				}
			}
		}

		/// <summary>
		/// Same find, select, send keys and restore sequence as DoToggleBold, using the underline
		/// keys.
		/// </summary>
		protected override void DoToggleUnderline(string text)
		{
			if ( !this._isRichEdit || this._isIE )
				throw new NotSupportedException();

			bool dictationWindowHasFocus = DoesWindowHaveFocus(this._dictationWindow);

			if ( dictationWindowHasFocus )
			{
				int start, end;

				bool found = this.FindText(text, out start, out end);
				if ( found )
				{
					//Remember current selection
					int sel = 0, selEnd = 0;
					this.GetSelection(out sel, out selEnd);

					this.SetSelection(start, end);

					_log.DebugFormat("DoToggleUnderline - SendUnderlineKeys to {0}", _dictationWindow);

					AutoItHelper.SendUnderlineKeys(_dictationWindow);

					//Restore current selection
					this.SetSelection(sel, selEnd);
				}
			}
		}

		/// <summary>
		/// Returns the raw control text. Unlike most reads here, it is not normalized.
		/// </summary>
		protected override string DoGetAllText()
		{
			string text = this.GetText();
			return text;
		}

		/// <summary>
		/// Selectable text is a window around the selection limited to MAX_SELECTABLE_TEXT_LENGTH.
		/// It is computed on normalized text and returned denormalized.
		/// </summary>
		protected override string DoGetSelectableText()
		{
			string text = this.GetText();

			int selStart = 0, selEnd = 0;
			this.GetSelection(out selStart, out selEnd);

			string selectableText = this.GetSelectableText(text, false, selStart, selEnd);
			return selectableText;
		}

		/// <summary>
		/// Context is cut from the normalized text before the selection start and emptied if it
		/// ends in protected text.
		/// </summary>
		protected override string DoGetLeftContext(int wordCt)
		{
			string text = this.GetText();

			int selStart = 0, selEnd = 0;
			this.GetSelection(out selStart, out selEnd);

			string leftContext = this.GetLeftContext(wordCt, text, false, selStart, selEnd);
			return leftContext;
		}

		/// <summary>
		/// Right context starts at the selection end and is emptied if it begins with protected
		/// text.
		/// </summary>
		protected override string DoGetRightContext(int wordCt)
		{
			string text = this.GetText();

			int selStart = 0, selEnd = 0;
			this.GetSelection(out selStart, out selEnd);

			string rightContext = this.GetRightContext(wordCt, text, false, selStart, selEnd);
			return rightContext;
		}

		/// <summary>
		/// Starts by discarding any earlier correction state, then saves the current selection and
		/// searches both ways from it. On success it records the found range and the normalized
		/// text, selects the range and returns the text argument. On a miss or an exception the
		/// state is reset, so a later correction restores nothing.
		/// </summary>
		protected override string DoSelectText(string text)
		{
			try
			{
				this.ResetSelectionBeforeCorrection();
				if ( string.IsNullOrEmpty(text) )
					return null;

				int sel = 0, selEnd = 0;
				this.GetSelection(out sel, out selEnd);

				this._selStartBeforeCorrection = sel;
				this._selEndBeforeCorrection = selEnd;

				int textStart, textEnd;

				bool found = this.FindText(text, out textStart, out textEnd);
				if ( found )
				{
					this._selStartToBeCorrectedText = textStart;
					this._selEndToBeCorrectedText = textEnd;

					this._toBeCorrectedText = this.NormalizeCarriageReturnNewLines(text);

					this.SetSelection(textStart, textEnd);
					return text;
				}

				this.ResetSelectionBeforeCorrection();
				return null;
			}
			catch
			{
				this.ResetSelectionBeforeCorrection();
				throw;
			}
		}

		/// <summary>
		/// Collapsing the selection to its end first matters because FindText searches from the
		/// selection start. Searching right only then skips the current match. If nothing is found,
		/// the selection stays collapsed at its old end.
		/// </summary>
		protected override string DoSelectNext()
		{
			string selText = this.GetSelectedText();
			if ( !string.IsNullOrEmpty(selText) )
			{
				int sel, selEnd;
				this.GetSelection(out sel, out selEnd);

				//Start searching to the right of the current selection - which is the end of the selection
				this.SetSelection(selEnd, selEnd);

				int textStart, textEnd;

				bool found = this.FindText(selText, false, true, out textStart, out textEnd);
				if ( found )
				{
					this.SetSelection(textStart, textEnd);
					return selText;
				}
			}

			return null;
		}

		/// <summary>
		/// Collapses to the selection start and searches left only, so the current match is not
		/// found again. A miss leaves the caret at the old start.
		/// </summary>
		protected override string DoSelectPrevious()
		{
			string selText = this.GetSelectedText();
			if ( !string.IsNullOrEmpty(selText) )
			{
				int sel, selEnd;
				this.GetSelection(out sel, out selEnd);

				//Start searching to the left of the current selection - which is the beginning of the selection
				this.SetSelection(sel, sel);

				int textStart, textEnd;

				bool found = this.FindText(selText, true, false, out textStart, out textEnd);
				if ( found )
				{
					this.SetSelection(textStart, textEnd);
					return selText;
				}
			}

			return null;
		}

		/// <summary>
		/// Word offsets come from the normalized text and go straight to EM_SETSEL, which relies on
		/// normalized offsets matching the control's selection positions. If no word is found, the
		/// caret stays collapsed at the old selection end.
		/// </summary>
		protected override string DoSelectNextWord(int wordCount)
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(selEnd, selEnd);

			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int start, end;
			string selectedText = DictationTextProcessing.GetNextWords(text, selEnd, wordCount, true, out start, out end);
			if ( !string.IsNullOrEmpty(selectedText) )
			{
				this.SetSelection(start, end);
			}

			return selectedText;
		}

		/// <summary>
		/// Mirror of DoSelectNextWord, counting back from the selection start instead of its end.
		/// </summary>
		protected override string DoSelectPreviousWord(int wordCount)
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(sel, sel);

			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int start, end;
			string selectedText = DictationTextProcessing.GetPreviousWords(text, sel, wordCount, true, out start, out end);
			if ( !string.IsNullOrEmpty(selectedText) )
			{
				this.SetSelection(start, end);
			}

			return selectedText;
		}

		/// <summary>
		/// Looks up the sentence at the selection end. When none is found, the caret collapses to
		/// that end and null is returned.
		/// </summary>
		protected override string DoSelectCurrentSentence()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int start, end;
			string selectedText = DictationTextProcessing.GetCurrentSentence(text, selEnd, true, out start, out end);
			if ( !string.IsNullOrEmpty(selectedText) )
			{
				this.SetSelection(start, end);
				return selectedText;
			}
			else
			{
				this.SetSelection(selEnd, selEnd);
				return null;
			}
		}

		/// <summary>
		/// Next sentence after the selection end. A miss collapses the caret to that end and
		/// returns null.
		/// </summary>
		protected override string DoSelectNextSentence()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int start, end;
			string selectedText = DictationTextProcessing.GetNextSentence(text, selEnd, true, out start, out end);
			if ( !string.IsNullOrEmpty(selectedText) )
			{
				this.SetSelection(start, end);
				return selectedText;
			}
			else
			{
				this.SetSelection(selEnd, selEnd);
				return null;
			}
		}

		/// <summary>
		/// Previous sentence before the selection start. A miss collapses the caret to that start
		/// and returns null.
		/// </summary>
		protected override string DoSelectPreviousSentence()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int start, end;
			string selectedText = DictationTextProcessing.GetPreviousSentence(text, sel, true, out start, out end);
			if ( !string.IsNullOrEmpty(selectedText) )
			{
				this.SetSelection(start, end);
				return selectedText;
			}
			else
			{
				this.SetSelection(sel, sel);
				return null;
			}
		}

		/// <summary>
		/// Paragraph variants test for string.Empty rather than IsNullOrEmpty. An empty result
		/// collapses the caret and returns null.
		/// </summary>
		protected override string DoSelectCurrentParagraph()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int start, end;
			string selectedText = DictationTextProcessing.GetCurrentParagraph(text, selEnd, true, out start, out end);
			if ( selectedText != string.Empty )
			{
				this.SetSelection(start, end);
				return selectedText;
			}
			else
			{
				this.SetSelection(selEnd, selEnd);
				return null;
			}
		}

		protected override string DoSelectNextParagraph()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int start, end;
			string selectedText = DictationTextProcessing.GetNextParagraph(text, selEnd, true, out start, out end);
			if ( selectedText != string.Empty )
			{
				this.SetSelection(start, end);
				return selectedText;
			}
			else
			{
				this.SetSelection(selEnd, selEnd);
				return null;
			}
		}

		protected override string DoSelectPreviousParagraph()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int start, end;
			string selectedText = DictationTextProcessing.GetPreviousParagraph(text, sel, true, out start, out end);
			if ( selectedText != string.Empty )
			{
				this.SetSelection(start, end);
				return selectedText;
			}
			else
			{
				this.SetSelection(sel, sel);
				return null;
			}
		}

		/// <summary>
		/// In Win32, EM_SETSEL with start 0 and end -1 selects all text. Any stored correction
		/// state is dropped first.
		/// </summary>
		protected override void DoSelectAll()
		{
			this.ResetSelectionBeforeCorrection();
			this.SetSelection(0, -1);
		}

		/// <summary>
		/// Collapses the selection to its end, leaving the caret after the former selection.
		/// </summary>
		protected override void DoUnselectText()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(selEnd, selEnd);
		}

		/// <summary>
		/// Reads the full text and slices out the selection, so protected text inside it yields an
		/// empty result.
		/// </summary>
		protected override string DoGetSelectedText()
		{
			string text = this.GetText();
			string selText = this.GetSelectedText(text, false);
			return selText;
		}

		/// <summary>
		/// Inserts through the six-argument InsertText, then restores the selection saved by
		/// DoSelectText. The stored _toBeCorrectedText serves as the original text when length
		/// changes are worked out.
		/// </summary>
		protected override void DoInsertCorrection(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
		{
			this.InsertText(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext);

			this.RestoreSelectionBeforeCorrection(leftContext, adjustedLeftContext, this._toBeCorrectedText, adjustedText, rightContext, adjustedRightContext);
		}

		/// <summary>
		/// Restores the saved selection with every length change at zero, then clears the
		/// correction state.
		/// </summary>
		protected override void DoCancelCorrection()
		{
			this.RestoreSelectionBeforeCorrection();
		}

		/// <summary>
		/// Returns Rectangle.Empty for remote apps and when the control lacks focus. With no
		/// selection, the current caret rectangle is used.
		/// </summary>
		protected override System.Drawing.Rectangle DoGetClientCaretRectangle()
		{
			if ( this.IsRemoteApp)
				return System.Drawing.Rectangle.Empty;

			Rectangle rect = Rectangle.Empty;

			bool dictationWindowHasFocus = DoesWindowHaveFocus(this._dictationWindow);

			if ( dictationWindowHasFocus )
			{
				int start, end;
				int size = this.GetSelection(out start, out end);

				//if no selection - then just get client caret
				if ( size == 0 )
				{
					ScreenLocation.GetClientCaretRectangle(out rect);
				}
				else
				{
					// TrimEnd strips every trailing whitespace character. For a selection 10..16
					// holding "hello ", the caret moves briefly to 15, the rectangle is read
					// there, and 10..16 is selected again. Each SetSelection also scrolls the
					// caret into view.
					int numTrailingSpaces = 0;
					string text = this.GetSelectedText();

					if ( !string.IsNullOrEmpty(text) )
						numTrailingSpaces = text.Length - text.TrimEnd().Length;

					//Move caret to right edge of selection - minus trailing spaces - but keep the selection intact
					this.SetSelection(end - numTrailingSpaces, end - numTrailingSpaces);
					ScreenLocation.GetClientCaretRectangle(out rect);
					this.SetSelection(start, end);
				}
			}

			return rect;
		}

		/// <summary>
		/// Only moves the caret to just before the nearest occurrence of text; no text is inserted
		/// here. Null or empty text and a miss leave the selection alone.
		/// </summary>
		protected override void DoInsertBefore(string text)
		{
			if ( string.IsNullOrEmpty(text) )
				return;

			int textStart, textEnd;

			bool found = this.FindText(text, out textStart, out textEnd);
			if ( found )
				this.SetSelection(textStart, textStart);
		}

		/// <summary>
		/// Moves the caret to just after the nearest occurrence of text, with the same no-op cases
		/// as DoInsertBefore.
		/// </summary>
		protected override void DoInsertAfter(string text)
		{
			if ( string.IsNullOrEmpty(text) )
				return;

			int textStart, textEnd;

			bool found = this.FindText(text, out textStart, out textEnd);
			if ( found )
				this.SetSelection(textEnd, textEnd);
		}

		/// <summary>
		/// Uses the sentence around the selection start and moves the caret to its start. When none
		/// is found, the caret collapses to the selection end.
		/// </summary>
		protected override void DoMoveToBeginningOfSentence()
		{
			int selStart, selEnd;
			this.GetSelection(out selStart, out selEnd);

			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int start, end;
			string currentSentence = DictationTextProcessing.GetCurrentSentence(text, selStart, true, out start, out end);
			if ( currentSentence != string.Empty )
			{
				this.SetSelection(start, start);
			}
			else
			{
				this.SetSelection(selEnd, selEnd);
			}
		}

		/// <summary>
		/// Uses the sentence around the selection end and moves the caret to its end; otherwise the
		/// caret collapses to the selection end.
		/// </summary>
		protected override void DoMoveToEndOfSentence()
		{
			int selStart, selEnd;
			this.GetSelection(out selStart, out selEnd);

			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int start, end;
			string currentSentence = DictationTextProcessing.GetCurrentSentence(text, selEnd, true, out start, out end);
			if ( currentSentence != string.Empty )
			{
				this.SetSelection(end, end);
			}
			else
			{
				this.SetSelection(selEnd, selEnd);
			}
		}

		/// <summary>
		/// FindText normalizes the search string too, so for a normalized rich edit this looks for
		/// "\r". The caret goes just after the nearest break to the left, or to 0 when there is
		/// none.
		/// </summary>
		protected override void DoMoveToBeginningOfParagraph()
		{
			int textStart, textEnd;
			bool found = this.FindText("\r\n", true, false, out textStart, out textEnd);

			int pos = found ? textEnd : 0;
			this.SetSelection(pos, pos);
		}

		/// <summary>
		/// The caret goes just before the nearest break to the right, or to the end of text,
		/// measured by WM_GETTEXTLENGTH.
		/// </summary>
		protected override void DoMoveToEndOfParagraph()
		{
			int textStart, textEnd;
			bool found = this.FindText("\r\n", false, true, out textStart, out textEnd);

			int pos = found ? textStart : this.GetTextLength();
			this.SetSelection(pos, pos);
		}

		protected override void DoMoveToBeginningOfDocument()
		{
			this.SetSelection(0, 0);
		}

		protected override void DoMoveToEndOfDocument()
		{
			int textLength = this.GetTextLength();
			this.SetSelection(textLength, textLength);
		}

		/// <summary>
		/// Replaces the nearest occurrence of text and restores the earlier selection offsets.
		/// ReplaceText returns false on a miss, and that result is ignored here.
		/// </summary>
		protected override void DoUppercase(string text)
		{
			string replaceText = text.ToUpper();
			this.ReplaceText(text, replaceText);
		}

		protected override void DoLowercase(string text)
		{
			string replaceText = text.ToLower();
			this.ReplaceText(text, replaceText);
		}

		/// <summary>
		/// Lowercases before ToTitleCase so all-uppercase words are also converted.
		/// </summary>
		protected override void DoPropercase(string text)
		{
			string replaceText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
			this.ReplaceText(text, replaceText);
		}

		/// <summary>
		/// DeleteNextWords returns the range to remove, a replacement string and a caret offset. If
		/// the range is empty or negative nothing happens. Otherwise the range is replaced, or
		/// cleared when the replacement is empty.
		/// </summary>
		protected override void DoDeleteNextWord(int wordCount)
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(selEnd, selEnd);
			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int textStart, textEnd;
			int caretOffset;
			string replaceText = DictationTextProcessing.DeleteNextWords(text, selEnd, wordCount, out textStart, out textEnd, out caretOffset, this.NumSpacesAfterSentence);
			if ( textStart >= 0 && textEnd > textStart )
			{
				this.SetSelection(textStart, textEnd);

				if (replaceText != string.Empty)
				{
					this.InsertText(replaceText);

					this.GetSelection(out sel, out selEnd);

					// EM_REPLACESEL leaves the caret after the inserted replacement. Replacing
					// 10..16 with ". " puts it at 12, and a caretOffset of 2 moves it back to 10.
					int pos = sel-caretOffset;

					//reposition caret to the left by this much, as if selection was removed and then we moved caret from beginning to the left
					this.SetSelection(pos, pos);
				}
				else
				{
					this.ClearSelection();
				}
			}
		}

		/// <summary>
		/// Same flow as DoDeleteNextWord, but counting back from the selection start.
		/// </summary>
		protected override void DoDeletePreviousWord(int wordCount)
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(sel, sel);
			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int textStart, textEnd;
			int caretOffset;
			string replaceText = DictationTextProcessing.DeletePreviousWords(text, sel, wordCount, out textStart, out textEnd, out caretOffset, this.NumSpacesAfterSentence);
			if ( textStart >= 0 && textEnd > textStart )
			{
				this.SetSelection(textStart, textEnd);

				if (replaceText != string.Empty)
				{
					this.InsertText(replaceText);

					this.GetSelection(out sel, out selEnd);

					int pos = sel-caretOffset;

					//reposition caret to the left by this much, as if selection was removed and then we moved caret from beginning to the left
					this.SetSelection(pos, pos);
				}
				else
				{
					this.ClearSelection();
				}
			}
		}

		/// <summary>
		/// Sentence and paragraph deletes collapse the caret, compute a range on normalized text,
		/// then select it and send WM_CLEAR. An empty or negative range leaves the text unchanged.
		/// </summary>
		protected override void DoDeleteCurrentSentence()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(selEnd, selEnd);
			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int textStart, textEnd;
			DictationTextProcessing.DeleteCurrentSentence(text, selEnd, out textStart, out textEnd);
			if ( textStart >= 0 && textEnd > textStart )
			{
				this.SetSelection(textStart, textEnd);
				this.ClearSelection();
			}
		}

		/// <summary>
		/// Deletes the sentence after the selection end, with the same range guard.
		/// </summary>
		protected override void DoDeleteNextSentence()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(selEnd, selEnd);
			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int textStart, textEnd;
			DictationTextProcessing.DeleteNextSentence(text, selEnd, out textStart, out textEnd);
			if ( textStart >= 0 && textEnd > textStart )
			{
				this.SetSelection(textStart, textEnd);
				this.ClearSelection();
			}
		}

		/// <summary>
		/// Deletes the sentence before the selection start, with the same range guard.
		/// </summary>
		protected override void DoDeletePreviousSentence()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(sel, sel);
			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int textStart, textEnd;
			DictationTextProcessing.DeletePreviousSentence(text, sel, out textStart, out textEnd);
			if ( textStart >= 0 && textEnd > textStart )
			{
				this.SetSelection(textStart, textEnd);
				this.ClearSelection();
			}
		}

		/// <summary>
		/// Deletes the paragraph around the selection end, with the same range guard.
		/// </summary>
		protected override void DoDeleteCurrentParagraph()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(selEnd, selEnd);
			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int textStart, textEnd;
			DictationTextProcessing.DeleteCurrentParagraph(text, selEnd, out textStart, out textEnd);
			if ( textStart >= 0 && textEnd > textStart )
			{
				this.SetSelection(textStart, textEnd);
				this.ClearSelection();
			}
		}

		/// <summary>
		/// Deletes the paragraph after the selection end, with the same range guard.
		/// </summary>
		protected override void DoDeleteNextParagraph()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(selEnd, selEnd);
			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int textStart, textEnd;
			DictationTextProcessing.DeleteNextParagraph(text, selEnd, out textStart, out textEnd);
			if ( textStart >= 0 && textEnd > textStart )
			{
				this.SetSelection(textStart, textEnd);
				this.ClearSelection();
			}
		}

		/// <summary>
		/// Deletes the paragraph before the selection start, with the same range guard.
		/// </summary>
		protected override void DoDeletePreviousParagraph()
		{
			int sel, selEnd;
			this.GetSelection(out sel, out selEnd);

			this.SetSelection(sel, sel);
			string text = this.NormalizeCarriageReturnNewLines(this.GetText());

			int textStart, textEnd;
			DictationTextProcessing.DeletePreviousParagraph(text, sel, out textStart, out textEnd);
			if ( textStart >= 0 && textEnd > textStart )
			{
				this.SetSelection(textStart, textEnd);
				this.ClearSelection();
			}
		}

		/// <summary>
		/// EM_SCROLL with SB_PAGEUP scrolls the view one page and leaves the caret where it is.
		/// </summary>
		protected override void DoScrollUp()
		{
			_log.DebugFormat("DoScrollUp - sending EM_SCROLL to {0}", _dictationWindow);

			User32.SendMessage(_dictationWindow, WindowsMessageConstants.EM_SCROLL, WindowsMessageConstants.SB_PAGEUP, 0);
		}

		/// <summary>
		/// EM_SCROLL with SB_PAGEDOWN scrolls the view one page and leaves the caret where it is.
		/// </summary>
		protected override void DoScrollDown()
		{
			_log.DebugFormat("DoScrollDown - sending EM_SCROLL to {0}", _dictationWindow);

			User32.SendMessage(_dictationWindow, WindowsMessageConstants.EM_SCROLL, WindowsMessageConstants.SB_PAGEDOWN, 0);
		}

		protected override void DoScrollCaret()
		{
			this.ScrollToCaret();
		}

		#endregion

		#region Private methods

		private string GetText(int length)
		{
			if (length <= 0)
				return string.Empty;

			// The buffer needs room for the terminating null character. For a 5-character text,
			// length becomes 6 and WM_GETTEXT returns 5.
			length += 1;	// SendMessage with WM_GETTEXT won't return more than length - 1 characters so need to increase length by 1

			if ( length > MAX_SELECTABLE_TEXT_LENGTH )
			{
				// Oversized reads are only logged; the full text is still fetched.
				WriteLineToLog("ApplicationMSEdit::GetText(" + length + ")");
			}

			StringBuilder buffer = new StringBuilder(length);
			_log.DebugFormat("GetText - sending WM_GETTEXT to {0}", _dictationWindow);

			var result = User32.SendMessage(_dictationWindow, WindowsMessageConstants.WM_GETTEXT, new IntPtr(length), buffer);

			// The SendMessage result is the number of characters copied. The slice takes the
			// smaller of length and that count, so text that shrank between the two messages is
			// not over-read.
			string text = buffer.ToString(0, (length <= result.ToInt32()) ? length : result.ToInt32());

			return text;
		}

		/// <summary>
		/// Two round trips: the length first, then the text. An empty control returns string.Empty
		/// without sending WM_GETTEXT.
		/// </summary>
		private string GetText()
		{
			int length = this.GetTextLength();
			if (length <= 0)
				return string.Empty;

			string text = this.GetText(length);
			return text;
		}

		private int GetTextLength()
		{
			_log.DebugFormat("GetTextLength - sending WM_GETTEXTLENGTH to {0}", _dictationWindow);

			int len = User32.SendMessage(_dictationWindow, WindowsMessageConstants.WM_GETTEXTLENGTH, IntPtr.Zero, IntPtr.Zero).ToInt32();
			return len;
		}

		/// <summary>
		/// Returns end minus start, so 0 means a plain caret. Both out values are reset to 0 before
		/// the call.
		/// </summary>
		private int GetSelection(out int start, out int end)
		{
			start = end = 0;
			IntPtr hwndStart = new IntPtr(0), hwndEnd = new IntPtr(0);
			_log.DebugFormat("GetSelection - SendMessageGetSel to {0}", _dictationWindow);
			User32.SendMessageGetSel(_dictationWindow, ref hwndStart, ref hwndEnd);

			start = hwndStart.ToInt32();
			end = hwndEnd.ToInt32();

			int size = end-start;

			return size;
		}

		private int GetSelectionLength()
		{
			int start, end;
			int size = this.GetSelection(out start, out end);
			return size;
		}

		private string GetSelectedText(string text, bool normalized)
		{
			int selStart = 0; int selEnd = 0;
			this.GetSelection(out selStart, out selEnd);

			string selectedText = GetSelectedText(text, normalized, selStart, selEnd);
			return selectedText;
		}

		/// <summary>
		/// The normalized flag tells whether text is already normalized. If not, text is
		/// normalized, sliced and denormalized again. For a rich edit, "a\r\nb" becomes "a\rb",
		/// selection 0..3 gives "a\rb", and the result is "a\r\nb". Any protected text inside the
		/// selection empties the whole result.
		/// </summary>
		private string GetSelectedText(string text, bool normalized, int selStart, int selEnd)
		{
			int selSize = selEnd-selStart;
			if ( selSize <= 0 )
				return string.Empty;

			if ( !normalized )
				text = this.NormalizeCarriageReturnNewLines(text);

			string selectedText = text.Substring(selStart, selEnd-selStart);

			bool containsProtectedText = DictationTextProcessing.ContainsProtectedText(selectedText);
			if ( containsProtectedText )
				selectedText = string.Empty;

			if ( !normalized )
				selectedText = this.DenormalizeCarriageReturnNewLines(selectedText);

			return selectedText;
		}

		/// <summary>
		/// Normalizes the text, lets DictationTextProcessing cut the window around the selection,
		/// then denormalizes the result if it normalized the input.
		/// </summary>
		private string GetSelectableText(string text, bool normalized, int selStart, int selEnd)
		{
			if ( !normalized )
				text = this.NormalizeCarriageReturnNewLines(text);

			text = DictationTextProcessing.GetSelectableText(text, selStart, selEnd, MAX_SELECTABLE_TEXT_LENGTH);

			if ( !normalized )
				text = this.DenormalizeCarriageReturnNewLines(text);

			return text;
		}

		private string GetLeftContext(int wordCt, string text, bool normalized, int selStart, int selEnd)
		{
			// Returns empty at the very start of text, and when selStart lies beyond the length of
			// the text passed in.
			if ( selStart == 0 )
				return string.Empty;

			if ( selStart > text.Length )
				return string.Empty;

			if ( !normalized )
				text = this.NormalizeCarriageReturnNewLines(text);

			string left = text.Substring(0, selStart);
			string leftContext = DictationTextProcessing.GetLeftContext(left, wordCt);

			bool endsWithProtectedText = DictationTextProcessing.DoesEndWithProtectedText(leftContext);
			if ( endsWithProtectedText )
				leftContext = string.Empty;

			if ( !normalized )
				leftContext = this.NormalizeCarriageReturnNewLines(leftContext);

			return leftContext;
		}

		private string GetRightContext(int wordCt, string text, bool normalized, int selStart, int selEnd)
		{
			// Returns empty when the selection ends at or past the end of the text passed in.
			if ( selEnd >= text.Length )
				return string.Empty;

			if ( !normalized )
				text = this.NormalizeCarriageReturnNewLines(text);

			string right = text.Substring(selEnd);
			string rightContext = DictationTextProcessing.GetRightContext(right, wordCt);

			bool startsWithProtectedText = DictationTextProcessing.DoesStartWithProtectedText(rightContext);
			if ( startsWithProtectedText )
				rightContext = string.Empty;

			if ( !normalized )
				rightContext = this.NormalizeCarriageReturnNewLines(rightContext);

			return rightContext;
		}

		private Context GetContext(int leftWordCt, int rightWordCt, int selStart, int selEnd)
		{
			string text = this.GetText();
			Context context = this.GetContext(leftWordCt, rightWordCt, text, false, selStart, selEnd);
			return context;
		}

		/// <summary>
		/// Normalizes once and calls each helper with normalized set to true, so no text is
		/// normalized twice. All four parts are denormalized together at the end.
		/// </summary>
		private Context GetContext(int leftWordCt, int rightWordCt, string text, bool normalized, int selStart, int selEnd)
		{
			if ( !normalized )
				text = this.NormalizeCarriageReturnNewLines(text);

			Context context = new Context();
			context.Left = this.GetLeftContext(leftWordCt, text, true, selStart, selEnd);
			context.Right = this.GetRightContext(rightWordCt, text, true, selStart, selEnd);
			context.Selected = this.GetSelectedText(text, true, selStart, selEnd);
			context.Selectable = this.GetSelectableText(text, true, selStart, selEnd);

			if ( !normalized )
			{
				context.Left = this.DenormalizeCarriageReturnNewLines(context.Left);
				context.Right = this.DenormalizeCarriageReturnNewLines(context.Right);
				context.Selected = this.DenormalizeCarriageReturnNewLines(context.Selected);
				context.Selectable = this.DenormalizeCarriageReturnNewLines(context.Selectable);
			}

			return context;
		}

		private void SetSelection(int start, int end)
		{
			_log.DebugFormat("SetSelection - sending EM_SETSEL to {0}", _dictationWindow);

			// EM_SETSEL takes offsets in the control's own units.
			User32.SendMessage(_dictationWindow, WindowsMessageConstants.EM_SETSEL, start, end);

			// Every selection change scrolls the caret into view, including the temporary ones in
			// the caret rectangle and formatting code.
			this.ScrollToCaret();
		}

		private void ClearSelection()
		{
			_log.DebugFormat("ClearSelection - sending WM_CLEAR to {0}", _dictationWindow);

			// WM_CLEAR deletes the selection without touching the clipboard.
			User32.SendMessage(_dictationWindow, WindowsMessageConstants.WM_CLEAR, 0, 0);

			this.ScrollToCaret();
		}

		private void InsertText(string text)
		{
			_log.DebugFormat("InsertText - sending EM_REPLACESEL to {0}", _dictationWindow);

			StringBuilder sb = new StringBuilder(text);
			// In Win32, a wParam of 1 on EM_REPLACESEL makes the replacement undoable.
			User32.SendMessage(_dictationWindow, WindowsMessageConstants.EM_REPLACESEL, new IntPtr(1), sb);
		}

		private bool FindText(string text, out int textStart, out int textEnd)
		{
			// Searches both left and right of the selection start.
			return this.FindText(text, true, true, out textStart, out textEnd);
		}

		private bool FindText(string text, bool searchLeft, bool searchRight, out int textStart, out int textEnd)
		{
			textStart = textEnd = 0;
			// Both strings are normalized, so the returned offsets are in normalized units. The
			// search origin is the selection start, which is why callers collapse the selection
			// before a one-way search.
			string searchText = this.NormalizeCarriageReturnNewLines(text);

			string windowText = this.NormalizeCarriageReturnNewLines(this.GetText());

			int selStart = 0; int selEnd = 0;
			this.GetSelection(out selStart, out selEnd);

			// FindText will return false if the string to search for is not found		
			bool found = DictationTextProcessing.FindText(searchText, windowText, searchLeft, searchRight, selStart, out textStart, out textEnd);
			return found;
		}

		/// <summary>
		/// Saves the selection, replaces the found range through an undoable EM_REPLACESEL, then
		/// restores the saved offsets unchanged. It returns false without touching the control on a
		/// miss.
		/// </summary>
		private bool ReplaceText(string findText, string replaceWithText)
		{
			int textStart, textEnd;
			bool foundFindText = this.FindText(findText, out textStart, out textEnd);
			if ( !foundFindText )
				return false;

			int selStart, selEnd;
			this.GetSelection(out selStart, out selEnd);

			this.SetSelection(textStart, textEnd);

			_log.DebugFormat("ReplaceText - sending EM_REPLACESEL to {0}", _dictationWindow);

			StringBuilder sb = new StringBuilder(replaceWithText);
			User32.SendMessage(_dictationWindow, WindowsMessageConstants.EM_REPLACESEL, new IntPtr(1), sb);

			this.SetSelection(selStart, selEnd);

			return true;
		}

		private void ScrollToCaret()
		{
			_log.DebugFormat("ScrollToCaret - sending EM_SCROLLCARET to {0}", _dictationWindow);

			User32.SendMessage(_dictationWindow, WindowsMessageConstants.EM_SCROLLCARET, IntPtr.Zero, IntPtr.Zero);
		}

		/// <summary>
		/// Sends WM_COMMAND with the given id as wParam and 0 as lParam.
		/// </summary>
		private void SendCommand(int commandId)
		{
			_log.DebugFormat("SendCommand - sending WM_COMMAND to {0}, id={1}", _dictationWindow, commandId);

			User32.SendMessage(_dictationWindow, WindowsMessageConstants.WM_COMMAND, commandId, 0);
		}

		/// <summary>
		/// Applies the saved selection only if CanRestoreSelectionBeforeCorrection agrees. Saved
		/// points past the end of the corrected range shift by the total length change. For
		/// "colour" corrected to "color" with unchanged contexts, a saved caret at 50 beyond range
		/// end 15 moves to 49. The state is always reset afterwards, so a second call does nothing.
		/// </summary>
		private void RestoreSelectionBeforeCorrection(string leftContext, string adjustedLeftContext, string originalText, string correctedText, string rightContext, string adjustedRightContext)
		{
			var canRestore = this.CanRestoreSelectionBeforeCorrection(leftContext, adjustedLeftContext, rightContext, adjustedRightContext);
			if ( canRestore )
			{
				int selStart = this._selStartBeforeCorrection;
				int selEnd = this._selEndBeforeCorrection;

				//Only update selection points the text inserted between the end of the selected text and the selection
				if ( this._selStartBeforeCorrection > this._selEndToBeCorrectedText || this._selEndBeforeCorrection > this._selEndToBeCorrectedText )
				{
					//Calculate the change in length of each section

					int leftContextChange = ( !string.IsNullOrEmpty(leftContext) && !string.IsNullOrEmpty(adjustedLeftContext) ) ? adjustedLeftContext.Length - leftContext.Length : 0;
					// A part counts as changed only when both of its strings are non-empty;
					// otherwise its change is 0.
					int originalTextChange = (!string.IsNullOrEmpty(originalText) && !string.IsNullOrEmpty(correctedText)) ? correctedText.Length - originalText.Length : 0;
					int rightContextChange = ( !string.IsNullOrEmpty(rightContext) && !string.IsNullOrEmpty(adjustedRightContext) ) ? adjustedRightContext.Length - rightContext.Length : 0;

					if ( this._selStartBeforeCorrection > this._selEndToBeCorrectedText )
					{
						selStart += leftContextChange + originalTextChange + rightContextChange;
					}
					if ( this._selEndBeforeCorrection > this._selEndToBeCorrectedText )
					{
						selEnd += leftContextChange + originalTextChange + rightContextChange;
					}
				}

				//Restore selection before correction
				this.SetSelection(selStart, selEnd);
			}

			this.ResetSelectionBeforeCorrection();
		}

		private void RestoreSelectionBeforeCorrection(string originalText, string correctedText)
		{
			this.RestoreSelectionBeforeCorrection(string.Empty, string.Empty, originalText, correctedText, string.Empty, string.Empty);
		}

		/// <summary>
		/// All six strings are empty, so every change is 0 and an allowed restore returns to the
		/// exact saved offsets.
		/// </summary>
		private void RestoreSelectionBeforeCorrection()
		{
			this.RestoreSelectionBeforeCorrection(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
		}

		/// <summary>
		/// Refuses when any stored value is -1. It also refuses when a saved point lies strictly
		/// inside the left context span and the left context text changed. It refuses likewise for
		/// the right context span when the right context length changed. Finally, any saved point
		/// inside the corrected range, ends included, blocks the restore. With a range of 10..15
		/// and a 5-character left context, the left span is 5..10 and a caret at 10 is refused.
		/// </summary>
		private bool CanRestoreSelectionBeforeCorrection(string leftContext, string adjustedLeftContext, string rightContext, string adjustedRightContext)
		{
			// If the stored selection is invalid then don't attempt to restore
			if ( this._selStartBeforeCorrection < 0 || this._selEndBeforeCorrection < 0 || this._selStartToBeCorrectedText < 0 || this._selEndToBeCorrectedText < 0 )
			{
				return false;
			}

			int selLeftStart = this._selStartToBeCorrectedText - leftContext.Length;
			int selLeftEnd = this._selStartToBeCorrectedText;
			int selRightStart = this._selEndToBeCorrectedText;
			int selRightEnd = this._selEndToBeCorrectedText + rightContext.Length;

			bool inLeftContext = (this._selStartBeforeCorrection > selLeftStart && this._selStartBeforeCorrection < selLeftEnd) || (this._selEndBeforeCorrection > selLeftStart && this._selEndBeforeCorrection < selLeftEnd);
			bool inRightContext = (this._selStartBeforeCorrection > selRightStart && this._selStartBeforeCorrection < selRightEnd) || (this._selEndBeforeCorrection > selRightStart && this._selEndBeforeCorrection < selRightEnd);

			// Context changed and selection points at least partially or completely inside the context
			if ( (inLeftContext && leftContext != adjustedLeftContext) || (inRightContext && rightContext.Length != adjustedRightContext.Length) )
			{
				return false;
			}

			bool selStartInCorrectedText = this._selStartBeforeCorrection >= this._selStartToBeCorrectedText && this._selStartBeforeCorrection <= this._selEndToBeCorrectedText;
			bool selEndInCorrectedText = this._selEndBeforeCorrection >= this._selStartToBeCorrectedText && this._selEndBeforeCorrection <= this._selEndToBeCorrectedText;

			// Selection point is within 'to be corrected' text - can't restore
			if ( selStartInCorrectedText || selEndInCorrectedText )
			{
				return false;
			}

			return true;
		}

		private void ResetSelectionBeforeCorrection()
		{
			// -1 marks the state as empty, which CanRestoreSelectionBeforeCorrection checks first.
			this._selStartBeforeCorrection = -1;
			this._selEndBeforeCorrection = -1;
			this._selStartToBeCorrectedText = -1;
			this._selEndToBeCorrectedText = -1;
			this._toBeCorrectedText = string.Empty;
		}

		private string NormalizeCarriageReturnNewLines(string text)
		{
			//For RichEdit (not Delphi), getting and individually selecting the text always drops a carraige-return, so only new-line characters are found.
			//Normalize (to '\r') is used by RegEx operations generally to match on a line break using '$'

			if ( !string.IsNullOrEmpty(text) && this._isRichEdit && !this._isDelphi )
				text = text.Replace("\r\n", "\r");

			return text;
		}

		private string DenormalizeCarriageReturnNewLines(string text)
		{
			//For RichEdit (not Delphi), getting and individually selecting the text always drops a carraige-return, so only new-line characters are found.
			//Denormalize shows the text as if found by SendMessageGetSel, WM_GETTEXT + WM_COPY, etc

			if ( !string.IsNullOrEmpty(text) && this._isRichEdit && !this._isDelphi )
				text = text.Replace("\r", "\r\n");

			return text;
		}
		#endregion
	}
}
