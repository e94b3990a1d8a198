using System;
using System.Threading;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

using EvnoRexEditCtrl2Lib;

namespace DesktopDictation.DictationTarget
{
	/// <summary>
    /// Provides an IApplicationTextField implementation for
    /// AME controls hosted in an AME host application.
	/// </summary>
    public class ApplicationAME : ApplicationBase, IApplicationAME
	{
        /// <summary>
        /// Returns null both when the window hosts no editor and when the lookup throws. Callers
        /// cannot tell these two cases apart.
        /// </summary>
        new public static IApplicationTextField GetInstance(AppWindow dictationAppWin)
		{
			try
			{
				// Determine if the application contains an AME editor
                EvnoRexEditCtrl2Lib.ICdsEditorCtrl editorCtrl = GetCdsEditorCtrl(dictationAppWin);
				if (editorCtrl == null)
				{
					// Application does not expose an interface to AME.
					return null;
				}
				
				// Return an instance of our IApplicationTextField which wraps AME.
				ApplicationAME appInstance = new ApplicationAME(editorCtrl, dictationAppWin);
				return appInstance;
			}
			catch (Exception ex)
			{
				Logging.writeLine("ApplicationAME::GetInstance exception", ex);
				return null;
			}
		}

        /// <summary>
        /// Wraps an editor obtained without a window. A null window makes IsFluencyEditor false,
        /// and EnsureIsWindow skips the base check only when the dictation window handle is zero.
        /// </summary>
        new public static ApplicationAME GetInstance(EvnoRexEditCtrl2Lib.ICdsEditorCtrl editorCtrl)
        {
            ApplicationAME appInstance = new ApplicationAME(editorCtrl, null);
            return appInstance;
        }

        /// <summary>
        /// Only windows owned by this process can qualify, matched on a case-insensitive title
        /// substring.
        /// </summary>
        public static bool IsFluencyEditorWindow(AppWindow appWin)
        {
            bool isWin = false;

            if (ApplicationBase.IsValidAppWin(appWin))
            {
                Process curProc = Process.GetCurrentProcess();
                uint procId = appWin.GetProcessId();

                if (curProc.Id == procId)
                {
                    string windowTitle = appWin.GetTopWindowTitle();
                    if ((windowTitle != null) && (windowTitle.ToLower().Contains("fluency editor")))
                    {
                        isWin = true;
                    }
                }
            }
            return isWin;
        }

		/// <summary>
		/// Walks up the parent chain from an Internet Explorer_Server window through browser-host
		/// classes. Only ATL-hosted windows are queried for the native object model, and the walk
		/// stops at the first unrelated class.
		/// </summary>
		public static EvnoRexEditCtrl2Lib.ICdsEditorCtrl GetCdsEditorCtrl(AppWindow appWin)
		{
			if (!User32.IsWindow(appWin.WindowHandle))
			{
				return null;
			}

			string realClassName = appWin.GetRealClassName();
			if (realClassName != "Internet Explorer_Server")
			{
				return null;
			}

			EvnoRexEditCtrl2Lib.ICdsEditorCtrl editorCtrl = null;

			for (IntPtr parentWindow = appWin.WindowHandle; parentWindow != IntPtr.Zero; parentWindow = User32.GetAncestor(parentWindow, DesktopDictation.User32.GetAncestor_Flags.GetParent))
			{
				AppWindow parentAppWin = new AppWindow(parentWindow);
				realClassName = parentAppWin.GetRealClassName();
				if (realClassName == "Internet Explorer_Server" || realClassName == "Shell DocObject View" || realClassName == "Shell Embedding" || realClassName.StartsWith("ATL:"))
				{
					if (realClassName.StartsWith("ATL:"))
					{
						Logging.writeLine(String.Format("ApplicationAME::GetCdsEditorCtrl calling AccessibleObjectFromWindow window={0} class={1}", parentWindow, realClassName));
						// OBJID_NATIVEOM asks the window for its native object model instead of
						// its accessibility object.
						UInt32 objectId = 0xFFFFFFF0; // OBJID_NATIVEOM
						// IID_IDispatch, the interface requested from the native object model.
						System.Guid intfId = new System.Guid(0x00020400, unchecked((short)0x0000), unchecked((short)0x0000), (byte)0xC0, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x46);

						System.Guid intfId2 = intfId;
						Object objectResult = null;
						Oleacc.AccessibleObjectFromWindow(parentWindow, objectId, ref intfId2, ref objectResult);
						// A result that does not implement the editor interface continues the walk
						// to the next ancestor.
						if (objectResult != null)
						{
							editorCtrl = objectResult as EvnoRexEditCtrl2Lib.ICdsEditorCtrl;
							if (editorCtrl != null)
							{
								return editorCtrl;
							}
						}
					}
				}
				else
				{
					break;
				}
			}

			return null;
		}



