using WelreVan.VCC.CustomProtocolChannel.CommunicationChannel;

namespace WelreVan.VCC.CustomProtocolChannel.ProtocolChannel
{
    /// <summary>
    /// Info Needed to Establish the Velocity Protocol - On Top of Velocity Messages
    /// </summary>
    public class OutputChannelConfig
    {
        /// <summary>
        /// This channel is opened by OutputChannel.Open unless it is already open.
        /// </summary>
        public ICommunicationChannel communicationChannel { get; set; }
    }
}
