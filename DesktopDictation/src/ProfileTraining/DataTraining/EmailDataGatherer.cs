/*
 * Base class for data gatherers that read e-mails for profile training. GatherData checks that the
 * derived gatherer has marked itself connected and then defers to GatherDataDerivedImplementation.
 * A helper for derived classes trims a message body, cuts it at the earliest sign of a quoted
 * earlier message and splits what is left into paragraphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DesktopDictation.ProfileTraining.DataTraining.Data;

namespace DesktopDictation.ProfileTraining.DataTraining
{
    public abstract class EmailDataGatherer : IDataGatherer
    {
        protected EmailDataGatherer()
        {
            CurrentPosition = 0;
        }

        /// <summary>
        /// Separator between paragraphs of an e-mail body
        /// </summary>
        public static string ParagraphIndicator
        {
            // Two line breaks in a row, which is two CR LF pairs where Environment.NewLine is CR
            // LF.
            get { return string.Format("{0}{0}", Environment.NewLine); }
        }

        public abstract int Count { get; }

        public int CurrentPosition { get; protected set; }

        public bool IsConnectedToSource { get; protected set; }

        protected abstract IEnumerable<ITotalData> GatherDataDerivedImplementation();

        public abstract IDiscreteData CreateDiscreteDataPoint(DataAttributes dataAttributes, string dataPoint);

        public virtual void Reset()
        {
            CurrentPosition = 0;
        }

        public IEnumerable<ITotalData> GatherData()
        {
            // Derived classes must set IsConnectedToSource before this is called, because it
            // starts false.
            if (!IsConnectedToSource)
                throw new Exception("Cannot gather data using a disconnected data gatherer. Please make sure that the actual gatherer is connected to the source.");

            return GatherDataDerivedImplementation();
        }

        /// <summary>
        /// Splits the newest message of an e-mail into paragraphs, leaving out the quoted earlier messages
        /// </summary>
        protected IEnumerable<string> GetEmailBodyWithoutPreviousEmailChain(RawEmailItem mailItem)
        {
            if (mailItem == null)
                throw new ArgumentNullException("mailItem");

            // A null or empty body yields one empty paragraph rather than an empty list.
            if (string.IsNullOrEmpty(mailItem.Body))
                return new List<string> { string.Empty };

            string latestBody = GetBodyWithoutPreviousEmailChain(mailItem.Body.Trim());
            // StringSplitOptions.None keeps empty entries, so four line breaks in a row leave an
            // empty paragraph between their neighbours.
            return latestBody.Trim().Split(new[] { ParagraphIndicator }, StringSplitOptions.None);
        }

        private string GetBodyWithoutPreviousEmailChain(string fullBody)
        {
            int chainStart = GetIndexOfMostRecentEmailInEmailChain(fullBody);
            // A result of 0 means no marker was found, and the body is kept whole.
            if (!string.IsNullOrEmpty(fullBody) && chainStart > 0)
                fullBody = fullBody.Substring(0, chainStart);
            return fullBody;
        }

        private int GetIndexOfMostRecentEmailInEmailChain(string fullBody)
        {
            int fromIndex = fullBody.IndexOf("From: ", StringComparison.Ordinal);
            int originalMessageIndex = fullBody.IndexOf("-----Original Message-----", StringComparison.Ordinal);
            int iPhoneIndex = GetPreviousEmailStartIndexForIPhone(fullBody);
            return GetLowestIndex(fromIndex, originalMessageIndex, iPhoneIndex);
        }

        private int GetLowestIndex(params int[] indexList)
        {
            // Positions of 0 or less are ignored, so both -1 and a marker at the very start drop
            // out; for example, (120, -1, 80) gives 80 and (-1, -1, -1) gives 0.
            return indexList.Where(index => index > 0).OrderBy(index => index).FirstOrDefault();
        }

        private int GetPreviousEmailStartIndexForIPhone(string sentBody)
        {
            int startIndex = -1;
            // Matches a reply header made of "On", an optional weekday and comma, a month name,
            // day, four-digit year, optional comma, "at", hour:minute, AM or PM, a comma, any
            // text, then "wrote:". Only the first match counts, and -1 means none was found.
            Match match = Regex.Match(sentBody, "On ([A-Za-z]{3,}, )?[A-Za-z]{3,} [0-9]{1,2}, [0-9]{4}(,)? at [0-9]{1,2}:[0-9]{1,2} (AM|PM|am|pm), .*? wrote:");
            if (match.Success)
                startIndex = match.Index;
            return startIndex;
        }
    }
}
