/*
 * Adapts the dictation text-field operations to Java windows through the Java Access Bridge.
 * Static focus callbacks keep the VM id and accessible context of the focused Java component in
 * shared static fields. Every text and selection read, and every selection change, goes through
 * that pair, while typing, deleting, clipboard and undo are sent as keystrokes to the window. Most
 * edit and navigation commands read the whole field text again, compute a range with
 * DictationTextProcessing, then set the selection and type or delete. A correction runs in two
 * steps: DoSelectText records the prior selection and the target range, and DoInsertCorrection or
 * DoCancelCorrection then restores that selection and clears the record.
 */
using System;
using DesktopDictation.DictationTarget;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Threading;

namespace DesktopDictation
{
    /// <summary>
    /// Has a protected constructor, so instances come only from GetInstance. All instances share
    /// one focused component, because the focus state below is static.
    /// </summary>
    public class ApplicationJava : ApplicationBase
    {
        /// <summary>
        /// Accessible context handle of the focused Java component, or 0 when none is known.
        /// HandleFocusGained, HandleFocusLost, reset and retrieveACWithFocus write it. Bridge reads
        /// and writes are skipped while it or _focusedVmid is 0.
        /// </summary>
        static long _focusedAc;
        /// <summary>
        /// Event object that came with the last focus-gained callback. It is held so it can be
        /// released when focus moves on or the application exits.
        /// </summary>
        static long _focusedJevent;
        /// <summary>
        /// Java VM id that goes with _focusedAc. A value of 0 also means that no focused component
        /// is known.
        /// </summary>
        static int _focusedVmid;

        /// <summary>
        /// Each callback delegate is kept in a static field, so it stays reachable while native
        /// code holds it as a function pointer. A collected delegate would crash the next callback.
        /// </summary>
        static AccessBridgeWrapper.FocusGainedDelegate _focus_gained_d = null;
        static AccessBridgeWrapper.FocusLostDelegate _focus_lost_d = null;
        static AccessBridgeWrapper.JavaShutDownDelegate _javaShutDown = null;

        /// <summary>
        /// Start of the selection as it was when DoSelectText ran. A value of -1 means that no
        /// correction is pending.
        /// </summary>
        int _selStartBeforeCorrection;
        /// <summary>
        /// End of the selection recorded with _selStartBeforeCorrection. It is -1 when no
        /// correction is pending.
        /// </summary>
        int _selEndBeforeCorrection;
        /// <summary>
        /// Start index of the text that DoSelectText found and selected for correction. It is -1
        /// when invalid.
        /// </summary>
        int _selStartToBeCorrectedText;
        /// <summary>
        /// End index of the text being corrected. RestoreSelectionBeforeCorrection shifts only the
        /// positions past this index.
        /// </summary>
        int _selEndToBeCorrectedText;
        /// <summary>
        /// The words passed to DoSelectText. DoInsertCorrection uses them as the original text when
        /// it works out the length change.
        /// </summary>
        string _toBeCorrectedText;
        /// <summary>
        /// Makes sure the missing-bridge notice is shown at most once per process, however many
        /// Java windows are tried.
        /// </summary>
        static bool _showJABInstallationMessage = true;
        
        /// <summary>
        /// Starts the bridge and registers the focus-gained, focus-lost and shutdown callbacks that
        /// keep the static focus state current. It returns false and logs the error if any bridge
        /// call throws. Registration then stops at that point, so some callbacks may not be set.
        /// </summary>
        public static bool Initialize()
        {
            bool initialized = true;

            try
            {
                // The bridge is started before any callback is registered.
                AccessBridgeWrapper.Windows_run();
                _focus_gained_d = new AccessBridgeWrapper.FocusGainedDelegate(HandleFocusGained);
                AccessBridgeWrapper.setFocusGainedFP(_focus_gained_d);
                _focus_lost_d = new AccessBridgeWrapper.FocusLostDelegate(HandleFocusLost);
                AccessBridgeWrapper.setFocusLostFP(_focus_lost_d);
                _javaShutDown = new AccessBridgeWrapper.JavaShutDownDelegate(HandleJavaShutDown);
                AccessBridgeWrapper.setJavaShutdownFP(_javaShutDown);
             }
             catch (Exception ex)
             {
                 initialized = false;
                 Logging.writeLine("ApplicationJava::Initialize exception", ex);
             }

             return initialized; 
         }

        #region Constructor and GetInstance methods

        /// <summary>
        /// Marks RTF, target-window and screen-scraping support as off for Java fields. It starts
        /// the focused-context lookup in the background and clears any recorded correction state.
        /// </summary>
        protected ApplicationJava(AppWindow dictationAppWin)
            : base(dictationAppWin)
        {
            IsRtfSupported = false;
            IsTargetWindowSupported = false;
            IsScreenScrapingEnabled = false;
            Action acRetrieverAction = () => 
            {
                // Fills the static focus fields directly by polling, so a context is available
                // even if no focus-gained callback has arrived yet.
                retrieveACWithFocus(dictationAppWin);
            };
            // Started asynchronously so GetInstance does not block for up to 2 s. EndInvoke is
            // called to complete the async call; anything the retrieval threw is logged there.
            acRetrieverAction.BeginInvoke(iar =>
            {
                try
                {
                    acRetrieverAction.EndInvoke(iar);
                }
                catch (Exception ex)
                {
                    Logging.writeLine("ApplicationJava::retrieveACWithFocus exception", ex);
                }
            } , null);

            // Sets every correction position to -1, so a fresh instance never restores a stale
            // selection.
            ResetSelectionBeforeCorrection();
        }

        /// <summary>
        /// Returns null for an invalid window, a window that is not Java, or a machine where the
        /// bridge probe throws. It also returns null if constructing the instance throws, because
        /// the exception is logged and the instance is never assigned.
        /// </summary>
        public static IApplicationTextField GetInstance(AppWindow dictationAppWin)
        {
            ApplicationJava instance = null;
            try
            {
                if (!IsValidAppWin(dictationAppWin))
                    return null;

                if (!dictationAppWin.IsJavaWindow())
                    return null;

                if (!isJABInstalled(dictationAppWin))
                {
                    // The static flag is cleared before the message is shown, so later calls
                    // return null silently.
                    if (_showJABInstallationMessage == true)
                    {
                        _showJABInstallationMessage = false;
                        ApplicationMonitor.ShowMessage(1003, null, "Dictation support for Java applications requires the Java Access Bridge be installed.", ApplicationMonitor.NotificationLevel.Info);
                    }
                    return null;
                }

                instance = new ApplicationJava(dictationAppWin);
            }
            catch (Exception ex)
            {
                Logging.writeLine("ApplicationJava::GetInstance exception", ex);
            }

            return instance;
        }
        #endregion // Constructor and GetInstance methods

