/*
 * Serves one end of a named duplex pipe. The constructor builds an in/out, asynchronous
 * NamedPipeServerStream and stores it in the base class's Pipe. Both read overrides block until a
 * client is connected, then hand the read to the base class's ReadPipeMessage or ReadPipeBytes.
 * Writer auto-flush is switched on, and the finalizer disposes the pipe if one was created.
 */
using System.IO.Pipes;

namespace DuplexPipeChannel
{
    public class DuplexPipeChannelServer : DuplexPipeChannelBase<NamedPipeServerStream>
    {
        /// <summary>
        /// A null pipeName throws ArgumentNullException before any pipe exists. With a maximum of
        /// one server instance, only one server stream with this name can be open at a time.
        /// </summary>
        public DuplexPipeChannelServer(string pipeName, PipeTransmissionMode transmissionMode)
        {
            if (pipeName == null)
            {
                throw new System.ArgumentNullException("pipeName", "Argument cannot be null.");
            }

            this.PipeName = pipeName;

            // Server pipe
            NamedPipeServerStream serverStream =  new NamedPipeServerStream(
                                                this.PipeName,
                                                PipeDirection.InOut,
                                                1, // Max Connections
                                                transmissionMode, // Mode
                                                PipeOptions.Asynchronous);

            this.Pipe = serverStream;
        }

        protected override bool AutoFlushPipeWriter
        {
            get { return true; } // Auto
        }

        ~DuplexPipeChannelServer()
        {
            if (this.Pipe != null)
            {
                this.Pipe.Dispose();
            }
        }

        public override byte[] ReadMessageFromPipe()
        {
            byte[] readBytes = default(byte[]);
            try
            {
                // WaitForConnection blocks the calling thread, so the first read also serves as
                // the wait for a client.
                if (!this.Pipe.IsConnected)
                {
                    this.Pipe.WaitForConnection();
                }
                readBytes = this.ReadPipeMessage();
            }
            catch
            {
                throw;
            }
            return readBytes;
        }

        public override byte[] ReadBytesFromPipe()
        {
            byte[] readBytes = default(byte[]);
            try
            {
                if (!this.Pipe.IsConnected)
                {
                    this.Pipe.WaitForConnection();
                }
                readBytes = this.ReadPipeBytes();
            }
            catch
            {
                throw;
            }
            return readBytes;
        }
    }
}
