using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using System.Globalization;
using TerminalServicesAPI;
using log4net;
namespace TerminalServices
{
    /// <summary>
    /// Wraps one open virtual channel handle. Reads and writes on every instance are serialised
    /// through one shared lock.
    /// </summary>
    public sealed class TSVirtualChannel
        : IDisposable
    {
        // contains the id of the session, which the channel belongs to
        private int m_sessionId;

        // contains the name of the channel
        private string m_virtualChannelName;

        // contains the handle of the virtual channel
        private IntPtr m_channelHandle;

        // this field stores disposed state
        private bool m_disposed = false;
        private static ILog log = LogManager.GetLogger(typeof(UnsafeNativeMethods));
        /// <summary>
        /// The lock is static, so every channel in the process takes the same lock, not just this
        /// instance.
        /// </summary>
        private static string channelLock = "";    

        /// <summary>
        /// Creates a instance of the class VirtualChannel based on the given session id and channel name.
        /// </summary>
        /// <param name="sessionId">The session id tha the channel should belong to.</param>
        /// <param name="virtualChannelName">The name of the channel.</param>
        public TSVirtualChannel(int sessionId, string virtualChannelName)
        {
            log.Debug("TSVirtualChannel()");            
            int lastError = 0;

            // save the session id
            m_sessionId = sessionId;

            // check the channel name
            if (virtualChannelName == null)
            {
                throw new ArgumentNullException("virtualChannelName");
            }

            // remove leading and trailing whitespaces in the send channel name
            m_virtualChannelName = virtualChannelName.Trim();

            // open the channel 
            m_channelHandle = UnsafeNativeMethods.WTSVirtualChannelOpen(
                                        IntPtr.Zero, 
                                        sessionId, 
                                        m_virtualChannelName);

            // The last error is read only when the handle is zero, so a non-zero handle never
            // throws.
            if (m_channelHandle == IntPtr.Zero)
            {
                lastError = Marshal.GetLastWin32Error();
            }

            if (lastError != 0)
            {
                throw new ArgumentNullException(String.Format(CultureInfo.CurrentCulture, "Failed to open virtual channel, error code {0}", lastError));
            }
        }

        /// <summary>
        /// Desctructor of the class. 
        /// </summary>
        ~TSVirtualChannel()
        {
            // Closes the native handle if Dispose was never called.
            Dispose();
        }

        /// <summary>
        /// Cleans the all resources, which the object has created.
        /// </summary>
        public void Dispose()
        {
            // check whether the channel has not been alredy disposed
            // and the channel handle is valid
            if (!m_disposed && m_channelHandle != IntPtr.Zero)
            {
                // close an open virtual channel
                UnsafeNativeMethods.WTSVirtualChannelClose(
                                            m_channelHandle);

                // reset the channel handle
                m_channelHandle = IntPtr.Zero;
            }

            // set the object as disposed
            m_disposed = true;
            // After the first Dispose the finalizer no longer runs, and repeat calls skip the
            // close because m_disposed is set.
            GC.SuppressFinalize(this);

            log.Debug("Channel Disposed");
        }

        /// <summary>
        /// Retrieves the session which the channel belongs to.
        /// </summary>
        public int SessionId
        {
            get
            {
                return m_sessionId;
            }
        }

        /// <summary>
        /// Retrieves the channel handle.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return m_channelHandle;
            }
        }

        /// <summary>
        /// Retrieves the name of the channel.
        /// </summary>
        public string Name
        {
            get
            {
                return m_virtualChannelName;
            }
        }

        /// <summary>
        /// Reads data from virtual channel.
        /// </summary>
        /// <param name="timeoutInMilliseconds">The number of milliseconds to wait for an answer from Terminal Server</param>
        /// <param name="buffer">The byte array that contains the data received from the channel.</param>
        /// <returns>The number of bytes read from the channel.</returns>
        public int ReadData(
            int timeoutInMilliseconds,
            ref byte[] buffer)
        {
            // argument checking
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            int returnLength = 0;
            int sleepTime = 10;
            bool success = false;
            int lastError=0;
            long totalSleep = 0;

            // Each failed round waits up to sleepTime in the native read and then sleeps
            // sleepTime, so it counts 2 * sleepTime. For example, a timeout of 100 gives rounds at
            // 0, 20, 40, 60 and 80, which is 5 attempts. A timeout of zero or less runs no read,
            // leaves lastError at 0 and so throws with code 0.
            while (totalSleep < timeoutInMilliseconds)
            {
                // The lock covers one native read only, so a writer can get in between polls.
                lock (channelLock)
                {
                    // At most buffer.Length bytes are read. Only the returned count of bytes is
                    // valid.
                    success = UnsafeNativeMethods.WTSVirtualChannelRead(
                                                m_channelHandle,
                                                sleepTime,
                                                buffer,
                                                buffer.Length,
                                                ref returnLength);
                    
                    if (!success)
                    {    
                        // The error is captured right after the call, inside the lock, before
                        // another native call can overwrite it.
                        lastError = Marshal.GetLastWin32Error();                          
                    }
                }
                
                //Query was successful, time to leave
                if (success)
                    break;

                //Otherwise, move on
                Thread.Sleep(sleepTime);
                totalSleep += sleepTime * 2;
            }

            int bytesRead = 0;
            // Error 996 after the timeout returns 0 instead of throwing. Any other failure throws.
            if (success)
            {
                bytesRead = returnLength;
            }
            else if (lastError != 996)
            {
                throw new IOException(
                    String.Format(CultureInfo.CurrentCulture, "Failed to read virtual channel, error code {0}", lastError));
            }
            return bytesRead;
           
        }

        /// <summary>
        /// Writes data to virtual channel.
        /// </summary>
        /// <param name="buffer">The data that should be written to virtual channel.</param>
        /// <returns>The number of successfully written bytes</returns>
        public int WriteData(byte[] buffer)
        {
            log.Debug("WriteData()");
            // argument checking
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            int bytesToWrite = buffer.Length;

            int returnLength = 0;
            int lastError = 0;
            int bytesWritten = 0;
            bool success;
            // This uses the same static lock as ReadData, so a write waits for a read poll in
            // progress, up to its 10 ms wait.
            lock (channelLock)
            {
                success = UnsafeNativeMethods.WTSVirtualChannelWrite(
                                m_channelHandle,
                                buffer,
                                buffer.Length,
                                ref returnLength);

                if (!success)
                {
                    lastError = Marshal.GetLastWin32Error();
                }
            }
            
            if (success)
            {
                bytesWritten = returnLength;
            }

            if (!success)
            {
                throw new IOException(
                    String.Format(CultureInfo.CurrentCulture, "Failed to write to virtual channel, error code {0}", lastError));
            }

            // This is the count reported by the native call. It is not compared with buffer.Length
            // here.
            return bytesWritten;
        }

        /// <summary>
        /// Performs a virtual channel purge operation on input or output buffer.
        /// </summary>
        /// <param name="input">Specifies the direction; input or output</param>
        public void PurgeBuffer(bool input)
        {
            log.Debug("PurgeBuffer()");
           
            // True purges data queued from the client, and false purges data queued towards it.
            if (input)
            {
                UnsafeNativeMethods.WTSVirtualChannelPurgeInput(m_channelHandle);
            }
            else
            {
                UnsafeNativeMethods.WTSVirtualChannelPurgeOutput(m_channelHandle);
            }
        }
    }
}
