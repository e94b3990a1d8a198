/*
 * Base class for dictation targets: it binds one application window, read once at construction, to
 * a large set of text, selection, navigation, formatting and editing operations. Nearly every
 * public operation takes a per-instance lock, checks that the stored window handle still names a
 * live window (throwing if it does not), and then hands off to a protected virtual Do* method.
 * Most Do* defaults throw NotSupportedException, so a subclass turns an operation on by overriding
 * it. A few defaults are built from other hooks: DoInsertText2 calls DoInsertText and then
 * DoGetContext, and DoTransferText either inserts or pastes. Sentence and paragraph spacing arrive
 * as string properties through SetProperty and are read back through NumSpacesAfterSentence and
 * NumNewLinesAfterParagraph.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;

namespace DesktopDictation.DictationTarget
{
	public abstract class ApplicationBase : IApplicationTextField
	{
		protected const int MAX_SELECTABLE_TEXT_LENGTH = 15000;

		private ILog _log = LogManager.GetLogger(typeof(ApplicationBase));
		/// <summary>
		/// Defaults to 2 in the constructor and changes only when SetProperty gets a
		/// "DD.SpacesAfterSentenceEnd" value that parses as an integer.
		/// </summary>
		protected int _numSpacesAfterSentence;
		/// <summary>
		/// Defaults to 2 and changes only when SetProperty gets a
		/// "DD.EnterKeyPressesPerNewParagraph" value that parses as an integer.
		/// </summary>
		protected int _numNewLinesAfterParagraph;
		/// <summary>
		/// May be null. The constructor then stores empty values, and EnsureDictationWindowHasFocus
		/// treats a null window as already focused.
		/// </summary>
		protected AppWindow _dictationAppWin;
		/// <summary>
		/// Checked by EnsureIsWindow before each locked operation. It is IntPtr.Zero when no
		/// application window was given, and then the check fails for every class except
		/// ApplicationNull.
		/// </summary>
		protected IntPtr _dictationWindow;
		protected IntPtr _dictationTopWindow;
		protected string _topWindowTitle;
		protected string _processName;
		protected bool _isCitrixOrTerminalServicesApp;
		/// <summary>
		/// Built from the same window handle, or IntPtr.Zero. The default DoSendKeys uses it.
		/// </summary>
		protected readonly AutoItHelper _autoIt;
		protected static readonly bool FieldCommandsRemoveSelectedFieldBrackets;

		/// <summary>
		/// Serializes the public operations on this instance, so the window check and the subclass
		/// work for one call finish before another thread's call starts.
		/// </summary>
		private readonly object _syncOps = new object();

		protected ApplicationBase(AppWindow dictationAppWin)
		{
			// Every window-derived value is read once here and never refreshed. If the window
			// later closes or retitles, these fields go stale and EnsureIsWindow is what detects
			// the stale handle.
			_dictationAppWin = dictationAppWin;
			_dictationWindow = dictationAppWin != null ? dictationAppWin.WindowHandle : IntPtr.Zero;
			_dictationTopWindow = dictationAppWin != null ? dictationAppWin.GetTopWindowHandle() : IntPtr.Zero;
			_topWindowTitle = dictationAppWin != null ? dictationAppWin.GetTopWindowTitle() : string.Empty;
			_processName = dictationAppWin != null ? dictationAppWin.GetProcessName() : string.Empty;
			_autoIt = new AutoItHelper((_dictationAppWin != null) ? _dictationAppWin.WindowHandle : IntPtr.Zero, 200);
			_numSpacesAfterSentence = 2;
			_numNewLinesAfterParagraph = 2;
			// Remote detection runs only for a non-null window. This flag is separate from
			// IsRemoteApp, which is reset to false just below and is set by callers through its
			// public setter.
			_isCitrixOrTerminalServicesApp = (dictationAppWin != null) && RemoteAppManager.IsRemoteApp(dictationAppWin);
			// Baseline capability flags. Subclasses change the protected-set ones in their own
			// constructors, while callers may change IsRemoteApp, auto-capitalization and
			// auto-spacing.
			IsRemoteApp = false;
			IsCorrectionBox = false;
			IsSpeechBox = false;
			IsAutoCapitalizationEnabled = true;
			IsAutoSpacingEnabled = true;
			IsSupportedApp = true;
			IsScreenScrapingEnabled = true;
			IsRtfSupported = false;
			IsTargetWindowSupported = false;
			IgnoreUnchangedFocus = true;

			// Logs the concrete subclass type together with both handles, which ties later log
			// lines to the window this instance wraps.
			_log.DebugFormat("Created Application:{0} WH:{1} TWH:{2} Process:{3}", GetType(), _dictationWindow, _dictationTopWindow, _processName);
		}

		#region IDisposable

		/// <summary>
		/// Nothing is released here. The lock object, logger and helper created in the constructor
		/// are left to the garbage collector.
		/// </summary>
		public void Dispose ()
		{
		}

		#endregion

		#region IApplicationTextField Interface

		/// <summary>
		/// Handlers no longer monitor whether the selection has changed, so this is always false.
		/// </summary>
		[Obsolete("HasSelectionChanged has been deprecated.  Handlers no longer monitor whether selection has changed.", true)]
		public bool HasSelectionChanged()
		{
			return false;
		}

		/// <summary>
		/// Two keys are recognized here. A value that does not parse as an int leaves the current
		/// setting unchanged, so "DD.SpacesAfterSentenceEnd" = "1" sets the spaces to 1, but "one"
		/// keeps the default 2. Parsed negatives are stored as they are.
		/// </summary>
		public virtual void SetProperty(string name, string value)
		{
			if (name == "DD.EnterKeyPressesPerNewParagraph")
			{
				int newLines;
				if (int.TryParse(value, out newLines))
				{
					_numNewLinesAfterParagraph = newLines;
				}
			}
			else if (name == "DD.SpacesAfterSentenceEnd")
			{
				int spaces;
				if (int.TryParse(value, out spaces))
				{
					_numSpacesAfterSentence = spaces;
				}
			}

			// Every property, including the two handled above, is passed on, so a subclass can
			// react to any name.
			DoSetProperty(name, value);
		}

		/// <summary>
		/// Extension hook for subclass-specific properties. The base ignores every name.
		/// </summary>
		protected virtual void DoSetProperty(string name, string value)
		{
		}

		/// <summary>
		/// Returns the window handle when there is one. Without a window it falls back to a value
		/// built from the object's hash code, so each instance still has a nonzero key.
		/// </summary>
		public virtual IntPtr Id
		{
			get
			{
				IntPtr id = _dictationWindow;
				if (id == IntPtr.Zero)
				{
					id = new IntPtr(GetHashCode());
				}
				return id;
			}
		}

		/// <summary>
		/// Without a top-window title this returns the hash code as text. For example, a hash of
		/// 12345 gives "12345".
		/// </summary>
		public virtual string Title
		{
			get
			{
				string title = _topWindowTitle;
				if (string.IsNullOrEmpty(title))
				{
					title = GetHashCode().ToString();
				}
				return title;
			}
		}

		/// <summary>
		/// Not locked and not window-checked. A Zero handle simply yields false, and only the exact
		/// dictation handle counts as focused.
		/// </summary>
		public bool IsFocused
		{
			get
			{
				bool ret = DoesWindowHaveFocus(_dictationWindow);
				return ret;
			}
		}

		// Returns whether the window has remote app flag.
		public bool IsRemoteApp
		{
			get;
			set;
		}

		public bool IsCorrectionBox
		{
			get;
			protected set;
		}

		public bool IsSpeechBox
		{
			get;
			protected set;
		}

		public bool IsAutoCapitalizationEnabled
		{
			get;
			set;
		}

		public bool IsAutoSpacingEnabled
		{
			get;
			set;
		}

		public bool IsSupportedApp
		{
			get;
			protected set;
		}

		public bool IsScreenScrapingEnabled
		{
			get;
			protected set;
		}

		public bool IsRtfSupported
		{
			get;
			protected set;
		}

		public bool IsTargetWindowSupported
		{
			get;
			protected set;
		}

		public bool IgnoreUnchangedFocus
		{
			get;
			protected set;
		}

		/// <summary>
		/// A place holder for the left context at a different carot position then the actual left context
		/// this is used to pull context in the insert text function for intelli text
		/// </summary>
		public string VirtualLeftContext { get; set; }

		/// <summary>
		/// A place holder for the right context at a different carot position then the actual left context
		/// this is used to pull context in the insert text function for intelli text
		/// </summary>
		public string VirtualRightContext { get; set; }

		/// <summary>
		/// Uses fixed word counts of 4 left and 1 right, and drops the context that InsertText2
		/// returns, keeping only the inserted text.
		/// </summary>
		public string InsertText(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
		{
			InsertTextResult ret = InsertText2(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext, 4, 1);
			return ret.InsertedText;
		}

		/// <summary>
		/// Holds the lock across both the insertion and the context read done in DoInsertText2, so
		/// no other operation on this instance can change the text between them.
		/// </summary>
		public InsertTextResult InsertText2(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext, int leftWordCount, int rightWordCount)
		{
			InsertTextResult ret;

			lock (_syncOps)
			{
				// Throws before any subclass code runs if the window has been destroyed. The lock
				// statement releases the lock as the exception leaves.
				EnsureIsWindow(_dictationWindow);

				// All six strings go through the same helper before they reach the subclass, so
				// overrides receive the normalized values rather than the raw arguments.
				leftContext = DictationTextProcessing.ReturnStringOrEmptyString(leftContext);
				adjustedLeftContext = DictationTextProcessing.ReturnStringOrEmptyString(adjustedLeftContext);
				text = DictationTextProcessing.ReturnStringOrEmptyString(text);
				adjustedText = DictationTextProcessing.ReturnStringOrEmptyString(adjustedText);
				rightContext = DictationTextProcessing.ReturnStringOrEmptyString(rightContext);
				adjustedRightContext = DictationTextProcessing.ReturnStringOrEmptyString(adjustedRightContext);

				ret = DoInsertText2(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext, leftWordCount, rightWordCount);
			}

			return ret;
		}

		// Returns the text that was inserted.
		public string InsertRtfText(string text)
		{
			string insertedText;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				insertedText = DoInsertRtfText(text);
			}

			return insertedText;
		}

		// Returns the text that was inserted.
		public string InsertCompressedRtfText(string compressedText)
		{
			string insertedText;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				insertedText = DoInsertCompressedRtfText(compressedText);
			}

			return insertedText;
		}

		public void TransferText(string text)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoTransferText(text);
			}
		}

		public void CancelTransfer()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoCancelTransfer();
			}
		}

		// Returns the contents of the text area. (not including selected text).
		public string GetAllText()
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoGetAllText();
			}

			return text;
		}

		// Returns the contents of the text area that is selectable (not including selected 
		// text).  This may not return all the text depending on the size of the document.  If
		// the text is too large then returns a portion of the text around the caret.
		public string GetSelectableText()
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoGetSelectableText();
			}

			return text;
		}

		public string GetLeftContext(int wordCount)
		{
			// A zero count returns at once, without locking or checking the window, so it succeeds
			// even after the window is gone. Negative counts are passed on to the subclass.
			if (wordCount == 0)
			{
				return string.Empty;
			}

			string leftContext;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				leftContext = DoGetLeftContext(wordCount);
			}

			return leftContext;
		}

		public string GetRightContext(int wordCount)
		{
			// The same zero shortcut as GetLeftContext. It applies only to this public path, and
			// DoGetContext calls DoGetRightContext directly, even with zero.
			if (wordCount == 0)
			{
				return string.Empty;
			}

			string rightContext;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				rightContext = DoGetRightContext(wordCount);
			}

			return rightContext;
		}

		/// <summary>
		/// Unlike GetLeftContext and GetRightContext, there is no zero-count shortcut here, so zero
		/// counts reach the subclass.
		/// </summary>
		public Context GetContext(int leftWordCount, int rightWordCount)
		{
			Context mainTextArea;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				mainTextArea = DoGetContext(leftWordCount, rightWordCount);
			}

			return mainTextArea;
		}

		public string SelectText(string text)
		{
			string foundText;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				foundText = DoSelectText(text);
			}

			return foundText;
		}

		public string SelectNext()
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoSelectNext();
			}

			return text;
		}

		public string SelectPrevious()
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoSelectPrevious();
			}

			return text;
		}

		public string SelectNextWord(int wordCount)
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoSelectNextWord(wordCount);
			}

			return text;
		}

		public string SelectPreviousWord(int wordCount)
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoSelectPreviousWord(wordCount);
			}

			return text;
		}

		public string SelectCurrentSentence()
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoSelectCurrentSentence();
			}

			return text;
		}

		public string SelectNextSentence()
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoSelectNextSentence();
			}

			return text;
		}

		public string SelectPreviousSentence()
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoSelectPreviousSentence();
			}

			return text;
		}

		public string SelectCurrentParagraph()
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoSelectCurrentParagraph();
			}

			return text;
		}

		public string SelectNextParagraph()
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoSelectNextParagraph();
			}

			return text;
		}

		public string SelectPreviousParagraph()
		{
			string text;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				text = DoSelectPreviousParagraph();
			}

			return text;
		}

		public void SelectAll()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoSelectAll();
			}
		}

		public void UnselectText()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoUnselectText();
			}
		}

		public string GetSelectedText()
		{
			string selectedText;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				selectedText = DoGetSelectedText();
			}

			return selectedText;
		}

		public string GetSelectedRtfText()
		{
			string selectedRtfText;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				selectedRtfText = DoGetSelectedRtfText();
			}

			return selectedRtfText;
		}

		public string GetSelectedCompressedRtfText()
		{
			string selectedCompressedRtfText;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				selectedCompressedRtfText = DoGetSelectedCompressedRtfText();
			}

			return selectedCompressedRtfText;
		}

		/// <summary>
		/// This method and CancelCorrection are the only public operations that focus the window
		/// before delegating. The result of Focus is ignored, and the correction runs even if
		/// focusing failed.
		/// </summary>
		public void InsertCorrection(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);

				if (_dictationAppWin != null)
				{
					_dictationAppWin.Focus();
				}
				
				DoInsertCorrection(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext);
			}
		}

		public void CancelCorrection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);

				if (_dictationAppWin != null)
				{
					_dictationAppWin.Focus();
				}

				DoCancelCorrection();
			}
		}

		public Rectangle GetClientCaretRectangle()
		{
			Rectangle caretRect;

			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				caretRect = DoGetClientCaretRectangle();
			}

			return caretRect;
		}

		public void InsertBefore(string text)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoInsertBefore(text);
			}
		}

		public void InsertAfter(string text)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoInsertAfter(text);
			}
		}

		public void MoveToNextField()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoMoveToNextField();
			}
		}

		public void MoveToPreviousField()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoMoveToPreviousField();
			}
		}

		public void MoveToFirstField()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoMoveToFirstField();
			}
		}

		public void MoveToLastField()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoMoveToLastField();
			}
		}

		public void RemoveAllFields()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoRemoveAllFields();
			}
		}

		public void MoveToBeginningOfSentence()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoMoveToBeginningOfSentence();
			}
		}

		public void MoveToEndOfSentence()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoMoveToEndOfSentence();
			}
		}

		public void MoveToBeginningOfParagraph()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoMoveToBeginningOfParagraph();
			}
		}

		public void MoveToEndOfParagraph()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoMoveToEndOfParagraph();
			}
		}

		public void MoveToBeginningOfDocument()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoMoveToBeginningOfDocument();
			}
		}

		public void MoveToEndOfDocument()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoMoveToEndOfDocument();
			}
		}

		public void Uppercase(string text)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoUppercase(text);
			}
		}

		public void Lowercase(string text)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoLowercase(text);
			}
		}

		public void Propercase(string text)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoPropercase(text);
			}
		}

		public void UppercaseSelection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoUppercaseSelection();
			}
		}

		public void LowercaseSelection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoLowercaseSelection();
			}
		}

		public void PropercaseSelection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoPropercaseSelection();
			}
		}

		public void ToggleBoldOnSelection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoToggleBoldOnSelection();
			}
		}

		public void ToggleBold(string text)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoToggleBold(text);
			}
		}

		public void ToggleItalicOnSelection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoToggleItalicOnSelection();
			}
		}

		public void ToggleItalic(string text)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoToggleItalic(text);
			}
		}

		public void ToggleUnderlineOnSelection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoToggleUnderlineOnSelection();
			}
		}

		public void ToggleUnderline(string text)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoToggleUnderline(text);
			}
		}

		public void CutSelection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoCutSelection();
			}
		}

		public void CopySelection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoCopySelection();
			}
		}

		public void PasteSelection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoPasteSelection();
			}
		}

		public void DeleteSelection()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoDeleteSelection();
			}
		}

		public void DeleteNextWord(int wordCount)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoDeleteNextWord(wordCount);
			}
		}

		public void DeletePreviousWord(int wordCount)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoDeletePreviousWord(wordCount);
			}
		}

		public void DeleteCurrentSentence()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoDeleteCurrentSentence();
			}
		}

		public void DeleteNextSentence()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoDeleteNextSentence();
			}
		}

		public void DeletePreviousSentence()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoDeletePreviousSentence();
			}
		}

		public void DeleteCurrentParagraph()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoDeleteCurrentParagraph();
			}
		}

		public void DeleteNextParagraph()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoDeleteNextParagraph();
			}
		}

		public void DeletePreviousParagraph()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoDeletePreviousParagraph();
			}
		}

		public void ScrollUp()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoScrollUp();
			}
		}

		public void ScrollDown()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoScrollDown();
			}
		}

		public void ScrollCaret()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoScrollCaret();
			}
		}

		/// <summary>
		/// One of the operations with a working default: keys go through the AutoIt helper unless a
		/// subclass overrides DoSendKeys.
		/// </summary>
		public void SendKeys(string keys)
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoSendKeys(keys);
			}
		}

		public void Undo()
		{
			lock (_syncOps)
			{
				EnsureIsWindow(_dictationWindow);
				DoUndo();
			}
		}
		#endregion

		#region methods to override

		/// <summary>
		/// Called by the default DoInsertText2. A subclass that overrides neither method cannot
		/// insert text.
		/// </summary>
		protected virtual string DoInsertText(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
		{
			throw new NotSupportedException();
		}

		protected virtual InsertTextResult DoInsertText2(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext, int leftWordCount, int rightWordCount)
		{
			// Widens the left context so it covers all of the inserted words plus one word before
			// them. With the default 4, an adjustedText that GetWords splits into 5 words gives
			// Max(6, 4) = 6, while a 3-word text keeps 4.
			leftWordCount = Math.Max(DictationTextProcessing.GetWords(adjustedText).Length + 1, leftWordCount);
			// Object initializers run in order, so the text is inserted first and the context is
			// read afterwards, showing the document after the insertion.
			return new InsertTextResult()
			{
				InsertedText = DoInsertText(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext),
				Context = DoGetContext(leftWordCount, rightWordCount),
			};
		}

		// Returns the text that was inserted in the RTF doc. This result may not be the same as
		// the 'text' argument.
		protected virtual string DoInsertRtfText(string text)
		{
			throw new NotSupportedException();
		}

		// Returns the text that was inserted in the RTF doc. This result may not be the same as
		// the 'text' argument.
		protected virtual string DoInsertCompressedRtfText(string compressedText)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoTransferText(string text)
		{
			// The text goes onto the clipboard on both branches below, before focus is restored.
			ClipboardHelper clipboard = new ClipboardHelper();
			clipboard.SetText(text, TextDataFormat.Text);
			// Asks for refocus and ignores whether it worked. Both branches run regardless.
			EnsureDictationWindowHasFocus(true);

			// For a supported app, the text is inserted directly. Otherwise the clipboard content
			// just set is pasted.
			if (IsSupportedApp)
			{
				// Empty contexts and zero counts are passed, but DoInsertText2 still raises the
				// left count to the word count plus one. The right count of 0 reaches
				// DoGetRightContext unchanged, because DoGetContext has no zero shortcut.
				DoInsertText2(string.Empty, string.Empty, text, text, string.Empty, string.Empty, 0, 0);
			}
			else
			{
				// Citrix seems to need a little extra time after the focus changes to
				// successfully paste.  Dragon sleeps for 500 ms also, but that's overkill
				if (_isCitrixOrTerminalServicesApp)
					System.Threading.Thread.Sleep(500);

				// In the base class this throws NotSupportedException, so an app that is not
				// supported must override DoPasteSelection for a transfer to work.
				DoPasteSelection();
			}
		}

		/// <summary>
		/// Cancelling only returns focus to the dictation window. The clipboard content set by an
		/// earlier transfer is left in place.
		/// </summary>
		protected virtual void DoCancelTransfer()
		{
			EnsureDictationWindowHasFocus(true);
		}

		protected virtual string DoGetAllText()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoGetSelectableText()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoGetLeftContext(int wordCount)
		{
			throw new NotSupportedException();
		}

		protected virtual string DoGetRightContext(int wordCount)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Makes four separate subclass calls. If any one of them is not overridden,
		/// NotSupportedException escapes and no partial context is returned.
		/// </summary>
		protected virtual Context DoGetContext(int leftWordCount, int rightWordCount)
		{
			return new Context()
			{
				Left = DoGetLeftContext(leftWordCount),
				Right = DoGetRightContext(rightWordCount),
				Selected = DoGetSelectedText(),
				Selectable = DoGetSelectableText(),
			};
		}

		// Returns empty string if no matching text was found.
		protected virtual string DoSelectText(string text)
		{
			throw new NotSupportedException();
		}

		protected virtual string DoSelectNext()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoSelectPrevious()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoSelectNextWord(int wordCount)
		{
			throw new NotSupportedException();
		}

		protected virtual string DoSelectPreviousWord(int wordCount)
		{
			throw new NotSupportedException();
		}

		protected virtual string DoSelectCurrentSentence()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoSelectNextSentence()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoSelectPreviousSentence()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoSelectCurrentParagraph()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoSelectNextParagraph()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoSelectPreviousParagraph()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoSelectAll()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoUnselectText()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoGetSelectedText()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoGetSelectedRtfText()
		{
			throw new NotSupportedException();
		}

		protected virtual string DoGetSelectedCompressedRtfText()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoInsertCorrection(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoCancelCorrection()
		{
			throw new NotSupportedException();
		}

		protected virtual Rectangle DoGetClientCaretRectangle()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoInsertBefore(string text)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoInsertAfter(string text)
		{
			throw new NotSupportedException();
		}		
		
		protected virtual void DoMoveToNextField()
		{
			throw new NotSupportedException();
		}
		
		protected virtual void DoMoveToPreviousField()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoMoveToFirstField()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoMoveToLastField()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoRemoveAllFields()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoMoveToBeginningOfSentence()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoMoveToEndOfSentence()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoMoveToBeginningOfParagraph()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoMoveToEndOfParagraph()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoMoveToBeginningOfDocument()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoMoveToEndOfDocument()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoUppercase(string text)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoLowercase(string text)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoPropercase(string text)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoUppercaseSelection()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoLowercaseSelection()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoPropercaseSelection()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoToggleBoldOnSelection()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoToggleBold(string text)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoToggleItalicOnSelection()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoToggleItalic(string text)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoToggleUnderlineOnSelection()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoToggleUnderline(string text)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoCutSelection()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoCopySelection()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoPasteSelection()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoDeleteSelection()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoDeleteNextWord(int wordCount)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoDeletePreviousWord(int wordCount)
		{
			throw new NotSupportedException();
		}

		protected virtual void DoDeleteCurrentSentence()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoDeleteNextSentence()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoDeletePreviousSentence()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoDeleteCurrentParagraph()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoDeleteNextParagraph()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoDeletePreviousParagraph()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoScrollUp()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoScrollDown()
		{
			throw new NotSupportedException();
		}

		protected virtual void DoScrollCaret()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Working default. Subclasses may override it, for example to send keys another way.
		/// </summary>
		protected virtual void DoSendKeys(string keys)
		{
			_autoIt.SendKeys(keys);
		}

		protected virtual void DoUndo()
		{
			throw new NotSupportedException();
		}
		#endregion

		/// <summary>
		/// Reflects the last parsed "DD.EnterKeyPressesPerNewParagraph" value, or 2.
		/// </summary>
		public int NumNewLinesAfterParagraph
		{
			get
			{
				return _numNewLinesAfterParagraph;
			}
		}

		/// <summary>
		/// Reflects the last parsed "DD.SpacesAfterSentenceEnd" value, or 2.
		/// </summary>
		public int NumSpacesAfterSentence
		{
			get
			{
				return _numSpacesAfterSentence;
			}
		}

		#region protected members
		/// <summary>
		/// ApplicationNull instances skip the check entirely. Every other instance throws a plain
		/// Exception when User32.IsWindow rejects the handle, and Win32 IsWindow also rejects
		/// IntPtr.Zero.
		/// </summary>
		protected virtual void EnsureIsWindow(IntPtr hWnd)
		{
			if (this is ApplicationNull)
			{
				return;
			}
			if (!User32.IsWindow(hWnd))
			{
				throw new Exception("ApplicationBase::EnsureIsWindow window handle is no longer valid");
			}
		}

		/// <summary>
		/// Both the window and its top window must still exist, and a null argument gives false.
		/// Callers can use this before building an instance, since it is static.
		/// </summary>
		public static bool IsValidAppWin(AppWindow appWin)
		{
			if (appWin != null && User32.IsWindow(appWin.WindowHandle) && User32.IsWindow(appWin.GetTopWindowHandle()))
				return true;

			return false;
		}

		/// <summary>
		/// A Zero handle returns false without querying focus. Otherwise only an exact match with
		/// the focused handle counts, so focus on a different child window gives false.
		/// </summary>
		protected static bool DoesWindowHaveFocus(IntPtr hWnd)
		{
			if (hWnd != IntPtr.Zero)
			{
				IntPtr focusHwnd = FocusTracker.GetFocusedWindow(0u);
				if (focusHwnd == hWnd)
				{
					return true;
				}
			}
			return false;
		}

		protected bool EnsureDictationWindowHasFocus()
		{
			return EnsureDictationWindowHasFocus(false);
		}

		/// <summary>
		/// A null application window counts as focused, and true is returned. With refocus false
		/// this only reports; with refocus true the result of Focus becomes the return value.
		/// </summary>
		protected bool EnsureDictationWindowHasFocus(bool refocus)
		{
			if (_dictationAppWin == null)
			{
				return true;
			}

			bool hasFocus = DoesWindowHaveFocus(_dictationWindow);
			if (!hasFocus)
			{
				if (refocus)
				{
					hasFocus = _dictationAppWin.Focus();
				}
			}

			return hasFocus;
		}

		/// <summary>
		/// Visibility is judged only by the caret rectangle having positive width and height. An
		/// empty or zero-size rectangle means not visible.
		/// </summary>
		protected static bool IsCaretVisible()
		{
			Rectangle caretClientRect;
			ScreenLocation.GetClientCaretRectangle(out caretClientRect);
			bool caretVisible = (caretClientRect.Width > 0 && caretClientRect.Height > 0);
			return caretVisible;
		}

		protected void WriteLineToLog(string line)
		{
			WriteLineToLog(line, null);
		}

		/// <summary>
		/// Writes through the Logging class rather than the log4net logger used in the constructor.
		/// The overload with one argument passes null and so takes the message-only branch.
		/// </summary>
		protected void WriteLineToLog(string line, Exception ex)
		{
			if (ex == null)
			{
				Logging.writeLine(line);
			}
			else
			{
				Logging.writeLine(line, ex);
			}
		}
		#endregion
	}
}
