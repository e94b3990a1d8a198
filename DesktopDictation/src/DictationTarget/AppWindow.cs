using System;
using System.Diagnostics;
using System.Text;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// A window of the application dictated into: its handle, its top-level window and the process
    /// that owns it.
    /// </summary>
    public class AppWindow
    {
        private const int MaxNameLength = 256;

        public AppWindow(IntPtr windowHandle)
        {
            WindowHandle = windowHandle;
        }

        public IntPtr WindowHandle { get; private set; }

        public IntPtr GetTopWindowHandle()
        {
            return User32.GetAncestor(WindowHandle, User32.GetAncestor_Flags.GetRoot);
        }

        public string GetTopWindowTitle()
        {
            var title = new StringBuilder(MaxNameLength);
            User32.GetWindowText(GetTopWindowHandle(), title, title.Capacity);
            return title.ToString();
        }

        public uint GetProcessId()
        {
            uint processId;
            User32.GetWindowThreadProcessId(WindowHandle, out processId);
            return processId;
        }

        /// <summary>
        /// The owning process's name, without ".exe"; empty when the process is gone.
        /// </summary>
        public string GetProcessName()
        {
            try
            {
                using (Process process = Process.GetProcessById((int)GetProcessId()))
                {
                    return process.ProcessName;
                }
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        public string GetClassName()
        {
            var className = new StringBuilder(MaxNameLength);
            User32.GetClassName(WindowHandle, className, className.Capacity);
            return className.ToString();
        }

        /// <summary>
        /// The class a superclassed control derives from, such as "Edit" for a custom edit box.
        /// </summary>
        public string GetRealClassName()
        {
            var className = new StringBuilder(MaxNameLength);
            User32.RealGetWindowClass(WindowHandle, className, (uint)className.Capacity);
            return className.ToString();
        }

        /// <summary>
        /// Brings the window's top-level window to the front and gives the window the focus.
        /// </summary>
        public bool Focus()
        {
            if (IsFocused())
            {
                return true;
            }
            CrossProcess.SetForegroundWindowCrossProcess(GetTopWindowHandle());
            CrossProcess.SetFocusCrossProcess(WindowHandle);
            return IsFocused();
        }

        public bool IsFocused()
        {
            return FocusTracker.GetFocusedWindow(0u) == WindowHandle;
        }

        public bool IsJavaWindow()
        {
            return AccessBridgeWrapper.isJavaWindow(GetTopWindowHandle());
        }
    }
}
