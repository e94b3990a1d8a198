/*
 * Connects to a named virtual channel in the terminal-services session of a given server. Open
 * looks up the session ID through a server handle that is closed again at once. It then opens a
 * TSVirtualChannel on that session under the channel name. Read and Write pass byte buffers
 * through that channel, and Close disposes it. Open must come before Read or Write, because
 * virtualChannel stays null until then.
 */
using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using log4net;
using TerminalServicesAPI;
using System.Diagnostics;
using TerminalServices;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    public class ServerTSCommunicationChannel : ICommunicationChannel
    {
        private static ILog log = LogManager.GetLogger(typeof(ServerTSCommunicationChannel));

        private TSVirtualChannel virtualChannel;
		/// <summary>
		/// The size in bytes of the buffer allocated for every Read.
		/// </summary>
		private int channelMaxPacketSize = 1600;

        /// <summary>
        /// The timeout handed to ReadData; the three-argument constructor replaces it, along with
        /// the server and channel names.
        /// </summary>
        private int readTimeOut = 10000;

        private string citrixServerName = "";
        private string virtualChannelName = "CTXMMDL";

        public ServerTSCommunicationChannel()
        {

        }

        public ServerTSCommunicationChannel(string citrixServerName,
            string virtualChannelName,
            int readTimeOut)
        {
            this.citrixServerName = citrixServerName;
            this.virtualChannelName = virtualChannelName;
            this.readTimeOut = readTimeOut;
        }

        private int GetSessionID(string citrixServerName)
        {
            IntPtr serverHandle = TerminalServicesSessionWrapper.OpenServer(citrixServerName);
            int sessionID = TerminalServicesSessionWrapper.GetTerminalServicesSessionID(serverHandle);
            log.Info("Session ID : " + sessionID);
            // The handle is closed only when OpenServer returned a non-zero handle; the session ID
            // is queried before this check in either case.
            if (!serverHandle.Equals(IntPtr.Zero))
            {
                TerminalServicesSessionWrapper.CloseServer(serverHandle);
            }

            return sessionID;
        }

        public int ChannelMaxPacketSize
        {
            get { return channelMaxPacketSize; }
        }

        public int Read(out byte[] data)
        {
            int readCount = 0;
            // Each call allocates a fresh buffer, and data receives all of it, so callers must use
            // the returned count, not data.Length. For example, a 20-byte read still yields a
            // 1600-byte array.
            byte[] dataFromChannel = new byte[channelMaxPacketSize];
            data = null;

            try
            {
                log.Debug("Reading from the ICA");
                readCount = virtualChannel.ReadData(readTimeOut, ref dataFromChannel);
                data = dataFromChannel;
                log.DebugFormat("Read Count : {0}", readCount);
            }
            catch (Exception ex)
            {
                // If ReadData throws, the error is logged, data stays null and the call returns 0.
                log.Error(ex.Message);
            }

            return readCount;
        }

        public bool Write(byte[] data, int length)
        {
            bool isSendData = false;

            int dataWritten = virtualChannel.WriteData(data);
            // Any nonzero count from WriteData is treated as success.
            if (dataWritten != 0)
            {
                isSendData = true;
            }

            return isSendData;
        }

        public bool IsOpened { get; private set; }

        public void Open()
        {
            if (IsOpened)
            {
                // Opening twice throws instead of reopening the channel.
                throw new Exception("ServerICACommunicationChannel is already opened");
            }

            int citrixServerSessionID = GetSessionID(citrixServerName);
            log.DebugFormat("{0} Server Has Session ID = {1}", citrixServerName, citrixServerSessionID);

			TSVirtualChannel vc = new TSVirtualChannel(citrixServerSessionID, virtualChannelName);
			                log.DebugFormat(" Virtual Channel Opened Handle = {0} and Name = {1}", vc.Handle, vc.Name);
            virtualChannel = vc;
            IsOpened = true;
        }

        public void Close()
        {
            if (IsOpened)
            {
                // IsOpened is cleared before disposing, and Close on a closed channel does
                // nothing, so a second Close never disposes again.
                IsOpened = false;
                virtualChannel.Dispose();
            }
        }
    }
}
