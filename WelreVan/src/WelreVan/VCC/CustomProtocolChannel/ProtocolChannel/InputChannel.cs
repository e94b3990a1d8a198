using System;

using log4net;

using WelreVan.VCC.CustomProtocolChannel.CommunicationChannel;

namespace WelreVan.VCC.CustomProtocolChannel.ProtocolChannel
{
    /// <summary>ProtocolChannel Channel facilitates the data exchange between the client and the server.</summary>
    public class InputChannel
    {
        /// <summary>Gets whether the channel has been opened or not.</summary>
        public bool IsOpened
        {
            get;
            private set;
        }
        /// <summary>Initializes a new instance of InputChannel <b>empty constructor</b></summary>
        public InputChannel()
        {

        }

        /// <summary>Opens a pre-configured communication channel for 2-way data exchange.
        /// The underlying communication channel (ready to use) will be supplied with the
        /// passed in input channel configuration.
        /// </summary>
        /// <param name="config">The channel configuration.</param>
        /// <exception cref="System.Exception">If the channel has already been opened and is being re-opened.</exception>
        public void Open(InputChannelConfig config)
        {
            if (IsOpened)
            {
                throw new Exception("Channel Is Already Opened");
            }

            // The channel comes from config. A channel that was already opened elsewhere is reused
            // as it is.
            channel = config.communicationChannel;
            if (!channel.IsOpened)
            {
                channel.Open();
                // ChannelMaxPacketSize is set by Open, so it is logged only after the call.
                log.InfoFormat("Communication Channel Opened, Size {0}", channel.ChannelMaxPacketSize);

            }
            else
            {
                log.Info("Communication Channel Already Open");
            }


            IsOpened = true;
        }

        /// <summary>Reads a packet from the client using the channel.</summary>
        /// <param name="data">(out) Data read as bytes.</param>
        /// <returns>Number of bytes read.</returns>
        public int Read(out byte[] data)
        {
            byte[] dataRead = null;
            log.Debug("Read()");
            // Must follow Open; before that, channel is null. Exceptions from the channel, such as
            // a disconnect, propagate to the caller.
            int bytesRead = channel.Read(out dataRead);
            log.DebugFormat("Read() bytesCount={0}, bytesRead is {1}", bytesRead, dataRead == null ? "null" : dataRead.Length.ToString());
            data = dataRead;
            return bytesRead;
        }

        /// <summary>Closes the protocol channel.</summary>
        public void Close()
        {
            if (IsOpened)
            {
                if (channel.IsOpened)
                {
                    // Closes the underlying channel even when it was already open before this
                    // InputChannel opened it.
                    channel.Close();
                }
                IsOpened = false;
            }
        }


        private ICommunicationChannel channel;
        private static readonly ILog log = LogManager.GetLogger(typeof(InputChannel));
    }
}
