/*
 * Wraps one application object and exposes its recognizer, user manager, login and dictation
 * control through plain methods, and manages a single configurable tools form. The constructor
 * installs logging, records the main UI thread and sets the notification display before it creates
 * that application object, and Dispose releases it. The Enable* methods choose which form
 * ShowSetupForm opens, so one of them must first be called with true. ShowSetupForm then opens
 * that form and raises the setup-form events when it opens and closes. User creation and password
 * changes go through a DDUserManager built afresh for each call.
 */
using System;
using BeldeRen;
using DDLib.ComWrapper;
using DesktopDictation;
using DesktopDictation.DictationTarget;
using DesktopDictation.Enrollment;
using DesktopDictation.Extensions;
using DesktopDictation.MicConfig;
using DesktopDictation.Profiles;
using DesktopDictation.UI;

namespace DDLib
{
    /// <summary>
    /// Holds at most one tools form at a time; the fields below record which form is selected,
    /// whether showing it is allowed, and the open instance.
    /// </summary>
    public class AsyncRecognizerControl
    {
        /// <summary>
        /// Created in the constructor; most public methods reach the recognizer, login, user and
        /// dictation services through it.
        /// </summary>
        readonly AMCUILibApplication _myImpl;

        /// <summary>
        /// Form selected by the last Enable* call, even when that call disabled it; ShowSetupForm
        /// retrieves this id.
        /// </summary>
        private FormIdentifier _currentToolsFormId;

        /// <summary>
        /// Open form instance, or null when none is shown; set by ShowSetupForm, and cleared by its
        /// Closed handler, by ShowSetupForm(false) and by EnableToolsForm.
        /// </summary>
        private FluencyForm _currentToolsForm;
        /// <summary>
        /// True only if the last Enable* call passed true; ShowSetupForm(true) throws while it is
        /// false.
        /// </summary>
        private bool _currentToolsFormEnabled;

        #region events

        /// <summary>
        /// Raised when the tools form opens or closes; the 2 variants also pass the form identifier
        /// cast to int.
        /// </summary>
        public event SetupFormOpenedDelegate SetupFormOpened;
        public event SetupFormOpenedDelegate2 SetupFormOpened2;
        public event SetupFormClosedDelegate SetupFormClosed;
        public event SetupFormClosedDelegate2 SetupFormClosed2;

        #endregion

        public AsyncRecognizerControl()
        {
            // Hook up logging
            var ddcLogger = new DDCaptureLogger();
            // Logging is installed first so that the cleanup failure below can be written; a
            // failure while deleting old logs is logged and swallowed, so construction still
            // completes.
            ddcLogger.setLogFile();
            Logging.Logger = ddcLogger;
            try
            {
                ddcLogger.deleteOldLogs();
            }
            catch (Exception e)
            {
                Logging.writeLine("Exception deleting old logs: ", e);
            }

            // Runs on the thread that constructs this object, before the application object
            // exists.
            UiThreadUtil.setMainUiThread();

            Util.logApplicationVersion();

            DesktopDictation.NotificationDisplay.Notification.NotificationDisplay = new DesktopDictation.NotificationDisplay.DefaultNotificationDisplay();
            // The application object is created last, after logging, the UI thread and the
            // notification display are in place.
            _myImpl = new AMCUILibApplication();
        }

        public void Dispose()
        {
            _myImpl.Dispose();
        }

        /// <summary>
        /// Sets the account and the base endpoint on the login manager before the speaker login,
        /// which receives the user name, password and author oid.
        /// </summary>
        public void SetConnectionInfo(string username, string password, string baseUrl, string customerId, string authorOid)
        {
            _myImpl.LoginManager.setAccount(customerId);

            _myImpl.LoginManager.setBaseEndPoint(baseUrl);

            _myImpl.LoginManager.LoginForSpeaker(username, password, authorOid);
        }


        public DorriNia.AsyncRecognizer GetRecognizer()
        {
#pragma warning disable 618
            return _myImpl.Recognizer;
#pragma warning restore 618
        }

        public DorriNia.UserManager GetUserManager()
        {
#pragma warning disable 618
            return _myImpl.UserManager;
#pragma warning restore 618
        }

        public DorriNia.UserSettings GetUserSettings()
        {
#pragma warning disable 618
            return _myImpl.UserSettings;
#pragma warning restore 618
        }

        /// <summary>
        /// Creates a new factory instance on every call instead of returning a shared one.
        /// </summary>
        public DorriNia.AsyncRecognizerFactory GetRecognizerFactory()
        {
            return new DorriNia.AsyncRecognizerFactoryClass();
        }

