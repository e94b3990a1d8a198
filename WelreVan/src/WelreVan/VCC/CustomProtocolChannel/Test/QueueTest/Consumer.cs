/*
 * Drains integers from a shared blocking queue until it takes a 0, which acts as the stop value.
 * Each other item costs ConsumerWorkTime milliseconds of sleep and is counted. Every item, 0
 * included, is appended to Consumed.
 */
using WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues;
using System.Threading;

namespace WelreVan.VCC.CustomProtocolChannel.Test.QueueTest
{
	class Consumer : IConsumer
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(Consumer));

        BlockingQueueTestConfig config;
        // ctor       
        public Consumer(IBlockingQueue<int> q, EventWaitHandle e, BlockingQueueTestConfig config)
        {
            this.queue = q;
            this.exitEvents = e;
            this.config = config;
        }

        // debugging-used member (optional)
        private string consumed;
        public string Consumed
        {
            get { return consumed; }
            set { consumed = value; }
        }

        // event loop exit control member(s)
        private volatile bool run = true;

        // contained blocking queue reference
        private IBlockingQueue<int> queue;
        // thread exit event
        private EventWaitHandle exitEvents;
        // thread function

        public void Run()
        {
            int workCount = 0;
            int dqElem = 0;
            while (this.run)
            {
                queue.ShowQueueContents();

                // Dequeue fills dqElem; items 3, 5 then 0 leave Consumed as "3,5,0," and a logged
                // count of 2.
                this.queue.Dequeue(out dqElem);
                this.consumed += dqElem.ToString() + ",";

                // Each 0 taken ends exactly one consumer's loop, and nothing else ends it.
                if (dqElem == 0)
                {
                    run = false;
                }
                else
                {
                    Thread.Sleep(config.ConsumerWorkTime);

                    log.DebugFormat("Worked With {0} ", dqElem);
                    workCount++;
                }
            }

            log.DebugFormat("Consumer Thread: consumed {0} items", workCount);
        }
    }
}
