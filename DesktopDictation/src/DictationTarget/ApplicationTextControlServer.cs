using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Security;
using FluencyDirect.TextControlServer;

namespace DesktopDictation.DictationTarget
{
    /// TextControlServer application.
    public class ApplicationTextControlServer : ApplicationBase
    {
        /// TextControl that is wrapped by this Application
        private TextControl _textControl;

        #region Selection Before Correction

        /// Selection start before correction was applied.
        private int _selStartBeforeCorrection;
        /// Selection end before correction was applied.
        private int _selEndBeforeCorrection;
        /// Selection start of text to be corrected.
        private int _selStartToBeCorrectedText;
        /// Selection end of text to be corrected.
        private int _selEndToBeCorrectedText;
        /// Text to be corrected;
        private string _toBeCorrectedText;

        #endregion Selection Before Correction

        #region Static Methods

        //---------------------------------------------------------------------
        // Returns an instance of this Application if applicable.
        //---------------------------------------------------------------------
        public static IApplicationTextField GetInstance(AppWindow dictationAppWin,
            TextControlServer textControlServer)
        {
            // Any failure while probing the window or the server is logged and reported as null,
            // so callers only see "applicable" or "not applicable" and never an exception.
            try
            {
                // check if dictation window handle is valid
                if (!IsValidAppWin(dictationAppWin))
                    return null;

                // check TextControlServer for null reference
                if (textControlServer == null)
                    return null;

                // get the session id of the text control
                string sessionId = string.Empty;
                // The text control server exposes a message-only window of this class. Its session
                // id is only read when that window belongs to the same process as the dictation
                // window; otherwise sessionId stays empty and the method returns null below.
                IntPtr tcsRemoteHandle =
                    User32.FindWindowEx(User32.HWND_MESSAGE, IntPtr.Zero,
                    "TextControlServer_TextControl", null);
                if (tcsRemoteHandle != IntPtr.Zero &&
                    (dictationAppWin.GetProcessId() == new AppWindow(tcsRemoteHandle).GetProcessId()))
                {
                    // The buffer holds at most 50 characters, so a longer session id comes back
                    // cut short and will not match a registered one.
                    int textLength = 50;
                    StringBuilder sessionIdSb = new StringBuilder(textLength);
                    // message that requests the session id
                    IntPtr nTextLength = User32.SendMessage(
                        tcsRemoteHandle,
                        13u,
                        new IntPtr(textLength),
                        sessionIdSb);

                    // The reply value is capped at the buffer size so ToString never reads past
                    // the 50 characters the buffer holds. A negative reply makes ToString throw,
                    // and the catch below turns that into a null result.
                    sessionId = sessionIdSb.ToString(0, Math.Min(textLength, nTextLength.ToInt32()));
                }

                // check if the text control with the specified session id is registered
                if (string.IsNullOrEmpty(sessionId) || !textControlServer.IsTextControlRegistered(sessionId))
                {
                    // An empty id means no matching window was found, which is common and not
                    // logged. Only a found but unregistered id is logged.
                    if (!string.IsNullOrEmpty(sessionId))
                        Logging.writeLine(string.Format("ApplicationTextControlServer::GetInstance sessionId='{0}' is not registered",
                           sessionId));
                    return null;
                }

                // get the text control
                TextControl textControl = (TextControl)textControlServer.GetTextControl(sessionId);
                if (textControl == null)
                    return null;

                // create the instance
                ApplicationTextControlServer appTextControlServer =
                    new ApplicationTextControlServer(dictationAppWin, textControl);

                return appTextControlServer;
            }
            catch (Exception ex)
            {
                Logging.writeLine("ApplicationTextControlServer::GetInstance exception", ex);
                return null;
            }
        }

        #endregion Static Methods

        #region Constructors

        //---------------------------------------------------------------------
        // Constructor
        //---------------------------------------------------------------------
        protected ApplicationTextControlServer(AppWindow dictationAppWin, TextControl textControl)
            : base(dictationAppWin)
        {
            // initialize
            _textControl = textControl;
            // IgnoreUnchangedFocus is false, so a focus event is not skipped just because focus
            // stayed on the same window.
            IsTargetWindowSupported = true;
            IgnoreUnchangedFocus = false; 
        }

        #endregion Constructors

        #region Core Implementation

        //---------------------------------------------------------------------
        // Inserts the specified text and returns the result.
        //---------------------------------------------------------------------
        protected override InsertTextResult DoInsertText2(
            string leftContext, string adjustedLeftContext,
            string text, string adjustedText,
            string rightContext, string adjustedRightContext,
            int leftWordCount, int rightWordCount)
        {
            // insert the text
            InsertText(adjustedText);

            // if the text hasn't been transformed, and it ends with multiple spaces,
            // TextControl removes the extra spaces after the insertion.
            // We want to get context as if those trailing spaces were retained.
            // So, move the selection to the end of text including those trailing spaces.

            int numTrailingSpaces = DictationTextProcessing.GetNumTrailingSpaces(adjustedText);
            // Moves the caret back over the trailing spaces of the inserted text. For example,
            // with "word  " (2 trailing spaces) and the caret at 20 after insertion, the caret is
            // set to 18.
            if (numTrailingSpaces > 0)
            {
                int selStart, selEnd;
                GetSelection(out selStart, out selEnd);
                int caretPos = selStart - numTrailingSpaces;
                SetSelection(caretPos, caretPos);
            }

            // we don't know how many words were inserted, and TextControl doesn't
            // support a transaction log, so use grammar words + 1. 
            // If the inserted text has more words that this number, the adjustment will be done anyway.

            leftWordCount = Math.Max(
                DictationTextProcessing.GetWords(adjustedText).Length + 1,
                leftWordCount);

            // get the context
            InsertTextResult itResult = new InsertTextResult();
            itResult.InsertedText = adjustedText;
            // Context is read after the caret adjustment above, so it is measured from the moved
            // caret position.
            itResult.Context = DoGetContext(leftWordCount, rightWordCount);
            
            return itResult;
        }

        //---------------------------------------------------------------------
        // Inserts a correction.
        // adjustedLeftContext, adjustedText and adjustedRightContext include transformations for smart spacing, etc.
        // Notes:
        // In addition to CorrectionManager.Correct which calls this method,
        // the correction window also calls this method directly to
        // do automatic correction without really selecting the text.
        //---------------------------------------------------------------------
        protected override void DoInsertCorrection(
            string leftContext, string adjustedLeftContext,
            string text, string adjustedText,
            string rightContext, string adjustedRightContext)
        {
            // insert the text
            InsertText(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext);

            // restore selection before correction was applied
            RestoreSelectionBeforeCorrection(leftContext, adjustedLeftContext, _toBeCorrectedText,
                adjustedText, rightContext, adjustedRightContext);
        }

