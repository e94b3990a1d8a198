/*
 * Reads or moves keyboard focus and the foreground window across process boundaries using Win32
 * calls. Each method finds the thread that owns the current foreground window. If that is the
 * calling thread, it makes the focus or foreground call directly. Otherwise it joins the caller's
 * input state to that thread with AttachThreadInput, makes the call, then detaches. GetFocus and
 * SetFocus only act on the focus of the calling thread's own input queue, so joining the queues is
 * what lets them reach another process's window.
 */
using System;

namespace DesktopDictation
{
    public static class CrossProcess
    {
        /// <summary>
        /// Returns the focused child window of the foreground window's thread, or zero when there
        /// is no foreground window or the input attach fails.
        /// </summary>
        public static IntPtr GetFocusCrossProcess()
        {
            IntPtr hWnd = User32.GetForegroundWindow();
            IntPtr hRet;
            // With no foreground window there is no thread to attach to, so zero is returned at
            // once.
            if (hWnd == System.IntPtr.Zero)
                return System.IntPtr.Zero;

            uint ActiveThreadID = Kernel32.GetCurrentThreadId();
            uint TargetProcessID = 0;
            uint TargetThreadID = User32.GetWindowThreadProcessId(hWnd, out TargetProcessID);
            IntPtr hWndFocus = User32.GetFocus();

            // When the foreground window belongs to this thread, GetFocus already sees the right
            // input queue and no attach is needed.
            if (ActiveThreadID == TargetThreadID)
            {
                Logging.writeLine("calling getFocus directly");
                hWndFocus = User32.GetFocus();
            }
            else
            {
                // AttachThreadInput is refused in some cases, for example for a thread with no
                // message queue; the method then gives up and returns zero instead of a focus
                // handle from the wrong queue.
                if (User32.AttachThreadInput(ActiveThreadID, TargetThreadID, true) == false)
                {
                    Logging.writeLine("AttachThreadInput failed");
                    return new IntPtr(0);
                }

                hWndFocus = User32.GetFocus();

                // Detaching restores separate input processing; leaving the threads joined would
                // keep their key states and focus shared.
                User32.AttachThreadInput(ActiveThreadID, TargetThreadID, false);
            }

            hRet = hWndFocus;
            return hRet;
        }


        /// <summary>
        /// Attaches to the thread that owns the current foreground window, not to the thread that
        /// owns hWnd. The call is silently skipped if there is no foreground window or the attach
        /// fails.
        /// </summary>
        public static void SetFocusCrossProcess(IntPtr hWnd)
        {
            IntPtr hWndActive = User32.GetForegroundWindow();
            if (hWndActive == System.IntPtr.Zero)
                return;

            uint ActiveThreadID = Kernel32.GetCurrentThreadId();
            uint TargetProcessID = 0;
            uint TargetThreadID = User32.GetWindowThreadProcessId(hWndActive, out TargetProcessID);

            if (ActiveThreadID == TargetThreadID)
            {
                Logging.writeLine(string.Format("CrossProcess::SetFocusCrossProcess calling SetFocus({0}) directly", hWnd));
                User32.SetFocus(hWnd);
            }
            else
            {
                Logging.writeLine(string.Format("CrossProcess::SetFocusCrossProcess calling SetFocus({0}) with AttachThreadInput", hWnd));
                if (User32.AttachThreadInput(ActiveThreadID, TargetThreadID, true) == false)
                {
                    Logging.writeLine(string.Format("CrossProcess::SetFocusCrossProcess calling SetFocus({0}) with AttachThreadInput failed", hWnd));
                    return ;
                }

                User32.SetFocus(hWnd);
                
                // Detach only after SetFocus, so the focus change happens while the input queues
                // are shared.
                User32.AttachThreadInput(ActiveThreadID, TargetThreadID, false);
            }

            return;
        }

        /// <summary>
        /// Same attach, call, detach pattern as above, applied to SetForegroundWindow for hWnd;
        /// nothing is returned, so callers cannot tell whether it took effect.
        /// </summary>
        public static void SetForegroundWindowCrossProcess(IntPtr hWnd)
        {
            IntPtr hWndActive = User32.GetForegroundWindow();
            if (hWndActive == IntPtr.Zero)
                return;

            uint ActiveThreadID = Kernel32.GetCurrentThreadId();
            uint TargetProcessID = 0;
            uint TargetThreadID = User32.GetWindowThreadProcessId(hWndActive, out TargetProcessID);

            if (ActiveThreadID == TargetThreadID)
            {
                Logging.writeLine("calling setForegroundWindow directly");
                User32.SetForegroundWindow(hWnd);
                return;
            }

            Logging.writeLine("calling setForegroundWindow with AttachThreadInput");
            if (User32.AttachThreadInput(ActiveThreadID, TargetThreadID, true) == false)
            {
                Logging.writeLine("AttachThreadInput failed");
                return;
            }

            User32.SetForegroundWindow(hWnd); // SetForegroundWindow call has better effect than the SetActiveWindow call.
           
            User32.AttachThreadInput(ActiveThreadID, TargetThreadID, false);

            return;
        }

        public delegate void SetForegroundDelegate();

        /// <summary>
        /// Runs the caller's delegate exactly once on every path that returns. Returns true only
        /// when it ran directly on the owning thread or under a successful attach, and false when
        /// it ran without an attach because there was no foreground window or AttachThreadInput
        /// failed.
        /// </summary>
        public static bool SetForegroundWindowCrossProcess(SetForegroundDelegate setForeground)
        {
            IntPtr hWndActive = User32.GetForegroundWindow();
            if (hWndActive == IntPtr.Zero)
            {
                Logging.writeLine("Could not get foreground window");
                // The delegate is still attempted as a best effort, but the false result reports
                // that no attach was possible.
                setForeground();
                return false;
            }

            uint ActiveThreadID = Kernel32.GetCurrentThreadId();
            uint TargetProcessID = 0;
            uint TargetThreadID = User32.GetWindowThreadProcessId(hWndActive, out TargetProcessID);

            if (ActiveThreadID == TargetThreadID)
            {
                Logging.writeLine("calling setForeground directly");
                setForeground();
            }
            else
            {
                Logging.writeLine("calling setForeground with AttachThreadInput");
                if (User32.AttachThreadInput(ActiveThreadID, TargetThreadID, true) == false)
                {
                    Logging.writeLine("AttachThreadInput failed");
                    Logging.writeLine("calling setForeground directly");
                    setForeground();
                    return false;
                }

                setForeground(); // SetForegroundWindow call has better effect than the SetActiveWindow call.
               
                // Detach is reached only if setForeground returns normally.
                User32.AttachThreadInput(ActiveThreadID, TargetThreadID, false);
            }
            return true;

        }
    }
}
