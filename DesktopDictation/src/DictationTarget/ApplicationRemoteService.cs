/*
 * Manages one remote-session connection per process id. It wraps a RemoteApplicationControl,
 * relays that control's events outward, and opens the connection lazily the first time a text
 * field is requested. GetInstance is the entry point: while ConnectionEstablished is false it
 * starts initialize on a new thread and returns null. Once initialize has opened the control and
 * pulled the remote instance, later calls return the remote IApplicationTextField. The status
 * flags, initbusy and the pending scripted handlers are shared between caller threads, the init
 * thread and the retry timer. Subclasses supply only the process name and a remote type label.
 */
using System;
using System.Linq;
using System.Threading;
using System.Reflection;
using log4net;
using System.Windows.Forms;
using DesktopDictation;
using FluencyDirect.TextControlServer;
using System.Diagnostics;
using DesktopDictation.RemoteClient;
using System.Timers;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Abstract base for remote-session targets. A derived class identifies its client process
    /// through getProcessName, which isRemoteApp compares against.
    /// </summary>
    abstract class ApplicationRemoteService
    {
        // Members

        /// <summary>
        /// remoteControl is open for this procId and has done initial pull to the DictationTarget.
        /// </summary>
        public readonly TimestampedStatus ConnectionEstablished = new TimestampedStatus();
        /// <summary>
        /// The driver/plugin dll has been successfully loaded in the remote app environment.
        /// </summary>
        public readonly TimestampedStatus DriverLoaded = new TimestampedStatus();
        

        /// <summary>
        /// Process id this instance is bound to. It tags each log line and is compared with the
        /// dictation app window's process id to decide whether initialize retries.
        /// </summary>
        protected uint procId_;

        public uint getProcessId()
        {
            return procId_;
        }
        /// <summary>
        /// Supplies LoggedIn for the connected notice and DictationAppWin for the retry decision in
        /// initialize.
        /// </summary>
        protected ApplicationMonitor monitor_;

        /// <summary>
        /// Most outward events are raised by the matching remoteControl_ handler with this as
        /// sender. ActiveWindowChanged is instead raised with a null sender and null args.
        /// </summary>
        public event EventHandler ClientConnected;
        public event EventHandler ActiveWindowChanged;
        public event EventHandler<SSOUserUpdatedArgs> SSOUserUpdated;
        public event EventHandler<AppSelectionChangedArgs> AppSelectionChanged;
        public event EventHandler<DesktopDictation.RemoteClient.ScriptFieldAddedArgs> ScriptFieldAdded;
        public event EventHandler<DesktopDictation.RemoteClient.ScriptFieldRemovedArgs> ScriptFieldRemoved;
        
        /// <summary>
        /// Null when RemoteApplicationControl.Create returned null. Event wiring, GetInstance,
        /// Close and ProcessScriptResult check for that case.
        /// </summary>
        protected RemoteApplicationControl remoteControl;
        /// <summary>
        /// One-shot retry timer. It is started only from initialize's failure path and calls
        /// initialize again one second later.
        /// </summary>
        protected System.Timers.Timer reinitTimer;
        /// <summary>
        /// JSON handed to SetScriptedApplicationHandlers while no connection existed. initialize
        /// sends it after connecting, and a successful send resets it to empty so it is sent only
        /// once.
        /// </summary>
        private string scriptedAppHandlersJson_;

        /// <summary>
        /// Used only to decide whether to write a log line, never to hold back the event.
        /// </summary>
        DesktopDictation.RemoteClient.SSOUserUpdatedArgs _lastSSOArgs; // expiremental; to prevent unnessarily spamming of the same args.

        /// <summary>
        /// True while an initialize run owns the connection attempt. It is read and written under
        /// mylock; while it is set, overlapping initialize calls return at once and GetInstance
        /// returns null.
        /// </summary>
        bool initbusy;
        protected static log4net.ILog log = LogManager.GetLogger(typeof(ApplicationRemoteService));

        public abstract string getProcessName();
        protected abstract String getRemoteType();
        /// <summary>
        /// Guards initbusy. ConnectionEstablished is also checked under this lock at the start of
        /// initialize.
        /// </summary>
        protected readonly Object mylock = new object();

        // Constructor

        public ApplicationRemoteService(ApplicationMonitor monitor, uint procId)
        {
            // The constructor only stores state and wires events. No connection is attempted until
            // GetInstance starts initialize.
            monitor_ = monitor;
            procId_ = procId;

            // If Create returns null, no handlers are attached and GetInstance returns null before
            // it ever starts an init thread.
            remoteControl = RemoteApplicationControl.Create(procId);
            if (remoteControl != null)
            {
                remoteControl.ClientConnected += new EventHandler(remoteControl_ClientConnected);
                remoteControl.ActiveWindowChanged += new EventHandler(remoteControl_ActiveWindowChanged);
                remoteControl.WriteLineToLog += new EventHandler(remoteControl_WriteLineToLog);
                remoteControl.SSOUserUpdated += new EventHandler(remoteControl_SSOUserUpdated);
                remoteControl.AppSelectionChanged += new EventHandler(remoteControl_AppSelectionChanged);
                remoteControl.ScriptFieldAdded += new EventHandler(remoteControl_ScriptFieldAdded);
                remoteControl.ScriptFieldRemoved += new EventHandler(remoteControl_ScriptFieldRemoved);
                remoteControl.ChannelDisconnected += new EventHandler<ChannelDisconnectedEventArgs>(remoteControl_ChannelDisconnected);
            }

            this.reinitTimer = new System.Timers.Timer();
            reinitTimer.Interval = 1000;
            // AutoReset false makes each Start fire Elapsed once, 1000 ms later. The handler calls
            // initialize on a timer thread, and initialize's own guards decide whether anything
            // happens.
            reinitTimer.AutoReset = false;
            reinitTimer.Elapsed += (c,e)=>
                { initialize(); };
        }

        private void remoteControl_ChannelDisconnected(object sender, ChannelDisconnectedEventArgs e)
        {
            log.InfoFormat("[pid:{0}] RemoteControlEvent: ChannelDisconnected", procId_);
            // A dropped channel clears only DriverLoaded; ConnectionEstablished keeps its value
            // here.
            DriverLoaded.Status = false;
        }

        protected void remoteControl_ClientConnected(object sender, EventArgs e)
        {
            log.InfoFormat("[pid:{0}] RemoteControlEvent: Server sent ClientConnected", procId_);
            if (ClientConnected != null)
            {
                // Raised with this as sender and empty args, whatever the control sent.
                ClientConnected(this, EventArgs.Empty);
            }
        }

        protected void remoteControl_ActiveWindowChanged(object sender, EventArgs e)
        {
            log.Debug("RemoteControlEvent: Server sent ActiveWindowChanged");
            if (ActiveWindowChanged != null)
            {
                // Unlike fireActiveWindowChangedEvent, this forward does not check
                // ConnectionEstablished.
                ActiveWindowChanged(null,null);
            }
        }

        protected void remoteControl_WriteLineToLog(object sender, EventArgs e)
        {
            // Direct cast: any args other than WriteLineToLogArgs throw InvalidCastException here.
            // Each line is prefixed with the remote type label and a <REMOTELOG> tag.
            string line = ((DesktopDictation.RemoteClient.WriteLineToLogArgs)e).line;
            Logging.writeLine(getRemoteType() + " <REMOTELOG> " + line);
        }

        protected void remoteControl_SSOUserUpdated(object sender, EventArgs e)
        {
            RemoteClient.SSOUserUpdatedArgs sa = e as RemoteClient.SSOUserUpdatedArgs;
            // Updates that are not RemoteClient args, lack an application, or have no subscribers
            // are dropped, and _lastSSOArgs then stays unchanged.
            if (sa != null && sa.application != null && SSOUserUpdated != null)
            {
                // Logs only when userId, application or authKey differs from the previous update;
                // authName is not compared. A repeated identical update still raises the event but
                // writes no log line.
                bool logit = _lastSSOArgs == null || _lastSSOArgs.userId != sa.userId || _lastSSOArgs.application != sa.application || _lastSSOArgs.authKey != sa.authKey;
                if (logit) log.InfoFormat("RemoteControlEvent: SSOUserUpdated({0}, {1}, {2})", sa.userId, sa.application, sa.authName);
                _lastSSOArgs = sa;
                // Re-packaged into a new SSOUserUpdatedArgs built from the same four fields.
                SSOUserUpdated(this, new SSOUserUpdatedArgs(sa.userId, sa.application, sa.authName, sa.authKey));
            }
        }

        protected void remoteControl_AppSelectionChanged(object sender, EventArgs e)
        {
           DesktopDictation.RemoteClient.AppSelectionChangedArgs sa = 
                e as DesktopDictation.RemoteClient.AppSelectionChangedArgs;

            // Without subscribers, nothing is logged or raised.
            if (sa != null && this.AppSelectionChanged != null)
            {
                log.DebugFormat("[pid:{0}] RemoteControlEvent: AppSelectionChanged(L:{1}, R:{2}, S:{3})", procId_, sa.leftContext, sa.rightContext, sa.selectedText);
                // The remote left context, right context, selected text and selectable text become
                // one Context in the outgoing args.
                this.AppSelectionChanged(this, new AppSelectionChangedArgs(
                    new Context(sa.leftContext, sa.rightContext, sa.selectedText, sa.selectableText)
                    ));
            }
        }

        protected void remoteControl_ScriptFieldAdded(object sender, EventArgs e)
        {
            log.DebugFormat("[pid:{0}] RemoteControlEvent: ScriptFieldAdded", procId_);
            DesktopDictation.RemoteClient.ScriptFieldAddedArgs sfa = e as DesktopDictation.RemoteClient.ScriptFieldAddedArgs;
            if (sfa != null && ScriptFieldAdded != null)
            {
                // The remote args object is passed on unchanged.
                ScriptFieldAdded(this, sfa);
            }
        }

        protected void remoteControl_ScriptFieldRemoved(object sender, EventArgs e)
        {
            log.DebugFormat("[pid:{0}] RemoteControlEvent: ScriptFieldRemoved", procId_);
            DesktopDictation.RemoteClient.ScriptFieldRemovedArgs sfra = e as DesktopDictation.RemoteClient.ScriptFieldRemovedArgs;
            if (sfra != null && ScriptFieldRemoved != null)
            {
                // Same pass-through as for an added field.
                ScriptFieldRemoved(this, sfra);
            }
        }

        // Public Methods

        public bool IsActive()
        {
            return true;
        }

       protected void fireActiveWindowChangedEvent()
       {
           // Listeners hear about window changes from here only while a connection is up.
           // initialize calls this after every run, whether it succeeded or failed.
           if (ConnectionEstablished.Status && ActiveWindowChanged != null)
           {
                ActiveWindowChanged(null, null);
           }
       }

        /// <summary>
        /// Establish a new connection with the remote app.  
        /// </summary>
        protected void initialize()
        {
           // initbusy is checked and claimed inside one lock, so the GetInstance threads and the
           // retry timer cannot both start a run. A run that finds a connection already
           // established returns without changing anything.
           lock (mylock)
           {
               if (initbusy)
               {
                   log.DebugFormat("[pid:{0}] Initialize: Reinit skipped.", procId_);
                   return;
               }
               if (ConnectionEstablished.Status) {
                   log.DebugFormat("[pid:{0}] Initialize: Reinit cancelled: connectionEstablished.", procId_);
                   return;
               }
               log.InfoFormat("[pid:{0}] Initialize: Starting.", procId_);
               initbusy = true;
           }

            // Set when the failure path has already released initbusy before starting the retry
            // timer. The finally block then leaves initbusy alone.
            bool retryCleared = false;
            try // finally
            {
                try                
                { 
                    // Open is called only while the channel is closed, so a retry after a failed
                    // instance pull reuses the open channel.
                    if (!remoteControl.IsOpen)
                    {
                        log.DebugFormat("[pid:{0}] Initialize: Calling remoteControl.Open", procId_);
                        remoteControl.Open();
                    }
                    // The control is open at this point, so DriverLoaded is set before the
                    // instance pull, which may still fail.
                    DriverLoaded.Status = true;

                    // pulls editor text into DictationTarget memory, too.
                    log.DebugFormat("[pid:{0}] Initialize: Calling remoteControl.GetInstance", procId_);
                    remoteControl.GetInstance();
                    // ConnectionEstablished becomes true only after the pull returns without
                    // throwing. From then on GetInstance stops spawning init threads.
                    ConnectionEstablished.Status = true;

                    // Handlers stored while disconnected are sent now:
                    // SetScriptedApplicationHandlers sees ConnectionEstablished true, sends them
                    // and clears the field.
                    if (!string.IsNullOrEmpty(scriptedAppHandlersJson_))
                    {
                        SetScriptedApplicationHandlers(scriptedAppHandlersJson_);
                    }

                    // The version lookup and compatibility check have their own try, so a failure
                    // here is only logged and does not undo the connection set above. An
                    // incompatible client is likewise only logged.
                    try 
                    {
                        // Try to get the FDConnect Version.
                        var serverVersion = remoteControl.GetServerVersion();
                        log.InfoFormat("[pid:{0}] Initialize: remoteControl opened. FDConnect Server Version: {1}", procId_, serverVersion);

                        // Get the version of the client
                        var assemblyPath = Assembly.GetEntryAssembly().Location;
                        // The client version reported is the file version of the entry assembly.
                        var assemblyInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(assemblyPath);

                        // Check with the client is compatible
                        var clientCompatible = remoteControl.IsClientCompatible(assemblyInfo.FileVersion);

                        if (!clientCompatible)
                        {
                            log.ErrorFormat("[pid:{0}] Initialize: Client {1} is not compatible with server!", procId_, assemblyInfo.FileVersion);
                        }
                    } 
                    catch (Exception e)
                    {
                        Logging.writeLine("version stuff ", e);
                    }

                }
                catch (Exception e)
                {
                    // DriverLoaded is cleared only if the channel itself is closed; a failed pull
                    // on an open channel leaves it true.
                    if (!remoteControl.IsOpen) DriverLoaded.Status = false;
                    ConnectionEstablished.Status = false;
                    log.WarnFormat("[pid:{0}] Initialize: {1} '{2}', driverLoaded = {3}, connectionEstablished = False.", procId_, e.GetType(), e.Message, DriverLoaded.Status);
                    // A retry is scheduled only when the dictation app window belongs to this
                    // process. Otherwise the run just ends, and a later GetInstance call starts a
                    // new attempt.
                    if (monitor_.DictationAppWin.GetProcessId() == procId_) {
                        // initbusy must be false before the timer starts, or the retried
                        // initialize would find it set and skip itself.
                        lock (mylock) 
                        {
                            initbusy = false;
                            retryCleared = true;
                            log.DebugFormat("[pid:{0}] Initialize: reinit, initbusy=false", procId_);
                        }
                        reinitTimer.Start();
                    }
                }
            }
            finally
            {
                // If the retry path has already cleared initbusy, another run may own it now, so
                // it is cleared here only when this run did not clear it already.
                if (!retryCleared)
                {
                    lock (mylock) 
                    {
                        initbusy = false;
                        log.DebugFormat("[pid:{0}] Initialize: finally, initbusy=false", procId_);
                    }
                }
            }
            // Runs after initbusy has been released. It raises ActiveWindowChanged only if a
            // connection is established at that moment.
            fireActiveWindowChangedEvent();
        }

        public bool isRemoteApp(AppWindow appWin)
        {
            String wndClass = appWin.GetClassName();

            // Matching is by process name alone, against the subclass's getProcessName.
            if (appWin.GetProcessName() == getProcessName())
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Re-armed by GetInstance each time it starts an init thread, so the notice can appear
        /// once per connection attempt.
        /// </summary>
        private bool showConnectedMsg = true; 

        private void showConnected()
        {
            // Shown only while the monitor reports a logged-in user. Otherwise the flag stays set,
            // so a later GetInstance that returns an instance can still show the notice.
            if (showConnectedMsg && monitor_.LoggedIn)
            {
                showConnectedMsg = false;
                ApplicationMonitor.ShowMessage(1011, null, "Connected to the M*Modal " + getRemoteType() + " Plugin.", ApplicationMonitor.NotificationLevel.Info);
            }


        }

        // This is called to get an IApplicationTextField.  This works a little differently for remote applications.  While
        // no connection is established, this returns null and starts a thread that establishes the connection to the remote app.
        // Once the connection is established this method will return the instance from the remote application.
        public IApplicationTextField GetInstance()
        {
                IApplicationTextField app = null;
                // While an initialize run is busy, callers get null instead of waiting for it.
                lock (mylock) 
                {
                    if (initbusy)
                    {
                        return null;
                    }
                }

                if (remoteControl == null) return null;

                if (ConnectionEstablished.Status)
                {
                    try
                    {
                        // Each call pulls the instance again from the remote side. Any SSO data it
                        // carries goes through the same handler as a pushed SSO update, with the
                        // same filtering and logging.
                        RemoteInstanceData fc = remoteControl.GetInstance();
                        if (fc != null)
                        {
                            app = fc.Application;
                            
                            var args = fc.Sso;
                            if(args != null)
                            {
                                remoteControl_SSOUserUpdated(this, args);
                            }
                        }
                        else
                        {
                            // A null pull on an open control is treated as a lost connection,
                            // which starts a new init thread below.
                            log.ErrorFormat("[pid:{0}] GetInstance on open remoteControl returned null, connectionEstablished = false.", procId_);
                            ConnectionEstablished.Status= false;
                        }
                    }
                    catch (Exception e)
                    {
                        // Same failure handling as in initialize, but no retry timer is started;
                        // the init thread started below takes its place.
                        if (!remoteControl.IsOpen) DriverLoaded.Status = false;
                        ConnectionEstablished.Status = false;
                        log.WarnFormat("[pid:{0}] GetInstance: {1} '{2}', driverLoaded = {3}, connectionEstablished = False.", procId_, e.GetType(), e.Message, DriverLoaded.Status);
                    }
                }

                // if not connected spawn initialize thread:
                if (!ConnectionEstablished.Status)
                {
                     // Reached both when no connection was up and when the pull above just failed.
                     // Each such call starts a thread, and initialize's initbusy check makes
                     // overlapping threads return early.
                     log.DebugFormat("[pid:{0}] GetInstance: no connectionEstablished, starting initialize thread.", procId_);

                    showConnectedMsg = true; 
                    Thread t = new Thread(ExceptionSafeDelegates.CreateThreadStart(initialize));
                    t.Start();
                }

                // The connected notice is considered only when an instance was actually obtained.
                if (app != null) showConnected();

                return app;
        }

        /// <summary>
        /// Called when DictationTarget is shutting down, or by the UiLogout.close().
        /// </summary>
        public void Close()
        {
            // Nothing to close if Create returned null in the constructor.
            if (remoteControl == null) return;
            // Only the control is closed; ConnectionEstablished and DriverLoaded are not changed
            // here.
            remoteControl.Close();
        }

        public void SaveCorrectionApp()
        {
            try
            {
                // Any failure of the remote call is logged and swallowed, so callers get no signal
                // of it.
                remoteControl.SaveCorrectionApp();
            }
            catch (Exception e)
            {
                Logging.writeLine("ApplicationRemoteService::SaveCorrectionApp exception", e);
            }
        }


        // Save away the scripted application handlers to send over once connected.
        public void SetScriptedApplicationHandlers(string scriptedAppHandlersJson)
        {
            try
            {
                // Stored first, so if the send below throws, the JSON stays pending and the next
                // initialize sends it again.
                scriptedAppHandlersJson_ = scriptedAppHandlersJson;

                // Not connected yet: the JSON waits for initialize.
                if (!ConnectionEstablished.Status) return;

                remoteControl.SetScriptedApplicationHandlers(scriptedAppHandlersJson);
                // Cleared only after a successful send, so initialize does not send it a second
                // time.
                scriptedAppHandlersJson_ = string.Empty; 
            }
            catch (Exception e)
            {
                Logging.writeLine("ApplicationRemoteService::SetScriptedApplicationHandlers exception", e);
            }
        }

        public void ProcessScriptResult(string fieldId, string resultDetailJson)
        {
            try
            {
                if (remoteControl == null) return;

                // Forwarded whether or not a connection is established. Exceptions are logged and
                // swallowed.
                remoteControl.ProcessScriptResult(fieldId, resultDetailJson);
            }
            catch (Exception e)
            {
                Logging.writeLine("ApplicationRemoteService::ProcessScriptResult exception", e);
            }
        }
    }


}
