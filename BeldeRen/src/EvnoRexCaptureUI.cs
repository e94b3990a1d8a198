/*
 * Acts as the scriptable COM entry point of the assembly. Its construct methods each return a new
 * instance of one of the COM-visible controls, and it also sets up process-wide logging,
 * notifications and the main UI thread. Static _currentAMCUI tracks the live instance: the
 * constructor installs the default logger and notification display only when no instance is live,
 * then claims the main UI thread, first releasing it if a previous instance was never destroyed.
 * destroy releases the thread and clears the tracked instance so the next construction starts
 * fresh, and createDefaultLogger sets up a file logger once per process.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BeldeRen.COM;
using EvnoRexEditCtrl2Lib;
using DesktopDictation;

namespace BeldeRen
{
    [ComVisible(true)]
    [Guid("AAAA0DA1-1122-4d4a-B858-11979EF13135")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("BeldeRen.EvnoRexCaptureUI")]
    public class EvnoRexCaptureUI : StandardOleMarshalObject, IEvnoRexCaptureUI, IObjectSafety
    {
        #region member variables

        /// <summary>
        /// Set only by createDefaultLogger and never cleared, so it marks that the file logger has
        /// already been created.
        /// </summary>
        private static DDCaptureLogger _captureLogger = null;
        // Keep track of the current AMCUI object
        private static EvnoRexCaptureUI _currentAMCUI = null;

        #endregion member variables

        #region constructors

        public EvnoRexCaptureUI()
        {
            // Only the first instance, or one created after destroy, replaces the logger and
            // notification display; an instance created while another is live keeps the existing
            // ones.
            if (_currentAMCUI == null)
            {
                Logging.Logger = new DDCaptureLogger();

                DesktopDictation.NotificationDisplay.Notification.NotificationDisplay = new DesktopDictation.NotificationDisplay.DefaultNotificationDisplay();
            }
            Util.logApplicationVersion();

            try
            {
                Logging.writeLine("EvnoRexCaptureUI::ctor - Setting main UI thread");
                // A live previous instance means destroy was not called; the main UI thread is
                // released before being claimed again for the current thread, and the old instance
                // stops being tracked.
                if (_currentAMCUI != null)
                {
                    Logging.writeLine("EvnoRexCaptureUI::ctor - A previously instantiated AMCUI object was not destroyed");
                    UiThreadUtil.unsetMainUiThread();
                    _currentAMCUI = null;
                }
                UiThreadUtil.setMainUiThread();
                _currentAMCUI = this;
            }
            catch (Exception e)
            {
                // Failure is only logged, so the object is still constructed even if the main UI
                // thread was not set.
                Logging.writeLine("EvnoRexCaptureUI::ctor exception - failed to set main UI thread", e);
            }
        }

        #endregion //constructors

        #region scriptable methods

        /// <summary>  Scriptable method to destroy the AMC UI object.  Necessary g
        /// iven that Application.Run prevents COM finalization of the AMCUI 
        /// object, and the Unsetting of the main UI thread must be done explicitly.</summary>
        public void destroy()
        {
            try
            {
                Logging.writeLine("EvnoRexCaptureUI::destroy - Unsetting main UI thread");
                UiThreadUtil.unsetMainUiThread();
                // Clearing the tracked instance makes the next constructor reinstall the logger
                // and notification display and skip the release step.
                _currentAMCUI = null;
            }
            catch (Exception e)
            {
                Logging.writeLine("EvnoRexCaptureUI::destroy exception", e);
            }
        }
        
        [DispId(1)]
        public DictationControl constructDictationControl()
        {
            return new DictationControl();
        }
        
        public EnrollmentControl constructEnrollmentControl()
        {
            return new EnrollmentControl(new DesktopDictation.ProfileTraining.ProfileTrainingControl());
        }

        public DictionaryControl constructDictionaryControl()
        {
            return new DictionaryControl(new DesktopDictation.Dictionary.DictionaryControl());
        }
        
        public OptionsControl constructOptionsControl()
        {
            return new OptionsControl(new DesktopDictation.Option.OptionsPropertyControl());
        }
        
        public SpeechCommandControl constructSpeechCommandControl()
        {
            return new SpeechCommandControl(new DesktopDictation.MacroControl());
        }

        public AppSettings constructAppSettings()
        {
            return new AppSettings();
        }

        public void loadWelreVanSpell(CdsEditorCtrl editorCtrl)
        {
            // The singleton is given the editor before the editor's SpellCheckImpl property is set
            // to WelreVanSpell, so the implementation already holds its editor when the switch is
            // made.
            WelreVanSpell.getSingleton().setCdsEditorCtrl((ICdsEditorCtrl)editorCtrl);
            ((ICdsEditorCtrlDispatch)editorCtrl).SetProperty("SpellCheckImpl", "WelreVanSpell");
        }
        public ToolsFormCollection constructToolsFormCollection()
        {
            return new ToolsFormCollection();
        }
        
        public ProcessingDictationDisplay constructProcessingDictationDisplay(DictationControl dictationControl)
        {
            return new ProcessingDictationDisplay(dictationControl);
        }
        
        public ControlBar constructControlBar(RecordingControl recCtrl, DictationControl dictationControl, ToolsFormCollection toolsForm)
        {
            return new ControlBar(recCtrl, dictationControl, toolsForm);
        }
        
        public LoginManager constructLoginManager()
        {
            return new LoginManager();
        }

        public AvailableCommands constructAvailableCommands()
        {
            return new AvailableCommands();
        }

        public FluencyEditor constructFluencyEditor(DictationControl dictationControl)
        {
            return new FluencyEditor(dictationControl);
        }

        public RecordingControl constructRecordingControl()
        {
            // Defaults the SpeechMike handler to enabled; callers that need it off use
            // constructRecordingControl2(false).
            return constructRecordingControl2(enableSpeechMikeHandler: true);
        }

        public RecordingControl constructRecordingControl2(bool enableSpeechMikeHandler)
        {
            return new RecordingControl(enableSpeechMikeHandler);
        }

        public FieldManagerGoToSleep constructFieldManagerGoToSleep()
        {
            return new FieldManagerGoToSleep();
        }

        public void createDefaultLogger()
        {
            // this is an optional utility for the main C# application.  script (js) clients will 
            // want to specify a destination logging directory, or leave it alone.

            if (_captureLogger != null)
            {
                // already created one.  done.
                return;
            }
            // A second call returns early above. The logger installed by the constructor is a
            // separate object not stored in _captureLogger, so the first call here still replaces
            // it.
            _captureLogger = new DDCaptureLogger();
            _captureLogger.setLogFile();
            Logging.Logger = _captureLogger;

            try
            {
                // Failing to remove old logs does not stop setup: the exception is logged, and any
                // exception from that logging is swallowed too, so the method returns normally.
                _captureLogger.deleteOldLogs();
            }
            catch (Exception e)
            {
                // Logger most likely brand new, which is why it throws here.  
                // To be safe, we'll wrap it in a try/catch in any case, but 
                // the end result is almost certain to be just whatever gets 
                // recently logged.
                try
                {
                    Logging.writeLine("Exception deleting old logs: ", e);
                }
                catch { }
            }
        }

        #endregion //scriptable methods

        #region registration

        /// <summary>
        /// Runs when the assembly is registered for COM: registers the shared application id and
        /// ties this class to it; the unregister function below removes both.
        /// </summary>
        [ComRegisterFunction]
        private static void Register(Type t)
        {
            COM.AppID.RegisterAppId();
            COM.AppID.RegisterAppIdFor(t);
        }

        [ComUnregisterFunction]
        private static void UnregisterClass(string key)
        {
            COM.AppID.UnregisterAppId();
            COM.AppID.UnregisterClass(key);
        }

        /// <summary>
        /// Both IObjectSafety members pass their arguments and return value unchanged to this
        /// object's own IObjectSafetyImpl instance.
        /// </summary>
        long IObjectSafety.GetInterfaceSafetyOptions(ref System.Guid iid, out int pdwSupportedOptions,
            out int pdwEnabledOptions)
        {
            return objectSafetyImpl_.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions, out pdwEnabledOptions);
        }

        long IObjectSafety.SetInterfaceSafetyOptions(ref System.Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return objectSafetyImpl_.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
        }

        IObjectSafetyImpl objectSafetyImpl_ = new IObjectSafetyImpl();

        #endregion //registration
    }
}
