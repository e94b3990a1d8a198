/*
 * Wraps the wfapi.dll calls that find out which session this process runs in. OpenServer gets a
 * handle, the two getters query the current session through it, and CloseServer releases it. So
 * OpenServer runs first and CloseServer last, and either getter returns -1 when its query fails.
 */
using System;
using System.Runtime.InteropServices;

namespace Common.WFAPIWrapper
{
    /// <summary>
    /// Static helpers over wfapi.dll that open a session host handle and read the id and the ICA
    /// buffer length of the session this process runs in.
    /// </summary>
    public class CitrixSessionWrapper
    {
        /// <summary>
        /// Passed as the session id so that WFQuerySessionInformation describes the session of the
        /// calling process rather than a numbered one.
        /// </summary>
        public const Int32 WF_CURRENT_SESSION = -1;

        /// <summary>
        /// Info class codes for WFQuerySessionInformation; each one picks which field of the
        /// session the call returns.
        /// </summary>
        private const int WFSessionId = 4;
        private const int WFICABufferLength = 18;

        [DllImport("wfapi.dll", CharSet = CharSet.Unicode, EntryPoint = "WFOpenServerW")]
        private static extern IntPtr WFOpenServer(string pServerName);
        [DllImport("wfapi.dll")]
        private static extern void WFCloseServer(IntPtr hServer);
        [DllImport("wfapi.dll")]
        private static extern void WFFreeMemory(IntPtr pMemory);
        [DllImport("wfapi.dll", EntryPoint = "WFQuerySessionInformationW", SetLastError = true)]
        private static extern bool WFQuerySessionInformation(IntPtr hServer, int iSessionId, int infoClass, out IntPtr ppBuffer, out int pBytesReturned);

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(CitrixSessionWrapper));

        public static IntPtr OpenServer(string name)
        {
            log.Debug("OpenServer(" + name + ")");
            IntPtr serverHandle = IntPtr.Zero;
            // A null or empty name skips the native call, and IntPtr.Zero is returned as the
            // handle.
            if ((name != null) && (!name.Equals(String.Empty)))
            {
                serverHandle = WFOpenServer(name);
            }
            return serverHandle;
        }

        public static void CloseServer(IntPtr server)
        {
            log.Debug("CloseServer");
            WFCloseServer(server);
        }

        public static int GetCitrixSessionID(IntPtr server)
        {
            log.Debug("GetCitrixSessionID()");
            return QueryInt32(server, WFSessionId);
        }

        public static int GetIcaBufferLength(IntPtr server)
        {
            log.Debug("GetIcaBufferLength()");
            return QueryInt32(server, WFICABufferLength);
        }

        /// <summary>
        /// Reads a 32-bit value of the current session; -1 when the query fails.
        /// </summary>
        private static int QueryInt32(IntPtr server, int infoClass)
        {
            int value = -1;
            int bytesReturned = 0;
            IntPtr buffer = IntPtr.Zero;
            // On success, the first four bytes of the returned buffer are read as one int; on
            // failure, value keeps its -1.
            if (WFQuerySessionInformation(server, WF_CURRENT_SESSION, infoClass, out buffer, out bytesReturned) == true)
            {
                value = Marshal.ReadInt32(buffer);
            }
            // Runs whether or not the query succeeded, handing the wfapi.dll buffer back only
            // after ReadInt32 has copied the value out of it.
            WFFreeMemory(buffer);
            return value;
        }
    }
}
