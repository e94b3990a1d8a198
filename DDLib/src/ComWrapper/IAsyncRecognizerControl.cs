/*
 * Declares the dispatch interface that COM clients call on the control, with a fixed DispId on
 * each member. Late-bound callers bind by these numbers, so changing one breaks them, while member
 * order does not matter. The numbers are not contiguous. Members that return objects are
 * marshalled as IDispatch, and ListUsers as a SafeArray of IDispatch elements.
 */
using System.Runtime.InteropServices;

namespace DDLib.ComWrapper
{
    /// <summary>
    /// Interface for AsyncRecognizerControl
    /// </summary>
    [Guid("AAAA0DA1-1C61-41f3-B6A4-4E2F353D3D05")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAsyncRecognizerControl
    {
        /// <summary>
        /// Opens or closes the form selected by the last Enable* call; opening throws when that
        /// call passed false.
        /// </summary>
        [DispId(4)]
        void ShowSetupForm(bool show);

        [DispId(5)]
        void EnableMicrophoneSetup(bool enabled, bool showGainAdjust);

        [DispId(7)]
        void EnableEnrollment(bool enabled);

        [DispId(8)]
        void EnableMacros(bool enabled);

        [DispId(13)]
        void EnableVocabulary(bool enabled, bool addWordTab, bool addStringMappingTab);

        [DispId(14)]
        void EnableOptions(bool enabled);

        /// <summary>
        /// Passing true throws; only false is accepted.
        /// </summary>
        [DispId(15)]
        void EnableUserManagement(bool enabled);

        [DispId(16)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateUser(string login, string firstName, string lastName, bool isAdmin, string authorSetOid);

        [DispId(18)]
        string GetUsername();

        [DispId(19)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_DISPATCH)]
        object[] ListUsers();

        [DispId(21)]
        void Dispose();

        [DispId(22)]
        void StartRecognition();

        [DispId(23)]
        void EndRecognition();

        /// <summary>
        /// Passing true throws; only false is accepted.
        /// </summary>
        [DispId(24)]
        void EnableUserProfile(bool enabled);

        [DispId(29)]
        void SetRecordingStrategy(int strategy);

        [DispId(30)]
        bool GetMikeState();

        [DispId(34)]
        bool IsAudioSetupComplete();

        /// <summary>
        /// Progress in minutes as a float.
        /// </summary>
        [DispId(35)]
        float EnrollmentCompleted();

        [DispId(36)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetRecognizer();

        [DispId(43)]
        void SetTargetProcess(int processId, string windowName);

        /// <summary>
        /// Sets the account and endpoint, then logs the speaker in.
        /// </summary>
        [DispId(45)]
        void SetConnectionInfo(string username, string password, string baseUrl, string customerId, string authorOid);

        [DispId(46)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetUserManager();

        [DispId(47)]
        void PreventRecording(bool prevent);

        [DispId(48)]
        void SetPassword(string authorOid, string newPassword);

        [DispId(49)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetRecognizerFactory();

        [DispId(50)]
        void ShowRecordButtonOnGainEnrollment(bool show);

        [DispId(51)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetUserSettings();

        [DispId(60)]
        string GetCda(int windowHandle);

        [DispId(61)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetAudio(int windowHandle, string audioFormat);

        [DispId(62)]
        void DiscardResultsForCdaAndAudio(int windowHandle);
    }
}