        //---------------------------------------------------------------------
        // Cancels the correction that was set for SelectText call.
        //---------------------------------------------------------------------
        protected override void DoCancelCorrection()
        {
            // With all contexts empty, no length adjustment applies. The saved selection is put
            // back as is when it lies outside the corrected text, and the saved state is always
            // cleared.
            RestoreSelectionBeforeCorrection();
        }

        //---------------------------------------------------------------------
        // Gets the left context.
        //---------------------------------------------------------------------
        protected override string DoGetLeftContext(int wordCt)
        {
            string leftContext = _GetLeftContext(wordCt);
            return leftContext;
        }

        //---------------------------------------------------------------------
        // Gets the right context.
        //---------------------------------------------------------------------
        protected override string DoGetRightContext(int wordCt)
        {
            string rightContext = _GetRightContext(wordCt);
            return rightContext;
        }

        //---------------------------------------------------------------------
        // Gets the selected text.
        //---------------------------------------------------------------------
        protected override string DoGetSelectedText()
        {
            string selectedText = _GetSelectedText();
            return selectedText;
        }

        //---------------------------------------------------------------------
        // Gets the selectable text. Returns null if not supported.
        //---------------------------------------------------------------------
        protected override string DoGetSelectableText()
        {
            string selectableText = getAllText();

            // if the size is too big, get a portion of text with fixed length.
            if (selectableText.Length > MAX_SELECTABLE_TEXT_LENGTH)
            {
                int selStart = 0;
                int selEnd = 0;
                GetSelection(out selStart, out selEnd);

                selectableText = DictationTextProcessing.GetSelectableText(selectableText,
                    selStart, selEnd, MAX_SELECTABLE_TEXT_LENGTH);
            }

            return selectableText;
        }

        //---------------------------------------------------------------------
        // Makes and returns the specified text the current selection.
        //---------------------------------------------------------------------
        protected override string DoSelectText(string text)
        {
            try
            {
                // reset selection
                ResetSelectionBeforeCorrection();
                if (string.IsNullOrEmpty(text))
                    return null;

                // save the original selection
                int selStart = 0; ;
                int selEnd = 0;
                GetSelection(out selStart, out selEnd);
                // The selection before this call is saved so it can be restored once the
                // correction is inserted or cancelled.
                _selStartBeforeCorrection = selStart;
                _selEndBeforeCorrection = selEnd;

                int textStart;
                int textEnd;
                bool textFound = FindText(text, out textStart, out textEnd);
                if (textFound)
                {
                    _selStartToBeCorrectedText = textStart;
                    _selEndToBeCorrectedText = textEnd;
                    // The found range and text are kept together. RestoreSelectionBeforeCorrection
                    // compares the saved selection against this range to decide whether and how to
                    // move it.
                    _toBeCorrectedText = text;

                    SetSelection(textStart, textEnd);

                    return text;
                }
                else
                {
                    // Not found: the saved state is cleared again so a later cancel does not move
                    // the selection.
                    ResetSelectionBeforeCorrection();
                    
                    return null;
                }
            }
            catch 
            {
                // On any exception the saved state is cleared before rethrowing, so the correction
                // state never points at a selection that was not made.
                ResetSelectionBeforeCorrection();
                throw;
            }
        }

        //---------------------------------------------------------------------
        // Selects all of the editable text.
        //---------------------------------------------------------------------
        protected override void DoSelectAll()
        {
            // The end of -1 reaches the control as a length of -1 (from -1 - 0).
            SetSelection(0, -1);
        }

        //---------------------------------------------------------------------
        // Unselects the current selected text. Puts the caret at the end of current selection.
        //---------------------------------------------------------------------
        protected override void DoUnselectText()
        {
            // get the selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);
            // move caret to the end of current selection
            SetSelection(selEnd, selEnd);
        }

        //---------------------------------------------------------------------
        // Selects the next occurence of the specified text and returns the 
        // text if it was selected, otherwise, null.
        //---------------------------------------------------------------------
        protected override string DoSelectNext()
        {
            // get the selected text
            string selectedText = GetSelectedText();

            // if no selected text, return null
            if (string.IsNullOrEmpty(selectedText))
                return null;

            // if selection isn't empty move caret to the end of selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);
            // The caret is collapsed to the selection end first, because FindText searches
            // relative to the current selection. Otherwise the text already selected could be
            // found again.
            SetSelection(selEnd, selEnd);

            int textStart;
            int textEnd;
            // Searches only to the right of the caret.
            bool textFound = FindText(selectedText, false, true, out textStart, out textEnd);

            if (textFound)
            {
                SetSelection(textStart, textEnd);

                return selectedText;
            }

            return null;
        }

        //---------------------------------------------------------------------
        // Selects the previous occurence of the specified text and returns the 
        // text if it was selected, otherwise, null.
        //---------------------------------------------------------------------
        protected override string DoSelectPrevious()
        {
            // get the selected text
            string selectedText = GetSelectedText();

            // if no selected text, return null
            if (string.IsNullOrEmpty(selectedText))
                return null;

            // if selection isn't empty move caret to the beginning of selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);
            // The caret is collapsed to the selection start so the backward search does not match
            // the current selection itself.
            SetSelection(selStart, selStart);

            int textStart;
            int textEnd;
            // Searches only to the left of the caret.
            bool textFound = FindText(selectedText, true, false, out textStart, out textEnd);

            if (textFound)
            {
                SetSelection(textStart, textEnd);

                return selectedText;
            }

            return null;
        }

        //---------------------------------------------------------------------
        // Selects the next few words starting from the end of the current selection
        // and returns the text of the selection if there was one, otherwise, null.
        //---------------------------------------------------------------------
        protected override string DoSelectNextWord(int wordCount)
        {
            // make the end of current selection the starting point to get the next words
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);
            // The end of the selection becomes the caret before the text is read. GetNextWords
            // starts counting from that position.
            SetSelection(selEnd, selEnd);

            // get all of the editable text
            string allText = getAllText();

            int nextSelStart = 0;
            int nextSelEnd = 0;
            // The returned positions index into the full text, which matches the control's
            // positions because getAllText requests all text (-1).
            string nextWord = DictationTextProcessing.GetNextWords(allText, selEnd, wordCount, true,
                out nextSelStart, out nextSelEnd);

            // if a word was found, select it
            if (!string.IsNullOrEmpty(nextWord))
            {
                SetSelection(nextSelStart, nextSelEnd);
            }

            return nextWord;
        }

