using System;

using WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues;

using System.Threading;
using log4net;

namespace WelreVan.VCC.CustomProtocolChannel.Test.QueueTest
{
    /// <summary>
    /// Enqueues config.NumberOfWorkToProduce random items, pausing ProducerThinkTime ms after each
    /// one, then sets signalWhenDone.
    /// </summary>
    internal class Producer : IProducer
    {
        
        /// <summary>
        /// This is the queue on which the procucer would enqueue data
        /// </summary>
        protected IBlockingQueue<int> queue;

        /// <summary>
        /// Thread Name, appended to the log
        /// </summary>
        protected string threadName;

        /// <summary>
        /// WaitHandle to singal when thread is doneProducing
        /// </summary>
        protected ManualResetEvent signalWhenDone;

        /// <summary>
        /// Holds the sting containing the current state of the thing sproduced
        /// </summary>
        protected string produced;

        /// <summary>
        /// Holds the reference to the config for the current producer, the config interface is implemented by client code
        /// </summary>
        protected BlockingQueueTestConfig config;

        /// <summary>
        /// Holds the reference of the Random number generator object to use to the producer
        /// </summary>
        protected Random randomNumGenerator;

        /// <summary>
        /// Logger for this module
        /// </summary>
        protected static ILog log = LogManager.GetLogger(typeof(Producer));

        /// <summary>
        /// Holds a reference to the value of the lowerLimit to use for the random number generator passed in by the concrete class
        /// </summary>
        protected int lowerLimit;

        /// <summary>
        /// Holds a reference to the value of the upper Limit to use for the random number generator passed in by the concrete class
        /// </summary>
        protected int upperLimit;

        /// <summary>
        /// Atomic flag to check if producer should still run
        /// </summary>
        protected volatile bool run = true;
        
        /// <summary>
        /// this constructor is the default constructor for the base class
        /// </summary>
        /// <param name="queue">Reference of the blocking queue</param>
        /// <param name="threadName">name of the produce thread</param>
        /// <param name="signalWhenDone">event that is signaled once the producer is done</param>
        /// <param name="config">Producer Config</param>
        /// <param name="lowerLimit">range of random number to be generated</param>
        /// <param name="upperLimit">range of random number to be generated</param>
        public Producer(IBlockingQueue<int> queue, string threadName, ManualResetEvent signalWhenDone, BlockingQueueTestConfig config, int lowerLimit, int upperLimit)
        {
            this.queue = queue;
            this.threadName = threadName;
            this.signalWhenDone = signalWhenDone;
            this.config = config;
            // Seeded from the clock ticks truncated to int. Producers constructed within the same
            // tick produce the same sequence.
            this.randomNumGenerator = new Random((int)DateTime.Now.Ticks);
            this.lowerLimit = lowerLimit;
            this.upperLimit = upperLimit;
        }

        /// <summary>
        /// Thread Entry point for the thread
        /// </summary>
        public virtual void Run()
        {
            // The outer loop runs the batch only once, because run is cleared after it. Stop takes
            // effect only before the batch starts, not in the middle of it.
            while (run)
            {
                int item = 0;
                for (int i = 0; i < config.NumberOfWorkToProduce; i++)
                {
                    

                    // Values run from 1 to 99. lowerLimit and upperLimit are not used here.
                    item = randomNumGenerator.Next(1, 100);
                    log.DebugFormat("Producer {0} Thread Putting .......{1} On Queue ", threadName, item);
                    // produced is a comma-terminated list, for example "5,42,". It starts as null,
                    // which string concatenation treats as empty.
                    produced = produced + item.ToString() + ",";

                    // The untimed Enqueue blocks until there is space. Its return value is
                    // ignored.
                    queue.Enqueue(item);


                    //A simulation of some think time that the producer need to do before it can pr
                    Thread.Sleep(config.ProducerThinkTime);
                }

                run = false;
            }
            // The event below is set even when Stop came before Run and no items were produced.
            log.Debug(threadName + ": " + produced);

            //Signal the event to the main thread, telling the program to exit 
            signalWhenDone.Set();
        }


        /// <summary>
        /// Method to stop a producer thead
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            // run is checked only at the top of the outer loop in Run.
            run = false;
            return true;
        }


        /// <summary>
        /// Read only property to return the string of the object that was produced, this value can be used for comparison
        /// </summary>
        public string Produced
        {
            get { return this.produced; }
        }
    }
}
