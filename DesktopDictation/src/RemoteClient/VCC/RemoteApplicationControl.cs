using System;
using System.Configuration;
using System.Linq;
using WelreVan.VCC.CustomProtocolChannel.CommunicationChannel;
using WelreVan.VCC.CustomProtocolChannel.ProtocolChannel;
using WelreVan.VCC.CustomProtocolService;
using DesktopDictation.RemoteContract;
using DesktopDictation.DictationTarget;
using System.IO;

namespace DesktopDictation.RemoteClient.VCC
{
    // Normally, we would want to use a singleton design to ensure that this class
    // can only be instantiated by us.  However, because this class will only be called
    // from our JNI interface, which is controlled outside of C#, we can't possibly call
    // it without first calling the parent class, which controls instantiation
    public class RemoteApplicationControl : DesktopDictation.RemoteClient.RemoteApplicationControl
    {
		// for pipe-channel test
        private static int clientCount = 0;

        /// <summary>
        /// The process id is used both to address the client channel and to tag every log line for
        /// this instance.
        /// </summary>
        readonly uint ProcId;

        ICommunicationChannel virtualChannel;
        InputChannelConfig   inputConfig;
        OutputChannelConfig  outputConfig;

        HostFactory hostFactory;
        ProxyHost proxyHost;
        ServiceHost<EventListener> eventServer;

        IApplicationControl service;

        readonly object openCloseLock = new object();

        //
        // we are getting rid of the ability to specify a name for the communication channel.
        // To accommodate this, we need establish the communication channel here, so that we
        // can pass it to the channel config objects and host factory ourselves.  Hence the boilerplate
        // stuff below.
        //
        internal RemoteApplicationControl(uint procId)
        {
            ProcId = procId;

            string channel = ConfigurationSettings.AppSettings["CHANNEL"];
            // The CHANNEL app setting is compared case-sensitively. Only "PIPE" selects the named
            // pipe, and any other value, or a missing one, uses the VDM channel.
            if (channel == "PIPE")
            {
                // clientCount is static and post-incremented, so successive instances get distinct
                // pipe names such as WELREVAN_PIPE_0, then WELREVAN_PIPE_1. The second argument is
                // passed through unchanged.
                virtualChannel = new ClientPipeCommunicationChannel("WELREVAN_PIPE_" + clientCount++, 5000);
            }
            else
            {
                virtualChannel = new VdmClientEntryCommunicationChannel(procId);
            }            
            
            // Input and output configs share one channel object, so both directions travel over
            // the same connection.
            inputConfig   = new InputChannelConfig()  { communicationChannel = virtualChannel };            
            outputConfig  = new OutputChannelConfig() { communicationChannel = virtualChannel };

            hostFactory   = new HostFactory();
            // The disconnect handler is attached before any host is created, so disconnects from
            // the proxy and service hosts are reported too.
            hostFactory.ChannelDisconnected += new EventHandler<WelreVan.VCC.CustomProtocolChannel.Runtime.ChannelDisconnectedEventArgs>(hostFactory_ChannelDisconnected);
            proxyHost     = hostFactory.CreateProxyHost();
            eventServer   = hostFactory.CreateServiceHost<EventListener>();

            // eventListener has to be set before AddEventListenerEventSinks, which subscribes to
            // its events.
            eventListener = eventServer.Service;
            AddEventListenerEventSinks();
        }

        void hostFactory_ChannelDisconnected(object sender, WelreVan.VCC.CustomProtocolChannel.Runtime.ChannelDisconnectedEventArgs e)
        {
			log.InfoFormat("[pid:{0}] RemoteApplicationControl: Channel Disconnected: EXCEPTION {1} {2}", ProcId, e.e.GetType().ToString(), e.e.Message);
            OnChannelDisconnected(e.e);
        }

