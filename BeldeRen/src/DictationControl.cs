/*
 * Exposes dictation control to COM clients as one object that builds and owns the inner dictation
 * target, the application monitor, the text control server and the field managers. The constructor
 * picks either a simulated or a real inner dictation control, then attaches field managers to the
 * shared application monitor. setRecognizer passes one recognizer trio to every owned part and
 * marks the monitor as logged in. GetCda, GetAudio and DiscardResultsForCdaAndAudio look up
 * per-window results in an optional result collector. Methods that older interface versions
 * offered remain only as stubs that throw.
 */
using System;
using System.Runtime.InteropServices;

using DesktopDictation.DictationTarget.Simulation;

using BeldeRen.COM;

namespace BeldeRen
{
    /// <summary>
    /// StandardOleMarshalObject makes COM callers in other apartments reach this object through the
    /// standard OLE marshaler via a proxy; ClassInterfaceType.None exposes only the implemented
    /// interfaces, not a generated class interface.
    /// </summary>
    [Guid("AAAA0DA1-2777-4d4a-B858-11219EF13135"), ProgId("BeldeRen.DictationControl"), ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class DictationControl : StandardOleMarshalObject, IDictationControl, IObjectSafety
    {
        /// <summary>
        /// Holds either the real or the simulation variant, chosen once in the constructor; every
        /// control call below forwards to it.
        /// </summary>
        internal DesktopDictation.DictationTarget.DictationControl _dictationControl { get; private set; }
        internal FluencyDirect.TextControlServer.TextControlServer _textControlServer { get; private set; }
        internal DesktopDictation.DictationTarget.ApplicationMonitor _appMonitor { get; private set; }
        internal DesktopDictation.FieldManagerStartApplication _fieldManagerStartApplication { get; private set; }
        internal DesktopDictation.FieldManagerCustomGrammar _fieldManagerCustomGrammar { get; private set; }
        internal FieldManagerGoToSleep _fieldManagerGoToSleep { get; private set; }
        internal DesktopDictation.FieldManagerMacroGroups _fieldManagerMacroGroups { get; private set; }
        /// <summary>
        /// Null unless ResultCollectorEnabled is true, which is why GetCda, GetAudio and
        /// DiscardResultsForCdaAndAudio check it first.
        /// </summary>
        internal DesktopDictation.SendToTranscription.CiaeResultCollector _ciaeResultCollector { get; private set; }

        /// <summary>
        /// Set only on the simulation path; otherwise it is null and setRecognizer skips it.
        /// </summary>
        private SimulationManager _simulationManager;
        private DorriNia.AsyncRecognizer recognizer_;
        /// <summary>
        /// Together with recognizer_, this records whether a profile is active; notifications are
        /// shown only while both are non-null.
        /// </summary>
        private DorriNia.UserSettings userSettings_;

        /// <summary>
        /// The parameterless form used for COM activation enables dictation at once, unlike the
        /// application host, which passes false and enables it later.
        /// </summary>
        public DictationControl()
            : this(true)
        {
        }

        private IObjectSafetyImpl objectSafetyImpl_ = new COM.IObjectSafetyImpl();

        public DictationControl(bool enable)
        {
            // The text control server has to exist before the application monitor, which takes it
            // in its constructor, and the monitor has to exist before everything that takes the
            // monitor.
            this._textControlServer = new FluencyDirect.TextControlServer.TextControlServer();

            this._appMonitor = new DesktopDictation.DictationTarget.ApplicationMonitor(this._textControlServer);
            // NotificationMessageSent is a static event on ApplicationMonitor, not tied to
            // this._appMonitor.
            DesktopDictation.DictationTarget.ApplicationMonitor.NotificationMessageSent += new EventHandler<DesktopDictation.DictationTarget.NotificationEventArgs>(this.ApplicationMonitor_NotificationMessageSent);

            // Simulation needs both the setting and an existing file; if the file is missing, the
            // real dictation control is used even with simulation enabled.
            if (SimulationManagerSettings.IsSimulationEnabled && System.IO.File.Exists(SimulationManagerSettings.SimulationFileLocation))
            {
                this._dictationControl = new DesktopDictation.DictationTarget.Simulation.DictationControl(this._appMonitor);
                this._simulationManager = new SimulationManager(this._appMonitor, this._dictationControl, SimulationManagerSettings.SimulationFileLocation);
            }
            else
            {
                this._dictationControl = new DesktopDictation.DictationTarget.DictationControl(this._appMonitor);
            }

            this._fieldManagerStartApplication = new DesktopDictation.FieldManagerStartApplication();
            this._fieldManagerCustomGrammar = new DesktopDictation.FieldManagerCustomGrammar();
            this._fieldManagerGoToSleep = new FieldManagerGoToSleep();
            this._fieldManagerMacroGroups = new DesktopDictation.FieldManagerMacroGroups(this._appMonitor);
            this._fieldManagerMacroGroups.MacroExecuted += new DesktopDictation.FieldManagerMacroGroups.MacroExecutedHandler(this.FieldManagerMacroGroups_MacroExecuted);

            if (DesktopDictation.AppSettings.get("ResultCollectorEnabled", false))
            {
                this._ciaeResultCollector = new DesktopDictation.SendToTranscription.CiaeResultCollector(this._appMonitor);
            }

            // With enable false the control is left as built, and the caller switches it on later
            // through setEnabled.
            if (enable)
            {
                this._dictationControl.SetEnabled(true);
            }
        }

        private void ApplicationMonitor_NotificationMessageSent(Object sender, DesktopDictation.DictationTarget.NotificationEventArgs e)
        {
            // Drops notifications until a recognizer and settings have been set, so nothing is
            // shown before login or after both are cleared.
            if (this.recognizer_ != null && this.userSettings_ != null)
            {
                DesktopDictation.NotificationDisplay.Notification.ShowMessage(e.MessageCode, e.Title, e.Message, e.Level);
            }
        }

        public void setRecognizer(DorriNia.AsyncRecognizer recognizer, DorriNia.UserManager userManager, DorriNia.UserSettings userSettings)
        {
            this.recognizer_ = recognizer;
            this.userSettings_ = userSettings;

            this._dictationControl.setRecognizer(recognizer, userManager, userSettings);
            if (this._simulationManager != null)
            {
                this._simulationManager.setRecognizer(recognizer);
            }
            this._fieldManagerStartApplication.setRecognizer(recognizer);
            this._fieldManagerCustomGrammar.setRecognizer(recognizer);
            this._fieldManagerGoToSleep.SetRecognizer(recognizer, userManager, userSettings);
            this._fieldManagerMacroGroups.setRecognizer(recognizer, userManager, userSettings);
            if (this._ciaeResultCollector != null)
            {
                this._ciaeResultCollector.setRecognizer(recognizer, userManager, userSettings);
            }
            // LoggedIn comes from the same pair as the notification check, so passing nulls marks
            // the monitor as logged out.
            this._appMonitor.LoggedIn = recognizer != null && userSettings != null;
        }

        /// <summary>
        /// Reuses setRecognizer with three nulls rather than keeping a separate reset path.
        /// </summary>
        public void ClearRecognizer()
        {
            this.setRecognizer(null, null, null);
        }

        public void setEnabled(bool enabled)
        {
            this._dictationControl.SetEnabled(enabled);
        }

        public void setTargetWindow(IntPtr windowHandle)
        {
            DesktopDictation.Logging.writeLine(String.Format("DictationControl::SetTargetWindow setting target to window={0}", windowHandle));
            this._dictationControl.TargetWindow = windowHandle;
        }

        public void setTargetWindow2(IntPtr windowHandle, String controlId)
        {
            DesktopDictation.Logging.writeLine(String.Format("DictationControl::SetTargetWindow setting target to window={0} controlId='{1}'", windowHandle, controlId));
            // Unlike setTargetWindow, this passes the control id to the inner control's
            // SetTargetWindow method instead of setting only the TargetWindow property.
            this._dictationControl.SetTargetWindow(windowHandle, controlId);
        }

        public void enableDictationIntoAME(Boolean enable)
        {
            this._dictationControl.EnableDictationIntoAME(enable);
        }

        public void showAmeCorrectionDialog(EvnoRexEditCtrl2Lib.CdsEditorCtrl editorCtrl, DorriNia.AsyncRecognizer rec, DorriNia.UserManager userManager, DorriNia.UserSettings userSettings)
        {
            this._dictationControl.showAmeCorrectionDialog(editorCtrl, rec, userManager, userSettings);
        }

        public void showCorrectionDialog()
        {
            this._dictationControl.showCorrectionDialog();
        }

        /// <summary>
        /// Returns null both when the result collector is disabled and when it holds no document
        /// for the window; only the log tells the two cases apart. The Int32 handle is widened to
        /// an IntPtr for the lookup.
        /// </summary>
        public String GetCda(Int32 windowHandle)
        {
            if (this._ciaeResultCollector == null)
            {
                DesktopDictation.Logging.writeLine("DictationControl::GetCda result collector wasn't enabled");
                return null;
            }

            try
            {
                var doc = this._ciaeResultCollector.getDocument(new IntPtr(windowHandle));
                if (doc == null)
                {
                    return null;
                }

                return doc.getCdaXml();
            }
            catch (Exception ex)
            {
                DesktopDictation.Logging.writeLine("DictationControl::GetCda exception", ex);
                // A bare throw rethrows the original exception with its stack trace after logging,
                // so the caller still sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Same lookup as GetCda, but returns the document's audio stream in the requested format
        /// as an untyped Object.
        /// </summary>
        public Object GetAudio(int windowHandle, String audioFormat)
        {
            if (this._ciaeResultCollector == null)
            {
                DesktopDictation.Logging.writeLine("DictationControl::GetAudio result collector wasn't enabled");
                return null;
            }

            try
            {
                var doc = this._ciaeResultCollector.getDocument(new IntPtr(windowHandle));
                if (doc == null)
                {
                    return null;
                }

                return doc.getAudioStream(audioFormat);
            }
            catch (Exception ex)
            {
                DesktopDictation.Logging.writeLine("DictationControl::GetAudio exception", ex);
                throw;
            }
        }

        /// <summary>
        /// Returns quietly when the collector is disabled, so in that mode discarding does nothing
        /// instead of raising an error.
        /// </summary>
        public void DiscardResultsForCdaAndAudio(int windowHandle)
        {
            if (this._ciaeResultCollector == null)
            {
                DesktopDictation.Logging.writeLine("DictationControl::DiscardResultsForCdaAndAudio result collector wasn't enabled");
                return;
            }

            try
            {
                this._ciaeResultCollector.discardResults(new IntPtr(windowHandle));
            }
            catch (Exception ex)
            {
                DesktopDictation.Logging.writeLine("DictationControl::DiscardResultsForCdaAndAudio exception", ex);
                throw;
            }
        }

        /// <summary>
        /// Disposes the monitor before the text control server it was built with.
        /// </summary>
        public void Dispose()
        {
            this._appMonitor.Dispose();
            this._textControlServer.Dispose();
        }

        /// <summary>
        /// Runs after a macro executes so that the inner control refreshes its field managers;
        /// exceptions are logged and not rethrown into the MacroExecuted raise.
        /// </summary>
        void FieldManagerMacroGroups_MacroExecuted()
        {
            try
            {
                this._dictationControl.updateFieldManagers();
            }
            catch (Exception ex)
            {
                DesktopDictation.Logging.writeLine("DictationControl::FieldManagerMacroGroups_MacroExecuted exception", ex);
            }
        }

        // Shims for methods in older versions of IDictationControl that aren't supported anymore
        public void enableDictationIntoWindow(IntPtr hWnd, Boolean enable)
        {
            throw new NotSupportedException();
        }

        public void Stop()
        {
            throw new NotSupportedException();
        }

        public void redirectDictation(IntPtr sourceWindowHandle, IntPtr targetWindowHandle)
        {
            throw new NotSupportedException();
        }

        public void redirectDictationByHandle(Int32 sourceWindowHandle, Int32 targetWindowHandle)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Called during COM registration of the assembly with the registered type, and adds the
        /// AppID entries for it.
        /// </summary>
        [ComRegisterFunction()]
        static void Register(Type t)
        {
            AppID.RegisterAppId();
            AppID.RegisterAppIdFor(t);
        }

        /// <summary>
        /// Receives the registry key of the class being unregistered and removes the matching AppID
        /// entries.
        /// </summary>
        [ComUnregisterFunction()]
        static void UnregisterClass(String key)
        {
            AppID.UnregisterAppId();
            AppID.UnregisterClass(key);
        }

        /// <summary>
        /// Explicit implementations are reachable only through IObjectSafety, and both delegate to
        /// the single helper instance held by this object.
        /// </summary>
        long IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions, out int pdwEnabledOptions)
        {
            return objectSafetyImpl_.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        long IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return objectSafetyImpl_.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
        }
    }
}
