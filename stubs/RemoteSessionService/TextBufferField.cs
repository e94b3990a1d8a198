using System;
using System.Drawing;
using System.Text;
using DesktopDictation.DictationTarget;

namespace RemoteSessionService
{
    /// <summary>
    /// A text field over a buffer with a selection; dictated text replaces the selection and leaves
    /// the caret after it. Members the remote client never needs are not served.
    /// </summary>
    public class TextBufferField : IApplicationTextField
    {
        private readonly StringBuilder text_ = new StringBuilder();
        private int selStart_, selEnd_;
        private readonly object lock_ = new object();

        public IntPtr Id { get { return new IntPtr(1); } }
        public string Title { get { return "Remote text field"; } }
        public bool IsFocused { get { return true; } }
        public bool IsRemoteApp { get; set; }
        public bool IsAutoCapitalizationEnabled { get; set; } = true;
        public bool IsAutoSpacingEnabled { get; set; } = true;
        public bool IsSupportedApp { get { return true; } }
        public bool IsScreenScrapingEnabled { get { return false; } }
        public bool IsRtfSupported { get { return false; } }
        public bool IsTargetWindowSupported { get { return true; } }
        public bool IgnoreUnchangedFocus { get { return false; } }
        public string VirtualLeftContext { get; set; }
        public string VirtualRightContext { get; set; }
        public int NumSpacesAfterSentence { get; private set; } = 1;
        public int NumNewLinesAfterParagraph { get; private set; } = 1;

        public void SetProperty(string name, string value)
        {
            if (name == "DD.SpacesAfterSentenceEnd")
                NumSpacesAfterSentence = int.Parse(value);
            else if (name == "DD.EnterKeyPressesPerNewParagraph")
                NumNewLinesAfterParagraph = int.Parse(value);
        }

        public string InsertText(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext)
        {
            return InsertText2(leftContext, adjustedLeftContext, text, adjustedText, rightContext, adjustedRightContext, 4, 1).InsertedText;
        }

        public InsertTextResult InsertText2(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext, int leftWordCount, int rightWordCount)
        {
            lock (lock_)
            {
                ReplaceSelection(adjustedText ?? string.Empty);
                return new InsertTextResult { InsertedText = adjustedText, Context = GetContext(leftWordCount, rightWordCount) };
            }
        }

        public void TransferText(string text)
        {
            lock (lock_)
            {
                ReplaceSelection(text);
            }
        }

        private void ReplaceSelection(string text)
        {
            text_.Remove(selStart_, selEnd_ - selStart_).Insert(selStart_, text);
            selStart_ = selEnd_ = selStart_ + text.Length;
        }

        public string GetAllText()
        {
            lock (lock_) { return text_.ToString(); }
        }

        public string GetSelectedText()
        {
            lock (lock_) { return text_.ToString(selStart_, selEnd_ - selStart_); }
        }

        public string GetSelectableText()
        {
            return GetSelectedText();
        }

        public string GetLeftContext(int wordCount)
        {
            lock (lock_) { return DictationTextProcessing.GetLeftContext(text_.ToString(0, selStart_), wordCount); }
        }

        public string GetRightContext(int wordCount)
        {
            lock (lock_) { return DictationTextProcessing.GetRightContext(text_.ToString(selEnd_, text_.Length - selEnd_), wordCount); }
        }

        public Context GetContext(int leftWordCount, int rightWordCount)
        {
            lock (lock_)
            {
                string selected = GetSelectedText();
                return new Context(GetLeftContext(leftWordCount), GetRightContext(rightWordCount), selected, selected);
            }
        }

        /// <summary>
        /// Selects the last occurrence of the text before the caret, or else the first after it.
        /// </summary>
        public string SelectText(string text)
        {
            lock (lock_)
            {
                string all = text_.ToString();
                int index = selStart_ > 0 ? all.LastIndexOf(text, selStart_ - 1, selStart_, StringComparison.OrdinalIgnoreCase) : -1;
                if (index < 0)
                    index = all.IndexOf(text, selEnd_, StringComparison.OrdinalIgnoreCase);
                if (index < 0)
                    return null;
                selStart_ = index;
                selEnd_ = index + text.Length;
                return GetSelectedText();
            }
        }

        public void SelectAll()
        {
            lock (lock_) { selStart_ = 0; selEnd_ = text_.Length; }
        }

        public void UnselectText()
        {
            lock (lock_) { selStart_ = selEnd_; }
        }

        public void DeleteSelection()
        {
            lock (lock_) { ReplaceSelection(string.Empty); }
        }

        public void MoveToBeginningOfDocument()
        {
            lock (lock_) { selStart_ = selEnd_ = 0; }
        }

        public void MoveToEndOfDocument()
        {
            lock (lock_) { selStart_ = selEnd_ = text_.Length; }
        }

