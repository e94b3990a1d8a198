using System;
//
// these are the objects used for low level communication with the remote server instance
//
using WelreVan.VCC.CustomProtocolChannel.CommunicationChannel;
using WelreVan.VCC.CustomProtocolChannel.ProtocolChannel;
using WelreVan.VCC.CustomProtocolChannel.Runtime;

namespace RemoteClient
{
    public class RemoteSSOControl
    {
        // the C# delegates have to be explicitly declared in every process
        public delegate void SSOUserUpdatedDelegate(string userId, string application, string authName, string authKey);

        // Event instance of the delegate
        private SSOUserUpdatedDelegate ssoUserUpdated;
        public event SSOUserUpdatedDelegate SSOUserUpdated
        {
            add { ssoUserUpdated += value; }
            remove { ssoUserUpdated -= value; }
        }

        protected static log4net.ILog log = log4net.LogManager.GetLogger(typeof(RemoteSSOControl));

        readonly uint ProcId;

        ICommunicationChannel virtualChannel;
        InputChannelConfig inputConfig;
        OutputChannelConfig outputConfig;

        SimpleMsgRuntime runtime;

        readonly object openCloseLock = new object();

        //
        // we are getting rid of the ability to specify a name for the communication channel.
        // To accommodate this, we need establish the communication channel here, so that we
        // can pass it to the channel config objects and host factory ourselves.  Hence the boilerplate
        // stuff below.
        //
        public RemoteSSOControl(uint procId)
        {
            ProcId = procId;

            // The SSO channel is always the VDM variant, and no pipe setting applies here.
            virtualChannel = new SsoVdmClientEntryCommunicationChannel(procId);

            inputConfig = new InputChannelConfig() { communicationChannel = virtualChannel };
            outputConfig = new OutputChannelConfig() { communicationChannel = virtualChannel };
            runtime = new SimpleMsgRuntime();
            // Incoming messages are delivered through this callback instead of through events.
            runtime.MsgDispatch = ReceiveSSOMsg;
            runtime.ChannelDisconnected += new EventHandler<ChannelDisconnectedEventArgs>(runtime_ChannelDisconnected);
        }

        void runtime_ChannelDisconnected(object sender, ChannelDisconnectedEventArgs e)
        {
            // The disconnect is only logged and is not raised to subscribers, so callers learn of
            // it only by checking ChannelOpen.
            log.InfoFormat("[pid:{0}] RemoteApplicationControl: Channel Disconnected: EXCEPTION {1} {2}", ProcId, e.e.GetType().ToString(), e.e.Message);
        }

        //
        // the generic for callin and calling back into the remote VDM instance
        //
        public void Open()
        {
            lock (openCloseLock)
            {
                if (!ChannelOpen)
                {
                    log.Info("RemoteSSOControl: Open");

                    // this takes care of the entire open process including bringing up the eventServer
                    runtime.StartRuntime(inputConfig, outputConfig);
                }
            }
        }

        public void Close()
        {
            lock (openCloseLock)
            {
                if (ChannelOpen)
                {
                    try
                    {
                        log.Info("RemoteSSOControl: Close");
                        // Errors are swallowed, so Close never throws.
                        runtime.StopRuntime();
                    }
                    catch { }
                }
            }
        }

        private void ReceiveSSOMsg(byte[] data)
        {
            String str = BaseRuntime.DataToString(data);
            // With no subscribers, every message, malformed ones included, is silently dropped.
            if (ssoUserUpdated != null) {
                // The logoff sentinel maps to fixed placeholder values, with an empty user id and
                // "logoff" as the auth name.
                if (str == "!LOGOFF!") {
                    ssoUserUpdated("", "none", "logoff", "n/a");
                } else {
                    // unpack string into 4 separate strings
                    String[] pieces = str.Split('|');
                    if (pieces.Length < 4) {
                        log.ErrorFormat("Invalid SSOMsg: {0}", str);
                        // A short message throws back into the runtime's dispatch, while
                        // subscriber exceptions below are logged and swallowed.
                        throw new System.ArgumentException(String.Format("Invalid SSO Msg: {0}", str));
                    }
                    try {
                        ssoUserUpdated(pieces[0], pieces[1], pieces[2], pieces[3]);
                    } catch(Exception ex) {
                        log.ErrorFormat("SSOUserUpdated {0} Exception: {1}", ex.GetType(), ex.Message);
                    }
                }
            }
        }

        public void RequestSSOUser()
        {   
            // Requests over a closed channel are dropped without any notice.
            if (!ChannelOpen)
                return;

            Byte[] data = BaseRuntime.StringToData("?SSOUSER?");
            runtime.Send(data);
        }

        public void SendDDUser(String user)
        {
            if (!ChannelOpen)
                return;

            // The user string is sent raw, with no delimiter or framing added.
            Byte[] data = BaseRuntime.StringToData(user);
            runtime.Send(data);
        }

        public Boolean ChannelOpen
        {
            get { return runtime.IsStarted; }
        }
    }
}
