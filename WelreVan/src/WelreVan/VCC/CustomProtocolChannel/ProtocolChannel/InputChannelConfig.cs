/*
 * Holds the ICommunicationChannel instance an input channel is configured to use.
 */
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using WelreVan.VCC.CustomProtocolChannel.CommunicationChannel;

namespace WelreVan.VCC.CustomProtocolChannel.ProtocolChannel
{
	public class InputChannelConfig
	{
		public ICommunicationChannel communicationChannel { get; set; }
	}
}
