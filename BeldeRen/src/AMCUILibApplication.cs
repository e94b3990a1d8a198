/*
 * Builds the desktop dictation components once on the UI thread, connects them to each other, and
 * then passes every profile change from the login manager on to all of them. The constructor first
 * creates each object, then wires the cross references through Set calls, and enables dictation
 * only as its last step, after every collaborator is attached. On a profile change,
 * loginManager_CurrentProfileChanged hands the same recognizer, user manager and settings trio to
 * each component and keeps it in the public properties. Dispose tears down the components,
 * detaches the SystemEvents handlers and waits for pending settings saves.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using Microsoft.Win32;

using DesktopDictation;

namespace BeldeRen
{
    /// <summary>
    /// <para>Hier werden die Objekte der BeldeRen (AMCUILib) konstruiert und verdrahtet.</para>
    /// </summary>
    public class AMCUILibApplication
    {
        private ToolsFormCollection toolsForm;
        private DictationControl dictationControl;
        private ProcessingDictationDisplay spinner;
        private ControlBar controlBar;
        private LoginManager loginManager;
        private AvailableCommands availCmds;
        /// <summary>
        /// Stays null when DisableAME is "Y"; every later use checks for null first.
        /// </summary>
        private FluencyEditor editor;
        private RecordingControl recCtrl;

        private DesktopDictation.CrashDumps.MiniDumpManager miniDumpManager;

        public LoginManager LoginManager { get { return this.loginManager; } }

        /// <summary>
        /// These stay null until the first CurrentProfileChanged event and are set last in its
        /// handler, so they mirror what the components have already received.
        /// </summary>
        public DorriNia.AsyncRecognizer Recognizer { get; private set; }
        public DorriNia.UserManager UserManager { get; private set; }
        public DorriNia.UserSettings UserSettings { get; private set; }

        public FluencyFormFactory FluencyFormFactory { get { return this.toolsForm.FluencyFormFactory; } }
        public DictationControl DictationControl { get { return this.dictationControl; } }

        public AMCUILibApplication()
        {
            UiThreadUtil.setMainUiThread();

            // Only the exact string "Y" disables it; "y", "yes" or a missing setting (default "N")
            // all keep the FluencyEditor.
            bool disableAME = DesktopDictation.AppSettings.get("DisableAME", "N") == "Y";

            Logging.writeLine("instantiating AMCUILib application context");

            // Fails loudly if the constructing thread has no WinForms synchronization context,
            // which the SystemEvents subscriptions below need in order to deliver their callbacks
            // back on this thread.
            System.Diagnostics.Trace.Assert(SynchronizationContext.Current is WindowsFormsSynchronizationContext);

            // Process SystemEvents delegates in the UI thread.

            SystemEvents.UserPreferenceChanging += new UserPreferenceChangingEventHandler(UserPreferenceChangingHandler);
            SystemEvents.SessionEnding += new SessionEndingEventHandler(SessionEndingHandler);
            SystemEvents.DisplaySettingsChanging += new EventHandler(DisplaySettingsChangingHandler);
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(UserPreferenceChangedHandler);

            this.miniDumpManager = new DesktopDictation.CrashDumps.MiniDumpManager();

            this.loginManager = new LoginManager();
            this.loginManager.FDLaunch = false;

            // Created with false so it stays disabled while the login manager and control bar are
            // wired; the constructor's last step enables it.
            this.dictationControl = new DictationControl(false);
            this.toolsForm = new ToolsFormCollection();
            this.spinner = new ProcessingDictationDisplay(this.dictationControl);
            this.availCmds = new AvailableCommands();
            this.recCtrl = new RecordingControl();
            this.controlBar = new ControlBar(
                this.recCtrl,
                this.dictationControl,
                this.toolsForm);

            if (!disableAME)
            {
                this.editor = new FluencyEditor(this.dictationControl);

                this.controlBar.SetFluencyEditor(this.editor);
            }

            // Wiring runs only after every object exists, because several components point at each
            // other, such as the control bar and the available commands.
            this.controlBar.SetAvailableCommands(this.availCmds);
            this.toolsForm.SetLoginManager(this.loginManager);
            this.toolsForm.SetRecordingControl(this.recCtrl);
            this.availCmds.SetControlBar(this.controlBar);
            this.loginManager.SetDictationControl(this.dictationControl);
            this.loginManager.SetControlBar(this.controlBar);
            this.loginManager.SetToolsFormCollection(this.toolsForm);
            // Subscribed after the login manager has all its collaborators, so a profile change
            // reaches components that are already wired.
            this.loginManager.CurrentProfileChanged += loginManager_CurrentProfileChanged;

            // Defaults to false, so the control bar stays hidden unless the setting is present and
            // true.
            var showPill = DesktopDictation.AppSettings.get("MainApplication.ShowPill", false);
            if (showPill)
            {
                Logging.writeLine("ShowPill: show control bar");
                this.controlBar.Show();
            }

            this.dictationControl.setEnabled(true);
        }

        private void UserPreferenceChangingHandler(object sender, UserPreferenceChangingEventArgs e)
        {
            // Just for diagnostic logging.
            Logging.writeLine("SystemEvents.UserPreferenceChanging " + e.Category);
        }

        private void UserPreferenceChangedHandler(object sender, UserPreferenceChangedEventArgs e)
        {
            // Just for diagnostic logging.
            Logging.writeLine("SystemEvents.UserPreferenceChanged " + e.Category);
        }

        private void SessionEndingHandler(object sender, SessionEndingEventArgs e)
        {
            // Just for diagnostic logging.
            Logging.writeLine("SystemEvents.SessionEnding " + e.Reason);
        }

        private void DisplaySettingsChangingHandler(object sender, EventArgs e)
        {
            // Just for diagnostic logging.
            Logging.writeLine("SystemEvents.DisplaySettingsChanging");
        }

        /// <summary>
        /// Pushes the new profile's recognizer trio into each component and into the shared
        /// DictionaryCache singleton; the editor is null-checked because it is absent when AME is
        /// disabled.
        /// </summary>
        private void loginManager_CurrentProfileChanged(DorriNia.AsyncRecognizer recognizer, DorriNia.UserManager userManager, DorriNia.UserSettings userSettings)
        {
            this.toolsForm.SetRecognizer(recognizer, userManager, userSettings);
            this.dictationControl.setRecognizer(recognizer, userManager, userSettings);
            this.spinner.SetRecognizer(recognizer, userManager, userSettings);
            this.controlBar.setRecognizer(recognizer, userManager, userSettings);
            if (this.editor != null)
            {
                this.editor.SetRecognizer(recognizer, userManager, userSettings);
            }
            this.recCtrl.SetRecognizer(recognizer, userManager, userSettings);
            DesktopDictation.Dictionary.DictionaryCache.Singleton.SetRecognizer(recognizer, userManager, userSettings);
            if (this.availCmds != null)
            {
                this.availCmds.SetRecognizer(recognizer, userManager, userSettings);
            }

            this.Recognizer = recognizer;
            this.UserManager = userManager;
            this.UserSettings = userSettings;
        }

        /// <summary>
        /// The control bar's form is handed out as the application's main form.
        /// </summary>
        public Form GetMainForm()
        {
            return this.controlBar.GetForm();
        }

        /// <summary>
        /// Delegates to the login manager; the recognizer properties here are filled only when the
        /// login manager raises CurrentProfileChanged.
        /// </summary>
        public void autoLogin()
        {
            this.loginManager.autoLogin();
        }

        /// <summary>
        /// Each component is disposed in its own try/catch, so a failure in one does not stop the
        /// rest from being released.
        /// </summary>
        public void Dispose()
        {
            try { this.miniDumpManager.Dispose(); } catch { }

            try { this.loginManager.Dispose(); } catch { }
            try { this.dictationControl.Dispose(); } catch { }
            try { this.recCtrl.Dispose(); } catch { }
            try { this.availCmds.Dispose(); } catch { }
            try { this.spinner.Dispose(); } catch { }
            try { this.controlBar.Dispose(); } catch { }
            try { if (this.editor != null) { this.editor.Dispose(); } } catch { }

            // Removing a freshly created delegate works because delegate removal matches on target
            // and method; while subscribed, the static SystemEvents events keep this object
            // reachable.
            SystemEvents.UserPreferenceChanging -= new UserPreferenceChangingEventHandler(UserPreferenceChangingHandler);
            SystemEvents.SessionEnding -= new SessionEndingEventHandler(SessionEndingHandler);
            SystemEvents.DisplaySettingsChanging -= new EventHandler(DisplaySettingsChangingHandler);
            SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(UserPreferenceChangedHandler);

            // Blocks until queued user settings saves have finished, so pending saves are complete
            // before Dispose returns.
            UserSettingsSaverAsync.getSingleton().waitForCompletionOfAsyncTasks();
        }
    }
}
