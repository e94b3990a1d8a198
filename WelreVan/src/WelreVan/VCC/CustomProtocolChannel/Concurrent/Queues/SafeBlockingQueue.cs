using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using System.Text;
using log4net;


namespace WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues
{
    /// <summary>
    /// This Object implements a blockingQueue
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SafeBlockingQueue<T> : IBlockingQueue<T>
    {
        /// <summary>
        /// The initial maximum queue capacity that is represented in memory is 3.
        /// Don't believe this value as once the queue grows beyond this capacity the size is seemlessly increased by the system
        /// for the queue code have no problem because the MaxCapacity set by user is adhered to.
        /// </summary>
        private int maxCapacity = 3;

        /// <summary>
        /// Backing store. Every read and write of it happens under queueLock, and its Count is
        /// compared against maxCapacity to decide when callers block.
        /// </summary>
        private Queue<T> queue;

        /// <summary>
        /// object used to lock the queue, only one thread holds a lock at any point in time
        /// </summary>
        private object queueLock = new object();

        /// <summary>
        /// flag that indicates the queue is cleared
        /// </summary>
        bool queueCleared = false;

        /// <summary>
        /// static reference to the logger variable
        /// </summary>
        static ILog log = LogManager.GetLogger(typeof(SafeBlockingQueue<T>));

        /// <summary>
        /// Default constructor, Creates a queue of 3 size (maxCapacity)
        /// </summary>
        public SafeBlockingQueue()
        {
            // The initial capacity is only a sizing hint for Queue<T>. The limit that Enqueue
            // enforces is maxCapacity, which is 3 by default.
            queue = new Queue<T>(maxCapacity);
        }

        /// <summary>
        /// overloaded constructor to create a queue of size "capacity"
        /// </summary>
        /// <param name="capacity"></param>
        public SafeBlockingQueue(int capacity)
        {
           
            // Enqueue blocks while Count equals this value, so a capacity of 0 makes every untimed
            // Enqueue wait forever.
            maxCapacity = capacity;
            // A negative capacity makes Queue<T> throw ArgumentOutOfRangeException here, so
            // construction fails.
            queue = new Queue<T>(capacity);
        }


        /// <summary>
        /// Method to Enqueue items on the queue protected by mutex
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Enqueue(T data)
        {
            //creating a variable to store the return value
            bool ok = false;

            // Null items are rejected before the lock is taken. For value types such as int this
            // check never fires.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            //lock oject prevents 2 threads from modifying the queue simulatenously.
            lock (queueLock)
            {
                // wait while the queue is at max capacity
                while (queue.Count == maxCapacity)
                {
                    //if queue is at max capacity, we wait till queue frees up a space
                    /*
                     * monitor.wait is typically in a while loop. Here we see that the thread goes back and checks for queue size
                     * to ensure we are outside the locked block, we do a wait for 10 milli secs to give the lock a chance to do other things
                     * without wait we see that the thread that calls monitor.wait obtains the lock, check the queue count, if queue will be in steady state
                     * i.e some thread will put things in queue while some thread will pull things out of the queue and it causes the thread #1 to spin
                     * by adding wait 10, we give the queue some time outside the lock to drain and other thread get an opportunity to get the lock
                       using wait with infinite time does cause a problem if at this point in time none of the task complete and the queue is steady
                       print alot of debug statements 
                     */
                    Monitor.Wait(queueLock, 10);
                }
                // When queueCleared is set, the item is dropped and false is returned, even after
                // waiting for space.
                if(queueCleared)
                {
                    return false;
                }

                //code will come here if there is space available in the queue
                queue.Enqueue(data);
                ok = true;

                //Pulse the monitor so that things waiting can go forward.
                //pulse just flips a bit in the kernel object, hopefully this is a very lightweight kernel object BUT think again about pulse when a thread owns the monitor
                /*
                * pulse will cause only ONE thread to resume. To improve performance a programmer can note how many
                * thrads are wainting in the thread queue when Monitor.Wait (Q works as FIFO) and only call pulse when x number of threads are waiting
                * Here we know how many threads are waiting to resume, so only signal here (do not use PulseAll.)
                */
                Monitor.Pulse(queueLock);
            }

            return ok;
        }

        /// <summary>
        /// This is an overloaded version of the Enqueue funcion that waits up to 'waitTime' if the queue is at maximum capacity
        /// </summary>
        /// <param name="data"></param>
        /// <param name="waitTime"></param>
        /// <returns></returns>
        public bool Enqueue(T data, int waitTime)
        {
            bool ok = false;

            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            lock (queueLock)
            {
                // Waits at most once. Either a pulse or the timeout ends the wait, and
                // Monitor.Wait re-acquires the lock before returning.
                if (queue.Count == maxCapacity)
                {
                    Monitor.Wait(queueLock, waitTime);
                }
                if (queueCleared)
                {
                    return false;
                }


                // The recheck is needed because the single wait can end by timeout, or by a pulse
                // meant for someone else, while the queue is still full. In that case false is
                // returned and nothing is added.
                if (queue.Count < maxCapacity)
                {
                    queue.Enqueue(data);
                    ok = true;
                    // Producers and consumers share one monitor, so this wakes exactly one waiter
                    // of either kind.
                    Monitor.Pulse(queueLock);
                }


             }

            return ok;
        }


        /// <summary>
        /// Method that dequeues one element at a time. Note to block until atleast an object is inserted into the
        /// queue.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool Dequeue(out T result)
        {

            bool ok = false;
            result = default(T);
            lock (queueLock)
            {
                // Waits, with no timeout, until an item is there. A Pulse on queueLock that finds
                // the queue still empty (from Clear, or from another consumer's Dequeue) waits again.
                while (queue.Count == 0)
                {
                    //if queue is empty, wait on the synchronized block till someone notifies that
                    //it is ok to pull things off the queue
                    Monitor.Wait(queueLock);
                }

                if (queue.Count != 0)
                {
                    // typically Peek and Dequeue change to kernel mode as kernel object representing the queue is modified
                    // in kernel mode, and the code thread temporarily gives up the CPU. It is best to look at data types that
                    // manage there own thread safety by having a object state variable as a part of the class. e.g
                    // in this case queue has another state variable Queue.Cnt that serves this purpose.
                    result = queue.Dequeue();
                    ok = true;
                }

                // Pulses after the removal, so a waiting producer or consumer is woken to recheck
                // the count.
                Monitor.Pulse(queueLock);
            }
            return ok;
        }



        /// <summary>
        /// This is an overloaded method that blocks up to maxwaittime for something to be available in the queue
        /// </summary>
        /// <param name="waitTime"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool Dequeue(int waitTime, out T result)
        {

            bool ok = false;
            result = default(T);
            // This version does not pulse after removing an item. A producer blocked in the timed
            // Enqueue therefore wakes only by its timeout or by another pulse, while the untimed
            // Enqueue still rechecks every 10 ms.
            lock (queueLock)
            {
                if (queue.Count == 0)
                {
                    //if queue is empty, wait on the synchronized block till someone notifies that
                    //it is ok to pull things off the queue
                    Monitor.Wait(queueLock, waitTime);
                }

                // Returns false, with result left at default(T), when the wait timed out or was
                // woken while the queue was still empty.
                if (queue.Count != 0)
                {
                    result = queue.Dequeue();
                    ok = true;
                }
             }
            return ok;

        }

        /// <summary>
        /// Empty Method checks if the queue is empty
        /// </summary>
        /// <returns></returns>
        public bool Empty()
        {

            bool ok = false;
            lock (queueLock)
            {
                // The result is a snapshot. Another thread may change the count as soon as the
                // lock is released.
                ok = queue.Count == 0 ? true : false;
            }
            return ok;

        }

        /// <summary>
        /// Clear Method clears all entries from the queue and releases one blocking thread on the queue
        /// </summary>
        public void Clear()
        {
            lock (queueLock)
            {
                queue.Clear();
                // Wakes only one waiter. Any others keep waiting until their own timeout or a
                // later pulse.
                Monitor.Pulse(queueLock);

            }
        }

        /// <summary>
        /// Count Method returns the size of the queue
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            int size = 0;
            lock (queueLock)
            {
                size = queue.Count;
            }
            return size;
        }

        /// <summary>
        /// This function logs all the contents of the queue
        /// </summary>
        public void ShowQueueContents()
        {
            StringBuilder queueDisplay = new StringBuilder();
            lock (queueLock)
            {
                queueDisplay.Append("Queue Now Contains: ");
                foreach (T e in queue)
                {
                    queueDisplay.Append(String.Format("{0} ", e));
                }
                // Logging happens inside the lock so the logged contents are one consistent view.
                // Producers and consumers block until it finishes.
                log.Debug(queueDisplay.ToString());
            }
        }
    }
}
