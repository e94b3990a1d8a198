/*
 * Supplies a dictation target that accepts every text, selection, formatting, editing, navigation
 * and key command but acts on none of them, writing only a debug log line with the window handle
 * and top window title. Each override either returns nothing or an empty result: string.Empty for
 * text, a default-constructed InsertTextResult or Context, and Rectangle.Empty for the caret. The
 * constructor marks the target unsupported with screen scraping off, so base class code reading
 * those flags can tell it from a working target. Outside code gets instances through GetInstance
 * because the constructor is protected.
 */
using System.Drawing;

using log4net;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Not-Supported class (i.e. null methods)
    /// </summary>
    public class ApplicationNull : ApplicationBase
    {
        #region log4net
        /// <summary>
        /// One logger shared by all instances; every override writes through it at debug level
        /// only.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(ApplicationNull));
        #endregion

        /// <summary>
        /// Returns a new instance on each call, typed as the IApplicationTextField interface;
        /// nothing is cached between calls.
        /// </summary>
        public static IApplicationTextField GetInstance(AppWindow dictationAppWin)
        {
            return new ApplicationNull(dictationAppWin);
        }

        /// <summary>
        /// Protected, so only GetInstance and subclasses can construct it; the window is handed to
        /// the base class unchanged.
        /// </summary>
        protected ApplicationNull(AppWindow dictationAppWin)
            : base(dictationAppWin)
        {
            // These three flags are the only state this class sets; every other member reads
            // _dictationAppWin just to build its log message.
            this.IsSupportedApp = false;
            this.IsScreenScrapingEnabled = false;
            this.IgnoreUnchangedFocus = false;
        }

        #region inserttext/gettext

        /// <summary>
        /// Ignores all six text and context arguments and returns string.Empty, never null.
        /// </summary>
        protected override string DoInsertText(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
        {
            // Both format arguments are evaluated before DebugFormat runs, so GetTopWindowTitle is
            // called on each invocation even when debug logging is turned off.
            _log.DebugFormat("ApplicationNull::DoInsertText window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// Returns a default-constructed InsertTextResult; the two word counts are ignored just
        /// like the text arguments.
        /// </summary>
        protected override InsertTextResult DoInsertText2(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext, int leftWordCount, int rightWordCount)
        {
            _log.DebugFormat("ApplicationNull::DoInsertText2 window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return new InsertTextResult();
        }

        /// <summary>
        /// The RTF text is discarded without being parsed or loaded into any control.
        /// </summary>
        protected override string DoInsertRtfText(string text)
        {
            _log.DebugFormat("ApplicationNull::DoInsertRtfText window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// The argument is neither decoded nor decompressed, so invalid base64 raises no error
        /// here.
        /// </summary>
        protected override string DoInsertCompressedRtfText(string compressedText)
        {
            _log.DebugFormat("ApplicationNull::DoInsertCompressedRtfText window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// Returns string.Empty, so callers see the field as holding no text at all.
        /// </summary>
        protected override string DoGetAllText()
        {
            _log.DebugFormat("ApplicationNull::DoGetAllText window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// No text is ever reported as selectable, whatever the window contains.
        /// </summary>
        protected override string DoGetSelectableText()
        {
            _log.DebugFormat("ApplicationNull::DoGetSelectableText window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// wordCount is never read: asking for 0 words or 50 gives the same empty string.
        /// </summary>
        protected override string DoGetLeftContext(int wordCount)
        {
            _log.DebugFormat("ApplicationNull::DoGetLeftContext window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// Same as the left side: the word count is ignored and the result is always empty.
        /// </summary>
        protected override string DoGetRightContext(int wordCount)
        {
            _log.DebugFormat("ApplicationNull::DoGetRightContext window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// A new Context is created per call, holding whatever its default constructor sets;
        /// neither word count is used.
        /// </summary>
        protected override Context DoGetContext(int leftWordCount, int rightWordCount)
        {
            _log.DebugFormat("ApplicationNull::DoGetContext window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return new Context();
        }

        /// <summary>
        /// Nothing is searched or selected, and the empty result does not tell whether the text
        /// exists.
        /// </summary>
        protected override string DoSelectText(string text)
        {
            _log.DebugFormat("ApplicationNull::DoSelectText window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }
        #endregion

        #region select text
        /// <summary>
        /// Selection navigation commands from here on return string.Empty and leave the caret and
        /// selection in the window untouched.
        /// </summary>
        protected override string DoSelectNext()
        {
            _log.DebugFormat("ApplicationNull::DoSelectNext window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        protected override string DoSelectPrevious()
        {
            _log.DebugFormat("ApplicationNull::DoSelectPrevious window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// wordCount is ignored, so selecting one word or ten has the same empty result.
        /// </summary>
        protected override string DoSelectNextWord(int wordCount)
        {
            _log.DebugFormat("ApplicationNull::DoSelectNextWord window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// Mirrors DoSelectNextWord for the opposite direction, also ignoring wordCount.
        /// </summary>
        protected override string DoSelectPreviousWord(int wordCount)
        {
            _log.DebugFormat("ApplicationNull::DoSelectPreviousWord window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// Sentence and paragraph selection overrides below follow the same pattern: log, then
        /// return string.Empty.
        /// </summary>
        protected override string DoSelectCurrentSentence()
        {
            _log.DebugFormat("ApplicationNull::DoSelectCurrentSentence window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        protected override string DoSelectNextSentence()
        {
            _log.DebugFormat("ApplicationNull::DoSelectNextSentence window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        protected override string DoSelectPreviousSentence()
        {
            _log.DebugFormat("ApplicationNull::DoSelectPreviousSentence window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        protected override string DoSelectCurrentParagraph()
        {
            _log.DebugFormat("ApplicationNull::DoSelectCurrentParagraph window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        protected override string DoSelectNextParagraph()
        {
            _log.DebugFormat("ApplicationNull::DoSelectNextParagraph window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        protected override string DoSelectPreviousParagraph()
        {
            _log.DebugFormat("ApplicationNull::DoSelectPreviousParagraph window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// Void commands like this one have no result, so the debug log line is their only effect.
        /// </summary>
        protected override void DoSelectAll()
        {
            _log.DebugFormat("ApplicationNull::DoSelectAll window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// Any existing selection in the target window is left as it was.
        /// </summary>
        protected override void DoUnselectText()
        {
            _log.DebugFormat("ApplicationNull::DoUnselectText window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }
        #endregion

        #region getselectedtext
        /// <summary>
        /// The plain, RTF and compressed-RTF getters all return string.Empty, whatever is selected
        /// in the window.
        /// </summary>
        protected override string DoGetSelectedText()
        {
            _log.DebugFormat("ApplicationNull::DoGetSelectedText window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// Returns string.Empty, not an RTF document wrapping empty text.
        /// </summary>
        protected override string DoGetSelectedRtfText()
        {
            _log.DebugFormat("ApplicationNull::DoGetSelectedRtfText window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }

        /// <summary>
        /// Returns string.Empty rather than CompresssionUtils.compress of empty text, which would
        /// be a non-empty base64 string because GZip output always carries a header.
        /// </summary>
        protected override string DoGetSelectedCompressedRtfText()
        {
            _log.DebugFormat("ApplicationNull::DoGetSelectedCompressedRtfText window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return string.Empty;
        }
        #endregion

        #region other text commands
        /// <summary>
        /// The correction and all its context arguments are dropped; nothing is written back to the
        /// field.
        /// </summary>
        protected override void DoInsertCorrection(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
        {
            _log.DebugFormat("ApplicationNull::DoInsertCorrection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// No correction is ever pending here, so there is nothing to cancel beyond logging.
        /// </summary>
        protected override void DoCancelCorrection()
        {
            _log.DebugFormat("ApplicationNull::DoCancelCorrection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// Rectangle.Empty has X, Y, Width and Height all 0 and IsEmpty true, so callers can test
        /// it to see that no caret position is known.
        /// </summary>
        protected override Rectangle DoGetClientCaretRectangle()
        {
            _log.DebugFormat("ApplicationNull::DoGetClientCaretRectangle window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
            return Rectangle.Empty;
        }

        #endregion

        #region insert/deleteinsertionpoint
        /// <summary>
        /// The text is not inserted and does not appear in the log message.
        /// </summary>
        protected override void DoInsertBefore(string text)
        {
            _log.DebugFormat("ApplicationNull::DoInsertBefore window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// Same as DoInsertBefore for the position after the insertion point: the text is ignored.
        /// </summary>
        protected override void DoInsertAfter(string text)
        {
            _log.DebugFormat("ApplicationNull::DoInsertAfter window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }
        #endregion

        #region positioninsertionpoint
        /// <summary>
        /// Cursor movement commands from here on leave the insertion point where it is.
        /// </summary>
        protected override void DoMoveToBeginningOfSentence()
        {
            _log.DebugFormat("ApplicationNull::DoMoveToBeginningOfSentence window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoMoveToEndOfSentence()
        {
            _log.DebugFormat("ApplicationNull::DoMoveToEndOfSentence window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoMoveToBeginningOfParagraph()
        {
            _log.DebugFormat("ApplicationNull::DoMoveToBeginningOfParagraph window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoMoveToEndOfParagraph()
        {
            _log.DebugFormat("ApplicationNull::DoMoveToEndOfParagraph window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// Document-level moves behave like the sentence and paragraph ones: only a log line.
        /// </summary>
        protected override void DoMoveToBeginningOfDocument()
        {
            _log.DebugFormat("ApplicationNull::DoMoveToBeginningOfDocument window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoMoveToEndOfDocument()
        {
            _log.DebugFormat("ApplicationNull::DoMoveToEndOfDocument window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }
        #endregion

        #region casecommands
        /// <summary>
        /// Case commands that take text ignore the argument; no text is searched or changed.
        /// </summary>
        protected override void DoUppercase(string text)
        {
            _log.DebugFormat("ApplicationNull::DoUppercase window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoLowercase(string text)
        {
            _log.DebugFormat("ApplicationNull::DoLowercase window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoPropercase(string text)
        {
            _log.DebugFormat("ApplicationNull::DoPropercase window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// Selection-based case commands change nothing, since no selection is read or rewritten.
        /// </summary>
        protected override void DoUppercaseSelection()
        {
            _log.DebugFormat("ApplicationNull::DoUppercaseSelection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoLowercaseSelection()
        {
            _log.DebugFormat("ApplicationNull::DoLowercaseSelection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoPropercaseSelection()
        {
            _log.DebugFormat("ApplicationNull::DoPropercaseSelection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }
        #endregion

        #region boldface italic underline
        /// <summary>
        /// Bold, italic and underline toggles, with or without a text argument, apply no
        /// formatting.
        /// </summary>
        protected override void DoToggleBoldOnSelection()
        {
            _log.DebugFormat("ApplicationNull::DoToggleBoldOnSelection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// The text argument is ignored; nothing is searched for or formatted.
        /// </summary>
        protected override void DoToggleBold(string text)
        {
            _log.DebugFormat("ApplicationNull::DoToggleBold window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoToggleItalicOnSelection()
        {
            _log.DebugFormat("ApplicationNull::DoToggleItalicOnSelection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoToggleItalic(string text)
        {
            _log.DebugFormat("ApplicationNull::DoToggleItalic window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoToggleUnderlineOnSelection()
        {
            _log.DebugFormat("ApplicationNull::DoToggleUnderlineOnSelection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoToggleUnderline(string text)
        {
            _log.DebugFormat("ApplicationNull::DoToggleUnderline window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }
        #endregion

        #region editling commands
        /// <summary>
        /// The clipboard is not touched: cut and copy leave it unchanged, and paste inserts
        /// nothing.
        /// </summary>
        protected override void DoCutSelection()
        {
            _log.DebugFormat("ApplicationNull::DoCutSelection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoCopySelection()
        {
            _log.DebugFormat("ApplicationNull::DoCopySelection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoPasteSelection()
        {
            _log.DebugFormat("ApplicationNull::DoPasteSelection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// No text is removed; the selection-based and word, sentence and paragraph deletes that
        /// follow all only log.
        /// </summary>
        protected override void DoDeleteSelection()
        {
            _log.DebugFormat("ApplicationNull::DoDeleteSelection window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// wordCount is ignored, so any count, including 0 or a negative value, behaves the same.
        /// </summary>
        protected override void DoDeleteNextWord(int wordCount)
        {
            _log.DebugFormat("ApplicationNull::DoDeleteNextWord window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// Same as DoDeleteNextWord in the other direction; the count is never read.
        /// </summary>
        protected override void DoDeletePreviousWord(int wordCount)
        {
            _log.DebugFormat("ApplicationNull::DoDeletePreviousWord window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoDeleteCurrentSentence()
        {
            _log.DebugFormat("ApplicationNull::DoDeleteCurrentSentence window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoDeleteNextSentence()
        {
            _log.DebugFormat("ApplicationNull::DoDeleteNextSentence window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoDeletePreviousSentence()
        {
            _log.DebugFormat("ApplicationNull::DoDeletePreviousSentence window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoDeleteCurrentParagraph()
        {
            _log.DebugFormat("ApplicationNull::DoDeleteCurrentParagraph window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoDeleteNextParagraph()
        {
            _log.DebugFormat("ApplicationNull::DoDeleteNextParagraph window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoDeletePreviousParagraph()
        {
            _log.DebugFormat("ApplicationNull::DoDeletePreviousParagraph window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// Scroll commands send nothing to the window, so its scroll position does not change.
        /// </summary>
        protected override void DoScrollUp()
        {
            _log.DebugFormat("ApplicationNull::DoScrollUp window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        protected override void DoScrollDown()
        {
            _log.DebugFormat("ApplicationNull::DoScrollDown window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        /// <summary>
        /// The caret is not scrolled into view, since no caret position is tracked.
        /// </summary>
        protected override void DoScrollCaret()
        {
            _log.DebugFormat("ApplicationNull::DoScrollCaret window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }

        #endregion

        #region sendkeys
        /// <summary>
        /// The key sequence is neither sent nor logged; only the window handle and title appear in
        /// the message.
        /// </summary>
        protected override void DoSendKeys(string keys)
        {
            _log.DebugFormat("ApplicationNull::DoSendKeys window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }
        #endregion

        #region Undo
        /// <summary>
        /// Undo has nothing to revert, because no command on this target ever changed the window.
        /// </summary>
        protected override void DoUndo()
        {
            _log.DebugFormat("ApplicationNull::DoUndo window={0} title={1}",
                              _dictationAppWin.WindowHandle, _dictationAppWin.GetTopWindowTitle());
        }
        #endregion
    }
}
