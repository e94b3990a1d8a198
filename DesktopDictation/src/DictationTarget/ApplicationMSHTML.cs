using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DesktopDictation;

using mshtml;

namespace DesktopDictation.DictationTarget
{
    // ReSharper disable InconsistentNaming
	public class ApplicationMSHTML : ApplicationBase
	// ReSharper restore InconsistentNaming
	{
	    /// <summary>
	    /// Values are passed unchanged as the findText flags argument, so they must keep these bit
	    /// values. MatchPartialWords is zero and only means that no other flag is set.
	    /// </summary>
	    [Flags]
	    // ReSharper disable once InconsistentNaming
	    private enum FindTextFlags
		{
		    MatchPartialWords       = 0x00000000,
		    MatchInReverse          = 0x00000001,
			MatchWholeWordsOnly     = 0x00000002,
			MatchCase               = 0x00000004
		}
		/// <summary>
		/// Internal flags read only by FindText, which decides from them which search passes run.
		/// </summary>
		[Flags]
	    // ReSharper disable once InconsistentNaming
	    private enum SearchDirectionFlags
		{
			SearchSelection = 0x00000001,
			SearchBackward  = 0x00000002,
			SearchForward   = 0x00000004,
			Wrap            = 0x00000008
		}
	    private MsHtml.ActiveText _activeText;
		private readonly ThreadHelper _mshtmlThread;
	    private int _threadId;

		private IHTMLTxtRange _selBeforeCorrection;
		private IHTMLTxtRange _selToBeCorrectedText;

		private readonly bool _isAthena;

		#region Public methods

		/// <summary>
		/// Returns null when the window is invalid, is not an Internet Explorer_Server window, is
		/// not fully loaded, has no active text, or when an exception is thrown.
		/// </summary>
		public static IApplicationTextField GetInstance(AppWindow dictationAppWin, ThreadHelper mshtmlThread)
		{
            try
            {
                if (!IsValidAppWin(dictationAppWin))
                {
                    return null;
                }

                var realClassName = dictationAppWin.GetRealClassName();
                if (realClassName != "Internet Explorer_Server")
                {
                    return null;
                }

	            MsHtml.ActiveText activeText = null;


			    // The document is only read on the browser thread.
			    mshtmlThread.ExecuteMethod(() =>
			    {
			        var htmlDoc = MsHtml.GetDocument(dictationAppWin.WindowHandle);

			        var isComplete = MsHtml.IsComplete(htmlDoc);
			        if (isComplete)
			        {
			            MsHtml.LogDocumentInfo(htmlDoc);

			            activeText = MsHtml.GetActiveText(htmlDoc);
			        }
			    });

			    if (activeText == null)
			    {
			        return null;
			    }

			    var app = new ApplicationMSHTML(dictationAppWin, activeText, mshtmlThread);
				return app;

			}
			catch (Exception ex)
			{
				Logging.writeLine("ApplicationMSHTML::GetInstance exception", ex);
				return null;
			}
		}

		public static IHTMLDocument2 GetDocument(AppWindow dictationAppWin, ThreadHelper mshtmlThread)
		{
			try
			{
				if (!IsValidAppWin(dictationAppWin))
				{
					return null;
				}

				var realClassName = dictationAppWin.GetRealClassName();
				if (realClassName != "Internet Explorer_Server")
				{
					return null;
				}

				IHTMLDocument2 htmlDoc = null;

				mshtmlThread.ExecuteMethod(() =>
				{
				    htmlDoc = MsHtml.GetDocument(dictationAppWin.WindowHandle);
				});

				return htmlDoc;
			}
			catch (Exception ex)
			{
				Logging.writeLine("ApplicationMSHTML::GetDocument exception", ex);
				return null;
			}
		}

        public static IHTMLWindow2 GetWindow(AppWindow dictationAppWin, ThreadHelper mshtmlThread)
        {
            try
            {
                if (!IsValidAppWin(dictationAppWin))
                {
                    return null;
                }

                var realClassName = dictationAppWin.GetRealClassName();
                if (realClassName != "Internet Explorer_Server")
                {
                    return null;
                }

                IHTMLDocument2 htmlDoc = null;
                IHTMLWindow2 win = null;

                mshtmlThread.ExecuteMethod(() =>
                {
                    htmlDoc = MsHtml.GetDocument(dictationAppWin.WindowHandle);
                    win = htmlDoc.parentWindow;
                });

                return win;
            }
            catch (Exception ex)
            {
                Logging.writeLine("ApplicationMSHTML::GetDocument exception", ex);
                return null;
            }
        }

		#endregion Public methods


		#region Protected methods

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="dictationAppWin">The dictation target application window.</param>
		protected ApplicationMSHTML(AppWindow dictationAppWin, MsHtml.ActiveText activeText, ThreadHelper mshtmlThread)
			: base(dictationAppWin)
		{
            _activeText = activeText;
		    _mshtmlThread = mshtmlThread;
		    _threadId = _mshtmlThread.Id;

            // The title check is case-insensitive. A null or empty title gives false.
            _isAthena = (!string.IsNullOrEmpty(_topWindowTitle) && (_topWindowTitle.IndexOf("athena", StringComparison.OrdinalIgnoreCase) >= 0));

			IsTargetWindowSupported = true;
			IgnoreUnchangedFocus = false;
		}

		/// <summary>
		/// Inserts text at the selection.
		/// </summary>
		/// <param name="text">The text to insert</param>
		protected override InsertTextResult DoInsertText2(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext, int leftWordCount, int rightWordCount)
		{
			var result = new InsertTextResult();

            ExecuteMethod(() =>
            {
                var numTrailingSpaces = DictationTextProcessing.GetNumTrailingSpaces(adjustedText);

                // When keystrokes are used, the same step back over trailing spaces is done with
                // left-arrow keys.
                if (UseSendKeysToInsertText)
                {
                    _autoIt.SendText(adjustedText);
                    if (numTrailingSpaces > 0)
                    {
                        _autoIt.SendLeftKey(numTrailingSpaces);
                    }
                }
                else
                {
                    // Assigning the range text replaces the selection. The range is then collapsed
                    // to its end so the caret follows the inserted text.
                    IHTMLTxtRange selectedText = _activeText.CreateSelectedTextRange();

                    selectedText.text = adjustedText;

                    selectedText.collapse(false);
                    // The caret is moved back before any trailing spaces, so the next insertion
                    // goes before those spaces.
                    if (numTrailingSpaces > 0)
                    {
                        selectedText.move("character", -numTrailingSpaces);
                    }
                    selectedText.select();
                }

                // At least one more left word than was just inserted is requested, so the returned
                // context covers all of the new text plus the word before it.
                leftWordCount = Math.Max(DictationTextProcessing.GetWords(adjustedText).Length + 1, leftWordCount);

			    result.InsertedText = adjustedText;
			    result.Context = DoGetContext(leftWordCount, rightWordCount);
            });

			return result;
		}

		/// <summary>
		/// Cut selection.
		/// </summary>
		protected override void DoCutSelection()
		{
            ExecuteMethod(() =>
            {
                // execCommand returns false when the document refuses the command. This and the
                // other editing commands report that as NotSupportedException.
                var ok = _activeText.Document.execCommand("cut", false, null);
                if (!ok)
                {
                    throw new NotSupportedException();
                }
            });
		}

		/// <summary>
		/// Copies selection.
		/// </summary>
		protected override void DoCopySelection()
		{
            ExecuteMethod(() =>
            {
                var ok = _activeText.Document.execCommand("copy", false, null);
                if (!ok)
                {
                    throw new NotSupportedException();
                }
            });
        }

		/// <summary>
		/// Pastes at the caret.
		/// </summary>
		protected override void DoPasteSelection()
		{
            ExecuteMethod(() =>
            {
                var ok = _activeText.Document.execCommand("paste", false, null);
                if (!ok)
                {
                    throw new NotSupportedException();
                }
            });
		}

		/// <summary>
		/// Deletes selection.
		/// </summary>
		protected override void DoDeleteSelection()
		{
            ExecuteMethod(() =>
            {
                var ok = _activeText.Document.execCommand("delete", false, null);
                if (!ok)
                {
                    throw new NotSupportedException();
                }
            });
		}

		/// <summary>
		/// Undo.
		/// </summary>
		protected override void DoUndo()
		{
            ExecuteMethod(() =>
            {
                var ok = _activeText.Document.execCommand("undo", false, null);
                if (!ok)
                {
                    throw new NotSupportedException();
                }
            });
		}

		/// <summary>
		/// Converts selection to upper case.
		/// </summary>
		protected override void DoUppercaseSelection()
		{
            ExecuteMethod(() =>
            {
                var selected = _activeText.CreateSelectedTextRange();
                var text = selected.text.ToUpper();
                selected.text = text;
            });
		}

        /// <summary>
        /// Converts selection to lower case.
        /// </summary>
        protected override void DoLowercaseSelection()
        {
            ExecuteMethod(() =>
            {
                var selected = _activeText.CreateSelectedTextRange();
                var text = selected.text.ToLower();
                selected.text = text;
            });
        }

        /// <summary>
		/// Converts selection to proper case.
		/// </summary>
		protected override void DoPropercaseSelection()
		{
            ExecuteMethod(() =>
            {
                var selected = _activeText.CreateSelectedTextRange();
                // Text is lowered first so that words already in capitals are also changed to
                // title case.
                var text = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(selected.text.ToLower());
                selected.text = text;
            });
		}

		/// <summary>
		/// Applies or removes bold attribute on selection.
		/// </summary>
		protected override void DoToggleBoldOnSelection()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                // A formatting command is run only when it is both supported and enabled for the
                // selection. Otherwise it fails with NotSupportedException.
                var ok = selected.queryCommandSupported("bold") && selected.queryCommandEnabled("bold");
                if (!ok)
                {
                    throw new NotSupportedException();
                }
                selected.execCommand("bold", false, null);
            });
		}

		/// <summary>
		/// Applies or removes italic attribute on selection.
		/// </summary>
		protected override void DoToggleItalicOnSelection()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                var ok = selected.queryCommandSupported("italic") && selected.queryCommandEnabled("italic");
                if (!ok)
                {
                    throw new NotSupportedException();
                }
                selected.execCommand("italic", false, null);
            });
		}

		/// <summary>
		/// Applies or removes underline attribute on selection.
		/// </summary>
		protected override void DoToggleUnderlineOnSelection()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                var ok = selected.queryCommandSupported("underline") && selected.queryCommandEnabled("underline");
                if (!ok)
                {
                    throw new NotSupportedException();
                }
                selected.execCommand("underline", false, null);
            });
		}

		/// <summary>
		/// Gets all the text in the text control.
		/// </summary>
		/// <returns>All the text in the text control.</returns>
		protected override string DoGetAllText()
		{
		    var text = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange allText = _activeText.CreateTextRange();
                text = allText.text;
            });

			return text;
		}

		/// <summary>
		/// Gets all the text in the text control.
		/// </summary>
		/// <returns>All the selectable text in the text control.</returns>
		protected override string DoGetSelectableText()
		{
		    var selectableText = string.Empty;

            ExecuteMethod(() =>
            {
                var context = DoGetContext(0, 0);
                selectableText = context.Selectable;
            });

            return selectableText;
		}

		/// <summary>
		/// Gets the left context of the caret by the given word count.
		/// </summary>
		/// <param name="wordCt">The number of words returned.</param>
		/// <returns>The left context of the caret.</returns>
		protected override string DoGetLeftContext(int wordCt)
		{
		    string leftContext = string.Empty;

            ExecuteMethod(() =>
            {
                var context = DoGetContext(wordCt, 0);
                leftContext = context.Left;
            });

			return leftContext;
		}

		/// <summary>
		/// Gets the right context of the caret by the given word count.
		/// </summary>
		/// <param name="wordCt">The number of words returned.</param>
		/// <returns>The right context of the caret.</returns>
		protected override string DoGetRightContext(int wordCt)
		{
		    var rightContext = string.Empty;

            ExecuteMethod(() =>
            {
                var context = DoGetContext(0, wordCt);
                rightContext = context.Right;
            });

		    return rightContext;
		}

		/// <summary>
		/// Null text from a range becomes an empty string. A word count of zero leaves that side of
		/// the context unset.
		/// </summary>
		protected override Context DoGetContext(int leftWordCount, int rightWordCount)
		{
		    var context = new Context();

			ExecuteMethod(() =>
			{
				var selected = _activeText.CreateSelectedTextRange();

                context.Selected = selected.text;

				IHTMLTxtRange allText = _activeText.CreateTextRange();

                context.Selectable = allText.text;

				if (leftWordCount > 0)
				{
					var priorWord = string.Empty;
					// The left context grows from the selection start one word at a time until it
					// reaches the start of the text. It also stops after a failed move or a
					// repeated word, so the loop cannot spin.
					var leftContextRange = selected.duplicate();
					leftContextRange.collapse(true);
					for (var i = 0; i < leftWordCount; ++i)
					{
						var count = leftContextRange.moveStart("word", -1);
						if (count == 0)
							break;

						var curWord = leftContextRange.text;
						if (curWord == null)
							break;
						if (curWord == priorWord)
							break;
						priorWord = curWord;

						// A whitespace-only step does not count toward the requested words, so the
						// limit is raised by one. The loop runs until the requested number of real
						// words is reached.
						if (curWord == null || curWord.Trim() == string.Empty)
						{
							++leftWordCount;
						}

						var atTextBegin = leftContextRange.compareEndPoints("StartToStart", allText) == 0;
						if (atTextBegin)
						{
							break;
						}
					}
					context.Left = leftContextRange.text ?? string.Empty;
				}

			    if (rightWordCount > 0)
				{
					var priorWord = string.Empty;
					var rightContextRange = selected.duplicate();
					rightContextRange.collapse(false);
					for (var i = 0; i < rightWordCount; ++i)
					{
						var count = rightContextRange.moveEnd("word", 1);
						if (count == 0)
							break;

						var curWord = rightContextRange.text;
						if (curWord == null)
							break;
						if (curWord == priorWord)
							break;
						priorWord = curWord;

						if (curWord == null || curWord.Trim() == string.Empty)
						{
							++rightWordCount;
						}

						var atTextEnd = rightContextRange.compareEndPoints("EndToEnd", allText) == 0;
						if (atTextEnd)
						{
							break;
						}
					}
					context.Right = rightContextRange.text ?? string.Empty;
				}
			});

		    return context;
		}

		/// <summary>
		/// Selects the given text that is in the text control.
		/// </summary>
		/// <param name="text">The text to select.</param>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectText(string text)
		{
		    var selectedText = string.Empty;

            ExecuteMethod(() =>
            {
                // Any earlier correction state is cleared before the search, so an empty or
                // missing text leaves nothing to restore.
                ResetSelectionBeforeCorrection();

                if (string.IsNullOrEmpty(text))
                    return;

                // Save selection
                _selBeforeCorrection = _activeText.CreateSelectedTextRange();

                IHTMLTxtRange range = FindText(text, FindTextFlags.MatchWholeWordsOnly);
                if (range != null)
                {
                    range.select();
                    _selToBeCorrectedText = range;

                    selectedText = range.text;
                }
            });

		    return selectedText;
		}

		/// <summary>
		/// Selects the next occurrence of the last selected text.
		/// </summary>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectNext()
		{
		    var selectedText = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                if (string.IsNullOrEmpty(selected.text))
                    return;

                IHTMLTxtRange foundRange = FindNextText(selected.text);
                if (foundRange != null)
                {
                    foundRange.select();
                    selectedText = foundRange.text;
                }
            });

		    return selectedText;
		}

		/// <summary>
		/// Selects the previous occurrence of the last selected text.
		/// </summary>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectPrevious()
		{
		    var selectedText = string.Empty;

            ExecuteMethod(() =>
            {

                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                if (string.IsNullOrEmpty(selected.text))
                    return;

                IHTMLTxtRange foundRange = FindPreviousText(selected.text);
                if (foundRange != null)
                {
                    foundRange.select();
                    selectedText = foundRange.text;
                }
            });
		    return selectedText;
		}

		/// <summary>
		/// Selects the next given number of words after the caret.
		/// </summary>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectNextWord(int wordCount)
		{
		    var nextWords = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetNextWords(wordCount);
                if (range != null)
                {
                    range.select();
                    nextWords = range.text;
                }
            });

			return nextWords;
		}

		/// <summary>
		/// Selects the previous given number of words before the caret.
		/// </summary>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectPreviousWord(int wordCount)
		{
		    var previousWords = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetPreviousWords(wordCount);
                if (range != null)
                {
                    range.select();
                    previousWords = range.text;
                }
            });

            return previousWords;
		}

		/// <summary>
		/// Selects the current sentence of the caret.
		/// </summary>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectCurrentSentence()
		{
		    var currentSentence = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetCurrentSentence();
                if (range != null)
                {
                    range.select();
                    currentSentence = range.text;
                }
            });

            return currentSentence;
		}

		/// <summary>
		/// Selects the next sentence following the caret.
		/// </summary>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectNextSentence()
		{
		    var nextSentence = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetNextSentence();
                if (range != null)
                {
                    range.select();
                    nextSentence = range.text;
                }
            });

			return nextSentence;
		}

		/// <summary>
		/// Selects the previous sentence before the caret.
		/// </summary>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectPreviousSentence()
		{
		    var previousSentence = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetPreviousSentence();
                if (range != null)
                {
                    range.select();
                    previousSentence = range.text;
                }
            });
			
            return previousSentence;
		}

		/// <summary>
		/// Selects the current paragraph the caret is in.
		/// </summary>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectCurrentParagraph()
		{
		    var currentParagraph = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetCurrentParagraph();
                if (range != null)
                {
                    range.select();
                    currentParagraph = range.text;
                }
            });

			return currentParagraph;
		}

		/// <summary>
		/// Selects the next paragraph following the caret.
		/// </summary>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectNextParagraph()
		{
		    var nextParagraph = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetNextParagraph();
                if (range != null)
                {
                    range.select();
                    nextParagraph = range.text;
                }
            });

			return nextParagraph;
		}

		/// <summary>
		/// Selects the previous paragraph before the caret.
		/// </summary>
		/// <returns>Returns the text that is selected.</returns>
		protected override string DoSelectPreviousParagraph()
		{
		    var previousParagraph = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetPreviousParagraph();
                if (range != null)
                {
                    range.select();
                    previousParagraph = range.text;
                }
            });

			return previousParagraph;
		}

		/// <summary>
		/// Selects all the text in the text control.
		/// </summary>
		protected override void DoSelectAll()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange allText = _activeText.CreateTextRange();
                allText.select();
            });
		}

		/// <summary>
		/// Collapse selection to caret.
		/// </summary>
		protected override void DoUnselectText()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                // Collapses to the end, leaving the caret after the former selection.
                selected.collapse(false);
                selected.select();
            });
		}

		/// <summary>
		/// Return the selected text.
		/// </summary>
		/// <returns>The selected text.</returns>
		protected override string DoGetSelectedText()
		{
		    var selectedText = string.Empty;

            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                selectedText = (selected.text != null) ? selected.text : string.Empty;
            });

			return selectedText;
		}

		/// <summary>
		/// Perform the final insert text for the correction.
		/// </summary>
		/// <param name="text">The new text to insert.</param>
		protected override void DoInsertCorrection(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
		{
            ExecuteMethod(() =>
            {
                // Word counts of zero skip gathering context after the insert.
                DoInsertText2(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext, 0, 0);

                RestoreSelectionBeforeCorrection();
            });
		}

		/// <summary>
		/// Cancel correction.
		/// </summary>
		protected override void DoCancelCorrection()
		{
            ExecuteMethod(RestoreSelectionBeforeCorrection);
		}

		/// <summary>
		/// Transfers (pastes) text into the text control.
		/// </summary>
		/// <param name="text">The text to transfer.</param>
		protected override void DoTransferText(string text)
		{
            ExecuteMethod(() =>
            {
                if (UseSendKeysToInsertText)
                {
                    ClipboardHelper helper = new ClipboardHelper();
                    helper.SetText(text, TextDataFormat.Text);
                    EnsureDictationWindowHasFocus(true);
                    // The paste runs inline because this method is already on the browser thread.
                    DoPasteSelection();
                }
                else
                {
                    DoInsertText2(string.Empty, string.Empty, text, text, string.Empty, string.Empty, 0, 0);
                }
            });
		}

		/// <summary>
		/// Gets the rectangle of the caret, if any, of the text control.
		/// </summary>
		/// <returns>The rectangle of the caret, or <see cref="System.Drawing.Rectangle.Empty"/>.</returns>
		protected override Rectangle DoGetClientCaretRectangle()
		{
			// Remote applications report no caret rectangle.
			if (IsRemoteApp)
			{
				return Rectangle.Empty;
			}

			Rectangle caretRect;
			var success = ScreenLocation.GetClientCaretRectangle(out caretRect);
			// The result is the rectangle when the call reports success and Rectangle.Empty when
			// it does not.
			return (success) ? caretRect : Rectangle.Empty;
		}

		/// <summary>
		/// Inserts text before the occurrence of the existing text.
		/// </summary>
		/// <param name="text">The text after the insert-before location.</param>
		protected override void DoInsertBefore(string text)
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = FindText(text);
                if (range != null)
                {
                    range.collapse(true);
                    range.select();
                }
            });
		}

		/// <summary>
		/// Inserts text after the occurrence of the existing text.
		/// </summary>
		/// <param name="text">The text before the insert-after location.</param>
		protected override void DoInsertAfter(string text)
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = FindText(text);
                if (range != null)
                {
                    range.collapse(false);
                    range.select();
                }
            });
		}

		/// <summary>
		/// Selects the next field (delimited by '[' ']').
		/// </summary>
		protected override void DoMoveToNextField()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                var restoreSelection = false;
                // If any step fails, the finally block puts back the user's original selection.
                // The flag is set only after a whole field is selected.
                try
                {
                    IHTMLTxtRange startRange = FindNextText("[", FindTextFlags.MatchPartialWords);
                    if (startRange == null)
                        return;

                    // The found '[' is selected so that the following search for ']' starts from
                    // it.
                    startRange.select();

                    IHTMLTxtRange endRange = FindNextText("]", FindTextFlags.MatchPartialWords);
                    if (endRange == null)
                        return;

                    // Make sure endRange is after startRange
                    if (endRange.compareEndPoints("StartToStart", startRange) <= 0)
                        return;

                    IHTMLTxtRange fieldRange = startRange.duplicate();
                    fieldRange.setEndPoint("EndToEnd", endRange);
                    fieldRange.select();

                    restoreSelection = true;
                }
                finally
                {
                    if (!restoreSelection)
                        selected.select();
                }
            });
		}

		/// <summary>
		/// Selects the previous field (delimited by '[' ']').
		/// </summary>
		protected override void DoMoveToPreviousField()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                var restoreSelection = false;
                try
                {
                    // Searches backward for '[' and then forward for ']', so the field containing
                    // or preceding the caret is picked.
                    IHTMLTxtRange startRange = FindPreviousText("[", FindTextFlags.MatchPartialWords);
                    if (startRange == null)
                        return;

                    startRange.select();

                    IHTMLTxtRange endRange = FindNextText("]", FindTextFlags.MatchPartialWords);
                    if (endRange == null)
                        return;

                    //  Make sure endRange is after startRange
                    if (endRange.compareEndPoints("StartToStart", startRange) <= 0)
                        return;

                    IHTMLTxtRange fieldRange = startRange.duplicate();
                    fieldRange.setEndPoint("EndToEnd", endRange);
                    fieldRange.select();

                    restoreSelection = true;
                }
                finally
                {
                    if (!restoreSelection)
                        selected.select();
                }
            });
		}

		/// <summary>
		/// Selects the first field in the text control.
		/// </summary>
		protected override void DoMoveToFirstField()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                var restoreSelection = false;
                try
                {
                    // The caret is placed at the start of the text so that the forward search
                    // finds the first '['.
                    IHTMLTxtRange positionRange = _activeText.CreateTextRange();
                    positionRange.collapse(true);
                    positionRange.select();

                    IHTMLTxtRange startRange = FindNextText("[", FindTextFlags.MatchPartialWords);
                    if (startRange == null)
                        return;

                    startRange.select();

                    IHTMLTxtRange endRange = FindNextText("]", FindTextFlags.MatchPartialWords);
                    if (endRange == null)
                        return;

                    //  Make sure endRange is after startRange
                    if (endRange.compareEndPoints("StartToStart", startRange) <= 0)
                        return;

                    IHTMLTxtRange fieldRange = startRange.duplicate();
                    fieldRange.setEndPoint("EndToEnd", endRange);
                    fieldRange.select();

                    restoreSelection = true;
                }
                finally
                {
                    if (!restoreSelection)
                        selected.select();
                }
            });
		}

		/// <summary>
		/// Selects the last field in the text control.
		/// </summary>
		protected override void DoMoveToLastField()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
                var restoreSelection = false;
                try
                {
                    // The caret is placed at the end of the text so that the backward search finds
                    // the last '['.
                    IHTMLTxtRange positionRange = _activeText.CreateTextRange();
                    positionRange.collapse(false);
                    positionRange.select();

                    IHTMLTxtRange startRange = FindPreviousText("[", FindTextFlags.MatchPartialWords);
                    if (startRange == null)
                        return;

                    startRange.select();

                    IHTMLTxtRange endRange = FindNextText("]", FindTextFlags.MatchPartialWords);
                    if (endRange == null)
                        return;

                    //  Make sure endRange is after startRange
                    if (endRange.compareEndPoints("StartToStart", startRange) <= 0)
                        return;

                    IHTMLTxtRange fieldRange = startRange.duplicate();
                    fieldRange.setEndPoint("EndToEnd", endRange);
                    fieldRange.select();

                    restoreSelection = true;
                }
                finally
                {
                    if (!restoreSelection)
                        selected.select();
                }
            });
		}

		/// <summary>
		/// Removes all fields from text control.
		/// </summary>
		protected override void DoRemoveAllFields()
		{
            // Each pass strips the brackets from one field and selects the result. The next search
            // continues from there and wraps, and the loop ends when a bracket is missing or ']'
            // comes before '['.
            ExecuteMethod(() =>
            {
                while (true)
                {
                    IHTMLTxtRange startRange = FindNextText("[", FindTextFlags.MatchPartialWords);
                    if (startRange == null)
                        break;

                    startRange.select();

                    IHTMLTxtRange endRange = FindNextText("]", FindTextFlags.MatchPartialWords);
                    if (endRange == null)
                        break;

                    //  Make sure endRange is after startRange
                    if (endRange.compareEndPoints("StartToStart", startRange) <= 0)
                        break;

                    IHTMLTxtRange fieldRange = startRange.duplicate();
                    fieldRange.setEndPoint("EndToEnd", endRange);
                    // Every bracket in the range is removed, including nested ones.
                    fieldRange.text = fieldRange.text.Replace("[", string.Empty).Replace("]", string.Empty);
                    fieldRange.select();
                }
            });
		}

		/// <summary>
		/// Move to the beginning of the current sentence.
		/// </summary>
		protected override void DoMoveToBeginningOfSentence()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetCurrentSentence();
                if (range != null)
                {
                    // Move to beginning
                    range.collapse(true);
                    range.select();
                }
            });
		}

		/// <summary>
		/// Move to the end of the current sentence.
		/// </summary>
		protected override void DoMoveToEndOfSentence()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetCurrentSentence();
                if (range != null)
                {
                    // Move to end
                    range.collapse(false);
                    range.select();
                }
            });
		}

		/// <summary>
		/// Move to the beginning of the current paragraph.
		/// </summary>
		protected override void DoMoveToBeginningOfParagraph()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetCurrentParagraph();
                if (range != null)
                {
                    range.collapse(true);
                    range.select();
                }
            });
		}

		/// <summary>
		/// Move to the end of the current paragraph.
		/// </summary>
		protected override void DoMoveToEndOfParagraph()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetCurrentParagraph();
                if (range != null)
                {
                    range.collapse(false);
                    range.select();
                }
            });
		}

		/// <summary>
		/// Move to the beginning of the document.
		/// </summary>
		protected override void DoMoveToBeginningOfDocument()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange allText = _activeText.CreateTextRange();
                allText.collapse(true);
                allText.select();
            });
		}

		/// <summary>
		/// Move to the end of the document.
		/// </summary>
		protected override void DoMoveToEndOfDocument()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange allText = _activeText.CreateTextRange();
                allText.collapse(false);
                allText.select();
            });
		}

		/// <summary>
		/// Deletes the next given number of words after the caret.
		/// </summary>
		protected override void DoDeleteNextWord(int wordCount)
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetNextWords(wordCount);
                if (range != null)
                {
                    range.text = string.Empty;
                    range.select();
                }
            });
		}

		/// <summary>
		/// Deletes the previous given number of words before the caret.
		/// </summary>
		protected override void DoDeletePreviousWord(int wordCount)
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetPreviousWords(wordCount);
                if (range != null)
                {
                    range.text = string.Empty;
                    range.select();
                }
            });
		}

		/// <summary>
		/// Deletes the current sentence of the caret.
		/// </summary>
		protected override void DoDeleteCurrentSentence()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetCurrentSentence();
                if (range != null)
                {
                    range.text = string.Empty;
                    range.select();
                }
            });
		}

		/// <summary>
		/// Deletes the next sentence following the caret.
		/// </summary>
		protected override void DoDeleteNextSentence()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetNextSentence();
                if (range != null)
                {
                    range.text = string.Empty;
                    range.select();
                }
            });
		}

		/// <summary>
		/// Deletes the previous sentence before the caret.
		/// </summary>
		protected override void DoDeletePreviousSentence()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetPreviousSentence();
                if (range != null)
                {
                    range.text = string.Empty;
                    range.select();
                }
            });
		}

		/// <summary>
		/// Deletes the current paragraph the caret is in.
		/// </summary>
		protected override void DoDeleteCurrentParagraph()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetCurrentParagraph();
                if (range != null)
                {
                    range.text = string.Empty;
                    range.select();
                }
            });
		}

		/// <summary>
		/// Deletes the next paragraph following the caret.
		/// </summary>
		protected override void DoDeleteNextParagraph()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetNextParagraph();
                if (range != null)
                {
                    range.text = string.Empty;
                    range.select();
                }
            });
		}

		/// <summary>
		/// Deletes the previous paragraph before the caret.
		/// </summary>
		protected override void DoDeletePreviousParagraph()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange range = GetPreviousParagraph();
                if (range != null)
                {
                    range.text = string.Empty;
                    range.select();
                }
            });
		}

		/// <summary>
		/// Scroll up.
		/// </summary>
		protected override void DoScrollUp()
		{
            ExecuteMethod(() =>
            {
                IHTMLElement2 elem = _activeText.El2;

                // When the content fits in the view there is nothing to scroll.
                if (elem.scrollHeight <= elem.clientHeight)
                {
                    // Nothing to scroll
                    return;
                }

                if (elem.scrollTop == 0)
                {
                    // At top already
                    return;
                }

                var bodyElem = (IHTMLElement2)_activeText.Document.body;
                var bodyScrollTop = bodyElem.scrollTop;
                // Scrolls by one visible height. Example: with scrollTop 500 and clientHeight 300,
                // the new value is 200, and it is clamped at 0.
                var scrollTop = elem.scrollTop - elem.clientHeight;
                if (scrollTop < 0)
                {
                    scrollTop = 0;
                }
                elem.scrollTop = scrollTop;
                // The element may refuse a non-zero position. That is reported as unsupported.
                if (scrollTop > 0 && elem.scrollTop != scrollTop)
                {
                    throw new NotSupportedException();
                }
            });
		}

		/// <summary>
		/// Scroll down.
		/// </summary>
		protected override void DoScrollDown()
		{
            ExecuteMethod(() =>
            {
                IHTMLElement2 elem = _activeText.El2;
                if (elem.scrollHeight <= elem.clientHeight)
                {
                    // Nothing to scroll
                    return;
                }

                // The largest valid scrollTop. Example: with scrollHeight 1000 and clientHeight
                // 300, the limit is 700.
                var scrollTopLimit = elem.scrollHeight - elem.clientHeight;
                if (elem.scrollTop == scrollTopLimit)
                {
                    // At bottom already
                    return;
                }

                var scrollTop = elem.scrollTop + elem.clientHeight;
                if (scrollTop > scrollTopLimit)
                {
                    scrollTop = scrollTopLimit;
                }
                elem.scrollTop = scrollTop;
                if (scrollTop > 0 && elem.scrollTop != scrollTop)
                {
                    throw new NotSupportedException();
                }
            });
		}

		/// <summary>
		/// Scrolls caret into view.
		/// </summary>
		protected override void DoScrollCaret()
		{
            ExecuteMethod(() =>
            {
                IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();

                // Make sure selected is not empty or else scrollIntoView does not work
                selected.select();
                // The range is widened to a word so that the scroll has a non-empty range to bring
                // into view.
                selected.expand("word");
                selected.scrollIntoView(true);
            });
		}

		#endregion Protected methods


		#region Private methods

		/// <summary>
		/// Finds the text relative to the currently selected text.  The text must match whole words within the found text
		/// range, but does not need to be a whole word boundary at the edge of the found text range (i.e. if you search for
		/// "more than" within "you know more than I", it finds "more than I",   If you search for "or" within "for this",
		/// it does not find anything because "or" is not a whole word.  It is not case sensitive.
		/// </summary>
		/// <param name="text">The text to find.</param>
		/// <returns>The text range that is found, or null if it can't be found.</returns>
		private IHTMLTxtRange FindText(string text)
		{
			return FindText(text, FindTextFlags.MatchWholeWordsOnly);
		}

		/// <summary>
		/// Finds the text relative to the currently selected text.
		/// </summary>
		/// <param name="text">The text to find.</param>
		/// <param name="findTextFlags">
		/// If MatchWholeWordsOnly is set, the text must match whole words within the found text range, but does not need to
		/// be a whole word boundary at the edge of the found text range (i.e. if you search for "more than" within
		/// "you know more than I", it finds "more than I",   If you search for "or" within "for this", it does not find
		/// anything because "or" is not a whole word.  It is not case sensitive.
		/// </param>
		/// <returns>The text range that is found, or null if it can't be found.</returns>
		private IHTMLTxtRange FindText(string text, FindTextFlags findTextFlags)
		{
			// Searches the selection area and both directions without wrap, so it returns the
			// occurrence nearest the caret.
			var searchDirectionFlags = SearchDirectionFlags.SearchSelection | SearchDirectionFlags.SearchBackward | SearchDirectionFlags.SearchForward;
			return FindText(text, searchDirectionFlags, findTextFlags);
		}

		private IHTMLTxtRange FindNextText(string text)
		{
			return FindNextText(text, FindTextFlags.MatchWholeWordsOnly);
		}

		private IHTMLTxtRange FindNextText(string text, FindTextFlags findTextFlags)
		{
			// Forward with wrap, so after the last occurrence the search continues from the start
			// of the text.
			var searchDirectionFlags = SearchDirectionFlags.SearchForward | SearchDirectionFlags.Wrap;
			return FindText(text, searchDirectionFlags, findTextFlags);
		}

		private IHTMLTxtRange FindPreviousText(string text)
		{
			return FindPreviousText(text, FindTextFlags.MatchWholeWordsOnly);
		}

		private IHTMLTxtRange FindPreviousText(string text, FindTextFlags findTextFlags)
		{
			// Backward with wrap, so before the first occurrence the search continues from the end
			// of the text.
			var searchDirectionFlags = SearchDirectionFlags.SearchBackward | SearchDirectionFlags.Wrap;
			return FindText(text, searchDirectionFlags, findTextFlags);
		}

		/// <summary>
		/// Search order: the area around the selection first, then backward and forward from the
		/// selection, then a wrap pass. The first match found in that order is returned, and null
		/// means no match anywhere.
		/// </summary>
		private IHTMLTxtRange FindText(string text, SearchDirectionFlags searchDirectionFlags, FindTextFlags findTextFlags)
		{
			var searchSelection = ((searchDirectionFlags & SearchDirectionFlags.SearchSelection) != 0);
			var searchBackward = ((searchDirectionFlags & SearchDirectionFlags.SearchBackward) != 0);
			var searchForward = ((searchDirectionFlags & SearchDirectionFlags.SearchForward) != 0);
			var wrap = ((searchDirectionFlags & SearchDirectionFlags.Wrap) != 0);

			IHTMLTxtRange allText = _activeText.CreateTextRange();

			IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();

			IHTMLTxtRange backwardMatch = null;
			IHTMLTxtRange forwardMatch = null;

			// The window reaches text.Length characters before and after the selection, so a match
			// that overlaps the current selection is found in place. If moving past either end
			// leaves the document, that end is clamped to the start or end of the whole text.
			if (searchSelection)
			{
				IHTMLTxtRange startRange = _activeText.CreateSelectedTextRange();
				// Example: with the selection at characters 10 to 12 and a 4-character search
				// text, the window covers characters 6 to 16.
				startRange.moveStart("character", -text.Length);
				if (!allText.inRange(startRange))
				{
					startRange = _activeText.CreateSelectedTextRange();
					startRange.setEndPoint("StartToStart", allText);
				}
				IHTMLTxtRange endRange = _activeText.CreateSelectedTextRange();
				endRange.moveEnd("character", text.Length);
				if (!allText.inRange(endRange))
				{
					endRange = _activeText.CreateSelectedTextRange();
					endRange.setEndPoint("EndToEnd", allText);
				}
				IHTMLTxtRange textRange = startRange;
				textRange.setEndPoint("EndToEnd", endRange);
				var found = textRange.findText(text, 0, (int)findTextFlags);
				if (found)
				{
					return textRange;
				}
			}

			if (searchBackward)
			{
				backwardMatch = selected.duplicate();
				backwardMatch.collapse(true);
				backwardMatch.setEndPoint("StartToStart", allText);
				// findText takes a signed character count. A negative count searches toward the
				// start, so the length of the text before the selection becomes the backward
				// search distance.
				var count = (backwardMatch.text != null) ? -backwardMatch.text.Length : 0;
				var found = backwardMatch.findText(text, count, (int)findTextFlags);
				// A match must also lie inside the active text's full range. A match outside that
				// range is discarded.
				var inAllText = found && allText.inRange(backwardMatch);
				if (!found || !inAllText)
				{
					backwardMatch = null;
				}
			}

			if (searchForward)
			{
				forwardMatch = selected.duplicate();
				forwardMatch.collapse(false);
				forwardMatch.setEndPoint("EndToEnd", allText);
				var count = (forwardMatch.text != null) ? forwardMatch.text.Length : 0;
				var found = forwardMatch.findText(text, count, (int)findTextFlags);
				var inAllText = found && allText.inRange(forwardMatch);
				if (!found || !inAllText)
				{
					forwardMatch = null;
				}
			}

			// If found both backwards and forwards, return the closer one
			if (backwardMatch != null && forwardMatch != null)
			{
				IHTMLTxtRange range1 = backwardMatch.duplicate();
				range1.setEndPoint("EndToStart", selected);
				var range1Length = (range1.text != null) ? range1.text.Length : 0;

				IHTMLTxtRange range2 = forwardMatch.duplicate();
				range2.setEndPoint("StartToEnd", selected);
				var range2Length = (range2.text != null) ? range2.text.Length : 0;

				return (range1Length <= range2Length) ? backwardMatch : forwardMatch;
			}

			// If found only one, return this
			if (backwardMatch != null)
			{
				return backwardMatch;
			}
			if (forwardMatch != null)
			{
				return forwardMatch;
			}

			// Wrap only applies to a backward search
			if (searchBackward && wrap)
			{
				IHTMLTxtRange range = allText.duplicate();
				range.setEndPoint("StartToStart", selected);
				var count = (range.text != null) ? -range.text.Length : 0;
				var found = range.findText(text, count, (int)findTextFlags);
				var inAllText = found && allText.inRange(range);
				if (found && inAllText)
				{
					return range;
				}
			}
			else if (searchForward)
			{
				if (wrap)
				{
					IHTMLTxtRange range = allText.duplicate();
					range.setEndPoint("EndToEnd", selected);
					var count = (range.text != null) ? range.text.Length : 0;
					var found = range.findText(text, count, (int)findTextFlags);
					var inAllText = found && allText.inRange(range);
					if (found && inAllText)
					{
						return range;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Word, sentence and paragraph helpers share one pattern: find the text piece by character
		/// offset, then locate it in the document with FindText. If the same text appears nearer
		/// the caret elsewhere, that occurrence is the one returned.
		/// </summary>
		private IHTMLTxtRange GetNextWords(int wordCount)
		{
			int textInsertionPoint;
			IHTMLTxtRange paragraph = GetCurrentParagraph(out textInsertionPoint);

			if (paragraph == null || string.IsNullOrEmpty(paragraph.text))
			{
				return null;
			}

			int textStartIndex;
			int textLength;
			var text = DictationTextProcessing.GetNextWords(paragraph.text, textInsertionPoint, wordCount, true, out textStartIndex, out textLength);
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}

			// Partial-word matching is used because the piece may begin or end in the middle of a
			// word or include punctuation.
			var result = FindText(text, FindTextFlags.MatchPartialWords);
			return result;
		}

		private IHTMLTxtRange GetPreviousWords(int wordCount)
		{
			int textInsertionPoint;
			IHTMLTxtRange paragraph = GetCurrentParagraph(out textInsertionPoint);

			if (paragraph == null || string.IsNullOrEmpty(paragraph.text))
			{
				return null;
			}

			int textStartIndex;
			int textLength;
			var text = DictationTextProcessing.GetPreviousWords(paragraph.text, textInsertionPoint, wordCount, true, out textStartIndex, out textLength);
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}

			var result = FindText(text, FindTextFlags.MatchPartialWords);
			return result;
		}

		private IHTMLTxtRange GetCurrentSentence()
		{
			int textInsertionPoint;
			IHTMLTxtRange paragraph = GetCurrentParagraph(out textInsertionPoint);

			if (paragraph == null || string.IsNullOrEmpty(paragraph.text))
			{
				return null;
			}

			int textStartIndex;
			int textLength;
			var text = DictationTextProcessing.GetCurrentSentence(paragraph.text, textInsertionPoint, true, out textStartIndex, out textLength);
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}

			var result = FindText(text, FindTextFlags.MatchPartialWords);
			return result;
		}

		private IHTMLTxtRange GetNextSentence()
		{
			int textInsertionPoint;
			IHTMLTxtRange paragraph = GetCurrentParagraph(out textInsertionPoint);

			if (paragraph == null || string.IsNullOrEmpty(paragraph.text))
			{
				return null;
			}

			int textStartIndex;
			int textLength;
			var text = DictationTextProcessing.GetNextSentence(paragraph.text, textInsertionPoint, true, out textStartIndex, out textLength);
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}

			var result = FindText(text, FindTextFlags.MatchPartialWords);
			return result;
		}

		private IHTMLTxtRange GetPreviousSentence()
		{
			int textInsertionPoint;
			IHTMLTxtRange paragraph = GetCurrentParagraph(out textInsertionPoint);

			if (paragraph == null || string.IsNullOrEmpty(paragraph.text))
			{
				return null;
			}

			int textStartIndex;
			int textLength;
			var text = DictationTextProcessing.GetPreviousSentence(paragraph.text, textInsertionPoint, true, out textStartIndex, out textLength);
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}

			var result = FindText(text, FindTextFlags.MatchPartialWords);
			return result;
		}

		private IHTMLTxtRange GetCurrentParagraph()
		{
			int textInsertionPoint;
			return GetCurrentParagraph(out textInsertionPoint);
		}

		/// <summary>
		/// Builds the range around the caret by walking word by word left and right until the walk
		/// leaves the text or yields null text. textInsertionPoint is the caret's character offset
		/// inside the returned range. Returns null when the control has no text.
		/// </summary>
		private IHTMLTxtRange GetCurrentParagraph(out int textInsertionPoint)
		{
			textInsertionPoint = 0;
			IHTMLTxtRange allText = _activeText.CreateTextRange();
			if (string.IsNullOrEmpty(allText.text))
			{
				return null;
			}

			IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
			// The walk starts at the end of the selection, so a selection counts as a caret at its
			// right edge.
			selected.collapse(false);
			IHTMLTxtRange start = selected.duplicate();
			IHTMLTxtRange end = selected.duplicate();
			IHTMLTxtRange curWord = selected.duplicate();

			while (true)
			{
				curWord.moveStart("word", -1);
				if (!allText.inRange(curWord) || curWord.text == null)
				{
					// When the word step fails, the walk falls back to stepping a single
					// character. The walk only stops when that step also fails.
					curWord = end.duplicate();
					curWord.collapse(true);
					curWord.moveEnd("character", -1);
					if (!allText.inRange(curWord) || curWord.text == null)
					{
						break;
					}
				}
				start.setEndPoint("StartToStart", curWord);
				curWord.moveEnd("word", -1);
			}

			curWord = selected.duplicate();
			while (true)
			{
				curWord.moveEnd("word", 1);
				if (!allText.inRange(curWord) || curWord.text == null)
				{
					curWord = end.duplicate();
					curWord.collapse(false);
					curWord.moveEnd("character", 1);
					if (!allText.inRange(curWord) || curWord.text == null)
					{
						break;
					}
				}
				end.setEndPoint("EndToEnd", curWord);
				curWord.moveStart("word", 1);
			}

			// Example: if start spans "Hello " before the caret, the caret offset in the paragraph
			// is 6.
			textInsertionPoint = (start.text != null) ? start.text.Length : 0;
			IHTMLTxtRange paragraph = start.duplicate();
			paragraph.setEndPoint("EndToEnd", end);
			return paragraph;
		}

		private IHTMLTxtRange GetNextParagraph()
		{
			IHTMLTxtRange allText = _activeText.CreateTextRange();
			if (string.IsNullOrEmpty(allText.text))
			{
				return null;
			}
			IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
			selected.collapse(false);

			IHTMLTxtRange prevParagraph = selected.duplicate();
			prevParagraph.setEndPoint("StartToStart", allText);

			IHTMLTxtRange nextParagraph = selected.duplicate();
			nextParagraph.setEndPoint("EndToEnd", allText);

			// The text before and after the caret is joined so the caret offset equals the length
			// of the text before it.
			var prevText = (prevParagraph.text != null) ? prevParagraph.text : string.Empty;
			var nextText = (nextParagraph.text != null) ? nextParagraph.text : string.Empty;

			var fullText = prevText + nextText;
			var textInsertionPoint = prevText.Length;
			int textStartIndex;
			int textLength;

			var text = DictationTextProcessing.GetNextParagraph(fullText, textInsertionPoint, true, out textStartIndex, out textLength);
			if (string.IsNullOrEmpty(text))
				return null;

			var result = FindText(text, FindTextFlags.MatchPartialWords);
			return result;
		}

		private IHTMLTxtRange GetPreviousParagraph()
		{
			IHTMLTxtRange allText = _activeText.CreateTextRange();
			if (string.IsNullOrEmpty(allText.text))
			{
				return null;
			}
			IHTMLTxtRange selected = _activeText.CreateSelectedTextRange();
			selected.collapse(false);

			IHTMLTxtRange prevParagraph = selected.duplicate();
			prevParagraph.setEndPoint("StartToStart", allText);

			IHTMLTxtRange nextParagraph = selected.duplicate();
			nextParagraph.setEndPoint("EndToEnd", allText);

			var prevText = (prevParagraph.text != null) ? prevParagraph.text : string.Empty;
			var nextText = (nextParagraph.text != null) ? nextParagraph.text : string.Empty;

			var fullText = prevText + nextText;
			var textInsertionPoint = prevText.Length;
			int textStartIndex;
			int textLength;

			var text = DictationTextProcessing.GetPreviousParagraph(fullText, textInsertionPoint, true, out textStartIndex, out textLength);
			if (string.IsNullOrEmpty(text))
				return null;

			var result = FindText(text, FindTextFlags.MatchPartialWords);
			return result;
		}

		private void RestoreSelectionBeforeCorrection()
		{
			var canRestore = CanRestoreSelectionBeforeCorrection();
			if (canRestore)
			{
				_selBeforeCorrection.select();
			}
			// State is always cleared, so a second restore or cancel does nothing.
			ResetSelectionBeforeCorrection();
		}

		/// <summary>
		/// The earlier selection is restored only when it lies outside the corrected range. If it
		/// was inside, the correction replaced the text it pointed at.
		/// </summary>
		private bool CanRestoreSelectionBeforeCorrection()
		{
			if (_selBeforeCorrection == null || _selToBeCorrectedText == null)
			{
				return false;
			}

			var inRange = _selToBeCorrectedText.inRange(_selBeforeCorrection);
			if (inRange)
			{
				return false;
			}

			return true;
		}

		private void ResetSelectionBeforeCorrection()
		{
			_selBeforeCorrection = null;
			_selToBeCorrectedText = null;
		}

		/// <summary>
		/// Keystrokes are used only when the target window has focus and its top window title
		/// contains "athena".
		/// </summary>
		private bool UseSendKeysToInsertText
		{
			get
			{
				return (_dictationAppWin.IsFocused() && _isAthena);
			}
		}

		/// <summary>
		/// Every MSHTML call must run on the dedicated browser thread. Calls already on that thread
		/// run inline, so nested calls such as DoInsertCorrection calling DoInsertText2 do not
		/// marshal again.
		/// </summary>
		private void ExecuteMethod(ThreadHelper.Method method)
		{
            // ReSharper disable once InconsistentlySynchronizedField
            if (Thread.CurrentThread.ManagedThreadId == _mshtmlThread.Id)
            {
                method();
                return;
            }


		    // When marshalling from another thread, the document and active text are looked up
		    // again before the method runs, so _activeText is replaced on every cross-thread call.
		    // Nested calls skip this and reuse the current value.
		    ThreadHelper.Method recreateAndInvokeMethod = () =>
		    {
		        var htmlDoc = MsHtml.GetDocument(_dictationWindow);

                _activeText = MsHtml.GetActiveText(htmlDoc);

		        method();
		    };

            _mshtmlThread.ExecuteMethod(recreateAndInvokeMethod);
		}

		#endregion Private Methods
	}
}
