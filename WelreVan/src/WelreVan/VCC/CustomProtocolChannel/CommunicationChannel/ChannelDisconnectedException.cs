/*
 * Signals that a channel read found the other end no longer connected.
 */
using System;

namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
    public class ChannelDisconnectedException : Exception
    {
        public ChannelDisconnectedException()
        {
        }
    }
}
