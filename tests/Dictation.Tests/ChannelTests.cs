/*
 * Tests the custom protocol channel in both its named-pipe and file-based forms. Start wires one
 * channel object as both input and output of a SendAndRecieveRuntime. The runtime's dispatched
 * messages land in a Received, where each arrival is added under a lock and releases the semaphore
 * once. WaitFor(n) therefore takes n permits and gives each up to ten seconds. The pipe test runs
 * two such runtimes, while the file test drives the channels directly with Write and Read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WelreVan.VCC.CustomProtocolChannel.CommunicationChannel;
using WelreVan.VCC.CustomProtocolChannel.ProtocolChannel;
using WelreVan.VCC.CustomProtocolChannel.Runtime;
using Xunit;

namespace Dictation.Tests
{
    public class ChannelTests
    {
        private class Received
        {
            public readonly List<string> Messages = new List<string>();
            public readonly SemaphoreSlim Arrived = new SemaphoreSlim(0);

            public void Dispatch(int messageId, byte[] data)
            {
                lock (Messages) { Messages.Add(BaseRuntime.DataToString(data)); }
                Arrived.Release();
            }

            public void WaitFor(int count)
            {
                for (int i = 0; i < count; i++)
                {
                    // The failure text reads Messages.Count without the lock, only to report how
                    // far delivery got.
                    Assert.True(Arrived.Wait(10000), "only " + Messages.Count + " of " + count + " messages arrived");
                }
            }
        }

        private static SendAndRecieveRuntime Start(ICommunicationChannel channel, Received received)
        {
            var runtime = new SendAndRecieveRuntime();
            runtime.DataDispatch = received.Dispatch;
            runtime.StartRuntime(new InputChannelConfig { communicationChannel = channel }, new OutputChannelConfig { communicationChannel = channel });
            return runtime;
        }

        [Fact]
        public void PipePairDeliversLongMessagesAndBurstsWhole()
        {
            // A fresh GUID in the pipe name keeps this run from meeting a pipe left by another
            // run.
            string pipeName = "WELREVAN_PIPE_TEST_" + Guid.NewGuid().ToString("N");
            var atServer = new Received();
            var atClient = new Received();
            var server = Start(new ServerPipeCommunicationChannel(pipeName), atServer);
            var client = Start(new ClientPipeCommunicationChannel(pipeName, 5000), atClient);
            try
            {
                // The numbers 0 to 1499, each followed by a semicolon, make 10×2 + 90×3 + 900×4 +
                // 500×5 = 6390 characters, and the server must receive them as one equal string.
                string longMessage = string.Concat(Enumerable.Range(0, 1500).Select(i => i + ";"));
                client.SendRequest(BaseRuntime.StringToData(longMessage), client.GetNextRequestId(true));
                atServer.WaitFor(1);
                Assert.Equal(longMessage, atServer.Messages[0]);

                for (int i = 0; i < 20; i++)
                {
                    // Twenty responses are sent back to back, each with id 0, and the client must
                    // see every one, separate and in sending order.
                    server.SendResponse(BaseRuntime.StringToData("reply " + i), 0);
                }
                atClient.WaitFor(20);
                Assert.Equal(Enumerable.Range(0, 20).Select(i => "reply " + i), atClient.Messages);
            }
            finally
            {
                // The client is stopped first, then the server, even when an assertion fails.
                client.StopRuntime();
                server.StopRuntime();
            }
        }

        [Fact]
        public void FilePairDeliversMessagesInNumberOrder()
        {
            // The shared communication folder is cleared so files left by an earlier run are not
            // read as part of this one.
            if (System.IO.Directory.Exists(FileBasedCommunicationChannelConstant.CommunicationRootFolder))
            {
                System.IO.Directory.Delete(FileBasedCommunicationChannelConstant.CommunicationRootFolder, true);
            }
            var client = new ClientFileBasedCommunicationChannel();
            var server = new ServerFileBasedCommunicationChannel();
            client.Open();
            server.Open();
            for (int i = 1; i <= 12; i++)
            {
                Assert.True(client.Write(BaseRuntime.StringToData("packet " + i), 0));
            }

            var read = new List<string>();
            byte[] data;
            // Read returns a size, and the loop drains packets until it reports none; the
            // assertion requires them in the order 1 to 12 in which they were written.
            while (server.Read(out data) > 0)
            {
                read.Add(BaseRuntime.DataToString(data));
            }
            Assert.Equal(Enumerable.Range(1, 12).Select(i => "packet " + i), read);

            // The reverse direction uses the same pair, with the server writing and the client
            // reading.
            Assert.True(server.Write(BaseRuntime.StringToData("answer"), 0));
            Assert.True(client.Read(out data) > 0);
            Assert.Equal("answer", BaseRuntime.DataToString(data));
        }
    }
}
