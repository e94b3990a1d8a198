using System.Threading;

using log4net;

using WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues;


namespace WelreVan.VCC.CustomProtocolChannel.Test.QueueTest
{
    internal class ImpatientProducer : Producer
    {
        /// <summary>
        /// Constructor for the ImpatientProducer. 
        /// This producer waits only for 1700 ms to enqueue items, if the producer could not enqueue the item within 1700 ms it 
        /// retries again. This class derives from the Producer class
        /// </summary>
        /// <param name="queue">Reference of the blocking queue</param>
        /// <param name="threadName">name of the produce thread</param>
        /// <param name="signalWhenDone">event that is signaled once the producer is done</param>
        /// <param name="config">Producer Config</param>
        /// <param name="lowerLimit">range of random number to be generated</param>
        /// <param name="upperLimit">range of random number to be generated</param>
        public ImpatientProducer(IBlockingQueue<int> queue, string threadName, ManualResetEvent signalWhenDone, BlockingQueueTestConfig config, int lowerLimit, int upperLimit)
            : base(queue, threadName, signalWhenDone, config, lowerLimit, upperLimit)
        {

        }

        /// <summary>
        /// This is the entry point to the producer thread
        /// </summary>
        override public void Run()
        {
            while (run)
            {
                int item = 0;
                for (int i = 0; i < config.NumberOfWorkToProduce; i++)
                {


                    // Values run from lowerLimit up to upperLimit - 1.
                    item = randomNumGenerator.Next(lowerLimit, upperLimit);
                    log.DebugFormat("Producer {0} Thread Putting .......{1} On Queue ", threadName, item);
                    produced = produced + item.ToString() + ",";

                    bool retry = false;

                    // retry actually holds success. The loop repeats until the timed Enqueue
                    // returns true, so the item is never dropped, but the thread keeps looping for
                    // as long as the queue stays full.
                    while (!retry)
                    {
                        // Each attempt waits up to 1700 ms for space.
                        retry = queue.Enqueue(item, 1700);
                        if (!retry)
                        {
                            log.DebugFormat("Producer {0} Thread Unable to Put .......{1} On Queue, will try again ", threadName, item);
                        }
                    }

                    //A simulation of some think time that the producer need to do before it can pr
                    Thread.Sleep(config.ProducerThinkTime);
                }

                run = false;
            }
            log.Debug(threadName + ": " + produced);

            //Signal the event to the main thread, telling the program to exit 
            signalWhenDone.Set();
        }
    }
}
