using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WelreVan.VCC.CustomProtocolChannel.Utility;

namespace WelreVan.VCC.CustomProtocolChannel.Runtime
{
    /// <summary>
    /// Reassembles chunked messages and hands out message ids. Async request ids fall in 0..9999,
    /// synchronous request ids in 10000..19999, and reply ids in 20000..29999.
    /// </summary>
    public class SendAndRecieveRuntime : BaseRuntime
    {
        #region ID Space
        //Define the Msg ID Space
        //Application Named Pipe Msg  - IDAPP - Or other messages that dont use this channel

        //Request Msg - IDREQUEST
        public const int IDREQUEST = 10000;

        //Reply Msg - IDREPLY
        private const int IDREPLY = 20000;
        #endregion

        private List<byte> messageBuffer;
        private List<byte> packetBuffer;
        private int requestId;
        private int replyId;

        public delegate void DataDispatchHandler(int messageId, byte[] data);

        #region Constructor
     
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(SendAndRecieveRuntime));

        private int prevChunkMsgId = -1;

        public DataDispatchHandler DataDispatch { private get; set; }

        public void SendRequest(byte[] data, int messageId)
        {
            base.SendMsg(data, messageId);
            log.DebugFormat("SendRequest: Sent: MsgNumber {0}", messageId);
        }

        public int SendResponse(byte[] data, int length)
        {
            int messageId = this.GetNextReplyId();
            base.SendMsg(data, messageId);
            log.DebugFormat("SendResponse: Sent: MsgNumber {0}", messageId);
            return messageId;
        }

        #endregion
       
        /// <summary>
        /// Things that must happen every time immediately before reading
        /// </summary>
        override protected void StartingRead()
        {
            // Forces the first packet after a restart to begin a new buffer.
            this.prevChunkMsgId = -1;
            this.packetBuffer = new List<byte>();
        }

        /// <summary>
        /// A stream channel (pipe, TCP) may hand over part of a packet or several packets in one
        /// read, so whole packets are cut from the bytes received by the length in their header.
        /// </summary>
        override protected void ProcessMsg(byte[] msg)
        {
            this.packetBuffer.AddRange(msg);
            while (this.packetBuffer.Count >= ChunkingAlgorithmTest.DataPacket.SizeOfMetadata)
            {
                int packetLength = ChunkingAlgorithmTest.DataPacket.SizeOfMetadata + BitConverter.ToInt32(this.packetBuffer.GetRange(8, 4).ToArray(), 0);
                if (this.packetBuffer.Count < packetLength)
                {
                    break;
                }
                byte[] packet = this.packetBuffer.GetRange(0, packetLength).ToArray();
                this.packetBuffer.RemoveRange(0, packetLength);
                this.ProcessPacket(packet);
            }
        }

        /// <summary>
        /// Packets are expected in order. A packet with a different MsgNumber discards any partial
        /// message and starts a new one. Interleaved messages would corrupt each other.
        /// </summary>
        private void ProcessPacket(byte[] msg)
        {
            ChunkingAlgorithmTest.DataPacket dataPacket = new ChunkingAlgorithmTest.DataPacket(msg);

            if (dataPacket.MsgNumber.Equals(this.prevChunkMsgId))
            {
                // add new Chunk to the messageBuffer
                this.messageBuffer.AddRange(dataPacket.PayLoad.ToArray());
            }
            else
            {
                this.messageBuffer = new List<byte>();
                // A new packet is returned, so AddRange
                this.messageBuffer.AddRange(dataPacket.PayLoad.ToArray());
            }

            this.prevChunkMsgId = dataPacket.MsgNumber;

            // The message is complete when ChunkNumber equals TotalChunk, so chunk numbering must
            // end at TotalChunk.
            if (dataPacket.ChunkNumber.Equals(dataPacket.TotalChunk))
            {
                // on revieveing final packet Dispatch
                string data = BaseRuntime.DataToString(messageBuffer.ToArray());
                // The hash is only for logging, so the two ends' logs can be compared.
                log.DebugFormat("Received Final Packet: MsgNumber {0} ChunkNumber {1} PayloadLength {2} MsgLength {3} Hash {4}", dataPacket.MsgNumber, dataPacket.ChunkNumber, dataPacket.PayloadLength, data.Length, Hashing.GetMD5Hash(data));

                if (this.DataDispatch != null)
                {
                    this.DataDispatch(dataPacket.MsgNumber, messageBuffer.ToArray());
                }
            }
            else
            {
                log.DebugFormat("Received Packet: MsgNumber {0} ChunkNumber {1} PayloadLength {2} TotalChunk {3}", dataPacket.MsgNumber, dataPacket.ChunkNumber, dataPacket.PayloadLength, dataPacket.TotalChunk);
            }
        }

        /// <summary>
        /// Counter 10001 gives 1 when async and 10001 when synchronous. Ids wrap every 10000, and a
        /// counter value of 10000 gives 0 or 10000.
        /// </summary>
        public int GetNextRequestId(bool synch)
        {
            if (synch)
            {
                return (Interlocked.Increment(ref this.requestId) % IDREQUEST) + IDREQUEST;
            }

            return (Interlocked.Increment(ref this.requestId) % IDREQUEST);
        }

        /// <summary>
        /// This is reduced modulo IDREQUEST (10000), so reply ids stay in 20000..29999.
        /// </summary>
        private int GetNextReplyId()
        {
            return (Interlocked.Increment(ref this.replyId) % IDREQUEST) + IDREPLY;
        }
    }
}
