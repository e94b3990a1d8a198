using System;
using System.IO.Pipes;

namespace DuplexPipeChannel
{
    /// <summary>
    /// Creates an instance of a class that encapsulates the functionality of a
    /// named pipe client end. This class can be utilized to read and write messages using
    /// a named pipe object in either byte thransmission mode or pipe message mode.
    /// </summary>
    public class DuplexPipeChannelClient : DuplexPipeChannelBase<NamedPipeClientStream>
    {
        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        /// <param name="pipeName">Name of the pipe object.</param>
        /// <param name="transmissionMode">Whether the mode should be in byte or message.</param>
        /// <param name="connectionTimeOut">How long to wait (in ms) before timing out when connecting to the server end.</param>
        public DuplexPipeChannelClient(string pipeName, PipeTransmissionMode transmissionMode, int connectionTimeOut)
        {
            // Null is rejected before any pipe object is created.
            if (pipeName == null)
            {
                throw new ArgumentNullException("pipeName", "Argument cannot be null.");
            }

            PipeName = pipeName;
            // "." is the local machine. Asynchronous only enables overlapped I/O on the handle;
            // the reads in this class are still synchronous calls.
            NamedPipeClientStream clientStream = new NamedPipeClientStream(
                ".",
                PipeName,
                PipeDirection.InOut,
                PipeOptions.Asynchronous);

            // A non-negative timeout throws TimeoutException if no server end appears in time. A
            // negative value waits indefinitely.
            if (connectionTimeOut >= 0)
            {
                // Using a timeout always blocks the connect until the timeout is hit
                // Use this if you would like for the connect to timeout when connecting to a server end.
                clientStream.Connect(connectionTimeOut);
            }
            else
            {
                // Without a timeout the connect waits until a server end is available.
                clientStream.Connect();
            } 
            // ReadMode can only be set once connected, which is why this follows Connect. Message
            // mode also requires the server to have created the pipe in Message mode.
            clientStream.ReadMode = transmissionMode;
            Pipe = clientStream;
        }

        /// <summary>
        /// A PipeWriter autoFlush is set to true.
        /// </summary>
        protected override bool AutoFlushPipeWriter
        {
            get { return true; }
        }

        /// <summary>
        /// Reads a message from the pipe, as a block of contiguous bytes, based on the framing sent.
        /// </summary>
        /// <returns></returns>
        public override byte[] ReadMessageFromPipe()
        {
            byte[] messageBytes = null;

            // The catch rethrows unchanged, so exceptions reach the caller as they are. null is
            // returned only when not connected.
            try
            {
                // Don't bother trying to read unless we think we're connected.
                if (Pipe != null && Pipe.IsConnected)
                {
                    messageBytes = ReadPipeMessage();
                }
            }
            catch
            {
                // Let the calling code handle the exception.
                throw;
            }

            return messageBytes;
        }

        /// <summary>
        /// Reads Byte data from the pipe.
        /// </summary>
        /// <returns></returns>
        public override byte[] ReadBytesFromPipe()
        {
            byte[] messageBytes = null;

            try
            {
                // Don't bother trying to read unless we think we're connected.
                if (Pipe != null && Pipe.IsConnected)
                {
                    messageBytes = ReadPipeBytes();
                }
            }
            catch
            {
                // Let the calling code handle the exception.
                throw;
            }

            return messageBytes;
        }
    }
}
