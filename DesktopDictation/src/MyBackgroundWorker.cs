/*
 * Runs queued delegates one at a time, in order, on a worker thread that is created on demand and
 * exits when the queue is empty. A single lock guards the queue, the shutdown flag and the thread
 * reference. Once waitForCompletion is called, the worker accepts no new tasks. That call then
 * polls until the worker has drained the queue and cleared its thread reference.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace DesktopDictation
{
    public class MyBackgroundWorker
    {
        public delegate void TaskDelegate();

        public void queueTask(TaskDelegate task)
        {
            lock (lockObject_)
            {
                // The shutdown flag is never reset, so every later call on this instance throws.
                if (waitingForCompletion_)
                {
                    throw new Exception("MyBackgroundWorker fails: waitForCompletion() alrdy called, waiting for shutdown...");
                }

                actions.Add(task);
                // A new thread is started only when the previous one has cleared itself or died.
                // Because this check runs under the same lock as the worker's empty-queue check, a
                // task can never be left with no thread to run it.
                if (workerThread_ == null || !workerThread_.IsAlive)
                {
                    workerThread_ = new Thread(ExceptionSafeDelegates.CreateThreadStart(ThreadProc));
                    // A foreground thread keeps the process alive until queued work finishes.
                    workerThread_.IsBackground = false;
                    workerThread_.Start();
                }
            }
        }

        /// <summary>
        /// Blocks the caller, checking every 20 ms, until the worker thread is gone.
        /// </summary>
        public void waitForCompletion()
        {
            lock (lockObject_)
            {
                waitingForCompletion_ = true;
            }
            while (true)
            {
                lock (lockObject_)
                {
                    if (workerThread_ == null || !workerThread_.IsAlive)
                    {
                        break;
                    }
                }
                Thread.Sleep(20);
            }
        }

        private object lockObject_ = new Object();
        private List<TaskDelegate> actions = new List<TaskDelegate>();
        private Boolean waitingForCompletion_ = false;
        private Thread workerThread_ = null;

        private void ThreadProc()
        {
            while (true)
            {
                TaskDelegate task = null;
                lock (lockObject_)
                {
                    if (actions.Count == 0)
                    {
                        // The reference is cleared inside the lock before exiting, so queueTask
                        // and waitForCompletion see the worker as finished at the same moment it
                        // stops taking tasks.
                        workerThread_ = null;
                        return;
                    }
                    task = actions[0];
                    actions.RemoveAt(0);
                    // This is checked after the removal, so the warning fires only when three or
                    // more tasks were waiting.
                    if (actions.Count > 1)
                    {
                        Logging.writeLine("WARNING: MyBackgroundWorker action has several queued up tasks: " + actions.Count);
                    }
                }
                const int maxRetries = 3;
                // A throwing task is re-run from the start, up to three attempts in all. After the
                // last failure it is logged and dropped, and the loop moves on to the next task.
                for (int i = 0; i < maxRetries; ++i)
                {
                    try
                    {
                        task();
                        break;
                    }
                    catch (Exception e)
                    {
                        if (i < maxRetries - 1)
                        {
                            Logging.writeLine("MyBackgroundWorker action invoke failed, retrying...", e);
                        }
                        else
                        {
                            Logging.writeLine("ERROR: MyBackgroundWorker action invoke failed, giving up", e);
                        }
                    }
                }
            }
        }
    }
}
