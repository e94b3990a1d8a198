// Stand-in for the vendor's managed virtual-channel SDK (Citrix.Cps.Wfapi), which no package serves:
// the declarations that ServerICACommunicationChannel calls, over the SDK's native wfapi.dll. It only
// works inside an ICA session on Windows; elsewhere the first call throws DllNotFoundException.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Citrix.Cps.Wfapi
{
    public class VirtualChannel : IDisposable
    {
        private const int WF_CURRENT_SERVER = 0;

        [DllImport("wfapi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr WFVirtualChannelOpen(IntPtr hServer, int sessionId, string pVirtualName);
        [DllImport("wfapi.dll", SetLastError = true)]
        private static extern bool WFVirtualChannelRead(IntPtr hChannel, int timeOut, byte[] buffer, int bufferSize, out int bytesRead);
        [DllImport("wfapi.dll", SetLastError = true)]
        private static extern bool WFVirtualChannelWrite(IntPtr hChannel, byte[] buffer, int length, out int bytesWritten);
        [DllImport("wfapi.dll")]
        private static extern bool WFVirtualChannelClose(IntPtr hChannel);

        public VirtualChannel(int sessionId, string name)
        {
            Name = name;
            Handle = WFVirtualChannelOpen(new IntPtr(WF_CURRENT_SERVER), sessionId, name);
            if (Handle == IntPtr.Zero)
            {
                throw new IOException("WFVirtualChannelOpen failed for " + name, Marshal.GetLastWin32Error());
            }
        }

        public IntPtr Handle { get; private set; }

        public string Name { get; private set; }

        public int ReadData(int timeout, ref byte[] data)
        {
            int bytesRead;
            if (!WFVirtualChannelRead(Handle, timeout, data, data.Length, out bytesRead))
            {
                throw new IOException("WFVirtualChannelRead failed", Marshal.GetLastWin32Error());
            }
            return bytesRead;
        }

        public int WriteData(byte[] data)
        {
            int bytesWritten;
            if (!WFVirtualChannelWrite(Handle, data, data.Length, out bytesWritten))
            {
                return 0;
            }
            return bytesWritten;
        }

        public void Dispose()
        {
            if (Handle != IntPtr.Zero)
            {
                WFVirtualChannelClose(Handle);
                Handle = IntPtr.Zero;
            }
        }
    }
}
