/*
 * A common contract for packet channels: open, report a packet-size limit, read and write bytes,
 * close.
 */
namespace WelreVan.VCC.CustomProtocolChannel.CommunicationChannel
{
	public interface ICommunicationChannel
	{
		bool IsOpened { get; }

		void Open();

		int ChannelMaxPacketSize { get; }

        int Read(out byte[] data); 

		bool Write(byte[] data, int length);

		void Close();
	}
}
