/*
 * Win32 thread id of the calling thread, from kernel32.
 */
using System.Runtime.InteropServices;

namespace DesktopDictation
{
    public static class Kernel32
    {
        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentThreadId();
    }
}