        #region "Insert" methods
        /// <summary>
        /// Types the dictated text. When the neighbouring words were re-cased or re-spaced, it
        /// first widens the selection over them so one keystroke run replaces them too. Afterwards
        /// it puts the caret back before the right context and builds the new context from the
        /// caret. The leftWordCount argument is ignored and recomputed from the inserted words.
        /// </summary>
        protected override InsertTextResult DoInsertText2(string leftContext, string adjustedLeftContext, string text, 
            string adjustedText, string rightContext, string adjustedRightContext, int leftWordCount, int rightWordCount)
        {
            string textToInsert = adjustedText;
            bool leftChanged = (leftContext != adjustedLeftContext);
            bool rightChanged = (rightContext != adjustedRightContext);
            int selStart = 0, selEnd = 0;

            if (leftChanged || rightChanged)
            {
                // Example: caret at 10, leftContext "the" (3 chars) adjusted to "The". Then
                // selStart becomes 7, the range 7..10 is selected, and "The" plus the text is
                // typed over it.
                GetSelection(out selStart, out selEnd);

                if (leftChanged)
                {
                    selStart -= leftContext.Length;
                    textToInsert = adjustedLeftContext + textToInsert;
                }

                if (rightChanged)
                {
                    // Right context is handled the same way at the other end. selEnd grows by
                    // rightContext.Length, and the adjusted right context is appended to what is
                    // typed.
                    selEnd += rightContext.Length;
                    textToInsert = textToInsert + adjustedRightContext;
                }

                // The selection must cover the old context before typing, or the adjusted context
                // would be added next to the old one instead of replacing it.
                SetSelection(selStart, selEnd);
            }
            
            InsertText(textToInsert);

            // Typing leaves the caret after the retyped right context. It is moved back by that
            // context's length so it sits right after the dictated text. Example: caret at 30
            // after typing ", and", which is 5 chars long, gives a caret at 25.
            if (rightChanged)
            {
                GetSelection(out selStart, out selEnd);
                selStart -= adjustedRightContext.Length;
                selEnd = selStart;
                SetSelection(selStart, selEnd);
            }
            else
            {
                GetSelection(out selStart, out selEnd);
            }
            
            // The count is one more than the number of words just inserted, so the left context
            // reaches past them to the word before the insertion.
            leftWordCount = DictationTextProcessing.GetWords(adjustedText).Length + 1;     // 1 because context means text before insertion context
            InsertTextResult result = new InsertTextResult() { InsertedText = adjustedText, Context = GetContext(leftWordCount, rightWordCount, selStart, selEnd) };
            
            return result;
        }
        #endregion "Insert" methods

        #region GetText methods

        /// <summary>
        /// Each GetText call below reads the whole field again through the bridge, so the text and
        /// the selection come from the same moment only if the field does not change in between.
        /// </summary>
        protected override string DoGetSelectableText()
        {
            string text = GetText();
            int selStart, selEnd;
            GetSelection(out selStart, out selEnd);

            // The normalized flag is passed along, but GetSelectableText does not use it.
            string result = GetSelectableText(text, /*normalized*/ false, selStart, selEnd);
            
            return result;
        }

        protected override string DoGetLeftContext(int wordCount)
        {
            string text = GetText();
            int selStart, selEnd;
            GetSelection(out selStart, out selEnd);

            // Left context is taken from the text before selStart. It is empty when the caret is
            // at 0 or when it ends in protected text.
            string result = GetLeftContext(wordCount, text, /*normalized*/ false, selStart, selEnd);

            return result;
        }

        protected override string DoGetRightContext(int wordCount)
        {
            string text = GetText();
            int selStart, selEnd;
            GetSelection(out selStart, out selEnd);

            // Right context is taken from the text after selEnd. It is empty at the end of the
            // text or when it starts with protected text.
            string result = GetRightContext(wordCount, text, /*normalized*/ false, selStart, selEnd);

            return result;
        }

        protected override string DoGetSelectedText()
        {
            string text = GetText();

            // This overload reads the current selection itself before cutting it out of the text.
            string result = GetSelectedText(text, /*normalized*/ false);

            return result;
        }
        #endregion // GetText methods

        #region "Selection" methods
        /// <summary>
        /// Selects the first match of the given text, searching both ways from the caret, and
        /// records where the selection was before. A later DoInsertCorrection or DoCancelCorrection
        /// can then put the caret back. It returns the text when found and null when not found or
        /// when the text is empty.
        /// </summary>
        protected override string DoSelectText(string text)
        {    
            try
            {
                // Any earlier, unfinished correction record is dropped first, so a failed search
                // never leaves old positions behind.
                ResetSelectionBeforeCorrection();

                if (string.IsNullOrEmpty(text))
                    return null;

                int selStart;
                int selEnd;
                GetSelection(out selStart, out selEnd);

                // save current selection as left and right context to text selection
                _selStartBeforeCorrection = selStart;
                _selEndBeforeCorrection = selEnd;

                int textStart = 0;
                int textEnd = 0;
                // FindText searches the current field text from the caret position.
                bool textFound = FindText(text, out textStart, out textEnd);
                if (textFound)
                {
                    _selStartToBeCorrectedText = textStart;
                    _selEndToBeCorrectedText = textEnd;
                    _toBeCorrectedText = text;

                    SetSelection(textStart, textEnd);

                    return text;
                }

                // Without a match there is nothing to correct, so the positions just saved are
                // cleared again.
                ResetSelectionBeforeCorrection();
                return null;
            }
            catch
            {
                ResetSelectionBeforeCorrection();
                throw;  // Rethrow the exception to trigger exception handling code in caller
            }
        }

