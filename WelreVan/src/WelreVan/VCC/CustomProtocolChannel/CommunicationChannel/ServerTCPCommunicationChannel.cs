/*
 * Listens for a single TCP client on a port taken from a counter shared by all instances, then
 * reads and writes raw bytes on that client's stream. Open blocks until a client connects, and
 * Close shuts the client and stops the listener.
 */
using System;
using System.Linq;

using System.Net;
using System.Net.Sockets;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    class ServerTCPCommunicationChannel : ICommunicationChannel
    {
        private int channelMaxPacketSize = 2048 - 4; // TCPServerClient has a packet size constraint - why is not known...
        private TcpClient channel;
        private readonly object clientSync = new object();
        /// <summary>
        /// The listener field is built at construction with ++clientCount + 13000, so the first
        /// instance listens on 13001 on any local address and the second on 13002.
        /// </summary>
        private static int clientCount = 0;

        //Add a TCPServer here per client
        private TcpListener server = new TcpListener(IPAddress.Any, ++clientCount + 13000);
        //We are using a fresh server per client because apparently one server can only handle one client serially

        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ClientTCPCommunicationChannel));


        public ServerTCPCommunicationChannel()
        {
        }

        public bool IsOpened { get; private set; }
        public int ChannelMaxPacketSize
        {
            get { return this.channelMaxPacketSize; }
        }
        public void Open()
        {
            this.server.Start();
            // AcceptTcpClient blocks the calling thread until a client connects, so Open does not
            // return before then.
            this.channel = this.server.AcceptTcpClient();//accept client
            if (this.channel == null)
            {
                throw new Exception("AcceptTcpClient returned null");
            }
            this.IsOpened = true;
        }

        public int Read(out byte[] data)
        {
            // Up to 2048 bytes are read into a fresh buffer; the return value is the number
            // actually read, and 0 means the client closed the connection.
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
            this.server.Stop();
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
