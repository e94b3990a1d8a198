/*
 * Exposes a byte-mode duplex pipe server under the given channel name; its write, read and close
 * calls pass straight through to one DuplexPipeChannelServer.
 */
using System;
using System.IO.Pipes;
using System.Security.Principal;

namespace DuplexPipeChannel
{
	public class ByteChannelServerEnd
	{
		private DuplexPipeChannelServer channel;
		
		public ByteChannelServerEnd(string channelName)
		{
			channel = new DuplexPipeChannelServer(channelName, PipeTransmissionMode.Byte);
		}

		
		public void WriteToChannel(byte[] byteData)
		{
			channel.Write(byteData);
		}

		public byte[] ReadFromChannel()
		{
			return channel.ReadBytesFromPipe();
		}

		public void Close()
		{
			channel.Close();
		}
	}
}
