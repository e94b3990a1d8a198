/*
 * Drives text editing in the focused window through simulated keystrokes and clipboard copies, and
 * keeps a local model of the text around the caret. TextCache holds the text left of the caret,
 * the selected text with its active end, and the text to the right, all with newlines stored as
 * \r. A command reads that model, sends arrow, shift-arrow, copy or typing keys, and then updates
 * the model to match what the keys should have done. FindText, MoveCaret and selectText form the
 * core path: FindText measures how far the nearest case-insensitive whole-word match lies from the
 * caret, MoveCaret sends arrow keys and shifts text between the cache halves, and selectText
 * checks the result by copying the selection. Most editing overrides hold the top-level window
 * update lock while they send keys, and on failure they clear the undo stack and rebuild the cache
 * before rethrowing. Instances are shared per window handle through a static dictionary that
 * GetInstance reads and DoInsertText fills.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Handler returned by GetInstance for a focused window. It reads the control's text only by
    /// copying selections to the clipboard, so every cached fact depends on those copies matching
    /// what the control holds.
    /// </summary>
    public class ApplicationDefault : ApplicationBase
    {
        #region Constants

        /// <summary>
        /// Milliseconds passed to AutoItHelper as its copy sleep time. The wfica32 value is also
        /// the fixed pause between clipboard retries in GetCurrentSelectedText, whatever the target
        /// process is.
        /// </summary>
        private const int COPY_SLEEP_TIME = 50;
        private const int CITRIX_COPY_SLEEP_TIME = 100;

        #endregion

        #region Fields (static)

        /// <summary>
        /// One handler per window handle, shared by all instances. An entry is added only after a
        /// successful DoInsertText, so later GetInstance calls for that window reuse the same
        /// cache, undo stack and learned key handling.
        /// </summary>
        private static Dictionary<IntPtr, IApplicationTextField> _defaultHandlers = new Dictionary<IntPtr, IApplicationTextField>();
        private static readonly Object _defaultHandlersLock = new Object();

        #endregion

        #region Fields (non-static)

        #region State variables

        /// <summary>
        /// Set once in the constructor from the window's real class name and process name. They
        /// choose how selections are probed and how long copies wait.
        /// </summary>
        private bool _isTxTextCtrl;
        private bool _isTeEditCtrl;
        private bool _isCitrixApp;
        
        #endregion

        #region Helpers

        private AutoItHelper _autoItHelper;
        private ClipboardHelper _clipboardHelper;

        #endregion

        #region Caches

        /// <summary>
        /// The working model of the control's text. ReinitializeCache, UpdateCache and DoSelectAll
        /// replace it with a new object, so code must not keep an old reference across those calls.
        /// </summary>
        private TextCache _cache;
        /// <summary>
        /// Pairs of inserted and replaced text. Almost every command clears it, so Undo only
        /// reverses insertions, pastes or case changes made since the last other command.
        /// </summary>
        private Stack<UndoItem> _undoBuffer;

        #endregion

        #region Flags

        /// <summary>
        /// Stays Unknown until DetectHowLeftOrRightKeyPressIsHandledWhenTextIsSelected succeeds,
        /// then keeps that value for the life of the instance. MoveCaret uses it to turn a
        /// character distance into arrow-key presses while text is selected.
        /// </summary>
        private SelectionLeftRightKeyPressCaretLocation _howIsLeftRightKeyPressHandledWhenTextSelected;
        /// <summary>
        /// Signed arrow distance (positive means right) that selectText records so
        /// RestoreCaretAfterCorrection can return the caret to where it stood before the found text
        /// was selected. Zero means there is nothing to restore.
        /// </summary>
        private int _numMovesToRestoreCaretAfterCorrection;

        #endregion

        #endregion

        /// <summary>
        /// The end of a selection where the caret sits. None is used for an empty selection.
        /// </summary>
        private enum SelectionEndPoint { Start, End, None }

        /// <summary>
        /// Where a plain Left or Right press leaves the caret while text is selected. MoveCaret
        /// adds or removes presses according to this value.
        /// </summary>
        private enum SelectionLeftRightKeyPressCaretLocation 
        {
            /// <summary>
            /// The press collapses to the selection end in the direction pressed, so Left goes to
            /// the start and Right to the end, with no further movement.
            /// </summary>
            DirectionEndPoint,
            /// <summary>
            /// Like DirectionEndPoint, but the press moves one more character, so Left lands one
            /// character before the selection start.
            /// </summary>
            DirectionEndPointPlusOne,
            /// <summary>
            /// The selection collapses at the active end without moving, so one extra press is
            /// needed to cover the distance.
            /// </summary>
            ActiveEndPoint,
            /// <summary>
            /// The caret moves one character from the active end, as though nothing were selected.
            /// </summary>
            ActiveEndPointPlusOne,
            /// <summary>
            /// Detection has not run or was inconclusive. MoveCaret then makes no adjustment.
            /// </summary>
            Unknown
        }

        /// <summary>
        /// Returns the stored handler for the focused window, or a new handler that is not yet
        /// stored when none matches. It returns null when the window is invalid, lacks focus, or
        /// any step throws; the exception is logged and not rethrown.
        /// </summary>
        public static IApplicationTextField GetInstance(AppWindow dictationAppWin)
        {
            try
            {
                if (!IsValidAppWin(dictationAppWin))
                {
                    return null;
                }
                if (!DoesWindowHaveFocus(dictationAppWin.WindowHandle))
                {
                    return null;
                }

                // The lock covers both the purge and the lookup, so no entry can be added or
                // removed between them.
                lock (_defaultHandlersLock)
                {
                    // Purge any handlers that are now invalid before looking for a handler that matches the window of interest
                    List<KeyValuePair<IntPtr, IApplicationTextField>> toBeRemoved = new List<KeyValuePair<IntPtr, IApplicationTextField>>();
                    foreach (KeyValuePair<IntPtr, IApplicationTextField> kp in _defaultHandlers)
                    {
                        if (!User32.IsWindow(kp.Key))
                        {
                            // remove this window...
                            // we will break and restart the process...
                            // if there are any more windows to remove, the next call will delete them
                            _defaultHandlers.Remove(kp.Key);
                            // Removing from a Dictionary while it is being enumerated invalidates
                            // the enumerator, so the loop must stop after one removal.
                            break;
                        }
                    }

                    // We found one, return it...
                    foreach (KeyValuePair<IntPtr, IApplicationTextField> kp in _defaultHandlers)
                    {
                        if ((IntPtr)dictationAppWin.WindowHandle == kp.Key)
                        {
                            return kp.Value;
                        }
                    }

                    // create a new default
                    return new ApplicationDefault(dictationAppWin);
                }

            }
            catch (Exception ex)
            {
                // Callers get null here, the same result as for an unfocused window.
                Logging.writeLine("ApplicationDefault::GetInstance exception",ex);
            }
            return null;
        }

        log4net.ILog _log = log4net.LogManager.GetLogger(typeof(ApplicationDefault));
        /// <summary>
        /// Classifies the control and builds per-instance helpers and empty caches. No keystrokes
        /// are sent until a command runs.
        /// </summary>
        protected ApplicationDefault(AppWindow dictationAppWin)
            : base(dictationAppWin)
        {
            // The real class name drives two exclusive checks. Any name containing the
            // case-sensitive substring "TX" counts as a TX text control. Otherwise a name matching
            // Ter, two digits and Class, such as Ter15Class, counts as a TE edit control.
            string className = _dictationAppWin.GetRealClassName();
            // Determine if this is a Text Control
            _isTxTextCtrl = className.IndexOf("TX", 0) >= 0;
            // Determine if this is a TE Edit control
            _isTeEditCtrl = !_isTxTextCtrl && new Regex(@"Ter\d\dClass").IsMatch( className);

            // An exact, case-sensitive process name match is the only way to get the longer 100 ms
            // copy sleep.
            _isCitrixApp = (_dictationAppWin.GetProcessName() == "wfica32");
            int copySleepTime = _isCitrixApp ? CITRIX_COPY_SLEEP_TIME : COPY_SLEEP_TIME;

            // AutoItHelper gets the target window and the copy sleep time chosen above.
            _autoItHelper = new AutoItHelper(_dictationWindow, copySleepTime);
            _clipboardHelper = new ClipboardHelper();

            _cache = new TextCache();
            _undoBuffer = new Stack<UndoItem>();

            // Key handling can only be probed once a selection exists, so it starts out Unknown.
            _howIsLeftRightKeyPressHandledWhenTextSelected = SelectionLeftRightKeyPressCaretLocation.Unknown;
            _numMovesToRestoreCaretAfterCorrection = 0;

            IsSupportedApp = false;
            IsScreenScrapingEnabled = false;
            IgnoreUnchangedFocus = false;
        }

        #region ApplicationBase Implementation
        
        /// <summary>
        /// Types adjustedText at the caret, replacing any selection, records it for Undo and, after
        /// the first success, stores this instance for the window. The context parameters and text
        /// are not read here. Returns the typed text, or an empty string when focus cannot be
        /// ensured.
        /// </summary>
        protected override string DoInsertText(string leftContext, string adjustedLeftContext,
            string text, string adjustedText,
            string rightContext, string adjustedRightContext )
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return string.Empty;
                }

                // Set only when LockWindowUpdate succeeds. The Win32 call fails while another
                // window is already locked, so the finally block releases only a lock this call
                // took.
                bool restoreLockWindowUpdate = false;

                try
                {
                    // Lock the top level window so that we don't have to worry about prcoessing WM_PAINT messages.
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    // Selected text may be replaced...
                    string selectedText = _cache.SelObj.Text;

                    // InsertText types over the selection, clears the cached selection and appends
                    // the text to LeftText.
                    text = InsertText(adjustedText);

                    // The selection captured before typing lets Undo type it back. With nothing
                    // selected, ReplacedText is empty and Undo only backspaces.
                    _undoBuffer.Push(new UndoItem(text, selectedText));
                    // Check, lock, check again. The outer test avoids taking the lock on every
                    // insert, and the inner one stops two threads from both calling Add, which
                    // throws on a duplicate key.
                    if (!_defaultHandlers.ContainsKey(_dictationAppWin.WindowHandle))
                    {
                        lock (_defaultHandlersLock)
                        {
                            if (!_defaultHandlers.ContainsKey(_dictationAppWin.WindowHandle))
                            {
                                _defaultHandlers.Add(_dictationAppWin.WindowHandle, this);
                            }
                        }
                    }
                }
                finally
                {
                    // Passing IntPtr.Zero releases the update lock so the window repaints.
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

                return text;
            }
            catch
            {
                // After a failure the real control is in an unknown state, so the undo stack, the
                // restore counter and the cache are reset before the exception propagates.
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// This handler reports no full text. Callers always get an empty string.
        /// </summary>
        protected override string DoGetAllText()
        {
            return string.Empty;
        }

        /// <summary>
        /// Joins the cached left, selected and right text, turns \r back into \r\n and removes
        /// protected text. Returns an empty string when the window lacks focus.
        /// </summary>
        protected override string DoGetSelectableText()
        {
            try
            {
                if (!DoesWindowHaveFocus(_dictationAppWin.WindowHandle))
                {
                    return string.Empty;
                }

                // The cache is rebuilt only when its three parts are all empty. A non-empty cache
                // is taken as the current state.
                UpdateCacheIfEmpty();

                string textToReturn = _cache.LeftText + _cache.SelObj.Text + _cache.RightText;

                // Windows edit controls return \r, but for consistency with other Windows apps (e.g. WordPad),
                // we want to convert those to \r\n before we process them.
                textToReturn = textToReturn.Replace("\r", "\r\n");
                    
                // Protected text is removed after the newline conversion, so its detection sees
                // \r\n newlines.
                textToReturn = DictationTextProcessing.RemoveProtectedText(textToReturn);

                _log.DebugFormat("ApplicationDefault::GetSelectableText - {0}", _cache);

                return textToReturn;
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Returns what DictationTextProcessing.GetLeftContext takes from the cached left text for
        /// wordCt words. The result is emptied when it ends in protected text.
        /// </summary>
        protected override string DoGetLeftContext(int wordCt)
        {
            try
            {
                if (!DoesWindowHaveFocus(_dictationAppWin.WindowHandle))
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                string textToReturn = DictationTextProcessing.GetLeftContext(_cache.LeftText, wordCt);

                // Windows edit controls return \r, but for consistency with other Windows apps (e.g. WordPad),
                // we want to convert those to \r\n before we process them.
                textToReturn = textToReturn.Replace("\r", "\r\n");

                bool foundProtectedText = DictationTextProcessing.DoesEndWithProtectedText(textToReturn);
                // Protected text at the end discards the whole context, not only the protected
                // part.
                if (foundProtectedText)
                {
                    textToReturn = string.Empty;
                }

                _log.DebugFormat("ApplicationDefault::GetLeftContext({0}) - '{1}'", wordCt, TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToReturn));

                return textToReturn;
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Right-hand counterpart of DoGetLeftContext, built from the cached right text.
        /// </summary>
        protected override string DoGetRightContext(int wordCt)
        {
            try
            {
                if (!DoesWindowHaveFocus(_dictationAppWin.WindowHandle))
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                string textToReturn = DictationTextProcessing.GetRightContext(_cache.RightText, wordCt);

                // Windows edit controls return \r, but for consistency with other Windows apps (e.g. WordPad),
                // we want to convert those to \r\n before we process them.
                textToReturn = textToReturn.Replace("\r", "\r\n");

                bool foundProtectedText = DictationTextProcessing.DoesStartWithProtectedText(textToReturn);
                // Mirrors the left case: protected text at the start empties the result.
                if (foundProtectedText)
                {
                    textToReturn = string.Empty;
                }
                
                _log.DebugFormat("ApplicationDefault::GetRightContext({0}) - '{1}'", wordCt, TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToReturn));

                return textToReturn;
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Returns the cached selection with \r\n newlines. It does not copy from the control
        /// unless the cache is empty.
        /// </summary>
        protected override string DoGetSelectedText()
        {
            try
            {
                if (!DoesWindowHaveFocus(_dictationAppWin.WindowHandle))
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                string textToReturn = _cache.SelObj.Text;

                // Windows edit controls return \r, but for consistency with other Windows apps (e.g. WordPad),
                // we want to convert those to \r\n before we process them.
                textToReturn = textToReturn.Replace("\r", "\r\n");

                bool foundProtectedText = DictationTextProcessing.ContainsProtectedText(textToReturn);
                // A selection containing protected text anywhere is reported as nothing selected.
                if (foundProtectedText)
                {
                    textToReturn = string.Empty;
                }

                _log.DebugFormat("ApplicationDefault::GetSelectedText - '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToReturn));

                return textToReturn;
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Selects the nearest whole-word occurrence of text around the caret and returns it. For
        /// null or empty text it only re-reads the current selection and returns null. Returns an
        /// empty string when focus cannot be ensured.
        /// </summary>
        protected override string DoSelectText(string text)
        {
            bool restoreLockWindowUpdate = false;

            try
            {
                // Undo history and any pending caret restore are reset first, so they are cleared
                // even when the selection later fails.
                ClearUndoBuffer();
                ResetNumMovesToRestoreCaretAfterCorrection();

                if (string.IsNullOrEmpty(text))
                {
                    try
                    {
                        // Lock the top level window so that we don't have to worry about prcoessing WM_PAINT messages.
                        restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                        // UpdateCache() will unselect any selected text, so here get the selection...
                        _cache.SelObj = GetCurrentSelection();
                    }
                    finally
                    {
                        if (restoreLockWindowUpdate)
                        {
                            User32.LockWindowUpdate(IntPtr.Zero);
                        }
                    }
                    // This path checks no focus and refreshes no other cache part; only the
                    // selection in the cache is replaced.
                    return null;
                }

                if (!EnsureDictationWindowHasFocus())
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                try
                {
                    // Lock the top level window so that we don't have to worry about prcoessing WM_PAINT messages.
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    // selectText throws ApplicationDefaultCommandFailedException when the copied
                    // selection cannot be made to match text.
                    string textToReturn = selectText(text);

                    return textToReturn;
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Finds the next occurrence of the selected text after the current selection and selects
        /// it. With nothing selected it does nothing. Returns null, or an empty string when focus
        /// fails.
        /// </summary>
        protected override string DoSelectNext()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow); 

                    string selectedText = _cache.SelObj.Text;
                    _log.DebugFormat("ApplicationDefault::SelectNext - selecting '{0}'", selectedText);
                    if (!string.IsNullOrEmpty(selectedText))
                    {
                        // Collapsing to the end puts the caret after the old selection. The
                        // right-only search below therefore starts past the occurrence just
                        // unselected.
                        unselectText(false);

                        int moveCt = 0;
                        // searchLeft is false and searchRight is true. Example: in "a cat, a cat"
                        // with the first "cat" selected, the caret ends at index 5 after
                        // collapsing, the right scan reaches "cat" at index 9, and moveCt is 4.
                        bool textFound = FindText(selectedText, false, true, out moveCt);
                        if (textFound)
                        {
                            if (moveCt != 0)
                            {
                                // We use the LeftText instead of caret location because of MAC-2385.
                                MoveCaret(moveCt);
                            }
                            // selectText runs FindText again from the new caret, where the match
                            // normally sits at distance zero, then shift-selects it and checks the
                            // copy.
                            selectText(selectedText);
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }

            return null;
        }

        /// <summary>
        /// Mirror of DoSelectNext. It collapses to the start of the selection and scans only
        /// leftward for an earlier occurrence.
        /// </summary>
        protected override string DoSelectPrevious()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow); 

                    string selectedText = _cache.SelObj.Text;
                    _log.DebugFormat("ApplicationDefault::SelectPrevious - selecting '{0}'", selectedText);
                    if (!string.IsNullOrEmpty(selectedText))
                    {
                        unselectText(true);

                        int moveCt = 0;
                        // The left-only scan starts one character before the old selection's
                        // start, so the occurrence just unselected is not found again.
                        bool textFound = FindText(selectedText, true, false, out moveCt);
                        if (textFound)
                        {
                            if (moveCt != 0)
                            {
                                // We use the LeftText instead of caret location because of MAC-2385.
                                MoveCaret(moveCt);
                            }
                            selectText(selectedText);
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }

            return null;
        }

        /// <summary>
        /// Collapses any selection to its end, then selects the words GetNextWords picks from the
        /// caret. The out indexes are not used, because selectText finds the returned words by
        /// content.
        /// </summary>
        protected override string DoSelectNextWord(int wordCount)
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(false);

                    string textLeft = _cache.LeftText;
                    string textRight = _cache.RightText;
                    // The offsets refer to left plus right text with the caret at textLeft.Length.
                    // This holds because unselectText has just moved the selected text out of
                    // SelObj.
                    string text = textLeft + textRight;
                    int textLeftLength = textLeft.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;
                    string textToSelect = DictationTextProcessing.GetNextWords(text, textLeftLength, wordCount, true, out leftStartIdx, out rightEndIdx);

                    _log.DebugFormat("ApplicationDefault::SelectNextWord({0}) - selecting '{1}'", wordCount, TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToSelect));

                    if (!string.IsNullOrEmpty(textToSelect))
                    {
                        selectText(textToSelect);
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }

            return null;
        }

        /// <summary>
        /// Same as DoSelectNextWord, but it collapses toward the start and asks GetPreviousWords.
        /// </summary>
        protected override string DoSelectPreviousWord(int wordCount)
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(true);

                    string textLeft = _cache.LeftText;
                    string textRight = _cache.RightText;
                    string text = textLeft + textRight;
                    int textLeftLength = textLeft.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;
                    string textToSelect = DictationTextProcessing.GetPreviousWords(text, textLeftLength, wordCount, true, out leftStartIdx, out rightEndIdx);

                    _log.DebugFormat("ApplicationDefault::SelectPreviousWord({0}) - selecting '{1}'", wordCount, TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToSelect));

                    if (!string.IsNullOrEmpty(textToSelect))
                    {
                        selectText(textToSelect);
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }

            return null;
        }

        /// <summary>
        /// Selects the sentence around the caret by moving to its start index and shift-selecting
        /// its length, then checks the result through the clipboard. A mismatch throws and the
        /// cache is rebuilt.
        /// </summary>
        protected override string DoSelectCurrentSentence()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(false);

                    string text = _cache.LeftText + _cache.RightText;
                    int textLeftLength = _cache.LeftText.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;
                    string textToSelect = DictationTextProcessing.GetCurrentSentence(text, textLeftLength, true, out leftStartIdx, out rightEndIdx);

                    _log.DebugFormat("ApplicationDefault::SelectCurrentSentence - selecting '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToSelect));

                    if (textToSelect != string.Empty)
                    {
                        // Signed distance from the caret to the sentence start. Example: caret at
                        // 12 and sentence starting at 5 gives -7, seven Left presses.
                        int moveCt = leftStartIdx - textLeftLength;
                        if (moveCt != 0)
                        {
                            MoveCaret(moveCt);
                        }

                        // Shift+Right extends from the caret, so the new selection has its End
                        // active, which matches the SelectionObject recorded below.
                        _autoItHelper.SendShiftRightKeys(textToSelect.Length);
                        string newSelectedText = GetCurrentSelectedText();
                        // Exact, case-sensitive comparison. Both sides use \r newlines, because
                        // GetCurrentSelectedText converts \r\n to \r.
                        if (newSelectedText != textToSelect)
                        {
                            throw new ApplicationDefaultCommandFailedException();
                        }
                        _cache.SelObj = new SelectionObject(textToSelect, SelectionEndPoint.End);
                        // _cache.LeftText is the same as before
                        _cache.RightText = _cache.RightText.Substring(textToSelect.Length);
                        // Probing uses the fresh selection. It returns at once when the key
                        // handling is already known.
                        DetectHowLeftOrRightKeyPressIsHandledWhenTextIsSelected();
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
 
            }
            catch
            {
                ReinitializeCache();
                throw;
            }

            return null;
        }

        /// <summary>
        /// Same flow as DoSelectCurrentSentence, with the sentence chosen by GetNextSentence.
        /// </summary>
        protected override string DoSelectNextSentence()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(false);

                    string text = _cache.LeftText + _cache.RightText;
                    int textLeftLength = _cache.LeftText.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;
                    string textToSelect = DictationTextProcessing.GetNextSentence(text, textLeftLength, true, out leftStartIdx, out rightEndIdx);

                    _log.DebugFormat("ApplicationDefault::SelectNextSentence - selecting '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToSelect));

                    if (textToSelect != string.Empty)
                    {
                        int moveCt = leftStartIdx - textLeftLength;
                        if (moveCt != 0)
                        {
                            MoveCaret(moveCt);
                        }

                        _autoItHelper.SendShiftRightKeys(textToSelect.Length);
                        string newSelectedText = GetCurrentSelectedText();
                        if (newSelectedText != textToSelect)
                        {
                            throw new ApplicationDefaultCommandFailedException();
                        }
                        _cache.SelObj = new SelectionObject(textToSelect, SelectionEndPoint.End);
                        // _cache.LeftText is the same as before
                        _cache.RightText = _cache.RightText.Substring(textToSelect.Length);
                        DetectHowLeftOrRightKeyPressIsHandledWhenTextIsSelected();
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
 
            }
            catch
            {
                ReinitializeCache();
                throw;
            }

            return null;
        }

        /// <summary>
        /// Same flow as DoSelectCurrentSentence, but it collapses toward the start and the sentence
        /// comes from GetPreviousSentence.
        /// </summary>
        protected override string DoSelectPreviousSentence()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return string.Empty;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(true);

                    string text = _cache.LeftText + _cache.RightText;
                    int textLeftLength = _cache.LeftText.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;
                    string textToSelect = DictationTextProcessing.GetPreviousSentence(text, textLeftLength, true, out leftStartIdx, out rightEndIdx);

                    _log.DebugFormat("ApplicationDefault::SelectPreviousSentence - selecting '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToSelect));

                    if (textToSelect != string.Empty)
                    {
                        int moveCt = leftStartIdx - textLeftLength;
                        if (moveCt != 0)
                        {
                            MoveCaret(moveCt);
                        }

                        _autoItHelper.SendShiftRightKeys(textToSelect.Length);
                        string newSelectedText = GetCurrentSelectedText();
                        if (newSelectedText != textToSelect)
                        {
                            throw new ApplicationDefaultCommandFailedException();
                        }
                        _cache.SelObj = new SelectionObject(textToSelect, SelectionEndPoint.End);
                        // _cache.LeftText is the same as before
                        _cache.RightText = _cache.RightText.Substring(textToSelect.Length);
                        DetectHowLeftOrRightKeyPressIsHandledWhenTextIsSelected();
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
 
            }
            catch
            {
                ReinitializeCache();
                throw;
            }

            return null;
        }

        /// <summary>
        /// Sends the select-all keys and resets the cache to just the selection. Left and right
        /// text are empty because everything is selected, and the active end is whatever
        /// GetCurrentSelection detects.
        /// </summary>
        protected override void DoSelectAll()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    WriteLineToLog("ApplicationDefault::SelectAll - selecting all text");
                    _autoItHelper.SendSelectAllKeys();
                    SelectionObject selObj = GetCurrentSelection();

                    // Required for TextPad, does not cause any problems elsewhere...
                    Rectangle caretRect = GetClientCaretRectangle();

                    // Replacing _cache drops any text captured earlier.
                    _cache = new TextCache(string.Empty, string.Empty, selObj);
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Collapses the selection to its end through unselectText. With nothing selected,
        /// unselectText only logs.
        /// </summary>
        protected override void DoUnselectText()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow); 

                    unselectText(false);
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Types a correction over the text that selectText selected earlier, matching the old
        /// text's leading capital and edge spaces, then moves the caret back by the distance
        /// selectText recorded.
        /// </summary>
        protected override void DoInsertCorrection(string leftContext, string adjustedLeftContext,
            string text, string adjustedText,
            string rightContext, string adjustedRightContext)
        {
            try
            {
                EnsureDictationWindowHasFocus(true);   // Raise the app window up to the top instead of just setting foreground window status.
                ClearUndoBuffer();

                if (_isCitrixApp)
                {
                    // This could be as simple as an app still needing to recover from the restoration of focus after the dialog is dismissed with Enter key.
                    System.Threading.Thread.Sleep(500); // MAC-2619, MAC-2630: Added to fix these here...
                }

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow); 

                    WriteLineToLog("ApplicationDefault::InsertCorrection - inserting correction");

                    string selectedText = _cache.SelObj.Text;
                    // Capitalisation is judged on the first non-space character of the old
                    // selection.
                    string trimmedSelectedText = selectedText.Trim();
                    bool selectedTextStartsWithUppercaseLetter = false;
                    if (trimmedSelectedText.Length > 0)
                    {
                        selectedTextStartsWithUppercaseLetter = char.IsUpper(trimmedSelectedText[0]);
                    }

                    // Example: old selection " Cat " and correction "dog " become " Dog ". The
                    // correction is trimmed, lowercased and title-cased because "C" is upper, then
                    // gets one space at each edge where the old text had whitespace.
                    adjustedText = adjustedText.Trim();
                    if (adjustedText.Length > 0)
                    {
                        // Leading and trailing whitespace of the selected text is restored as a single space each below.
                        // It should already be lowercase, but no harm in making sure...
                        adjustedText = adjustedText.ToLower();

                        if (selectedTextStartsWithUppercaseLetter)
                        {
                            // ToTitleCase capitalises every word, so a multi-word correction such
                            // as "new york" becomes "New York", not just its first letter.
                            adjustedText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(adjustedText);
                        }

                        if (DictationTextProcessing.BeginsWith(selectedText, DictationTextProcessing.IsSpace))
                        {
                            adjustedText = ' ' + adjustedText;
                        }
                        if (DictationTextProcessing.EndsWith(selectedText, DictationTextProcessing.IsSpace))
                        {
                            adjustedText = adjustedText + ' ';
                        }
                    }
                    
                    // The old text is still selected, so typing replaces it. An all-whitespace
                    // correction trims to empty and no spaces are added.
                    InsertText(adjustedText);
                    // Gets the text from before typing, so a length difference between the old and
                    // new text can be folded into the restore distance.
                    RestoreCaretAfterCorrection(selectedText, adjustedText);
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
             }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Leaves the text as it is and only returns the caret. Passing an empty corrected text
        /// means no length adjustment is made.
        /// </summary>
        protected override void DoCancelCorrection()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    WriteLineToLog("ApplicationDefault::CancelCorrection - cancelling correction");

                    string selectedText = _cache.SelObj.Text;
                    RestoreCaretAfterCorrection(selectedText, string.Empty);
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Returns Rectangle.Empty for remote apps or when focus cannot be ensured. Otherwise it
        /// returns whatever ScreenLocation.GetClientCaretRectangle reports.
        /// </summary>
        protected override Rectangle DoGetClientCaretRectangle()
        {
            if (IsRemoteApp)
            {
                return Rectangle.Empty;
            }
            if (!EnsureDictationWindowHasFocus())
            {
                return Rectangle.Empty;
            }
            Rectangle rect = Rectangle.Empty;
            ScreenLocation.GetClientCaretRectangle(out rect);

            return rect;
        }

        /// <summary>
        /// Only places the caret at the start of the nearest whole-word occurrence of text,
        /// searching both directions. Nothing moves if text is empty or not found.
        /// </summary>
        protected override void DoInsertBefore(string text)
        {
            try
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    _log.DebugFormat("ApplicationDefault::InsertBefore - inserting before '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                    int moveCt = 0;
                    bool textFound = FindText(text, out moveCt);
                    if (textFound)
                    {
                        if (moveCt != 0)
                        {
                            MoveCaret(moveCt);
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Places the caret just after the nearest occurrence of text. Nothing moves if text is
        /// empty or not found.
        /// </summary>
        protected override void DoInsertAfter(string text)
        {
            try
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    _log.DebugFormat("ApplicationDefault::InsertBefore - inserting after '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                    int moveCt = 0;
                    bool textFound = FindText(text, out moveCt);
                    if (textFound)
                    {
                        // Turns the distance to the match start into the distance to its end.
                        // Example: a 3-character match 7 characters left gives -7 + 3 = -4.
                        moveCt += text.Length;
                        if (moveCt != 0)
                        {
                            MoveCaret(moveCt);
                        }
                        else
                        {
                            // A zero move means the caret already sits at the match end. A
                            // selection there is collapsed toward its end, which leaves the caret
                            // in place.
                            if (moveCt == 0 && _cache.SelObj.IsTextSelected)
                            {
                                unselectText(false);
                            }
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Uses the same sentence lookup as DoSelectCurrentSentence, but only moves the caret to
        /// leftStartIdx.
        /// </summary>
        protected override void DoMoveToBeginningOfSentence()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(false);

                    string text = _cache.LeftText + _cache.RightText;
                    int textLeftLength = _cache.LeftText.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;
                    string textToSelect = DictationTextProcessing.GetCurrentSentence(text, textLeftLength, true, out leftStartIdx, out rightEndIdx);

                    _log.DebugFormat("ApplicationDefault::MoveToBeginningOfSentence - moving to beginning of '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToSelect));

                    if (textToSelect != string.Empty)
                    {
                        int moveCt = leftStartIdx - textLeftLength;
                        if (moveCt != 0)
                        {
                            MoveCaret(moveCt);
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        protected override void DoMoveToEndOfSentence()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(false);

                    string text = _cache.LeftText + _cache.RightText;
                    int textLeftLength = _cache.LeftText.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;
                    string textToSelect = DictationTextProcessing.GetCurrentSentence(text, textLeftLength, true, out leftStartIdx, out rightEndIdx);

                    _log.DebugFormat("ApplicationDefault::MoveToEndOfSentence - moving to end of '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToSelect));

                    if (textToSelect != string.Empty)
                    {
                        // Distance to the sentence end. Example: caret at 12 and sentence ending
                        // at 30 gives 18 Right presses.
                        int moveCt = rightEndIdx - textLeftLength;
                        if (moveCt != 0)
                        {
                            MoveCaret(moveCt);
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Finds the nearest whole-word occurrence of text, selects it and types its uppercase
        /// form. ReplaceText then returns the caret to where it stood.
        /// </summary>
        protected override void DoUppercase(string text)
        {
            try
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    WriteLineToLog("ApplicationDefault::Uppercase - upper casing " + TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                    string upperCaseText = text.ToUpper();
                    ReplaceText(text, upperCaseText);
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Same as DoUppercase with a lowercase replacement.
        /// </summary>
        protected override void DoLowercase(string text)
        {
            try
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    WriteLineToLog("ApplicationDefault::Lowercase - lower casing " + TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                    string lowerCaseText = text.ToLower();
                    ReplaceText(text, lowerCaseText);
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Same as DoUppercase, but the replacement is title-cased.
        /// </summary>
        protected override void DoPropercase(string text)
        {
            try
            {
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    WriteLineToLog("ApplicationDefault::Propercase - proper casing " + TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                    // Lowercasing first matters: ToTitleCase leaves words that are entirely
                    // uppercase unchanged, so "HELLO world" would otherwise keep HELLO.
                    string properCaseText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(text.ToLower());
                    ReplaceText(text, properCaseText);
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Types the cached selection again in uppercase. It returns without typing when nothing is
        /// selected. The undo stack is cleared first, so afterwards it holds only this change.
        /// </summary>
        protected override void DoUppercaseSelection()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                if (!_cache.SelObj.IsTextSelected)
                {
                    return;
                }

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    string oldText = _cache.SelObj.Text;
                    WriteLineToLog("ApplicationDefault::UppercaseSelection - upper casing " + TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(oldText));

                    string upperCaseText = oldText.ToUpper();
                    // Typing over the selection replaces it. The cache then has the new text at
                    // the end of LeftText and no selection.
                    upperCaseText = InsertText(upperCaseText);

                    _undoBuffer.Push(new UndoItem(upperCaseText, oldText));
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Same as DoUppercaseSelection with a lowercase form.
        /// </summary>
        protected override void DoLowercaseSelection()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                if (!_cache.SelObj.IsTextSelected)
                {
                    return;
                }

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    string oldText = _cache.SelObj.Text;
                    WriteLineToLog("ApplicationDefault::LowercaseSelection - lower casing " + TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(oldText));

                    string lowerCaseText = oldText.ToLower();
                    lowerCaseText = InsertText(lowerCaseText);

                    _undoBuffer.Push(new UndoItem(lowerCaseText, oldText));
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Same as DoUppercaseSelection with a title-cased form.
        /// </summary>
        protected override void DoPropercaseSelection()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                if (!_cache.SelObj.IsTextSelected)
                {
                    return;
                }

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    string oldText = _cache.SelObj.Text;
                    WriteLineToLog("ApplicationDefault::PropercaseSelection - proper casing " + TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(oldText));

                    // Lowercasing first lets ToTitleCase also change words that were entirely
                    // uppercase.
                    string properCaseText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(_cache.SelObj.Text.ToLower());
                    InsertText(properCaseText);

                    _undoBuffer.Push(new UndoItem(properCaseText, oldText));
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Sends the cut keys and drops the cached selection. Left and right text stay as they are,
        /// which matches the control once the selected text is gone.
        /// </summary>
        protected override void DoCutSelection()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                if (!_cache.SelObj.IsTextSelected)
                {
                    return;
                }

                WriteLineToLog("ApplicationDefault::CutSelection - cutting " + TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(_cache.SelObj.Text));

                _autoItHelper.SendCutKeys();

                _cache.SelObj = new SelectionObject();
  
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Only sends the copy keys. The cache and the selection are untouched, and the clipboard
        /// keeps the copied text.
        /// </summary>
        protected override void DoCopySelection()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                if (!_cache.SelObj.IsTextSelected)
                {
                    return;
                }

                WriteLineToLog("ApplicationDefault::CopySelection - copying " + TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(_cache.SelObj.Text));

                _autoItHelper.SendCopyKeys();

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Pastes the clipboard text and records it in the cache as typed at the caret, replacing
        /// any selection. Undo can backspace it and type the old selection back. Returns without
        /// pasting when the clipboard has no text.
        /// </summary>
        protected override void DoPasteSelection()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                if (!_clipboardHelper.ContainsText(TextDataFormat.Text))
                {
                    return;
                }

                string oldText = _cache.SelObj.Text;
                string text = _clipboardHelper.GetText(TextDataFormat.Text);

                WriteLineToLog("ApplicationDefault::PasteSelection - pasting " + TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                _autoItHelper.SendPasteKeys();

                _cache.SelObj = new SelectionObject();
                // The clipboard text read before the paste is taken to be exactly what the paste
                // inserted.
                _cache.LeftText += text;

                _undoBuffer.Push(new UndoItem(text, oldText));
 
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// A single Delete press removes the selected text.
        /// </summary>
        protected override void DoDeleteSelection()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                if (!_cache.SelObj.IsTextSelected)
                {
                    return;
                }

                WriteLineToLog("ApplicationDefault::DeleteSelection - deleting " + TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(_cache.SelObj.Text));

                _autoItHelper.SendDeleteKey(1);

                _cache.SelObj = new SelectionObject();
 
            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Deletes the word range that DeleteNextWords computes after the caret: it selects that
        /// range's text, presses Delete, and types any replacement text the helper returns.
        /// NumSpacesAfterSentence is passed through to the helper.
        /// </summary>
        protected override void DoDeleteNextWord(int wordCount)
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(false);

                    string textLeft = _cache.LeftText;
                    string textRight = _cache.RightText;
                    string text = textLeft + textRight;
                    int textLeftLength = textLeft.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;
                    int removedSpacesCt = 0;
                    string textToReplace = DictationTextProcessing.DeleteNextWords(text, textLeftLength, wordCount, out leftStartIdx, out rightEndIdx, out removedSpacesCt, NumSpacesAfterSentence);

                    // A usable range needs a non-negative start and a positive length. Anything
                    // else leaves the text unchanged.
                    if (leftStartIdx >= 0 && rightEndIdx > leftStartIdx)
                    {
                        string textToDelete = text.Substring(leftStartIdx, rightEndIdx - leftStartIdx);

                        _log.DebugFormat("ApplicationDefault::DeleteNextWord({0}) - deleting '{1}' and replacing with '{2}'",
                            wordCount, TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToDelete), TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToReplace));

                        // The range is selected by content, not by index: selectText moves to the
                        // nearest whole-word match of the substring.
                        string actualDeletedText = selectText(textToDelete);
                        if (actualDeletedText != null)
                        {
                            _autoItHelper.SendDeleteKey(1);

                            _cache.SelObj = new SelectionObject();
                            if (textToReplace != string.Empty)
                            {
                                // After the replacement is typed, the caret moves left by the
                                // removedSpacesCt the helper reported.
                                InsertText(textToReplace);
                                MoveCaret(-removedSpacesCt); // RAID 300
                            }
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Mirror of DoDeleteNextWord. It collapses toward the start and uses DeletePreviousWords.
        /// </summary>
        protected override void DoDeletePreviousWord(int wordCount)
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(true);

                    string textLeft = _cache.LeftText;
                    string textRight = _cache.RightText;
                    string text = textLeft + textRight;
                    int textLeftLength = textLeft.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;
                    int removedSpacesCt = 0;
                    string textToReplace = DictationTextProcessing.DeletePreviousWords(text, textLeftLength, wordCount, out leftStartIdx, out rightEndIdx, out removedSpacesCt, NumSpacesAfterSentence);

                    if (leftStartIdx >= 0 && rightEndIdx > leftStartIdx)
                    {
                        string textToDelete = text.Substring(leftStartIdx, rightEndIdx - leftStartIdx);

                        _log.DebugFormat("ApplicationDefault::DeletePreviousWord({0}) - deleting '{1}' and replacing with '{2}'",
                            wordCount, TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToDelete), TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToReplace));

                        string actualDeletedText = selectText(textToDelete);
                        if (actualDeletedText != null)
                        {
                            _autoItHelper.SendDeleteKey(1);

                            _cache.SelObj = new SelectionObject();
                            if (textToReplace != string.Empty)
                            {
                                InsertText(textToReplace);
                                MoveCaret(-removedSpacesCt); // RAID 302
                            }
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Deletes the range returned by DeleteCurrentSentence. No replacement text is typed.
        /// </summary>
        protected override void DoDeleteCurrentSentence()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(false);

                    string textLeft = _cache.LeftText;
                    string textRight = _cache.RightText;
                    string text = textLeft + textRight;
                    int textLeftLength = textLeft.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;

                    DictationTextProcessing.DeleteCurrentSentence(text, textLeftLength, out leftStartIdx, out rightEndIdx);

                    if (leftStartIdx >= 0 && rightEndIdx > leftStartIdx)
                    {
                        string textToDelete = text.Substring(leftStartIdx, rightEndIdx - leftStartIdx);

                        _log.DebugFormat("ApplicationDefault::DeleteCurrentSentence - deleting '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToDelete));

                        string actualDeletedText = selectText(textToDelete);
                        if (actualDeletedText != null)
                        {
                            _autoItHelper.SendDeleteKey(1);

                            _cache.SelObj = new SelectionObject();
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Same as DoDeleteCurrentSentence, using the range from DeleteNextSentence.
        /// </summary>
        protected override void DoDeleteNextSentence()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(false);

                    string textLeft = _cache.LeftText;
                    string textRight = _cache.RightText;
                    string text = textLeft + textRight;
                    int textLeftLength = textLeft.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;

                    DictationTextProcessing.DeleteNextSentence(text, textLeftLength, out leftStartIdx, out rightEndIdx);

                    if (leftStartIdx >= 0 && rightEndIdx > leftStartIdx)
                    {
                        string textToDelete = text.Substring(leftStartIdx, rightEndIdx - leftStartIdx);

                        _log.DebugFormat("ApplicationDefault::DeleteNextSentence - deleting '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToDelete));

                        string actualDeletedText = selectText(textToDelete);
                        if (actualDeletedText != null)
                        {
                            _autoItHelper.SendDeleteKey(1);

                            _cache.SelObj = new SelectionObject();
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Same as DoDeleteCurrentSentence, but it collapses toward the start and uses
        /// DeletePreviousSentence.
        /// </summary>
        protected override void DoDeletePreviousSentence()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                ClearUndoBuffer();

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    unselectText(true);

                    string textLeft = _cache.LeftText;
                    string textRight = _cache.RightText;
                    string text = textLeft + textRight;
                    int textLeftLength = textLeft.Length;
                    int leftStartIdx = 0;
                    int rightEndIdx = 0;

                    DictationTextProcessing.DeletePreviousSentence(text, textLeftLength, out leftStartIdx, out rightEndIdx);

                    if (leftStartIdx >= 0 && rightEndIdx > leftStartIdx)
                    {
                        string textToDelete = text.Substring(leftStartIdx, rightEndIdx - leftStartIdx);

                        _log.DebugFormat("ApplicationDefault::DeletePreviousSentence - deleting '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(textToDelete));

                        string actualDeletedText = selectText(textToDelete);
                        if (actualDeletedText != null)
                        {
                            _autoItHelper.SendDeleteKey(1);

                            _cache.SelObj = new SelectionObject();
                        }
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        /// <summary>
        /// Reverses the newest undo entry: it backspaces over the inserted text, trims it from
        /// LeftText, then types and selects again any text that entry had replaced. It relies on
        /// the caret still being right after the inserted text.
        /// </summary>
        protected override void DoUndo()
        {
            try
            {
                if (!EnsureDictationWindowHasFocus())
                {
                    return;
                }

                UpdateCacheIfEmpty();

                if (_undoBuffer.Count == 0)
                {
                    WriteLineToLog("ApplicationDefault::Undo - there are no recent operations that can be undone");
                    return;
                }

                bool restoreLockWindowUpdate = false;

                try
                {
                    restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                    UndoItem undoItem = _undoBuffer.Pop();
                    _log.DebugFormat("ApplicationDefault::Undo - deleting '{0}' and restoring '{1}'",
                            TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(undoItem.InsertedText), TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(undoItem.ReplacedText));

                    // Example: InsertedText "dog" and ReplacedText "cat". Three Backspaces remove
                    // "dog", then "cat" is typed back and selected, restoring the state before the
                    // insert.
                    _autoItHelper.SendBackspaceKey(undoItem.InsertedText.Length);
                    // Substring throws when LeftText is shorter than the inserted text. The catch
                    // then rebuilds the cache.
                    _cache.LeftText = _cache.LeftText.Substring(0, _cache.LeftText.Length - undoItem.InsertedText.Length);

                    if (undoItem.WasTextReplaced)
                    {
                        _autoItHelper.SendText(undoItem.ReplacedText);
                        _cache.LeftText += undoItem.ReplacedText;

                        selectText(undoItem.ReplacedText);
                    }
                }
                finally
                {
                    if (restoreLockWindowUpdate)
                    {
                        User32.LockWindowUpdate(IntPtr.Zero);
                    }
                }

            }
            catch
            {
                ReinitializeCache();
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Types text and mirrors it in the cache as if typed at the caret: any selection counts as
        /// replaced and the text joins LeftText. Returns its input unchanged.
        /// </summary>
        private string InsertText(string text)
        {
            _autoItHelper.SendText(text);

            _cache.SelObj = new SelectionObject();
            // The LeftText setter converts \r\n to \r, so the cache keeps its own newline form.
            _cache.LeftText += text;

            _log.DebugFormat("ApplicationDefault::InsertText - inserted '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

            return text;
        }

        /// <summary>
        /// Selects the nearest whole-word, case-insensitive occurrence of text and returns the
        /// selected text, or an empty string for empty input. It makes up to three attempts: the
        /// first trusts the cache, the second re-anchors the cache on what really got selected, and
        /// the third rebuilds the cache. It throws ApplicationDefaultCommandFailedException if all
        /// three fail, and records in _numMovesToRestoreCaretAfterCorrection how to get back to the
        /// starting caret.
        /// </summary>
        private string selectText(string text)
        {
            // A restore distance left over from an earlier selection must not survive a new one.
            ResetNumMovesToRestoreCaretAfterCorrection();
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            int initialMoveCt = 0;
            bool textFound = FindText(text, out initialMoveCt);
            if (textFound)
            {
                // Example: "cat" found 7 characters left gives initialMoveCt -7. After selecting,
                // the caret is 3 past the match start, 4 left of where it began, so the restore is
                // 7 - 3 = 4 Right presses. A match 5 to the right gives -5 - 3 = -8.
                if (initialMoveCt != 0)
                {
                    // this will later restore the caret to what the leftcontext had...
                    _numMovesToRestoreCaretAfterCorrection = -initialMoveCt - text.Length;
                    // With the Start active, FindText measured from the selection start. Adding
                    // the selection length makes the restore target the old selection's end.
                    if (_cache.SelObj.IsTextSelected && _cache.SelObj.ActiveEndPoint == SelectionEndPoint.Start)
                    {
                        _numMovesToRestoreCaretAfterCorrection += _cache.SelObj.Text.Length;
                    }

                    // MoveCaret collapses any selection while it moves, using the learned key
                    // handling.
                    MoveCaret(initialMoveCt);
                }

                // The selection grows rightward from the match start, so its End is active.
                _autoItHelper.SendShiftRightKeys(text.Length);
            }

            // When nothing was copied, the copy is retried up to five more times, 100 ms apart.
            string selectedText = GetCurrentSelectedText(true);

            // We may be off due to smart quote or other auto text substitution by the app.
            // Possibly more than once.
            if (!selectedText.Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                ResetNumMovesToRestoreCaretAfterCorrection();

                // Adjust cache and recalculate move count (to go from correct start point.)
                string textLeft = _cache.LeftText;
                string textRight = _cache.RightText;
                string selText = _cache.SelObj.Text;

                // Locates what was actually selected within the whole cached text and rebuilds the
                // cache so LeftText ends where that text starts. The selection is then treated as
                // End-active.
                string text2 = textLeft + selText + textRight;

                int leftStartIdx, rightEndIdx;
                textFound = DictationTextProcessing.FindText(selectedText, text2, false, 0, out leftStartIdx, out rightEndIdx);
                if (textFound)
                {
                    _cache.LeftText = text2.Substring(0, leftStartIdx);
                    _cache.SelObj = new SelectionObject(selectedText, SelectionEndPoint.End);
                    _cache.RightText = text2.Substring(rightEndIdx);

                    textFound = FindText(text, out initialMoveCt);      // This does consider first char and subsets in deciding how far to go.
                    if (textFound)
                    {
                        if (initialMoveCt != 0)
                        {
                            MoveCaret(initialMoveCt);
                        }

                        _autoItHelper.SendShiftRightKeys(text.Length);
                    }

                } // else selectedText may still not match text, so we will try again below...
            }

            selectedText = GetCurrentSelectedText(true);

            // Failing again means the cache itself can't be relied on, so it is rebuilt before the
            // last attempt.
            if (!selectedText.Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                ReinitializeCache();    // This discards what we had previously found...

                textFound = FindText(text, out initialMoveCt);      // This does consider first char and subsets in deciding how far to go.
                if (textFound)
                {
                    if (initialMoveCt != 0)
                    {
                        MoveCaret(initialMoveCt);
                    }

                    _autoItHelper.SendShiftRightKeys(text.Length);
                }
            }

            selectedText = GetCurrentSelectedText(true);

            // Success is checked case-insensitively, so a selection that differs only in letter
            // case still counts.
            if (selectedText.Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                _log.DebugFormat("ApplicationDefault::SelectText - selected '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text));

                // The cache keeps the copied text, whose case may differ from the requested text.
                _cache.SelObj = new SelectionObject(selectedText, SelectionEndPoint.End);
                // The selected characters came from the start of RightText, so they are removed
                // from it. A RightText shorter than the selection is left as it is.
                if (_cache.RightText.Length >= text.Length)
                {
                    _cache.RightText = _cache.RightText.Substring(text.Length, _cache.RightText.Length - text.Length);
                }
                // Key handling is probed the first time a selection succeeds, while that
                // End-active selection is still in place.
                if (_howIsLeftRightKeyPressHandledWhenTextSelected == SelectionLeftRightKeyPressCaretLocation.Unknown)
                {
                    DetectHowLeftOrRightKeyPressIsHandledWhenTextIsSelected();
                }
                return _cache.SelObj.Text;
            }

            _log.DebugFormat("ApplicationDefault::SelectText - found '{0}', but selected '{1}'.",
                TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text), TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(selectedText));

            // The callers' catch blocks reset the cache when this throws.
            throw new ApplicationDefaultCommandFailedException();
        }

        /// <summary>
        /// Collapses the cached selection without changing text: with start true the caret ends
        /// before the selection, otherwise after it. It checks only the cache, not the control, and
        /// throws when the cache does not hold the selected text on the expected side.
        /// </summary>
        private void unselectText(bool start)
        {
            if (!_cache.SelObj.IsTextSelected)
            {
                WriteLineToLog("ApplicationDefault::UnselectText - there is no selected text");
                return;
            }

            if (_howIsLeftRightKeyPressHandledWhenTextSelected == SelectionLeftRightKeyPressCaretLocation.Unknown)
            {
                DetectHowLeftOrRightKeyPressIsHandledWhenTextIsSelected();
            }

            string selectedText = _cache.SelObj.Text;

            if (_cache.SelObj.ActiveEndPoint == SelectionEndPoint.End)
            {
                MoveCaret(-selectedText.Length);
            }

            if (start)
            {
                if (_cache.RightText.StartsWith(selectedText))
                {
                    _log.DebugFormat("ApplicationDefault::UnselectText - unselected '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(selectedText));
                    return;
                }
            }
            else
            {
                // Moving right by the selection length from its start lands at its end.
                MoveCaret(selectedText.Length);

                if (_cache.LeftText.EndsWith(selectedText))
                {
                    _log.DebugFormat("ApplicationDefault::UnselectText - unselected '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(selectedText));
                    return;
                }
            }

            _log.DebugFormat("ApplicationDefault::UnselectText - failed to unselect '{0}'", TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(selectedText));

            throw new ApplicationDefaultCommandFailedException();
        }

        /// <summary>
        /// Searches both to the left and to the right of the caret.
        /// </summary>
        private bool FindText(string text, out int moveCt)
        {
            return FindText(text, true, true, out moveCt);
        }

        /// <summary>
        /// Sets moveCt to the signed character distance from the caret to the start of the nearest
        /// case-insensitive whole-word match and returns true, or returns false. Empty text counts
        /// as found at distance zero. The caret is taken as the selection end when the End is
        /// active, and as the selection start otherwise.
        /// </summary>
        private bool FindText(string text, bool searchLeft, bool searchRight, out int moveCt)
        {
            moveCt = 0;
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            // The cache holds \r only for new lines, so here convert all new line instances to \r only as well.
            text = text.Replace("\r\n", "\r");

            string textLeft = _cache.LeftText;
            string textRight = _cache.RightText;
            string selText = _cache.SelObj.Text;

            string text2 = textLeft + selText + textRight;

            int leftStartIdx = textLeft.Length + (_cache.SelObj.ActiveEndPoint == SelectionEndPoint.End ? selText.Length : 0);

            // Text longer than the whole cache cannot match, so the scan is skipped and false is
            // returned.
            if (text2.Length >= text.Length)
            {
                // Left candidates start one character before the caret and step back one at a
                // time; right candidates start at the caret. leftMoveCt always equals the caret
                // index minus idxLeft, and rightMoveCt equals idxRight minus the caret index.
                int idxLeft = (leftStartIdx > 0) ? leftStartIdx - 1 : 0;
                bool searchingLeft = (leftStartIdx > 0) && searchLeft; ;
                int leftMoveCt = 1;
                int idxRight = leftStartIdx;
                bool searchingRight = searchRight;
                int rightMoveCt = 0;

                // Each round tests the left candidate at distance k and then the right one at
                // distance k-1, so the nearer match wins and the left one wins a tie. Example:
                // LeftText "cat is " with nothing selected, searching "cat": the left scan reaches
                // index 0 at distance 7, and moveCt is -7 if the whole-word check accepts it.
                do
                {
                    if (searchingLeft)
                    {
                        // Near the end of the text a left candidate may not fit. It is skipped,
                        // and the scan keeps moving left.
                        if (text2.Length >= idxLeft + text.Length)
                        {
                            string textToCompare = text2.Substring(idxLeft, text.Length);
                            // Passing true to string.Compare makes the comparison ignore case.
                            if (string.Compare(text, textToCompare, true) == 0)
                            {
                                // A case-insensitive hit must also pass
                                // DictationTextProcessing.IsSubstringAWholeWord before it counts.
                                bool wholeWordMatch = DictationTextProcessing.IsSubstringAWholeWord(text2, idxLeft, text.Length);
                                if (wholeWordMatch)
                                {
                                    _log.DebugFormat("ApplicationDefault::FindText - found '{0}' {1} characters to the left of the selection",
                                        TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text), leftMoveCt);

                                    moveCt = -leftMoveCt;
                                    return true;
                                }
                            }
                        }
                        idxLeft--;
                        leftMoveCt++;
                    }

                    if (searchingRight && text2.Length >= idxRight + text.Length)
                    {
                        string textToCompare = text2.Substring(idxRight, text.Length);
                        if (string.Compare(text, textToCompare, true) == 0)
                        {
                            bool wholeWordMatch = DictationTextProcessing.IsSubstringAWholeWord(text2, idxRight, text.Length);
                            if (wholeWordMatch)
                            {
                                _log.DebugFormat("ApplicationDefault::FindText - found '{0}' {1} characters to the right of the selection",
                                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text), rightMoveCt);

                                moveCt = rightMoveCt;
                                return true;
                            }
                        }
                        idxRight++;
                        rightMoveCt++;
                    }

                    // The loop ends once neither direction has a candidate left.
                    if (idxLeft < 0)
                    {
                        searchingLeft = false;
                    }
                    if (text2.Length < idxRight + text.Length)
                    {
                        searchingRight = false;
                    }
                }
                while (searchingLeft || searchingRight);
            }

            _log.DebugFormat("ApplicationDefault::FindText - could not find '{0}' in '{1}', searched from: {2}, to left: {3}, to right: {4}",
                TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text), TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(text2), leftStartIdx, searchLeft, searchRight);

            return false;
    }

        /// <summary>
        /// findText - string to find
        /// replaceWithText - string to replace
        /// </summary>
        /// <param name="findText"></param>
        /// <param name="replaceWithText"></param>
        /// <returns>true if replaced; false if not</returns>
        private bool ReplaceText(string findText, string replaceWithText)
        {
            _log.DebugFormat("ApplicationDefault::ReplaceText - replacing '{0}' with '{1}'",
                TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(findText), TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(replaceWithText));

            // selectText throws rather than returning when it cannot select the text, so the
            // replace steps below run only after a verified selection.
            string actualFoundText = selectText(findText);
            if (actualFoundText == null)
            {
                return false;
            }

            InsertText(replaceWithText);

            RestoreCaretAfterCorrection(findText, replaceWithText);
            return true;
        }

        #region Caching

        /// <summary>
        /// Replaces _cache with the new cache GetCache builds.
        /// </summary>
        private void UpdateCache()
        {
            TextCache cache = GetCache();
            _cache = cache;
        }

        /// <summary>
        /// Builds a TextCache with empty left, selected and right text. No keystrokes are sent.
        /// </summary>
        private TextCache GetCache()
        {
            TextCache cache = new TextCache();

            return cache;
        }

        /// <summary>
        /// Rebuilds only when left, selected and right text are all empty.
        /// </summary>
        private void UpdateCacheIfEmpty()
        {
            bool cacheIsEmpty = _cache.IsEmpty();
            if (cacheIsEmpty)
            {
                UpdateCache();
            }
        }

        /// <summary>
        /// Captures text around the caret for a TX text control. It extends the selection with
        /// Shift+Up and Shift+Down, copies it each time, then steps the selection back until a copy
        /// equals the original selection again. Returns an empty cache when the selection cannot be
        /// restored in either phase, and fixes the key-handling mode to DirectionEndPointPlusOne
        /// without probing.
        /// </summary>
        private TextCache GetTxTextControlCache()
        {
            TextCache cache = new TextCache();
            string lastText = string.Empty;

            bool restoreLockWindowUpdate = false;

            try
            {
                restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);

                _howIsLeftRightKeyPressHandledWhenTextSelected = SelectionLeftRightKeyPressCaretLocation.DirectionEndPointPlusOne;

                cache.SelObj = GetCurrentSelection();

                // This is a count of Shift+Up and Shift+Down presses, not characters.
                int maxNumChars = 4;

                _autoItHelper.SendShiftUpKeys(maxNumChars);
                cache.LeftText = GetCurrentSelectedText();
                lastText = cache.LeftText;

                if (!string.IsNullOrEmpty(cache.LeftText) && cache.SelObj.IsTextSelected)
                {
                    // With the Start active, Shift+Up grew the selection leftward, so the copied
                    // text ends with the old selection and that tail is dropped.
                    if (cache.SelObj.ActiveEndPoint == SelectionEndPoint.Start && cache.LeftText.EndsWith(cache.SelObj.Text))
                    {
                        cache.LeftText = cache.LeftText.Substring(0, cache.LeftText.Length - cache.SelObj.Text.Length);
                    }
                    else
                    {
                        // With the End active, copied text that the old selection begins with is
                        // treated as no left text.
                        if (cache.SelObj.ActiveEndPoint == SelectionEndPoint.End && cache.SelObj.Text.StartsWith(cache.LeftText))
                        {
                            cache.LeftText = string.Empty;
                        }
                    }
                }

                // shiftSucceeded means the live selection equals the original again. The fallbacks
                // below each try a different way back: single Shift+Down presses, then single
                // Shift+Up presses, then Shift+Right by the captured length.
                bool shiftSucceeded = (lastText == cache.SelObj.Text);
                if (!shiftSucceeded)
                {
                    for (int i = 0; i < maxNumChars + 1; i++)
                    {
                        _autoItHelper.SendShiftDownKeys(1);
                        lastText = GetCurrentSelectedText();
                        shiftSucceeded = (lastText == cache.SelObj.Text);
                        if (shiftSucceeded)
                        {
                            break;
                        }
                    }

                    if (!shiftSucceeded)
                    {
                        for (int i = 0; i < maxNumChars + 1; i++)
                        {
                            _autoItHelper.SendShiftUpKeys(1);
                            lastText = GetCurrentSelectedText();
                            shiftSucceeded = (lastText == cache.SelObj.Text);
                            if (shiftSucceeded)
                            {
                                break;
                            }
                        }

                        if (!shiftSucceeded)
                        {
                            // The count is LeftText, plus the selected text when the End is
                            // active.
                            int shiftRightCt = cache.LeftText.Length;
                            if (cache.SelObj.IsTextSelected && (cache.SelObj.ActiveEndPoint == SelectionEndPoint.End))
                            {
                                shiftRightCt += cache.SelObj.Text.Length;
                            }

                            _autoItHelper.SendShiftRightKeys(shiftRightCt);
                            lastText = GetCurrentSelectedText();
                            shiftSucceeded = (lastText == cache.SelObj.Text);
                        }
                    }
                }

                // Right text is captured only after the left phase has restored the selection.
                if (shiftSucceeded)
                {
                    _autoItHelper.SendShiftDownKeys(maxNumChars);
                    cache.RightText = GetCurrentSelectedText();
                    lastText = cache.RightText;

                    if (!string.IsNullOrEmpty(cache.RightText) && cache.SelObj.IsTextSelected)
                    {
                        // Mirror of the left trim: with the End active, the old selection is cut
                        // from the front of the copy. With the Start active, a copy that ends the
                        // old selection counts as no right text.
                        if (cache.SelObj.ActiveEndPoint == SelectionEndPoint.End && cache.RightText.StartsWith(cache.SelObj.Text))
                        {
                            cache.RightText = cache.RightText.Substring(cache.SelObj.Text.Length, cache.RightText.Length - cache.SelObj.Text.Length);
                        }
                        else
                        {
                            if (cache.SelObj.ActiveEndPoint == SelectionEndPoint.Start && cache.SelObj.Text.EndsWith(cache.RightText))
                            {
                                cache.RightText = string.Empty;
                            }
                        }
                    }

                    shiftSucceeded = (lastText == cache.SelObj.Text);
                    if (!shiftSucceeded)
                    {
                        for (int i = 0; i < maxNumChars + 1; i++)
                        {
                            _autoItHelper.SendShiftUpKeys(1);
                            lastText = GetCurrentSelectedText();
                            shiftSucceeded = (lastText == cache.SelObj.Text);
                            if (shiftSucceeded)
                            {
                                break;
                            }
                        }

                        if (!shiftSucceeded)
                        {
                            for (int i = 0; i < maxNumChars + 1; i++)
                            {
                                _autoItHelper.SendShiftDownKeys(1);
                                lastText = GetCurrentSelectedText();
                                shiftSucceeded = (lastText == cache.SelObj.Text);
                                if (shiftSucceeded)
                                {
                                    break;
                                }
                            }

                            if (!shiftSucceeded)
                            {
                                int shiftLeftCt = cache.RightText.Length;
                                if (cache.SelObj.IsTextSelected && (cache.SelObj.ActiveEndPoint == SelectionEndPoint.Start))
                                {
                                    shiftLeftCt += cache.SelObj.Text.Length;
                                }

                                _autoItHelper.SendShiftLeftKeys(shiftLeftCt);
                                lastText = GetCurrentSelectedText();
                                shiftSucceeded = (lastText == cache.SelObj.Text);
                            }
                        }
                    }
                }

                // Any failed restore throws away everything captured.
                if (!shiftSucceeded)
                {
                    cache = new TextCache();
                }
            }
            finally
            {
                if (restoreLockWindowUpdate)
                {
                    User32.LockWindowUpdate(IntPtr.Zero);
                }
            }

            return cache;
        }

        /// <summary>
        /// Returns a new empty TextCache after taking and releasing the top-window update lock.
        /// </summary>
        private TextCache GetTeEditControlCache()
        {
            TextCache cache = new TextCache();

            bool restoreLockWindowUpdate = false;

            try
            {
                // Lock the top level window so that we don't have to worry about prcoessing WM_PAINT messages.
                restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow); 
            }
            finally
            {
                if (restoreLockWindowUpdate)
                {
                    User32.LockWindowUpdate(IntPtr.Zero);
                }
            }

            return cache;
        }

        /// <summary>
        /// Generic capture. It extends the selection up to 20 characters left, copies and restores
        /// it, then does the same to the right. A phase is skipped when the selection already spans
        /// 20 or more characters and its active end would make that extension shrink it instead.
        /// </summary>
        private TextCache GetUnknownTextEditorCache()
        {
            TextCache cache = new TextCache();
            string lastText = string.Empty;

            bool restoreLockWindowUpdate = false;

            try
            {
                restoreLockWindowUpdate = User32.LockWindowUpdate(_dictationTopWindow);
                cache.SelObj = GetCurrentSelection();

                int maxNumChars = 20;

                bool shiftSucceeded = true;

                // Left extension runs unless the End is active and the selection is at least 20
                // characters long.
                if (cache.SelObj.ActiveEndPoint != SelectionEndPoint.End || cache.SelObj.Text.Length < maxNumChars)
                {
                    _autoItHelper.SendShiftLeftKeys(maxNumChars);
                    cache.LeftText = GetCurrentSelectedText();
                    lastText = cache.LeftText;

                    // With the Start active, the left copy ends with the old selection, so that
                    // tail is removed.
                    if (cache.SelObj.ActiveEndPoint == SelectionEndPoint.Start && !string.IsNullOrEmpty(cache.LeftText) && cache.LeftText.EndsWith(cache.SelObj.Text))
                    {
                        cache.LeftText = cache.LeftText.Substring(0, cache.LeftText.Length - cache.SelObj.Text.Length);
                    }

                    // Restoring first tries one Shift+Right of 20, then walks back with single
                    // Shift+Left presses, up to 20. Example: with 5 characters before a bare caret
                    // and at least 15 after it, the left presses copy 5 characters, the right
                    // presses select 15, and 15 single Shift+Left presses empty the selection
                    // again.
                    shiftSucceeded = (lastText == cache.SelObj.Text);
                    if (!shiftSucceeded)
                    {
                        _autoItHelper.SendShiftRightKeys(maxNumChars);
                        lastText = GetCurrentSelectedText();
                        shiftSucceeded = (lastText == cache.SelObj.Text);

                        if (!shiftSucceeded)
                        {
                            for (int i = 0; i < maxNumChars; i++)
                            {
                                _autoItHelper.SendShiftLeftKeys(1);
                                lastText = GetCurrentSelectedText();
                                shiftSucceeded = (lastText == cache.SelObj.Text);
                                if (shiftSucceeded)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // Right extension runs only when the left phase succeeded and the selection would
                // not shrink.
                if (shiftSucceeded && (cache.SelObj.ActiveEndPoint != SelectionEndPoint.Start || cache.SelObj.Text.Length < maxNumChars))
                {
                    _autoItHelper.SendShiftRightKeys(maxNumChars);
                    cache.RightText = GetCurrentSelectedText();
                    lastText = cache.RightText;

                    if (cache.SelObj.ActiveEndPoint == SelectionEndPoint.End && !string.IsNullOrEmpty(cache.RightText) && cache.RightText.StartsWith(cache.SelObj.Text))
                    {
                        cache.RightText = cache.RightText.Substring(cache.SelObj.Text.Length, cache.RightText.Length - cache.SelObj.Text.Length);
                    }

                    shiftSucceeded = (lastText == cache.SelObj.Text);
                    if (!shiftSucceeded)
                    {
                        _autoItHelper.SendShiftLeftKeys(maxNumChars);
                        lastText = GetCurrentSelectedText();
                        shiftSucceeded = (lastText == cache.SelObj.Text);

                        if (!shiftSucceeded)
                        {
                            // The single-press walk back allows up to 21 presses, one more than
                            // the left phase allows.
                            for (int i = 0; i < maxNumChars + 1; i++)
                            {
                                _autoItHelper.SendShiftRightKeys(1);
                                lastText = GetCurrentSelectedText();
                                shiftSucceeded = (lastText == cache.SelObj.Text);
                                if (shiftSucceeded)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // A failed restore in either phase discards everything captured.
                if (!shiftSucceeded)
                {
                    cache = new TextCache();
                }
            }
            finally
            {
                if (restoreLockWindowUpdate)
                {
                    User32.LockWindowUpdate(IntPtr.Zero);
                }
            }

            return cache;
        }
        /// <summary>
        /// Drops undo history and any pending caret restore, and replaces the cache through
        /// UpdateCache. The commands' catch blocks call it before rethrowing, and selectText calls
        /// it before its last attempt.
        /// </summary>
        private void ReinitializeCache()
        {
            ClearUndoBuffer();
            ResetNumMovesToRestoreCaretAfterCorrection();
            UpdateCache();

            WriteLineToLog("ApplicationDefault::ReinitializeCache");
        }

        /// <summary>
        /// Copies the current selection and, when it is non-empty, finds the active end by pressing
        /// Shift+Left once. If the new copy ends with the old text, the selection grew on the left,
        /// so the Start is active; otherwise the End is. The probe is undone with Shift+Right when
        /// it changed the selection. TE edit controls skip the probe and are taken as End-active.
        /// </summary>
        private SelectionObject GetCurrentSelection()
        {
            SelectionObject selObj = new SelectionObject();

            selObj.Text = GetCurrentSelectedText();
            if (selObj.IsTextSelected)
            {
                if (_isTeEditCtrl)
                {
                    selObj.ActiveEndPoint = SelectionEndPoint.End;
                }
                else
                {
                    _autoItHelper.SendShiftLeftKeys(1);
                    string newSelectedText = GetCurrentSelectedText();

                    if (!string.IsNullOrEmpty(newSelectedText) && newSelectedText.EndsWith(selObj.Text))
                    {
                        selObj.ActiveEndPoint = SelectionEndPoint.Start;
                    }
                    else
                    {
                        selObj.ActiveEndPoint = SelectionEndPoint.End;
                    }

                    // Example: "cat" with the End active. Shift+Left gives "ca", which differs, so
                    // Shift+Right restores "cat".
                    if (newSelectedText != selObj.Text)
                    {
                        _autoItHelper.SendShiftRightKeys(1);
                    }
                }
            }

            return selObj;
        }

        /// <summary>
        /// Single copy attempt with no retries.
        /// </summary>
        private string GetCurrentSelectedText()
        {
            return GetCurrentSelectedText(false);
        }

        /// <summary>
        /// Reads the selection by clearing the clipboard, sending the copy keys and reading the
        /// text back, then puts back any earlier text on the clipboard. Returns an empty string
        /// when nothing was copied, with newlines in \r form.
        /// </summary>
        private string GetCurrentSelectedText(bool retryIfNoCopiedText)
        {
            string selectedText = string.Empty;

            string oldClipboardText = string.Empty;
            if (_clipboardHelper.ContainsText(TextDataFormat.Text))
            {
                oldClipboardText = _clipboardHelper.GetText(TextDataFormat.Text);
            }
            // Clearing first means that any text found after the copy came from this copy and not
            // from earlier clipboard content.
            _clipboardHelper.Clear();

            // With retries there are at most six copies with five 100 ms sleeps between them;
            // without retries there is exactly one copy.
            int numTries = retryIfNoCopiedText ? 5 : 0;
            int sleepTime = CITRIX_COPY_SLEEP_TIME;
            while (true)
            {
                _autoItHelper.SendCopyKeys();
                if (_clipboardHelper.ContainsText(TextDataFormat.Text))
                {
                    selectedText = _clipboardHelper.GetText(TextDataFormat.Text);
                    _clipboardHelper.Clear();
                }

                if (!string.IsNullOrEmpty(selectedText) || numTries == 0)
                {
                    break;
                }

                System.Threading.Thread.Sleep(sleepTime);
                numTries--;
            }

            // For TE edit controls, one Shift+Right press and a second copy test whether the
            // selection extends to the right. If the copy changed, Shift+Left undoes the press,
            // and when the original was longer than the second copy, Shift+Right by the original
            // length follows.
            if (!string.IsNullOrEmpty(selectedText) && _isTeEditCtrl)
            {
                string selectedAndExtraText = string.Empty;

                _autoItHelper.SendShiftRightKeys(1);

                _autoItHelper.SendCopyKeys();
                if (_clipboardHelper.ContainsText(TextDataFormat.Text))
                {
                    selectedAndExtraText = _clipboardHelper.GetText(TextDataFormat.Text);
                    _clipboardHelper.Clear();
                }

                bool rightArrowAddsToSelection = (selectedText != selectedAndExtraText);
                if (rightArrowAddsToSelection)
                {  
                    _autoItHelper.SendShiftLeftKeys(1);

                    if (selectedText.Length > selectedAndExtraText.Length)
                    {
                        _autoItHelper.SendShiftRightKeys(selectedText.Length);
                    }
                }
            }

            // Only text-format clipboard content is saved and put back.
            if (!string.IsNullOrEmpty(oldClipboardText))
            {
                _clipboardHelper.SetText(oldClipboardText, TextDataFormat.Text);
            }

            // The cache uses \r only for new lines, so convert \r\n to \r here.
            selectedText = selectedText.Replace("\r\n", "\r");

            return selectedText;
        }

 #endregion

#region Undo

        /// <summary>
        /// Apart from this call, entries leave the stack only through DoUndo's Pop.
        /// </summary>
        private void ClearUndoBuffer()
        {
            _undoBuffer.Clear();
        }

#endregion

#region Caret positioning

        /// <summary>
        /// Moves the caret by the distance selectText recorded, then sets it back to zero. When the
        /// restore is leftward (the found text lay right of the caret) and the correction changes
        /// length, the distance is adjusted by the difference. Example: a restore of -8 with "cat"
        /// corrected to "cats" becomes -9.
        /// </summary>
        private void RestoreCaretAfterCorrection(string originalText, string correctedText)
        {
            // A zero distance with a live selection means the found text was already at the caret
            // and stays selected.
            if (_numMovesToRestoreCaretAfterCorrection == 0 && _cache.SelObj.IsTextSelected)
            {
                return;
            }

            if (_numMovesToRestoreCaretAfterCorrection < 0 && !string.IsNullOrEmpty(originalText) && !string.IsNullOrEmpty(correctedText))
            {
                int sizeDiff = correctedText.Length - originalText.Length;
                if (sizeDiff != 0)
                {
                    _numMovesToRestoreCaretAfterCorrection -= sizeDiff;
                }
            }

            _log.DebugFormat("ApplicationDefault::RestoreCaretAfterCorrection - restoring caret location, moving {0} {1} characters",
                _numMovesToRestoreCaretAfterCorrection >= 0 ? "right" : "left", Math.Abs(_numMovesToRestoreCaretAfterCorrection));

            MoveCaret(_numMovesToRestoreCaretAfterCorrection);
            ResetNumMovesToRestoreCaretAfterCorrection();
        }

        private void ResetNumMovesToRestoreCaretAfterCorrection()
        {
            _numMovesToRestoreCaretAfterCorrection = 0;
        }

#endregion

        /// <summary>
        /// Sends arrow presses to move the caret numChars characters, negative meaning left, and
        /// shifts that many characters between LeftText and RightText, dropping any cached
        /// selection. While text is selected, the press count is adjusted for how this control
        /// collapses a selection. It throws ApplicationDefaultCommandFailedException when the cache
        /// lacks enough text on that side.
        /// </summary>
        private void MoveCaret(int numChars)
        {
            if (numChars == 0)
            {
                return;
            }

            bool moveIsComplete = false;

            string textLeft = _cache.LeftText;
            string textRight = _cache.RightText;
            // The caret sits at the active end, so the selected text is counted on the far side:
            // right of the caret when the Start is active, left of it when the End is.
            if (_cache.SelObj.ActiveEndPoint == SelectionEndPoint.Start)
            {
                textRight = _cache.SelObj.Text + textRight;
            }
            else if (_cache.SelObj.ActiveEndPoint == SelectionEndPoint.End)
            {
                textLeft += _cache.SelObj.Text;
            }

            int absNumChars = Math.Abs(numChars);
            int moveCt = absNumChars;
            bool useRightArrowKey = (numChars > 0);
            bool useLeftArrowKey = !useRightArrowKey;
            if (_cache.SelObj.IsTextSelected)
            {
                
                // Example with "ab" selected, End active, moving 5 left. DirectionEndPoint needs 5
                // - (2 - 1) = 4 presses, the first jumping to the selection start.
                // DirectionEndPointPlusOne needs 5 - 2 = 3, the first landing one before the
                // start. Moving right, ActiveEndPoint and DirectionEndPoint add one press for the
                // collapse.
                switch (_howIsLeftRightKeyPressHandledWhenTextSelected)
                {
                    case SelectionLeftRightKeyPressCaretLocation.ActiveEndPoint:
                        moveCt++;
                        break;
                    case SelectionLeftRightKeyPressCaretLocation.ActiveEndPointPlusOne:
                        break;
                    case SelectionLeftRightKeyPressCaretLocation.DirectionEndPoint:
                        if (useRightArrowKey)
                        {
                            moveCt++;
                        }
                        else
                        {
                            // for Left arrow key press, we count from End of selection, it is one character left of caret...
                            moveCt -= _cache.SelObj.Text.Length - 1;
                        }
                        break;
                    case SelectionLeftRightKeyPressCaretLocation.DirectionEndPointPlusOne:
                        if (useLeftArrowKey)
                        {
                            // for Left arrow key press, the first press lands one character left of the selection start...
                            moveCt -= _cache.SelObj.Text.Length;
                        }
                        break;
                    case SelectionLeftRightKeyPressCaretLocation.Unknown:
                        break;
                }
            }

            if (useRightArrowKey)
            {
                _autoItHelper.SendRightKey(moveCt);
                // The cache moves by numChars, the character distance, not by the adjusted press
                // count.
                if (textRight.Length >= numChars)
                {
                    textLeft += textRight.Substring(0, numChars);
                    textRight = textRight.Substring(numChars, textRight.Length - numChars);
                    moveIsComplete = true;
                }
            }
            else if (useLeftArrowKey)
            {
                _autoItHelper.SendLeftKey(moveCt);
                if (textLeft.Length >= absNumChars)
                {
                    textRight = textLeft.Substring(textLeft.Length - absNumChars, absNumChars) + textRight;
                    textLeft = textLeft.Substring(0, textLeft.Length - absNumChars);
                    moveIsComplete = true;
                }
            }

            if (moveIsComplete)
            {
                _cache.LeftText = textLeft;
                _cache.RightText = textRight;
                _cache.SelObj = new SelectionObject();
            }
            else
            {
                // The keys have already been sent, so the control may have moved even though the
                // cache was not updated. Callers rebuild the cache.
                throw new ApplicationDefaultCommandFailedException();
            }
        }

        /// <summary>
        /// Learns where a plain Left press leaves the caret while text is selected, using only an
        /// End-active selection whose first, last and following characters all differ. It presses
        /// Left once, then shift-selects and copies the single character to the right of the caret.
        /// Each outcome returns to the selection start and selects the original text again.
        /// Inconclusive cases leave the mode Unknown so a later selection can try again.
        /// </summary>
        private void DetectHowLeftOrRightKeyPressIsHandledWhenTextIsSelected()
        {
            if (_howIsLeftRightKeyPressHandledWhenTextSelected != SelectionLeftRightKeyPressCaretLocation.Unknown)
            {
                return;
            }

            _howIsLeftRightKeyPressHandledWhenTextSelected = SelectionLeftRightKeyPressCaretLocation.Unknown;

            if (!_cache.SelObj.IsTextSelected)
            {
                return;
            }

            SelectionObject selObj = GetCurrentSelection();

            string selectedText = selObj.Text;
            if (selObj.ActiveEndPoint != SelectionEndPoint.End)
            {
                // This test doesn't work when the End is active and then... the expectation is that caret is in between "text" in test. From "Some text."=>"Some t[ex]t." 
                return;
            }

            // Shift+Right must grow the selection to read the character after it. At the end of
            // the text it cannot, and detection stops.
            AutoItHelper.SendShiftRightKeys(_dictationWindow, 1);
            string newSelectedText = GetCurrentSelectedText();
            if (newSelectedText.Length <= selectedText.Length)
            {
                return;
            }
            
            AutoItHelper.SendShiftLeftKeys(_dictationWindow, 1);

            // Example: "Some t[ex]t." gives first "e", last "x" and following "t". All three
            // differ, so the test can go on.
            char selBegin = selectedText[0];
            char selEnd = selectedText[selectedText.Length - 1];
            char newSelLast = newSelectedText[newSelectedText.Length - 1];

            // One test we will subsequently do will be inconclusive if the selection and/or added char are similar, we test for this...
            if (selBegin == selEnd || selBegin == newSelLast || selEnd == newSelLast)
            {
                return;
            }
            
            AutoItHelper.SendLeftKey(_dictationWindow, 1);
            AutoItHelper.SendShiftRightKeys(_dictationWindow, 1);
            string selectedChar = GetCurrentSelectedText();
            AutoItHelper.SendShiftLeftKeys(_dictationWindow, 1);

            if (selectedChar.Length != 1)
            {
                return;
            }

            char c = selectedChar[0];
            // The character right of the caret shows where Left landed. The first selected
            // character means the selection start; the last means one left of the active end; the
            // following character means the caret did not move; anything else means one before the
            // start.
            if (c == selBegin)
            {
                _howIsLeftRightKeyPressHandledWhenTextSelected = SelectionLeftRightKeyPressCaretLocation.DirectionEndPoint;
            }
            else if (c == selEnd)
            {
                _howIsLeftRightKeyPressHandledWhenTextSelected = SelectionLeftRightKeyPressCaretLocation.ActiveEndPointPlusOne;
                // From one left of the end, length - 1 Left presses reach the selection start.
                AutoItHelper.SendLeftKey(_dictationWindow, selectedText.Length - 1);
            }
            else if (c == newSelLast)
            {
                _howIsLeftRightKeyPressHandledWhenTextSelected = SelectionLeftRightKeyPressCaretLocation.ActiveEndPoint;
                // From the active end, length Left presses reach the start.
                AutoItHelper.SendLeftKey(_dictationWindow, selectedText.Length);
            }
            else
            {
                _howIsLeftRightKeyPressHandledWhenTextSelected = SelectionLeftRightKeyPressCaretLocation.DirectionEndPointPlusOne;
                // One Right press goes from one before the start back to it.
                AutoItHelper.SendRightKey(_dictationWindow, 1);
            }
            // Selecting again from the start restores the original selection with its End active.
            AutoItHelper.SendShiftRightKeys(_dictationWindow, selectedText.Length);

            WriteLineToLog("ApplicationDefault::DetectHowLeftOrRightKeyPressIsHandledWhenTextIsSelected - " + _howIsLeftRightKeyPressHandledWhenTextSelected);
        }

        /// <summary>
        /// Model of the control's text around the caret. LeftText ends where the selection starts,
        /// SelObj is the selection, and RightText begins after it. The setters store every newline
        /// as \r.
        /// </summary>
        private class TextCache
        {
            #region Fields (non-static)

            string _leftText;
            string _rightText;

            #endregion

            #region Properties

            public string LeftText
            {
                get { return _leftText; }
                set
                {
                    string text = value;
                    if (!string.IsNullOrEmpty(text))
                    {
                        // Windows native edit controls return \r only for new lines (and others may do the same).
                        // We adjust to \r here for anything that enters the cache.
                        text = text.Replace("\r\n", "\r");
                    }
                    _leftText = text;
                }
            }

            public string RightText
            {
                get { return _rightText; }
                set
                {
                    string text = value;
                    if (!string.IsNullOrEmpty(text))
                    {
                        // Windows native edit controls return \r only for new lines (and others may do the same).
                        // We adjust to \r here for anything that enters the cache.
                        text = text.Replace("\r\n", "\r");
                    }
                    _rightText = text;
                }
            }
            
            public SelectionObject SelObj { get; set; }
            
            #endregion

            public TextCache() : this(string.Empty, string.Empty, new SelectionObject())
            {
            }

            public TextCache(string leftText, string rightText, SelectionObject selObj)
            {
                LeftText = leftText;
                RightText = rightText;
                SelObj = selObj;
            }

            /// <summary>
            /// True when left, selected and right text are all null or empty. A null SelObj also
            /// counts as empty.
            /// </summary>
            public bool IsEmpty()
            {
                return string.IsNullOrEmpty(this.LeftText) && ((this.SelObj == null) || string.IsNullOrEmpty(this.SelObj.Text)) && string.IsNullOrEmpty(this.RightText);
            }

            /// <summary>
            /// Converts \r back to \r\n for logging only.
            /// </summary>
            public override string ToString()
            {
                return string.Format("LeftText: '{0}', SelText({1}): '{2}', RightText: '{3}'",
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(LeftText.Replace("\r", "\r\n")), SelObj.ActiveEndPoint,
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(SelObj.Text.Replace("\r", "\r\n")),
                    TextInsertionCriteria.EscapeCarriageReturnsAndNewLines(RightText.Replace("\r", "\r\n")));
            }
        }

        /// <summary>
        /// Selected text with its active end. The Text setter stores newlines as \r.
        /// </summary>
        private class SelectionObject
        {
            #region Fields (non-static)

            string _text;

            #endregion

            #region Properties

            public string Text
            {
                get { return _text; }
                set
                {
                    string text = value;
                    if (!string.IsNullOrEmpty(text))
                    {
                        // Windows native edit controls return \r only for new lines (and others may do the same).
                        // We adjust to \r here for anything that enters the cache.
                        text = text.Replace("\r\n", "\r");
                    }
                    _text = text;
                }
            }

            public SelectionEndPoint ActiveEndPoint { get; set; }

            /// <summary>
            /// Empty or null text means no selection, whatever ActiveEndPoint holds.
            /// </summary>
            public bool IsTextSelected
            {
                get
                {
                    return !string.IsNullOrEmpty(Text);
                }
            }

            #endregion

            public SelectionObject() : this(string.Empty, SelectionEndPoint.None)
            {
            }

            public SelectionObject(string text, SelectionEndPoint activeEndPoint)
            {
                Text = text;
                ActiveEndPoint = activeEndPoint;
            }
        }

        /// <summary>
        /// One undoable insertion: the text that was typed and the selection it replaced.
        /// </summary>
        private class UndoItem
        {
            #region Properties

            public string InsertedText { get; set; }
            public string ReplacedText { get; set; }

            /// <summary>
            /// False when nothing was selected at insert time, in which case Undo only backspaces.
            /// </summary>
            public bool WasTextReplaced
            {
                get { return !string.IsNullOrEmpty(ReplacedText); }
            }

            #endregion

            public UndoItem(string insertedText) : this(insertedText, string.Empty)
            {
            }

            public UndoItem(string insertedText, string replacedText)
            {
                InsertedText = insertedText;
                ReplacedText = replacedText;
            }
        }
    }
}
