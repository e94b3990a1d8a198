using System;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;

namespace DesktopDictation
{
    public class UiThreadUtil
    {
        private static Thread mainUiThread_ = null;
        private static Form dispatcherCtrl_ = null;

        /// <summary>
        /// Must be called on the thread that runs the main message loop; a second call from that
        /// thread does nothing, from another thread it throws.
        /// </summary>
        public static void setMainUiThread()
        {
            if (mainUiThread_ != null)
            {
                if (mainUiThread_ != Thread.CurrentThread)
                    throw new Exception("setMainUiThread alrdy was called for a different thread");
                return;
            }
            mainUiThread_ = Thread.CurrentThread;
            dispatcherCtrl_ = new Form();
            // Reading Handle forces the window to be created now, binding the dispatcher form to
            // this thread so BeginInvoke can marshal to it.
            IntPtr _ = dispatcherCtrl_.Handle;
        }

        public static void unsetMainUiThread()
        {
            if (mainUiThread_ == null)
                return;
            try
            {
                // Dispose runs on the owning thread; any failure, such as a destroyed handle, is
                // ignored so the fields are still cleared.
                dispatcherCtrl_.Invoke((MethodInvoker)delegate { dispatcherCtrl_.Dispose(); });
            }
            catch { }
            dispatcherCtrl_ = null;
            mainUiThread_ = null;
        }

        public static bool isMainUiThread()
        {
            if (mainUiThread_ == null)
            {
                // If no thread was registered, the first caller becomes the main UI thread.
                setMainUiThread(); //emergency substitute
            }
            return (Thread.CurrentThread == mainUiThread_);
        }

        public static void assertIsMainUiThread()
        {
            if (!isMainUiThread())
            {
                if (mainUiThread_ == null)
                {
                    using (Process hande = Process.GetCurrentProcess())
                    {
                        if (hande.ProcessName.ToLower().Trim() == "devenv")
                        { //when we test out in Visual Studio there is no single main thread as it is usually created by running our skin application.
                            return;
                        }
                    }
                }
                Logging.writeLine("Exception: assertIsMainUiThread failed\n" +
                    topFramesToString(new StackTrace(), 10));
                throw new Exception("assertIsMainUiThread failed");
            }
        }

        /// <summary>
        /// These need setMainUiThread to have run first; before that the dispatcher is null and
        /// they throw.
        /// </summary>
        public static IAsyncResult BeginInvoke(Delegate func)
        {
            return dispatcherCtrl_.BeginInvoke(func);
        }

        public static IAsyncResult BeginInvoke(Delegate func, params object[] args)
        {
            return dispatcherCtrl_.BeginInvoke(func, args);
        }

        public static IAsyncResult BeginInvoke(MethodInvoker func)
        {
            return dispatcherCtrl_.BeginInvoke((Delegate)func);
        }

        /// <summary>
        /// executes code in another thread that can service the UI thread message queue even if that message queue 
        /// is blocked by unsafe call to system modal message box or by an exception thrown like
		///		System.Runtime.InteropServices.SEHException (0x17) "External component has thrown an exception."
        /// </summary>
        /// <param name="invokedMethod">the method to execute</param>
        public static void InvokeInTemporaryUiThread(MethodInvoker invokedMethod)
        {
            // Runs the method on a fresh STA thread of its own and waits for it. The thread does not
            // share a synchronization context with an earlier one, so every call gets a live thread.
            ThreadStart executeMethod = delegate
            {
                try
                {
                    invokedMethod.Invoke();
                }
                catch (Exception e)
                {
                    Logging.writeLine("UiThreadUtil.invokeInTemporaryUiThread exception", e);
                }
            };
            Thread t = new Thread(executeMethod);
            t.Name = "TemporaryUiThread";
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
        }

        /// <summary>
        /// Returns at most frameN frames as lines of "  at Type.Method"; any failure yields an
        /// empty string.
        /// </summary>
        public static string topFramesToString(StackTrace trace, int frameN)
        {
            try
            {
                if (frameN > trace.FrameCount)
                    frameN = trace.FrameCount;
                StringBuilder rv = new StringBuilder();
                for (int i = 0; i < frameN; i++)
                {
                    MethodBase method = trace.GetFrame(i).GetMethod();
                    if (method.DeclaringType != null)
                    {
                        rv.Append("  at " + method.DeclaringType.FullName + "." + method.Name + "\n");
                    }
                    else
                    {
                        rv.Append("  at " + method.Name + "\n");
                    }
                }
                return rv.ToString();
            }
            catch
            { }
            return string.Empty;
        }
    }
}
