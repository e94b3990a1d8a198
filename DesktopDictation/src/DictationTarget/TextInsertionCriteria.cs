using System.Collections.Generic;
using System.Linq;
using DesktopDictation.Option;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// The dictated words to insert, split by the given word splitter, with the text left and right
    /// of the insertion point, and how DictationTextProcessing.Adjust may change them.
    /// </summary>
    public class TextInsertionCriteria
    {
        public delegate string[] GetWordsDelegate(string text);

        /// <summary>
        /// A piece of text whose value Adjust changes in place.
        /// </summary>
        public class Text
        {
            public Text(string value)
            {
                AdjustedValue = value ?? string.Empty;
            }

            public string AdjustedValue { get; set; }
            public bool IsEndOfSentence { get; set; }
            public bool CanUpperCaseNextWord { get; set; }
        }

        public TextInsertionCriteria(string insertText, GetWordsDelegate getWords, string leftContext, string rightContext, List<int> leftQuotes, List<int> rightQuotes)
        {
            InsertTextWords = getWords(insertText).Select(word => new Text(word)).ToArray();
            LeftContext = new Text(leftContext);
            RightContext = new Text(rightContext);

            IsAutoAdjustmentEnabled = true;
            IsAutoSpacingEnabled = true;
            IsAutoCapitalizationEnabled = true;
            NumSpacesAfterSentence = new SpacesAfterSentenceEnd().Value;
            NumNewLinesAfterParagraph = new EnterKeyPressesPerNewParagraph().Value;
        }

        public Text LeftContext { get; private set; }
        public Text RightContext { get; private set; }
        public Text[] InsertTextWords { get; private set; }

        public bool HasInsertTextWords
        {
            get { return InsertTextWords.Length > 0; }
        }

        public bool IsAutoAdjustmentEnabled { get; set; }
        public bool IsAutoSpacingEnabled { get; set; }
        public bool IsAutoCapitalizationEnabled { get; set; }
        public int NumSpacesAfterSentence { get; set; }
        public int NumNewLinesAfterParagraph { get; set; }

        /// <summary>
        /// Shows line breaks as \r and \n, so a logged text stays on one line.
        /// </summary>
        public static string EscapeCarriageReturnsAndNewLines(string text)
        {
            return text == null ? null : text.Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }
}
