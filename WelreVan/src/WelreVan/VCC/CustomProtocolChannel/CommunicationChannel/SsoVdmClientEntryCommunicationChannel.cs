/*
 * Exchanges bytes with the client-side virtual driver through SsoVdmClientEntryWrapper calls,
 * keyed by a process ID given at construction. Open succeeds only when the wrapper reports the
 * channel ready. Read turns a false result into ChannelDisconnectedException. Write reports errors
 * and queue build-up through the log.
 */
using System;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    public class SsoVdmClientEntryCommunicationChannel : ICommunicationChannel
    {
        private uint procId;
        private int channelMaxPacketSize = 2048 - 4;
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(SsoVdmClientEntryCommunicationChannel));

        public SsoVdmClientEntryCommunicationChannel(uint procId)
        {
            this.procId = procId;
        }

        public void Open()
        {
            if (IsOpened)
            {
                throw new Exception("VdmClientEntryCommunicationChannel is already opened");
            }

            int channelStatus = 0;
            channelStatus = SsoVdmClientEntryWrapper.SsoIsChannelReady(this.procId);

            // Throw exception if channel not ready
            if (channelStatus <= 0)
            {
                throw new System.IO.IOException("VDMClientEntry channel not ready");
            }

            this.IsOpened = true;
        }

        public bool IsOpened { get; private set; }

        public int ChannelMaxPacketSize
        {
            get { return this.channelMaxPacketSize; }
        }
        
        
        
        public int Read(out byte[] data)
        {
            int readCount = 0;
            data = null;
            // dataLength goes in as the buffer capacity, 2044, and comes back holding the number
            // of bytes the wrapper filled in.
            ushort dataLength = (ushort)this.channelMaxPacketSize;
            byte[] dataRead = new byte[dataLength];

            log.Debug("Read() before ReadFromChannel()");
            bool keepReading = SsoVdmClientEntryWrapper.SsoReadFromChannel(this.procId, dataRead, ref dataLength);
            log.DebugFormat("Read() keepReading={0}, dataRead size={1}", keepReading, dataRead == null ? "null" : "" + dataRead.Length);

			// A false result means the channel is gone. A true result with zero bytes leaves data
			// null and returns 0, which the runtime read loop skips before reading again.
			if (!keepReading)
            {
                throw new ChannelDisconnectedException();
            }
            else if (dataLength > 0)
            {
                // Cuts the 2044-byte buffer down to the bytes read, so a 300-byte read leaves
                // data.Length at 300.
                Array.Resize(ref dataRead, dataLength);
                log.Debug("Read() resized dataRead.");
                data = dataRead;
                readCount = dataRead.Length;
            }

            return readCount;
        }

        public bool Write(byte[] data, int length)
        {
            // Write the data to the sso client
            int writeStatus = SsoVdmClientEntryWrapper.SsoWriteToChannel(this.procId, data, (ushort)length);

            // A negative status is failure. A status above 1 is taken as a backlog and only warned
            // about, and still counts as success.
            if (writeStatus < 0)
            {
                log.Error("WriteToChannel returned error code " + writeStatus);
            }
            else if (writeStatus > 1)
            {
                log.Warn("WriteToChannel queue size is " + writeStatus);
            }

            return writeStatus >= 0;
        }

        public void Close()
        {
            SsoVdmClientEntryWrapper.SsoClientDisconnect();
            this.IsOpened = false;
        }
    }
}
