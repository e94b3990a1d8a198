using System;
using System.Windows.Interop;

namespace DesktopDictation.FluencyEditor
{
    public static class WindowInteropHelperExtensions
    {
        /// <summary>
        /// Creates the window's handle now, so it stays the same each time the window shows.
        /// </summary>
        public static IntPtr EnsureHandle(WindowInteropHelper helper)
        {
            return helper.EnsureHandle();
        }
    }
}