        /// <summary>
        /// Moves to the next match, to the right, of the currently selected text. When there is no
        /// further match, the caret stays collapsed at the old selection end and null is returned.
        /// </summary>
        protected override string DoSelectNext()
        {
            string selectedText = GetSelectedText();
            if (!string.IsNullOrEmpty(selectedText))
            {
                // First move caret to end of selection then find next instance, if any
                int selStart;
                int selEnd;
                GetSelection(out selStart, out selEnd);
                SetSelection(selEnd, selEnd);	// Move caret to end of selected text

                int textStart = 0;
                int textEnd = 0;
                // The search starts at selStart, which after the collapse equals the old selection
                // end. The current match is therefore not found again.
                bool textFound = FindText(selectedText, /* searchLeft */ false, /* searchRight */ true, out textStart, out textEnd);
                if (textFound)
                {
                    SetSelection(textStart, textEnd);
                    return selectedText;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirror of DoSelectNext. It collapses the caret to the selection start and searches left
        /// only. On a miss the caret stays at the old selection start.
        /// </summary>
        protected override string DoSelectPrevious()
        {
            string selectedText = GetSelectedText();
            if (!string.IsNullOrEmpty(selectedText))
            {
                // First move caret to beginning of selection then find previous instance, if any
                int selStart;
                int selEnd;
                GetSelection(out selStart, out selEnd);
                SetSelection(selStart, selStart);	// Move caret to beginning of selected text

                int textStart = 0;
                int textEnd = 0;
                bool textFound = FindText(selectedText, /* searchLeft */ true, /* searchRight */ false, out textStart, out textEnd);
                if (textFound)
                {
                    SetSelection(textStart, textEnd);
                    return selectedText;
                }
            }

            return null;
        }

        /// <summary>
        /// Selects up to wordCount words after the selection. If no words are found, the caret
        /// stays collapsed at the old selection end.
        /// </summary>
        protected override string DoSelectNextWord(int wordCount)
        {
            // First move caret to end of selection
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            SetSelection(selEnd, selEnd);

            string text = GetText();

            int textStart = 0;
            int textEnd = 0;
            // GetNextWords returns the chosen words and their range in the field text, starting at
            // selEnd.
            string selectedWords = DictationTextProcessing.GetNextWords(text, selEnd, wordCount, /* normalized */ true, out textStart, out textEnd);

            if (!string.IsNullOrEmpty(selectedWords))
            {
                SetSelection(textStart, textEnd);
            }
            
            return selectedWords;
        }
        
        /// <summary>
        /// Selects up to wordCount words before the selection, counting back from the old selection
        /// start. On no words, the caret stays collapsed at that start.
        /// </summary>
        protected override string DoSelectPreviousWord(int wordCount)
        {
            // First move caret to beginning of selection
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            SetSelection(selStart, selStart);

            string text = GetText();

            int textStart = 0;
            int textEnd = 0;
            string selectedWords = DictationTextProcessing.GetPreviousWords(text, selStart, wordCount, /* normalized */ true, out textStart, out textEnd);
            if (!string.IsNullOrEmpty(selectedWords))
            {
                SetSelection(textStart, textEnd);
            }

            return selectedWords;
        }

        /// <summary>
        /// Selects the sentence that holds the selection end. If no sentence is found there, it
        /// collapses the caret to selEnd and returns null.
        /// </summary>
        protected override string DoSelectCurrentSentence()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            string text = GetText();

            int textStart = 0;
            int textEnd = 0;
            string selectedSentence = DictationTextProcessing.GetCurrentSentence(text, /* textIndex */selEnd, 
                /* normalized */ true, out textStart, out textEnd);
            if (!string.IsNullOrEmpty(selectedSentence))
            {
                SetSelection(textStart, textEnd);
                return selectedSentence;
            }
            else
            {
                SetSelection(selEnd, selEnd);
                return null;
            }
        }

        /// <summary>
        /// Selects the sentence after the one that holds selEnd. On no result it collapses to
        /// selEnd and returns null.
        /// </summary>
        protected override string DoSelectNextSentence()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            string text = GetText();

            int textStart = 0;
            int textEnd = 0;
            string selectedSentence = DictationTextProcessing.GetNextSentence(text, /* textIndex */ selEnd, 
                /* normalized */ true, out textStart, out textEnd);
            if (!String.IsNullOrEmpty(selectedSentence))
            {
                SetSelection(textStart, textEnd);
                return selectedSentence;
            }
            else
            {
                SetSelection(selEnd, selEnd);
                return null;
            }
        }

        /// <summary>
        /// Selects the sentence before the selection start, measured from selStart. On no result it
        /// collapses to selStart and returns null.
        /// </summary>
        protected override string DoSelectPreviousSentence()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            string text = GetText();

            int textStart = 0;
            int textEnd = 0;
            string selectedSentence = DictationTextProcessing.GetPreviousSentence(text, selStart, /* normalized */ true, 
                out textStart, out textEnd);
            if (!string.IsNullOrEmpty(selectedSentence))
            {
                SetSelection(textStart, textEnd);
                return selectedSentence;
            }
            else
            {
                SetSelection(selStart, selStart);
                return null;
            }
        }

        /// <summary>
        /// Selects the paragraph around selEnd. It treats only a non-empty result as found, and
        /// otherwise collapses to selEnd.
        /// </summary>
        protected override string DoSelectCurrentParagraph()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            string text = GetText();

            int textStart = 0;
            int textEnd = 0;
            string selectedParagraph = DictationTextProcessing.GetCurrentParagraph(text, /* textIndex */ selEnd, 
                /* normalized */ true, out textStart, out textEnd);
            if (selectedParagraph != String.Empty)
            {
                SetSelection(textStart, textEnd);
                return selectedParagraph;
            }
            else
            {
                SetSelection(selEnd, selEnd);
                return null;
            }
        }

        /// <summary>
        /// Selects the paragraph after the one that holds selEnd. On no result it collapses to
        /// selEnd and returns null.
        /// </summary>
        protected override string DoSelectNextParagraph()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            string text = GetText();

