/*
 * Declares ConsumerFactory, a public class that has no members.
 */
using WelreVan.VCC.CustomProtocolChannel.Concurrent.Queues;

namespace WelreVan.VCC.CustomProtocolChannel.Test.QueueTest
{
    public class ConsumerFactory
    {

               
    }
}
