/*
 * Wraps the Windows Forms clipboard calls for clearing, testing for text, and reading and writing
 * text, so they can be called from any thread. Each static operation builds a delegate that makes
 * the clipboard call, records a success flag (and any result) in captured locals, and logs the
 * exception and the window holding the clipboard when the call throws. ExecuteMethodInSTA runs
 * that delegate on the current thread if it is already STA, or else on a new STA thread that it
 * joins. The static method then throws when the flag is still false. The instance methods only
 * forward to these static ones.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Holds no state; every operation goes through the static methods, so an instance is just a
    /// convenience handle.
    /// </summary>
    public sealed class ClipboardHelper
    {
        public ClipboardHelper()
        {
        }

#region Clipboard methods
        /// <summary>
        /// Clears the current contents of the Clipboard.
        /// </summary>
        public void Clear()
        {
            // Throws a plain Exception when the clipboard could not be cleared.
            ClearClipboard();
        }

        public static void ClearClipboard()
        {
            // The delegate writes this captured flag, possibly on another thread; it is read only
            // after ExecuteMethodInSTA has joined that thread.
            bool success = false;
            int retryTimes = 0;

            ThreadStart handler = ExceptionSafeDelegates.CreateThreadStart(
                delegate()
                {
                    while (true)
                    {
                        try
                        {
                            // Windows Forms clipboard calls need an STA thread, which is why this
                            // runs through ExecuteMethodInSTA rather than directly.
                            System.Windows.Forms.Clipboard.Clear();
                            success = true;
                        }
                        catch (Exception e)
                        {
                            if (retryTimes > 0)
                            {
                                --retryTimes;
                                continue;
                            }
                            else
                            {
                                // The failure is logged here, inside the delegate, because the
                                // exception object is not passed back to the caller; only the
                                // success flag is.
                                Logging.writeLine("ClipboardHelper::Clear exception", e);
                                LogClipboardOwnerDetails();
                            }
                        }
                        break;
                    }
                    return;
                }
            );

            // Uses the blocking overload, so the worker thread has finished before success is
            // checked below.
            ExecuteMethodInSTA(handler);

            // Failures become a generic Exception whose message names the operation; the inner
            // exception is not attached, so its details appear only in the log.
            if (!success)
            {
                throw new Exception("ClipboardHelper::Clear - Failed to clear the clipboard");
            }
        }

        public bool ContainsText(TextDataFormat format)
        {
            return DoesClipboardContainsText(format);
        }

        /// <summary>
        /// Returns false both when no text of that format is present and, never silently, on
        /// failure, which throws instead.
        /// </summary>
        public static bool DoesClipboardContainsText(TextDataFormat format)
        {
            bool success = false;
            bool doesContainText = false;
            int retryTimes = 0;

            ThreadStart handler = ExceptionSafeDelegates.CreateThreadStart(
                delegate()
                {
                    while (true)
                    {
                        try
                        {
                            // The result lands in a captured local so it survives the worker
                            // thread and can be returned after the join.
                            doesContainText = System.Windows.Forms.Clipboard.ContainsText((System.Windows.Forms.TextDataFormat)format);
                            success = true;
                        }
                        catch (Exception e)
                        {
                            if (retryTimes > 0)
                            {
                                --retryTimes;
                                continue;
                            }
                            else
                            {
                                Logging.writeLine("ClipboardHelper::ContainsText exception", e);
                                LogClipboardOwnerDetails();
                            }
                        }
                        break;
                    }
                    return;
                }
            );

            ExecuteMethodInSTA(handler);

            if (!success)
            {
                throw new Exception("ClipboardHelper::ContainsText - Failed to determine whether or not clipboard contains text");
            }

            return doesContainText;
        }

        public string GetText(TextDataFormat format)
        {
            return GetClipboardText(format);
        }

        public static string GetClipboardText(TextDataFormat format)
        {
            bool success = false;
            // If the call throws, the method throws rather than returning this empty default.
            string text = string.Empty;
            int retryTimes = 0;

            ThreadStart handler = ExceptionSafeDelegates.CreateThreadStart(
                delegate()
                {
                    while (true)
                    {
                        try
                        {
                            // The text is stored in the captured local and returned only after
                            // success has been confirmed.
                            text = System.Windows.Forms.Clipboard.GetText((System.Windows.Forms.TextDataFormat)format);
                            success = true;
                        }
                        catch (Exception e)
                        {
                            if (retryTimes > 0)
                            {
                                --retryTimes;
                                continue;
                            }
                            else
                            {
                                Logging.writeLine("ClipboardHelper::GetText exception", e);
                                LogClipboardOwnerDetails();
                            }
                        }
                        break;
                    }
                    return;
                }
            );

            ExecuteMethodInSTA(handler);

            if (!success)
            {
                throw new Exception("ClipboardHelper::GetText - Failed to get text");
            }

            return text;
        }

        public void SetText(string text, TextDataFormat format)
        {
            SetClipboardText(text, format);
        }

        /// <summary>
        /// The text is passed straight to Clipboard.SetText, so that call's own argument checks
        /// apply; any exception it raises is logged and turned into the generic failure exception.
        /// </summary>
        public static void SetClipboardText(string text, TextDataFormat format)
        {
            bool success = false;
            int retryTimes = 0;

            ThreadStart handler = ExceptionSafeDelegates.CreateThreadStart(
                delegate()
                {
                    while (true)
                    {
                        try
                        {
                            System.Windows.Forms.Clipboard.SetText(text, (System.Windows.Forms.TextDataFormat) format);
                            success = true;
                        }
                        catch (Exception e)
                        {
                            if (retryTimes > 0)
                            {
                                --retryTimes;
                                continue;
                            }
                            else
                            {
                                Logging.writeLine("ClipboardHelper::SetText exception", e);
                                LogClipboardOwnerDetails();
                            }
                        }
                        break;
                    }
                    return;
                }
            );

            ExecuteMethodInSTA(handler);

            if (!success)
            {
                throw new Exception("ClipboardHelper::SetText - Failed to set text");
            }
        }

        /// <summary>
        /// Win32 call that returns the handle of the window that currently has the clipboard open,
        /// or zero when no window does.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll",
                   EntryPoint = "GetOpenClipboardWindow")]
        private static extern IntPtr GetOpenClipboardWindow();

        /// <summary>
        /// Diagnostic helper called only after a clipboard call has failed; it names the window
        /// blocking the clipboard and must never throw into the failure path.
        /// </summary>
        private static void LogClipboardOwnerDetails()
        {
            try
            {
                IntPtr ownerHWnd = GetOpenClipboardWindow();

                // A zero handle means no window holds the clipboard open, so there is no window to
                // describe.
                if (ownerHWnd == IntPtr.Zero)
                {
	                Logging.writeLine("ClipboardHelper::LogClipboardOwnerDetails a window does not have the clipboard open");
                    return;
                }

	            // Get info on the window.
				AppWindow owner = new AppWindow(ownerHWnd);

				// Hands the window to FocusTracker's logger, tagged with this method's name so the
				// entry can be matched to the failure above it.
				FocusTracker.LogWindowInfo("ClipboardHelper::LogClipboardOwnerDetails", owner);
            }
            catch
            {
                // Failing here isn't catastrophic.
                // Swallow the exception and continue without logging.
            }
        }
#endregion

        #region Helper methods

        /// <summary>
        /// Executes a method in STA appartment state.
        /// </summary>
        /// <param name="method">Method to execute.</param>
        private static void ExecuteMethodInSTA(ThreadStart method,
                                               bool block,
                                               int blockTimeout)
        {
            // On an STA thread the method runs inline and synchronously, and the block and timeout
            // arguments are ignored.
            if (Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            {
                Thread worker = new Thread(ExceptionSafeDelegates.CreateThreadStart(method));
                // A background thread does not keep the process alive if the application exits
                // while the clipboard call is still running.
                worker.IsBackground = true;
                // The apartment state has to be set before Start; it cannot be changed once the
                // thread is running.
                worker.SetApartmentState(ApartmentState.STA);
                worker.Start();

                // When block is false the caller returns at once, so values the delegate captures
                // may not be set yet.
                if (block)
                {
                    // A positive finite timeout waits at most that many milliseconds; zero,
                    // Timeout.Infinite (-1) and other negative values all fall through to an
                    // unbounded Join.
                    if (blockTimeout > 0 && blockTimeout != Timeout.Infinite)
                    {
                        worker.Join(blockTimeout);
                    }
                    else
                    {
                        worker.Join();
                    }
                }
            }
            else
            {
                // Already in STA mode.
                method();
            }
        }

        /// <summary>
        /// Same as ExecuteMethodInSTA(ThreadStart, bool, timeout) with blockTimeout matching 
        /// either 0 or infinite timeout, depending on the value of block.
        /// </summary>
        /// <param name="method">Method to execute.</param>
        private static void ExecuteMethodInSTA(ThreadStart method,
                                               bool block)
        {
            // block false passes 0, which is never used because the join is skipped; block true
            // passes Timeout.Infinite, so the join has no time limit.
            ExecuteMethodInSTA(method, block, block ? Timeout.Infinite : 0);
        }

        /// <summary>
        /// Same as ExecuteMethodInSTA(ThreadStart, bool, timeout) with infinite blocking
        /// and Timeout.Infinite as the timeout timeout.
        /// </summary>
        /// <param name="method">Method to execute.</param>
        private static void ExecuteMethodInSTA(ThreadStart method)
        {
            // All the clipboard operations above use this overload, so each one waits with no time
            // limit for its STA worker to finish.
            ExecuteMethodInSTA(method, true, Timeout.Infinite);
        }
        #endregion

    }
}
