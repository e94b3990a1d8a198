/*
 * The consumer side of the queue tests, started through Run.
 */
using WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues;

namespace WelreVan.VCC.CustomProtocolChannel.Test.QueueTest
{
    public interface IConsumer
    {
        void Run();
    }
}
