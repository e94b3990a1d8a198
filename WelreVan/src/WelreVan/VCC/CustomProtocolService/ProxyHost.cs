/*
 * Gives callers an object of an interface type whose method calls each become a HostFactory.Call.
 * CreateProxy builds a CallProxy, which is a remoting RealProxy. Its transparent proxy turns each
 * invocation into a message, and Invoke forwards that message and wraps the outcome.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace WelreVan.VCC.CustomProtocolService
{
    /// <summary>
    /// Makes proxies whose calls run on the object that the other end of the channel serves for
    /// the same interface.
    /// </summary>
    public class ProxyHost
    {
        private readonly HostFactory hostFactory;

        internal ProxyHost(HostFactory hostFactory)
        {
            this.hostFactory = hostFactory;
        }

        public T CreateProxy<T>()
        {
            // RealProxy accepts only an interface or a MarshalByRefObject type, so T is meant to
            // be a served interface. The cast succeeds because the transparent proxy presents
            // itself as T.
            return (T)new CallProxy(typeof(T), hostFactory).GetTransparentProxy();
        }

        private class CallProxy : RealProxy
        {
            private readonly Type contract;
            private readonly HostFactory hostFactory;

            public CallProxy(Type contract, HostFactory hostFactory)
                : base(contract)
            {
                this.contract = contract;
                this.hostFactory = hostFactory;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                try
                {
                    // The declared return type tells Call how to convert the JSON result back.
                    Type returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                    object result = hostFactory.Call(contract, call.MethodName, call.Args, returnType);
                    // No out arguments are returned, so ref and out parameters come back unchanged
                    // to the caller.
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
                catch (Exception e)
                {
                    // Wrapping the exception makes the proxy throw it to the caller; this covers a
                    // closed channel, a timeout and a failure at the other end.
                    return new ReturnMessage(e, call);
                }
            }
        }
    }
}