		/// <summary>
		/// Protect and constructor used by ApplicationProvider factory class to create a new instance to wrap the specified editor.
		/// </summary>
		/// <param name="editorCtrl"></param>
        protected ApplicationAME(EvnoRexEditCtrl2Lib.ICdsEditorCtrl editorCtrl, AppWindow dictationAppWin)
            : base(dictationAppWin)
		{
			// Any other value for the Enter-presses setting falls back to one paragraph tag.
			this.IsTargetWindowSupported = true;
			this.EditorCtrl = editorCtrl;
            this.IsFluencyEditor = IsFluencyEditorWindow(dictationAppWin);
		}

		public EvnoRexEditCtrl2Lib.ICdsEditorCtrl EditorCtrl { get; private set; }

        public bool IsFluencyEditor { get; private set; }
       

		#region IApplicationTextField Members

		#region ... Settings ...

		/// <summary>
		/// Allows any specific application behavior.
        /// </summary>
        protected override void DoSetProperty(string name, string value)
		{
			// Interpret the property name and make some AME specific adjustments.
			if (name == "DD.EnterKeyPressesPerNewParagraph")
			{
				// If EnterKeypressesPerNewParagraph is set to 2 then we need to set the 
                // number of <p> tags per newline in AME to 2 within DD.
				if (value == "2")
				{
					EditorCtrl.SetProperty("PTagCountOnNewParagraph", "2");
				}
				else
				{
					EditorCtrl.SetProperty("PTagCountOnNewParagraph", "1");
				}
			}
			else if (name == "DD.SpacesAfterSentenceEnd")
			{
				int spaceCount;
				// Non-numeric values are ignored and leave the current setting unchanged.
				if (int.TryParse(value, out spaceCount))
				{
					EditorCtrl.AutoCapSpacesAfterPeriod = spaceCount;
				}
			}
		}
		#endregion

		#region ... Text input and control ...

