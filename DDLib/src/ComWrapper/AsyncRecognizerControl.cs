/*
 * Exposes DDLib.AsyncRecognizerControl to COM, and most methods forward to one implementation
 * object created in the constructor. Results come back as IDispatch objects, or as a SafeArray, as
 * the interface declares. The constructor subscribes to the implementation's four setup-form
 * events and re-raises each through this class's events, which COM clients receive via
 * IAsyncRecognizerControlEvents. Registration and safety-option handling follow the same pattern
 * as the AppSettings wrapper.
 */
using System;
using BeldeRen.COM;
using System.Runtime.InteropServices;

namespace DDLib.ComWrapper
{
    /// <summary>
    ///   Wrapper class for the AsyncRecognizerControl implementation
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IAsyncRecognizerControlEvents))]
    [Guid("AAAA0DA1-1625-4746-931C-36014B146679")]
    [ProgId("WelreVan.AsyncRecognizerControl")]
    public class AsyncRecognizerControl : StandardOleMarshalObject, IAsyncRecognizerControl, IObjectSafety
    {
        public const int PUSH_TO_TALK = 0;
        public const int PADDING_PUSH_TO_TALK = 1;
        public const int OPEN_MIKE = 2;

        readonly IObjectSafetyImpl _objectSafetyImpl = new IObjectSafetyImpl();

        readonly DDLib.AsyncRecognizerControl _myImpl;

        #region events

        public event SetupFormOpenedDelegate SetupFormOpened;
        public event SetupFormOpenedDelegate2 SetupFormOpened2;
        public event SetupFormClosedDelegate SetupFormClosed;
        public event SetupFormClosedDelegate2 SetupFormClosed2;

        #endregion

        public AsyncRecognizerControl()
        {
            // Creating the implementation also runs its logging and application setup, so
            // constructing this wrapper does the same work.
            _myImpl = new DDLib.AsyncRecognizerControl();
            // Each relay checks for subscribers before raising, so an event with no COM sink is
            // dropped; the int form id passes through unchanged.
            _myImpl.SetupFormOpened += delegate
            {
                if (SetupFormOpened != null)
                {
                    SetupFormOpened();
                }
            };
            _myImpl.SetupFormOpened2 += delegate(int formId)
            {
                if (SetupFormOpened2 != null)
                {
                    SetupFormOpened2(formId);
                }
            };
            _myImpl.SetupFormClosed += delegate
            {
                if (SetupFormClosed != null)
                {
                    SetupFormClosed();
                }
            };
            _myImpl.SetupFormClosed2 += delegate(int formId)
            {
                if (SetupFormClosed2 != null)
                {
                    SetupFormClosed2(formId);
                }
            };
        }

        public void SetConnectionInfo(string username, string password, string baseUrl, string customerId, string authorOid)
        {
            _myImpl.SetConnectionInfo(username, password, baseUrl, customerId, authorOid);
        }

        public void Dispose()
        {
            _myImpl.Dispose();
        }

        /// <summary>
        /// Marshalled as IDispatch, so COM clients receive the recognizer as a dispatch pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public object GetRecognizer()
        {
            return _myImpl.GetRecognizer();
        }

        [return: MarshalAs(UnmanagedType.IDispatch)]
        public object GetRecognizerFactory()
        {
            return _myImpl.GetRecognizerFactory();
        }

        public void StartRecognition()
        {
        }

        public void EndRecognition()
        {
            _myImpl.EndRecognition();
        }

        public void EnableUserProfile(bool enabled)
        {
            _myImpl.EnableUserProfile(enabled);
        }

        public void EnableUserManagement(bool enabled)
        {
            _myImpl.EnableUserManagement(enabled);
        }

        public void EnableOptions(bool enabled)
        {
            _myImpl.EnableOptions(enabled);
        }

        public void EnableMicrophoneSetup(bool enabled, bool showGainAdjust)
        {
            _myImpl.EnableMicrophoneSetup(enabled, showGainAdjust);
        }

        public void EnableEnrollment(bool enabled)
        {
            _myImpl.EnableEnrollment(enabled);
        }

        public void EnableMacros(bool enabled)
        {
            _myImpl.EnableMacros(enabled);
        }

        public void EnableVocabulary(bool enabled, bool addWordTab, bool addStringMappingTab)
        {
            _myImpl.EnableVocabulary(enabled, addWordTab, addStringMappingTab);
        }

        public void SetRecordingStrategy(int strategy)
        {
        }

        public void ShowSetupForm(bool show)
        {
            _myImpl.ShowSetupForm(show);
        }

        /// <summary>
        /// Returns the implementation's user settings as IDispatch, or null if both creation and
        /// the fallback lookup produced none.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public object CreateUser(string login, string firstName, string lastName, bool isAdmin, string authorSetOid)
        {
            return _myImpl.CreateUser(login, firstName, lastName, isAdmin, authorSetOid);
        }

        public void SetPassword(string authorOid, string newPassword)
        {
            _myImpl.SetPassword(authorOid, newPassword);
        }

        public string GetUsername()
        {
            return _myImpl.GetUsername();
        }

        /// <summary>
        /// The implementation's typed UserDescriptor array is returned as object[] through array
        /// covariance, then marshalled as a SafeArray of IDispatch.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
        public object[] ListUsers()
        {
            return _myImpl.ListUsers();
        }

        [return: MarshalAs(UnmanagedType.IDispatch)]
        public object GetUserManager()
        {
            return _myImpl.GetUserManager();
        }

        [return: MarshalAs(UnmanagedType.IDispatch)]
        public object GetUserSettings()
        {
            return _myImpl.GetUserSettings();
        }

        public bool GetMikeState()
        {
            return _myImpl.GetMikeState();
        }

        public void PreventRecording(bool prevent)
        {
            _myImpl.PreventRecording(prevent);
        }

        public void ShowRecordButtonOnGainEnrollment(bool show)
        {
            _myImpl.ShowRecordButtonOnGainEnrollment(show);
        }

        public void SetTargetProcess(int processId, string windowName)
        {
            _myImpl.SetTargetProcess(processId, windowName);
        }

        public bool IsAudioSetupComplete()
        {
            return _myImpl.IsAudioSetupComplete();
        }

        public float EnrollmentCompleted()
        {
            // Minutes of enrollment progress, after the implementation rounds to whole seconds.
            return _myImpl.EnrollmentCompleted();
        }

        public string GetCda(int windowHandle)
        {
            return _myImpl.GetCda(windowHandle);
        }

        [return: MarshalAs(UnmanagedType.IDispatch)]
        public object GetAudio(int windowHandle, string audioFormat)
        {
            return _myImpl.GetAudio(windowHandle, audioFormat);
        }

        public void DiscardResultsForCdaAndAudio(int windowHandle)
        {
            _myImpl.DiscardResultsForCdaAndAudio(windowHandle);
        }

        #region Wrapper Generated Methods

        #region Registration Functions

        /// <summary>
        /// COM registration first writes the common AppID, then ties this class's CLSID to it with
        /// apartment threading.
        /// </summary>
        [ComRegisterFunction]
        static void Register(Type t)
        {
            AppID.RegisterAppId();
            AppID.RegisterAppIdFor(t);
        }

        [ComUnregisterFunction]
        static void UnregisterClass(string key)
        {
            AppID.UnregisterAppId();
            AppID.UnregisterClass(key);
        }

        #endregion

        #region IObjectSafety impl

        /// <summary>
        /// Both IObjectSafety members delegate to the helper, which reports a fixed option set and
        /// accepts any set request.
        /// </summary>
        long IObjectSafety.GetInterfaceSafetyOptions(ref Guid iid, out int pdwSupportedOptions,
            out int pdwEnabledOptions)
        {
            return _objectSafetyImpl.GetInterfaceSafetyOptions(ref iid, out pdwSupportedOptions,
                out pdwEnabledOptions);
        }

        long IObjectSafety.SetInterfaceSafetyOptions(ref Guid iid, int dwOptionSetMask, int dwEnabledOptions)
        {
            return _objectSafetyImpl.SetInterfaceSafetyOptions(ref iid, dwOptionSetMask, dwEnabledOptions);
        }

        #endregion

        #endregion
    }
}
