using System;
using System.Runtime.InteropServices;

namespace FluencyDirect.TextControlServer
{
	/// <summary>
	/// Text Format flags
	/// </summary>
	[Flags, ComVisible(true)]
	public enum TextFormat
	{
		Bold = 0x1,
		Italic = 0x2,
		Underline = 0x4
	}

	/// <summary>
	/// Text Control ComVisible Interface
	/// </summary>
	[Guid("3693CFE0-C51F-430C-B491-C32CB57B7157")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ITextControl
	{
		/// <summary>
		/// Gets the session ID that uniquely identifies a text control or text box.
		/// </summary>
		/// <returns>session ID string</returns>
		string GetSessionId();
	}

	/// <summary>
	/// Text Control Events Interface
	/// </summary>
	[Guid("D8E4FAFD-2D9A-44D4-9E4C-3384A26E2FD2")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ITextControlEvents
	{
		/// <summary>
		/// Called to get text from the text control.
		/// </summary>
		void DoGetText(int length, out string text);

		/// <summary>
		/// Called to get the text length from the text control.
		/// </summary>
		void DoGetTextLength(out int length);

		/// <summary>
		/// Called to get the text to the left of the caret from the text control.
		/// </summary>
		/// <param name="wordCount">max number of words to get</param>
		/// <param name="leftContext">left context output</param>
		void DoGetLeftContext(int wordCount, out string leftContext);

		/// <summary>
		/// Called to get the text to the right of the caret from the text control.
		/// </summary>
		/// <param name="wordCount">max number of words to return</param>
		/// <param name="rightContext">right context output</param>
		void DoGetRightContext(int wordCount, out string rightContext);

		/// <summary>
		/// Called to get the current selected text from the text control.
		/// </summary>
		/// <param name="selectedText">selected text output</param>
		void DoGetSelectedText(out string selectedText);

		/// <summary>
		/// Called to insert text into the text control at the current caret position.
		/// If the current selection length is > 0 the current selection is replaced
		/// by the inserted text.
		/// </summary>
		/// <param name="text">text to insert</param>
		void DoInsertText(string text);

		/// <summary>
		/// Called to indicate that text needs to be formatted in the text control.
		/// If the current selection length is 0, then subsequent text entered
		/// should be formatted.
		/// </summary>
		/// <param name="format">text format</param>
		void DoFormatText(TextFormat format);

		/// <summary>
		/// Called to get the current selection start and length from the text control.
		/// </summary>
		/// <param name="selectionStart">output for current selection start</param>
		/// <param name="selectionLength">output for current selection length</param>
		void DoGetSelection(out int selectionStart, out int selectionLength);

		/// <summary>
		/// Called to set the selection start and length in the text control.
		/// </summary>
		/// <param name="selectionStart">selection start</param>
		/// <param name="selectionLength">selection length</param>
		void DoSetSelection(int selectionStart, int selectionLength);

		/// <summary>
		/// Called to delete the current selection in the text control.
		/// </summary>
		void DoDeleteSelection();

		/// <summary>
		/// Called to cut the current selection to the clipboard and
		/// to delete it from the text control.
		///
		/// If the current selection length is 0, there is nothing to cut.
		/// </summary>
		void DoCut();

		/// <summary>
		/// Called to copy the current selection to the clipboard.
		///
		/// If the current selection length is 0, there is nothing to copy.
		/// </summary>
		void DoCopy();

		/// <summary>
		/// Called to paste the current clipboard text to the text control replacing
		/// the current selection.
		/// </summary>
		void DoPaste();

		/// <summary>
		/// Called to undo the text control's prior operation.
		/// </summary>
		void DoUndo();

		/// <summary>
		/// Called to scroll the text control text up.
		/// </summary>
		void DoScrollUp();

		/// <summary>
		/// Called to scroll the text control text down.
		/// </summary>
		void DoScrollDown();

		/// <summary>
		/// Called to scroll the text control text to the caret.
		/// </summary>
		void DoScrollCaret();

		/// <summary>
		/// Called to get the current caret position and text height from
		/// the text control.
		///
		/// The text height is passed out as height parameter, and the width
		/// output parameter is always set to 0.  This function can be used
		/// if the caret is supposed to be inserted into a text control.  We
		/// need to know the location of the caret where text will be inserted
		/// (within the control's coordinate system) and the text height so we
		/// can create a caret of the right size and position for text insertion.
		/// </summary>
		/// <param name="x">output x position</param>
		/// <param name="y">output y position</param>
		/// <param name="width">output for width (which should be zero)</param>
		/// <param name="height">output height</param>
		void DoGetTextInsertionRectangle(out int x, out int y, out int width, out int height);
	}

	/// <summary>
	/// Each delegate signature matches its ITextControlEvents method, so COM clients can sink those
	/// events by name.
	/// </summary>
	public delegate void GetTextDelegate(int length, out string text);
	public delegate void GetTextLengthDelegate(out int length);
	public delegate void GetContextDelegate(int wordCount, out string context);
	public delegate void GetSelectedTextDelegate(out string selectedText);
	public delegate void InsertTextDelegate(string text);
	public delegate void FormatTextDelegate(TextFormat format);
	public delegate void GetSelectionDelegate(out int selectionStart, out int selectionLength);
	public delegate void SetSelectionDelegate(int selectionStart, int selectionLength);
	public delegate void DeleteSelectionDelegate();
	public delegate void ClipboardOperationDelegate();
	public delegate void UndoDelegate();
	public delegate void ScrollDelegate();
	public delegate void GetTextInsertionRectangleDelegate(out int x, out int y, out int width, out int height);

	/// <summary>
	/// Per-text-box COM object; it raises ITextControlEvents to the host that owns the box and
	/// tracks its last use, so the server can expire it.
	/// </summary>
	[Guid("D6DE9649-BB8D-48fd-A7F1-15883C7F965A")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(ITextControlEvents))]
	public class TextControl : ITextControl
	{
		/// <summary>
		/// The ID is fixed at construction and is the key the server stores the control under.
		/// </summary>
		private string _sessionId;
		private DateTime _lastActivityTime;

		internal TextControl(string sessionId)
		{
			_sessionId = sessionId;
			// Starting the clock at creation gives a control that is never used an hour before it
			// is swept.
			_lastActivityTime = DateTime.Now;
		}

		public string GetSessionId()
		{
			return _sessionId;
		}

		public event GetTextDelegate DoGetText;
		public event GetTextLengthDelegate DoGetTextLength;
		public event GetContextDelegate DoGetLeftContext;
		public event GetContextDelegate DoGetRightContext;
		public event GetSelectedTextDelegate DoGetSelectedText;
		public event InsertTextDelegate DoInsertText;
		public event FormatTextDelegate DoFormatText;
		public event GetSelectionDelegate DoGetSelection;
		public event SetSelectionDelegate DoSetSelection;
		public event DeleteSelectionDelegate DoDeleteSelection;
		public event ClipboardOperationDelegate DoCut;
		public event ClipboardOperationDelegate DoCopy;
		public event ClipboardOperationDelegate DoPaste;
		public event UndoDelegate DoUndo;
		public event ScrollDelegate DoScrollUp;
		public event ScrollDelegate DoScrollDown;
		public event ScrollDelegate DoScrollCaret;
		public event GetTextInsertionRectangleDelegate DoGetTextInsertionRectangle;

		/// <summary>
		/// Every operation follows the same pattern: stamp activity, default the result, then call
		/// only the first subscriber. Any further handlers are ignored, so only one host drives
		/// each box.
		/// </summary>
		public string GetText(int length)
		{
			// Activity is stamped even when no handler is attached, so a control polled without
			// subscribers is never expired.
			_lastActivityTime = DateTime.Now;

			// With no subscriber this returns an empty string, never null; a subscriber, however,
			// may set null.
			string text = string.Empty;
			if(DoGetText != null)
			{
				var invocationList = DoGetText.GetInvocationList();
				var invocationDelegate = (GetTextDelegate) invocationList[0];
				// An exception thrown by the handler reaches the caller unchanged.
				invocationDelegate(length, out text);
			}
			return text;
		}

		public int GetTextLength()
		{
			_lastActivityTime = DateTime.Now;

			// With no subscriber the length is 0, which callers cannot tell apart from an empty
			// box.
			int length = 0;
			if(DoGetTextLength != null)
			{
				var invocationList = DoGetTextLength.GetInvocationList();
				var invocationDelegate = (GetTextLengthDelegate) invocationList[0];
				invocationDelegate(out length);
			}
			return length;
		}

		public string GetLeftContext(int wordCount)
		{
			_lastActivityTime = DateTime.Now;

			// wordCount passes through unchecked; handling zero or negative values is up to the
			// host.
			string leftContext = string.Empty;
			if(DoGetLeftContext != null)
			{
				var invocationList = DoGetLeftContext.GetInvocationList();
				var invocationDelegate = (GetContextDelegate) invocationList[0];
				invocationDelegate(wordCount, out leftContext);
			}
			return leftContext;
		}

		public string GetRightContext(int wordCount)
		{
			_lastActivityTime = DateTime.Now;

			string rightContext = string.Empty;
			if(DoGetRightContext != null)
			{
				var invocationList = DoGetRightContext.GetInvocationList();
				var invocationDelegate = (GetContextDelegate) invocationList[0];
				invocationDelegate(wordCount, out rightContext);
			}
			return rightContext;
		}

		public string GetSelectedText()
		{
			_lastActivityTime = DateTime.Now;

			string selectedText = string.Empty;
			if(DoGetSelectedText != null)
			{
				var invocationList = DoGetSelectedText.GetInvocationList();
				var invocationDelegate = (GetSelectedTextDelegate) invocationList[0];
				invocationDelegate(out selectedText);
			}
			return selectedText;
		}

		public void InsertText(string text)
		{
			_lastActivityTime = DateTime.Now;

			if(DoInsertText != null)
			{
				var invocationList = DoInsertText.GetInvocationList();
				var invocationDelegate = (InsertTextDelegate) invocationList[0];
				invocationDelegate(text);
			}
		}

		public void FormatText(TextFormat format)
		{
			_lastActivityTime = DateTime.Now;

			if(DoFormatText != null)
			{
				var invocationList = DoFormatText.GetInvocationList();
				var invocationDelegate = (FormatTextDelegate) invocationList[0];
				invocationDelegate(format);
			}
		}

		public void GetSelection(out int selectionStart, out int selectionLength)
		{
			_lastActivityTime = DateTime.Now;

			// Out parameters must be assigned on every path, so zeros are the answer when no host
			// is listening.
			selectionStart = 0;
			selectionLength = 0;

			if(DoGetSelection != null)
			{
				var invocationList = DoGetSelection.GetInvocationList();
				var invocationDelegate = (GetSelectionDelegate) invocationList[0];
				invocationDelegate(out selectionStart, out selectionLength);
			}
		}

		public void SetSelection(int selectionStart, int selectionLength)
		{
			_lastActivityTime = DateTime.Now;

			if(DoSetSelection != null)
			{
				var invocationList = DoSetSelection.GetInvocationList();
				var invocationDelegate = (SetSelectionDelegate) invocationList[0];
				// Start and length are not range-checked here; the host must clamp them to its
				// text.
				invocationDelegate(selectionStart, selectionLength);
			}
		}

		public void DeleteSelection()
		{
			_lastActivityTime = DateTime.Now;

			if(DoDeleteSelection != null)
			{
				var invocationList = DoDeleteSelection.GetInvocationList();
				var invocationDelegate = (DeleteSelectionDelegate) invocationList[0];
				invocationDelegate();
			}
		}

		public void Cut()
		{
			_lastActivityTime = DateTime.Now;

			if(DoCut != null)
			{
				var invocationList = DoCut.GetInvocationList();
				var invocationDelegate = (ClipboardOperationDelegate) invocationList[0];
				invocationDelegate();
			}
		}

		public void Copy()
		{
			_lastActivityTime = DateTime.Now;

			if(DoCopy != null)
			{
				var invocationList = DoCopy.GetInvocationList();
				var invocationDelegate = (ClipboardOperationDelegate) invocationList[0];
				invocationDelegate();
			}
		}

		public void Paste()
		{
			_lastActivityTime = DateTime.Now;

			if(DoPaste != null)
			{
				var invocationList = DoPaste.GetInvocationList();
				var invocationDelegate = (ClipboardOperationDelegate) invocationList[0];
				invocationDelegate();
			}
		}

		public void Undo()
		{
			_lastActivityTime = DateTime.Now;

			if(DoUndo != null)
			{
				var invocationList = DoUndo.GetInvocationList();
				var invocationDelegate = (UndoDelegate) invocationList[0];
				invocationDelegate();
			}
		}

		public void ScrollUp()
		{
			_lastActivityTime = DateTime.Now;

			if(DoScrollUp != null)
			{
				var invocationList = DoScrollUp.GetInvocationList();
				var invocationDelegate = (ScrollDelegate) invocationList[0];
				invocationDelegate();
			}
		}

		public void ScrollDown()
		{
			_lastActivityTime = DateTime.Now;

			if(DoScrollDown != null)
			{
				var invocationList = DoScrollDown.GetInvocationList();
				var invocationDelegate = (ScrollDelegate) invocationList[0];
				invocationDelegate();
			}
		}

		public void ScrollCaret()
		{
			_lastActivityTime = DateTime.Now;

			if(DoScrollCaret != null)
			{
				var invocationList = DoScrollCaret.GetInvocationList();
				var invocationDelegate = (ScrollDelegate) invocationList[0];
				invocationDelegate();
			}
		}

		public void GetTextInsertionRectangle(out int x, out int y, out int width, out int height)
		{
			_lastActivityTime = DateTime.Now;

			// The zeroed rectangle is returned when no host listens; by the interface's contract a
			// handler also leaves width at 0.
			x = 0;
			y = 0;
			width = 0;
			height = 0;

			if(DoGetTextInsertionRectangle != null)
			{
				var invocationList = DoGetTextInsertionRectangle.GetInvocationList();
				var invocationDelegate = (GetTextInsertionRectangleDelegate) invocationList[0];
				invocationDelegate(out x, out y, out width, out height);
			}
		}

		/// <summary>
		/// Uses local time, so a clock or daylight-saving change can shorten or lengthen the
		/// measured idle time.
		/// </summary>
		public TimeSpan GetInactiveTimeSpan()
		{
			// _lastActivityTime is written by COM call threads and read by the timer thread
			// without a lock.
			var timeSinceLastActivity = DateTime.Now - _lastActivityTime;
			return timeSinceLastActivity;
		}
	}
}