        protected override string DoInsertText(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
		{
			// Remember function return value.
            string completeText = adjustedText;

			// Delete specified text range at text insertion pointer's location.
			EvnoRexEditCtrl2Lib.ITextRange selRange = EditorCtrl.GetVisibleSelection();
			// The current selection is deleted first so the dictated text replaces it.
			selRange.Delete();

			// Find first end of line character.
            string searchString = "\r\n";
            // The separator is chosen once, from the first kind found, and only that kind is split
            // on. For example, "a\r\nb\nc" splits only at \r\n, and "b\nc" is inserted as text.
            int newlineIndex = adjustedText.IndexOf(searchString);
            if (newlineIndex < 0)
            {
                searchString = "\r";
                newlineIndex = adjustedText.IndexOf(searchString);
            }
            if (newlineIndex < 0)
            {
                searchString = "\n";
                newlineIndex = adjustedText.IndexOf(searchString);
            }

			// Loop end of line search until all text is inserted.			
			while (newlineIndex >= 0)
			{
				// Insert portion of text leading up to end of line character.
                string tempText = adjustedText.Substring(0, newlineIndex);
				// Consecutive separators produce an empty segment, so only a new line is added.
				if (!String.IsNullOrEmpty(tempText))
				{
					selRange.InsertText(tempText);
				}
				// Insert a new paragraph.
				selRange.InsertNewLine();

				// Find next end of line character.
                adjustedText = adjustedText.Substring(newlineIndex + searchString.Length, adjustedText.Length - newlineIndex - searchString.Length);
                // Trims the separator and everything before it, then searches the remainder.
                newlineIndex = adjustedText.IndexOf(searchString);
			}

			// Insert remaining text.			
            if (!String.IsNullOrEmpty(adjustedText))
			{
                selRange.InsertText(adjustedText);
			}

			// Move the insertion pointer to the end of the text range and deselect it.
			selRange.GetBegin().MoveTo(selRange.GetEnd());
			selRange.Select();

            // Returns the adjusted text from before splitting, because adjustedText is consumed by
            // the loop.
            return completeText;
		}

        protected override string DoGetAllText()
		{
			EvnoRexEditCtrl2Lib.ITextRange txtRange = EditorCtrl.GetVisibleSelection();
			txtRange.GetBegin().MoveToBeginOfDocument();
			txtRange.GetEnd().MoveToEndOfDocument();
			string fullText = txtRange.GetText();
			return fullText;
		}

		protected override string DoGetSelectedText()
		{
			EvnoRexEditCtrl2Lib.ITextRange txtRange = EditorCtrl.GetVisibleSelection();
			string selText = txtRange.GetText();
			return selText;
		}

        protected override string DoGetLeftContext(int wordCount)
		{
            // The range is duplicated so moving its pointers does not alter the visible selection.
            // The range is collapsed to the selection start and then grown left by wordCount
            // words.
            EvnoRexEditCtrl2Lib.ITextRange txtRange = EditorCtrl.GetVisibleSelection().Duplicate();
            EvnoRexEditCtrl2Lib.ITextPointer txtPointer = txtRange.GetBegin();
            txtRange.GetEnd().MoveTo(txtPointer);

            for (int i = 0; i < wordCount; ++i)
            {
                txtPointer.MoveToPrevWordBegin();
            }

            string context = txtRange.GetText();
		    return context;
		}

		protected override string DoGetRightContext(int wordCount)
		{
            // This mirrors the left-context lookup, collapsing to the selection end and then
            // growing right.
            EvnoRexEditCtrl2Lib.ITextRange txtRange = EditorCtrl.GetVisibleSelection().Duplicate();
            EvnoRexEditCtrl2Lib.ITextPointer txtPointer = txtRange.GetEnd();
            txtRange.GetBegin().MoveTo(txtPointer);

            for (int i = 0; i < wordCount; ++i)
            {
                txtPointer.MoveToNextWordEnd();
            }

            string context = txtRange.GetText();
            return context;
		}

		/// <summary>
		/// Return the visible text in the control, without context-sensitive prompts
		/// showing. 
		/// </summary>
		/// <returns>Text, or a null string if unable to retrieve information.</returns>
		protected override string DoGetSelectableText()
		{
			// Get the full visible content.
			string documentText = this.EditorCtrl.getVisibleScreenContent();

			return documentText;
		}


        protected override void DoInsertCorrection(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
		{
			EvnoRexEditCtrl2Lib.ICdsEditorDocument editorDoc = EditorCtrl.GetVisibleDocument();

			// Delete text and put the new text into document.
			EvnoRexEditCtrl2Lib.ITextRange selRange = EditorCtrl.GetVisibleSelection();

			try
			{
                // The audio span is deleted before the text is replaced, while the selection still
                // covers the original words.
                EditorCtrl.SetFocusJavaOnly();

				// Delete audio text before replacing the text in the document.
                if (EditorCtrl.GetAudioPlayer().CanPlayback())
                {
                    EditorCtrl.GetAudioPlayer().DeleteAudio(selRange.GetAudioStartTime(), selRange.GetAudioEndTime());
                }

                // The undo unit is always closed in the finally block. This keeps the editor's
                // undo grouping balanced even if the replace throws.
                editorDoc.BeginUndoUnit("UndoCorrection");
                selRange.ReplaceText(adjustedText);
                selRange.NormalizeSpacesAndAutoCap();
                selRange.GetBegin().MoveTo(selRange.GetEnd());
                selRange.Select();
			}
			finally
			{
                editorDoc.EndUndoUnit();
			}
		}

		protected override void DoCancelCorrection()
		{
            // Even if this is actually a keyboard correction cancel, changing focus shouldn't hurt anything.
			EditorCtrl.SetFocusJavaOnly();
		}

		protected override void DoPropercaseSelection()
		{
			// Get selected text.
			EvnoRexEditCtrl2Lib.ITextRange selRange = EditorCtrl.GetVisibleSelection();
			string selText = selRange.GetText();

			// Replace with propercased text (e.g. "HELLO" to "Hello")
            // Added ToLower in case existing text is not all caps
			if (!String.IsNullOrEmpty(selText))
			{
                // Lowering the text first lets ToTitleCase change all-caps words. For example,
                // "HELLO WORLD" becomes "Hello World", because ToTitleCase leaves all-caps words
                // unchanged.
                string propercasedText = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(selText.ToLower());
                selRange.ReplaceText(propercasedText);
                selRange.Select();
			}
		}

		protected override void DoCutSelection()
		{
			// Cut selected text to clipboard.
			EditorCtrl.Cut();
		}

		protected override void DoCopySelection()
		{
			// Copy selected text to clipboard.
			EditorCtrl.Copy();
		}

		protected override void DoPasteSelection()
		{
			// Paste clipboard text over the selection.
			EditorCtrl.Paste();
		}

		protected override void DoUndo()
		{
			// Undo last action.
			EditorCtrl.Undo();
		}

		protected override void DoRemoveAllFields()
		{
            // Strips every square bracket from the whole document and rewrites it, leaving the
            // caret at the end.
            string allText = DoGetAllText();
            allText = allText.Replace("[", string.Empty);
            allText = allText.Replace("]", string.Empty);
			EvnoRexEditCtrl2Lib.ITextRange txtRange = EditorCtrl.GetVisibleSelection();
			txtRange.GetBegin().MoveToBeginOfDocument();
			txtRange.GetEnd().MoveToEndOfDocument();
			txtRange.ReplaceText(allText);
			txtRange.GetBegin().MoveToEndOfDocument();
			txtRange.GetEnd().MoveToEndOfDocument();
			txtRange.Select();
		}

		#endregion

		#region ... Targetting ...

		protected override Rectangle DoGetClientCaretRectangle()
		{
			// The rendering of the AME text field is either Win32 or HTML/DHTML/JS, depending on
			// the application.

			Rectangle caretRect = Rectangle.Empty;

            //
            // Don't bother getting the caret position if the text box does not have the foreground window focus
            // This way we won't be continually switching between IE and our process
            //
            bool hasFocus = DoesWindowHaveFocus(_dictationWindow);

            // The caret is only computed when the dictation window has focus. An unfocused editor
            // returns Rectangle.Empty.
            if (hasFocus)
            {
                // Get selection start and end lines and end position.
                EvnoRexEditCtrl2Lib.ITextRange selRange = EditorCtrl.GetVisibleSelection();

                // The +2 offsets widen the point slightly. Height is bottom line Y plus 2 minus
                // top Y.
                int left = selRange.GetEnd().GetCoordsX() + 2;
                int top = selRange.GetEnd().GetCoordsY(true);
                int bottom = selRange.GetEnd().GetCoordsY(false) + 2;

                User32.GUITHREADINFO guiInfo = new DesktopDictation.User32.GUITHREADINFO();
                guiInfo.cbSize = Marshal.SizeOf(guiInfo);
                Boolean success = User32.GetGUIThreadInfo(0, out guiInfo);
                if (success && (guiInfo.hwndActive != IntPtr.Zero) && (guiInfo.hwndFocus != IntPtr.Zero))
                {
                    // A height of 1 or less is skipped, and the rectangle is left empty.
                    Rectangle rect = new Rectangle(left, top, 1, (bottom - top));
                    if (!rect.IsEmpty && rect.Height > 1)
                    {
                        var topLeft = new Point(rect.Left, rect.Top);
                        // Maps from the focus window to the active window's coordinates. A return
                        // of 0 means failure and leaves the rectangle empty.
                        if (User32.MapWindowPoints(guiInfo.hwndFocus, guiInfo.hwndActive, ref topLeft, 1) > 0)       // 0 on failure (If source and destination parameters are null, MapWindowPoints will return 0)
                        {
                            var bottomRight = new Point(rect.Right, rect.Bottom);
                            if (User32.MapWindowPoints(guiInfo.hwndFocus, guiInfo.hwndActive, ref bottomRight, 1) > 0)  // 0 on failure (If source and destination parameters are null, MapWindowPoints will return 0?)
                            {
                                caretRect = new Rectangle(topLeft.X, topLeft.Y, (bottomRight.X - topLeft.X), (bottomRight.Y - topLeft.Y));
                            }
                        }
                    }
                }
            }
            // A mapped height of exactly 1 is replaced by a default-height caret that ends at the
            // original Y.
            if (caretRect.Height == 1)
            {
                const int defaultHeight = 12; // approximately what win services and other terminal emulators do
                caretRect = new Rectangle(caretRect.X, caretRect.Y - defaultHeight, 1, defaultHeight);
            }
			return caretRect;
		}

		protected override void DoSendKeys(string keys)
		{
			// With a local dictation window, keys go through the instance helper. Otherwise they
			// are sent to whichever window currently has GUI focus.
			if (_dictationWindow != IntPtr.Zero)
			{
				_autoIt.SendKeys(keys);
				return;
			}

            // If we don't have a local window for the main DDApp window use the autoIt window for focus control
            User32.GUITHREADINFO lpgui;
            lpgui = new User32.GUITHREADINFO();
            lpgui.cbSize = Marshal.SizeOf(lpgui);
            User32.GetGUIThreadInfo(0, out lpgui);

            IntPtr ieWindow = lpgui.hwndFocus;

			AutoItHelper.SendKeys(ieWindow, keys);
        }

        protected override void EnsureIsWindow(IntPtr hWnd)
        {
            if (_dictationWindow != IntPtr.Zero)
            {
                base.EnsureIsWindow(hWnd);
            }
        }


        #endregion

		#endregion
	}
}
