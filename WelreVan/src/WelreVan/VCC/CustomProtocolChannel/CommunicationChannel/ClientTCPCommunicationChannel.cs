/*
 * Connects a TcpClient to a fixed host name and reads and writes raw bytes on its stream. The port
 * comes from a counter shared by all instances, so each Open picks the next port upward from
 * 13000.
 */
using System.Net;
using System.Net.Sockets;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    class ClientTCPCommunicationChannel : ICommunicationChannel
    {
        private int channelMaxPacketSize = 2048 - 4; // TCPClient has its own packet size constraint....in the source code.  beyond that, can have +/-4 byte header discepancies
        private TcpClient channel = new TcpClient();
        private readonly object clientSync = new object();
        private static int clientCount = 0;

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ClientTCPCommunicationChannel));


        public ClientTCPCommunicationChannel()
        {
        }

        public bool IsOpened { get; private set; }
        public int ChannelMaxPacketSize
        {
            get { return this.channelMaxPacketSize; }
        }
        public void Open()
        {
            lock (this.clientSync)
            {
                // The first Open in the process connects to port 13001 and the next to 13002, and
                // closed channels do not give their ports back.
                this.channel.Connect("citrix", ++clientCount + 13000);// connect to server
            }
            this.IsOpened = true;
        }

        /// <summary>
        /// Reads up to 2048 bytes into a fresh buffer; the return value is the count actually read,
        /// and 0 means the remote end closed the stream.
        /// </summary>
        public int Read(out byte[] data)
        {
            data = new byte[2048];
            NetworkStream testStream = this.channel.GetStream();
            int read = testStream.Read(data, 0, 2048);
            return read;
        }

        public bool Write(byte[] data, int length)
        {
            NetworkStream testStream = this.channel.GetStream(); 
            testStream.Write(data, 0, length);
            return true;
        }


        public void Close()
        {
            channel.GetStream().Close();
            channel.Close();
            // A closed TcpClient cannot connect again, so a new one is made here for a later Open
            // to use.
            channel = new TcpClient();
            this.IsOpened = false;
        }

        private static long ConvertIPToLong(string ipAddress)
        {
            IPAddress address;

            if (IPAddress.TryParse(ipAddress, out address))
            {
                byte[] bytes = address.GetAddressBytes();
                return bytes[0] << 24
                    | bytes[1] << 16
                    | bytes[2] << 8
                    | bytes[3];
            }

            return 0;
        }
    }
}
