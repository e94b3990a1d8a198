/*
 * Declares the low-level operations on a text control. These cover reading and writing plain and
 * RTF text, selection by start and end offsets, formatting, clipboard actions, undo, scrolling and
 * the caret rectangle, plus a set of capability flags.
 */
using System;
using System.Drawing;

namespace DesktopDictation.DictationTarget {
    /// <summary>
    /// Each value is a separate bit, so formats combine. For example, Bold | Underline is 0x0005.
    /// </summary>
    [Flags]
    public enum TextFormat {
        Bold = 0x0001,
        Italic = 0x0002,
        Underline = 0x0004
    }

    public interface ITextControl {
        bool IsSupported { get; }
        bool IsRtfSupported { get; }
        bool IsScreenScrapingEnabled { get; }
        bool IsTargetWindowSupported { get; }
        bool IgnoreUnchangedFocus { get; }
        bool IsSendKeysUsedToInsertText { get; }
        bool IsCorrectionBox { get; }
        bool IsSpeechBox { get; }

        string ParagraphMarker { get; }

        // These properties can be set externally
        int NumNewLinesAfterParagraph { get; set; }
        int NumSpacesAfterSentence { get; set; }

        string GetText();
        int GetTextLength();
        void InsertText(string text);
        void InsertRtfText(string rtf);
        string GetRtfText();
        string GetSelectedRtfText();
        void FormatText(TextFormat format);
        /// <summary>
        /// Gives the selection bounds through the two out parameters and also returns an int.
        /// </summary>
        int GetSelection(out int selectionStart, out int selectionEnd);
        void SetSelection(int selectionStart, int selectionEnd);
        void DeleteSelection();
        void Cut();
        void Copy();
        void Paste();
        void Undo();
        void ScrollUp();
        void ScrollDown();
        void ScrollCaret();
        Rectangle GetCaretRec();

        void KillBugs();
        void TryKillBugs();
    }   
}
