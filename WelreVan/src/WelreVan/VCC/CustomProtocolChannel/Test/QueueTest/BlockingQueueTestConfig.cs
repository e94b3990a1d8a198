/*
 * Holds the settings for a blocking-queue producer and consumer test: queue size, sleep times,
 * thread counts and how much work to produce.
 */
namespace WelreVan.VCC.CustomProtocolChannel.Test.QueueTest
{
    public class BlockingQueueTestConfig
    {
        public int QueueSize { get; set; }
        public int ProducerThinkTime { get; set; }
        public int ConsumerWorkTime { get; set; }
        public int NumberOfProducers { get; set; }
        public int NumberOfConsumers { get; set; }
        public int NumberOfWorkToProduce { get; set; }
    }
}
