/*
 * Tests how dictated text is fitted between the text to the left and right of the caret, and the
 * helpers that find the sentence, paragraph or words around a character position.
 */
using System.Collections.Generic;
using System.Linq;
using DesktopDictation.DictationTarget;
using Xunit;

namespace Dictation.Tests
{
    public class TextProcessingTests
    {
        /// <summary>
        /// Builds criteria with both index lists empty, runs Adjust on them, and joins the adjusted
        /// left context, the dictated words and the right context with bars, so that one string
        /// shows the spacing and case applied on each side.
        /// </summary>
        private static string Insert(string left, string dictated, string right)
        {
            TextInsertionCriteria criteria = DictationTextProcessing.GetTextInsertionCriteria(dictated, left, right, new List<int>(), new List<int>());
            DictationTextProcessing.Adjust(criteria);
            return criteria.LeftContext.AdjustedValue + "|" + string.Concat(criteria.InsertTextWords.Select(w => w.AdjustedValue)) + "|" + criteria.RightContext.AdjustedValue;
        }

        [Fact]
        public void DictatedWordsAreSpacedAndCapitalizedBetweenTheirContexts()
        {
            // After a period, the first dictated word is capitalized and gets two leading spaces,
            // and the dictation's own closing period is followed by two spaces before the
            // capitalized right context.
            Assert.Equal("end.|  Hello world.  |Next", Insert("end.", "hello world.", "Next"));
            // Dictation that begins with a comma gets no space before it, and an empty right
            // context stays empty.
            Assert.Equal("said|, the end|", Insert("said", ", the end", ""));
        }

        [Fact]
        public void SentenceEndingInAClosingQuoteCapitalizesTheNextWord()
        {
            Assert.True(DictationTextProcessing.IsEndOfSentence("stop.\""));
            Assert.Equal("he said \"stop.\"|  Then|", Insert("he said \"stop.\"", "then", ""));
        }

        [Fact]
        public void NavigatesWordsSentencesAndParagraphs()
        {
            string text = "First one here. Second one is here. Third.\r\n\r\nNew paragraph starts.";
            int start, end;

            // Position 20 falls inside "Second", since "First one here. " takes 16 characters;
            // start and end can include surrounding whitespace, which is why the substring is
            // trimmed.
            Assert.Equal("Second one is here.", DictationTextProcessing.GetCurrentSentence(text, 20, true, out start, out end));
            Assert.Equal("Second one is here.", text.Substring(start, end - start).Trim());
            Assert.Equal("Third.", DictationTextProcessing.GetNextSentence(text, 20, true, out start, out end));
            Assert.Equal("First one here.", DictationTextProcessing.GetPreviousSentence(text, 20, true, out start, out end));
            Assert.Equal("New paragraph starts.", DictationTextProcessing.GetNextParagraph(text, 5, true, out start, out end));
            // Position 27 is at "is", so the two words from there are "is here", without the
            // period.
            Assert.Equal("is here", DictationTextProcessing.GetNextWords(text, 27, 2, true, out start, out end));
            // A line break ends the sentence even with no period, and position 12 is the end of
            // the first line.
            Assert.Equal("No stop here", DictationTextProcessing.GetCurrentSentence("No stop here\r\nNext line.", 12, true, out start, out end));
        }
    }
}
