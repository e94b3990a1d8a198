/*
 * Wraps Wtsapi32 server and session calls behind static methods. OpenServer yields a server
 * handle, which the caller passes to GetTerminalServicesSessionID and later releases with
 * CloseServer. The session query returns native memory that must be released with WTSFreeMemory
 * before the method returns.
 */
using System;
using System.Runtime.InteropServices;

namespace TerminalServicesAPI
{
    public class TerminalServicesSessionWrapper
    {
        /// <summary>
        /// Passing -1 as the session id makes the session query apply to the session the calling
        /// process runs in.
        /// </summary>
        public const Int32 WTS_CURRENT_SESSION = -1;
       [DllImport("Wtsapi32.dll")]
        private static extern IntPtr WTSOpenServer([MarshalAs(UnmanagedType.LPTStr)] string pServerName);
        [DllImport("Wtsapi32.dll")]
        private static extern void WTSCloseServer(IntPtr hServer);
        [DllImport("Wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pMemory);
        [DllImport("Wtsapi32.dll")]
        private static extern int WTSEnumerateSessions(
            IntPtr hServer,
            [MarshalAs(UnmanagedType.U4)] Int32 Reserved,
            [MarshalAs(UnmanagedType.U4)] Int32 Version,
            ref IntPtr ppSessionInfo,
            [MarshalAs(UnmanagedType.U4)] ref Int32 pCount);
        /// <summary>
        /// This binds the ANSI entry point explicitly, and SetLastError lets a false result be
        /// followed by Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSQuerySessionInformationA", SetLastError = true)]
        static extern bool WTSQuerySessionInformation(IntPtr hServer, int iSessionId, WTS_INFO_CLASS Info, out IntPtr ppBuffer, out int pBytesReturned);
        [DllImport("Wtsapi32.dll")]
        private static extern int WTSEnumerateProcesses(IntPtr hServer, [MarshalAs(UnmanagedType.U4)] int Reserved, 
                [MarshalAs(UnmanagedType.U4)] int Version, ref IntPtr ppProcessInfo, 
                [MarshalAs(UnmanagedType.U4)] ref int pCount); 
        // Returns an IntPtr whose value is the Termainal server handle or
        // IntPtr.Zero if an error was encountered
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(TerminalServicesSessionWrapper));
        public static IntPtr OpenServer(string name)
        {
            log.Debug("OpenServer(" + name + ")");
            IntPtr serverHandle = IntPtr.Zero;
            // A null or empty name skips the native call, so the result stays IntPtr.Zero.
            if ((name != null) && (!name.Equals(String.Empty)))
            {
                serverHandle = WTSOpenServer(name);
            }
            return serverHandle;
        }
        public static void CloseServer(IntPtr server)
        {
            log.Debug("CloseServer");
            WTSCloseServer(server);
        }
        /// <summary>
        /// Retrieves the session ID of the TerminalServices API wrapper
        /// class itself.  Terminal Services allows this value to be
        /// retrieved using the WTS_CURRENT_SESSION (-1) value with the
        /// session information function.
        /// </summary>
        public static int GetTerminalServicesSessionID(IntPtr server)
        {
            log.Debug("GetTerminalServicesSessionID()");
            // The value -1 is returned when the query fails, because it is only overwritten on
            // success.
            int terminalServicesSessionID = -1;
            int bytesReturned = 0;
            IntPtr buffer = IntPtr.Zero;
            // Ask for the WTS_CURRENT_SESSION session id value.
            if (WTSQuerySessionInformation(server, WTS_CURRENT_SESSION, WTS_INFO_CLASS.WTSSessionId, out buffer, out bytesReturned) == true)
            {
                UInt32 retval = 0;
                // For WTSSessionId the returned buffer holds a 32-bit unsigned id, which is read
                // as UInt32 and then cast to int.
                retval = (UInt32)Marshal.PtrToStructure(buffer, retval.GetType());
                terminalServicesSessionID = (int)retval;
            }
            // The buffer is freed after the value has been copied out, so the returned int does
            // not depend on native memory.
            WTSFreeMemory(buffer);
            return terminalServicesSessionID;
        }
    }
}
