/*
 * Offers one process-wide SendAndRecieveRuntime through a singleton created when the class is
 * first used. Start and Stop pass straight through to the runtime, and Send stamps each payload
 * with the next request ID before the runtime chunks and sends it.
 */
using WelreVan.VCC.CustomProtocolChannel.ProtocolChannel;
using WelreVan.VCC.CustomProtocolChannel.Runtime;

namespace WelreVan.VCC.CustomProtocolChannel.DispatcherSample
{
    public class SampleDispatcher
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(SampleDispatcher));

        //singleton instance
        private static SampleDispatcher instance = new SampleDispatcher();
        private SendAndRecieveRuntime runtime;
        private volatile bool isStarted = false;

        private SampleDispatcher()
        {
            this.runtime = new SendAndRecieveRuntime();
        }

        public static SampleDispatcher Instance
        {
            get { return instance; }
        }

        public bool IsStarted
        {
            get { return this.isStarted; }
        }

        public void Send(byte[] data, out int messageId)
        {
            // With synch true the ID is the counter modulo 10000 plus 10000, so the first call
            // gives 10001 and the ten-thousandth gives 10000.
            int id = this.runtime.GetNextRequestId(true);
            this.runtime.SendRequest(data, id);
            messageId = id;
        }

        public void Start(InputChannelConfig inputChannelConfig, OutputChannelConfig outputChannelConfig)
        {
            this.runtime.StartRuntime(inputChannelConfig, outputChannelConfig);
        }

        public void Stop()
        {
            this.runtime.StopRuntime();
        }

    }
}
