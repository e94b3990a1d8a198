using System;
using System.Linq;
using WelreVan.VCC.CustomProtocolService;
using WelreVan.VCC.CustomProtocolChannel.Runtime;
using DesktopDictation.DictationTarget;
using WelreVan.VCC.CustomProtocolChannel.CommunicationChannel;
using System.IO;
using WelreVan.VCC.CustomProtocolChannel.ProtocolChannel;
using DesktopDictation.RemoteContract;

namespace DesktopDictation.RemoteClient
{
    /// <summary>
    /// This is the interface that hides implementation of the custom protocol remoting
    /// from the underlying prototype code.  When remote mode is enabled, we will construct
    /// an instance of this class instead of the normal RemoteControl class.
    /// </summary>
    public abstract class RemoteApplicationControl
    {
        /// <summary>
        /// The logger is static and typed to the base class, so both this class and the VCC
        /// subclass log under the base class name.
        /// </summary>
        protected static log4net.ILog log = log4net.LogManager.GetLogger(typeof(RemoteApplicationControl));

        /// <summary>
        /// These events only relay the matching events raised by the server-side EventListener.
        /// They fire with the sender and args that EventListener supplied, not with this object.
        /// </summary>
        public event EventHandler ClientConnected;
        public event EventHandler ActiveWindowChanged;
        public event EventHandler WriteLineToLog;
        public event EventHandler SSOUserUpdated;
        public event EventHandler AppSelectionChanged;
        public event EventHandler ScriptFieldAdded;
        public event EventHandler ScriptFieldRemoved;
        public event EventHandler<ChannelDisconnectedEventArgs> ChannelDisconnected;

        internal EventListener eventListener;

        internal IApplicationTextField activeApp;

        /// <summary>
        /// The factory always returns the VCC implementation, whatever settings are in effect. The
        /// procId is passed through to pick the client channel.
        /// </summary>
        public static RemoteApplicationControl Create(uint procId)
        {
            // since we'll be handling multiple protocols, it probably makes sense
            // to create a factor to return the correct one based on a config setting
            // for now, we'll just hard code to custom...
            return new VCC.RemoteApplicationControl(procId);
        }

        public abstract void Open();
        public abstract void Close();
        public abstract bool IsOpen { get; }

        public abstract void SetScriptedApplicationHandlers(String scriptedAppHandlersJson);
        public abstract void ProcessScriptResult(string fieldId, string resultDetailJson);

        /// <summary>
        /// This returns null when no app data can be fetched, and GetInstance then returns null as
        /// well.
        /// </summary>
        protected abstract RemoteAppData getAppData();
        public abstract string GetServerVersion();
        public abstract bool IsClientCompatible(string clientVersion);
        /// <summary>
        /// setApplication calls this only after activeApp is non-null. The subclass needs it to
        /// bind the text field to its proxy host.
        /// </summary>
        protected abstract void openActiveApp();
        public abstract void SaveCorrectionApp();

        /// <summary>
        /// A subclass must call this once, after eventListener is assigned. A second call would
        /// subscribe every handler again and raise each event twice.
        /// </summary>
        protected void AddEventListenerEventSinks()
        {
            eventListener.GotClientConnected += new EventHandler(eventListener_GotClientConnected);
            eventListener.GotActiveWindowChanged +=new EventHandler(eventListener_GotActiveWindowChanged);
            eventListener.GotWriteLineToLog += new EventHandler(eventListener_GotWriteLineToLog);
            eventListener.GotSSOUserUpdated += new EventHandler(eventListener_GotSSOUserUpdated);
            eventListener.GotAppSelectionChanged += new EventHandler(eventListener_GotAppSelectionChanged);
            eventListener.GotScriptFieldAdded += new EventHandler(eventListener_GotScriptFieldAdded);
            eventListener.GotScriptFieldRemoved += new EventHandler(eventListener_GotScriptFieldRemoved);
        }

        protected void OnChannelDisconnected(Exception ex)
        {
            // The delegate is read twice without a local copy. A handler removed between the check
            // and the call can still cause a null invocation.
            if (ChannelDisconnected != null)
                ChannelDisconnected(this,
                    new ChannelDisconnectedEventArgs(ex));
        }

        //
        // retrieves the data about the current running instance of the remote application car
        //

        public RemoteInstanceData GetInstance()
        {
            RemoteInstanceData r = null;
            // Calling this over a closed channel yields null rather than an exception, and the
            // method then returns null.
            RemoteAppData rdata = getAppData();
            if (rdata != null)
            {
                // activeApp is replaced before the instance data is built. The returned data
                // therefore shares its text field with this control.
                setApplication(rdata.ApplicationType);
                r = new RemoteInstanceData(
                    activeApp,
                    new SSOUserUpdatedArgs(
                        rdata.UserId,
                        rdata.Application,
                        rdata.AuthName,
                        rdata.AuthKey));
            }
            return r;
        }

        //
        // this method creates the correct type of local manager object based on the contents of appType
        //

        public void setApplication(string appType)
        {
            // The empty string clears activeApp. Any other type name that doesn't match leaves the
            // previous activeApp in place, and that app is reopened below.
            if (appType == "")
                activeApp = null;
            else if (appType == typeof(IApplicationTextField).ToString())
                activeApp = RemoteTextField.Create();
            // For the empty-string case this is skipped. Otherwise a fresh or kept field gets a
            // new proxy each time this runs.
            if (activeApp != null)
                openActiveApp();
        }

        //
        // these are event handlers that simply pass through the event from the remote eventListener object
        //

        void eventListener_GotClientConnected(object sender, EventArgs e)
        {
            if (ClientConnected != null)
                ClientConnected(sender, e);
        }

        void eventListener_GotActiveWindowChanged(object sender, EventArgs e)
        {
            if (ActiveWindowChanged != null)
                ActiveWindowChanged(sender, e);
        }

        void eventListener_GotWriteLineToLog(object sender, EventArgs e)
        {
            if (WriteLineToLog != null)
                WriteLineToLog(sender, e);
        }

        void eventListener_GotSSOUserUpdated(object sender, EventArgs e)
        {
            if (SSOUserUpdated != null)
                SSOUserUpdated(sender, e);
        }

        void eventListener_GotAppSelectionChanged(object sender, EventArgs e)
        {
            if (AppSelectionChanged != null)
                AppSelectionChanged(sender, e);
        }

        void eventListener_GotScriptFieldAdded(object sender, EventArgs e)
        {
            if (ScriptFieldAdded != null)
                ScriptFieldAdded(sender, e);
        }

        void eventListener_GotScriptFieldRemoved(object sender, EventArgs e)
        {
            if (ScriptFieldRemoved != null)
                ScriptFieldRemoved(sender, e);
        }
    }
}
