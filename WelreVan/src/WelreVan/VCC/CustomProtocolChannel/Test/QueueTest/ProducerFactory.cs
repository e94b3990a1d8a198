/*
 * Maps a producer kind name to a new Producer or ImpatientProducer, passing every other argument
 * unchanged to that type's constructor.
 */
using System;

using WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues;

using System.Threading;

namespace WelreVan.VCC.CustomProtocolChannel.Test.QueueTest
{
    public class ProducerFactory
    {

        

        
        public static IProducer CreateProducer(string producer, IBlockingQueue<int> queue, string threadName, ManualResetEvent signalWhenDone, BlockingQueueTestConfig config, int lowerLimit, int upperLimit)
        {
            IProducer producerName = null;

            // The name must match exactly and case sensitively; any other name, such as
            // "producer", leaves the result null, and a null name throws NullReferenceException
            // here.
            if (producer.Equals("Producer"))
            {
                producerName = new Producer(queue, threadName, signalWhenDone, config, lowerLimit, upperLimit);
            }
            else if (producer.Equals("ImpatientProducer"))
            {
                producerName = new ImpatientProducer(queue, threadName, signalWhenDone, config, lowerLimit, upperLimit);
            }

            return producerName;
        }

    }
}
