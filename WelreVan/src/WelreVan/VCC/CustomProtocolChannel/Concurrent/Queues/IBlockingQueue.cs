namespace WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues
{
    public interface IBlockingQueue<T>
    {
        /// <summary>
        /// Removes the object at the head of this queue. If queue is empty the current thread waits.
        /// </summary>
        /// <param name="result">Removed object.</param>
        /// <returns>True if operation was successfull.</returns>
        bool Dequeue(out T result);
        
        /// <summary>
        /// Removes the object at the head of this queue. If queue is empty the current 
        /// thread waits until the timout passes.
        /// </summary>
        /// <param name="waitTime">Timeout in milliseconds. This method will return after the specified time
        /// elapses or when an object is available in the queue.</param>
        /// <param name="result">Removed object.</param>
        /// <returns></returns>
        bool Dequeue(int waitTime, out T result);
        
        /// <summary>
        /// Inserts the specified object into this queue.
        /// </summary>
        /// <param name="data">Object to be inserted.</param>
        /// <returns>True if operation succeessful.</returns>
        bool Enqueue(T data);

        /// <summary>
        /// Inserts the specified object into this queue. If memory is full the current thread waits until the timout passes.
        /// </summary>
        /// <param name="data">Object to be inserted.</param>
        /// <param name="waitTime">Timeout in milliseconds.</param>
        /// <returns>True if operation successful.</returns>
        bool Enqueue(T data, int waitTime);


        /// <summary>
        /// <For debugging>Show contents of the queue.</For>
        /// </summary>
        void ShowQueueContents();

        /// <summary>
        /// True when the queue holds no items; the value can be stale once other threads enqueue or
        /// dequeue.
        /// </summary>
        bool Empty();
    }
}
