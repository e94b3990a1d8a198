using System;
using DuplexPipeChannel;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    /// <summary>
    /// Client end of a named pipe. Each Read and Write passes whole byte arrays through
    /// ByteChannelClientEnd.
    /// </summary>
    public class ClientPipeCommunicationChannel : ICommunicationChannel
    {
        private int channelMaxPacketSize = 2048 - 4; // TCPClient has its own packet size constraint....in the source code.  beyond that, can have +/-4 byte header discepancies

        private ByteChannelClientEnd channel;
        private string pipeName;
        private int timeout;

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ClientPipeCommunicationChannel));

        public ClientPipeCommunicationChannel(string pipeName, int timeout)
        {
            this.pipeName = pipeName;
            this.timeout = timeout;
        }

        public int ChannelMaxPacketSize
        {
            get { return this.channelMaxPacketSize; }
        }
        /// <summary>
        /// A null or empty result from the pipe means it is no longer connected, and is reported as
        /// a ChannelDisconnectedException.
        /// </summary>
        public int Read(out byte[] data)
        {
            int readCount = 0;
            byte[] readData = null;
            readData = this.channel.ReadFromChannel();
            if (readData != null)
            {
                readCount = readData.Length;
            }
            if (readCount == 0)
            {
                // A blocking pipe read gives no bytes only once the other end has closed.
                throw new ChannelDisconnectedException();
            }
            data = readData;
            return readCount;
        }

        /// <summary>
        /// Sends the whole array and ignores length. This always returns true; a failure can only
        /// surface as an exception.
        /// </summary>
        public bool Write(byte[] data, int length)
        {
            bool writeSuccess = false;
            this.channel.WriteToChannel(data); 
            writeSuccess = true;
            return writeSuccess;
        }

        public bool IsOpened { get; private set; }

        /// <summary>
        /// The pipe connection is made here, using the timeout given at construction. A second Open
        /// without a Close in between throws.
        /// </summary>
        public void Open()
        {
            if (IsOpened)
            {
                throw new Exception("ClientPipeCommunicationChannel is already opened");
            }

            this.channel = new ByteChannelClientEnd(pipeName, timeout);
            log.Debug("Channel Created");
            IsOpened = true;
        }
        /// <summary>
        /// Closes the pipe, so the server end sees the client go away.
        /// </summary>
        public void Close()
        {
            IsOpened = false;
            this.channel.Close();
        }
    }
}
