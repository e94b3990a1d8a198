/*
 * Lets dictation commands read and edit a Microsoft Word document through Word's object model,
 * reached through the Word Window object that the accessibility API returns. GetInstance looks for
 * that Window in three places: the dictation window, its top-level window, and a "_wwg" child
 * window. The protected Do* overrides then read or move the Selection, build Ranges from character
 * offsets that DictationTextProcessing computes over Document.Content.Text, and write text,
 * formatting or clipboard data. Searches for spoken text go through FindText, which scans outward
 * from the caret within a window of about 7500 characters on each side and accepts only whole-word
 * matches. A correction takes two steps: DoSelectText records the prior selection and the selected
 * target, and then DoInsertCorrection or DoCancelCorrection restores that selection and clears
 * both records.
 */
using System.Security.Permissions;
using System.Text;
using DesktopDictation.Word11.Interop;
using System.Globalization;
using System;
using System.Drawing;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Implementation of IApplicationTextField for Microsoft Word documents.
    /// </summary>
    public class ApplicationMSWord : ApplicationBase
    {
        /// <summary>
        /// Lowercase on purpose: GetInstance lowercases the real class name of each window before
        /// comparing it to this value, so the match ignores case.
        /// </summary>
        private const string WordWindowClassName = "_wwg";
        /// <summary>
        /// Compared with the lowercased process name, so "WINWORD" and "winword" both match.
        /// </summary>
        private const string WordProcessName = "winword";

        /// <summary>
        /// Returns a Word-backed text field for the given window, or null. A null result covers
        /// four cases: the window fails IsValidAppWin, it is not Word by class or process, no Word
        /// Window object can be obtained, or an exception is thrown. Exceptions are logged and
        /// never passed on to the caller.
        /// </summary>
        public static IApplicationTextField GetInstance(AppWindow dictationAppWin)
        {
            try
            {
                if (!IsValidAppWin(dictationAppWin))
                {
                    return null;
                }

                // determine if this is a Word document window
                string className = dictationAppWin.GetRealClassName().ToLower();
                string processName = dictationAppWin.GetProcessName().ToLower();
                // Rejects the window only when neither test matches, so either the Word document
                // class name or the Word process name is enough to go on.
                if ((className != WordWindowClassName) && (processName != WordProcessName))
                {
                    return null;
                }

                Logging.writeLine(string.Format("ApplicationMSWord::GetInstance calling AccessibleObjectFromWindow window={0} class={1} process={2}", dictationAppWin.WindowHandle, className, processName));
                ApplicationMSWord appWord = null;
                Word11.Interop.Window window = null;
                // The object id and interface id held in these locals are passed unchanged to
                // every AccessibleObjectFromWindow call below, and the returned object is used
                // only if it casts to the Word interop Window.
                uint ObjectIdWindow = 0xFFFFFFF0;
                Guid WindowGUID = new Guid("{00020400-0000-0000-C000-000000000046}");
                Guid refiid = WindowGUID;

                object oWord = null;
                // oWord is passed by ref and reused by the later attempts. Each attempt checks the
                // result with an "as" cast, so an object that is not a Word Window yields null
                // instead of an exception.
                Oleacc.AccessibleObjectFromWindow(dictationAppWin.WindowHandle, ObjectIdWindow, ref refiid, ref oWord);
                window = oWord as Word11.Interop.Window;
                if (window != null)
                {
                    appWord = new ApplicationMSWord(window, dictationAppWin);
                }

                if (appWord == null)
                {
                    // try to get the OM window from the top level window
                    AppWindow topAppWin = new AppWindow(dictationAppWin.GetTopWindowHandle());
                    Logging.writeLine(string.Format("ApplicationMSWord::GetInstance calling AccessibleObjectFromWindow window={0} class={1} process={2}", topAppWin.WindowHandle, topAppWin.GetRealClassName(), processName));
                    Oleacc.AccessibleObjectFromWindow(topAppWin.WindowHandle, ObjectIdWindow, ref refiid, ref oWord);
                    window = oWord as Word11.Interop.Window;
                    if (window != null)
                    {
                        appWord = new ApplicationMSWord(window, dictationAppWin);
                    }
                }

                // try to get the OM window from a child window with a process name of WINWORD
                // math window and diagram snap server hosted by office have this characteristic
                if ((appWord == null) && (processName == WordProcessName))
                {
                    IntPtr wwgHandle = IntPtr.Zero;

                    // The lambda captures wwgHandle and writes into it from inside the
                    // enumeration. Returning false from the callback ends the enumeration, so the
                    // first matching child wins.
                    User32.EnumChildWindows(dictationAppWin.GetTopWindowHandle(),
                        (hWnd, lParam) =>
                        {
                            AppWindow appWin = new AppWindow(hWnd);
                            string childClassName = appWin.GetRealClassName().ToLower();
                            if (childClassName == WordWindowClassName)
                            {
                                wwgHandle = hWnd;
                                return false;    // stop looking for other known child windows of interest
                            }
                            return true;
                        }, IntPtr.Zero);

                    if (wwgHandle != IntPtr.Zero)
                    {
                        Logging.writeLine(string.Format("ApplicationMSWord::GetInstance calling AccessibleObjectFromWindow window={0} class={1} process={2}", wwgHandle, WordWindowClassName, processName));
                        Oleacc.AccessibleObjectFromWindow(wwgHandle, ObjectIdWindow, ref refiid, ref oWord);
                        window = oWord as Word11.Interop.Window;
                        if (window != null)
                        {
                            appWord = new ApplicationMSWord(window, dictationAppWin);
                        }
                    }
                }

                return appWord;
            }
            catch (Exception e)
            {
                Logging.writeLine("ApplicationMSWord::GetInstance exception", e);
            }

            return null;
        }

        /// <summary>
        /// Protected so that instances come only from GetInstance, which has already confirmed that
        /// a Word Window exists. Both capability flags are turned on, the Window is stored for
        /// every later call, and correction state starts cleared.
        /// </summary>
        protected ApplicationMSWord(Word11.Interop.Window msWordWindow, AppWindow dictationAppWin)
            : base(dictationAppWin)
        {
            IsRtfSupported = true;
            IsTargetWindowSupported = true;

            _msWordWindow = msWordWindow;

            ResetSelectionBeforeCorrection();
        }

        #region Overriden virtual methods from ApplicationBase

        /// <summary>
        /// Replaces the current selection with adjustedText and leaves the caret after it. Only
        /// adjustedText and the word counts are used here. When the selection is in a form field
        /// that is not a text input, nothing is written and an empty InsertTextResult is returned.
        /// </summary>
        protected override InsertTextResult DoInsertText2(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext, int leftWordCount, int rightWordCount)
        {
            // don't insert text if the selection in a non text input form field
            if (IsInNonTextInputFormField())
            {
                Logging.writeLine("ApplicationMSWord::InsertText not inserting text because selection is in a non text input form field");
                return new InsertTextResult();
            }

            // Setting Selection.Text replaces whatever was selected, or inserts at the caret when
            // the selection is collapsed.
            _msWordWindow.Selection.Text = adjustedText;

            // move selection point to the end of the inserted text
            object wdEnd = WdCollapseDirection.wdCollapseEnd;
            _msWordWindow.Selection.Collapse(ref wdEnd);

            // leave the insertion point between any requested trailing spaces
            // word insists on removing all but one trailing space after the insertion point
            int numTrailingSpaces = DictationTextProcessing.GetNumTrailingSpaces(adjustedText);
            // Example: if adjustedText is "Hello  " and GetNumTrailingSpaces reports 2, the caret
            // moves from after the second space back two characters, so it sits right after
            // "Hello".
            if (numTrailingSpaces > 0)
            {
                object unit = WdUnits.wdCharacter;
                object count = -(numTrailingSpaces);
                _msWordWindow.Selection.Move(ref unit, ref count);
            }

            // account for the inserted text when computing the number of left context words (taking into account the trailing space)
            leftWordCount = Math.Max(DictationTextProcessing.GetWords(adjustedText).Length + 1, leftWordCount);

            // Example: if GetWords splits the inserted text into 3 words and the caller asked for
            // 2 left-context words, 4 are requested, so the returned context still reaches back
            // over the whole insertion.
            return new InsertTextResult { InsertedText = adjustedText, Context = GetContext(leftWordCount, rightWordCount) };
        }

        /// <summary>
        /// Pastes the RTF over the current selection through the clipboard, and returns the input
        /// unchanged when it pasted. If there is no selection or its Text is empty, it returns an
        /// empty string and leaves the clipboard alone. Otherwise the clipboard contents are
        /// replaced as a side effect.
        /// </summary>
        protected override string DoInsertRtfText(string text)
        {
            var msWordSelection = _msWordWindow.Selection;
            if ((msWordSelection != null) && (!String.IsNullOrEmpty(msWordSelection.Text)))
            {
                // The clipboard is cleared first so that only the RTF format just set is on it
                // when Paste runs.
                ClipboardHelper.ClearClipboard();
                ClipboardHelper.SetClipboardText(text, DesktopDictation.TextDataFormat.Rtf);
                msWordSelection.Paste();
                return text;
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Decompresses the payload, inserts it through the base InsertRtfText, and compresses
        /// whatever text comes back. An empty result means nothing was inserted, and then no
        /// compression is attempted.
        /// </summary>
        protected override string DoInsertCompressedRtfText(string compressedText)
        {
            string text = CompresssionUtils.deCompress(compressedText);

            string insertText = InsertRtfText(text);

            if (!String.IsNullOrEmpty(insertText))
            {
                string insertCompressed = CompresssionUtils.compress(insertText);
                return insertCompressed;
            }
                
            return String.Empty;   
        }
        
        /// <summary>
        /// Cut runs only on a non-empty selection (Start different from End). With a collapsed
        /// caret, both the document and the clipboard are left untouched.
        /// </summary>
        protected override void DoCutSelection()
        {
            var msWordSelection = _msWordWindow.Selection;
            if ((msWordSelection != null) && (msWordSelection.Start != msWordSelection.End))
            {
                msWordSelection.Cut();
            }
        }

        /// <summary>
        /// Same guard as DoCutSelection: copying an empty selection is skipped, so the clipboard
        /// keeps its previous contents.
        /// </summary>
        protected override void DoCopySelection()
        {
            var msWordSelection = _msWordWindow.Selection;
            if ((msWordSelection != null) && (msWordSelection.Start != msWordSelection.End))
            {
                msWordSelection.Copy();
            }
        }

        /// <summary>
        /// Unlike cut and copy, paste is allowed on a collapsed selection, because pasting at the
        /// caret is the normal case.
        /// </summary>
        protected override void DoPasteSelection()
        {
            var msWordSelection = _msWordWindow.Selection;
            if (msWordSelection != null)
            {
                msWordSelection.Paste();
            }
        }

        /// <summary>
        /// Both optional Delete arguments get Type.Missing, so Word uses its defaults. This method
        /// also removes single bracket characters in RemoveCurrentField.
        /// </summary>
        protected override void DoDeleteSelection()
        {
            var msWordSelection = _msWordWindow.Selection;
            if (msWordSelection != null)
            {
                msWordSelection.Delete(ref missing, ref missing);
            }

        }

        /// <summary>
        /// Undoes exactly one action in the document's undo stack. It acts on the document, not on
        /// the selection.
        /// </summary>
        protected override void DoUndo()
        {
            // undo the last action
            object undoAction = (int)1;
            _msWordWindow.Document.Undo(ref undoAction);
        }

        /// <summary>
        /// Replaces the selected text with its uppercase form under the current culture. Because
        /// Text is reassigned, any character formatting that differed within the selection is not
        /// carried over by this code.
        /// </summary>
        protected override void DoUppercaseSelection()
        {
            var msWordSelection = _msWordWindow.Selection;
            if (msWordSelection != null)
            {
                msWordSelection.Text = msWordSelection.Text.ToUpper();
            }
        }

        protected override void DoLowercaseSelection()
        {
            var msWordSelection = _msWordWindow.Selection;
            if (msWordSelection != null)
            {
                msWordSelection.Text = msWordSelection.Text.ToLower();
            }
        }

        /// <summary>
        /// Lowercases first because TextInfo.ToTitleCase leaves words that are entirely uppercase
        /// unchanged. Example: "HELLO world" becomes "hello world" and then "Hello World".
        /// </summary>
        protected override void DoPropercaseSelection()
        {
            var msWordSelection = _msWordWindow.Selection;
            if (msWordSelection != null)
            {
                msWordSelection.Text = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(msWordSelection.Text.ToLower());
            }
        }

        /// <summary>
        /// wdToggle flips bold on or off for the whole non-empty selection. A collapsed caret is
        /// skipped, so the formatting of text typed later is not changed.
        /// </summary>
        protected override void DoToggleBoldOnSelection()
        {
            var msWordSelection = _msWordWindow.Selection;
            if ((msWordSelection != null) && (msWordSelection.Start != msWordSelection.End))
            {
                msWordSelection.Font.Bold = (int)WdConstants.wdToggle;
            }
        }

        /// <summary>
        /// Toggles bold on the nearest whole-word occurrence of text around the caret, found by
        /// FindText. If there is no match within the search window, nothing changes. The current
        /// selection is not moved.
        /// </summary>
        protected override void DoToggleBold(string text)
        {
            Range range = null;
            bool found = FindText(text, out range);
            if (found)
            {
                range.Bold = (int)WdConstants.wdToggle;
            }
        }

        protected override void DoToggleItalicOnSelection()
        {
            var msWordSelection = _msWordWindow.Selection;
            if ((msWordSelection != null) && (msWordSelection.Start != msWordSelection.End))
            {
                msWordSelection.Font.Italic = (int)WdConstants.wdToggle;
            }
        }

        protected override void DoToggleItalic(string text)
        {
            DesktopDictation.Word11.Interop.Range range = null;
            bool found = FindText(text, out range);
            if (found)
            {
                range.Italic = (int)WdConstants.wdToggle;
            }
        }

        /// <summary>
        /// Underline has no toggle value here, so the toggle is computed: no underline becomes
        /// single underline, and any other style becomes none. Example: a double-underlined
        /// selection ends up with no underline.
        /// </summary>
        protected override void DoToggleUnderlineOnSelection()
        {
            var msWordSelection = _msWordWindow.Selection;
            if ((msWordSelection != null) && (msWordSelection.Start != msWordSelection.End))
            {
                msWordSelection.Font.Underline = (msWordSelection.Font.Underline == WdUnderline.wdUnderlineNone) ? WdUnderline.wdUnderlineSingle : WdUnderline.wdUnderlineNone;
            }
        }

        /// <summary>
        /// Same toggle rule as DoToggleUnderlineOnSelection, applied to the nearest whole-word
        /// match of text instead of the selection.
        /// </summary>
        protected override void DoToggleUnderline(string text)
        {
            DesktopDictation.Word11.Interop.Range range = null;
            bool found = FindText(text, out range);
            if (found)
            {
                range.Underline = (range.Underline == WdUnderline.wdUnderlineNone) ? WdUnderline.wdUnderlineSingle : WdUnderline.wdUnderlineNone;
            }
        }

        /// <summary>
        /// Reads the text of a Range spanning Document.Content. getRangeOrNull can return null for
        /// a document whose content start is not before its end.
        /// </summary>
        protected override string DoGetAllText()
        {
            string allText = getDocumentRange(_msWordWindow.Document).Text;
            return allText;
        }

        /// <summary>
        /// Only the text within about 7500 characters of the caret is offered for selection.
        /// Control characters become spaces one-for-one, which keeps offsets in step with the
        /// Range, and then protected text is removed.
        /// </summary>
        protected override string DoGetSelectableText()
        {
            string selectableText = replaceNonText(getSelectRange(_msWordWindow.Document).Text, ' ');
            selectableText = DictationTextProcessing.RemoveProtectedText(selectableText);
            return selectableText;
        }

        /// <summary>
        /// Takes the text from the document start, or from the start of the form field that holds
        /// the selection, up to the selection start. It keeps the last wordCount words and returns
        /// empty when that context ends in protected text.
        /// </summary>
        protected override string DoGetLeftContext(int wordCount)
        {
            string leftText = GetTextToLeftOfSelection();
            string leftContext = DictationTextProcessing.GetLeftContext(leftText, wordCount);
            bool containsProtectedText = DictationTextProcessing.DoesEndWithProtectedText(leftContext);
            if (containsProtectedText)
            {
                leftContext = String.Empty;
            }
            return leftContext;
        }

        /// <summary>
        /// Mirror of DoGetLeftContext. It keeps the first wordCount words after the selection and
        /// returns empty when they start with protected text.
        /// </summary>
        protected override string DoGetRightContext(int wordCount)
        {
            string rightText = GetTextToRightOfSelection();
            string rightContext = DictationTextProcessing.GetRightContext(rightText, wordCount);
            bool containsProtectedText = DictationTextProcessing.DoesStartWithProtectedText(rightContext);
            if (containsProtectedText)
            {
                rightContext = String.Empty;
            }
            return rightContext;
        }

        /// <summary>
        /// Starts a correction. Any earlier correction state is discarded. The current selection is
        /// saved as a duplicated Range, and the nearest whole-word match of text is selected and
        /// also saved. Returns the matched text. Returns null when text is empty or not found, and
        /// then the saved state is cleared again.
        /// </summary>
        protected override string DoSelectText(string text)
        {
            try
            {
                ResetSelectionBeforeCorrection();

                if (string.IsNullOrEmpty(text))
                {
                    return null;
                }

                Word11.Interop.Window msWordWindow = _msWordWindow;
                // Duplicate is needed so the saved Range stays fixed. Selection.Range would follow
                // the selection when textRange.Select() moves it.
                _selBeforeCorrection = msWordWindow.Selection.Range.Duplicate;

                Range textRange = null;
                bool found = FindText(text, out textRange);
                if (found)
                {
                    textRange.Select();

                    _selToBeCorrectedText = msWordWindow.Selection.Range.Duplicate;

                    string selectedText = textRange.Text;
                    return selectedText;
                }
                else
                {
                    ResetSelectionBeforeCorrection();
                }

                return null;
            }
            catch
            {
                ResetSelectionBeforeCorrection();
                throw;
            }
        }

        /// <summary>
        /// Finds the next whole-word occurrence of the currently selected text. Collapsing to the
        /// end makes the right-hand scan begin after the current match. Example: with "the"
        /// selected at 10..13, candidates start at 13, 14, and so on. Returns null if nothing is
        /// selected or no match exists, and in that case the selection stays collapsed at its old
        /// end.
        /// </summary>
        protected override string DoSelectNext()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            string text = msWordWindow.Selection != null ? msWordWindow.Selection.Text : string.Empty;
            if (!string.IsNullOrEmpty(text))
            {
                object wdEnd = WdCollapseDirection.wdCollapseEnd;
                msWordWindow.Selection.Collapse(ref wdEnd);

                Range textRange = null;
                bool found = FindText(text, false, true, out textRange); // search just right
                if (found)
                {
                    textRange.Select();
                    return text;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of DoSelectNext. After collapsing to the start, left candidates begin one
        /// character before it. Example: with "the" at 10..13, the first candidate starts at 9, so
        /// the current occurrence is never matched again.
        /// </summary>
        protected override string DoSelectPrevious()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            string text = msWordWindow.Selection != null ? msWordWindow.Selection.Text : string.Empty;
            if (!string.IsNullOrEmpty(text))
            {
                object wdStart = WdCollapseDirection.wdCollapseStart;
                msWordWindow.Selection.Collapse(ref wdStart);

                Range textRange = null;
                bool found = FindText(text, true, false, out textRange); // search just left
                if (found)
                {
                    textRange.Select();
                    return text;
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the next wordCount words after the selection. Word character positions are used
        /// directly as indexes into Content.Text, and GetNextWords returns the span to select. When
        /// nothing is found, the selection is left collapsed at its former end.
        /// </summary>
        protected override string DoSelectNextWord(int wordCount)
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            Word11.Interop.Selection msWordSelection = msWordWindow.Selection;
            if (msWordSelection != null)
            {
                // collapse the selection to the right end so the next selection will be to the right
                object wdEnd = WdCollapseDirection.wdCollapseEnd;
                msWordSelection.Collapse(ref wdEnd);
                msWordSelection.Select();

                string allText = msWordWindow.Document.Content.Text;
                int selEnd = msWordWindow.Selection.End;

                int nextStart = 0;
                int nextEnd = 0;
                string nextText = DictationTextProcessing.GetNextWords(allText, selEnd, wordCount, true, out nextStart, out nextEnd);
                if (!String.IsNullOrEmpty(nextText))
                {
                    Range nextRange = getRangeOrNull(msWordWindow.Document, nextStart, nextEnd);
                    if (nextRange != null)
                    {
                        nextRange.Select();
                        return nextText;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the wordCount words before the selection start, using offsets from
        /// GetPreviousWords. When nothing is found, the selection stays collapsed at its former
        /// start.
        /// </summary>
        protected override string DoSelectPreviousWord(int wordCount)
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            Word11.Interop.Selection msWordSelection = msWordWindow.Selection;
            if (msWordSelection != null)
            {
                // collapse the selection to the left end so the next selection will be to the left
                object wdStart = WdCollapseDirection.wdCollapseStart;
                msWordSelection.Collapse(ref wdStart);
                msWordSelection.Select();

                string allText = msWordWindow.Document.Content.Text;
                int selStart = msWordWindow.Selection.Start;

                int nextStart = 0;
                int nextEnd = 0;
                string nextText = DictationTextProcessing.GetPreviousWords(allText, selStart, wordCount, true, out nextStart, out nextEnd);
                if (!String.IsNullOrEmpty(nextText))
                {
                    Range nextRange = getRangeOrNull(msWordWindow.Document, nextStart, nextEnd);
                    if (nextRange != null)
                    {
                        nextRange.Select();
                        return nextText;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the selection end as the position inside the sentence. If no sentence is found or
        /// its span is invalid, the selection is collapsed to its end and null is returned.
        /// </summary>
        protected override string DoSelectCurrentSentence()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            string allText = msWordWindow.Document.Content.Text;
            int curPosition = msWordWindow.Selection.Range.End;

            int selStart = 0;
            int selEnd = 0;
            string currentSentence = DictationTextProcessing.GetCurrentSentence(allText, curPosition, true, out selStart, out selEnd);
            if (currentSentence != string.Empty)
            {
                Range selSentence = getRangeOrNull(msWordWindow.Document, selStart, selEnd);
                if (selSentence != null)
                {
                    selSentence.Select();
                    return currentSentence;
                }
            }

            object wdEnd = WdCollapseDirection.wdCollapseEnd;
            msWordWindow.Selection.Collapse(ref wdEnd);

            return null;
        }

        /// <summary>
        /// Like DoSelectCurrentSentence, but asks GetNextSentence for the sentence after the
        /// selection end. A failed lookup still collapses the selection to its end.
        /// </summary>
        protected override string DoSelectNextSentence()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            string allText = msWordWindow.Document.Content.Text;
            int curPosition = msWordWindow.Selection.Range.End;

            int selStart = 0;
            int selEnd = 0;
            string currentSentence = DictationTextProcessing.GetNextSentence(allText, curPosition, true, out selStart, out selEnd);
            if (currentSentence != string.Empty)
            {
                Range selSentence = getRangeOrNull(msWordWindow.Document, selStart, selEnd);
                if (selSentence != null)
                {
                    selSentence.Select();
                    return currentSentence;
                }
            }

            object wdEnd = WdCollapseDirection.wdCollapseEnd;
            msWordWindow.Selection.Collapse(ref wdEnd);

            return null;
        }

        /// <summary>
        /// Uses the selection start, so the sentence before the current selection is chosen. A
        /// failed lookup collapses to the start, leaving the caret where the selection began.
        /// </summary>
        protected override string DoSelectPreviousSentence()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            string allText = msWordWindow.Document.Content.Text;
            int curPosition = msWordWindow.Selection.Range.Start;

            int selStart = 0;
            int selEnd = 0;
            string currentSentence = DictationTextProcessing.GetPreviousSentence(allText, curPosition, true, out selStart, out selEnd);
            if (currentSentence != string.Empty)
            {
                Range selSentence = getRangeOrNull(msWordWindow.Document, selStart, selEnd);
                if (selSentence != null)
                {
                    selSentence.Select();
                    return currentSentence;
                }
            }

            object wdStart = WdCollapseDirection.wdCollapseStart;
            msWordWindow.Selection.Collapse(ref wdStart);

            return null;
        }

        /// <summary>
        /// Paragraph version of DoSelectCurrentSentence. The span comes from GetCurrentParagraph
        /// over the whole content text, not from Word's own paragraph objects.
        /// </summary>
        protected override string DoSelectCurrentParagraph()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            string allText = msWordWindow.Document.Content.Text;
            int curPosition = msWordWindow.Selection.Range.End;

            int selStart = 0;
            int selEnd = 0;
            string currentSentence = DictationTextProcessing.GetCurrentParagraph(allText, curPosition, true, out selStart, out selEnd);
            if (currentSentence != string.Empty)
            {
                Range selSentence = getRangeOrNull(msWordWindow.Document, selStart, selEnd);
                if (selSentence != null)
                {
                    selSentence.Select();
                    return currentSentence;
                }
            }

            object wsEnd = WdCollapseDirection.wdCollapseEnd;
            msWordWindow.Selection.Collapse(ref wsEnd);

            return null;
        }

        /// <summary>
        /// Selects the paragraph that GetNextParagraph finds after the selection end, or else
        /// collapses the selection to its end.
        /// </summary>
        protected override string DoSelectNextParagraph()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            string allText = msWordWindow.Document.Content.Text;
            int curPosition = msWordWindow.Selection.Range.End;

            int selStart = 0;
            int selEnd = 0;
            string currentSentence = DictationTextProcessing.GetNextParagraph(allText, curPosition, true, out selStart, out selEnd);
            if (currentSentence != string.Empty)
            {
                Range selSentence = getRangeOrNull(msWordWindow.Document, selStart, selEnd);
                if (selSentence != null)
                {
                    selSentence.Select();
                    return currentSentence;
                }
            }

            object wsEnd = WdCollapseDirection.wdCollapseEnd;
            msWordWindow.Selection.Collapse(ref wsEnd);

            return null;
        }

        /// <summary>
        /// Selects the paragraph that GetPreviousParagraph finds before the selection start, or
        /// else collapses the selection to its start.
        /// </summary>
        protected override string DoSelectPreviousParagraph()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            string allText = msWordWindow.Document.Content.Text;
            int curPosition = msWordWindow.Selection.Range.Start;

            int selStart = 0;
            int selEnd = 0;
            string currentSentence = DictationTextProcessing.GetPreviousParagraph(allText, curPosition, true, out selStart, out selEnd);
            if (currentSentence != string.Empty)
            {
                Range selSentence = getRangeOrNull(msWordWindow.Document, selStart, selEnd);
                if (selSentence != null)
                {
                    selSentence.Select();
                    return currentSentence;
                }
            }

            object wsStart = WdCollapseDirection.wdCollapseStart;
            msWordWindow.Selection.Collapse(ref wsStart);

            return null;
        }

        protected override void DoSelectAll()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            msWordWindow.Document.Select();
        }

        /// <summary>
        /// Drops the selection by placing the caret at its end, so the text that was selected is
        /// kept and the caret follows it.
        /// </summary>
        protected override void DoUnselectText()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            if (msWordWindow.Selection == null)
            {
                return; // no current selection
            }

            object wdCollapseEnd = WdCollapseDirection.wdCollapseEnd;
            Range selRange = msWordWindow.Selection.Range.Duplicate;
            selRange.Collapse(ref wdCollapseEnd);
            selRange.Select();
        }

        /// <summary>
        /// Returns null when Word reports no selection. Returns an empty string when the selection
        /// contains protected text, so callers cannot read or act on protected content through this
        /// path.
        /// </summary>
        protected override string DoGetSelectedText()
        {
            string selectedText = null;

            var msWordSelection = _msWordWindow.Selection;
            if (msWordSelection != null)
            {
                selectedText = msWordSelection.Text;
            }

            bool containsProtectedText = DictationTextProcessing.ContainsProtectedText(selectedText);
            if (containsProtectedText)
            {
                selectedText = String.Empty;
            }

            return selectedText;
        }

        /// <summary>
        /// Returns the selection as RTF by copying it and reading the RTF format from the
        /// clipboard. Both the clipboard and, for a selection ending in "\r", the live selection
        /// itself are changed. Example: a selection "abc\r" shrinks to "abc" and stays that way
        /// after the call.
        /// </summary>
        protected override string DoGetSelectedRtfText()
        {
            var msWordSelection = _msWordWindow.Selection;
            if ((msWordSelection != null) && (!String.IsNullOrEmpty(msWordSelection.Text)))
            {
                if (msWordSelection.Text.EndsWith("\r"))
                {
                    // word copies an extra carriage return at the end of selections that end in a CRLF
                    // this appends an empty RTF \par to what should have just been plain text
                    object unit = WdUnits.wdCharacter;
                    object count = -1;
                    msWordSelection.MoveEnd(ref unit, ref count);
                }
                    
                msWordSelection.Copy();
                string result = ClipboardHelper.GetClipboardText(DesktopDictation.TextDataFormat.Rtf);
                return result;
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Compresses whatever GetSelectedRtfText returns, including the empty string when nothing
        /// is selected.
        /// </summary>
        protected override string DoGetSelectedCompressedRtfText()
        {
            string text = GetSelectedRtfText();
            string compressedText = CompresssionUtils.compress(text);
            return compressedText;
        }

        /// <summary>
        /// Must follow a DoSelectText that recorded the correction state. The corrected text is
        /// inserted over the current selection, and only then can the earlier caret be put back.
        /// </summary>
        protected override void DoInsertCorrection(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
        {
            InsertText(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext);

            // after inserting the correction, move the selection back
            // if the selection has moved into the text just corrected
            RestoreSelectionBeforeCorrection();
        }

        /// <summary>
        /// Ends a correction without changing text. It restores the pre-correction selection when
        /// allowed, and always clears the recorded state.
        /// </summary>
        protected override void DoCancelCorrection()
        {
            RestoreSelectionBeforeCorrection();
        }


        /// <summary>
        /// Returns the caret rectangle in client coordinates. It returns Rectangle.Empty for remote
        /// apps or when the dictation window lacks focus. With a selection, the caret is moved
        /// briefly to the end of its text and the original range is selected again afterwards, so
        /// the user sees no lasting change.
        /// </summary>
        protected override Rectangle DoGetClientCaretRectangle()
        {
            if (IsRemoteApp)
            {
                return Rectangle.Empty;
            }

            Rectangle clientRectangle = Rectangle.Empty;

            bool hasFocus = DoesWindowHaveFocus(_dictationWindow);
            if (hasFocus)
            {
                Word11.Interop.Window msWordWindow = _msWordWindow;

                // if the selection is undefined (i.e. when loading a protected document)
                if (msWordWindow.Selection == null)
                {
                    ScreenLocation.GetClientCaretRectangle(out clientRectangle);
                }
                else
                {
                    Range selRange = msWordWindow.Selection.Range;
                    Range collRange = selRange.Duplicate;

                    object wdCollapseEnd = WdCollapseDirection.wdCollapseEnd;
                    collRange.Collapse(ref wdCollapseEnd);

                    int trailingSpaces = 0;
                    string rangeText = selRange.Text;
                    if (!String.IsNullOrEmpty(rangeText))
                    {
                        // TrimEnd removes every trailing whitespace character, not only spaces.
                        // Example: for "word  \r", trailingSpaces is 3 and the collapsed caret
                        // steps back 3 characters to sit right after "word".
                        trailingSpaces = rangeText.Length - rangeText.TrimEnd().Length;
                        if (trailingSpaces > 0)
                        {
                            object unit = WdUnits.wdCharacter;
                            object count = -trailingSpaces;
                            collRange.Move(ref unit, ref count);
                        }
                    }

                    collRange.Select();

                    // get the screen rect of the insertion point (caret)
                    ScreenLocation.GetClientCaretRectangle(out clientRectangle);

                    // restore the selection
                    selRange.Select();
                }
            }
            return clientRectangle;
        }
        /// <summary>
        /// Puts the caret just before the nearest whole-word match of text. If text is empty or not
        /// found, the selection is left as it is.
        /// </summary>
        protected override void DoInsertBefore(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            Range textRange = null;
            bool found = FindText(text, out textRange);
            if (found)
            {
                object wdCollapseStart = WdCollapseDirection.wdCollapseStart;
                textRange.Collapse(ref wdCollapseStart);
                textRange.Select();
            }
        }

        /// <summary>
        /// Puts the caret just after the nearest whole-word match of text, and does nothing when
        /// there is no match.
        /// </summary>
        protected override void DoInsertAfter(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            Range textRange = null;
            bool found = FindText(text, out textRange);
            if (found)
            {
                object wdCollapseEnd = WdCollapseDirection.wdCollapseEnd;
                textRange.Collapse(ref wdCollapseEnd);
                textRange.Select();
            }
        }

        /// <summary>
        /// First strips the brackets from a field that is currently selected, then selects the next
        /// field after the caret as found by GetNextField. If there is none, the caret stays where
        /// the removal left it.
        /// </summary>
        protected override void DoMoveToNextField()
        {
            RemoveCurrentField();

            Word11.Interop.Window msWordWindow = _msWordWindow;
            string allText = msWordWindow.Document.Content.Text;
            int currPosition = msWordWindow.Selection.Range.End;
            int firstFieldStart = 0;
            int firstFieldEnd = 0;
            string firstField = DictationTextProcessing.GetNextField(allText, currPosition, out firstFieldStart, out firstFieldEnd);
            if (!string.IsNullOrEmpty(firstField))
            {
                Range fieldRange = getRangeOrNull(msWordWindow.Document, firstFieldStart, firstFieldEnd);
                if (fieldRange != null)
                {
                    fieldRange.Select();
                }
            }
        }

        /// <summary>
        /// Same as DoMoveToNextField, but it searches backward from the selection start with
        /// GetPreviousField.
        /// </summary>
        protected override void DoMoveToPreviousField()
        {
            RemoveCurrentField();

            Word11.Interop.Window msWordWindow = _msWordWindow;
            string allText = msWordWindow.Document.Content.Text;
            int currPosition = msWordWindow.Selection.Range.Start;
            int previousFieldStart = 0;
            int previousFieldEnd = 0;
            string previousField = DictationTextProcessing.GetPreviousField(allText, currPosition, out previousFieldStart, out previousFieldEnd);
            if (!string.IsNullOrEmpty(previousField))
            {
                Range fieldRange = getRangeOrNull(msWordWindow.Document, previousFieldStart, previousFieldEnd);
                if (fieldRange != null)
                {
                    fieldRange.Select();
                }
            }
        }

        /// <summary>
        /// Strips the current field's brackets, then selects the first field in the whole document,
        /// whatever the caret position.
        /// </summary>
        protected override void DoMoveToFirstField()
        {
            RemoveCurrentField();

            Word11.Interop.Window msWordWindow = _msWordWindow;
            string allText = msWordWindow.Document.Content.Text;
            int firstFieldStart = 0;
            int firstFieldEnd = 0;
            string firstField = DictationTextProcessing.GetFirstField(allText, out firstFieldStart, out firstFieldEnd);
            if (!string.IsNullOrEmpty(firstField))
            {
                Range fieldRange = getRangeOrNull(msWordWindow.Document, firstFieldStart, firstFieldEnd);
                if (fieldRange != null)
                {
                    fieldRange.Select();
                }
            }
        }

        /// <summary>
        /// Strips the current field's brackets, then selects the last field in the whole document.
        /// </summary>
        protected override void DoMoveToLastField()
        {
            RemoveCurrentField();

            Word11.Interop.Window msWordWindow = _msWordWindow;
            string allText = msWordWindow.Document.Content.Text;
            int lastFieldStart = 0;
            int lastFieldEnd = 0;
            string lastField = DictationTextProcessing.GetLastField(allText, out lastFieldStart, out lastFieldEnd);
            if (!string.IsNullOrEmpty(lastField))
            {
                Range fieldRange = getRangeOrNull(msWordWindow.Document, lastFieldStart, lastFieldEnd);
                if (fieldRange != null)
                {
                    fieldRange.Select();
                }
            }
        }

        /// <summary>
        /// Removes the brackets of every field, one at a time. The content text is read again on
        /// each pass because each removal shifts every later offset by two characters. The loop
        /// ends when GetFirstField finds no more fields.
        /// </summary>
        protected override void DoRemoveAllFields()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            bool returnToTop = false;
            while (true)
            {
                string allText = msWordWindow.Document.Content.Text;

                int firstFieldStart = 0;
                int firstFieldEnd = 0;
                string firstField = DictationTextProcessing.GetFirstField(allText, out firstFieldStart, out firstFieldEnd);
                if (string.IsNullOrEmpty(firstField))
                {
                    break;
                }

                Range fieldRange = getRangeOrNull(msWordWindow.Document, firstFieldStart, firstFieldEnd);
                if (fieldRange != null)
                {
                    fieldRange.Select();
                    RemoveCurrentField();
                }

                returnToTop = true;
            }

            // the cursor was moved throughout the document, set it back at the top only if there were fields
            if (returnToTop)
            {
                Range topOfDoc = getRangeOrNull(msWordWindow.Document, 0, 0);
                if (topOfDoc != null)
                {
                    topOfDoc.Select();
                }
            }
        }
        
        /// <summary>
        /// Collapses the caret to the start of the sentence containing the selection start. If no
        /// sentence is found, it collapses in place at curPosition.
        /// </summary>
        protected override void DoMoveToBeginningOfSentence()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            string allText = msWordWindow.Document.Content.Text;
            int curPosition = msWordWindow.Selection.Range.Start;

            int selStart = 0;
            int selEnd = 0;
            string currentSentence = DictationTextProcessing.GetCurrentSentence(allText, curPosition, true, out selStart, out selEnd);
            int beginningOfSentence = (currentSentence != string.Empty) ? selStart : curPosition;
            Range sentenceRange = getRangeOrNull(msWordWindow.Document, beginningOfSentence, beginningOfSentence);
            if (sentenceRange != null)
            {
                sentenceRange.Select();
            }
        }

        /// <summary>
        /// Collapses the caret to the end offset of the sentence containing the selection end. The
        /// local keeps its "beginning" name but holds the end offset here.
        /// </summary>
        protected override void DoMoveToEndOfSentence()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            string allText = msWordWindow.Document.Content.Text;
            int curPosition = msWordWindow.Selection.Range.End;

            int selStart = 0;
            int selEnd = 0;
            string currentSentence = DictationTextProcessing.GetCurrentSentence(allText, curPosition, true, out selStart, out selEnd);
            int beginningOfSentence = (currentSentence != string.Empty) ? selEnd : curPosition;
            Range sentenceRange = getRangeOrNull(msWordWindow.Document, beginningOfSentence, beginningOfSentence);
            if (sentenceRange != null)
            {
                sentenceRange.Select();
            }
        }

        /// <summary>
        /// Word's own paragraph unit is used here, not DictationTextProcessing. The selection's
        /// duplicate expands to the whole paragraph and collapses to its first character.
        /// </summary>
        protected override void DoMoveToBeginningOfParagraph()
        {
            object unit = WdUnits.wdParagraph;
            object direction = WdCollapseDirection.wdCollapseStart;

            Range currRange = _msWordWindow.Selection.Range.Duplicate;
            currRange.Expand(ref unit);
            currRange.Collapse(ref direction);
            currRange.Select();
        }

        /// <summary>
        /// Word paragraph ranges include their ending paragraph mark, so collapsing to the end
        /// lands after it. The one-character step back below keeps the caret on the same paragraph.
        /// </summary>
        protected override void DoMoveToEndOfParagraph()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            object unit = WdUnits.wdParagraph;
            object direction = WdCollapseDirection.wdCollapseEnd;

            // expand to the paragraph, collapse at the end
            Range currRange = msWordWindow.Selection.Range.Duplicate;
            currRange.Expand(ref unit);

            string normalizedText = normalizeRangeText(currRange.Text);

            currRange.Collapse(ref direction);

            // if this range is not the last line of the document, and the end of the range text contains 
            // vertical tab or carriage return at the end found with carriage returns w/ automatically inserted bullets
            bool endsOfDocument = ((currRange.End + 1) == msWordWindow.Document.Content.End);
            if (!endsOfDocument && DictationTextProcessing.EndsWith(normalizedText, DictationTextProcessing.IsCarriageReturnOrNewLine))
            {
                // move back to put the insertion before the ending
                object unit1 = WdUnits.wdCharacter;
                object unit2 = -1;
                currRange.Move(ref unit1, ref unit2);
            }
            currRange.Select();
        }

        protected override void DoMoveToBeginningOfDocument()
        {
            object direction = WdCollapseDirection.wdCollapseStart;

            Range currRange = getDocumentRange(_msWordWindow.Document);
            currRange.Collapse(ref direction);
            currRange.Select();
        }

        protected override void DoMoveToEndOfDocument()
        {
            object direction = WdCollapseDirection.wdCollapseEnd;

            Range currRange = getDocumentRange(_msWordWindow.Document);
            currRange.Collapse(ref direction);
            currRange.Select();
        }

        /// <summary>
        /// Uppercases the nearest whole-word occurrence of text, using the current culture. If it
        /// is not found, nothing changes.
        /// </summary>
        protected override void DoUppercase(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            string replaceWithText = text.ToUpper();
            ReplaceText(text, replaceWithText);
        }

        protected override void DoLowercase(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            string replaceWithText = text.ToLower();
            ReplaceText(text, replaceWithText);
        }

        /// <summary>
        /// Lowercases before title-casing so that all-caps words are also converted. Example: "NEW
        /// york" becomes "New York".
        /// </summary>
        protected override void DoPropercase(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            string replaceWithText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
            ReplaceText(text, replaceWithText);
        }

        /// <summary>
        /// Deletes the next wordCount words after the selection. DeleteNextWords gives the span to
        /// replace and the replacement text, taking the base NumSpacesAfterSentence setting into
        /// account. The span is used only when start &gt;= 0 and end &gt; start.
        /// </summary>
        protected override void DoDeleteNextWord(int wordCount)
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            Word11.Interop.Selection msWordSelection = msWordWindow.Selection;
            if (msWordSelection != null)
            {
                // collapse the selection to the right end so the next selection will be to the right
                object wdEnd = WdCollapseDirection.wdCollapseEnd;
                msWordSelection.Collapse(ref wdEnd);
                msWordSelection.Select();

                string allText = msWordWindow.Document.Content.Text;
                int selEnd = msWordWindow.Selection.End;

                int nextStart = 0;
                int nextEnd = 0;
                int numSpacesToLeaveAfterSentence = 0;
                string replacementText = DictationTextProcessing.DeleteNextWords(allText, selEnd, wordCount, out nextStart, out nextEnd, out numSpacesToLeaveAfterSentence, NumSpacesAfterSentence);

                if (nextStart >= 0 && nextEnd > nextStart)
                {
                    Range nextRange = getRangeOrNull(msWordWindow.Document, nextStart, nextEnd);
                    nextRange.Text = replacementText;

                    // set the insertion point between the sentence and any trailing spaces the user is expecting to leave
                    if (replacementText != string.Empty)
                    {
                        object unit = WdUnits.wdCharacter;
                        object count = -(numSpacesToLeaveAfterSentence);
                        nextRange.Collapse(ref wdEnd);
                        nextRange.Move(ref unit, ref count);
                    }

                    nextRange.Select();
                }
            }
        }

        /// <summary>
        /// Mirror of DoDeleteNextWord, working to the left. After the collapse to start,
        /// Selection.End equals the old start, so that is the position given to
        /// DeletePreviousWords.
        /// </summary>
        protected override void DoDeletePreviousWord(int wordCount)
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            Word11.Interop.Selection msWordSelection = msWordWindow.Selection;
            if (msWordSelection != null)
            {
                // collapse the selection to the left end so the next selection will be to the left
                object wdStart = WdCollapseDirection.wdCollapseStart;
                msWordSelection.Collapse(ref wdStart);
                msWordSelection.Select();

                string allText = msWordWindow.Document.Content.Text;
                int selEnd = msWordWindow.Selection.End;

                int prevStart = 0;
                int prevEnd = 0;
                int numSpacesToLeaveAfterSentence = 0;
                string replacementText = DictationTextProcessing.DeletePreviousWords(allText, selEnd, wordCount, out prevStart, out prevEnd, out numSpacesToLeaveAfterSentence, NumSpacesAfterSentence);

                if (prevStart >= 0 && prevEnd > prevStart)
                {
                    Range prevRange = getRangeOrNull(msWordWindow.Document, prevStart, prevEnd);
                    prevRange.Text = replacementText;

                    // set the insertion point between the sentence and any trailing spaces the user is expecting to leave
                    if (replacementText != string.Empty)
                    {
                        object unit = WdUnits.wdCharacter;
                        object count = -(numSpacesToLeaveAfterSentence);
                        object wdEnd = WdCollapseDirection.wdCollapseEnd;
                        prevRange.Collapse(ref wdEnd);
                        prevRange.Move(ref unit, ref count);
                    }

                    prevRange.Select();
                }
            }
        }
        
        /// <summary>
        /// Deletes the sentence around the selection end, using the span from
        /// DeleteCurrentSentence. The emptied range is then selected, which leaves the caret where
        /// the sentence was.
        /// </summary>
        protected override void DoDeleteCurrentSentence()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            Word11.Interop.Selection msWordSelection = msWordWindow.Selection;
            if (msWordSelection != null)
            {
                object wdEnd = WdCollapseDirection.wdCollapseEnd;
                msWordSelection.Collapse(ref wdEnd);
                msWordSelection.Select();

                string allText = msWordWindow.Document.Content.Text;
                int selEnd = msWordWindow.Selection.End;

                int selStart = 0;
                int selEndLetter = 0;
                DictationTextProcessing.DeleteCurrentSentence(allText, selEnd, out selStart, out selEndLetter);

                if (selStart >= 0 && selEndLetter > selStart)
                {
                    Range selRange = getRangeOrNull(msWordWindow.Document, selStart, selEndLetter);
                    selRange.Text = string.Empty;
                    selRange.Select();
                }
            }
        }

        /// <summary>
        /// Deletes the sentence after the selection end, and leaves the caret at the point of
        /// deletion.
        /// </summary>
        protected override void DoDeleteNextSentence()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            Word11.Interop.Selection msWordSelection = msWordWindow.Selection;
            if (msWordSelection != null)
            {
                // override the selection to get the next sentence
                object wdEnd = WdCollapseDirection.wdCollapseEnd;
                msWordSelection.Collapse(ref wdEnd);
                msWordSelection.Select();

                string allText = msWordWindow.Document.Content.Text;
                int selEnd = msWordWindow.Selection.End;

                int selStart = 0;
                int selEndLetter = 0;
                DictationTextProcessing.DeleteNextSentence(allText, selEnd, out selStart, out selEndLetter);

                if (selStart >= 0 && selEndLetter > selStart)
                {
                    Range selRange = getRangeOrNull(msWordWindow.Document, selStart, selEndLetter);
                    selRange.Text = string.Empty;
                    selRange.Select();
                }
            }
        }

        /// <summary>
        /// The position given to DeletePreviousSentence is the selection start, so the sentence
        /// before the selection is removed.
        /// </summary>
        protected override void DoDeletePreviousSentence()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            Word11.Interop.Selection msWordSelection = msWordWindow.Selection;
            if (msWordSelection != null)
            {
                // override the selection to get the previous sentence
                object wdStart = WdCollapseDirection.wdCollapseStart;
                msWordSelection.Collapse(ref wdStart);
                msWordSelection.Select();

                string allText = msWordWindow.Document.Content.Text;
                int selEnd = msWordWindow.Selection.Start;

                int selStart = 0;
                int selEndLetter = 0;
                DictationTextProcessing.DeletePreviousSentence(allText, selEnd, out selStart, out selEndLetter);

                if (selStart >= 0 && selEndLetter > selStart)
                {
                    Range selRange = getRangeOrNull(msWordWindow.Document, selStart, selEndLetter);
                    selRange.Text = string.Empty;
                    selRange.Select();
                }
            }
        }

        /// <summary>
        /// Deletes the paragraph around the selection end, using the span from
        /// DeleteCurrentParagraph, and leaves the caret where it was.
        /// </summary>
        protected override void DoDeleteCurrentParagraph()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            Word11.Interop.Selection msWordSelection = msWordWindow.Selection;
            if (msWordSelection != null)
            {
                // override the selection to get the current paragraph
                object end = WdCollapseDirection.wdCollapseEnd;
                msWordSelection.Collapse(ref end);
                msWordSelection.Select();

                string allText = msWordWindow.Document.Content.Text;
                int selEnd = msWordWindow.Selection.End;

                int selStart = 0;
                int selEndLetter = 0;
                DictationTextProcessing.DeleteCurrentParagraph(allText, selEnd, out selStart, out selEndLetter);

                if (selStart >= 0 && selEndLetter > selStart)
                {
                    Range selRange = getRangeOrNull(msWordWindow.Document, selStart, selEndLetter);
                    selRange.Text = string.Empty;
                    selRange.Select();
                }
            }
        }

        /// <summary>
        /// Deletes the paragraph after the selection end and leaves the caret at the point of
        /// deletion.
        /// </summary>
        protected override void DoDeleteNextParagraph()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            Word11.Interop.Selection msWordSelection = msWordWindow.Selection;
            if (msWordSelection != null)
            {
                // override the selection to get the next paragraph
                object end = WdCollapseDirection.wdCollapseEnd;
                msWordSelection.Collapse(ref end);
                msWordSelection.Select();

                string allText = msWordWindow.Document.Content.Text;
                int selEnd = msWordWindow.Selection.End;

                int selStart = 0;
                int selEndLetter = 0;
                DictationTextProcessing.DeleteNextParagraph(allText, selEnd, out selStart, out selEndLetter);

                if (selStart >= 0 && selEndLetter > selStart)
                {
                    Range selRange = getRangeOrNull(msWordWindow.Document, selStart, selEndLetter);
                    selRange.Text = string.Empty;
                    selRange.Select();
                }
            }
        }

        /// <summary>
        /// Deletes the paragraph before the selection start and leaves the caret where that
        /// paragraph began.
        /// </summary>
        protected override void DoDeletePreviousParagraph()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            Word11.Interop.Selection msWordSelection = msWordWindow.Selection;
            if (msWordSelection != null)
            {
                // override the selection to get the previous paragraph
                object wdStart = WdCollapseDirection.wdCollapseStart;
                msWordSelection.Collapse(ref wdStart);
                msWordSelection.Select();

                string allText = msWordWindow.Document.Content.Text;
                int selEnd = msWordWindow.Selection.Start;

                int selStart = 0;
                int selEndLetter = 0;
                DictationTextProcessing.DeletePreviousParagraph(allText, selEnd, out selStart, out selEndLetter);

                if (selStart >= 0 && selEndLetter > selStart)
                {
                    Range selRange = getRangeOrNull(msWordWindow.Document, selStart, selEndLetter);
                    selRange.Text = string.Empty;
                    selRange.Select();
                }
            }
        }

        /// <summary>
        /// LargeScroll moves by screens. The 1 goes in the second position for scrolling up, and
        /// null fills the other three so they do nothing.
        /// </summary>
        protected override void DoScrollUp()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            object unit = 1;
            object direction = null;
            msWordWindow.LargeScroll(ref direction, ref unit, ref direction, ref direction);
        }

        /// <summary>
        /// Scrolls down one screen by putting 1 in the first LargeScroll position, with null in the
        /// others.
        /// </summary>
        protected override void DoScrollDown()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            object unit = 1;
            object direction = null;
            msWordWindow.LargeScroll(ref unit, ref direction, ref direction, ref direction);
        }

        /// <summary>
        /// Scroll last dictated text into view.
        /// </summary>
        protected override void DoScrollCaret()
        {
            // ScrollSelectionIntoView always scrolls with the range start in view, whatever flag
            // is passed here.
            bool start = true;
            ScrollSelectionIntoView(start);
        }

        #endregion

        #region Private methods

        // grab 7500 characters on either side of the cursor - that is about 3 pages worth of text
        private Range getCurrentPageRange(Word11.Interop.Document doc, int additionalPages)
        {
            // The window is centred on the selection start. Word's MoveStart and MoveEnd stop at
            // the document edges, so near the top the range starts at the beginning of the
            // document.
            int characterUnits = 7500;
            object unit = WdUnits.wdCharacter;
            object before = -characterUnits;
            object after = characterUnits;

            object wdCollapseStart = WdCollapseDirection.wdCollapseStart;
            Range currRange = _msWordWindow.Selection.Range.Duplicate;
            currRange.Collapse(ref wdCollapseStart);
            currRange.MoveStart(ref unit, ref before);
            currRange.MoveEnd(ref unit, ref after);

            return currRange;
        }

        /// <summary>
        /// A Range covering all of Document.Content. It is collapsed to reach the document start or
        /// end, and its Text gives the full document text.
        /// </summary>
        private Range getDocumentRange(Word11.Interop.Document doc)
        {
            object start = doc.Content.Start;
            object end = doc.Content.End;
            return getRangeOrNull(doc, start, end);
        }

        /// <summary>
        /// The search window used by FindText and DoGetSelectableText.
        /// </summary>
        private Range getSelectRange(Word11.Interop.Document doc)
        {
            return getCurrentPageRange(doc, 1);
        }

        /// <summary>
        /// Wrapper around Document.Range to avoid COM exceptions
        /// </summary>
        private Range getRangeOrNull(Word11.Interop.Document doc, object start, object end)
        {
            // Start and end arrive boxed as object (either int or a Content position), so they are
            // read back as text and parsed before they are compared.
            int s = int.Parse(start.ToString());
            int e = int.Parse(end.ToString());

            // Returns null instead of asking Word for an invalid range. Example: start 5 with end
            // 3 is rejected, and so is any start at or past Content.End, so an empty range at the
            // very end of the document cannot be built this way.
            if (s <= e && s < doc.Content.End)
            {
                Range range = doc.Range(ref start, ref end);
                return range;
            }

            return null;
        }

        /// <summary>
        /// Keeps the length of the string: each character below 0x1F, such as "\r", "\t" or
        /// vertical tab, becomes the replacement character. Example: "a\rb" becomes "a b". A null
        /// input gives an empty string.
        /// </summary>
        private string replaceNonText(string text, char replacement)
        {
            if (text == null)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder(text.Length);
            CharEnumerator ce = text.GetEnumerator();
            while (ce.MoveNext())
            {
                if (ce.Current >= 0x1F)
                {
                    sb.Append(ce.Current);
                }
                else
                {
                    sb.Append(replacement);
                }
            }
            return sb.ToString();
        }

        private string normalizeRangeText(string text)
        {
            if (text == null)
            {
                return text;
            }

            // replace vertical tabs with carriage returns since the text processing regexes use \r
            return text.Replace('\x0B', '\r');
        }

        /// <summary>
        /// In a document protected for form-field entry, the start moves to the start of the first
        /// field in the selection's first section that contains the selection. Word collections are
        /// 1-based, hence Sections[1].
        /// </summary>
        private string GetTextToLeftOfSelection()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            // ensure that the expected left context only includes text within any encompassing text box
            object start = msWordWindow.Document.Content.Start;
            object end = msWordWindow.Selection.Range.Start;

            // if the document is protected, add logic to check whether this selection is in a form field
            // if the selection is in a protected form field, the left and right context should be limited to the form field contents
            if (msWordWindow.Document.ProtectionType == WdProtectionType.wdAllowOnlyFormFields)
            {
                foreach (FormField field in _msWordWindow.Selection.Sections[1].Range.FormFields)
                {
                    if (_msWordWindow.Selection.Range.InRange(field.Range))
                    {
                        start = field.Range.Start;
                        break;
                    }
                }
            }

            Range leftRange = getRangeOrNull(msWordWindow.Document, start, end);
            if (leftRange == null)
            {
                return string.Empty;
            }

            string leftText = normalizeRangeText(leftRange.Text);
            return leftText;
        }

        /// <summary>
        /// Text from the selection end to the document end. In a form-field-protected document, the
        /// end is cut off at the end of the form field that holds the selection.
        /// </summary>
        private string GetTextToRightOfSelection()
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;

            // ensure that the expected right context only includes text within any encompassing text box
            object start = msWordWindow.Selection.Range.End;
            object end = msWordWindow.Document.Content.End;

            // if the document is protected, add logic to check whether this selection is in a form field
            // if the selection is in a protected form field, the left and right context should be limited to the form field contents
            if (msWordWindow.Document.ProtectionType == WdProtectionType.wdAllowOnlyFormFields)
            {
                foreach (FormField field in _msWordWindow.Selection.Sections[1].Range.FormFields)
                {
                    if (_msWordWindow.Selection.Range.InRange(field.Range))
                    {
                        end = field.Range.End;
                        break;
                    }
                }
            }

            Range rightRange = getRangeOrNull(msWordWindow.Document, start, end);
            if (rightRange == null)
            {
                return string.Empty;
            }

            string rightText = normalizeRangeText(rightRange.Text);

            // if the selection text ends with a line feed, strip it to ensure that the left context plus selected text equals the full text
            if (!String.IsNullOrEmpty(rightText) && rightText.EndsWith("\r"))
            {
                // Example: "next words\r" becomes "next words". Only one trailing "\r" is removed.
                rightText = rightText.Substring(0, (rightText.Length - 1));
            }

            return rightText;
        }

        /// <summary>
        /// Searches the document left to right for the specified text, starting at the script caret.
        /// </summary>

        private bool FindText(string text, out Range textRange)
        {
            // Searches both sides of the caret, so the nearest whole-word match wins, whichever
            // side it is on.
            return FindText(text, true, true, out textRange); //search both directions
        }

        /// <summary>
        /// Searches the document for the specified text, starting at the script caret.
        /// </summary>
        private bool FindText(string text, bool searchLeft, bool searchRight, out Range textRange)
        {
            object unit = WdUnits.wdCharacter;
            object count = -1;
            object count2 = 1;
            object wdCollapseStart = WdCollapseDirection.wdCollapseStart;
            textRange = null;

            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            Range selRange = _msWordWindow.Selection.Range;
            if (selRange == null)
            {
                return false; // no current selection
            }

            // get the text (approximately a few pages) around the current document selection
            Range subrange = getSelectRange(_msWordWindow.Document);

            Range range = selRange.Duplicate;
            range.Collapse(ref wdCollapseStart);
            Range range2 = range.Duplicate;

            int moveStart;

            // Search backwards from selection.
            moveStart = range.Move(ref unit, ref count);
            // Move returns the number of characters actually moved. Left scanning starts only if
            // the step back really happened, since at document position 0 it returns 0, and only
            // if it stays inside the search window.
            bool moveLeft = searchLeft && (moveStart == -1) && (!(range.Start < subrange.Start));
            bool moveRight = searchRight;

            // scan the document until the match is found or the document ends
            object expected = text.Length;
            do
            {
                // search to the left if desired
                if (moveLeft)
                {
                    range.Collapse(ref wdCollapseStart);
                    // MoveEnd returns how far the end really moved. A value shorter than
                    // text.Length means the document ended first, so the candidate cannot match.
                    moveStart = range.MoveEnd(ref unit, ref expected);

                    // if a match of requested length is possible
                    if (moveStart == text.Length)
                    {
                        // compare for a match
                        string testString = range.Text;
                        if (string.Compare(text, testString, System.StringComparison.CurrentCulture) == 0)
                        {
                            bool isWholeWord = IsSubstringAWholeWord(range);
                            if (isWholeWord)
                            {
                                textRange = range;
                                return true;
                            }
                        }
                    }

                    // The range start moves back one character. The next round collapses to this
                    // new start, so the left window slides one character to the left.
                    moveStart = range.MoveStart(ref unit, ref count);
                    if ((moveStart == 0) || (range.Start < subrange.Start))
                    {
                        moveLeft = false;
                    }
                }

                // search to the right if desired
                if (moveRight)
                {
                    // try appending to the right
                    range2.Collapse(ref wdCollapseStart);
                    int end = range2.MoveEnd(ref unit, ref expected);

                    // if a match of requested length is possible
                    if (end == text.Length)
                    {
                        // compare for a match
                        string testString = range2.Text;
                        if (string.Compare(text, testString, System.StringComparison.CurrentCulture) == 0)
                        {
                            bool isWholeWord = IsSubstringAWholeWord(range2);
                            if (isWholeWord)
                            {
                                textRange = range2;
                                return true;
                            }
                        }
                    }

                    // prepend to the selection
                    var start = range2.Start;
                    // Moves the right window's start forward by one character. The end grows again
                    // on the next round after the collapse.
                    moveStart = range2.MoveStart(ref unit, ref count2);
                    if ((moveStart == 0) || (range2.End > subrange.End))
                    {
                        moveRight = false;
                    }
                    else if (range2.Start == start && 
                        _msWordWindow.Document.ProtectionType == WdProtectionType.wdAllowOnlyFormFields)
                    {
                        // Word reports an extra form field growing to the right when the range is not in a form field
                        // and none exist to the right (as clicked in 8.4.4).  The detection here is if the document is
                        // protected, the current request is to move to the RIGHT, but the range grew to the right by
                        // 1 character and there are no more form fields, don't search any more in that direction.
                        Range result = null;
                        bool inFormField = false;
                        // Finds the form field that follows the one containing range2, and jumps
                        // the right scan to its start. If range2 is not in a field, or no field
                        // follows, the right scan stops.
                        foreach (FormField field in _msWordWindow.Selection.Sections[1].Range.FormFields)
                        {
                            if (inFormField)
                            {
                                result = field.Range;
                                break;
                            }
                            else if (range2.InRange(field.Range))
                            {
                                inFormField = true;
                            }
                        }
                        if (result != null)
                        {
                            range2 = result.Duplicate;
                            range2.Collapse(ref wdCollapseStart);
                        }
                        else
                        {
                            moveRight = false;
                        }
                    }
                }
            } while (moveLeft || moveRight);

            return false;
        }

        /// <summary>
        /// Replaces the nearest whole-word match of findText. Returns false and leaves the document
        /// unchanged when there is no match.
        /// </summary>
        private bool ReplaceText(string findText, string replaceWithText)
        {
            Range textRange = null;
            bool found = FindText(findText, out textRange);
            if (!found)
            {
                return false;
            }

            textRange.Text = replaceWithText;
            return true;
        }

        /// <summary>
        /// Works only when the selection reads "[...]". The open bracket is deleted first, which
        /// moves every later character back by one. Example: "[name]" at 10..16 has its "]" at 15,
        /// which becomes 14 after the first delete and is therefore selected as selEnd-2..selEnd-1.
        /// </summary>
        private void RemoveCurrentField()
        {
            string selectedText = DoGetSelectedText();
            if (string.IsNullOrEmpty(selectedText) || !selectedText.StartsWith("[") || !selectedText.EndsWith("]"))
            {
                return;
            }

            int selStart = _msWordWindow.Selection.Range.Start;
            int selEnd = _msWordWindow.Selection.Range.End;

            // select and remove the starting open bracket
            Range bracketRange = getRangeOrNull(_msWordWindow.Document, selStart, selStart + 1);
            if (bracketRange != null)
            {
                bracketRange.Select();
            }

            DoDeleteSelection();

            // select and remove the ending close bracket
            bracketRange = getRangeOrNull(_msWordWindow.Document, selEnd - 2, selEnd - 1);
            if (bracketRange != null)
            {
                bracketRange.Select();
            }

            DoDeleteSelection();
        }

        private void ScrollSelectionIntoView(bool start)
        {
            Word11.Interop.Window msWordWindow = _msWordWindow;
            object to_start = true;
            msWordWindow.ScrollIntoView(msWordWindow.Selection.Range, ref to_start);
        }

        /// <summary>
        /// Returns true when the selection touches any form field that is not a text input, such as
        /// a check box or drop-down. Those cannot take dictated text.
        /// </summary>
        private bool IsInNonTextInputFormField()
        {
            var winWordFormFields = _msWordWindow.Selection.FormFields;
            if ((winWordFormFields != null) && (winWordFormFields.Count > 0))
            {
                foreach (FormField field in winWordFormFields)
                {
                    if (field.Type != WdFieldType.wdFieldFormTextInput)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Puts back the selection saved by DoSelectText when CanRestoreSelectionBeforeCorrection
        /// allows it. The saved state is cleared in every case, so each correction restores at most
        /// once.
        /// </summary>
        private void RestoreSelectionBeforeCorrection()
        {
            bool mustRestore = CanRestoreSelectionBeforeCorrection();
            if (mustRestore)
            {
                _selBeforeCorrection.Select();
            }
            ResetSelectionBeforeCorrection();
        }

        /// <summary>
        /// Both saved ranges must exist. A restore is refused when the pre-correction selection
        /// lies inside the range that was selected for correction.
        /// </summary>
        private bool CanRestoreSelectionBeforeCorrection()
        {
            if ((_selBeforeCorrection == null) || (_selToBeCorrectedText == null))
            {
                return false;
            }

            bool alreadyInPrecorrectedArea = _selBeforeCorrection.InRange(_selToBeCorrectedText);
            if (alreadyInPrecorrectedArea)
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
        /// Adds one character on each side of the match and lets DictationTextProcessing decide on
        /// word boundaries. preceded is 1 only if a character really exists before the match.
        /// Example: "cat" in "a cat." is checked as " cat." with preceded 1 and length 3.
        /// </summary>
        private bool IsSubstringAWholeWord(Range textRange)
        {
            Range range = textRange.Duplicate;

            object unit = WdUnits.wdCharacter;
            object count = 1;
            object count2 = -1;

            int preceded = 0;
            int targetLen = range.Text.Length;

            range.MoveStart(ref unit, ref count2);
            if (targetLen != range.Text.Length)
            {
                preceded = 1;
            }
            range.MoveEnd(ref unit, ref count);

            bool result = DictationTextProcessing.IsSubstringAWholeWord(range.Text, preceded, targetLen);
            return result;
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// The Word Window object that every operation reads and edits. It is set once in the
        /// constructor and never replaced.
        /// </summary>
        private Word11.Interop.Window _msWordWindow;
        /// <summary>
        /// The selection saved as a duplicated Range before a correction target was selected. It is
        /// null when no correction is pending.
        /// </summary>
        private DesktopDictation.Word11.Interop.Range _selBeforeCorrection;
        /// <summary>
        /// The range selected as the correction target. Both this and _selBeforeCorrection must be
        /// non-null before a restore can happen.
        /// </summary>
        private DesktopDictation.Word11.Interop.Range _selToBeCorrectedText;

        #endregion

        #region Var Defs

        /// <summary>
        /// Passed for optional COM parameters so that Word uses its defaults.
        /// </summary>
        static object missing = System.Type.Missing;

        #endregion
    }
}
