/*
 * Carries the outcome of an asynchronous processing run, namely any exception raised and whether
 * it was cancelled; both are fixed at construction.
 */
using System;

namespace DesktopDictation.ProfileTraining.DataTraining
{
    public class AsyncProcessingCompletedEventArgs : EventArgs
    {
        public Exception Exception { get; private set; }
        public bool IsCancelled { get; private set; }

        public AsyncProcessingCompletedEventArgs(Exception exception, bool isCancelled)
        {
            Exception = exception;
            IsCancelled = isCancelled;
        }
    }
}
