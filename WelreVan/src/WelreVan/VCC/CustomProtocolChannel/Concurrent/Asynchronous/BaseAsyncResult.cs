/*
 * Tracks one asynchronous operation through the IAsyncResult pattern. The code doing the work
 * calls SetAsCompleted once with its exception, or null, and whether it finished on the caller's
 * thread; that stores the outcome, releases the event and then runs the callback on the completing
 * thread. The caller of EndInvoke blocks on the same event until then.
 */
using System;
using System.Threading;

namespace WelreVan.VCC.CustomProtocolChannel.Concurrent.Asynchronous
{
    /// <summary>
    /// IAsyncResult for an operation that completes once: SetAsCompleted signals the waiters and
    /// runs the callback; EndInvoke waits for completion and rethrows the operation's exception.
    /// </summary>
    public class BaseAsyncResult : IAsyncResult
    {
        private readonly AsyncCallback asyncCallback;
        private readonly Object asyncState;
        private readonly ManualResetEvent asyncWaitHandle = new ManualResetEvent(false);
        /// <summary>
        /// Volatile because EndInvoke reads it without a lock on another thread. It is written
        /// after exception and completedSynchronously, so a reader that sees true also sees those
        /// fields.
        /// </summary>
        private volatile bool isCompleted;
        private bool completedSynchronously;
        private Exception exception;

        public BaseAsyncResult(AsyncCallback asyncCallback, Object state)
        {
            this.asyncCallback = asyncCallback;
            this.asyncState = state;
        }

        public void SetAsCompleted(Exception exception, bool completedSynchronously)
        {
            this.exception = exception;
            this.completedSynchronously = completedSynchronously;
            this.isCompleted = true;
            // The outcome is stored and the event set before the callback runs, so a callback that
            // calls EndInvoke returns or throws at once instead of blocking.
            this.asyncWaitHandle.Set();

            if (this.asyncCallback != null)
            {
                this.asyncCallback(this);
            }
        }

        public void EndInvoke()
        {
            if (!this.isCompleted)
            {
                // The event is created unsignalled and is never reset, so once SetAsCompleted has
                // run, every wait returns immediately.
                this.asyncWaitHandle.WaitOne();
            }

            if (this.exception != null)
            {
                throw this.exception;
            }
        }

        public Object AsyncState
        {
            get { return this.asyncState; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return this.asyncWaitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return this.completedSynchronously; }
        }

        public bool IsCompleted
        {
            get { return this.isCompleted; }
        }
    }
}
