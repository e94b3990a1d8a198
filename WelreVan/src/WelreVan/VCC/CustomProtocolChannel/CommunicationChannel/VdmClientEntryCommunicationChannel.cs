using System;
using System.IO;

using log4net;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    /// <summary>
    /// A communication channel to talk to VDM client entry (e.g. WoW/XenClient/Customer/etc.)
    /// </summary>
    public class VdmClientEntryCommunicationChannel : ICommunicationChannel
    {
        // Channel _read/write_ status indicators.
        public enum ChannelStatus
        {
            /// <summary>
            /// The values 0 and 1 are matched against the absolute value of a non-positive
            /// IsChannelReady result, so their order must not change.
            /// </summary>
            DriverNotLoaded,
            ChannelNotConnected,
            Ready,
            Unknown,
            /// <summary>
            /// No VDM channel is in use (the pipe channel), so no status was read.
            /// </summary>
            Nonexistent = -1,
            /// <summary>
            /// The lowest status a channel can be opened from; every status below it is unusable.
            /// </summary>
            Stopped = Ready
        }

        /// <summary>Gets whether the channel has been opened or not.</summary>
        public bool IsOpened
        {
            get;
            private set;
        }

        /// <summary>Gets the max writable packet size the channel supports.</summary>
        public int ChannelMaxPacketSize
        {
            get
            {
                return channelMaxPacketSize;
            }
        }
        
        /// <summary>Gets a value indicating whether the communication channel is connected to VDM client entry.</summary>
        public ChannelStatus GetChannelStatus()
        {
            // A positive result means the channel is ready and gives its max packet size. Zero or
            // negative results are status codes.
            int rv = VdmClientEntryWrapper.IsChannelReady(procId);
            if (rv > 0)
            {
                return ChannelStatus.Ready;
            }
            // Example: 0 maps to DriverNotLoaded, -1 to ChannelNotConnected, and -2 or below to
            // Unknown, as only a positive result is Ready. Math.Abs throws OverflowException for
            // int.MinValue.
            int _rv = Math.Abs(rv);
            if (_rv < (int)ChannelStatus.Ready && Enum.IsDefined(typeof(ChannelStatus), _rv))
            {
                return (ChannelStatus)_rv;
            }
            return ChannelStatus.Unknown;
        }

        /// <summary>Initializes a new instance of VdmClientEntryCommunicationChannel
        /// </summary>
        /// <param name="procId">A Windows process ID.</param>
        public VdmClientEntryCommunicationChannel(uint procId)
        { 
            this.procId = procId;
        }

        /// <summary>Opens a two way communication channel to talk to VdmClientEntry.</summary>
        /// <exception cref="System.Exception">If the channel has already been opened and is being reopened.</exception>
        public void Open()
        {
            if (IsOpened)
            {
                throw new Exception("VdmClientEntryCommunicationChannel is already opened");
            }
            int rv = 0;
            rv = VdmClientEntryWrapper.IsChannelReady(procId);
            if (rv > 0)
            {
                // The positive ready value is kept as the packet size, and every Read buffer is
                // sized from it.
                channelMaxPacketSize = rv;
            }
            else
            {
                // IsOpened stays false when the channel is not ready, so Open can be retried.
                throw new System.IO.IOException("VDMClientEntry channel not ready");
            }
            IsOpened = true;
        }

        /// <summary>Reads a packet from VDMClientEntry using the channel.</summary>
        /// <param name="data">(out) Data read.</param>
        /// <returns>Number of bytes read.</returns>
        public int Read(out byte[] data)
        {
            int bytesRead = 0;
            data = null;
            // The wrapper takes the length by ref as ushort. A packet size above 65535 wraps, for
            // example 65536 becomes 0.
            ushort channelMaxPacketSize2ushort = (ushort)channelMaxPacketSize;
            byte[] dataRead = new byte[channelMaxPacketSize2ushort];
            log.DebugFormat("[pid:{0}] Read() before ReadFromChannel()", procId);
            // On return, the ref length holds the number of bytes actually read.
            bool keepReading = VdmClientEntryWrapper.ReadFromChannel(procId, dataRead, ref channelMaxPacketSize2ushort);
            log.DebugFormat("[pid:{0}] Read() keepReading={1}, dataRead size={2}", procId, keepReading, dataRead == null ? "null" : dataRead.Length.ToString());
            // A false return means the channel went away. Callers see ChannelDisconnectedException
            // rather than a zero count.
            if (!keepReading)
            {
                throw new ChannelDisconnectedException();
            }

            // When zero bytes arrive, data stays null and 0 is returned.
            if(channelMaxPacketSize2ushort > 0)
            {
                // Trims the buffer to the received length. For example, 2044 bytes allocated and
                // 100 read gives a 100-byte array.
                Array.Resize(ref dataRead, (int)channelMaxPacketSize2ushort);
                data = dataRead;
                bytesRead = dataRead.Length;
            }
            return bytesRead;
        }

        /// <summary>Writes the data onto the communication channel.</summary>
        /// <param name="data">Data in bytes.</param>
        /// <param name="length">Length of the data.</param>
        /// <returns>True if the data was written, false otherwise.</returns>
        public bool Write(byte[] data, int length)
        {
            // length is cast to ushort, so it must be at most 65535.
            int rv = VdmClientEntryWrapper.WriteToChannel(procId, data, (ushort)length);
            if (rv < 0)
            {
                log.ErrorFormat("[pid:{0}] WriteToChannel returned error code {1}", procId, rv);
            }
            else if (rv > 4)
            {
                log.WarnFormat("[pid:{0}] WriteToChannel queue size is {1}", procId, rv);
            }
            return rv >= 0;
        }

        public void Close()
        {
            // IsOpened is cleared afterwards, so Open may be called again.
            VdmClientEntryWrapper.ClientDisconnect();
            IsOpened = false;
        }

        private int channelMaxPacketSize;
        uint procId;
        private static readonly log4net.ILog log = LogManager.GetLogger(typeof(VdmClientEntryCommunicationChannel));
    }
}
