/*
 * Turns interface calls into JSON messages on a SendAndRecieveRuntime and answers the other end's
 * calls the same way. Call registers a PendingCall under a fresh number, sends the request and
 * blocks on that PendingCall's event. Dispatch, installed as the runtime's data handler, matches a
 * Reply to the PendingCall by number, stores Result or Error and sets the event. Run finds the
 * served object by interface full name, picks the method by name and argument count, invokes it
 * and sends the reply. Closing or losing the channel marks each registered PendingCall as failed
 * and wakes its caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelreVan.VCC.CustomProtocolChannel.ProtocolChannel;
using WelreVan.VCC.CustomProtocolChannel.Runtime;

namespace WelreVan.VCC.CustomProtocolService
{
    /// <summary>
    /// Carries interface calls over one channel. A call made on a proxy travels as a JSON message
    /// {Call, Service, Method, Args}; the other end runs it on the object its service host serves
    /// for that interface and answers {Reply, Result, Error} with the call's number. Calls that
    /// arrive are run on the thread pool, never on the channel's read thread, so a call may make
    /// calls of its own.
    /// </summary>
    public class HostFactory
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(HostFactory));

        /// <summary>
        /// One shared serializer writes arguments and results and reads them back, so an IntPtr
        /// goes out and comes back through IntPtrConverter as a plain number.
        /// </summary>
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new IntPtrConverter() } });

        private readonly SendAndRecieveRuntime runtime = new SendAndRecieveRuntime();
        /// <summary>
        /// Keyed by call number. Call threads, the read thread in Dispatch and FailPendingCalls all
        /// use it, always under a lock on the dictionary itself.
        /// </summary>
        private readonly Dictionary<int, PendingCall> pendingCalls = new Dictionary<int, PendingCall>();
        /// <summary>
        /// Maps an interface's full name to the object that serves it. A later service implementing
        /// the same interface replaces the earlier entry.
        /// </summary>
        private readonly Dictionary<string, object> services = new Dictionary<string, object>();
        private int lastCallNumber;
        /// <summary>
        /// In milliseconds, passed straight to WaitOne. It stays Timeout.Infinite (-1), which waits
        /// forever, until OpenChannel sets it.
        /// </summary>
        private int callTimeout = Timeout.Infinite;

        public event EventHandler<ChannelDisconnectedEventArgs> ChannelDisconnected;

        public HostFactory()
        {
            runtime.DataDispatch = Dispatch;
            runtime.ChannelDisconnected += runtime_ChannelDisconnected;
        }

        public bool ChannelOpened
        {
            get { return runtime.IsStarted; }
        }

        /// <summary>
        /// Opens the channel; a call then waits at most timeout milliseconds for its answer.
        /// </summary>
        public void OpenChannel(InputChannelConfig inputConfig, OutputChannelConfig outputConfig, int timeout)
        {
            callTimeout = timeout;
            runtime.StartRuntime(inputConfig, outputConfig);
        }

        public void CloseChannel()
        {
            runtime.StopRuntime();
            // The runtime is stopped first, then any caller still waiting is woken; Call turns
            // this reason into an InvalidOperationException.
            FailPendingCalls("the channel was closed");
        }

        public ProxyHost CreateProxyHost()
        {
            return new ProxyHost(this);
        }

        public ServiceHost<T> CreateServiceHost<T>() where T : new()
        {
            return new ServiceHost<T>(this, new T());
        }

        internal void AddService(object service)
        {
            lock (services)
            {
                // GetInterfaces returns every interface the runtime type implements, including
                // inherited ones. The object is therefore reachable under each of those full
                // names.
                foreach (Type contract in service.GetType().GetInterfaces())
                {
                    services[contract.FullName] = service;
                }
            }
        }

        internal void RemoveService(object service)
        {
            lock (services)
            {
                // ToList copies the matching keys before any removal, because removing from a
                // Dictionary while enumerating it throws. The match uses reference equality on
                // object.
                foreach (string contract in services.Where(entry => entry.Value == service).Select(entry => entry.Key).ToList())
                {
                    services.Remove(contract);
                }
            }
        }

        /// <summary>
        /// Sends a call and waits for its answer.
        /// </summary>
        internal object Call(Type contract, string method, object[] args, Type returnType)
        {
            if (!ChannelOpened)
            {
                throw new IOException("The channel is not open");
            }
            var pending = new PendingCall();
            // Interlocked gives concurrent callers distinct numbers; the first call is 1.
            int number = Interlocked.Increment(ref lastCallNumber);
            // The entry is added before sending, so an answer that arrives at once on the read
            // thread already finds its PendingCall.
            lock (pendingCalls)
            {
                pendingCalls.Add(number, pending);
            }
            try
            {
                // The call number travels inside the JSON body, and the runtime's own request id
                // is passed separately. The arguments are serialized in order into the Args array.
                Send(new JObject { { "Call", number }, { "Service", contract.FullName }, { "Method", method }, { "Args", JArray.FromObject(args, serializer) } },
                     runtime.GetNextRequestId(true), true);
                // On timeout, the finally block still removes the entry, so a reply that arrives
                // later finds no PendingCall in Dispatch and is dropped.
                if (!pending.Answered.WaitOne(callTimeout))
                {
                    throw new TimeoutException(contract.Name + "." + method + " had no answer in " + callTimeout + " ms");
                }
            }
            finally
            {
                lock (pendingCalls)
                {
                    pendingCalls.Remove(number);
                }
            }
            // Error holds either the other end's "Type: message" text or the reason set by
            // FailPendingCalls.
            if (pending.Error != null)
            {
                throw new InvalidOperationException(contract.Name + "." + method + " failed at the other end: " + pending.Error);
            }
            // A void method or a JSON null result gives null. Otherwise the token is converted to
            // the declared return type; for example, a Result of 5 for an int method gives 5.
            return returnType == typeof(void) || pending.Result == null ? null : pending.Result.ToObject(returnType, serializer);
        }

        private void Send(JObject message, int messageId, bool isRequest)
        {
            byte[] data = BaseRuntime.StringToData(message.ToString(Formatting.None));
            if (isRequest)
            {
                runtime.SendRequest(data, messageId);
            }
            else
            {
                // For a response, the messageId argument is unused and the data length is passed
                // to SendResponse instead.
                runtime.SendResponse(data, data.Length);
            }
        }

        private void Dispatch(int messageId, byte[] data)
        {
            JObject message = JObject.Parse(BaseRuntime.DataToString(data));
            // The presence of Reply alone tells an answer from a call, so a message carrying both
            // keys is treated as an answer.
            if (message["Reply"] != null)
            {
                PendingCall pending;
                lock (pendingCalls)
                {
                    // A number that is no longer registered, such as one whose call timed out,
                    // leaves pending null, and the answer is ignored.
                    pendingCalls.TryGetValue((int)message["Reply"], out pending);
                }
                if (pending != null)
                {
                    pending.Result = message["Result"];
                    pending.Error = (string)message["Error"];
                    pending.Answered.Set();
                }
            }
            else
            {
                // The lambda captures the parsed message, so Dispatch returns to the runtime at
                // once while Run works on a pool thread.
                ThreadPool.QueueUserWorkItem(state => Run(message));
            }
        }

        private void Run(JObject call)
        {
            // Echoing the call's number lets the caller's Dispatch find its PendingCall.
            var reply = new JObject { { "Reply", call["Call"] } };
            try
            {
                object service;
                lock (services)
                {
                    services.TryGetValue((string)call["Service"], out service);
                }
                if (service == null)
                {
                    throw new InvalidOperationException("No service for " + call["Service"]);
                }
                Type contract = service.GetType().GetInterface((string)call["Service"]);
                var args = (JArray)call["Args"];
                // The method is searched in the interface and its base interfaces and matched by
                // name and parameter count only. With two overloads of equal count, First takes
                // whichever comes first. If none matches, First throws, and that exception goes
                // back as an Error reply.
                MethodInfo method = contract.GetMethods().Concat(contract.GetInterfaces().SelectMany(i => i.GetMethods()))
                    .First(m => m.Name == (string)call["Method"] && m.GetParameters().Length == args.Count);
                // Each JSON argument is converted to its parameter's type by position. For
                // example, 1234 for an IntPtr parameter passes through IntPtrConverter and becomes
                // new IntPtr(1234).
                object[] values = method.GetParameters().Select((parameter, i) => args[i].ToObject(parameter.ParameterType, serializer)).ToArray();
                object result = method.Invoke(service, values);
                // A null result is sent as an explicit JSON null, which Call maps back to null.
                reply.Add("Result", result == null ? JValue.CreateNull() : JToken.FromObject(result, serializer));
            }
            catch (Exception e)
            {
                // MethodInfo.Invoke wraps an exception thrown by the method in a
                // TargetInvocationException. Unwrapping it makes the reply name the method's own
                // exception, for example "ArgumentException: ...".
                Exception cause = e is TargetInvocationException ? e.InnerException : e;
                log.ErrorFormat("Call {0}.{1} failed: {2}", call["Service"], call["Method"], cause.Message);
                reply.Add("Error", cause.GetType().Name + ": " + cause.Message);
            }
            // If the channel closed while the method ran, the reply is not sent.
            if (ChannelOpened)
            {
                Send(reply, 0, false);
            }
        }

        private void runtime_ChannelDisconnected(object sender, ChannelDisconnectedEventArgs e)
        {
            // Pending calls are failed before subscribers hear of the disconnect.
            FailPendingCalls("the channel was disconnected");
            if (ChannelDisconnected != null)
            {
                ChannelDisconnected(this, e);
            }
        }

        private void FailPendingCalls(string reason)
        {
            lock (pendingCalls)
            {
                // Entries are only signalled here, not removed; each Call removes its own entry in
                // its finally block.
                foreach (PendingCall pending in pendingCalls.Values)
                {
                    pending.Error = reason;
                    pending.Answered.Set();
                }
            }
        }

        private class PendingCall
        {
            /// <summary>
            /// Set exactly once, by a matching reply or by FailPendingCalls, and never reset.
            /// </summary>
            public readonly ManualResetEvent Answered = new ManualResetEvent(false);
            public JToken Result;
            public string Error;
        }

        /// <summary>
        /// Window handles and ids travel as numbers.
        /// </summary>
        private class IntPtrConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(IntPtr);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // The value is written as Int64, so a handle keeps its full width on 64-bit
                // processes.
                writer.WriteValue(((IntPtr)value).ToInt64());
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Convert.ToInt64 accepts whatever numeric type the reader produced for the JSON
                // integer.
                return new IntPtr(Convert.ToInt64(reader.Value));
            }
        }
    }
}
