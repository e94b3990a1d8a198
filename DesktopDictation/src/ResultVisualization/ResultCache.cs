/*
 * Collects the best-alternative text of each finalized result of the current recognizer, keeping
 * at most the last ten, oldest first. Setting a recognizer, including null, empties the list.
 * Every change to the list holds the lock on results_.
 */
using System.Collections.Generic;
using DorriNia;
using DesktopDictation.Extensions;

namespace DesktopDictation.ResultVisualization
{
    /// <summary>
    /// The texts of the recognizer's latest results, newest last, for showing what was heard.
    /// </summary>
    public class ResultCache
    {
        public const int MaxResults = 10;

        private readonly LinkedList<string> results_ = new LinkedList<string>();
        private AsyncRecognizer recognizer_;

        public void SetRecognizer(AsyncRecognizer recognizer)
        {
            if (recognizer_ != null)
            {
                recognizer_.resultFinalized -= new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
            recognizer_ = recognizer;
            lock (results_)
            {
                results_.Clear();
            }
            if (recognizer_ != null)
            {
                recognizer_.resultFinalized += new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
        }

        private void recognizer_resultFinalized(AsyncRecognizer recognizer, AsyncResult result)
        {
            AsyncResultAlternative alternative = result.GetBestAlternative();
            // A result without a best alternative adds nothing to the list.
            if (alternative == null)
            {
                return;
            }
            lock (results_)
            {
                results_.AddLast(alternative.getText());
                // Trims after adding: with ten stored, the eleventh result makes Count 11 and the
                // oldest is removed, leaving ten.
                if (results_.Count > MaxResults)
                {
                    results_.RemoveFirst();
                }
            }
        }
    }
}
