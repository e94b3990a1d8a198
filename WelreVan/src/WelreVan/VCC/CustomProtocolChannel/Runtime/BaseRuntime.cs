/*
 * Runs a two-way exchange over a pair of protocol channels. StartRuntime opens the output channel,
 * then the input channel, then one background thread that reads the input channel in a loop and
 * passes each non-empty read, trimmed to its byte count, to the subclass's ProcessMsg. An
 * exception from a send, or from a read while running, stops the runtime and raises
 * ChannelDisconnected with that exception. StopRuntime clears the run flag, waits briefly for the
 * thread, then closes both channels.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using WelreVan.VCC.CustomProtocolChannel.ProtocolChannel;
using System.Runtime.CompilerServices;

namespace WelreVan.VCC.CustomProtocolChannel.Runtime
{
    public abstract class BaseRuntime
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(BaseRuntime));

        private EventHandler<ChannelDisconnectedEventArgs> channelDisconnected;
        //Thread created and started by this class
        private Thread readThread;
        /// <summary>
        /// Cleared to ask the read loop to end; volatile so that the read thread sees a change made
        /// on another thread without a lock.
        /// </summary>
        private volatile bool readThreadContinue;
        /// <summary>
        /// Set by the read thread itself once it starts looping and cleared when it leaves, so
        /// StartRead can refuse to start a second reader while an old one is still inside the loop.
        /// </summary>
        private volatile bool readThreadRunning;

        //These classes are inited here and created/used by this class
        private OutputChannel outputChannel;
        private InputChannel inputChannel;

        //Use one text encoding everywhere
        private static readonly UTF8Encoding encoding = new UTF8Encoding();


        protected BaseRuntime()
        {
            this.IsStarted = false;
            this.outputChannel = new OutputChannel();
            this.inputChannel = new InputChannel();
        }

        public event EventHandler<ChannelDisconnectedEventArgs> ChannelDisconnected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.channelDisconnected += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.channelDisconnected -= value; }
        }

        public bool IsStarted { get; private set; }

        /// <summary>
        /// Hands the payload to the output channel for chunking. On any exception the runtime is
        /// stopped first and then ChannelDisconnected is raised, so the exception never reaches the
        /// caller.
        /// </summary>
        protected void SendMsg(byte[] data, int messageId)
        {
            try
            {
                this.outputChannel.Send(data, messageId);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("SendMsg, Channel Send Exception: {0} {1}", ex.GetType().ToString(), ex.Message);

                this.StopRuntime();

                if (this.channelDisconnected != null)
                {
                    this.channelDisconnected(this, new ChannelDisconnectedEventArgs(ex));
                }
            }

        }

        /// <summary>
        /// Writes the bytes unchunked. Returns false when the write reports failure or throws, and
        /// a throw also stops the runtime and raises ChannelDisconnected.
        /// </summary>
        protected bool SendMsg(byte[] data)
        {
            bool sendSuccess = false;
            try
            {
                sendSuccess = this.outputChannel.SendMsg(data);
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Send, Channel Send Exception: {0} {1}", ex.GetType().ToString(), ex.Message);

                this.StopRuntime();

                if (this.channelDisconnected != null)
                {
                    this.channelDisconnected(this, new ChannelDisconnectedEventArgs(ex));
                }
            }
            return sendSuccess;
        }

        private readonly object startStopLock = new object();

        /// <summary>
        /// Holds startStopLock for the whole start, so a concurrent StopRuntime waits until both
        /// channels are open and the thread is running. A second call while started does nothing.
        /// </summary>
        public void StartRuntime(InputChannelConfig inputConfig, OutputChannelConfig outputConfig)
        {
            lock (this.startStopLock)
            {
                if (!this.IsStarted)
                {
                    try
                    {
                        this.outputChannel.Open(outputConfig);
                        log.Debug("Output Channel Opened");
                        this.inputChannel.Open(inputConfig);
                        log.Debug("Input Channel Opened");
                        this.StartRead();

                        this.IsStarted = true;

                        log.InfoFormat("RuntimeReadThread Started {0}", this.GetType().ToString());
                    }
                    catch (Exception e)
                    {
                        log.ErrorFormat("StartRuntime Failed: Exception {0} - {1}", e.GetType().ToString(), e.Message);

                        // Undoes a partial start: both channels are closed whichever open failed,
                        // the run flag is cleared, and the original exception is rethrown to the
                        // caller.
                        this.outputChannel.Close();
                        this.inputChannel.Close();
                        this.StopRead();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Stop the runtime.
        /// Output channel will be shut down.
        /// Input channel will be shut down.
        /// Read Thread will exit.
        /// </summary>
        public void StopRuntime()
        {
            lock (this.startStopLock)
            {
                if (this.IsStarted)
                {
                    //Prevent Recursion
                    this.IsStarted = false;

                    //-------------------------
                    //ReadThread - Stop and Wait
                    //-------------------------
                    this.StopRead();
                }
            }
        }

        #region Reading

        private void StartRead()
        {
            // If an earlier thread did not leave its loop within StopRead's wait, restarting
            // throws here rather than running two readers on one channel.
            if (this.readThreadRunning)
            {
                throw new System.Exception("Read thread still running");
            }

            // Set before Start; otherwise a flag left false by an earlier stop would make the new
            // thread exit at once.
            this.readThreadContinue = true;
            this.readThread = new Thread(ReadFromChannel);

            //Non Blocking
            this.readThread.IsBackground = true;
            this.readThread.Name = "RuntimeReadThread";
            this.readThread.Start();
            log.Info("RuntimeReadThread Started");
        }

        private void StopRead()
        {
            //Stop Read - Set this First and Then Wait
            this.readThreadContinue = false;

            if (this.readThread != null)
            {
                try
                {
                    log.Debug("Waiting for Graceful Shutdown");

                    //Stop Waiting to Receive
                    bool stopped = this.readThread.Join(500);
                    // Join waits at most 500 ms, and a read blocked inside a channel may not
                    // return in that time. The channels are closed below either way, which can end
                    // such a read with an exception that the loop ignores because the flag is
                    // already false.
                    if (stopped)
                    {
                        log.Info("RuntimeReadThread Stopped");
                    }
                    else
                    {
                        log.Warn("RuntimeReadThread Stopped; Join Error (500 ms)");
                    }

                    //Close the Channel Now that the Thread Is Dead
                    this.outputChannel.Close();
                    this.inputChannel.Close();

                }
                catch (Exception ex)
                {
                    log.Error("Error: " + ex.Message + "\n" + ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Continually Read from the Channel
        /// </summary>
        private void ReadFromChannel()
        {
            // StartingRead runs on the read thread before readThreadRunning is set, so any state
            // it resets is ready before the first read.
            this.StartingRead();
            this.readThreadRunning = true;

            while (this.readThreadContinue)
            {
                byte[] dataRead = null;
                int readCount = 0;

                //---------------
                // READ
                try
                {
                    readCount = this.inputChannel.Read(out dataRead);
                }
                catch (Exception ex)
                {
                    if (this.readThreadContinue)
                    {
                        //error logged in Input Channel already - dont flood log
                        log.ErrorFormat("Channel Read Exception: {0} {1}", ex.GetType().ToString(), ex.Message);

                        try
                        {
                            // This runs on the read thread itself. StopRuntime clears the run
                            // flag, so the loop ends after this pass. Any exception from stopping
                            // or from event handlers is swallowed so it cannot escape the thread.
                            this.StopRuntime();

                            if (this.channelDisconnected != null)
                            {
                                this.channelDisconnected(this, new ChannelDisconnectedEventArgs(ex));
                            }
                        }
                        catch { }
                    }
                }


                // Reads that return a null buffer or no bytes are skipped and the loop reads
                // again; data that arrives after a stop is requested is dropped.
                if (dataRead != null && readCount > 0 && this.readThreadContinue)
                {
                    try
                    {
                        // Some channels return their whole read buffer; only readCount bytes were read.
                        Array.Resize(ref dataRead, Math.Min(readCount, dataRead.Length));
                        this.ProcessMsg(dataRead);
                    }
                    catch (Exception ex)
                    {
                        if (this.readThreadContinue)
                        {
                            log.ErrorFormat("ProcessMsg Exception: {0} {1}", ex.GetType().ToString(), ex.Message);
                        }
                    }
                }
            }

            this.readThreadRunning = false;

           log.Info("ReadDataFromChannel Exited");
        }

        protected abstract void StartingRead();

        /// <summary>
        /// Receives each read's bytes, trimmed to the count read, on the read thread; message
        /// boundaries are whatever the channel delivered.
        /// </summary>
        protected abstract void ProcessMsg(byte[] msg);

        #endregion

        /// <summary>
        /// Convert String to Bytes Using a Common Text Encoding
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] StringToData(String str)
        {
            // A null string becomes an empty array rather than an exception; "é" becomes the two
            // bytes 0xC3 0xA9, with no byte order mark.
            if (str == null)
            {
                return new byte[0];
            }

            return encoding.GetBytes(str);
        }

        /// <summary>
        /// Convert Bytes to String Using a Common Text Encoding
        /// </summary>
        /// <returns></returns>
        public static String DataToString(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return "";
            }

            return encoding.GetString(data, 0, data.Length);
        }
    }
}
