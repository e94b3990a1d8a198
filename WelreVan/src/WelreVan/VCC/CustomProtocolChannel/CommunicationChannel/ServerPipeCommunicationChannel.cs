using System;
using DuplexPipeChannel;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    /// <summary>
    /// Server end of a named pipe through ByteChannelServerEnd. Read blocks until data arrives.
    /// </summary>
    public class ServerPipeCommunicationChannel : ICommunicationChannel
    {
        private int channelMaxPacketSize = 2048 - 4; // TCPClient has its own packet size constraint....in the source code.  beyond that, can have +/-4 byte header discepancies

        private ByteChannelServerEnd channel;
        private string pipeName;

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ServerPipeCommunicationChannel));

        public ServerPipeCommunicationChannel(string pipeName)
        {
            this.pipeName = pipeName;
        }

        public int ChannelMaxPacketSize
        {
            get { return this.channelMaxPacketSize; }
        }
        public int Read(out byte[] data)
        {
            int readCount = 0;
            byte[] readData = null;
            readData = this.channel.ReadFromChannel(); // BLOCKING WAIT TO BYTES TO READ FOR THIS CHANNEL .. ITS A PIPE - HAS TO BE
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
        /// The length argument is ignored and the whole array is written. This always returns true
        /// unless an exception is thrown.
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
        /// Creating ByteChannelServerEnd here may block until a client connects, depending on that
        /// class.
        /// </summary>
        public void Open()
        {
            if (IsOpened)
            {
                throw new Exception("ServerPipeCommunicationChannel is already opened");
            }

            this.channel = new ByteChannelServerEnd(this.pipeName);
            IsOpened = true;
            log.Debug("Channel Created");
        }

        /// <summary>
        /// Closes the pipe, so the client end sees the server go away.
        /// </summary>
        public void Close()
        {
            this.IsOpened = false;
            this.channel.Close();
        }

    }
}
