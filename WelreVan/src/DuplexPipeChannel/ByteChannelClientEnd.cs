using System;
using System.IO.Pipes;

namespace DuplexPipeChannel
{
    /// <summary>
    /// Encapsulates the endpoint for reading and writing to a simplex channel where data is channeled. 
    /// Note that since this channel uses a pipe and the pipe mode specified here is byte type, 
    /// the data that are read/written should be of type byte array. Strings are not supported. 
    /// Channel object is disposed upon termination of the server application.
    /// </summary>
    public class ByteChannelClientEnd
    {
        /// <summary>
        /// Created and connected in the constructor; Close closes it.
        /// </summary>
        private DuplexPipeChannelClient channel;

        /// <summary>
        /// Creates an instance of a class representing the endpoint that reads from and writes to a channel.
        /// </summary>
        /// <param name="channelName">Name of the channel. This must be same as the name given to its 
        /// corresponding ChannelServer object on the server end.</param>
        /// <param name="connectionTimeOut">Maximum number of milliseconds the client will wait to connect 
        /// to the existing channel. Any subsequent attempts to connect to the channel will timeout after this time.</param>
        public ByteChannelClientEnd(string channelName, int connectionTimeOut)
        { 
            // Client uses byte mode
            channel = new DuplexPipeChannelClient(channelName, PipeTransmissionMode.Byte, connectionTimeOut);
        }

        /// <summary>
        /// Writes a Byte Array to the channel.
        /// </summary>
        /// <param name="byteData">Byte Array to be written on the channel.</param>
        public void WriteToChannel(byte[] byteData)
        {
           // Nothing is written, and no error is raised, when the pipe is disconnected or not
           // writable.
           channel.Write(byteData);    
        }

        /// <summary>
        /// Reads a Byte Array from the channel.
        /// </summary>
        /// <returns>Byte array contained in the Channel object.</returns>
        public byte[] ReadFromChannel()
        {
            // Returns null when the pipe is not connected. Otherwise it returns the bytes from one
            // read of at most 2048 bytes, which may be only part of what the server sent.
            return channel.ReadBytesFromPipe(); 
        }

        public void Close()
        {
            channel.Close();
        }
    }
}
