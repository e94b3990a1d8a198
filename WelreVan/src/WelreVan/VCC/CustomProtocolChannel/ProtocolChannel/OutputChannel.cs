/*
 * Sends outgoing data over whichever ICommunicationChannel the config supplies, opening that
 * channel if it is not already open. Send splits a payload with DataChunker, using the channel's
 * packet size and the message ID, and writes the chunks in order under a lock. SendMsg writes the
 * bytes as one unchunked write.
 */
using WelreVan.VCC.CustomProtocolChannel.CommunicationChannel;
using System;
using System.Collections.Generic;
using System.Linq;
using WelreVan.VCC.CustomProtocolChannel.Data;

namespace WelreVan.VCC.CustomProtocolChannel.ProtocolChannel
{
    public class OutputChannel
    {
        private readonly static log4net.ILog log = log4net.LogManager.GetLogger(typeof(OutputChannel));

        private readonly object msgChunkSync = new object();

        private ICommunicationChannel channel;

        public OutputChannel()
        {
        }

        public void Open(OutputChannelConfig config)
        {
            if (this.IsOpened)
            {
                throw new Exception("Channel Is Already Opened");
            }

            // The config's channel object itself is used, so closing this OutputChannel closes
            // that channel as well.
            this.channel = config.communicationChannel;

            if (!this.channel.IsOpened)
            {
                this.channel.Open();
                log.InfoFormat("Communication Channel Opened, Size {0}", this.channel.ChannelMaxPacketSize);
            }
            else
            {
                log.Info("Communication Channel Already Open");
            }

            this.IsOpened = true;
        }

        public bool IsOpened { get; private set; }

        private void sendDataChunks(List<byte[]> dataChunks)
        {
            log.Debug("About to write " + dataChunks.Count + " chunks to channel");
            // Holding the lock for the whole list stops the chunks of two messages sent from
            // different threads from interleaving on the channel.
            lock (this.msgChunkSync)
            {
                //We send the chunks atomically..
                //The receiving end will receive these chunks in order and put them together as needed
                int current = 0;
                int total = dataChunks.Count;
                foreach (byte[] chunkData in dataChunks)
                {
                    log.DebugFormat(String.Format("Writing Data Size = {0}, Chunk {1} of {2}", chunkData.Length, ++current, total));
                    // A failed write is only logged; the remaining chunks are still written and no
                    // error reaches the caller.
                    if (!this.channel.Write(chunkData, chunkData.Length))
                    {
                        log.Error("Channel.Write failed");
                    }
                }
            }
        }

        public void Send(byte[] bytesToSend, int messageId)
        {
            List<byte[]> dataChunks = DataChunker.Chunk(bytesToSend, this.channel.ChannelMaxPacketSize, messageId);
            this.sendDataChunks(dataChunks);
        }

        public bool SendMsg(byte[] msgBytes)
        {
            // No chunk header is added, so the receiving side gets these bytes however the channel
            // delivers them.
            return this.channel.Write(msgBytes, msgBytes.Length);
        }

        /// <summary>
        /// Close the output channel
        /// </summary>
        public void Close()
        {
            if (this.IsOpened)
            {
                if(this.channel.IsOpened)
                {
                    this.channel.Close();
                }
                this.IsOpened = false;
            }
        }
        
    }
}
