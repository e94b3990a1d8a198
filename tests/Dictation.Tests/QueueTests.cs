/*
 * Exercises SafeBlockingQueue through xUnit: a multi-producer run driven by BlockingQueueTest,
 * timed enqueue and dequeue that give up after 50 ms, and two untimed consumers woken one item at
 * a time. Blocking calls run on tasks awaited with timeouts, so a hang fails an assertion instead
 * of stalling the run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues;
using WelreVan.VCC.CustomProtocolChannel.Test.QueueTest;
using Xunit;

namespace Dictation.Tests
{
    public class QueueTests
    {
        [Theory]
        [InlineData("Producer")]
        [InlineData("ImpatientProducer")]
        public void ProducersAndConsumerRunThroughTheQueue(string producerKind)
        {
            var config = new BlockingQueueTestConfig { QueueSize = 3, NumberOfProducers = 4, NumberOfWorkToProduce = 25, ProducerThinkTime = 1, ConsumerWorkTime = 1 };
            Task<bool> run = Task.Run(() => new BlockingQueueTest().runTest(config, producerKind));
            // The 30 second limit turns a deadlock into a failure, and Result is read only after
            // Wait returned true.
            Assert.True(run.Wait(30000), "the producers or the consumer never finished");
            Assert.True(run.Result);
        }

        [Fact]
        public void TimedEnqueueAndDequeueGiveUp()
        {
            var queue = new SafeBlockingQueue<int>(1);
            int item;
            Assert.False(queue.Dequeue(50, out item));
            Assert.True(queue.Enqueue(7, 50));
            // Capacity is 1, so with 7 still held this enqueue waits 50 ms and returns false.
            Assert.False(queue.Enqueue(8, 50));
            Assert.True(queue.Dequeue(50, out item));
            Assert.Equal(7, item);
        }

        [Fact]
        public void UntimedDequeueKeepsWaitingWhenAnotherConsumerTookTheItem()
        {
            var queue = new SafeBlockingQueue<int>(3);
            Func<Task<bool>> consume = () => Task.Run(() => { int item; return queue.Dequeue(out item) && item > 0; });
            Task<bool> first = consume(), second = consume();
            // Gives both consumers time to block on the empty queue before the first item arrives.
            Thread.Sleep(300);
            Assert.True(queue.Enqueue(1));
            // Index 0 means one consumer finished before the 5 second delay.
            Assert.Equal(0, Task.WaitAny(new Task[] { Task.WhenAny(first, second), Task.Delay(5000) }));
            Thread.Sleep(300);
            // One item can satisfy only one consumer, so both completing means one returned
            // without an item.
            Assert.False(first.IsCompleted && second.IsCompleted, "the second consumer gave up on an empty queue");
            Assert.True(queue.Enqueue(2));
            Assert.True(Task.WhenAll(first, second).Wait(5000));
            Assert.True(first.Result && second.Result);
        }
    }
}
