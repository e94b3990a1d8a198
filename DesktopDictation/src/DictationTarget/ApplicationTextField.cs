namespace DesktopDictation.DictationTarget
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using log4net;
    using DesktopDictation;

    /// <summary>
    /// Automatable text field used with DictationTextTarget.  Implements a homogeneous text field API
    /// on top of heterogeneous text controls.
    /// </summary>
    public class ApplicationTextField : IApplicationTextField
    {
        private const int MaxSelectableTextLength = 15000;

        private readonly ITextControl _textControl;
        private readonly AppWindow _dictationAppWin;
        private readonly IntPtr _dictationWindow;
        private readonly string _topWindowTitle;
        private readonly bool _isCitrixOrTerminalServicesApp;
        private readonly AutoItHelper _autoIt;

        private int _selStartBeforeCorrection;
        private int _selEndBeforeCorrection;
        private int _selStartToBeCorrectedText;
        private int _selEndToBeCorrectedText;
        private string _toBeCorrectedText;

        private static readonly bool FieldCommandsRemoveSelectedFieldBrackets;
        private static readonly ILog Log;

        // Is screen scraping enabled?
        private bool _screenScrapingEnabled;

        private readonly object _syncOps = new object();

        /// <summary>
        /// Gets the window handle for the text field; handle may be zero if it doesn't exist.
        /// </summary>
        public IntPtr Id
        {
            // When there is no window handle, the object's hash code stands in as the Id, so each
            // field still gets a value.
            get { return _dictationWindow != IntPtr.Zero ? _dictationWindow : new IntPtr(GetHashCode()); }
        }

        /// <summary>
        /// Gets the window title of the text field.
        /// </summary>
        public string Title
        {
            // When the title is missing, the hash code is used as text formatted with the
            // invariant culture, so the value does not depend on the locale.
            get { return String.IsNullOrEmpty(_topWindowTitle) ? GetHashCode().ToString(CultureInfo.InvariantCulture) : _topWindowTitle; }
        }

        /// <summary>
        /// Gets whether the text field has focus.
        /// </summary>
        public bool IsFocused
        {
            get { return DoesWindowHaveFocus(_dictationWindow); }
        }

        /// <summary>
        /// Gets/sets whether the text field is connected to an Remote App like Citrix or Terminal Services.
        /// This value is manually set by the agent after a connection is established.
        /// </summary>
        public bool IsRemoteApp { get; set; }

        /// <summary>
        /// Gets whether automatic capitalization of inserted text should be used.
        /// </summary>
        public bool IsAutoCapitalizationEnabled { get; set; }

        /// <summary>
        /// Gets whether automatic spacing of inserted text should be used.
        /// </summary>
        public bool IsAutoSpacingEnabled { get; set; }

        /// <summary>
        /// Gets whether the text field is dictation target correction box.
        /// </summary>
        public bool IsCorrectionBox
        {
            get { return _textControl.IsCorrectionBox; }
        }

        /// <summary>
        /// Gets whether the target text field is the Speech Box in the AccuShell.
        /// </summary>
        public bool IsSpeechBox
        {
            get { return _textControl.IsSpeechBox; }
        }

        /// <summary>
        /// Gets whether the controller that is controlling the text field explicitly supports
        /// its type.
        ///
        /// If IsSupported is false then it means that DefaultTextController is controlling
        /// this text field and should continue to work okay though probably not as well as a
        /// specialized controller.
        /// </summary>
        public bool IsSupportedApp
        {
            get { return _textControl.IsSupported; }
        }

        /// <summary>
        /// Gets whether the Screen Scraping is explicitly enabled for this applicaiton window.
        /// Default is false.
        /// </summary>
        public bool IsScreenScrapingEnabled
        {
            // Screen scraping is reported only when both the control and the app setting enable
            // it.
            get { return _textControl.IsScreenScrapingEnabled && _screenScrapingEnabled; }
        }

        /// <summary>
        /// Gets whether the controller that is controlling the text field supports
        /// rich text operations on the field
        /// </summary>
        public bool IsRtfSupported
        {
            get { return _textControl.IsRtfSupported; }
        }

        /// <summary>
        /// Gets whether the controller that is controlling the text field supports
        /// its type.
        ///
        /// If IsSupported is false then it means that DefaultTextController is controlling
        /// this text field and should continue to work okay though probably not as well as a
        /// specialized controller.
        /// </summary>
        public bool IsTargetWindowSupported
        {
            get { return _textControl.IsTargetWindowSupported; }
        }

        /// <summary>
        /// Gets whether the text field ignores it's lost focus and got focus commands
        ///  if the target has actually not lost focus at all.
        /// </summary>
        public bool IgnoreUnchangedFocus
        {
            get { return _textControl.IgnoreUnchangedFocus; }
        }

        /// <summary>
        /// Gets or sets virtual context displayed to the left of the text field by user desktops.
        /// </summary>
        public string VirtualLeftContext { get; set; }

        /// <summary>
        /// Gets or sets virtual context displayed to the right of the text field by user desktops.
        /// </summary>
        public string VirtualRightContext { get; set; }

        /// <summary>
        /// Gets the current value that is used in the smart spacing code to determine
        /// the number of double spaces after sentence ends.
        /// </summary>
        public int NumSpacesAfterSentence
        {
            get { return _textControl.NumSpacesAfterSentence; }
        }

        /// <summary>
        /// Gets the current value that is the current number of new lines per paragraph enter key press when
        /// continuous speech is used.
        /// </summary>
        public int NumNewLinesAfterParagraph
        {
            get { return _textControl.NumNewLinesAfterParagraph; }
        }

        static ApplicationTextField()
        {
            Log = LogManager.GetLogger(typeof(ApplicationTextField));
            // This setting is read once for the whole process and applies to every field command
            // below.
            FieldCommandsRemoveSelectedFieldBrackets = AppSettings.get("FieldCommandsRemoveSelectedFieldBrackets", false);
        }

        /// <summary>
        /// Initializes a new instance of the ApplicationTextField class given a text controller.
        /// </summary>
        /// <param name="textControl">Text field object implementing text control API.</param>
        /// <param name="dictationAppWin">AppWindow representing the top window beneath the mouse in its hierarchy of windows.</param>
        public ApplicationTextField(ITextControl textControl, AppWindow dictationAppWin)
        {
            _textControl = textControl;
            _dictationAppWin = dictationAppWin;
            _dictationWindow = dictationAppWin != null ? dictationAppWin.WindowHandle : IntPtr.Zero;
            _topWindowTitle = dictationAppWin != null ? dictationAppWin.GetTopWindowTitle() : string.Empty;
            // The handle computed above is used here, so a null window gives a zero handle.
            _autoIt = new AutoItHelper(_dictationWindow, 200);

            // Both settings start at 2 for every field, and SetProperty can change them later.
            _textControl.NumNewLinesAfterParagraph = 2;
            _textControl.NumSpacesAfterSentence = 2;
            // This result is fixed at construction. The IsRemoteApp property below is a separate
            // flag that starts as false.
            _isCitrixOrTerminalServicesApp = RemoteAppManager.IsRemoteApp(dictationAppWin);

            //We can check if we know that this is a good app window to try to scrape
            _screenScrapingEnabled = AppSettings.get("ScreenScrapingEnabled", true);

            IsRemoteApp = false;
            IsAutoCapitalizationEnabled = true;
            IsAutoSpacingEnabled = true;
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", GetType().Name, _textControl.GetType().Name);
        }

        /// <summary>
        /// Set a possibly unknown dictation target service level property and its value.
        /// </summary>
        /// <param name="name">string name equivalent to name in target property collection</param>
        /// <param name="value">string value equivalent to name in target property collection</param>
        public void SetProperty(string name, string value)
        {
            Log.DebugFormat("SetProperty name='{0}', value='{1}'", name, value);

            // Only these two property names are handled; any other name is ignored. A value that
            // does not parse as an int also leaves the current setting unchanged.
            if (name == "DD.EnterKeyPressesPerNewParagraph")
            {
                int lines;

                if (int.TryParse(value, out lines))
                    _textControl.NumNewLinesAfterParagraph = lines;
            }
            else if (name == "DD.SpacesAfterSentenceEnd")
            {
                int spaces;

                if (int.TryParse(value, out spaces))
                    _textControl.NumSpacesAfterSentence = spaces;
            }
        }

        /// <summary>
        /// Inserts simple text into the the text field and attempts to synchronize the text field's
        /// state to conform to the provided constraints.
        /// </summary>
        /// <param name="text">The text to insert (should not be null).</param>
        /// <returns>The text that was actually inserted, or null if an error occurred.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text insertion properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string InsertSimpleText(string text)
        {
            // Every public operation takes this lock, so commands on one field run one at a time.
            // Nested calls on the same thread re-enter the lock.
            lock (_syncOps)
            {
                Log.DebugFormat("InsertSimpleText text='{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                // Once the window is gone, operations return null, false, an empty rectangle or
                // nothing, and they do not throw.
                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                // Do things the simple way.
                return InsertText(string.Empty, string.Empty, text, text, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Inserts text into the text field with surrounding context and attempts to synchronize the text
        /// field's state to conform to the provided constraints.
        /// </summary>
        /// <param name="leftContext">The context to the left in the target window.</param>
        /// <param name="adjustedLeftContext">The context to the left as adjusted by user.</param>
        /// <param name="text">The text to insert (should not be null).</param>
        /// <param name="adjustedText">The text to insert as adjusted by the user.</param>
        /// <param name="rightContext">The context to the right.</param>
        /// <param name="adjustedRightContext">The context to the right as adjusted by the user.</param>
        /// <returns>The text that was actually inserted, or null if an error occurred.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text insertion properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string InsertText(string leftContext, string adjustedLeftContext,
            string text, string adjustedText, string rightContext, string adjustedRightContext)
        {
            lock (_syncOps)
            {
                Log.DebugFormat(
                    "InsertText leftContext='{0}' adjustedLeftContext='{1}' " +
                    "text='{2}' adjustedText='{3}' rightContext='{4}' adjustedRightContext='{5}'",
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(leftContext),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(adjustedLeftContext),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(adjustedText),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(rightContext),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(adjustedRightContext)
                );

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                // InsertText asks for 4 words of left context and 1 of right, but returns only the
                // inserted text from the result.
                InsertTextResult result = InsertText2(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext, 4, 1);
                return result.InsertedText;
            }
        }

        /// <summary>
        /// Inserts text into the text field with surrounding context and attempts to synchronize the text
        /// field's state to conform to the provided constraints.
        /// </summary>
        /// <param name="leftContext">The context to the left in the target window.</param>
        /// <param name="adjustedLeftContext">The context to the left as adjusted by user.</param>
        /// <param name="text">The text to insert (should not be null).</param>
        /// <param name="adjustedText">The text to insert as adjusted by the user.</param>
        /// <param name="rightContext">The context to the right.</param>
        /// <param name="adjustedRightContext">The context to the right as adjusted by the user.</param>
        /// <param name="leftWordCount">Number of words to the left of where the insertion point will be after the insertion.</param>
        /// <param name="rightWordCount">Number of words to the right of the text that will be included in the returned data.</param>
        /// <returns>The inserted text and the actual left and right contexts surrounding that text after insertion.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text insertion properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public InsertTextResult InsertText2(string leftContext, string adjustedLeftContext, string text, string adjustedText,
            string rightContext, string adjustedRightContext, int leftWordCount, int rightWordCount)
        {
            lock (_syncOps)
            {
                Log.DebugFormat(
                    "InsertText2 leftContext='{0}' adjustedLeftContext='{1}' " +
                    "text='{2}' adjustedText='{3}' rightContext='{4}' adjustedRightContext='{5}' " +
                    "leftWordCount={6} rightWordCount={7}",
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(leftContext),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(adjustedLeftContext),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(adjustedText),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(rightContext),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(adjustedRightContext),
                    leftWordCount, rightWordCount
                );

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                // Null arguments become empty strings from here on, so the later length and word
                // counts never see null.
                leftContext = DictationTextProcessing.ReturnStringOrEmptyString(leftContext);
                adjustedLeftContext = DictationTextProcessing.ReturnStringOrEmptyString(adjustedLeftContext);
                text = DictationTextProcessing.ReturnStringOrEmptyString(text);
                adjustedText = DictationTextProcessing.ReturnStringOrEmptyString(adjustedText);
                rightContext = DictationTextProcessing.ReturnStringOrEmptyString(rightContext);
                adjustedRightContext = DictationTextProcessing.ReturnStringOrEmptyString(adjustedRightContext);

                // Do things the default way.
                _textControl.InsertText(adjustedText);

                int numTrailingSpaces = DictationTextProcessing.GetNumTrailingSpaces(adjustedText);
                // When the text has no trailing spaces, the caret stays where the control left it.
                if (numTrailingSpaces > 0)
                {
                    int selStart;
                    int rest;
                    _textControl.GetSelection(out selStart, out rest);
                    // The control leaves the caret after the inserted text, so it is pulled back
                    // before the trailing spaces. This leaves the caret next to the last word.
                    // Example: inserting "hello  " with the caret ending at 17 moves it to 15.
                    int selStartMinusTrailing = selStart - numTrailingSpaces;
                    _textControl.SetSelection(selStartMinusTrailing, selStartMinusTrailing);
                }

                // The left context must cover every inserted word plus one earlier word, whatever
                // the caller asked for. Example: "two words" with leftWordCount 1 gives max(2 + 1,
                // 1) = 3.
                leftWordCount = Math.Max(DictationTextProcessing.GetWords(adjustedText).Length + 1, leftWordCount);

                InsertTextResult result = new InsertTextResult()
                {
                    InsertedText = adjustedText,
                    Context = GetContext(leftWordCount, rightWordCount)
                };

                return result;
            }
        }

        /// <summary>
        /// Inserts RTF text into the the text field and attempts to synchronize the text field's
        /// state to conform to the provided constraints.
        /// </summary>
        /// <param name="text">The RTF text to insert (should not be null).
        /// Passed literally to the target</param>
        /// <returns>The RTF text that was actually inserted, or null if an error occurred.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text insertion properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string InsertRtfText(string text)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("InsertRtfText text='{0}'", text);

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                // Do things the simple way.
                _textControl.InsertRtfText(text);
                return text;
            }
        }

        /// <summary>
        /// Inserts RTF text into the the text field and attempts to synchronize the text field's
        /// state to conform to the provided constraints.
        /// </summary>
        /// <param name="compressedText">The RTF text to insert (which has been compressed) (should not be null).</param>
        /// <returns>The RTF text that was actually inserted deCompressed, or null if an error occurred.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text insertion properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string InsertCompressedRtfText(string compressedText)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("InsertCompressedRtfText text='{0}'", compressedText);

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();
                string text = CompresssionUtils.deCompress(compressedText);

                _textControl.InsertRtfText(text);
                return compressedText;
            }
        }

        /// <summary>
        /// Sends simple text to the the text field and attempts to synchronize the text field's
        /// state to conform to the provided constraints.  The text is set on the clipboard so
        /// that it may be transferred at will by the user via clipboard menu.
        /// </summary>
        /// <param name="text">The text to insert (should not be null).
        /// Passed literally to the target</param>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text insertion properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void TransferText(string text)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("TransferText text='{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                if (!IsWindowValid(_dictationWindow))
                    return;

                // Put the text on the clipboard for safe-keeping.
                ClipboardHelper texts = new ClipboardHelper();
                // The text is placed on the clipboard before refocusing. It therefore stays
                // available even when refocusing fails and this method throws.
                texts.SetText(text, TextDataFormat.Text);
                
                // Make sure the dictation target still has focus despite having opened
                // a modal dialog to ask the user what to do.

                bool refocused = EnsureDictationWindowHasFocus(true);
                // This throws instead of pasting, so the text never goes to whichever window has
                // focus.
                if (!refocused)
                    throw new Exception("Failed to transfer text because target window couldn't be focused");

                _textControl.KillBugs();

                // Bypass text insert and always try to paste.
                if (!_textControl.IsSendKeysUsedToInsertText)
                {
                    InsertText2(string.Empty, string.Empty, text, text, string.Empty, string.Empty, 0, 0);
                    return;
                }

                if (_isCitrixOrTerminalServicesApp)
                {
                    // Sleep before trying to do the paste.
                    // This gives the client application time to make sure it has focus before we
                    // go send the paste command.
                    Log.Debug("TransferText sleeping before pasting into Citrix or TS");
                    // This waits 500 ms before pasting, but only for remote sessions.
                    System.Threading.Thread.Sleep(500);
                }

                // Try to paste it.
                PasteSelection();
            }
        }

        /// <summary>
        /// Cancels the transfer of text to the text field.
        /// </summary>
        public void CancelTransfer()
        {
            lock (_syncOps)
            {
                Log.Debug("CancelTransfer");

                if (!IsWindowValid(_dictationWindow))
                    return;

                // The return value is ignored, so cancelling never throws because of focus.
                EnsureDictationWindowHasFocus(true);
                _textControl.KillBugs();

                // Nothing else to do.
            }
        }

        /// <summary>
        /// Gets all of the text in the text field.
        /// </summary>
        public string GetAllText()
        {
            lock (_syncOps)
            {
                Log.Debug("GetAllText");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.TryKillBugs();
                return _textControl.GetText();
            }
        }

        /// <summary>
        /// Gets text that may be selected by dictation commands.
        ///
        /// In this case, we only return text to the extent that the selected
        /// characters are not protected.
        /// </summary>
        public string GetSelectableText()
        {
            lock (_syncOps)
            {
                Log.Debug("GetSelectableText");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.TryKillBugs();

                String text = _textControl.GetText();

                Int32 selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String selectableText = GetSelectableText(text, selStart, selEnd);

                return selectableText;
            }
        }

        /// <summary>
        /// Gets left context from the text field.
        /// </summary>
        /// <param name="wordCount">Minimum number of words to retrieve.  May return fewer if
        /// the cursor is near the start of the text.</param>
        public string GetLeftContext(int wordCount)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("GetLeftContext wordCount={0}", wordCount);

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                String text = _textControl.GetText();
                
                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String leftContext = GetLeftContext(wordCount, text, selStart);

                return leftContext;
            }
        }

        /// <summary>
        /// Gets right context from the text field.
        /// </summary>
        /// <param name="wordCount">Minimum number of words to retrieve.  May return fewer if
        /// the cursor is near the end of the text.</param>
        public string GetRightContext(int wordCount)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("GetRightContext wordCount={0}", wordCount);

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                String text = _textControl.GetText();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String rightContext = GetRightContext(wordCount, text, selEnd);

                return rightContext;
            }
        }

        /// <summary>
        /// Gets the text context surrounding the text field's selection.
        /// </summary>
        /// <param name="leftWordCount">Minimum number of words to retrieve to the left.  May return fewer if
        /// the cursor is near the start of the text.</param>
        /// <param name="rightWordCount">Minimum number of words to retrieve to the right.  May return fewer if
        /// the cursor is near the end of the text.</param>
        public Context GetContext(int leftWordCount, int rightWordCount)
        {
            lock (_syncOps)
            {
                Log.InfoFormat("GetContext leftWordCount={0} rightWordCount={1}", leftWordCount, rightWordCount);

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                Context retObj = GetContext(leftWordCount, rightWordCount, selStart, selEnd);
                return retObj;
            }
        }

        /// <summary>
        /// Determines whether the given text exists in the text field.
        /// </summary>
        /// <param name="text">The string to search for.</param>
        /// <param name="ignoreCase">Whether to ignore case when searching.</param>
        /// <returns>True if the given text exists to the (left or right) of the current caret or selection.</returns>
        public bool DoesTextExist(string text, bool ignoreCase)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("DoesTextExist text='{0}' ignoreCase={1}", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text), ignoreCase);

                if (!IsWindowValid(_dictationWindow))
                    return false;

                _textControl.KillBugs();

                Int32 selStart, selEnd;
                return FindText(text, ignoreCase, out selStart, out selEnd);
            }
        }

        /// <summary>
        /// Finds and selects the given text in the text field.
        /// </summary>
        /// <param name="text">The string to search for.</param>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectText(string text)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("SelectText text='{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));
                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                // Do things the simple way.
                return SelectTextIgnoreCaseOverload(text, true);
            }
        }

        /// <summary>
        /// Finds and selects the given text in the text field.
        /// </summary>
        /// <param name="text">The string to search for.</param>
        /// <param name="ignoreCase">Whether to ignore case when searching.</param>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectTextIgnoreCaseOverload(string text, bool ignoreCase)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("SelectTextIgnoreCaseOverload text='{0}' ignoreCase={1}", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text), ignoreCase);

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                try
                {
                    // The saved state is reset before searching. This means an empty request or a
                    // failed search never leaves offsets from an earlier selection.
                    ResetSelectionBeforeCorrection();

                    if (string.IsNullOrEmpty(text))
                        return null;

                    // Find/set selection.

                    Int32 oldStart, oldEnd;
                    _textControl.GetSelection(out oldStart, out oldEnd);

                    // The selection in place before the match is remembered. InsertCorrection and
                    // CancelCorrection use it to put the caret back.
                    _selStartBeforeCorrection = oldStart;
                    _selEndBeforeCorrection = oldEnd;

                    Int32 newStart, newEnd;
                    Boolean foundText = FindText(text, ignoreCase, out newStart, out newEnd);
                    if (!foundText)
                    {
                        ResetSelectionBeforeCorrection();
                        return null;
                    }

                    // The range and text of the match are kept so the correction can compute how
                    // far later text shifts.
                    _selStartToBeCorrectedText = newStart;
                    _selEndToBeCorrectedText = newEnd;
                    _toBeCorrectedText = text;

                    _textControl.SetSelection(newStart, newEnd);
                    return text;
                }
                catch
                {
                    ResetSelectionBeforeCorrection();
                    throw;
                }
            }
        }

        /// <summary>
        /// Finds and selects the next copy of the current selection in the text field.
        /// </summary>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectNext()
        {
            lock (_syncOps)
            {
                Log.Debug("SelectNext");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                // Cache selected text.

                String text = GetSelectedText();
                // An empty or protected selection gives an empty string here. In that case the
                // method returns null without moving anything.
                if (!String.IsNullOrEmpty(text))
                {
                    // Put cursor at end of selection to search forward from there.
                    Int32 selStart, selEnd;
                    _textControl.GetSelection(out selStart, out selEnd);
                    // The selection is collapsed to its end so the search starts past the current
                    // match and does not find the same occurrence again.
                    _textControl.SetSelection(selEnd, selEnd);

                    // Find next text starting at cursor.
                    Int32 newStart, newEnd;
                    Boolean foundText = FindText(text, false, true, true, out newStart, out newEnd);
                    if (foundText)
                    {
                        // Reset selection to new range.
                        _textControl.SetSelection(newStart, newEnd);
                        return text;
                    }
                }

                // Die.
                return null;
            }
        }

        /// <summary>
        /// Finds and selects the previous copy of the current selection in the text field.
        /// </summary>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectPrevious()
        {
            lock (_syncOps)
            {
                Log.Debug("SelectPrevious");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                // Cache selected text.

                String text = GetSelectedText();
                if (!String.IsNullOrEmpty(text))
                {
                    // Put cursor at start of selection to search backward from there.
                    Int32 selStart, selEnd;
                    _textControl.GetSelection(out selStart, out selEnd);
                    // The selection is collapsed to its start before searching from the caret.
                    _textControl.SetSelection(selStart, selStart);

                    // Find previous text starting at cursor.
                    Int32 newStart, newEnd;
                    Boolean foundText = FindText(text, true, false, true, out newStart, out newEnd);
                    if (foundText)
                    {
                        // Reset selection to new range.
                        _textControl.SetSelection(newStart, newEnd);
                        return text;
                    }
                }

                // Die.
                return null;
            }
        }

        /// <summary>
        /// Moves the cursor to the end of the selection and extends it to include the
        /// next N words relative to its new location.
        /// </summary>
        /// <param name="wordCount">Number of words to extend.</param>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectNextWord(int wordCount)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("SelectNextWord wordCount={0}", wordCount);

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                _textControl.SetSelection(selEnd, selEnd);

                String text = _textControl.GetText();

                int full_selStart, full_selEnd;
                String word = DictationTextProcessing.GetNextWords(
                        text, selEnd, wordCount, true, out full_selStart, out full_selEnd
                    );

                if (!string.IsNullOrEmpty(word))
                {
                    _textControl.SetSelection(full_selStart, full_selEnd);
                }

                return word;
            }
        }

        /// <summary>
        /// Moves the cursor to the start of the selection and extends it to include the
        /// previous N words relative to its new location.
        /// </summary>
        /// <param name="wordCount">Number of words to extend.</param>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectPreviousWord(int wordCount)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("SelectPreviousWord wordCount={0}", wordCount);

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                _textControl.SetSelection(selStart, selStart);

                String text = _textControl.GetText();

                int full_selStart, full_selEnd;
                String word = DictationTextProcessing.GetPreviousWords(
                        text, selStart, wordCount, true, out full_selStart, out full_selEnd
                    );

                if (!string.IsNullOrEmpty(word))
                {
                    _textControl.SetSelection(full_selStart, full_selEnd);
                }

                return word;
            }
        }

        /// <summary>
        /// Finds and selects the sentence enclosing the caret in the text field.
        /// </summary>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectCurrentSentence()
        {
            lock (_syncOps)
            {
                Log.Debug("SelectCurrentSentence");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String text = _textControl.GetText();
                int sentStart, sentEnd;
                String sentence = DictationTextProcessing.GetCurrentSentence(
                        text, selEnd, true, out sentStart, out sentEnd
                    );

                if (!string.IsNullOrEmpty(sentence))
                {
                    _textControl.SetSelection(sentStart, sentEnd);
                }
                else
                {
                    _textControl.SetSelection(selEnd, selEnd);
                }

                return sentence;
            }
        }

        /// <summary>
        /// Finds and selects the next sentence surrounding the caret in the text field.
        /// </summary>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectNextSentence()
        {
            lock (_syncOps)
            {
                Log.Debug("SelectNextSentence");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String text = _textControl.GetText();
                int sentStart, sentEnd;
                String sentence = DictationTextProcessing.GetNextSentence(
                        text, selEnd, true, out sentStart, out sentEnd
                    );

                if (!string.IsNullOrEmpty(sentence))
                {
                    _textControl.SetSelection(sentStart, sentEnd);
                }
                else
                {
                    _textControl.SetSelection(selEnd, selEnd);
                }

                return sentence;
            }
        }

        /// <summary>
        /// Finds and selects the preceding sentence of the sentence surrounding  
        /// the caret in the text field.
        /// </summary>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectPreviousSentence()
        {
            lock (_syncOps)
            {
                Log.Debug("SelectPreviousSentence");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String text = _textControl.GetText();
                int sentStart, sentEnd;
                String sentence = DictationTextProcessing.GetPreviousSentence(
                        text, selStart, true, out sentStart, out sentEnd
                    );

                if (!string.IsNullOrEmpty(sentence))
                {
                    _textControl.SetSelection(sentStart, sentEnd);
                }
                else
                {
                    _textControl.SetSelection(selStart, selStart);
                }

                return sentence;
            }
        }

        /// <summary>
        /// Finds and selects the paragraph enclosing the caret in the text field.
        /// </summary>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectCurrentParagraph()
        {
            lock (_syncOps)
            {
                Log.Debug("SelectCurrentParagraph");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String text = _textControl.GetText();
                int paraStart, paraEnd;
                String paragraph = DictationTextProcessing.GetCurrentParagraph(
                        text, selEnd, true, out paraStart, out paraEnd
                    );

                // Unlike the sentence commands, this tests against string.Empty only. When nothing
                // is found, the caret collapses to the selection end.
                if (paragraph != string.Empty)
                {
                    _textControl.SetSelection(paraStart, paraEnd);
                }
                else
                {
                    _textControl.SetSelection(selEnd, selEnd);
                }

                return paragraph;
            }
        }

        /// <summary>
        /// Finds and selects the next paragraph after the one enclosing the caret in the text field.
        /// </summary>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectNextParagraph()
        {
            lock (_syncOps)
            {
                Log.Debug("SelectNextParagraph");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String text = _textControl.GetText();
                int paraStart, paraEnd;
                String paragraph = DictationTextProcessing.GetNextParagraph(
                        text, selEnd, true, out paraStart, out paraEnd
                    );

                if (paragraph != string.Empty)
                {
                    _textControl.SetSelection(paraStart, paraEnd);
                }
                else
                {
                    _textControl.SetSelection(selEnd, selEnd);
                }

                return paragraph;
            }
        }

        /// <summary>
        /// Finds and selects the previous paragraph of the one enclosing the caret in the text field.
        /// </summary>
        /// <returns>The text that was selected or null if none.</returns>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public string SelectPreviousParagraph()
        {
            lock (_syncOps)
            {
                Log.Debug("SelectPreviousParagraph");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String text = _textControl.GetText();
                int paraStart, paraEnd;
                String paragraph = DictationTextProcessing.GetPreviousParagraph(
                        text, selStart, true, out paraStart, out paraEnd
                    );

                if (paragraph != string.Empty)
                {
                    _textControl.SetSelection(paraStart, paraEnd);
                }
                else
                {
                    _textControl.SetSelection(selStart, selStart);
                }

                return paragraph;
            }
        }

        /// <summary>
        /// Selects the entire text field.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void SelectAll()
        {
            lock (_syncOps)
            {
                Log.Debug("SelectAll");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                // The start of 0 and end of -1 are passed to the control as the request to select
                // the whole text.
                _textControl.SetSelection(0, -1);
            }
        }

        /// <summary>
        /// Unselects the text in the text field.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void UnselectText()
        {
            lock (_syncOps)
            {
                Log.Debug("UnselectText");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                _textControl.SetSelection(selEnd, selEnd);
            }
        }

        /// <summary>
        /// Gets the current selected text from the text field.
        /// </summary>
        public string GetSelectedText()
        {
            lock (_syncOps)
            {
                Log.Debug("GetSelectedText");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();
                string text = _textControl.GetText();
                string selText = GetSelectedText(text);

                return selText;
            }
        }

        /// <summary>
        /// Gets the current selected RTF text from the text field.
        /// </summary>
        public string GetSelectedRtfText()
        {
            lock (_syncOps)
            {
                Log.Debug("GetSelectedRtfText");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();
                string text = _textControl.GetSelectedRtfText();
                return text;
            }
        }

        /// <summary>
        /// Gets the current selected RTF text which has been compressed 
        /// from the text field.
        /// </summary>
        public string GetSelectedCompressedRtfText()
        {
            lock (_syncOps)
            {
                Log.Debug("GetSelectedCompressedRtfText");

                if (!IsWindowValid(_dictationWindow))
                    return null;

                _textControl.KillBugs();
                string text = _textControl.GetSelectedRtfText();
                return CompresssionUtils.compress(text);
            }
        }

        /// <summary>
        /// Inserts a correction with context surrounding the insertion and attempt to synchronize the text field's
        /// state to conform to the provided constraints.
        /// </summary>
        /// <param name="leftContext">The context to the left in the target window.</param>
        /// <param name="adjustedLeftContext">The context to the left as adjusted by user.</param>
        /// <param name="text">The text to insert (should not be null).</param>
        /// <param name="adjustedText">The text to insert as adjusted by the user.</param>
        /// <param name="rightContext">The context to the right.</param>
        /// <param name="adjustedRightContext">The context to the right as adjusted by the user.</param>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text insertion properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void InsertCorrection(string leftContext, string adjustedLeftContext,
            string text, string adjustedText, string rightContext, string adjustedRightContext)
        {
            lock (_syncOps)
            {
                Log.DebugFormat(
                    "InsertCorrection leftContext='{0}' adjustedLeftContext='{1}' " +
                    "text='{2}' adjustedText='{3}' rightContext='{4}' adjustedRightContext='{5}'",
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(leftContext), TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(adjustedLeftContext),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text), TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(adjustedText),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(rightContext), TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(adjustedRightContext));

                if (!IsWindowValid(_dictationWindow))
                    return;

                // Make sure the dictation target still has focus despite having opened
                // a modal dialog to ask the user what to do.
                //
                bool refocused = EnsureDictationWindowHasFocus(true);
                if (!refocused)
                    throw new Exception("Failed to insert correction because target window couldn't be focused");

                _textControl.KillBugs();

                // Do things the simple way.
                InsertText(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext);

                // Restore the selection as needed.
                //
                RestoreSelectionBeforeCorrection(leftContext, adjustedLeftContext, _toBeCorrectedText, adjustedText, rightContext, adjustedRightContext);
            }
        }

        /// <summary>
        /// Cancels the correction.
        /// </summary>
        public void CancelCorrection()
        {
            lock (_syncOps)
            {
                Log.Debug("CancelCorrection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                // Make sure the dictation target still has focus despite having opened
                // a modal dialog to ask the user what to do.

                bool refocused = EnsureDictationWindowHasFocus(true);
                if (!refocused)
                    throw new Exception("Failed to refocus target window after cancelling correction");

                _textControl.KillBugs();

                // Reselect what was selected before.
                RestoreSelectionBeforeCorrection();
            }
        }

        /// <summary>
        /// Gets the screen location of the caret in client coords (origin at top-left).
        /// </summary>
        /// <returns>The caret's rectangle or an empty rectangle if it could not be computed.</returns>
        public Rectangle GetClientCaretRectangle()
        {
            lock (_syncOps)
            {
                Log.Debug("GetClientCaretRectangle");

                if (!IsWindowValid(_dictationWindow))
                    return Rectangle.Empty;

                _textControl.KillBugs();

                // The control's own caret rectangle is preferred. The screen lookup below is a
                // fallback used only when that rectangle is empty.
                Rectangle rect = _textControl.GetCaretRec();

                if (rect != Rectangle.Empty)
                    return rect;

                // Give up on Citrix.
                if (IsRemoteApp)
                    return Rectangle.Empty;    // caret not supported

                // The fallback reads the system caret, which only describes this field while its
                // window has focus.
                bool hasFocus = DoesWindowHaveFocus(_dictationWindow);
                if (!hasFocus)
                    return Rectangle.Empty;    // caret not supported

                Int32 oldStart, oldEnd;
                Int32 result = _textControl.GetSelection(out oldStart, out oldEnd);
                // Per the comment below, a result of 0 means no selection, so the caret is
                // measured directly.
                if (result == 0)  // no selection?  try to get current caret position
                {
                    ScreenLocation.GetClientCaretRectangle(out rect);
                }
                else
                {
                    // The caret is measured with the selection collapsed to its end. The original
                    // range is then put back, so the caller sees no change in selection.
                    _textControl.SetSelection(oldEnd, oldEnd);
                    ScreenLocation.GetClientCaretRectangle(out rect);
                    _textControl.SetSelection(oldStart, oldEnd);
                }

                return rect;
            }
        }

        /// <summary>
        /// Inserts text before the current text field selection.
        /// </summary>
        /// <param name="text">The string to search for.</param>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void InsertBefore(string text)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("InsertBefore text='{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                if (string.IsNullOrEmpty(text))
                    return;

                Int32 newStart, newEnd;
                Boolean foundText = FindText(text, true, out newStart, out newEnd);
                if (foundText)
                {
                    // The caret is placed at the start of the match. No text is inserted here.
                    _textControl.SetSelection(newStart, newStart);
                    return;
                }

                // The correction probably contains punctuation and other junk that was not
                // present in the original text.  Give up in this case.
                return;
            }
        }

        /// <summary>
        /// Inserts text after the current text field selection.
        /// </summary>
        /// <param name="text">The string to search for.</param>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void InsertAfter(string text)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("InsertAfter text='{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                if (string.IsNullOrEmpty(text))
                    return;

                Int32 newStart, newEnd;
                Boolean foundText = FindText(text, true, out newStart, out newEnd);
                if (foundText)
                {
                    // The caret is placed at the end of the match. No text is inserted here.
                    _textControl.SetSelection(newEnd, newEnd);
                    return;
                }

                // The correction probably contains punctuation and other junk that was not
                // present in the original text.  Give up in this case.
                return;
            }
        }

        /// <summary>
        /// Finds the next field marker [like this] and selects it.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void MoveToNextField()
        {
            lock (_syncOps)
            {
                Log.Debug("MoveToNextField");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                // The setting is read once in the static constructor. When it is on, the brackets
                // of a selected field are removed before the next field is located, and the search
                // below uses the selection as it stands after that removal.
                if (FieldCommandsRemoveSelectedFieldBrackets)
                    RemoveCurrentField();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String text = _textControl.GetText();
                int fieldStart, fieldEnd;
                String field = DictationTextProcessing.GetNextField(
                        text, selEnd, out fieldStart, out fieldEnd
                    );

                // When no field is found, the selection is left as it is.
                if (!string.IsNullOrEmpty(field))
                {
                    _textControl.SetSelection(fieldStart, fieldEnd);
                }
            }
        }

        /// <summary>
        /// Finds the previous field marker [like this] and selects it.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void MoveToPreviousField()
        {
            lock (_syncOps)
            {
                Log.Debug("MoveToPreviousField");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                if (FieldCommandsRemoveSelectedFieldBrackets)
                    RemoveCurrentField();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String text = _textControl.GetText();
                int fieldStart, fieldEnd;
                String field = DictationTextProcessing.GetPreviousField(
                        text, selStart, out fieldStart, out fieldEnd
                    );

                if (!string.IsNullOrEmpty(field))
                {
                    _textControl.SetSelection(fieldStart, fieldEnd);
                }
            }
        }

        /// <summary>
        /// Finds the first field marker [like this] and selects it.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void MoveToFirstField()
        {
            lock (_syncOps)
            {
                Log.Debug("MoveToFirstField");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                if (FieldCommandsRemoveSelectedFieldBrackets)
                    RemoveCurrentField();

                String text = _textControl.GetText();
                int fieldStart, fieldEnd;
                String field = DictationTextProcessing.GetFirstField(
                        text, out fieldStart, out fieldEnd
                    );

                if (!string.IsNullOrEmpty(field))
                {
                    _textControl.SetSelection(fieldStart, fieldEnd);
                }
            }
        }

        /// <summary>
        /// Finds the last field marker [like this] and selects it.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void MoveToLastField()
        {
            lock (_syncOps)
            {
                Log.Debug("MoveToLastField");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                if (FieldCommandsRemoveSelectedFieldBrackets)
                    RemoveCurrentField();

                String text = _textControl.GetText();
                int fieldStart, fieldEnd;
                String field = DictationTextProcessing.GetLastField(
                        text, out fieldStart, out fieldEnd
                    );

                if (!string.IsNullOrEmpty(field))
                {
                    _textControl.SetSelection(fieldStart, fieldEnd);
                }
            }
        }

        /// <summary>
        /// Removes all field markers in the text field;
        /// for example - Removes all occurrences of "[" and "]" in the text.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void RemoveAllFields()
        {
            lock (_syncOps)
            {
                Log.Debug("RemoveAllFields");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                Boolean removedAnyField = false;
                // The text is re-read on every pass because each removal shifts all later offsets.
                // The loop ends only when GetFirstField reports no field. Each pass removes two
                // characters, so a field whose brackets are actually removed cannot be found
                // again.
                for (; ; )
                {
                    String text = _textControl.GetText();
                    Int32 fieldStart, fieldEnd;
                    String field = DictationTextProcessing.GetFirstField(
                            text, out fieldStart, out fieldEnd);
                    if (String.IsNullOrEmpty(field))
                        break;

                    // Delete start marker first, then the end marker shifted by one
                    _textControl.SetSelection(fieldStart, fieldStart + 1);
                    DeleteSelection();
                    // Deleting the '[' at fieldStart shifts every later character left by one, so
                    // the ']' that sat at fieldEnd - 1 is now at fieldEnd - 2. This assumes
                    // fieldEnd is one past the ']'. Example: in "a [x] b" the field spans 2..5;
                    // after '[' goes, the text is "a x] b" and the ']' is at index 3, which is 5 -
                    // 2.
                    _textControl.SetSelection(fieldEnd - 2, fieldEnd - 1);
                    DeleteSelection();

                    removedAnyField = true;
                }

                // Deselect once any field markers were removed
                if (removedAnyField)
                    _textControl.SetSelection(0, 0);
            }
        }

        /// <summary>
        /// Moves to the beginning of the UI Text sentence the current selection is in.  Begining is defined
        /// as look for a previous period, find first non-whitespace character after the period.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void MoveToBeginningOfSentence()
        {
            lock (_syncOps)
            {
                Log.Debug("MoveToBeginningOfSentence");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String text = _textControl.GetText();
                int sentStart, sentEnd;
                String sentence = DictationTextProcessing.GetCurrentSentence(
                        text, selStart, true, out sentStart, out sentEnd
                    );

                // When no sentence is found, the caret goes to the end of the selection rather
                // than its start.
                if (sentence != string.Empty)
                {
                    _textControl.SetSelection(sentStart, sentStart);
                }
                else
                {
                    _textControl.SetSelection(selEnd, selEnd);
                }
            }
        }

        /// <summary>
        /// Moves to the end of the UI Text sentence the current selection is in.  End is defined
        /// as the last period.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void MoveToEndOfSentence()
        {
            lock (_syncOps)
            {
                Log.Debug("MoveToEndOfSentence");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);

                String text = _textControl.GetText();
                int sentStart, sentEnd;
                String sentence = DictationTextProcessing.GetCurrentSentence(
                        text, selEnd, true, out sentStart, out sentEnd
                    );

                if (sentence != string.Empty)
                {
                    _textControl.SetSelection(sentEnd, sentEnd);
                }
                else
                {
                    _textControl.SetSelection(selEnd, selEnd);
                }
            }
        }

        /// <summary>
        /// Moves to the beginning of the UI Text paragraph the current selection is in.  Begining is defined
        /// as look for a previous cairrage return, find the text position just after that.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void MoveToBeginningOfParagraph()
        {
            lock (_syncOps)
            {
                Log.Debug("MoveToBeginningOfParagraph");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                // search backwards to beginning of line
                Int32 lineStart, lineEnd;
                Boolean lineFound = FindText(_textControl.ParagraphMarker, true, false, true, out lineStart, out lineEnd);
                // lineEnd is just past the paragraph marker, which is where the paragraph begins.
                // When no marker is found, the caret goes to the start of the text.
                Int32 selTarget = lineFound ? lineEnd : 0;
                _textControl.SetSelection(selTarget, selTarget);
            }
        }

        /// <summary>
        /// Moves to the end of the UI Text paragraph the current selection is in.  End is defined
        /// as the next carriage return.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void MoveToEndOfParagraph()
        {
            lock (_syncOps)
            {
                Log.Debug("MoveToEndOfParagraph");

                if (!IsWindowValid(_dictationWindow))
                    return;

                // search to end of line
                Int32 lineStart, lineEnd;
                Boolean lineFound = FindText(_textControl.ParagraphMarker, false, true, true, out lineStart, out lineEnd);
                // lineStart is the position of the next marker, so the caret stops before it. When
                // no marker is found, the caret goes to the end of the text.
                Int32 selTarget = lineFound ? lineStart : _textControl.GetTextLength();
                _textControl.SetSelection(selTarget, selTarget);
            }
        }

        /// <summary>
        /// Moves the cursor to beginning of the document.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void MoveToBeginningOfDocument()
        {
            lock (_syncOps)
            {
                Log.Debug("MoveToBeginningOfDocument");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                _textControl.SetSelection(0, 0);
            }
        }

        /// <summary>
        /// Moves the cursor to the end of document.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void MoveToEndOfDocument()
        {
            lock (_syncOps)
            {
                Log.Debug("MoveToEndOfDocument");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                int docLength = _textControl.GetTextLength();
                _textControl.SetSelection(docLength, docLength);
            }
        }

        /// <summary>
        /// Upper cases the current text field selection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void UppercaseSelection()
        {
            lock (_syncOps)
            {
                Log.Debug("UppercaseSelection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                string text = GetSelectedText();
                if (String.IsNullOrEmpty(text))
                    return;
                string tmp = text.ToUpper();
                // Inserting over the selection replaces it with the converted text.
                _textControl.InsertText(tmp);
            }
        }

        /// <summary>
        /// Lowercases the current text field selection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void LowercaseSelection()
        {
            lock (_syncOps)
            {
                Log.Debug("LowercaseSelection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                string text = GetSelectedText();
                if (String.IsNullOrEmpty(text))
                    return;
                string tmp = text.ToLower();
                _textControl.InsertText(tmp);
            }
        }

        /// <summary>
        /// Propercases the current text field selection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void PropercaseSelection()
        {
            lock (_syncOps)
            {
                Log.Debug("PropercaseSelection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                string text = GetSelectedText();
                if (String.IsNullOrEmpty(text))
                    return;
                // The text is lower-cased first because TextInfo.ToTitleCase leaves words that are
                // entirely upper case unchanged. Example: "HELLO world" becomes "Hello World" only
                // after lowering.
                string tmp = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
                _textControl.InsertText(tmp);
            }
        }

        /// <summary>
        /// Toggles bold for the strign of location of the current text field selection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void ToggleBoldOnSelection()
        {
            lock (_syncOps)
            {
                Log.Debug("ToggleBoldOnSelection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                _textControl.FormatText(TextFormat.Bold);
            }
        }

        /// <summary>
        /// Toggles italic for the strign of location of the current text field selection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void ToggleItalicOnSelection()
        {
            lock (_syncOps)
            {
                Log.Debug("ToggleItalicOnSelection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.FormatText(TextFormat.Italic);
            }
        }

        /// <summary>
        /// Toggles underline for the strign of location of the current text field selection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void ToggleUnderlineOnSelection()
        {
            lock (_syncOps)
            {
                Log.Debug("ToggleUnderlineOnSelection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                _textControl.FormatText(TextFormat.Underline);
            }
        }

        /// <summary>
        /// Cuts the current text field selection to the clipboard.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void CutSelection()
        {
            lock (_syncOps)
            {
                Log.Debug("CutSelection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.Cut();
            }
        }

        /// <summary>
        /// Copies the current text field selection to the clipboard.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void CopySelection()
        {
            lock (_syncOps)
            {
                Log.Debug("CopySelection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                _textControl.Copy();
            }
        }

        /// <summary>
        /// Pastes the current clipboard content into the text field at the current selection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void PasteSelection()
        {
            lock (_syncOps)
            {
                Log.Debug("PasteSelection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.Paste();
            }
        }

        /// <summary>
        /// Deletes the current text field selection.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void DeleteSelection()
        {
            lock (_syncOps)
            {
                Log.Debug("DeleteSelection");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                _textControl.DeleteSelection();
            }
        }

        /// <summary>
        /// Deletes the N words after the cursor.
        /// </summary>
        /// <param name="wordCount">number of words to forward delete.</param>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void DeleteNextWord(int wordCount)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("DeleteNextWord wordCount={0}", wordCount);

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                // The selection is collapsed to its end so the words are counted from the caret
                // and the old selection itself is not deleted.
                _textControl.SetSelection(selEnd, selEnd);

                String text = _textControl.GetText();
                int delFullStart, delFullEnd, spacesAdded;
                String replacementText = DictationTextProcessing.DeleteNextWords(text, selEnd, wordCount,
                    out delFullStart, out delFullEnd, out spacesAdded, NumSpacesAfterSentence);

                // A negative start or an empty range means there is nothing to delete, and the
                // text is left alone.
                if (delFullStart >= 0 && delFullEnd > delFullStart)
                {
                    _textControl.SetSelection(delFullStart, delFullEnd);
                    // When the word deletion produces replacement text, such as respacing the
                    // neighbouring words, that text replaces the range instead of a plain delete.
                    if (replacementText != string.Empty)
                    {
                        _textControl.InsertText(replacementText);
                        _textControl.GetSelection(out selStart, out selEnd);
                        // The caret is moved back over the spaces the replacement added, so it
                        // sits before them. Example: with the caret ending at 30 and 2 spaces
                        // added, the caret goes to 28.
                        int newCaretLocation = selStart - spacesAdded;
                        _textControl.SetSelection(newCaretLocation, newCaretLocation);
                    }
                    else
                    {
                        _textControl.DeleteSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the N words before the cursor.
        /// </summary>
        /// <param name="wordCount">number of words to backward delete.</param>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void DeletePreviousWord(int wordCount)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("DeletePreviousWord wordCount={0}", wordCount);

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                // The selection is collapsed to its start so the words are counted backward from
                // there.
                _textControl.SetSelection(selStart, selStart);

                String text = _textControl.GetText();
                int delFullStart, delFullEnd, spacesAdded;
                String replacementText = DictationTextProcessing.DeletePreviousWords(text, selStart, wordCount,
                    out delFullStart, out delFullEnd, out spacesAdded, NumSpacesAfterSentence);
                if (delFullStart >= 0 && delFullEnd > delFullStart)
                {
                    _textControl.SetSelection(delFullStart, delFullEnd);
                    if (replacementText != string.Empty)
                    {
                        _textControl.InsertText(replacementText);
                        _textControl.GetSelection(out selStart, out selEnd);
                        int newCaretLocation = selStart - spacesAdded;
                        _textControl.SetSelection(newCaretLocation, newCaretLocation);
                    }
                    else
                    {
                        _textControl.DeleteSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the entire sentence before and including the cursor, force an inclusion if axactly at a sentence boundary.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void DeleteCurrentSentence()
        {
            lock (_syncOps)
            {
                Log.Debug("DeleteCurrentSentence");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                // The sentence search runs from the end of the selection. Only a non-empty range
                // is deleted.
                _textControl.SetSelection(selEnd, selEnd);

                String text = _textControl.GetText();
                int delFullStart, delFullEnd;
                DictationTextProcessing.DeleteCurrentSentence(text, selEnd,
                    out delFullStart, out delFullEnd);
                if (delFullStart >= 0 && delFullEnd > delFullStart)
                {
                    _textControl.SetSelection(delFullStart, delFullEnd);
                    _textControl.DeleteSelection();
                }
            }
        }

        /// <summary>
        /// Deletes the entire sentence after the cursor, force an inclusion if axactly at a sentence boundary.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void DeleteNextSentence()
        {
            lock (_syncOps)
            {
                Log.Debug("DeleteNextSentence");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                _textControl.SetSelection(selEnd, selEnd);

                String text = _textControl.GetText();
                int delFullStart, delFullEnd;
                DictationTextProcessing.DeleteNextSentence(text, selEnd,
                    out delFullStart, out delFullEnd);
                if (delFullStart >= 0 && delFullEnd > delFullStart)
                {
                    _textControl.SetSelection(delFullStart, delFullEnd);
                    _textControl.DeleteSelection();
                }
            }
        }

        /// <summary>
        /// Deletes the entire sentence before the cursor, putting it exactly at the boundary.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void DeletePreviousSentence()
        {
            lock (_syncOps)
            {
                Log.Debug("DeletePreviousSentence");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                // The selection is collapsed to its start so the earlier sentence is found from
                // there.
                _textControl.SetSelection(selStart, selStart);

                String text = _textControl.GetText();
                int delFullStart, delFullEnd;
                DictationTextProcessing.DeletePreviousSentence(text, selStart,
                    out delFullStart, out delFullEnd);
                if (delFullStart >= 0 && delFullEnd > delFullStart)
                {
                    _textControl.SetSelection(delFullStart, delFullEnd);
                    _textControl.DeleteSelection();
                }
            }
        }

        /// <summary>
        /// Deletes the entire paragraph before and including the cursor, force an inclusion if axactly at a paragraph boundary.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void DeleteCurrentParagraph()
        {
            lock (_syncOps)
            {
                Log.Debug("DeleteCurrentParagraph");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                // The paragraph search runs from the end of the selection. Only a non-empty range
                // is deleted.
                _textControl.SetSelection(selEnd, selEnd);

                String text = _textControl.GetText();
                int delFullStart, delFullEnd;
                DictationTextProcessing.DeleteCurrentParagraph(text, selEnd,
                    out delFullStart, out delFullEnd);
                if (delFullStart >= 0 && delFullEnd > delFullStart)
                {
                    _textControl.SetSelection(delFullStart, delFullEnd);
                    _textControl.DeleteSelection();
                }
            }
        }

        /// <summary>
        /// Deletes the entire paragraph after the cursor, force an inclusion if axactly at a paragraph boundary.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void DeleteNextParagraph()
        {
            lock (_syncOps)
            {
                Log.Debug("DeleteNextParagraph");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                _textControl.SetSelection(selEnd, selEnd);

                String text = _textControl.GetText();
                int delFullStart, delFullEnd;
                DictationTextProcessing.DeleteNextParagraph(text, selEnd,
                    out delFullStart, out delFullEnd);
                if (delFullStart >= 0 && delFullEnd > delFullStart)
                {
                    _textControl.SetSelection(delFullStart, delFullEnd);
                    _textControl.DeleteSelection();
                }
            }
        }

        /// <summary>
        /// Deletes the entire paragraph behing the cursor, putting it exactly at the boundary.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void DeletePreviousParagraph()
        {
            lock (_syncOps)
            {
                Log.Debug("DeletePreviousParagraph");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                int selStart, selEnd;
                _textControl.GetSelection(out selStart, out selEnd);
                // The selection is collapsed to its start so the earlier paragraph is found from
                // there.
                _textControl.SetSelection(selStart, selStart);

                String text = _textControl.GetText();
                int delFullStart, delFullEnd;
                DictationTextProcessing.DeletePreviousParagraph(text, selStart,
                    out delFullStart, out delFullEnd);
                if (delFullStart >= 0 && delFullEnd > delFullStart)
                {
                    _textControl.SetSelection(delFullStart, delFullEnd);
                    _textControl.DeleteSelection();
                }
            }
        }

        /// <summary>
        /// Scrolls up N click stop scroll amount
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void ScrollUp()
        {
            lock (_syncOps)
            {
                Log.Debug("ScrollUp");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                _textControl.ScrollUp();

                _textControl.KillBugs();
            }
        }

        /// <summary>
        /// Scrolls down N click stop scroll amount
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void ScrollDown()
        {
            lock (_syncOps)
            {
                Log.Debug("ScrollDown");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                _textControl.ScrollDown();

                _textControl.KillBugs();
            }
        }

        /// <summary>
        /// Scrolls to the caret like an edit control does when dictating.
        /// </summary>
        /// <exception cref="System.NotSupportedException">Thrown if the window has focus, but the text field
        /// doesn't appear to support text selection properly.</exception>
        /// <exception cref="System.Exception">Thrown for any other error condition.</exception>
        public void ScrollCaret()
        {
            lock (_syncOps)
            {
                Log.Debug("ScrollCaret");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();

                _textControl.ScrollCaret();

                _textControl.KillBugs();
            }
        }

        /// <summary>
        /// Sends simulated key strokes to the dictation target with focus.
        /// AutoIt3 syntax.
        /// </summary>
        /// <param name="keys">String representation of key presses to be sent to target application.</param>
        public void SendKeys(string keys)
        {
            lock (_syncOps)
            {
                Log.DebugFormat("SendKeys keys='{0}'", keys);

                if (!IsWindowValid(_dictationWindow))
                    return;

                // Simulated keys go to whichever window has focus. This throws instead of typing
                // into another window.
                if (!DoesWindowHaveFocus(_dictationWindow))
                    throw new NotSupportedException(
                        "Key presses cannot be sent to an out of focus window");

                _textControl.KillBugs();
                _autoIt.SendKeys(keys);
            }
        }

        /// <summary>
        /// Sends simulated key undo message to the dictation target.
        /// </summary>
        public void Undo()
        {
            lock (_syncOps)
            {
                Log.Debug("Undo");

                if (!IsWindowValid(_dictationWindow))
                    return;

                _textControl.KillBugs();
                _textControl.Undo();
            }
        }

        /// <summary>
        /// Dispose method is deprecated.
        /// </summary>
        [Obsolete("Dispose has been deprecated.  Handlers no longer have to be disposed.", true)]
        public void Dispose()
        {
        }

        /// <summary>
        /// Uppercase method is deprecated.
        /// Use UppercaseSelection() instead.
        /// </summary>
        [Obsolete("Uppercase has been deprecated.  Handlers no longer uppercase arbitrary text.", true)]
        public void Uppercase(string text)
        {
        }

        /// <summary>
        /// Lowercase method is deprecated.
        /// Use LowercaseSelection() instead.
        /// </summary>
        [Obsolete("Lowercase has been deprecated.  Handlers no longer lower case arbitrary text.", true)]
        public void Lowercase(string text)
        {
        }

        /// <summary>
        /// Propercase method is deprecated.
        /// Use PropercaseSelection() instead.
        /// </summary>
        [Obsolete("Propercase has been deprecated.  Handlers no longer proper case arbitrary text.", true)]
        public void Propercase(string text)
        {
        }

        /// <summary>
        /// Bold method is deprecated.
        /// Use ToggleBoldOnSelection() instead.
        /// </summary>
        [Obsolete("ToggleBold has been deprecated.  Handlers no longer bold arbitrary text.", true)]
        public void ToggleBold(string text)
        {
        }

        /// <summary>
        /// Italic method is deprecated.
        /// Use ToggleItalicOnSelection() instead.
        /// </summary>
        [Obsolete("ToggleItalic has been deprecated.  Handlers no longer italicize arbitrary text.", true)]
        public void ToggleItalic(string text)
        {
        }

        /// <summary>
        /// Underline method is deprecated.
        /// Use ToggleUnderlineOnSelection() instead.
        /// </summary>
        [Obsolete("ToggleUnderline has been deprecated.  Handlers no longer underline arbitrary text.", true)]
        public void ToggleUnderline(string text)
        {
        }

        /// <summary>
        /// Determines whether the text field's selection has changed since the last time
        /// this function was called.
        /// </summary>
        [Obsolete("HasSelectionChanged has been deprecated.  Handlers no longer monitor whether selection has changed.", true)]
        public bool HasSelectionChanged()
        {
            return false;
        }

        /// <summary>
        /// Get the selected text from the the text field.
        /// </summary>
        /// <param name="text">The full text from the text target control</param>
        /// <returns>Returns the selected text from the text field</returns>
        private string GetSelectedText(string text)
        {
            Int32 selStart, selEnd;
            _textControl.GetSelection(out selStart, out selEnd);

            string result = GetSelectedText(text, selStart, selEnd);
            return result;
        }

        /// <summary>
        /// Get the selected text from the the text field.
        /// </summary>
        /// <param name="text">The full text from the text target control</param>
        /// <param name="selStart">Integer start index of selected text</param>
        /// <param name="selEnd">Integer end index of selected text</param>
        /// <returns>Returns the selected text from the text field</returns>
        private string GetSelectedText(string text, int selStart, int selEnd)
        {
            // Applications like Word do have a bug when deleting a whole paragraph.
            // You could find that after the delete operation has finished,
            // the end index goes beyond that of the entire document text.
            if (selEnd > text.Length)
                selEnd = text.Length;

            // Compute length of selection.

            int selLength = selEnd - selStart;
            // A zero-length or reversed range counts as no selection.
            if (selLength <= 0)
                return string.Empty;

            // Extract selection.

            string selText = text.Substring(selStart, selEnd - selStart);

            // Kill protected text.

            bool selHasProtectedText = DictationTextProcessing.ContainsProtectedText(selText);
            // A selection containing protected text is reported as an empty string rather than as
            // partial text.
            if (selHasProtectedText)
                selText = string.Empty;     // failed

            // Return.

            return selText;
        }

        /// <summary>
        /// Gets the selectable words from the target.  This can be different from what is
        /// returned in context in the case of some things, like PDF forms in Adobe Reader.
        /// </summary>
        /// <param name="text">The full text from the text target control</param>
        /// <param name="selStart">Integer start index of the cursor in the text</param>
        /// <param name="selEnd">Integer end index of the cursor in the text</param>
        /// <returns>The protected text starting from the beginning of the text
        /// to the current selection plus additional protected text afterwords.
        /// The upper limit on this is 15K characters.</returns>
        private string GetSelectableText(string text, int selStart, int selEnd)
        {
            // Selectable text is capped at MaxSelectableTextLength (15000) characters.
            text = DictationTextProcessing.GetSelectableText(text, selStart, selEnd, MaxSelectableTextLength);
            return text;
        }

        /// <summary>
        /// Get a defined number of words before the current selection.
        /// </summary>
        /// <param name="wordCt">Integer number of words to the left starting with the closes to the caret</param>
        /// <param name="text">The full text from the text target control</param>
        /// <param name="selStart">Integer start index of the selection in the text</param>
        /// <returns>Returns a abreviated string with the left context as many words possible up to the
        /// length of wordCt.  This sentence could start mid sentence if the target control didn't send
        /// the entire text</returns>
        private string GetLeftContext(int wordCt, string text, int selStart)
        {
            // Special case: no left context because selection is at start of text.
            if (selStart == 0 || selStart > text.Length)
                return string.Empty;

            // Extract all text to the left of the selection.
            string textLeft = text.Substring(0, selStart);

            // Get a subset of it.
            string subtextLeft = DictationTextProcessing.GetLeftContext(textLeft, wordCt);

            // Kill protected text.
            bool trailHasProtectedText = DictationTextProcessing.DoesEndWithProtectedText(subtextLeft);
            // Context ending in protected text is dropped completely, so the recognizer never
            // receives part of it.
            if (trailHasProtectedText)
                subtextLeft = string.Empty;     // failed

            return subtextLeft;
        }

        /// <summary>
        /// Get a defined number of words after the current selection.
        /// </summary>
        ///  <param name="wordCt">Integer number of words to the right starting with the closes to the caret</param>
        /// <param name="text">The full text from the text target control</param>
        /// <param name="selEnd">Integer end index of the selection in the text</param>
        /// <returns>Returns a abreviated string with the right context as many words possible up to the
        /// length of wordCt.  This sentence could end mid sentence if the target control didn't send
        /// the entire text</returns>
        private string GetRightContext(int wordCt, string text, int selEnd)
        {
            // Special case: no right context because selection is at end of text.
            if (selEnd >= text.Length)
                return string.Empty;

            // Extract all text to the right of the selection.
            string textRight = text.Substring(selEnd);

            // Get a subset of it.
            string subtextRight = DictationTextProcessing.GetRightContext(textRight, wordCt);

            // Kill protected text.
            bool trailHasProtectedText = DictationTextProcessing.DoesStartWithProtectedText(subtextRight);
            // Context starting with protected text is dropped completely.
            if (trailHasProtectedText)
                subtextRight = string.Empty;    // failed

            return subtextRight;
        }

        /// <summary>
        /// Gets the left and right context surrounding the text field's selection.
        /// </summary>
        /// <param name="leftWordCt">Integer number of words to the left starting with the closes to the caret</param>
        /// <param name="rightWordCt">Integer number of words to the right starting with the closes to the caret</param>
        /// <returns>The context class surrounding the selection in the text field.  Each item abreviated string with the left context as many words possible up to the
        /// length of wordCt.  This sentence could end or start mid sentence if the target control didn't send
        /// the entire text
        /// The selected text will be empty and the selectable text fully abreviated.
        /// </returns>
        private Context GetContext(int leftWordCt, int rightWordCt, int selStart, int selEnd)
        {
            // The text is read again here, so the context reflects the field after any earlier
            // edit made under the same lock.
            string text = _textControl.GetText();
            Context retObj = GetContext(leftWordCt, rightWordCt, text, selStart, selEnd);
            return retObj;
        }

        /// <summary>
        /// Gets the left and right context surrounding the text field's selection.
        /// </summary>
        /// <param name="leftWordCt">Integer number of words to the left starting with the closes to the caret</param>
        /// <param name="rightWordCt">Integer number of words to the right starting with the closes to the caret</param>
        /// <param name="text">String of the entire document text.</param>
        /// <param name="selStart">Integer of the character index in the document text where the selection starts</param>
        /// <param name="selEnd">Integer of the character index in the document text where the selection ends</param>
        /// <returns>The context class surrounding the selection in the text field.  Each item abreviated string with the left context as many words possible up to the
        /// length of wordCt.  This sentence could end or start mid sentence if the target control didn't send
        /// the entire text
        /// The selected text will be empty and the selectable text fully abreviated.
        /// </returns>
        private Context GetContext(int leftWordCt, int rightWordCt, string text, int selStart, int selEnd)
        {
            // All four parts are computed from the same text snapshot and the same offsets, so
            // they are consistent with each other.
            return new Context()
                   {
                       Left = GetLeftContext(leftWordCt, text, selStart),
                       Right = GetRightContext(rightWordCt, text, selEnd),
                       Selected = GetSelectedText(text, selStart, selEnd),
                       Selectable = GetSelectableText(text, selStart, selEnd)
                   };
        }

        /// <summary>
        /// Finds the given text around the current text field selection
        /// and returns the text replaced by the found text.
        /// </summary>
        /// <param name="findText">The text to find.</param>
        /// <param name="ignoreCase">Whether to ignore case sensitivity when searching.</param>
        /// <param name="textStart">The beginning index of the text that is found.</param>
        /// <param name="textEnd">The ending index of the text that is found.</param>
        /// <returns>The replaceable text, specifically original text the correction is replacing</returns>
        private Boolean FindText(String findText, Boolean ignoreCase, out Int32 textStart, out Int32 textEnd)
        {
            // By default the search covers both sides of the caret.
            return FindText(findText, true, true, ignoreCase, out textStart, out textEnd);
        }

        /// <summary>
        /// Finds the given text around the current text field selection
        /// and returns the text replaced by the found text.
        /// </summary>
        /// <param name="findText">The text to find.</param>
        /// <param name="searchLeft">Whether to search to the left of the text field selection.</param>
        /// <param name="searchRight">Whether to search to the right of the text field selection.</param>
        /// <param name="ignoreCase">Whether to ignore case sensitivity when searching.</param>
        /// <param name="textStart">The beginning index of the text that is found.</param>
        /// <param name="textEnd">The ending index of the text that is found.</param>
        /// <returns>The replaceable text, specifically original text the correction is replacing</returns>
        private Boolean FindText(String findText, Boolean searchLeft, Boolean searchRight, Boolean ignoreCase,
            out Int32 textStart, out Int32 textEnd)
        {
            String fullText = _textControl.GetText();
            int _selStart, _selEnd;
            _textControl.GetSelection(out _selStart, out _selEnd);
            // Both directions are measured from the start of the selection. The found offsets are
            // positions in the full text.
            Boolean result = DictationTextProcessing.FindText(findText, fullText, searchLeft, searchRight, _selStart,
                ignoreCase, out textStart, out textEnd);
            return result;
        }

        /// <summary>
        /// Restore original selection modified by a call to SelectText.
        /// </summary>
        /// <param name="leftContext">Left context of Sentence after selection of String is inserted</param>
        /// <param name="adjustedLeftContext">Adjusted left context after selection of String after user corrections</param>
        /// <param name="originalText">Original string selected in target before insertion fo adjusted text</param>
        /// <param name="correctedText">Corrected text after user editor</param>
        /// <param name="rightContext"> Right context of Sentence after selection of String is inserted</param>
        /// <param name="adjustedRightContext">Adjusted right context after selection of String after user corrections</param>
        private void RestoreSelectionBeforeCorrection(
            string leftContext,
            string adjustedLeftContext,
            string originalText,    // optional: rather than the original text originally selected in the text field
            string correctedText,   // optional: rather than the way they've changed the text
            string rightContext,
            string adjustedRightContext
            )
        {
            bool canRestoreSelection = CanRestoreSelectionBeforeCorrection(leftContext, adjustedLeftContext, rightContext, adjustedRightContext);
            if (canRestoreSelection)
            {
                int selStart = _selStartBeforeCorrection;
                int selEnd = _selEndBeforeCorrection;

                // The saved selection needs shifting only if part of it lies after the end of the
                // replaced text. Anything before that point keeps its offsets.
                if (_selStartBeforeCorrection > _selEndToBeCorrectedText ||
                    _selEndBeforeCorrection > _selEndToBeCorrectedText)
                {
                    // Each offset is the length change of one region. A region whose before or
                    // after string is empty contributes 0.
                    int adjLeftOffset = !string.IsNullOrEmpty(leftContext) && !string.IsNullOrEmpty(adjustedLeftContext)
                        ? adjustedLeftContext.Length - leftContext.Length
                        : 0;

                    // Example: correcting "cat" (3) to "kitten" (6) gives +3, so a saved selection
                    // at 20..24 is restored as 23..27.
                    int origToCorrTextOffset = !string.IsNullOrEmpty(originalText) && !string.IsNullOrEmpty(correctedText)
                        ? correctedText.Length - originalText.Length
                        : 0;

                    int adjRightOffset = !string.IsNullOrEmpty(rightContext) && !string.IsNullOrEmpty(adjustedRightContext)
                        ? adjustedRightContext.Length - rightContext.Length
                        : 0;

                    // Start and end are shifted separately. A selection straddling the end of the
                    // corrected text moves only its end.
                    if (_selStartBeforeCorrection > _selEndToBeCorrectedText)
                        selStart += adjLeftOffset + origToCorrTextOffset + adjRightOffset;

                    if (_selEndBeforeCorrection > _selEndToBeCorrectedText)
                        selEnd += adjLeftOffset + origToCorrTextOffset + adjRightOffset;
                }

                // The selection is restored only when CanRestoreSelectionBeforeCorrection agrees.
                // In either case, the saved state is then reset below.
                _textControl.SetSelection(selStart, selEnd);
            }

            // Reset for next time.
            ResetSelectionBeforeCorrection();
        }

        /// <summary>
        /// Restore original selection modified by a call to SelectText.
        /// </summary>
        private void RestoreSelectionBeforeCorrection()
        {
            // With every string empty, all three offsets are 0. The selection is therefore
            // restored at its saved offsets, subject to the same checks.
            RestoreSelectionBeforeCorrection(string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Gets whether we can safely restore the selection before a correction was made after an failure
        /// to restore was detected.
        /// </summary>
        /// <param name="leftContext">Left context of Sentence after selection of String is inserted</param>
        /// <param name="adjustedLeftContext">Adjusted left context after selection of String after user corrections</param>
        /// <param name="rightContext"> Right context of Sentence after selection of String is inserted</param>
        /// <param name="adjustedRightContext">Adjusted right context after selection of String after user corrections</param>
        /// <returns>true if can safely restore</returns>
        private bool CanRestoreSelectionBeforeCorrection(
            string leftContext,
            string adjustedLeftContext,
            string rightContext,
            string adjustedRightContext
            )
        {
            // If any of the ranges are invalid, abort.
            if (_selStartBeforeCorrection < 0 || _selEndBeforeCorrection < 0 ||
                _selStartToBeCorrectedText < 0 || _selEndToBeCorrectedText < 0)
            {
                return false;
            }

            // The context ranges are measured outward from the replaced text. The left context
            // ends at its start, and the right context begins at its end.
            int leftContextStart = _selStartToBeCorrectedText - leftContext.Length;
            int leftContextEnd = _selStartToBeCorrectedText;

            int rightContextStart = _selEndToBeCorrectedText;
            int rightContextEnd = _selEndToBeCorrectedText + rightContext.Length;

            // These use strict comparisons. A selection edge that lies exactly on a context
            // boundary does not count as inside that context.
            bool isSelInLeftContext = (_selStartBeforeCorrection > leftContextStart && _selStartBeforeCorrection < leftContextEnd) ||
                                      (_selEndBeforeCorrection > leftContextStart && _selEndBeforeCorrection < leftContextEnd);

            bool isSelInRightContext = (_selStartBeforeCorrection > rightContextStart && _selStartBeforeCorrection < rightContextEnd) ||
                                       (_selEndBeforeCorrection > rightContextStart && _selEndBeforeCorrection < rightContextEnd);

            // The && binds tighter than ||. The restore is refused either when the selection
            // touches the left context and that text changed, or when it touches the right context
            // and that text changed length.
            if (isSelInLeftContext && leftContext != adjustedLeftContext ||
                isSelInRightContext && rightContext.Length != adjustedRightContext.Length)
            {
                // The user changed the text in the left or right context.
                // If the selection is in one of those changed areas, then
                // we can't reliably restore the selection any more.  Abort.
                return false;
            }

            //If the selection starts and ends within the corrected area between left and right context, then abort
            bool isSelBetweenToBeCorrected = (_selStartBeforeCorrection >= _selStartToBeCorrectedText &&
                                              _selStartBeforeCorrection <= _selEndToBeCorrectedText) ||
                                             (_selEndBeforeCorrection >= _selStartToBeCorrectedText && !
                                              (_selEndBeforeCorrection > _selEndToBeCorrectedText));
            if (isSelBetweenToBeCorrected)
                return false;
            return true;
        }

        /// <summary>
        /// Reset selection ranges to defaults.
        /// </summary>
        private void ResetSelectionBeforeCorrection()
        {
            // -1 is the "nothing saved" value that CanRestoreSelectionBeforeCorrection tests for.
            // The text is cleared so a later correction cannot reuse an old original string.
            _selStartBeforeCorrection = -1;
            _selEndBeforeCorrection = -1;
            _selStartToBeCorrectedText = -1;
            _selEndToBeCorrectedText = -1;
            _toBeCorrectedText = string.Empty;
        }

        /// <summary>
        /// Kills the current field's coordinate markers.
        /// </summary>
        private void RemoveCurrentField()
        {
            // This runs inside the callers' lock. The lock is a Monitor, so the nested
            // DeleteSelection calls re-enter it on the same thread without blocking.
            string text = _textControl.GetText();
            string selText = GetSelectedText(text);
            // Only a selection that both starts with "[" and ends with "]" counts as a field. An
            // empty selection, or a selection holding protected text (which GetSelectedText turns
            // into an empty string), is left untouched.
            if (string.IsNullOrEmpty(selText) || !selText.StartsWith("[") || !selText.EndsWith("]"))
                return;         // not selected or no field markers

            Int32 start, end;
            _textControl.GetSelection(out start, out end);

            // Delete start marker first, then the end marker shifted by one
            _textControl.SetSelection(start, start + 1);
            DeleteSelection();
            // As with RemoveAllFields, the '[' deletion shifts the ']' from end - 1 to end - 2.
            // Example: a selection 10..15 over "[abc]" leaves its ']' at index 13 after the first
            // delete.
            _textControl.SetSelection(end - 2, end - 1);
            DeleteSelection();
        }

        /// <summary>
        /// Validates that the dictation target window is still valid.
        /// </summary>
        /// <param name="hWnd">The target window to be validated.</param>
        private bool IsWindowValid(IntPtr hWnd)
        {
            // A closed handle makes every public operation give up early, and the event is logged
            // once per call.
            bool retVal = User32.IsWindow(hWnd);
            if (!retVal)
            {
                Log.Info("IsWindowValid window is no longer valid.  It was probably just closed.");
            }
            return retVal;
        }

        /// <summary>
        /// Is window focused.
        /// </summary>
        private bool DoesWindowHaveFocus(IntPtr hWnd)
        {
            // Get top window.
            AppWindow win = new AppWindow(hWnd);
            return win.IsFocused();
        }

        /// <summary>
        /// Attempts to switch the focus to the dictation window using the window that is cached
        /// when the ApplicationTextField was constructed.
        ///
        /// Returns true if that object believes the window has focus or could give it focus.
        /// </summary>
        private bool EnsureDictationWindowHasFocus()
        {
            return EnsureDictationWindowHasFocus(false);
        }

        /// <summary>
        /// Attempts to switch the focus to the dictation window.
        /// Returns true if it already had focus or could give it focus
        /// when given permission to.
        /// </summary>
        private bool EnsureDictationWindowHasFocus(bool refocus)
        {
            // Focus is requested only when refocus is true. Otherwise this only reports the
            // current state.
            bool focused = DoesWindowHaveFocus(_dictationWindow);
            if (!focused)
            {
                if (refocus)
                {
                    // The window cached at construction is used. The result is what that window
                    // reports, not a fresh focus check.
                    focused = _dictationAppWin.Focus();
                }
            }

            return focused;
        }
    }
}
