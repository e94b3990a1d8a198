/*
 * Defines the contract for a text field that receives dictation. It covers inserting plain, RTF or
 * compressed RTF text, reading context around the caret, moving and changing the selection,
 * formatting, cut and paste, deleting, scrolling and corrections. Insertion and correction take
 * each piece of left context, text and right context as both a raw and an adjusted string. Context
 * reads return either strings or a Context object, and InsertText2 returns the inserted text
 * together with a Context in an InsertTextResult.
 */
using System;
using System.Drawing;

namespace DesktopDictation.DictationTarget {
    public interface IApplicationTextField {
        IntPtr Id { get; }
        string Title { get; }
        bool IsFocused { get; }
        /// <summary>
        /// These flags and the two virtual context strings are the only settable members, so
        /// callers can change them after the field is created.
        /// </summary>
        bool IsRemoteApp { get; set; }
        bool IsAutoCapitalizationEnabled { get; set; }
        bool IsAutoSpacingEnabled { get; set; }
        bool IsSupportedApp { get; }
        bool IsScreenScrapingEnabled { get; }
        bool IsRtfSupported { get; }
        bool IsTargetWindowSupported { get; }
        bool IgnoreUnchangedFocus { get; }
        string VirtualLeftContext { get; set; }
        string VirtualRightContext { get; set; }
        int NumSpacesAfterSentence { get; }
        int NumNewLinesAfterParagraph { get; }

        void SetProperty(string name, string value);

        /// <summary>
        /// Returns a string, while InsertText2 takes the same six strings plus word counts and
        /// returns a full InsertTextResult.
        /// </summary>
        string InsertText(string leftContext, string adjustedLeftContext,
                  string text, string adjustedText,
                  string rightContext, string adjustedRightContext);
        /// <summary>
        /// The two word counts match those of GetContext, so the returned Context can describe the
        /// same span a GetContext call would.
        /// </summary>
        InsertTextResult InsertText2(string leftContext, string adjustedLeftContext,
                  string text, string adjustedText,
                  string rightContext, string adjustedRightContext,
                  int leftWordCount, int rightWordCount);

        string InsertRtfText(string text);
        /// <summary>
        /// Takes the text in compressed form, matching what GetSelectedCompressedRtfText returns.
        /// </summary>
        string InsertCompressedRtfText(string compressedText);
        void TransferText(string text);

        string GetAllText();
        string GetSelectableText();
        string GetLeftContext(int wordCount);
        string GetRightContext(int wordCount);
        /// <summary>
        /// Bundles left, right, selected and selectable text in one Context object, instead of
        /// separate GetLeftContext, GetRightContext, GetSelectedText and GetSelectableText calls.
        /// </summary>
        Context GetContext(int leftWordCount, int rightWordCount);
         
        /// <summary>
        /// Most selection methods return a string, while SelectAll and UnselectText return nothing.
        /// </summary>
        string SelectText(string text);
        string SelectNext();
        string SelectPrevious();
        string SelectNextWord(int wordCount);
        string SelectPreviousWord(int wordCount);
        string SelectCurrentSentence();
        string SelectNextSentence();
        string SelectPreviousSentence();
        string SelectCurrentParagraph();
        string SelectNextParagraph();
        string SelectPreviousParagraph();
        void SelectAll();
        void UnselectText();
        string GetSelectedText();
        string GetSelectedRtfText();
        string GetSelectedCompressedRtfText();
        bool HasSelectionChanged();

        /// <summary>
        /// Returns nothing, unlike InsertText, and has a matching CancelCorrection.
        /// </summary>
        void InsertCorrection(string leftContext, string adjustedLeftContext,
                  string text, string adjustedText,
                  string rightContext, string adjustedRightContext);
        void CancelCorrection();

        /// <summary>
        /// The rectangle comes from System.Drawing and, going by the name, is in client
        /// coordinates.
        /// </summary>
        Rectangle GetClientCaretRectangle();

        void InsertBefore(string text);
        void InsertAfter(string text);
        void MoveToBeginningOfSentence();
        void MoveToEndOfSentence();
        void MoveToBeginningOfParagraph();
        void MoveToEndOfParagraph();
        void MoveToBeginningOfDocument();
        void MoveToEndOfDocument();

        void Uppercase(string text);
        void Lowercase(string text);
        void Propercase(string text);
        void UppercaseSelection();
        void LowercaseSelection();
        void PropercaseSelection();
        void ToggleBoldOnSelection();
        void ToggleBold(string text);
        void ToggleItalicOnSelection();
        void ToggleItalic(string text);
        void ToggleUnderlineOnSelection();
        void ToggleUnderline(string text);

        void CutSelection();
        void CopySelection();
        void PasteSelection();
        void DeleteSelection();
        void DeleteNextWord(int wordCount);
        void DeletePreviousWord(int wordCount);
        void DeleteCurrentSentence();
        void DeleteNextSentence();
        void DeletePreviousSentence();
        void DeleteCurrentParagraph();
        void DeleteNextParagraph();
        void DeletePreviousParagraph();
        void ScrollUp();
        void ScrollDown();
        void ScrollCaret();
        void SendKeys(string keys);
        void Undo();
        void Dispose();
    }
}
