/*
 * Carries bytes over a virtual channel opened through the Citrix.Cps.Wfapi library. Open asks the
 * wrapper for the session ID and the ICA buffer length of the named server, then opens the virtual
 * channel by name for that session. The buffer length minus one becomes ChannelMaxPacketSize, so
 * that property is 0 until Open has run. Reads block for up to the read timeout, and writes are
 * serialized by a lock.
 */
using System;
using System.Linq;
using Common.WFAPIWrapper;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    public class ServerICACommunicationChannel : ICommunicationChannel
    {
        private Citrix.Cps.Wfapi.VirtualChannel virtualChannel;
        private int channelMaxPacketSize;
        private int readTimeOut = 10000;
        private int readErrorWaitTime = 10000;
        private string citrixServerName = "";
        private string virtualChannelName = "";

        private readonly object writeLock = new object();

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ServerICACommunicationChannel));

        public ServerICACommunicationChannel()
        {
        }

        public ServerICACommunicationChannel(string citrixServerName, string virtualChannelName, int readTimeOut, int readErrorWaitTime)
        {
            this.citrixServerName = citrixServerName;
            this.virtualChannelName = virtualChannelName;
            this.readTimeOut = readTimeOut;
            this.readErrorWaitTime = readErrorWaitTime;
        }

        /// <summary>
        /// Opens a server handle, takes the session ID and buffer length from it, and closes the
        /// handle only when it is non-zero; a buffer length of 2048 gives a packet size of 2047.
        /// </summary>
        private int GetSessionID(String citrixServerName)
        {
            IntPtr server = CitrixSessionWrapper.OpenServer(citrixServerName);
            int sessionId = CitrixSessionWrapper.GetCitrixSessionID(server);
            this.channelMaxPacketSize = CitrixSessionWrapper.GetIcaBufferLength(server) - 1;

            log.Info("Session ID : " + sessionId);
            if (!server.Equals(IntPtr.Zero))
            {
                CitrixSessionWrapper.CloseServer(server);
            }
            return sessionId;
        }

        public int ChannelMaxPacketSize
        {
            get { return this.channelMaxPacketSize; }
        }

        public int Read(out byte[] data)
        {
            int readCount = 0;
            // The buffer is sized to the maximum packet and returned whole whatever readCount is,
            // so callers must use only the first readCount bytes.
            byte[] dataBytes = new byte[this.channelMaxPacketSize];
            data = null;

            log.Debug("Reading from the ICA");
            readCount = this.virtualChannel.ReadData(this.readTimeOut, ref dataBytes); // blocking wait
            data = dataBytes;
            log.DebugFormat("Read Count : {0}", readCount);
            return readCount;
        }

        public bool Write(byte[] data, int length)
        {
            bool writeSuccess = false;
            int writeCount = 0;
            lock (writeLock)
            {
                writeCount = this.virtualChannel.WriteData(data);
                // A write count of zero is reported as failure, and any other count as success.
                if (writeCount != 0)
                {
                    writeSuccess = true;
                }
            }
            return writeSuccess;
        }

        public bool IsOpened { get; private set; }

        public void Open()
        {
            if (IsOpened)
            {
                throw new Exception("ServerICACommunicationChannel is already opened");
            }

            int sessionID = GetSessionID(this.citrixServerName);
            log.InfoFormat("{0} Server Has Session ID = {1}", this.citrixServerName, sessionID);

            //open proper server for session id
            Citrix.Cps.Wfapi.VirtualChannel virtualChannel = new Citrix.Cps.Wfapi.VirtualChannel(sessionID, this.virtualChannelName);
            log.InfoFormat("Virtual Channel Opened Handle = {0} and Name = {1}", virtualChannel.Handle, virtualChannel.Name);
            this.virtualChannel = virtualChannel;
            IsOpened = true;
        }
        public void Close()
        {
            // Closing twice, or before Open, does nothing, because the virtual channel is disposed
            // only while IsOpened is set.
            if (IsOpened)
            {
                IsOpened = false;
                this.virtualChannel.Dispose();
            }
        }
    }
}
