/*
 * Decides whether each piece of gathered text is usable by applying two checks in order: a
 * repetition limit per data source, then a minimum share of words made only of letters. Repetition
 * counts are kept across calls in a dictionary keyed by data source and then by the trimmed text,
 * so results depend on what was validated before until Reset clears them. Both limits are checked
 * in their setters, which the constructor also goes through.
 */
using System.Collections.Generic;
using System.Linq;
using DesktopDictation.ProfileTraining.DataTraining.Data;

namespace DesktopDictation.ProfileTraining.DataTraining
{
    /// <summary>
    /// The Data gather validator ensures that each data point has a certain 
    /// amount of alpha numerical content, and that no unique data gathering source
    /// can supply more than a certain amount of entries.
    /// </summary>
    public class DataGatherValidator : IDataGatherValidator
    {
        public const int MinNumberOfAllowableRepetitionPerDataSource = 1;
        /// <summary>
        /// Counts above this value fail, so with 5 the sixth identical submission from one source
        /// and every later one are rejected.
        /// </summary>
        private int _numberOfAllowableRepetitionPerDataSource = 5;

        /// <summary>
        /// The number of times we allow the same exact data to be supplied from
        /// a unique data supplying source (see DataSource.cs).
        /// </summary>
        public int NumberOfAllowableRepetitionPerDataSource
        {
            get { return _numberOfAllowableRepetitionPerDataSource; }
	        set 
	        { 
		        // A value below 1 throws InvalidOperationException, since a limit of 0 would
		        // reject even the first submission.
		        if (value < MinNumberOfAllowableRepetitionPerDataSource)
		        {
		            string message = string.Format("Data gathering validation for the # of allowable text repetition must be equal to or greater than {0}. Otherwise all text will be invalid.", MinNumberOfAllowableRepetitionPerDataSource);
		            throw new System.InvalidOperationException(message);
		        }
                _numberOfAllowableRepetitionPerDataSource = value;
	        }
        }

        private int _requiredPercentageOfTextToBeAlphaOnly = 50;
        /// <summary>
        /// The percentage of words in the data that must be alpha only.
        /// </summary>
        public int RequiredPercentageOfTextToBeAlphaOnly
        {
            get { return _requiredPercentageOfTextToBeAlphaOnly; }
	        set 
	        { 
                // Values outside 0 to 100 throw InvalidOperationException; 0 lets any text through
                // the letter check.
                if(value < 0 || value > 100)
                {
                    throw new System.InvalidOperationException("Data gathering validation for the required percentage text that must be alpha only must be between 0 and 100");
                }
                _requiredPercentageOfTextToBeAlphaOnly = value;
	        }
        }

        /// <summary>
        /// Outer key is the data source, inner key the exact trimmed text, value the number of
        /// times it has been seen.
        /// </summary>
        private readonly Dictionary<DataSource, Dictionary<string, int>> _storedDataPerDataSource = new Dictionary<DataSource, Dictionary<string, int>>();

        public DataGatherValidator(int numberOfAllowableRepetitionPerDataSource, int requiredPercentageOfTextToBeAlphaOnly)
        {
            this.NumberOfAllowableRepetitionPerDataSource = numberOfAllowableRepetitionPerDataSource;
            this.RequiredPercentageOfTextToBeAlphaOnly = requiredPercentageOfTextToBeAlphaOnly;
        }
        /// <summary>
        /// Function to test whether the discrete data is valid.  
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Validate(IDiscreteData data)
        {
            DataSource dataSource = data.DataAttributes.DataSource;
            
            var trimmedData = data.DataPoint.Trim();
            // The count is raised before any check, so text that later fails the letter check
            // still uses up one of its allowed repetitions.
            int dataCount = UpdateStoredDataCount(trimmedData, dataSource);

            if (dataCount > this._numberOfAllowableRepetitionPerDataSource)
            {
                return false;
            }
            
            // Words are split on single spaces only; a token such as "pills." or "5mg" holds a
            // non-letter and so is not counted as letters-only.
            string[] words = trimmedData.Split(new[] { ' ', });
            int alphaWordCount = words.Count(word => IsWordAlphaOnly(word));
            // Example: "take 2 pills" gives 3 words, 2 of them letters-only, so 2 / 3 * 100 is
            // about 66.7.
            double alphaPercentage = (double)alphaWordCount / words.Count() * 100;

            // The comparison is inclusive, so "dose 5mg" at exactly 50% passes the default
            // threshold of 50.
            return IsAlphaOnlyPercentageAboveThreshold(alphaPercentage);
        }

        public void Reset()
        {
            this._storedDataPerDataSource.Clear();
        }
        
        private bool IsAlphaOnlyPercentageAboveThreshold(double percentageOfAlphaOnlyWordsInText)
        {
            return percentageOfAlphaOnlyWordsInText >= this.RequiredPercentageOfTextToBeAlphaOnly;
        }

        private static bool IsWordAlphaOnly(string word)
        {
            // A word counts as letters-only when every character satisfies char.IsLetter.
            return CountOfAlphaOnlyLettersInWord(word) == word.Count();
        }

        private static int CountOfAlphaOnlyLettersInWord(string word)
        {
            return word.Count(c => char.IsLetter(c));
        }

        private int UpdateStoredDataCount(string trimmedData, DataSource dataSource)
        {
            Dictionary<string, int> dataCount = this.CreateDictionaryForDataSourceIfNotAlready(dataSource);

            // Keys are compared with the default string comparer, so "Yes" and "yes" are counted
            // separately.
            if (dataCount.ContainsKey(trimmedData))
            {
                dataCount[trimmedData]++;
            }
            else
            {
                dataCount.Add(trimmedData, 1);
            }
            return dataCount[trimmedData];
        }

        /// <summary>
        /// Creates the inner dictionary the first time a source is seen, so UpdateStoredDataCount
        /// can always index it.
        /// </summary>
        private Dictionary<string, int> CreateDictionaryForDataSourceIfNotAlready(DataSource dataSource)
        {
            if (!this._storedDataPerDataSource.ContainsKey(dataSource))
            {
                this._storedDataPerDataSource.Add(dataSource, new Dictionary<string, int>());
            }
            return this._storedDataPerDataSource[dataSource];
        }
    }
}
