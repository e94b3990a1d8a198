using System;
using System.Diagnostics;

namespace DesktopDictation
{
    /// <summary>
    /// The window of a host's process that dictation should go to: the one with the given title,
    /// or the process's main window.
    /// </summary>
    public class ForegroundWindow
    {
        public IntPtr Handle { get; private set; }

        public void SetTargetProcess(int processId, string windowName)
        {
            IntPtr window = string.IsNullOrEmpty(windowName) ? IntPtr.Zero : User32.FindWindow(null, windowName);
            uint windowProcessId = 0;
            if (window != IntPtr.Zero)
            {
                User32.GetWindowThreadProcessId(window, out windowProcessId);
            }
            if (window == IntPtr.Zero || windowProcessId != processId)
            {
                using (Process process = Process.GetProcessById(processId))
                {
                    window = process.MainWindowHandle;
                }
            }
            Logging.writeLine(String.Format("ForegroundWindow: process {0} '{1}' is window 0x{2:X}", processId, windowName, window.ToInt64()));
            Handle = window;
        }
    }
}