        //
        // the generic for callin and calling back into the remote VDM instance
        //
        public override void Open()
        {
            lock (openCloseLock)
            {
                // Checking and opening under one lock keeps concurrent callers from opening the
                // channel twice.
                if (!IsOpen)
                {
                    log.DebugFormat("[pid:{0}] RemoteApplicationControl: Open", ProcId);

                    // check to see if there's anything wrong with the input channel so we can give a fuller explanation
                    // of the problem we're running into.  The Status can have a number of values.  Anything below
                    // Stopped is a problem.
                    VdmClientEntryCommunicationChannel vcecc = inputConfig.communicationChannel as VdmClientEntryCommunicationChannel;
                    // The status starts as Nonexistent so the error message below still has a
                    // value when the pipe channel is in use and no status check runs.
                    VdmClientEntryCommunicationChannel.ChannelStatus status = VdmClientEntryCommunicationChannel.ChannelStatus.Nonexistent;
                    if (vcecc != null)
                    {
                        status = vcecc.GetChannelStatus();
                        // This relies on the enum order: every state ranked below Stopped is
                        // treated as unusable.
                        if (status < VdmClientEntryCommunicationChannel.ChannelStatus.Stopped)
                        {
                            throw new IOException("Can't open channel: Status is " + status.ToString());
                        }
                    }

                    // this takes care of the entire open process including bringing up the eventServer
                    hostFactory.OpenChannel(inputConfig, outputConfig, 5000);
                    if (!IsOpen)
                    {
                        throw new IOException("Channel open failed: Status is " + status.ToString());                        
                    }
                    // service stays null until the first open succeeds. Members that call it
                    // without checking IsOpen throw before that.
                    service = proxyHost.CreateProxy<IApplicationControl>();
                    // The event server starts only after the proxy exists, so events can't arrive
                    // before outgoing calls are possible.
                    eventServer.Start();
                }
            }
        }

        public override void Close()
        {
            lock (openCloseLock)
            {
                if (IsOpen)
                {
                    // Exceptions are swallowed, so Close never throws. If CloseChannel fails,
                    // eventServer.Stop is skipped.
                    try
                    {
                        log.DebugFormat("[pid:{0}] RemoteApplicationControl: Close", ProcId);
                        hostFactory.CloseChannel();
                        eventServer.Stop();
                    }
                    catch { }
                }
            }
        }

        public override bool IsOpen
        {
            // The open state belongs entirely to the host factory. This class keeps no flag of its
            // own.
            get { return hostFactory.ChannelOpened; }
        }

        //
        // this is where the rubber meets the road in terms of forwarding the call to the VDM
        // via the service interface
        //

        public override void SetScriptedApplicationHandlers(string scriptedAppHandlersJson)
        {
            // While closed, the call is logged and dropped rather than throwing.
            if (!IsOpen)
            {
                log.InfoFormat("[pid:{0}] SetScriptedApplicationHandlers: channel is not open", ProcId);
                return;
            }
            service.SetScriptedApplicationHandlers(scriptedAppHandlersJson);
        }

        public override void ProcessScriptResult(string fieldId, string resultDetailJson)
        {
            if (!IsOpen)
            {
                log.InfoFormat("[pid:{0}] ProcessScriptResult: channel is not open", ProcId);
                return;
            }
            service.ProcessScriptResult(fieldId, resultDetailJson);
        }

        protected override RemoteAppData getAppData()
        {
            if (IsOpen)
            {
                return service.GetCurrentApp();
            }
            else
            {
                log.DebugFormat("[pid:{0}] getAppData called, but channel is closed.", ProcId);
                return null;
            }
        }

        public override string GetServerVersion()
        {
            // Unlike the calls above, this one has no open check. It needs a prior successful
            // Open.
            return service.GetServerVersion();
        }

        public override bool IsClientCompatible(string clientVersion)
        {
            return service.IsClientCompatible(clientVersion);
        }

        protected override void openActiveApp()
        {
            // we can't use RemoteTextField for this because the ProxyHost
            // is set on a private member of the parent class
            if (activeApp != null)
                ((IOpenApplication)activeApp).Open(proxyHost);
        }

        public override void SaveCorrectionApp()
        {
            service.SaveCorrectionApp();
        }
    }
}