        public bool HasSelectionChanged() { return false; }
        public Rectangle GetClientCaretRectangle() { return Rectangle.Empty; }
        public void Dispose() { }

        private static Exception NotServed(string member)
        {
            return new NotSupportedException(member + " is not served by the remote session stand-in");
        }

        public string InsertRtfText(string text) { throw NotServed("InsertRtfText"); }
        public string InsertCompressedRtfText(string compressedText) { throw NotServed("InsertCompressedRtfText"); }
        public string SelectNext() { throw NotServed("SelectNext"); }
        public string SelectPrevious() { throw NotServed("SelectPrevious"); }
        public string SelectNextWord(int wordCount) { throw NotServed("SelectNextWord"); }
        public string SelectPreviousWord(int wordCount) { throw NotServed("SelectPreviousWord"); }
        public string SelectCurrentSentence() { throw NotServed("SelectCurrentSentence"); }
        public string SelectNextSentence() { throw NotServed("SelectNextSentence"); }
        public string SelectPreviousSentence() { throw NotServed("SelectPreviousSentence"); }
        public string SelectCurrentParagraph() { throw NotServed("SelectCurrentParagraph"); }
        public string SelectNextParagraph() { throw NotServed("SelectNextParagraph"); }
        public string SelectPreviousParagraph() { throw NotServed("SelectPreviousParagraph"); }
        public string GetSelectedRtfText() { throw NotServed("GetSelectedRtfText"); }
        public string GetSelectedCompressedRtfText() { throw NotServed("GetSelectedCompressedRtfText"); }
        public void InsertCorrection(string leftContext, string adjustedLeftContext, string text, string adjustedText, string rightContext, string adjustedRightContext) { throw NotServed("InsertCorrection"); }
        public void CancelCorrection() { throw NotServed("CancelCorrection"); }
        public void InsertBefore(string text) { throw NotServed("InsertBefore"); }
        public void InsertAfter(string text) { throw NotServed("InsertAfter"); }
        public void MoveToBeginningOfSentence() { throw NotServed("MoveToBeginningOfSentence"); }
        public void MoveToEndOfSentence() { throw NotServed("MoveToEndOfSentence"); }
        public void MoveToBeginningOfParagraph() { throw NotServed("MoveToBeginningOfParagraph"); }
        public void MoveToEndOfParagraph() { throw NotServed("MoveToEndOfParagraph"); }
        public void Uppercase(string text) { throw NotServed("Uppercase"); }
        public void Lowercase(string text) { throw NotServed("Lowercase"); }
        public void Propercase(string text) { throw NotServed("Propercase"); }
        public void UppercaseSelection() { throw NotServed("UppercaseSelection"); }
        public void LowercaseSelection() { throw NotServed("LowercaseSelection"); }
        public void PropercaseSelection() { throw NotServed("PropercaseSelection"); }
        public void ToggleBoldOnSelection() { throw NotServed("ToggleBoldOnSelection"); }
        public void ToggleBold(string text) { throw NotServed("ToggleBold"); }
        public void ToggleItalicOnSelection() { throw NotServed("ToggleItalicOnSelection"); }
        public void ToggleItalic(string text) { throw NotServed("ToggleItalic"); }
        public void ToggleUnderlineOnSelection() { throw NotServed("ToggleUnderlineOnSelection"); }
        public void ToggleUnderline(string text) { throw NotServed("ToggleUnderline"); }
        public void CutSelection() { throw NotServed("CutSelection"); }
        public void CopySelection() { throw NotServed("CopySelection"); }
        public void PasteSelection() { throw NotServed("PasteSelection"); }
        public void DeleteNextWord(int wordCount) { throw NotServed("DeleteNextWord"); }
        public void DeletePreviousWord(int wordCount) { throw NotServed("DeletePreviousWord"); }
        public void DeleteCurrentSentence() { throw NotServed("DeleteCurrentSentence"); }
        public void DeleteNextSentence() { throw NotServed("DeleteNextSentence"); }
        public void DeletePreviousSentence() { throw NotServed("DeletePreviousSentence"); }
        public void DeleteCurrentParagraph() { throw NotServed("DeleteCurrentParagraph"); }
        public void DeleteNextParagraph() { throw NotServed("DeleteNextParagraph"); }
        public void DeletePreviousParagraph() { throw NotServed("DeletePreviousParagraph"); }
        public void ScrollUp() { throw NotServed("ScrollUp"); }
        public void ScrollDown() { throw NotServed("ScrollDown"); }
        public void ScrollCaret() { throw NotServed("ScrollCaret"); }
        public void SendKeys(string keys) { throw NotServed("SendKeys"); }
        public void Undo() { throw NotServed("Undo"); }
    }
}
