using System.IO;
using System.IO.Pipes;

namespace DuplexPipeChannel
{
    /// <summary>
    /// Abstract base class for managing a channel of data transfer
    /// in duplex mode (between server->client and client->server), using 
    /// a NamedPipe object to create the channel.
    /// </summary>
    public abstract class DuplexPipeChannelBase<T> where T : PipeStream
    {
        /// <summary>
        /// Size of the buffer for each Read call. A single ReadPipeBytes returns at most this many
        /// bytes.
        /// </summary>
        protected const int BUFFER_SIZE = 2048;

        /// <summary>
        ///  Reads a message from the pipe, reading in byte mode, based on the framing sent.
        /// </summary>
        /// <returns></returns>
        protected byte[] ReadPipeMessage()
        {
                // Relies on IsMessageComplete, which requires the pipe's ReadMode to be Message.
                // In Byte mode it throws.
                MemoryStream msg = new MemoryStream();
                byte[] buffer = new byte[BUFFER_SIZE];
                int bytesRead;
                do
                {
                    // Read can return fewer bytes than the buffer holds, so only bytesRead bytes
                    // are copied.
                    bytesRead = Pipe.Read(buffer, 0, buffer.Length);
                    msg.Write(buffer, 0, bytesRead);
                } while (!Pipe.IsMessageComplete);

                return msg.ToArray();
        }

        /// <summary>
        ///  Reads all the bytes from the pipe.
        /// </summary>
        /// <returns></returns>
        protected byte[] ReadPipeBytes()
        {
            MemoryStream msg = new MemoryStream();
            byte[] buffer = new byte[BUFFER_SIZE];
            int bytesRead;
            // A single Read returns whatever is available, up to 2048 bytes, and 0 at end of
            // stream. A longer message needs repeated calls.
            bytesRead = Pipe.Read(buffer, 0, buffer.Length);
            msg.Write(buffer, 0, bytesRead);

            return msg.ToArray();
        }

        public string PipeName { get; protected set; }
        
        protected T Pipe { get; set; }
        protected abstract bool AutoFlushPipeWriter { get; }

        protected StreamWriter PipeWriter { get; set; }

        /// <summary>
        /// Abstract method to be implemented by inheriters. 
        /// The implementation based on the pipe mode in the Pipe stream- read byte data from pipe or a pipemessage.
        /// </summary>
        /// <returns></returns>
        public abstract byte[] ReadMessageFromPipe();

        public abstract byte[] ReadBytesFromPipe();


        /// <summary>
        /// Writes a string message to the pipe backing the pipe stream.
        /// </summary>
        /// <param name="message"></param>
        public void Write(string message)
        {
            // Write only when client is connected to the pipe. Otherwise, an exception occurs.
            if (Pipe.IsConnected && Pipe.CanWrite)
            {
                // The writer is created on the first string write and then reused. Its AutoFlush
                // setting comes from the subclass.
                if (PipeWriter == null)
                {
                    PipeWriter = new StreamWriter(Pipe);
                    PipeWriter.AutoFlush = AutoFlushPipeWriter;
                }

                // When the pipe is disconnected or not writable, the string is dropped without an
                // error.
                WriteToStream(message);
            }
        }

        /// <summary>
        /// Writes a byte array message to the pipe backing the pipe stream.
        /// </summary>
        /// <param name="byteData"></param>
        public void Write(byte[] byteData)
        {
            // The connection check is done in WriteToStream.
                WriteToStream(byteData);
        }

        /// <summary>
        /// Writes the message to the underlying stream estalished for client-server communication.
        /// The writer class used is set to autoflush based on the mode specified in the subclasses of this class.
        /// </summary>
        /// <param name="message"></param>
        protected virtual void WriteToStream(string message)
        {
            // Requires PipeWriter to exist. Write(string) creates it before calling this method.
            PipeWriter.Write(message);
        }


        /// <summary>
        /// Writes a byte array message to the underlying stream estalished for client-server communication.
        /// </summary>
        /// <param name="byteData">byte array</param>
        protected virtual void WriteToStream(byte[] byteData)
        {
            // Write only when client is connected to the pipe. Otherwise, an exception occurs.
            if (Pipe.IsConnected && Pipe.CanWrite)
            {
                // write the byte array to the underlying pipe.
                Pipe.Write(byteData, 0, byteData.Length);
                // Flush pushes the bytes out before this method returns.
                Pipe.Flush();
            }
        }

        public virtual void Close()
        {
            // close the pipe stream
            if (Pipe != null)
            {
                // Does nothing when Pipe was never assigned. PipeWriter is left as it is.
                Pipe.Close();
            }
        }
    }
}
