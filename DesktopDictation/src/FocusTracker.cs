using System;
using DesktopDictation.DictationTarget;

namespace DesktopDictation
{
    /// <summary>
    /// Finds the window that has the keyboard focus, in any process.
    /// </summary>
    public static class FocusTracker
    {
        /// <summary>
        /// The focused window of the given GUI thread; thread id 0 means the foreground thread.
        /// </summary>
        public static IntPtr GetFocusedWindow(uint threadId)
        {
            User32.GUITHREADINFO guiInfo = new User32.GUITHREADINFO();
            guiInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(guiInfo);
            return User32.GetGUIThreadInfo(threadId, out guiInfo) ? guiInfo.hwndFocus : IntPtr.Zero;
        }

        public static void LogWindowInfo(string prefix, AppWindow window)
        {
            if (window == null)
            {
                Logging.writeLine(prefix + ": no window");
                return;
            }
            Logging.writeLine(string.Format("{0}: hwnd=0x{1:X} class='{2}' process='{3}' ({4}) title='{5}'", prefix,
                window.WindowHandle.ToInt64(), window.GetClassName(), window.GetProcessName(), window.GetProcessId(), window.GetTopWindowTitle()));
        }
    }
}
