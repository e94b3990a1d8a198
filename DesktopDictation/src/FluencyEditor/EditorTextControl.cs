/*
 * Presents a WPF TextBox as an ITextControl, so dictation can read and change the editor's text.
 * Every access goes through OnTextBox. On the box's own dispatcher thread the call runs directly;
 * from any other thread it is marshalled with Dispatcher.Invoke, and the caller blocks until it
 * has run. The box holds plain text only. RTF coming in is converted to plain text, and text going
 * out is converted to RTF.
 */
using System;
using System.Drawing;
using System.Windows.Controls;
using DesktopDictation.DictationTarget;

namespace DesktopDictation.FluencyEditor
{
    /// <summary>
    /// The editor's text box as a dictation target's text control; calls from other threads run
    /// on the text box's own.
    /// </summary>
    public class EditorTextControl : ITextControl
    {
        private readonly TextBox textBox_;

        public EditorTextControl(TextBox textBox)
        {
            textBox_ = textBox;
            // These paragraph and sentence spacing defaults can be changed later through the
            // setters.
            NumNewLinesAfterParagraph = 2;
            NumSpacesAfterSentence = 2;
        }

        private T OnTextBox<T>(Func<T> call)
        {
            // CheckAccess skips Invoke when the caller is already on the UI thread. Invoke returns
            // the call's value, and an exception from the call comes back to the caller.
            return textBox_.Dispatcher.CheckAccess() ? call() : textBox_.Dispatcher.Invoke(call);
        }

        private void OnTextBox(Action call)
        {
            // The action is wrapped in a function that returns a dummy 0, so both overloads share
            // one dispatch path.
            OnTextBox(() => { call(); return 0; });
        }

        public bool IsSupported { get { return true; } }
        public bool IsRtfSupported { get { return false; } }
        public bool IsScreenScrapingEnabled { get { return true; } }
        public bool IsTargetWindowSupported { get { return true; } }
        public bool IgnoreUnchangedFocus { get { return false; } }
        public bool IsSendKeysUsedToInsertText { get { return false; } }
        public bool IsCorrectionBox { get { return false; } }
        public bool IsSpeechBox { get { return true; } }
        public string ParagraphMarker { get { return "\r\n"; } }
        public int NumNewLinesAfterParagraph { get; set; }
        public int NumSpacesAfterSentence { get; set; }

        public string GetText() { return OnTextBox(() => textBox_.Text); }
        public int GetTextLength() { return OnTextBox(() => textBox_.Text.Length); }
        /// <summary>
        /// Setting SelectedText puts the text at the caret or over the selection. The second call
        /// sets the selection length to 0. The two calls are separate dispatcher calls.
        /// </summary>
        public void InsertText(string text) { OnTextBox(() => textBox_.SelectedText = text); OnTextBox(() => textBox_.SelectionLength = 0); }
        public void InsertRtfText(string rtf) { InsertText(CompresssionUtils.convertRtfToPlainText(rtf)); }
        public string GetRtfText() { return CompresssionUtils.convertPlainTextToRtf(GetText()); }
        public string GetSelectedRtfText() { return CompresssionUtils.convertPlainTextToRtf(OnTextBox(() => textBox_.SelectedText)); }
        public void FormatText(TextFormat format) { }

        public int GetSelection(out int selectionStart, out int selectionEnd)
        {
            int start = OnTextBox(() => textBox_.SelectionStart);
            // The end is derived from start plus length. Start 5 with length 3 gives end 8, and
            // the method returns 3.
            int end = start + OnTextBox(() => textBox_.SelectionLength);
            selectionStart = start;
            selectionEnd = end;
            return end - start;
        }

        /// <summary>
        /// The end position is turned into a length for Select: (5, 8) selects 3 characters from
        /// index 5.
        /// </summary>
        public void SetSelection(int selectionStart, int selectionEnd) { OnTextBox(() => textBox_.Select(selectionStart, selectionEnd - selectionStart)); }
        public void DeleteSelection() { OnTextBox(() => textBox_.SelectedText = string.Empty); }
        public void Cut() { OnTextBox(() => textBox_.Cut()); }
        public void Copy() { OnTextBox(() => textBox_.Copy()); }
        public void Paste() { OnTextBox(() => textBox_.Paste()); }
        public void Undo() { OnTextBox(() => textBox_.Undo()); }
        public void ScrollUp() { OnTextBox(() => textBox_.LineUp()); }
        public void ScrollDown() { OnTextBox(() => textBox_.LineDown()); }
        /// <summary>
        /// Scrolls to the line that holds the caret, found from the caret's character index.
        /// </summary>
        public void ScrollCaret() { OnTextBox(() => textBox_.ScrollToLine(textBox_.GetLineIndexFromCharacterIndex(textBox_.CaretIndex))); }

        public Rectangle GetCaretRec()
        {
            return OnTextBox(() =>
            {
                System.Windows.Rect caret = textBox_.GetRectFromCharacterIndex(textBox_.CaretIndex);
                // The caret rectangle's coordinates are cut to whole pixels. Its width is raised
                // to at least 1, so a zero-width caret still gives a rectangle with some area.
                return new Rectangle((int)caret.X, (int)caret.Y, Math.Max(1, (int)caret.Width), (int)caret.Height);
            });
        }

        public void KillBugs() { }
        public void TryKillBugs() { }
    }
}