            int textStart = 0;
            int textEnd = 0;
            string selectedParagraph = DictationTextProcessing.GetNextParagraph(text, /* textIndex */ selEnd, 
                /* normalized */ true, out textStart, out textEnd);
            if (selectedParagraph != String.Empty)
            {
                SetSelection(textStart, textEnd);
                return selectedParagraph;
            }
            else
            {
                SetSelection(selEnd, selEnd);
                return null;
            }
        }

        /// <summary>
        /// Selects the paragraph before the selection start. On no result it collapses to selStart
        /// and returns null.
        /// </summary>
        protected override string DoSelectPreviousParagraph()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            string text = GetText();

            int textStart = 0;
            int textEnd = 0;
            string selectedParagraph = DictationTextProcessing.GetPreviousParagraph(text, /* textIndex */ selStart, 
                /* normalized */ true, out textStart, out textEnd);
            if (selectedParagraph != String.Empty)
            {
                SetSelection(textStart, textEnd);
                return selectedParagraph;
            }
            else
            {
                SetSelection(selStart, selStart);
                return null;
            }
        }

        /// <summary>
        /// Selects 0 to the character count that the bridge reports for the focused context. The
        /// count is not taken from the read text here.
        /// </summary>
        protected override void DoSelectAll()
        {
            // Selecting everything drops any pending correction, so a later restore cannot jump to
            // a stale position.
            ResetSelectionBeforeCorrection();

            AccessibleTextInfo textinfo = GetAccessibleTextInfo(_focusedVmid, _focusedAc);
            int charCount = textinfo.charCount;

            SetSelection(0, charCount);
        }

        /// <summary>
        /// Clears the selection by collapsing the caret to its end, leaving the text unchanged.
        /// </summary>
        protected override void DoUnselectText()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            SetSelection(selEnd, selEnd);
        }
        #endregion // "Selection methods

        #region "Correction" methods
        /// <summary>
        /// Types the corrected text the same way DoInsertText2 does, re-casing context where
        /// needed. It then returns the caret to where it was before DoSelectText, shifted by the
        /// net length change if it lay after the corrected text.
        /// </summary>
        protected override void DoInsertCorrection(string leftContext, string adjustedLeftContext, string text, 
            string adjustedText, string rightContext, string adjustedRightContext)
        {
            InsertText(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext);
            // The original text comes from the stored _toBeCorrectedText, not from the text
            // argument. It must be the words that DoSelectText selected for the length difference
            // to be right.
            RestoreSelectionBeforeCorrection(leftContext, adjustedLeftContext, _toBeCorrectedText, adjustedText, rightContext, 
                adjustedRightContext);
        }

        /// <summary>
        /// Empty strings give zero length changes, so the old selection comes back at its exact
        /// recorded position, if it is still allowed.
        /// </summary>
        protected override void DoCancelCorrection()
        {
            RestoreSelectionBeforeCorrection();
        }

        #endregion // "Correction" methods

        #region "Helper" methods

        /// <summary>
        /// Returns an empty rectangle for remote applications or when the dictation window lacks
        /// focus. For a selection, the caret is briefly collapsed near the selection end so the
        /// reported caret position follows the selected text. The selection is then put back.
        /// </summary>
        protected override Rectangle DoGetClientCaretRectangle()
        {
            if(IsRemoteApp)
                return Rectangle.Empty;

            Rectangle caretRectangle = Rectangle.Empty;
            bool windowHasFocus = DoesWindowHaveFocus(_dictationWindow);

            if (windowHasFocus)
            {
                int selStart = 0;
                int selEnd = 0;
                int selLength = GetSelection(out selStart, out selEnd);

                if (selLength == 0)
                {
                    ScreenLocation.GetClientCaretRectangle(out caretRectangle);
                }
                else
                {
                    int selBackwardDragAmt = 0;
                    string selText = GetSelectedText();
                    if (!String.IsNullOrEmpty(selText))
                        selBackwardDragAmt = selText.Length - selText.TrimEnd().Length;

                    SetSelection(selEnd - selBackwardDragAmt, selEnd - selBackwardDragAmt);

                    ScreenLocation.GetClientCaretRectangle(out caretRectangle);

                    // Restores the user's selection. Without this step, asking for the caret
                    // position would silently collapse it.
                    SetSelection(selStart, selEnd);
                }
            }

            return caretRectangle;
        }

        /// <summary>
        /// Puts the caret just before the first match of the text, searching both ways from the
        /// caret. If nothing is found, the caret does not move.
        /// </summary>
        protected override void DoInsertBefore(string text)
        {
           if (String.IsNullOrEmpty(text))
                return;

            int textBegin = 0;
            int textEnd = 0;
            bool textFound = FindText(text, out textBegin, out textEnd);
            if (textFound)
            {
                SetSelection(textBegin, textBegin);
            }
        }

        /// <summary>
        /// Puts the caret just after the first match of the text. If nothing is found, the caret
        /// does not move.
        /// </summary>
        protected override void DoInsertAfter(string text)
        {
            if (String.IsNullOrEmpty(text))
                return;

            int textBegin = 0;
            int textEnd = 0;
            bool textFound = FindText(text, out textBegin, out textEnd);
            if (textFound)
            {
                SetSelection(textEnd, textEnd);
            }
        }

        /// <summary>
        /// Uses the sentence around the selection start. When none is found, it falls back to
        /// collapsing at the selection end, not at the start.
        /// </summary>
        protected override void DoMoveToBeginningOfSentence()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            string text = GetText();

            int textStart = 0;
            int textEnd = 0;
            string currentSentence = DictationTextProcessing.GetCurrentSentence(text, /* textIndex */ selStart, /* normalized */ true, 
                out textStart, out textEnd);
            if (currentSentence != String.Empty)
                SetSelection(textStart, textStart);
            else
                SetSelection(selEnd, selEnd);
        }

        /// <summary>
        /// Moves the caret to the end of the sentence around selEnd, or collapses at selEnd when no
        /// sentence is found.
        /// </summary>
        protected override void DoMoveToEndOfSentence()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);
            string text = GetText();

            int textStart = 0;
            int textEnd = 0;
            string currentSentence = DictationTextProcessing.GetCurrentSentence(text, /* textIndex */ selEnd, /* normalized */ true, 
                out textStart, out textEnd);
            if (currentSentence != String.Empty)
                SetSelection(textEnd, textEnd);
            else
                SetSelection(selEnd, selEnd);
        }

        /// <summary>
        /// Searches left for a newline. textEnd is the index just after it, which is where the
        /// paragraph begins. With no newline to the left, the paragraph starts at 0.
        /// </summary>
        protected override void DoMoveToBeginningOfParagraph()
        {
            int textStart = 0;
            int textEnd = 0;
            bool textFound = FindText("\n", /* searchLeft */ true, /* searchRight */ false, out textStart, out textEnd);
            int pos = textFound ? textEnd : 0;
            SetSelection(pos, pos);
        }

        /// <summary>
        /// Searches right for a newline and stops at its start index, so the newline itself stays
        /// after the caret. With no newline, the caret goes to the end of the text.
        /// </summary>
        protected override void DoMoveToEndOfParagraph()
        {
            int textStart = 0;
            int textEnd = 0;
            bool textFound = FindText("\n", /* searchLeft */ false, /* searchRight */ true, out textStart, out textEnd);
            int pos = textFound ? textStart : GetTextLength();
            SetSelection(pos, pos);
        }

        protected override void DoMoveToBeginningOfDocument()
        {
            SetSelection(0, 0);
        }

        protected override void DoMoveToEndOfDocument()
        {
            int textLength = GetTextLength();
            SetSelection(textLength, textLength);
        }

        /// <summary>
        /// Rich formatting is not available through this class. Each of the six bold, italic and
        /// underline methods throws NotSupportedException.
        /// </summary>
        protected override void DoToggleBoldOnSelection()
        {
            throw new NotSupportedException();
        }

        protected override void DoToggleBold(string text)
        {
            throw new NotSupportedException();
        }

        protected override void DoToggleItalicOnSelection()
        {
            throw new NotSupportedException();
        }

        protected override void DoToggleItalic(string text)
        {
            throw new NotSupportedException();
        }

        protected override void DoToggleUnderlineOnSelection()
        {
            throw new NotSupportedException();
        }

        protected override void DoToggleUnderline(string text)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clipboard commands are sent as key presses to the target window, not through the bridge.
        /// </summary>
        protected override void DoCutSelection()
        {
            AutoItHelper.SendCutKeys(_dictationAppWin.WindowHandle, 100);
        }

        protected override void DoCopySelection()
        {
            AutoItHelper.SendCopyKeys(_dictationAppWin.WindowHandle, 100);
        }

        protected override void DoPasteSelection()
        {
            AutoItHelper.SendPasteKeys(_dictationAppWin.WindowHandle);
        }
        /// <summary>
        /// Sends one Delete key press, which removes the current selection.
        /// </summary>
        protected override void DoDeleteSelection()
        {
            ClearSelection();
        }
        #endregion // "Helper" methods

        #region "Delete" methods
        /// <summary>
        /// Deletes up to wordCount words after the selection. DeleteNextWords may also return a
        /// replacement string, which is typed over the deleted range instead of a plain delete. The
        /// caret is then pulled back by deletedLength from where the typing left it.
        /// </summary>
        protected override void DoDeleteNextWord(int wordCount)
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);

            // First move caret to end of selection
            SetSelection(selEnd, selEnd);

            string text = GetText();

            int deleteStart = 0;
            int deleteEnd = 0;
            int deletedLength = 0;
            string textContext = DictationTextProcessing.DeleteNextWords(text, selEnd, wordCount, out deleteStart, out deleteEnd, 
                out deletedLength, NumSpacesAfterSentence);

            // A negative start or an empty range means there is nothing to delete. Only the caret
            // collapse done above then remains.
            if (deleteStart >= 0 && deleteEnd > deleteStart)
            {
                SetSelection(deleteStart, deleteEnd);

                if (textContext != String.Empty)
                {
                    InsertText(textContext);

                    GetSelection(out selStart, out selEnd);
                    // Example: the typing leaves the caret at 40 and deletedLength is 2, so the
                    // caret ends at 38.
                    int newCaretPosition = selStart - deletedLength;
                    SetSelection(newCaretPosition, newCaretPosition);
                }
                else
                {
                    ClearSelection();
                }
            }
        }

        /// <summary>
        /// Same steps as DoDeleteNextWord, but the words are counted back from the selection start.
        /// </summary>
        protected override void DoDeletePreviousWord(int wordCount)
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);

            // First move caret to beginning of selection
            SetSelection(selStart, selStart);

            string text = GetText();

            int deleteStart = 0;
            int deleteEnd = 0;
            int deletedLength = 0;
            string textContext = DictationTextProcessing.DeletePreviousWords(text, selStart, wordCount, out deleteStart, out deleteEnd,
                out deletedLength, NumSpacesAfterSentence);

            if (deleteStart >= 0 && deleteEnd > deleteStart)
            {
                SetSelection(deleteStart, deleteEnd);

                if (textContext != String.Empty)
                {
                    InsertText(textContext);

                    GetSelection(out selStart, out selEnd);
                    int newCaretPosition = selStart - deletedLength;
                    SetSelection(newCaretPosition, newCaretPosition);
                }
                else
                {
                    ClearSelection();
                }
            }
        }

        /// <summary>
        /// Deletes the sentence around the selection end by selecting its range and pressing
        /// Delete. An invalid range leaves the text as it was.
        /// </summary>
        protected override void DoDeleteCurrentSentence()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);

            // First move caret to end of selection
            SetSelection(selEnd, selEnd);

            string text = GetText();

            int deleteStart = 0;
            int deleteEnd = 0;

            DictationTextProcessing.DeleteCurrentSentence(text, selEnd, out deleteStart, out deleteEnd);

            if (deleteStart >= 0 && deleteEnd > deleteStart)
            {
                SetSelection(deleteStart, deleteEnd);
                ClearSelection();
            }
        }

        /// <summary>
        /// Deletes the sentence after the one that holds selEnd. It changes the text only when the
        /// computed range is non-empty.
        /// </summary>
        protected override void DoDeleteNextSentence()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);

            // First move caret to end of selection
            SetSelection(selEnd, selEnd);

            string text = GetText();

            int deleteStart = 0;
            int deleteEnd = 0;

            DictationTextProcessing.DeleteNextSentence(text, selEnd, out deleteStart, out deleteEnd);

            if (deleteStart >= 0 && deleteEnd > deleteStart)
            {
                SetSelection(deleteStart, deleteEnd);
                ClearSelection();
            }
        }

        /// <summary>
        /// Deletes the sentence before the selection start, using the same select-then-Delete
        /// steps.
        /// </summary>
        protected override void DoDeletePreviousSentence()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);

            // First move caret to beginning of selection
            SetSelection(selStart, selStart);

            string text = GetText();

            int deleteStart = 0;
            int deleteEnd = 0;

            DictationTextProcessing.DeletePreviousSentence(text, selStart, out deleteStart, out deleteEnd);

            if (deleteStart >= 0 && deleteEnd > deleteStart)
            {
                SetSelection(deleteStart, deleteEnd);
                ClearSelection();
            }
        }

        /// <summary>
        /// Deletes the paragraph that holds selEnd, once the computed range is confirmed non-empty.
        /// </summary>
        protected override void DoDeleteCurrentParagraph()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);

            // First move the caret to the end of the selection
            SetSelection(selEnd, selEnd);

            string text = GetText();

            int deleteStart = 0;
            int deleteEnd = 0;

            DictationTextProcessing.DeleteCurrentParagraph(text, selEnd, out deleteStart, out deleteEnd);

            if (deleteStart >= 0 && deleteEnd > deleteStart)
            {
                SetSelection(deleteStart, deleteEnd);
                ClearSelection();
            }
        }

        /// <summary>
        /// Deletes the paragraph after the one that holds selEnd.
        /// </summary>
        protected override void DoDeleteNextParagraph()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);

            // First move the caret to the end of the selection
            SetSelection(selEnd, selEnd);

            string text = GetText();

            int deleteStart = 0;
            int deleteEnd = 0;

            DictationTextProcessing.DeleteNextParagraph(text, selEnd, out deleteStart, out deleteEnd);

            if (deleteStart >= 0 && deleteEnd > deleteStart)
            {
                SetSelection(deleteStart, deleteEnd);
                ClearSelection();
            }
        }

        /// <summary>
        /// Deletes the paragraph before the selection start.
        /// </summary>
        protected override void DoDeletePreviousParagraph()
        {
            int selStart;
            int selEnd;
            GetSelection(out selStart, out selEnd);

            // First move the caret to the beginning of the selection
            SetSelection(selStart, selStart);

            string text = GetText();

            int deleteStart = 0;
            int deleteEnd = 0;
            DictationTextProcessing.DeletePreviousParagraph(text, selStart, out deleteStart, out deleteEnd);

            if (deleteStart >= 0 && deleteEnd > deleteStart)
            {
                SetSelection(deleteStart, deleteEnd);
                ClearSelection();
            }
        }
        #endregion // "Delete" methods

        #region "Scroll" methods
        /// <summary>
        /// Scrolling is not offered for Java fields. Each scroll method throws
        /// NotSupportedException.
        /// </summary>
        protected override void DoScrollUp()
        {
            throw new NotSupportedException();
        }

        protected override void DoScrollDown()
        {
            throw new NotSupportedException();
        }

        protected override void DoScrollCaret()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Undo is sent as Ctrl+Z, so the Java application's own undo handling applies.
        /// </summary>
        protected override void DoUndo()
        {
            AutoItHelper.SendKey(_dictationAppWin.WindowHandle, "^z", /* WindowHandleFlags */1);
        }
        #endregion // "Scroll" methods

        #region "Case" methods
        /// <summary>
        /// Replaces the selection by typing its upper-case form, using the current culture's rules.
        /// With no selection, nothing happens.
        /// </summary>
        protected override void DoUppercaseSelection()
        {
            string selText = GetSelectedText();
            if (string.IsNullOrEmpty(selText))
            {
                return;
            }
            string newSelText = selText.ToUpper();

            InsertText(newSelText);
        }

        /// <summary>
        /// Replaces the selection by typing its lower-case form. With no selection, nothing
        /// happens.
        /// </summary>
        protected override void DoLowercaseSelection()
        {
            string selText = GetSelectedText();
            if (string.IsNullOrEmpty(selText))
            {
                return;
            }
            string newSelText = selText.ToLower();

            InsertText(newSelText);
        }

        /// <summary>
        /// Replaces the selection with its title-case form. Example: "hELLO wORLD" is lowered to
        /// "hello world" and then becomes "Hello World".
        /// </summary>
        protected override void DoPropercaseSelection()
        {
            string selText = GetSelectedText();
            if (string.IsNullOrEmpty(selText))
            {
                return;
            }

            // NOTE: ToTitleCase this requires all lower case first.
            string newSelText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(selText.ToLower());

            InsertText(newSelText);
        }
        #endregion // "Case" methods
        #region local helper methods

        /// <summary>
        /// Polls the bridge for the component with focus in the window, with 10 tries 200 ms apart,
        /// about 2 seconds in all. It stops as soon as a non-zero context is stored. It writes the
        /// static focus fields directly, so it can replace a context that a callback set, without
        /// releasing that context.
        /// </summary>
        private void retrieveACWithFocus(AppWindow dictationAppWin)
        {
            int maxTotalTimeToRetrieveAC = 2000; // 2 sec
            int total = 0;
            int sleepTime = 200; // 200 ms
            while(total < maxTotalTimeToRetrieveAC)
            {
                AccessBridgeWrapper.getAccessibleContextWithFocus(dictationAppWin.WindowHandle, ref _focusedVmid, ref _focusedAc);
                if (_focusedAc != 0)
                {
                    return;
                }
                total = total + sleepTime;
                Thread.Sleep(sleepTime);
            }
        }

        /// <summary>
        /// Allocates unmanaged memory sized for the struct, lets the bridge fill it, copies it into
        /// a managed struct, and frees the memory.
        /// </summary>
        static AccessibleTextSelectionInfo GetAccessibleTextSelectionInfo(int vmID, long ac)
        {
            IntPtr textSelectionInfoMemory = Marshal.AllocHGlobal(
                    Marshal.SizeOf(
                        typeof(AccessibleTextSelectionInfo)
                    )
                );

            AccessBridgeWrapper.getAccessibleTextSelectionInfo(vmID, ac, textSelectionInfoMemory.ToInt64());

            AccessibleTextSelectionInfo textSelectionInfo = (AccessibleTextSelectionInfo)
                Marshal.PtrToStructure(textSelectionInfoMemory, typeof(AccessibleTextSelectionInfo));
            
            if (textSelectionInfoMemory != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(textSelectionInfoMemory);
            }

            return textSelectionInfo;
        }

        /// <summary>
        /// Asks for the context's position first, because the text-info call takes the x and y from
        /// that context info as arguments.
        /// </summary>
        static AccessibleTextInfo GetAccessibleTextInfo(int vmID, long ac)
        {
            AccessibleContextInfo acInfo = GetAccessibleContextInfo(vmID, ac);
            IntPtr textInfoMemory = Marshal.AllocHGlobal(
                    Marshal.SizeOf(
                        typeof(AccessibleTextInfo)
                    )
                );

            AccessBridgeWrapper.getAccessibleTextInfo(vmID, ac, textInfoMemory.ToInt64(), acInfo.x, acInfo.y);

            AccessibleTextInfo textInfo = (AccessibleTextInfo)
                Marshal.PtrToStructure(textInfoMemory, typeof(AccessibleTextInfo));

            if (textInfoMemory != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(textInfoMemory);
            }

            return textInfo;
        }

        /// <summary>
        /// A Java VM shutting down clears the stored context, so later reads return empty results
        /// instead of calling into a gone VM.
        /// </summary>
        static void HandleJavaShutDown(int vmID)
        {
            reset();
        }

        /// <summary>
        /// Releases the context and event handed over with the focus-lost callback. It then clears
        /// the stored VM id and context even if the release threw.
        /// </summary>
        static void HandleFocusLost(int vmID, long jevent, long ac)
        {
            try
            {
                AccessBridgeWrapper.releaseJavaObject(vmID, ac);
                AccessBridgeWrapper.releaseJavaObject(vmID, jevent);
            }
            catch (Exception ex)
            {
                Logging.writeLine("Exception thrown in HandleFocusLost " + ex);
            }

            reset();
        }

        static void reset()
        {
            _focusedVmid = 0;
            _focusedAc = 0;
        }
        /// <summary>
        /// Releases the previously held context and event before storing the new ones. That way
        /// each stored Java object is held once and released when replaced.
        /// </summary>
        static void HandleFocusGained(int vmID, long jevent, long ac)
        {
            if (_focusedVmid != 0 && _focusedAc != 0)
            {
                AccessBridgeWrapper.releaseJavaObject(_focusedVmid, _focusedAc);
            }

            if (_focusedVmid != 0 && _focusedJevent != 0)
            {
                AccessBridgeWrapper.releaseJavaObject(_focusedVmid, _focusedJevent);
            }

            _focusedVmid = vmID;
            _focusedJevent = jevent;
            _focusedAc = ac;
        }

        /// <summary>
        /// Copies the accessible context info through unmanaged memory. It returns a default struct
        /// when the bridge reports failure or any step throws. The finally block frees the memory
        /// on every path.
        /// </summary>
        static AccessibleContextInfo GetAccessibleContextInfo(int vmID, long ac)
        {
            AccessibleContextInfo info = new AccessibleContextInfo();
            IntPtr accessibleInfoMemoryAC1 = Marshal.AllocHGlobal(
                    Marshal.SizeOf(info)
                );

            try
            {
                Marshal.StructureToPtr(info, accessibleInfoMemoryAC1, true);
                if (AccessBridgeWrapper.getAccessibleContextInfo(vmID, ac, accessibleInfoMemoryAC1.ToInt64()) == true)
                {
                    info = (AccessibleContextInfo)
                        Marshal.PtrToStructure(accessibleInfoMemoryAC1, typeof(AccessibleContextInfo));
                    return (info);
                }
            }
            catch (Exception)
            {
                return new AccessibleContextInfo();
            }
            finally
            {
                Marshal.FreeHGlobal(accessibleInfoMemoryAC1);
            }

            return new AccessibleContextInfo();

        }

        static AccessibleTextItemsInfo GetAccessibleTextItemsInfo(int vmID, long ac)
        {
            return GetAccessibleTextItemsInfo(vmID, ac, 0);
        }

        /// <summary>
        /// Same allocate, fill, copy and free pattern as the other info helpers, for the text items
        /// at the given index.
        /// </summary>
        static AccessibleTextItemsInfo GetAccessibleTextItemsInfo(int vmID, long ac, int index)
        {
            IntPtr textItemsInfoMemory = Marshal.AllocHGlobal(
                    Marshal.SizeOf(
                        typeof(AccessibleTextItemsInfo)
                    )
                );

            AccessBridgeWrapper.getAccessibleTextItems(vmID, ac, textItemsInfoMemory.ToInt64(), index);

            AccessibleTextItemsInfo textItemsInfo = (AccessibleTextItemsInfo)
                Marshal.PtrToStructure(textItemsInfoMemory, typeof(AccessibleTextItemsInfo));

            if (textItemsInfoMemory != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(textItemsInfoMemory);
            }

            return textItemsInfo;
        }

        /// <summary>
        /// Passes the stored focus VM id and context to the bridge, with the handle cast to int, to
        /// select the range.
        /// </summary>
        static void selectTextRange(int vmid, int ac, int startIndex, int endIndex)
        {

            AccessBridgeWrapper.selectTextRange(_focusedVmid, (int)_focusedAc, startIndex, endIndex);
        }

        /// <summary>
        /// Releases the stored context and event at application exit. It returns false and logs the
        /// error if the bridge throws.
        /// </summary>
        public static bool releaseJavaObjectOnApplicationExit()
        {
            bool released = true;
            try
            {
                if (_focusedVmid != 0 && _focusedAc != 0)
                {
                    AccessBridgeWrapper.releaseJavaObject(_focusedVmid, _focusedAc);
                }

                if (_focusedVmid != 0 && _focusedJevent != 0)
                {
                    AccessBridgeWrapper.releaseJavaObject(_focusedVmid, _focusedJevent);
                }
            }
            catch (Exception ex)
            {
                released = false;
                Logging.writeLine("Failed to release java object on application exit", ex);
            }

            return released;
        }

        /// <summary>
        /// Probes the bridge with one call. Only whether the call throws matters, and its result is
        /// ignored.
        /// </summary>
        private static bool isJABInstalled(AppWindow dictationAppWin)
        {
            bool isJABInstalled = true;
            try
            {
                AccessBridgeWrapper.isJavaWindow(dictationAppWin.WindowHandle);
            }
            catch (Exception ex)
            {
                isJABInstalled = false;
                Logging.writeLine("Looks like JAB is not installed correctly" + ex);
            }

            return isJABInstalled;
        }

        /// <summary>
        /// One Delete key press. Callers select the range first, so this removes exactly that
        /// range.
        /// </summary>
        private void ClearSelection()
        {
            AutoItHelper.SendDeleteKey(_dictationAppWin.WindowHandle, 1);
        }

        private void RestoreSelectionBeforeCorrection()
        {
            RestoreSelectionBeforeCorrection(string.Empty, string.Empty, string.Empty, 
                string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// -1 in any position marks the correction record as invalid, and
        /// CanRestoreSelectionBeforeCorrection then refuses to restore.
        /// </summary>
        private void ResetSelectionBeforeCorrection()
        {
            _selStartBeforeCorrection = -1;
            _selEndBeforeCorrection = -1;
            _selStartToBeCorrectedText = -1;
            _selEndToBeCorrectedText = -1;
            _toBeCorrectedText = string.Empty;
        }

        /// <summary>
        /// Puts back the selection recorded by DoSelectText. Positions after the corrected text are
        /// shifted by the total length change of the left context, the text and the right context.
        /// The record is cleared afterwards whether or not a restore took place.
        /// </summary>
        private void RestoreSelectionBeforeCorrection(string leftContext, string adjustedLeftContext, string originalText, 
            string correctedText, string rightContext, string adjustedRightContext)
        {
            bool canRestoreSel = CanRestoreSelectionBeforeCorrection(leftContext, adjustedLeftContext, rightContext, 
                adjustedRightContext);

            if (canRestoreSel)
            {
                int newSelStart = _selStartBeforeCorrection;
                int newSelEnd = _selEndBeforeCorrection;
                if (_selStartBeforeCorrection > _selEndToBeCorrectedText || _selEndBeforeCorrection > _selEndToBeCorrectedText)
                {
                    int leftContextChangeLen = (!string.IsNullOrEmpty(leftContext) && 
                        !string.IsNullOrEmpty(adjustedLeftContext) ? adjustedLeftContext.Length - leftContext.Length : 0);
                    // A change counts only when both strings are non-empty. Example: "colour" at
                    // 10..16 corrected to "color" gives -1, so a caret at 50 returns to 49.
                    int textChangeLen = (!string.IsNullOrEmpty(originalText) && 
                        !string.IsNullOrEmpty(correctedText) ? correctedText.Length - originalText.Length : 0);
                    int rightContextChangeLen = (!string.IsNullOrEmpty(rightContext) && 
                        !string.IsNullOrEmpty(adjustedRightContext) ? adjustedRightContext.Length - rightContext.Length : 0);

                    // Positions at or before the end of the corrected text keep their values,
                    // since edits after them do not move them.
                    if (_selStartBeforeCorrection > _selEndToBeCorrectedText)
                    {
                        newSelStart += leftContextChangeLen + textChangeLen + rightContextChangeLen;
                    }

                    if (_selEndBeforeCorrection > _selEndToBeCorrectedText)
                    {
                        newSelEnd += leftContextChangeLen + textChangeLen + rightContextChangeLen;
                    }
                }

                SetSelection(newSelStart, newSelEnd);
            }

            // The record is single-use: after one restore or refusal, a second restore does
            // nothing.
            ResetSelectionBeforeCorrection();
        }

        /// <summary>
        /// Refuses to restore when any recorded position is invalid, or when the old caret lay
        /// strictly inside a context that changed. It also refuses when the caret was inside or
        /// touching the corrected text, because then its new position cannot be computed.
        /// </summary>
        private bool CanRestoreSelectionBeforeCorrection(string leftContext, string adjustedLeftContext, string rightContext, 
            string adjustedRightContext)
        {
            // Don't try to restore selection if any of the selection position values had been previously invalidated
            if (_selStartBeforeCorrection < 0 || _selEndBeforeCorrection < 0 || _selStartToBeCorrectedText < 0 
                || _selEndToBeCorrectedText < 0)
            {
                return false;
            }

            // The left context covers the characters just before the corrected text, and the right
            // context the characters just after it. Positions are tested as strictly inside these
            // spans.
            int leftContextStartPos = _selStartToBeCorrectedText - leftContext.Length;
            int leftContextEndPos = _selStartToBeCorrectedText;
            int rightContextStartPos = _selEndToBeCorrectedText;
            int rightContextEndPos = _selEndToBeCorrectedText + rightContext.Length;

            bool selBeforeCorrIsInLeftContext = ((_selStartBeforeCorrection > leftContextStartPos && 
                _selStartBeforeCorrection < leftContextEndPos) || 
                (_selEndBeforeCorrection > leftContextStartPos && _selEndBeforeCorrection < leftContextEndPos));
            bool selBeforeCorrIsInRightContext = ((_selStartBeforeCorrection > rightContextStartPos && 
                _selStartBeforeCorrection < rightContextEndPos) || 
                (_selEndBeforeCorrection > rightContextStartPos && _selEndBeforeCorrection < rightContextEndPos));

            // Don't try to restore selection when the selection before correction is in left context and the left context has been
            // changed after correction
            if ((selBeforeCorrIsInLeftContext && leftContext != adjustedLeftContext) || (selBeforeCorrIsInRightContext && 
                rightContext.Length != adjustedRightContext.Length))
            {
                return false;
            }

            // Don't try to restore selection if caret was in text selection before correction
            bool caretIsInTextBeforeSel = ((_selStartBeforeCorrection >= _selStartToBeCorrectedText && 
                _selStartBeforeCorrection <= _selEndToBeCorrectedText) || (_selEndBeforeCorrection >= _selStartToBeCorrectedText && 
                _selEndBeforeCorrection <= _selEndToBeCorrectedText));
            if (caretIsInTextBeforeSel)
            {
                return false;
            }

            return true;
        }

        private string GetSelectedText(string text, bool normalized)
        {
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            string result = GetSelectedText(text, normalized, selStart, selEnd);

            return result;
        }

        /// <summary>
        /// Reads the whole text of the focused component, or returns empty when no context is
        /// stored. The character count sizes the buffer, and the range end index is inclusive.
        /// Example: a count of 5 requests indexes 0 to 4. Extra characters are cut to the count,
        /// and a short result is logged but returned as is.
        /// </summary>
        private string getTextInJavaSwingUI()
        {
            if (_focusedVmid == 0 || _focusedAc == 0)
                return string.Empty;

            AccessibleTextInfo textinfo = GetAccessibleTextInfo(_focusedVmid, _focusedAc);
            int charCount = textinfo.charCount;

            StringBuilder buffer = new StringBuilder(charCount);
            AccessBridgeWrapper.getAccessibleTextRange(_focusedVmid, _focusedAc, 0, charCount - 1, buffer, charCount);

            string text = buffer.ToString();
            int textLength = textinfo.charCount;
            if(text.Length > textLength)
            {
                Logging.writeLine("Got more # of text than expected from java editor. Adjusting text ...");
                Logging.writeLine("Text got from editor=" + text);
                text = text.Substring(0, Math.Min(text.Length, textLength));
                Logging.writeLine("After adjustment text = " + text);
            }
            else if(text.Length < textLength)
            {
                Logging.writeLine("Error - Got less # of characters than expected from java ui. Text= " + text);
            }

            return text;
        }

        /// <summary>
        /// Returns the selection length and its bounds from the bridge. With no focused context, it
        /// reports an empty selection at 0.
        /// </summary>
        private static int GetSelection(out int selStart, out int selEnd)
        {
            if (_focusedVmid == 0 || _focusedAc == 0)
            {
                selStart = 0;
                selEnd = 0;
                return 0;
            }
            AccessibleTextSelectionInfo selInfo = GetAccessibleTextSelectionInfo(_focusedVmid, _focusedAc);
            selStart = selInfo.selectionStartIndex;
            selEnd = selInfo.selectionEndIndex;
            int selLength = selEnd - selStart;

            return selLength;
        }

        /// <summary>
        /// Sets the selection, or the caret when start equals end, in the focused component.
        /// </summary>
        private void SetSelection(int start, int end)
        {
            selectTextRange(_focusedVmid, (int)_focusedAc, start, end);
        }

        /// <summary>
        /// Reads the text again and builds the context around the given selection bounds.
        /// </summary>
        private Context GetContext(int leftWordCt, int rightWordCt, int selStart, int selEnd)
        {
            string text = GetText();

            Context context = GetContext(leftWordCt, rightWordCt, text, /* normalized */ false, selStart, selEnd);
            
            return context;
        }

        /// <summary>
        /// All four parts come from the same text and the same bounds, so they agree with each
        /// other.
        /// </summary>
        private Context GetContext(int leftWordCt, int rightWordCt, string text, bool normalized, int selStart, int selEnd)
        {
            Context context = new Context()
            {
                Left = GetLeftContext(leftWordCt, text, /* normalized */ true, selStart, selEnd),
                Right = GetRightContext(rightWordCt, text, /* normalized */ true, selStart, selEnd),
                Selected = GetSelectedText(text, /* normalized */ true, selStart, selEnd),
                Selectable = GetSelectableText(text, /* normalized */ true, selStart, selEnd)
            };
            
            return context;
        }

        /// <summary>
        /// The selectable text is capped at MAX_SELECTABLE_TEXT_LENGTH around the selection.
        /// </summary>
        private string GetSelectableText(string text, bool normalized, int selStart, int selEnd)
        {
            text = DictationTextProcessing.GetSelectableText(text, selStart, selEnd, MAX_SELECTABLE_TEXT_LENGTH);
            
            return text;
        }

        /// <summary>
        /// Returns the selected substring, or empty for no selection or a selection containing
        /// protected text. selEnd must not be past the end of the text, or Substring throws.
        /// </summary>
        private string GetSelectedText(string text, bool normalized, int selStart, int selEnd)
        {
            int selLength = selEnd - selStart;

            // Don't return "selected" text unless there is any
            if (selLength <= 0)
            {
                return String.Empty;
            }

            string result = text.Substring(selStart, selEnd - selStart);
            
            bool isProtectedText = DictationTextProcessing.ContainsProtectedText(result);
            if (isProtectedText)
            {
                result = String.Empty;
            }

            return result;
        }

        /// <summary>
        /// Returns up to wordCt words after selEnd. It returns empty if selEnd is at or past the
        /// end, or if the words start with protected text.
        /// </summary>
        private string GetRightContext(int wordCt, string text, bool normalized, int selStart, int selEnd)
        {
            // Do nothing if selEnd is at end of text
            if (selEnd >= text.Length)
            {
                return String.Empty;
            }
            
            string rightText = text.Substring(selEnd);

            string result = DictationTextProcessing.GetRightContext(rightText, wordCt);

            bool isProtectedText = DictationTextProcessing.DoesStartWithProtectedText(result);
            if (isProtectedText)
            {
                result = String.Empty;
            }
            
            return result;
        }

        /// <summary>
        /// Returns up to wordCt words before selStart. It returns empty at the start of the text,
        /// past its end, or when the words end with protected text.
        /// </summary>
        private string GetLeftContext(int wordCt, string text, bool normalized, int selStart, int selEnd)
        {
            // Do nothing if selStart is at beginning of text
            if (selStart == 0)
            {
                return String.Empty;
            }
            // Do nothing if for some reson selStart is beyond the end of text
            if (selStart > text.Length)
            {
                return String.Empty;
            }

            string leftText = text.Substring(0, selStart);

            string result = DictationTextProcessing.GetLeftContext(leftText, wordCt);

            bool isProtectedText = DictationTextProcessing.DoesEndWithProtectedText(result);
            if (isProtectedText)
            {
                result = String.Empty;
            }
            
            return result;
        }
        /// <summary>
        /// Searches both ways from the caret.
        /// </summary>
        private bool FindText(string text, out int textStart, out int textEnd)
        {
            return FindText(text, /* searchLeft */ true, /* searchRight */ true, out textStart, out textEnd);
        }

        /// <summary>
        /// Searches the current field text for the given text in the allowed directions, starting
        /// from the selection start. It returns the match bounds through the out parameters, which
        /// are 0 when nothing is found.
        /// </summary>
        private bool FindText(string text, bool searchLeft, bool searchRight, out int textStart, out int textEnd)
        {
            textStart = 0;
            textEnd = 0;

            string textToSearch = text;
            string textBeingSearched = GetText();
            int selStart = 0;
            int selEnd = 0;
            GetSelection(out selStart, out selEnd);

            bool textFound = DictationTextProcessing.FindText(textToSearch, textBeingSearched, searchLeft, searchRight, 
                selStart, out textStart, out textEnd);
                
            return textFound;
        }

        /// <summary>
        /// Returns empty for an empty or unreadable field. The length comes from one full read, and
        /// the text from a second one.
        /// </summary>
        private string GetText()
        {
            int length = GetTextLength();
            if( length <= 0 )
            {
                return string.Empty;
            }

            string text = GetText(length);

            return text;
        }

        /// <summary>
        /// Measures the text by reading all of it through the bridge.
        /// </summary>
        private int GetTextLength()
        {
            string text = getTextInJavaSwingUI();

            int length = text.Length;

            return length;
        }

        /// <summary>
        /// Only the log check uses the length raised by one. The returned text is a new read of the
        /// whole field.
        /// </summary>
        private string GetText(int length)
        {
            // Do nothing if text is empty
            if (length <= 0)
            {
                return String.Empty;
            }

            length += 1;

            // Log obscenely long strings
            if (length > MAX_SELECTABLE_TEXT_LENGTH)
            {
                WriteLineToLog("ApplicationJava::GetText(" + length + ")");
            }

            return getTextInJavaSwingUI();
        }

        /// <summary>
        /// Types the text as key presses into the target window, replacing any active selection.
        /// The other edit methods depend on this by selecting a range before calling it.
        /// </summary>
        private void InsertText(string text)
        {
            AutoItHelper.SendKey(_dictationAppWin.WindowHandle, text, /* WindowHandleFlags */1);
        }
        #endregion // local helper methods
    }
}