        public void EndRecognition()
        {
#pragma warning disable 618
            var recognizer = _myImpl.Recognizer;
#pragma warning restore 618
            // The recognizer may be null, in which case nothing happens; otherwise only its
            // recording device is released.
            if (recognizer != null)
            {
                recognizer.releaseRecordingDevice();
            }
        }


        /// <summary>
        /// Only false is accepted, and it does nothing; true throws.
        /// </summary>
        public void EnableUserProfile(bool enabled)
        {
            if (enabled) // we only support this with enabled false, which means "do not show"
            {
                throw new Exception("EnableUserProfile(true) has been deprecated");
            }
        }

        public void EnableUserManagement(bool enabled)
        {
            if (enabled) // we only support this with enabled false, which means "do not show"
            {
                throw new Exception("EnableUserManagement was deprecated");
            }
        }

        /// <summary>
        /// showGainAdjust picks the form: true selects microphone sensitivity, false selects
        /// microphone selection.
        /// </summary>
        public void EnableMicrophoneSetup(bool enabled, bool showGainAdjust)
        {
            EnableToolsForm(showGainAdjust ? FormIdentifier.MicSensitivity : FormIdentifier.MicSelect, enabled);
        }

        public void EnableEnrollment(bool enabled)
        {
            EnableToolsForm(FormIdentifier.Enrollment, enabled);
        }

        public void EnableMacros(bool enabled)
        {
            EnableToolsForm(FormIdentifier.Commands, enabled);
        }

        public void EnableVocabulary(bool enabled, bool addWordTab, bool addStringMappingTab)
        {
            EnableToolsForm(FormIdentifier.Dictionary, enabled);
        }

        public void EnableOptions(bool enabled)
        {
            EnableToolsForm(FormIdentifier.Options, enabled);
        }

        public string GetUsername()
        {
#pragma warning disable 618
            return _myImpl.LoginManager.GetServerConnection().userName;
#pragma warning restore 618
        }

        /// <summary>
        /// With true, opens the form selected by the last Enable* call, or returns early if a form
        /// is already open and not disposed; with false, closes any open form.
        /// </summary>
        public void ShowSetupForm(bool show)
        {
            if (show)
            {
                if (!_currentToolsFormEnabled)
                {
                    throw new Exception("not a single tools form has been enabled (e.g. call EnableOptions(true) first)");
                }
                if (_currentToolsForm != null && !_currentToolsForm.IsDisposed)
                {
                    return;
                }

                _currentToolsForm = _myImpl.FluencyFormFactory.RetrieveFluencyForm(_currentToolsFormId);
                // Raises SetupFormOpened and then SetupFormOpened2; each is skipped when it has no
                // subscribers.
                _currentToolsForm.Opened += delegate
                {
                    var formId = (int) _currentToolsForm.FormId;
                    if (SetupFormOpened != null)
                    {
                        SetupFormOpened();
                    }
                    if (SetupFormOpened2 != null)
                    {
                        SetupFormOpened2(formId);
                    }
                };
                _currentToolsForm.Closed += delegate
                {
                    var formId = (int) _currentToolsForm.FormId;
                    // The field is cleared before the events are raised, so a Closed subscriber
                    // that calls ShowSetupForm(true) gets a newly retrieved form, not the closing
                    // one.
                    _currentToolsForm = null;
                    if (SetupFormClosed != null)
                    {
                        SetupFormClosed();
                    }
                    if (SetupFormClosed2 != null)
                    {
                        SetupFormClosed2(formId);
                    }
                };
                _currentToolsForm.ShowInFront();
            }
            else
            {
                if (_currentToolsForm != null)
                {
                    _currentToolsForm.Close();
                }
                // Cleared even when no form was open.
                _currentToolsForm = null;
            }
        }

        public bool GetMikeState()
        {
#pragma warning disable 618
            // True means the microphone is live, that is, the recognizer is not paused.
            return !_myImpl.Recognizer.isPaused();
#pragma warning restore 618
        }

        public void PreventRecording(bool prevent)
        {
            // Goes to a static method, so the setting is not tied to this instance.
            AsyncRecognizerExtensions.PreventRecording(prevent);
        }

        public void SetTargetProcess(int processId, string windowName)
        {
            // Finds the window from the process id and window name, then hands its handle to the
            // dictation control as the target.
            var fgw = new ForegroundWindow();
            fgw.SetTargetProcess(processId, windowName);
#pragma warning disable 618
            _myImpl.DictationControl.setTargetWindow(fgw.Handle);
#pragma warning restore 618
        }

