/*
 * Keeps one remote-session service per process id for Citrix (wfica32) and Remote Desktop (mstsc)
 * client processes, creating each on first lookup, and forwards their events through its own
 * events. Both dictionaries are static, so every manager instance shares the same services and SSO
 * channels, while each instance holds the ApplicationMonitor it passes to services it creates. The
 * private GetInstance is the single path that creates, recycles and subscribes services and opens
 * one RemoteSSO channel per process id. InitializeRunningProcesses, the public GetInstance and the
 * later lookups (SaveCorrectionApp, ProcessScriptResult, GetStatus) all depend on the entries it
 * makes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Diagnostics;

namespace DesktopDictation.DictationTarget
{
	public class RemoteAppManager
	{
		public RemoteAppManager(ApplicationMonitor appMonitor)
		{
            appMonitor_ = appMonitor;
		}

        /// <summary>
        /// Reads the process id and name from the window and delegates; for any process other than
        /// the two remote clients the result is null and nothing is cached.
        /// </summary>
        public IApplicationTextField GetInstance(AppWindow appWin)
        {
            uint procId = appWin.GetProcessId();
            string procName = appWin.GetProcessName();
            return GetInstance(procId, procName);
        }

        private IApplicationTextField GetInstance(uint procId, string procName)
        {
            ApplicationRemoteService remoteApp = null;
            if (remoteApps.TryGetValue(procId, out remoteApp))
            {
                // A process id can be reused by another program, so a cached service whose process
                // name differs is closed, unsubscribed and dropped, and a fresh one is built
                // below.
                if (procName != remoteApp.getProcessName())
                {
                    remoteApps.Remove(procId);
                    remoteApp.Close();
                    // Removing with a new delegate instance still works because delegate removal
                    // matches by target object and method, not by the delegate instance.
                    remoteApp.ActiveWindowChanged -= new EventHandler(remoteApp_ActiveWindowChanged);
                    remoteApp.AppSelectionChanged -= new EventHandler<AppSelectionChangedArgs>(remoteApp_AppSelectionChanged);
                    remoteApp.ClientConnected -= new EventHandler(remoteApp_ClientConnected);
                    remoteApp.ScriptFieldAdded -= new EventHandler<DesktopDictation.RemoteClient.ScriptFieldAddedArgs>(remoteApp_ScriptFieldAdded);
                    remoteApp.ScriptFieldRemoved -= new EventHandler<DesktopDictation.RemoteClient.ScriptFieldRemovedArgs>(remoteApp_ScriptFieldRemoved);
                    remoteApp.SSOUserUpdated -= new EventHandler<SSOUserUpdatedArgs>(remoteApp_SSOUserUpdated);
                    remoteApp = null;
                }
            }
            // Reached with null either on a cache miss or after the eviction above; only the names
            // wfica32 and mstsc produce a service.
            if (remoteApp == null)
            {
                if (procName == "wfica32")
                {
                    remoteApp = new ApplicationCitrix(appMonitor_, procId);
                }
                else if (procName == "mstsc")
                {
                    remoteApp = new ApplicationTerminalServices(appMonitor_, procId);
                }
                if (remoteApp != null)
                {
                    Logging.writeLine(String.Format("[pid:{0}] Adding ApplicationRemoteService {1}", procId, procName));
                    // Add cannot hit a duplicate key here because the id was either absent or
                    // removed just above.
                    remoteApps.Add(procId, remoteApp);
                    remoteApp.ActiveWindowChanged += new EventHandler(remoteApp_ActiveWindowChanged);
                    remoteApp.AppSelectionChanged += new EventHandler<AppSelectionChangedArgs>(remoteApp_AppSelectionChanged);
                    remoteApp.ClientConnected += new EventHandler(remoteApp_ClientConnected);
                    remoteApp.ScriptFieldAdded += new EventHandler<DesktopDictation.RemoteClient.ScriptFieldAddedArgs>(remoteApp_ScriptFieldAdded);
                    remoteApp.ScriptFieldRemoved += new EventHandler<DesktopDictation.RemoteClient.ScriptFieldRemovedArgs>(remoteApp_ScriptFieldRemoved);
                    remoteApp.SSOUserUpdated += new EventHandler<SSOUserUpdatedArgs>(remoteApp_SSOUserUpdated);
                }
            }
            IApplicationTextField instance = null;
            if (remoteApp != null)
            {
                instance = remoteApp.GetInstance();

                // The SSO channel is looked up separately from the service, so an evicted
                // service's channel for the same id is reused rather than recreated.
                RemoteSSO ssoSupport = null;
                // Set up an SSO control and start it; shouldn't activate in-process SSO
                if (!ssoChannels.TryGetValue(procId, out ssoSupport))
                {
                    // The channel is stored even when StartSSOControl returns false; it is not
                    // retried here, but SendDDUser calls StartSSOControl again for each stored
                    // channel.
                    ssoSupport = new RemoteSSO(procId);

                    Logging.writeLine(String.Format("[pid:{0}] Adding RemoteSSO {1}", procId, procName));

                    // Uses the same forwarding handler as the services, so SSOUserUpdated
                    // subscribers get updates from both sources and can tell them apart only by
                    // sender.
                    ssoSupport.SSOUserUpdated += new EventHandler<SSOUserUpdatedArgs>(remoteApp_SSOUserUpdated);
                    ssoChannels.Add(procId, ssoSupport);
                    if (ssoSupport.StartSSOControl())
                    {
                        // Send initial SSO request
                        ssoSupport.RequestSSOUser();
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Uses the same two process names as GetInstance but does not look at or change the cache.
        /// </summary>
        public static bool IsRemoteApp(AppWindow appWin)
        {
            string processName = appWin.GetProcessName();
            bool isRemote = (processName == "wfica32" || processName == "mstsc");
            return isRemote;
        }


        /// <summary>
        /// Acts only when a service already exists for the window's process id; it never creates
        /// one.
        /// </summary>
        public void SaveCorrectionApp(AppWindow appWin)
        {
            ApplicationRemoteService remoteApp = null;
            uint procId = appWin.GetProcessId();
            if (remoteApps.TryGetValue(procId, out remoteApp))
            {
                remoteApp.SaveCorrectionApp();
            }
        }




        #region RemoteApp events

        /// <summary>
        /// SSO user updated in remote app
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void remoteApp_SSOUserUpdated(object sender, SSOUserUpdatedArgs e)
        {
            // Each forwarding handler passes the original sender and args through unchanged and
            // does nothing when no one has subscribed.
            if (SSOUserUpdated != null)
                SSOUserUpdated(sender, e);
        }

        private void remoteApp_ScriptFieldRemoved(object sender, DesktopDictation.RemoteClient.ScriptFieldRemovedArgs e)
        {
            if (ScriptFieldRemoved != null)
                ScriptFieldRemoved(sender, e);
        }

        private void remoteApp_ScriptFieldAdded(object sender, DesktopDictation.RemoteClient.ScriptFieldAddedArgs e)
        {
            if (ScriptFieldAdded != null)
                ScriptFieldAdded(sender, e);
        }



        /// <summary>
        /// Client connection established (SSO support)
        /// </summary>
        private void remoteApp_ClientConnected(object sender, EventArgs e)
        {
            if (ClientConnected != null)
                ClientConnected(sender, e);
        }


        /// <summary>
        /// Fires when user selection within the remote session client is updated (via Accessibility, .e.g. in a Share Point web form)
        /// </summary>
		private void remoteApp_AppSelectionChanged(object sender, AppSelectionChangedArgs e)
		{
            if (AppSelectionChanged != null)
                AppSelectionChanged(sender, e);
		}

        /// <summary>
        /// Fires when hasFocus state has changed for remote app (affects GetClientCaretRectangle)
        /// </summary>
        private void remoteApp_ActiveWindowChanged(object sender, EventArgs e)
        {
            if (ActiveWindowChanged != null)
                ActiveWindowChanged(sender, e);
        }


        #endregion

        #region Publish events



        /// <summary>
        /// ClientConnected and ActiveWindowChanged are raised only by forwarding from a cached
        /// service.
        /// </summary>
        public event EventHandler ClientConnected;
        public event EventHandler ActiveWindowChanged;

        public event EventHandler<DesktopDictation.DictationTarget.SSOUserUpdatedArgs> SSOUserUpdated;

        public event EventHandler<AppSelectionChangedArgs> AppSelectionChanged;

        public event EventHandler<DesktopDictation.RemoteClient.ScriptFieldAddedArgs> ScriptFieldAdded;

        public event EventHandler<DesktopDictation.RemoteClient.ScriptFieldRemovedArgs> ScriptFieldRemoved;
        #endregion

        #region Sync scripted application handlers
        internal void SetScriptedApplicationHandlers(string scriptedAppHandlersJson)
        {
        }
        #endregion

        #region ProcessScriptResult
        /// <summary>
        /// Called from ApplicationControl.ProcessScriptResult
        /// Called from RemoteClient.Channel when it is a ProcessScriptResult Request
        /// </summary>
        /// <param name="p"></param>
        /// <param name="fieldId"></param>
        /// <param name="resultDetailJson"></param>
        internal void ProcessScriptResult(uint p, string fieldId, string resultDetailJson)
        {
            // The process id p selects the service; unknown ids are ignored, and exceptions from
            // the service are logged and swallowed so the caller never sees them.
            ApplicationRemoteService remoteApp = null;
            if (remoteApps.TryGetValue(p, out remoteApp))
            {
                try
                {
                    remoteApp.ProcessScriptResult(fieldId, resultDetailJson);
                }
                catch (Exception ex)
                {
                    Logging.writeLine("RemoteApp[" + remoteApp.getProcessId() + "] ProcessScriptResult " + ex.GetType() + " ", ex);
                }
            }
        }
        #endregion

        #region InitializeRunningProcesses
        /// <summary>
        /// Runs GetInstance for every running client process so services and SSO channels exist
        /// before any of their windows are looked up; the returned instances are discarded.
        /// </summary>
        internal void InitializeRunningProcesses()
        {
            DesktopDictation.Logging.writeLine("InitializeRunningProcesses:");
            foreach (Process proc in Process.GetProcessesByName("wfica32"))
            {
                GetInstance((UInt32)proc.Id, "wfica32");
            }

            foreach (Process proc in Process.GetProcessesByName("mstsc"))
            {
                GetInstance((UInt32)proc.Id, "mstsc");
            }
            DesktopDictation.Logging.writeLine("InitializeRunningProcesses Complete");
        }
        #endregion



        /// <summary>
        /// Sends to each stored channel only when StartSSOControl returns true.
        /// </summary>
        internal void SendDDUser()
        {
            foreach (RemoteSSO ssoClient in ssoChannels.Values)
            {
                if (ssoClient.StartSSOControl())
                {
                    ssoClient.SendDDUser();
                }
            }
        }

        /// <summary>
        /// Static, reading the shared dictionary; for example a window of an untracked process with
        /// two other sessions tracked yields "No RemoteApp for process; Count 2.".
        /// </summary>
        public static string GetStatus(AppWindow appWin)
        {
            ApplicationRemoteService remoteApp = null;

            if (remoteApps.TryGetValue(appWin.GetProcessId(), out remoteApp))
            {
                return String.Format("DriverLoaded: {0}. ConnectionEstablished: {1}.",
                    remoteApp.DriverLoaded.ToString(),
                    remoteApp.ConnectionEstablished.ToString());
            }

            return String.Format("No RemoteApp for process; Count {0}.", remoteApps.Count);
        }


        /// <summary>
        /// Handed to each ApplicationCitrix or ApplicationTerminalServices this instance creates.
        /// </summary>
        private ApplicationMonitor appMonitor_;

        /// <summary>
        /// Keyed by process id; entries leave only when the process name no longer matches.
        /// </summary>
        private static System.Collections.Generic.Dictionary<UInt32, ApplicationRemoteService> remoteApps = new Dictionary<uint, ApplicationRemoteService>();
        /// <summary>
        /// Entries are only ever added, one per process id, and none are removed.
        /// </summary>
        private static System.Collections.Generic.Dictionary<UInt32, RemoteSSO> ssoChannels = new Dictionary<uint, RemoteSSO>();
    }
}