        //---------------------------------------------------------------------
        // Selects the previous few words just before the start of the current selection
        // and returns the text of the selection if there was one, otherwise, null.
        //---------------------------------------------------------------------
        protected override string DoSelectPreviousWord(int wordCount)
        {
            // make the start of current selection the ending point to get previous words
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);
            // The selection start becomes the caret, and previous words are counted backward from
            // it.
            SetSelection(selStart, selStart);

            // get all of the editable text
            string allText = getAllText();

            int previousSelStart = 0;
            int previousSelEnd = 0;
            string previousWord = DictationTextProcessing.GetPreviousWords(allText, selStart, wordCount, true,
                out previousSelStart, out previousSelEnd);

            // if a word was found, select it
            if (!string.IsNullOrEmpty(previousWord))
            {
                SetSelection(previousSelStart, previousSelEnd);
            }

            return previousWord;
        }

        //---------------------------------------------------------------------
        // Selects the current sentence, if not already selected,
        // or the next sentence if the current one is already selected.
        // Returns the text that is selected, null if there is no text selected.
        //---------------------------------------------------------------------
        protected override string DoSelectCurrentSentence()
        {
            // get the selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // get the editable text
            string allText = getAllText();

            // get the sentence
            int sentenceStart = 0;
            int sentenceEnd = 0;
            // The search starts at the selection end. If the current sentence is already selected,
            // the lookup can land on the following sentence, as the header describes.
            string sentence = DictationTextProcessing.GetCurrentSentence(allText, selEnd, true,
                out sentenceStart, out sentenceEnd);

            // if a sentence was found select it
            if (!string.IsNullOrEmpty(sentence))
            {
                SetSelection(sentenceStart, sentenceEnd);
                return sentence;
            }

            // sentence was not found, put the caret back at the end of previous selection
            SetSelection(selEnd, selEnd);

            return null;
        }

        //---------------------------------------------------------------------
        // Selects the next sentence.
        // Returns the text that is selected, null if there is no text selected.
        //---------------------------------------------------------------------
        protected override string DoSelectNextSentence()
        {
            // get the selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // get the editable text
            string allText = getAllText();

            // get the sentence
            int sentenceStart = 0;
            int sentenceEnd = 0;
            string sentence = DictationTextProcessing.GetNextSentence(allText, selEnd, true,
                out sentenceStart, out sentenceEnd);

            // if a sentence was found select it
            if (!string.IsNullOrEmpty(sentence))
            {
                SetSelection(sentenceStart, sentenceEnd);
                return sentence;
            }

            // sentence was not found, put the caret back at the end of previous selection
            SetSelection(selEnd, selEnd);

            return null;
        }

        //---------------------------------------------------------------------
        // Selects the previous sentence.
        // Returns the text that is selected, null if there is no text selected.
        //---------------------------------------------------------------------
        protected override string DoSelectPreviousSentence()
        {
            // get the selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // get the editable text
            string allText = getAllText();

            // get the sentence
            int sentenceStart = 0;
            int sentenceEnd = 0;
            // Previous sentences are searched from the selection start, not the end.
            string sentence = DictationTextProcessing.GetPreviousSentence(allText, selStart, true,
                out sentenceStart, out sentenceEnd);

            // if a sentence was found select it
            if (!string.IsNullOrEmpty(sentence))
            {
                SetSelection(sentenceStart, sentenceEnd);
                return sentence;
            }

            // sentence was not found, put the caret back at the beginning of previous selection
            SetSelection(selStart, selStart);

            return null;
        }

        //---------------------------------------------------------------------
        // Selects the current paragraph, if not already selected,
        // or the next paragrpah if the current one is already selected.
        // Returns the text that is selected, null if there is no text selected.
        //---------------------------------------------------------------------
        protected override string DoSelectCurrentParagraph()
        {
            // get the selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // get the editable text
            string allText = getAllText();

            // get the paragraph
            int paragraphStart = 0;
            int paragraphEnd = 0;
            string paragraph = DictationTextProcessing.GetCurrentParagraph(allText, selEnd, true,
                out paragraphStart, out paragraphEnd);

            // if a paragraph was found select it
            if (paragraph != string.Empty)
            {
                SetSelection(paragraphStart, paragraphEnd);
                return paragraph;
            }

            // paragraph was not found, put the caret back at the end of previous selection
            SetSelection(selEnd, selEnd);

            return null;
        }

        //---------------------------------------------------------------------
        // Selects the next paragraph.
        // Returns the text that is selected, null if there is no text selected.
        //---------------------------------------------------------------------
        protected override string DoSelectNextParagraph()
        {
            // get the selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // get the editable text
            string allText = getAllText();

            // get the paragraph
            int paragraphStart = 0;
            int paragraphEnd = 0;
            string paragraph = DictationTextProcessing.GetNextParagraph(allText, selEnd, true,
                out paragraphStart, out paragraphEnd);

            // if a paragraph was found select it
            if (paragraph != string.Empty)
            {
                SetSelection(paragraphStart, paragraphEnd);
                return paragraph;
            }

            // paragraph was not found, put the caret back at the end of previous selection
            SetSelection(selEnd, selEnd);

            return null;
        }

        //---------------------------------------------------------------------
        // Selects the previous paragraph.
        // Returns the text that is selected, null if there is no text selected.
        //---------------------------------------------------------------------
        protected override string DoSelectPreviousParagraph()
        {
            // get the selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // get the editable text
            string allText = getAllText();

            // get the paragraph
            int paragraphStart = 0;
            int paragraphEnd = 0;
            string paragraph = DictationTextProcessing.GetPreviousParagraph(allText, selStart, true,
                out paragraphStart, out paragraphEnd);

            // if a paragraph was found select it
            if (paragraph != string.Empty)
            {
                SetSelection(paragraphStart, paragraphEnd);
                return paragraph;
            }

            // paragraph was not found, put the caret back at the beginning of previous selection
            SetSelection(selStart, selStart);

            return null;
        }

        //---------------------------------------------------------------------
        // Sets the current selection just before the specified text.
        //---------------------------------------------------------------------
        protected override void DoInsertBefore(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;

            int textStart;
            int textEnd;
            bool textFound = FindText(text, out textStart, out textEnd);
            if (textFound)
            {
                // The caret goes to the start of the match. Nothing changes when the text is not
                // found in either direction.
                SetSelection(textStart, textStart);
            }
        }

        //---------------------------------------------------------------------
        // Sets the current selection just after the specified text.
        //---------------------------------------------------------------------
        protected override void DoInsertAfter(string text)
        {
            if (string.IsNullOrEmpty(text))
                return;

            int textStart;
            int textEnd;
            bool textFound = FindText(text, out textStart, out textEnd);
            if (textFound)
            {
                // The caret goes to the end of the match.
                SetSelection(textEnd, textEnd);
            }
        }

        //---------------------------------------------------------------------
        // Moves the caret to the beginning of current sentence.
        // If there is no sentence, moves the caret to the current selection start.
        //---------------------------------------------------------------------
        protected override void DoMoveToBeginningOfSentence()
        {
            // get the selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // get the editable text
            string allText = getAllText();

            // find the current sentence
            int sentenceStart = 0;
            int sentenceEnd = 0;
            // The current sentence is looked up from the selection start, so the caret lands at
            // the start of the sentence holding the start of the selection.
            string sentence = DictationTextProcessing.GetCurrentSentence(allText, selStart, true,
                out sentenceStart, out sentenceEnd);

            if (sentence != string.Empty)
            {
                // move caret to the beginning of current sentence
                SetSelection(sentenceStart, sentenceStart);
                return;
            }
            // move caret back at the beginning of previous selection
            SetSelection(selStart, selStart);
        }

        //---------------------------------------------------------------------
        // Moves the caret to the end of current sentence.
        // If there is no sentence, moves the caret to the current selection end.
        //---------------------------------------------------------------------
        protected override void DoMoveToEndOfSentence()
        {
            // get the selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // get the editable text
            string allText = getAllText();

            // find the current sentence
            int sentenceStart = 0;
            int sentenceEnd = 0;
            // The current sentence is looked up from the selection end, so the caret lands at the
            // end of the sentence holding the end of the selection.
            string sentence = DictationTextProcessing.GetCurrentSentence(allText, selEnd, true,
                out sentenceStart, out sentenceEnd);

            if (sentence != string.Empty)
            {
                // move caret to the end of current sentence
                SetSelection(sentenceEnd, sentenceEnd);
                return;
            }
            // move caret back at the end of previous selection
            SetSelection(selEnd, selEnd);
        }

        //---------------------------------------------------------------------
        // Moves the caret to the beginning of current paragraph.
        //---------------------------------------------------------------------
        protected override void DoMoveToBeginningOfParagraph()
        {
            // find the previous paragraph mark
            int paragraphStart = 0;
            int paragraphEnd = 0;
            // A carriage return is treated as the paragraph mark in this control's text.
            string paragraphPattern = "\r";  // new paragraph mark
            // Searches only to the left. The caret goes just after the mark, which is the start of
            // the paragraph, or to 0 when no mark precedes it.
            bool paragraphFound = FindText(paragraphPattern, true, false, out paragraphStart, out paragraphEnd);

            // if a paragraph mark was found move the selection just after it,
            // otherwise, move the selection to the beginning of editable text.
            int selPos = paragraphFound ? paragraphEnd : 0;
            SetSelection(selPos, selPos);
        }

        //---------------------------------------------------------------------
        // Moves the caret to the end of current paragraph.
        //---------------------------------------------------------------------
        protected override void DoMoveToEndOfParagraph()
        {
            // find the current paragraph
            int paragraphStart = 0;
            int paragraphEnd = 0;
            string paragraphPattern = "\r";  // new paragraph mark
            // Searches only to the right. The caret goes just before the next mark, or to the end
            // of the text when there is none.
            if (FindText(paragraphPattern, false, true, out paragraphStart, out paragraphEnd))
                SetSelection(paragraphStart, paragraphStart);
            else
            {
                int textLength = GetTextLength();
                SetSelection(textLength, textLength);
            }
        }

        //---------------------------------------------------------------------
        // Moves the caret to the beginning of first paragraph.
        //---------------------------------------------------------------------
        protected override void DoMoveToBeginningOfDocument()
        {
            // move the selection to the beginning of editable text.
            SetSelection(0, 0);
        }

        //---------------------------------------------------------------------
        // Moves the caret to the end of last paragraph.
        //---------------------------------------------------------------------
        protected override void DoMoveToEndOfDocument()
        {
            // get the text length
            int textLength = GetTextLength();
            SetSelection(textLength, textLength);
        }

        //---------------------------------------------------------------------
        // Selects the next few words starting from the end of the current selection
        // and deletes them.
        //---------------------------------------------------------------------
        protected override void DoDeleteNextWord(int wordCount)
        {
            // make the end of current selection the starting point to get the next words
            int leftContextSelStart = 0;
            int leftContextSelEnd = 0;
            GetSelection(out leftContextSelStart, out leftContextSelEnd);
            SetSelection(leftContextSelEnd, leftContextSelEnd);

            // get all of the editable text
            string allText = getAllText();

            int nextSelStart = 0;
            int nextSelEnd = 0;
            int numTrailingSpaces = 0;
            // DeleteNextWords returns text that replaces the range instead of a plain deletion
            // when spacing around the deleted words has to change. It also returns how many
            // trailing spaces that replacement ends with.
            string reducedText = DictationTextProcessing.DeleteNextWords(allText, leftContextSelEnd, wordCount,
                out nextSelStart, out nextSelEnd, out numTrailingSpaces, NumSpacesAfterSentence);

            // if words were found, select and delete them
            if (nextSelStart >= 0 && nextSelEnd > nextSelStart)
            {
                SetSelection(nextSelStart, nextSelEnd);

                // if there were any adjustments to the text because of the deleted words,
                // replicate the text after deletion
                if (reducedText != string.Empty)
                {
                    InsertText(reducedText);
                    GetSelection(out leftContextSelStart, out leftContextSelEnd);
                    // After the replacement text is inserted, the caret sits after it. It is moved
                    // back over the trailing spaces. For example, with the caret at 30 and 1
                    // trailing space, the caret goes to 29.
                    int caretPos = leftContextSelStart - numTrailingSpaces;
                    SetSelection(caretPos, caretPos);
                }
                else  // no adjustments, just delete the selection
                {
                    DeleteSelection();
                }
            }
        }

        //---------------------------------------------------------------------
        // Selects the previous few words just before the start of the current selection
        // and deletes them.
        //---------------------------------------------------------------------
        protected override void DoDeletePreviousWord(int wordCount)
        {
            // make the start of current selection the ending point to get previous words
            int leftContextSelStart = 0;
            int leftContextSelEnd = 0;
            GetSelection(out leftContextSelStart, out leftContextSelEnd);
            SetSelection(leftContextSelStart, leftContextSelStart);

            // get all of the editable text
            string allText = getAllText();

            int previousSelStart = 0;
            int previousSelEnd = 0;
            int numTrailingSpaces = 0;
            // The same replacement rules apply as for next words, but counting runs backward from
            // the selection start.
            string reducedText = DictationTextProcessing.DeletePreviousWords(allText, leftContextSelStart,
                wordCount, out previousSelStart, out previousSelEnd, out numTrailingSpaces, 
                NumSpacesAfterSentence);

            // if words were found, select and delete them
            if (previousSelStart >= 0 && previousSelEnd > previousSelStart)
            {
                SetSelection(previousSelStart, previousSelEnd);

                // if there were any adjustments to the text because of the deleted words,
                // replicate the text after deletion
                if (reducedText != string.Empty)
                {
                    InsertText(reducedText);
                    GetSelection(out leftContextSelStart, out leftContextSelEnd);
                    // The caret is moved back over the replacement's trailing spaces, so it sits
                    // where the deleted words began.
                    int caretPos = leftContextSelStart - numTrailingSpaces;
                    SetSelection(caretPos, caretPos);
                }
                else  // no adjustments, just delete the selection
                {
                    DeleteSelection();
                }
            }
        }

        //---------------------------------------------------------------------
        // Deletes current sentence, if there was no selection,
        // otherwise, deletes selected sentence(s).
        //---------------------------------------------------------------------
        protected override void DoDeleteCurrentSentence()
        {
            // get the current selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // move caret to the end of current selection
            SetSelection(selEnd, selEnd);

            // get the editable text
            string allText = getAllText();

            // get the current sentence
            int nextSelStart = 0;
            int nextSelEnd = 0;
            // Only the returned range is used. The returned sentence string is not used to decide
            // whether to delete.
            string sentence = DictationTextProcessing.DeleteCurrentSentence(allText, selEnd,
                out nextSelStart, out nextSelEnd);

            // if a sentence was found select and delete it
            if (nextSelStart >= 0 && nextSelEnd > nextSelStart)
            {
                SetSelection(nextSelStart, nextSelEnd);
                DeleteSelection();
            }
        }

        //---------------------------------------------------------------------
        // Deletes next sentence.
        //---------------------------------------------------------------------
        protected override void DoDeleteNextSentence()
        {
            // get the current selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // move caret to the end of current selection
            SetSelection(selEnd, selEnd);

            // get the editable text
            string allText = getAllText();

            // get the next sentence
            int nextSelStart = 0;
            int nextSelEnd = 0;
            string sentence = DictationTextProcessing.DeleteNextSentence(allText, selEnd,
                out nextSelStart, out nextSelEnd);

            // if a sentence was found select and delete it
            if (nextSelStart >= 0 && nextSelEnd > nextSelStart)
            {
                SetSelection(nextSelStart, nextSelEnd);
                DeleteSelection();
            }
        }

        //---------------------------------------------------------------------
        // Deletes previous sentence.
        //---------------------------------------------------------------------
        protected override void DoDeletePreviousSentence()
        {
            // get the current selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // move caret to the beginning of current selection
            SetSelection(selStart, selStart);

            // get the editable text
            string allText = getAllText();

            // get the previous sentence
            int nextSelStart = 0;
            int nextSelEnd = 0;
            // Searches backward from the selection start, where the caret was collapsed.
            string sentence = DictationTextProcessing.DeletePreviousSentence(allText, selStart,
                out nextSelStart, out nextSelEnd);

            // if a sentence was found select and delete it
            if (nextSelStart >= 0 && nextSelEnd > nextSelStart)
            {
                SetSelection(nextSelStart, nextSelEnd);
                DeleteSelection();
            }
        }

        //---------------------------------------------------------------------
        // Deletes current paragraph, if there was no selection,
        // otherwise, deletes selected paragraph(s).
        //---------------------------------------------------------------------
        protected override void DoDeleteCurrentParagraph()
        {
            // get the current selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // move caret to the end of current selection
            SetSelection(selEnd, selEnd);

            // get the editable text
            string allText = getAllText();

            // get the current paragraph
            int nextSelStart = 0;
            int nextSelEnd = 0;
            string paragraph = DictationTextProcessing.DeleteCurrentParagraph(allText, selEnd,
                out nextSelStart, out nextSelEnd);

            // if a paragraph was found select and delete it
            if (nextSelStart >= 0 && nextSelEnd > nextSelStart)
            {
                SetSelection(nextSelStart, nextSelEnd);
                DeleteSelection();
            }
        }

        //---------------------------------------------------------------------
        // Deletes next paragraph.
        //---------------------------------------------------------------------
        protected override void DoDeleteNextParagraph()
        {
            // get the current selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // move caret to the end of current selection
            SetSelection(selEnd, selEnd);

            // get the editable text
            string allText = getAllText();

            // get the next paragraph
            int nextSelStart = 0;
            int nextSelEnd = 0;
            string paragraph = DictationTextProcessing.DeleteNextParagraph(allText, selEnd,
                out nextSelStart, out nextSelEnd);

            // if a paragraph was found select and delete it
            if (nextSelStart >= 0 && nextSelEnd > nextSelStart)
            {
                SetSelection(nextSelStart, nextSelEnd);
                DeleteSelection();
            }
        }

        //---------------------------------------------------------------------
        // Deletes previous paragraph.
        //---------------------------------------------------------------------
        protected override void DoDeletePreviousParagraph()
        {
            // get the current selection
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            // move caret to the beginning of current selection
            SetSelection(selStart, selStart);

            // get the editable text
            string allText = getAllText();

            // get the previous paragraph
            int nextSelStart = 0;
            int nextSelEnd = 0;
            string paragraph = DictationTextProcessing.DeletePreviousParagraph(allText, selStart,
                out nextSelStart, out nextSelEnd);

            // if a paragraph was found select and delete it
            if (nextSelStart >= 0 && nextSelEnd > nextSelStart)
            {
                SetSelection(nextSelStart, nextSelEnd);
                DeleteSelection();
            }
        }

        //---------------------------------------------------------------------
        // Cuts the current selection.
        //---------------------------------------------------------------------
        protected override void DoCutSelection()
        {
            Cut();
        }

        //---------------------------------------------------------------------
        // Copies the current selection.
        //---------------------------------------------------------------------
        protected override void DoCopySelection()
        {
            Copy();
        }

        //---------------------------------------------------------------------
        // Pastes the clipboard content after the current selection.
        //---------------------------------------------------------------------
        protected override void DoPasteSelection()
        {
            Paste();
        }

        //---------------------------------------------------------------------
        // Replaces the current selection with an empty string.
        //---------------------------------------------------------------------
        protected override void DoDeleteSelection()
        {
            _DeleteSelection();
        }

        //---------------------------------------------------------------------
        // Undoes the last action.
        //---------------------------------------------------------------------
        protected override void DoUndo()
        {
            _Undo();
        }

        //---------------------------------------------------------------------
        // Uppers the case of alpha characters in the current selection.
        //---------------------------------------------------------------------
        protected override void DoUppercaseSelection()
        {
            string text = GetSelectedText();
            // A null selection cannot reach ToUpper here, because _GetSelectedText maps null to an
            // empty string. An empty selection inserts an empty string.
            string uppercaseText = text.ToUpper();
            InsertText(uppercaseText);
        }

        //---------------------------------------------------------------------
        // Uppers the case of alpha characters in the specified text.
        //---------------------------------------------------------------------
        protected override void DoUppercase(string text)
        {
            int textStart;
            int textEnd;
            // FindText searches both directions around the current selection. The first match it
            // reports is the one that gets changed.
            bool textFound = FindText(text, out textStart, out textEnd);
            if (textFound)
            {
                // get the selection
                int selStart;
                int selEnd;
                // The selection is saved before the match is selected, so it can be put back
                // afterwards.
                GetSelection(out selStart, out selEnd);

                // select and replace the text with uppercase 
                SetSelection(textStart, textEnd);
                // The casing is applied to the spoken text, not to the text read back from the
                // control, so the matched range is replaced with an uppercased copy of the
                // argument.
                string uppercaseText = text.ToUpper();
                InsertText(uppercaseText);

                // restore the original selection
                SetSelection(selStart, selEnd);
            }
        }

        //---------------------------------------------------------------------
        // Lowers the case of alpha characters in the current selection.
        //---------------------------------------------------------------------
        protected override void DoLowercaseSelection()
        {
            string text = GetSelectedText();
            string lowercaseText = text.ToLower();
            InsertText(lowercaseText);
        }

        //---------------------------------------------------------------------
        // Lowers the case of alpha characters in the specified text.
        //---------------------------------------------------------------------
        protected override void DoLowercase(string text)
        {
            int textStart;
            int textEnd;
            bool textFound = FindText(text, out textStart, out textEnd);
            if (textFound)
            {
                // get the selection
                int selStart;
                int selEnd;
                GetSelection(out selStart, out selEnd);

                // select and replace the text with lowercase 
                SetSelection(textStart, textEnd);
                string lowercaseText = text.ToLower();
                InsertText(lowercaseText);

                // restore the original selection
                SetSelection(selStart, selEnd);
            }
        }

        //---------------------------------------------------------------------
        // Propercases the alpha characters in the current selection.
        //---------------------------------------------------------------------
        protected override void DoPropercaseSelection()
        {
            string text = GetSelectedText();

            // ToTitleCase leaves all-uppercase words unchanged, so the text is lowercased first.
            // For example, "NEW YORK" becomes "New York". The current thread's culture decides the
            // casing rules.
            string propercaseText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(
                text.ToLower());

            // replace the selection with the proper text
            InsertText(propercaseText);
        }

        //---------------------------------------------------------------------
        // Propercases the alpha characters in the specified text.
        //---------------------------------------------------------------------
        protected override void DoPropercase(string text)
        {
            int textStart;
            int textEnd;
            bool textFound = FindText(text, out textStart, out textEnd);
            if (textFound)
            {
                // get the selection
                int selStart;
                int selEnd;
                GetSelection(out selStart, out selEnd);

                // select and replace the text with propercase 
                SetSelection(textStart, textEnd);
                // Lowercasing first lets words that were all uppercase still be title-cased.
                string propercaseText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(
                    text.ToLower());
                InsertText(propercaseText);

                // restore the original selection
                SetSelection(selStart, selEnd);
            }
        }

        //---------------------------------------------------------------------
        // Toggles the Bold effect on the current selection.
        //---------------------------------------------------------------------
        protected override void DoToggleBoldOnSelection()
        {
            FormatText(TextFormat.Bold);
        }

        //---------------------------------------------------------------------
        // Toggles the Bold effect on the specifed text.
        //---------------------------------------------------------------------
        protected override void DoToggleBold(string text)
        {
            int textStart;
            int textEnd;
            bool textFound = FindText(text, out textStart, out textEnd);
            if (textFound)
            {
                // get the selection
                int selStart;
                int selEnd;
                GetSelection(out selStart, out selEnd);

                // make the text current selection and format it
                SetSelection(textStart, textEnd);
                // FormatText toggles, so running the command twice on the same text undoes the
                // first run.
                FormatText(TextFormat.Bold);

                // restore the original selection
                SetSelection(selStart, selEnd);
            }
        }

        //---------------------------------------------------------------------
        // Toggles the Italic effect on the current selection.
        //---------------------------------------------------------------------
        protected override void DoToggleItalicOnSelection()
        {
            FormatText(TextFormat.Italic);
        }

        //---------------------------------------------------------------------
        // Toggles the Italic effect on the specifed text.
        //---------------------------------------------------------------------
        protected override void DoToggleItalic(string text)
        {
            int textStart;
            int textEnd;
            bool textFound = FindText(text, out textStart, out textEnd);
            if (textFound)
            {
                // get the selection
                int selStart;
                int selEnd;
                GetSelection(out selStart, out selEnd);

                // make the text current selection and format it
                SetSelection(textStart, textEnd);
                FormatText(TextFormat.Italic);

                // restore the original selection
                SetSelection(selStart, selEnd);
            }
        }

        //---------------------------------------------------------------------
        // Toggles the Underline effect on the current selection.
        //---------------------------------------------------------------------
        protected override void DoToggleUnderlineOnSelection()
        {
            FormatText(TextFormat.Underline);
        }

        //---------------------------------------------------------------------
        // Toggles the Underline effect on the specifed text.
        //---------------------------------------------------------------------
        protected override void DoToggleUnderline(string text)
        {
            int textStart;
            int textEnd;
            bool textFound = FindText(text, out textStart, out textEnd);
            if (textFound)
            {
                // get the selection
                int selStart;
                int selEnd;
                GetSelection(out selStart, out selEnd);

                // make the text current selection and format it
                SetSelection(textStart, textEnd);
                FormatText(TextFormat.Underline);

                // restore the original selection
                SetSelection(selStart, selEnd);
            }
        }

        //---------------------------------------------------------------------
        // Scrolls the document up.
        //---------------------------------------------------------------------
        protected override void DoScrollUp()
        {
            _ScrollUp();
        }

        //---------------------------------------------------------------------
        // Scrolls the document down.
        //---------------------------------------------------------------------
        protected override void DoScrollDown()
        {
            _ScrollDown();
        }

        //---------------------------------------------------------------------
        // Scrolls the caret into view.
        //---------------------------------------------------------------------
        protected override void DoScrollCaret()
        {
            _ScrollCaret();
        }

        //---------------------------------------------------------------------
        // Gets caret rectangle in client coordinates.
        //---------------------------------------------------------------------
        protected override System.Drawing.Rectangle DoGetClientCaretRectangle()
        {
            // No caret rectangle is reported for a remote app, and Rectangle.Empty means "not
            // available" to the caller.
            if (IsRemoteApp)
                return Rectangle.Empty;

            // get the client caret rectangle in the client that is
            // a child window of the dictation window
            System.Drawing.Rectangle clientRect = System.Drawing.Rectangle.Empty;
            // The rectangle is only computed when the dictation window has focus. Otherwise
            // Rectangle.Empty is returned.
            bool windowFocused = DoesWindowHaveFocus(_dictationWindow);
            if (windowFocused)
            {
                // get the client bounds of insertion rectangle
                Rectangle insertionRectangle = GetTextInsertionRectangle();

                // convert insertion rectangle from control window client coordinates
                // to dictation top window client coordinates.
                Point clientPt1 = new Point(insertionRectangle.Left, insertionRectangle.Top);
                Point clientPt2 = new Point(insertionRectangle.Right, insertionRectangle.Bottom);
                
                // Both corners are mapped from the control window to screen coordinates and then
                // into the top window's client area. If any conversion fails, the result stays
                // Rectangle.Empty.
                if (User32.ClientToScreen(_dictationWindow, ref clientPt1) &&
                    User32.ClientToScreen(_dictationWindow, ref clientPt2) &&
                    User32.ScreenToClient(_dictationTopWindow, ref clientPt1) && 
                    User32.ScreenToClient(_dictationTopWindow, ref clientPt2))
                {
                    // Width and height come from the converted corners. For example, corners
                    // (10,20) and (12,38) give a 2 by 18 rectangle.
                    clientRect = new Rectangle(clientPt1.X, clientPt1.Y, clientPt2.X - clientPt1.X, clientPt2.Y - clientPt1.Y);
                }
            }

            return clientRect;
        }

        #endregion Core Implementation

        #region TextControlServer Methods

        //---------------------------------------------------------------------
        // Inserts the text at the current position.
        //---------------------------------------------------------------------
        private void InsertText(string text)
        {
            _textControl.InsertText(text);
        }

        //---------------------------------------------------------------------
        // Gets the specified text.
        // -1=all-text
        //---------------------------------------------------------------------
        private string GetText(int length)
        {
            string text = _textControl.GetText(length);
            // A null reply from the control becomes an empty string, so callers can use Length and
            // string methods without null checks.
            if (text == null)
                text = string.Empty;
            return text;
        }

        //---------------------------------------------------------------------
        // Gets all text in the control.
        //---------------------------------------------------------------------
        private string getAllText()
        {
            // The length -1 requests the whole text.
            string allText = GetText(-1);
            return allText;
        }

        //---------------------------------------------------------------------
        // Gets all text length in the control.
        //---------------------------------------------------------------------
        private int GetTextLength()
        {
            int textLength = _textControl.GetTextLength();
            return textLength;
        }

        //---------------------------------------------------------------------
        // Gets the given number of words before the current selection.
        //---------------------------------------------------------------------
        private string _GetLeftContext(int wordCount)
        {
            string text = _textControl.GetLeftContext(wordCount);
            if (text == null)
                text = string.Empty;
            return text;
        }

        //---------------------------------------------------------------------
        // Gets the given number of words after the current selection.
        //---------------------------------------------------------------------
        private string _GetRightContext(int wordCount)
        {
            string text = _textControl.GetRightContext(wordCount);
            if (text == null)
                text = string.Empty;
            return text;
        }

        //---------------------------------------------------------------------
        // Gets the current selection.
        //---------------------------------------------------------------------
        string _GetSelectedText()
        {
            string text = _textControl.GetSelectedText();
            if (text == null)
                text = string.Empty;
            return text;
        }

        //---------------------------------------------------------------------
        // Sets or unsets the specified format.
        //---------------------------------------------------------------------
        void FormatText(TextFormat format)
        {
            _textControl.FormatText((FluencyDirect.TextControlServer.TextFormat)format);
        }

        //---------------------------------------------------------------------
        // Gets the selection. Returns the length of the selection.
        // The start and end positions are indices to position between two
        // characters (or the beginning or end of text).
        //---------------------------------------------------------------------
        private int GetSelection(out int selStart, out int selEnd)
        {
            // The control reports a start and a length, and this wrapper turns them into start and
            // end. For example, start 5 and length 3 give an end of 8.
            int selLength;
            _textControl.GetSelection(out selStart, out selLength);
            selEnd = selStart + selLength;

            return selLength;
        }

        //---------------------------------------------------------------------
        // Sets the selection.
        //---------------------------------------------------------------------
        private void SetSelection(int selStart, int selEnd)
        {
            // This is the inverse of GetSelection: start 5 and end 8 are sent as start 5 and
            // length 3. An end before the start gives a negative length.
            int selLength = selEnd - selStart;
            _textControl.SetSelection(selStart, selLength);
        }

        //---------------------------------------------------------------------
        // Deletes the current selection.
        //---------------------------------------------------------------------
        private void _DeleteSelection()
        {
            _textControl.DeleteSelection();
        }

        //---------------------------------------------------------------------
        // Cuts the current selection.
        //---------------------------------------------------------------------
        void Cut()
        {
            _textControl.Cut();
        }

        //---------------------------------------------------------------------
        // Copies the current selection.
        //---------------------------------------------------------------------
        void Copy()
        {
            _textControl.Copy();
        }

        //---------------------------------------------------------------------
        // Pastes the clipboard content after the current selection.
        //---------------------------------------------------------------------
        void Paste()
        {
            _textControl.Paste();
        }

        //---------------------------------------------------------------------
        // Undoes the last action.
        //---------------------------------------------------------------------
        void _Undo()
        {
            _textControl.Undo();
        }

        //---------------------------------------------------------------------
        // Scrolls up.
        //---------------------------------------------------------------------
        private void _ScrollUp()
        {
            _textControl.ScrollUp();
        }

        //---------------------------------------------------------------------
        // Scrolls down.
        //---------------------------------------------------------------------
        private void _ScrollDown()
        {
            _textControl.ScrollDown();
        }

        //---------------------------------------------------------------------
        // Scrolls the caret into view.
        //---------------------------------------------------------------------
        private void _ScrollCaret()
        {
            _textControl.ScrollCaret();
        }

        //---------------------------------------------------------------------
        // Finds text and returns start and end positions of the text.
        //---------------------------------------------------------------------
        private bool FindText(string text, out int textStart, out int textEnd)
        {
            // With both directions enabled, the search is not restricted to one side of the
            // selection.
            return FindText(text, true, true, out textStart, out textEnd);
        }

        //---------------------------------------------------------------------
        // Finds text in the given direction and returns start and end positions of the text.
        //---------------------------------------------------------------------
        private bool FindText(string text, bool searchLeft, bool searchRight, 
            out int textStart, out int textEnd)
        {
            textStart = 0;
            textEnd = 0;

            string pattern = text;
            
            // selectableText is the text available to editing by the user.
            string selectableText = DoGetSelectableText();

            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);            

            // Only the selection start is passed as the anchor, so the direction flags decide
            // whether matches before or after it are accepted.
            bool textFound = DictationTextProcessing.FindText(pattern, selectableText, 
                searchLeft, searchRight, selStart, out textStart, out textEnd);
            return textFound;
        }

        //---------------------------------------------------------------------
        // Gets the text insertion rectangle in client coordinates of the client window
        // that is a child window of the dictation window.
        //---------------------------------------------------------------------
        private Rectangle GetTextInsertionRectangle()
        {
            int left = 0;
            int top = 0;
            int width = 0;
            int height = 0;

            _textControl.GetTextInsertionRectangle(out left, out top, out width, out height);

            Rectangle textRect = new Rectangle(left, top, width, height);
            return textRect;
        }

        #endregion TextControlServer Methods

        #region Selection Before Correction Methods

        //---------------------------------------------------------------------
        // Restores selection before correction was applied if possible.
        //---------------------------------------------------------------------
        private void RestoreSelectionBeforeCorrection(
            string leftContext, string adjustedLeftContext,
            string originalText, string correctedText,
            string rightContext, string adjustedRightContext)
        {
            // Restoring is skipped when the saved selection overlaps the corrected text, or falls
            // inside a context whose adjustment changed it. In every case the saved state is
            // cleared at the end.
            bool selectionCanBeRestored = CanRestoreSelectionBeforeCorrection(
                leftContext, adjustedLeftContext, rightContext, adjustedRightContext);

            if (selectionCanBeRestored)
            {
                // restore selection
                int selStart = _selStartBeforeCorrection;
                int selEnd = _selEndBeforeCorrection;

                // adjust selection
                if (_selStartBeforeCorrection > _selEndToBeCorrectedText
                    || _selEndBeforeCorrection > _selEndToBeCorrectedText)
                {
                    // Each difference counts only when both strings are non-empty. For example,
                    // correcting "colour" to "color" gives a text difference of -1, so a saved
                    // caret at 20 that lies after the correction is set to 19.
                    int leftContextDiff = (!string.IsNullOrEmpty(leftContext) && !string.IsNullOrEmpty(adjustedLeftContext))
                        ? adjustedLeftContext.Length - leftContext.Length : 0;
                    int textDiff = (!string.IsNullOrEmpty(originalText) && !string.IsNullOrEmpty(correctedText))
                        ? correctedText.Length - originalText.Length : 0;
                    int rightContextDiff = (!string.IsNullOrEmpty(rightContext) && !string.IsNullOrEmpty(adjustedRightContext))
                        ? adjustedRightContext.Length - rightContext.Length : 0;
                    if (_selStartBeforeCorrection > _selEndToBeCorrectedText)
                    {
                        selStart += leftContextDiff + textDiff + rightContextDiff;
                    }
                    if (_selEndBeforeCorrection > _selEndToBeCorrectedText)
                    {
                        selEnd += leftContextDiff + textDiff + rightContextDiff;
                    }
                }
                SetSelection(selStart, selEnd);
            }

            // The state is cleared even when nothing is restored, so one correction can never
            // restore the selection twice.
            ResetSelectionBeforeCorrection();
        }

        //---------------------------------------------------------------------
        // Restores selection before correction was applied if possible.
        //---------------------------------------------------------------------
        private void RestoreSelectionBeforeCorrection(
            string originalText, string correctedText)
        {
            RestoreSelectionBeforeCorrection(string.Empty, string.Empty,
                originalText, correctedText, string.Empty, string.Empty);
        }

        //---------------------------------------------------------------------
        // Restores selection before correction was applied if possible.
        //---------------------------------------------------------------------
        private void RestoreSelectionBeforeCorrection()
        {
            RestoreSelectionBeforeCorrection(string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty);
        }

        //---------------------------------------------------------------------
        // Returns true if selection before correction was applied can be restored.
        //---------------------------------------------------------------------
        private bool CanRestoreSelectionBeforeCorrection(
            string leftContext, string adjustedLeftContext,
            string rightContext, string adjustedRightContext)
        {
            // validate
            if (_selStartBeforeCorrection < 0 || _selEndBeforeCorrection < 0
                || _selStartToBeCorrectedText < 0 || _selEndToBeCorrectedText < 0)
                return false;

            // The contexts are placed around the corrected range. For example, with the range
            // 10..15, a left context of 4 characters covers 6..10 and a right context of 3 covers
            // 15..18.
            int leftContextStart = _selStartToBeCorrectedText - leftContext.Length;
            int leftContextEnd = _selStartToBeCorrectedText;
            int rightContextStart = _selEndToBeCorrectedText;
            int rightContextEnd = _selEndToBeCorrectedText + rightContext.Length;

            // The comparisons are strict, so a saved position exactly on a context boundary does
            // not count as inside that context.
            bool changeInLeftContext = (_selStartBeforeCorrection > leftContextStart && _selStartBeforeCorrection < leftContextEnd)
                || (_selEndBeforeCorrection > leftContextStart && _selEndBeforeCorrection < leftContextEnd);
            bool changeInRighContext = (_selStartBeforeCorrection > rightContextStart && _selStartBeforeCorrection < rightContextEnd)
                || (_selEndBeforeCorrection > rightContextStart && _selEndBeforeCorrection < rightContextEnd);

            // if there is a change in left or right contexts as a result of the adjustment
            // then the selection can't be restored at all
            if ((changeInLeftContext && leftContext != adjustedLeftContext)
                || (changeInRighContext && rightContext.Length != adjustedRightContext.Length)) 
                return false;

            // Here the bounds are inclusive, so a caret touching either end of the corrected range
            // blocks the restore, since its correct place after the edit cannot be known.
            bool selectionIntersectsToBeCorrectedText = (_selStartBeforeCorrection >= _selStartToBeCorrectedText
                    && _selStartBeforeCorrection <= _selEndToBeCorrectedText)
                || (_selEndBeforeCorrection >= _selStartToBeCorrectedText
                    && _selEndBeforeCorrection <= _selEndToBeCorrectedText);
            
            if (selectionIntersectsToBeCorrectedText)
            {
                return false;
            }

            return true;
        }

        //---------------------------------------------------------------------
        // Resets selection before correction.
        //---------------------------------------------------------------------
        private void ResetSelectionBeforeCorrection()
        {
            // Setting these to -1 makes CanRestoreSelectionBeforeCorrection return false until
            // DoSelectText saves a new selection.
            _selStartBeforeCorrection = -1;
            _selEndBeforeCorrection = -1;
            _selStartToBeCorrectedText = -1;
            _selEndToBeCorrectedText = -1;
            _toBeCorrectedText = string.Empty;
        }

        #endregion Selection Before Correction Methods
    }
}