        public bool IsAudioSetupComplete()
        {
            return MicrophoneSensitivityForm.didCompleteGainAdjustment(GetUserSettings());
        }

        /// <summary>
        /// Converts the enrollment progress from milliseconds to minutes through MilliSecs2MM.
        /// </summary>
        public float EnrollmentCompleted()
        {
            int millisecs = EnrollmentDictationController.GetEnrollmentProgress(GetUserSettings());
            return MilliSecs2MM(millisecs);
        }

        /// <summary>
        /// Rounds to the nearest whole second before converting to minutes: 90,400 ms gives (90400
        /// + 500) / 1000 = 90 s, returned as 1.5; 89,499 ms gives 89 s, about 1.483.
        /// </summary>
        private static float MilliSecs2MM(int millisecs)
        {
            int seconds = (millisecs + 500) / 1000;
            return seconds / 60f;
        }

        /// <summary>
        /// Creates the user with an empty password string; when createUser returns null, it looks
        /// up the author id for the login and returns that author's settings from the user manager
        /// instead.
        /// </summary>
        public DorriNia.UserSettings CreateUser(string login, string firstName, string lastName, bool isAdmin,
            string authorSetOid)
        {
#pragma warning disable 618
            DorriNia.UserManager userManager = _myImpl.UserManager;
#pragma warning restore 618
            DDUserManager uman = ConstructDdUserManager();
            DorriNia.UserSettings userSettings = uman.createUser(login, "", firstName, lastName, isAdmin);
            if (userSettings == null)
            {
                string authorId = uman.getAuthorIdForLogin(login);
                userSettings = userManager.getSettings(authorId);
            }
            return userSettings;
        }

        public void SetPassword(string authorOid, string newPassword)
        {
            ConstructDdUserManager().setPassword(null, authorOid, newPassword);
        }

        public DorriNia.UserDescriptor[] ListUsers()
        {
#pragma warning disable 618
            DorriNia.UserManager userManager = _myImpl.UserManager;
#pragma warning restore 618
            // listUsers returns an untyped array, so each element is cast into a typed array of
            // the same length; an empty list yields an empty array.
            Array source = (Array) userManager.listUsers();
            var result = new DorriNia.UserDescriptor[source.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (DorriNia.UserDescriptor) source.GetValue(i);
            }
            return result;
        }

        public void ShowRecordButtonOnGainEnrollment(bool show)
        {
            // Sets a flag on the form factory rather than on any open form.
            _myImpl.FluencyFormFactory.RecordingButtonIsVisible = show;
        }

        /// <summary>
        /// This method and the next two forward to the dictation control by window handle: the CDA
        /// text, the audio in the requested format, and discarding both.
        /// </summary>
        public string GetCda(int windowHandle)
        {
#pragma warning disable 618
            return _myImpl.DictationControl.GetCda(windowHandle);
#pragma warning restore 618
        }

        public object GetAudio(int windowHandle, string audioFormat)
        {
#pragma warning disable 618
            return _myImpl.DictationControl.GetAudio(windowHandle, audioFormat);
#pragma warning restore 618
        }

        public void DiscardResultsForCdaAndAudio(int windowHandle)
        {
#pragma warning disable 618
            _myImpl.DictationControl.DiscardResultsForCdaAndAudio(windowHandle);
#pragma warning restore 618
        }

        // -- private methods

        private void EnableToolsForm(FormIdentifier formId, bool enabled)
        {
            // Closes the open form only when disabling or switching forms. With Options open,
            // EnableEnrollment(true) closes it and selects Enrollment; calling EnableOptions(true)
            // again would leave it open.
            if (_currentToolsFormEnabled)
            {
                if (_currentToolsForm != null)
                {
                    if (!enabled || formId != _currentToolsFormId)
                    {
                        _currentToolsForm.Close();
                        _currentToolsForm = null;
                    }
                }
            }
            // Both values are overwritten on every call, so a later call with false and another id
            // disables showing and also changes the selected form.
            _currentToolsFormEnabled = enabled;
            _currentToolsFormId = formId;
        }

        private DDUserManager ConstructDdUserManager()
        {
            // Built on each call from the login manager's current server connection and the user
            // manager.
            return new DDUserManager(_myImpl.LoginManager.GetServerConnection(), _myImpl.UserManager);
        }
    }

    public delegate void SetupFormOpenedDelegate();

    public delegate void SetupFormOpenedDelegate2(int formId);

    public delegate void SetupFormClosedDelegate();

    public delegate void SetupFormClosedDelegate2(int formId);
}
