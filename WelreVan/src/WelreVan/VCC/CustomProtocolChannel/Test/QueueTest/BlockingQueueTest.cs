using System;

using WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues;

using System.Threading;
using log4net;

namespace WelreVan.VCC.CustomProtocolChannel.Test.QueueTest
{
    /// <summary>
    /// This class is a test program that tests the SafeBlockingQueue, the created producers and consumers behave
    /// based on the parameters specified in the config. The class constructs one SafeBlocking Queue, N Producers and 1 Consumer thread.
    /// When all producers are done, a final item is enqueued so the consumer can finish, and the main thread waits for the consumer.
    /// </summary>
    public class BlockingQueueTest
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BlockingQueueTest));

        /// <summary>
        /// This method runs the Test_ConcurrentQ test from an outside caller's standpoint
        /// </summary>
        /// <returns></returns>
        public bool runTest(BlockingQueueTestConfig config, string producerID)
        {
            bool ret = false;
           
            //use the SafeBlockingQueue to construct the queue
            IBlockingQueue<int> queue = new SafeBlockingQueue<int>(config.QueueSize);
            
            //the Reset event is used to let the main thread know that the Q Consumer thread is terminated/completed.
             EventWaitHandle consumeCompleted = new ManualResetEvent(false);
           
            //start the Consumer Thread
            Consumer consumer = new Consumer(queue, consumeCompleted, config);
            Thread consumerThread = new Thread(consumer.Run);

            //Decide how many producers you want to run.
            int noOfProducers = config.NumberOfProducers;
            Thread[] producerThread = new Thread[noOfProducers];

            // WaitHandle.WaitAll accepts at most 64 handles, so NumberOfProducers is limited to
            // 64.
            ManualResetEvent[] producerCompleted = new ManualResetEvent[noOfProducers];

            // Each producer gets its own band of 100: producer 0 gets 1 to 100 and producer 1 gets
            // 101 to 200, with the upper bound exclusive in Random.Next. Only ImpatientProducer
            // draws from this range.
            int lower = 1;            
            int upper = 100;

            // start the producer threads based on the config
            for (int i = 0; i < noOfProducers; i++)
            {
                ManualResetEvent doneProducing = new ManualResetEvent(false);
                producerCompleted[i] = doneProducing;

                // producerID must name a known producer kind. Otherwise the factory returns null,
                // and creating the thread from producer.Run throws.
                IProducer producer = ProducerFactory.CreateProducer(producerID, queue, String.Format("Thread {0}", i), doneProducing, config,lower,upper);
                lower += 100;
                upper += 100;
                
                producerThread[i] = new Thread(producer.Run);
            }


            //start the consumer
            consumerThread.Start();


            //start the producer thread
            foreach (Thread producer_j in producerThread)
            {
                producer_j.Start();
            }

            //wait until all producers have signalled that they are done
            WaitHandle.WaitAll(producerCompleted);


            //sometimes if consumer thread is in the Q.Dequeue state, it will not let the program finish. At this point you have already completed all the
            //things that you want to do, We need to stop the consumer using the Q.Enqueue trick.
            queue.Enqueue(0);
            
            //This will prevent the main thread ending before the consumer gets all the items that the producer has puts..
            log.Debug("Main Thread waiting for consumer");
            // Join returns only when Consumer.Run returns. That is why the extra 0 is enqueued
            // above, after all producers have finished.
            consumerThread.Join();


            //show the contents of the Q after the program ends.
            queue.ShowQueueContents();
            log.Debug("DONE");
            log.Debug("C: " + consumer.Consumed);


            // Always true. Failures surface as exceptions instead.
            ret = true;
            return ret;
            
        }

    }
}
