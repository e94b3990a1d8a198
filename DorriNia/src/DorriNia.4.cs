/*
 * Declares managed wrappers for a native COM library, so C# code can create its upload-action,
 * property and recognizer-configuration objects and call them like .NET types. Each class marked
 * ComImport has no managed body: the runtime forwards every extern member to the underlying COM
 * object, passing strings as BSTR and objects as interface pointers. The two action classes also
 * raise COM events through the source interfaces they name, and the runtime connects to those
 * events when a handler is added. IAction and IAmeSpeechControl describe dual interfaces, so their
 * member order, signatures and dispatch ids must match the native type library exactly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace DorriNia
{
    // C# Declarations for EvnoRex Capture Control Library

    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(_IActionEvents))]
    [Guid("FB468DF0-DC4B-4B78-8DD2-6EAEB240584C")]
    [ComImportAttribute()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class EditStreamBatchUploadActionClass : IEditStreamBatchUploadAction, EditStreamBatchUploadAction, _IActionEvents_Event
    {
        /// <summary>
        /// None of these extern members has managed code; each call goes to the native object.
        /// DispId sets the dispatch id used when a caller binds late through IDispatch, so
        /// renumbering an id breaks those callers even if the C# code still compiles.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getActionId();
        /// <summary>
        /// Like the other string getters, the result comes back as a BSTR and is marshaled to a
        /// managed string; its format is decided by the native side, not by this declaration.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getAudioCreateTime();
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getFinalizedTime();
        /// <summary>
        /// getState returns a plain int; the meaning of each value is defined by the native library
        /// and is not checked or mapped here.
        /// </summary>
        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int getState();
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getFailureReason();
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getJobId();
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getDisplayName();
        [DispId(9)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int getRetryCount();
        /// <summary>
        /// No PreserveSig is set on these void methods, so a failure HRESULT from the native object
        /// is raised as a managed exception rather than being returned.
        /// </summary>
        [DispId(10)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void cancel();
        [DispId(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void resetForContinue();
        /// <summary>
        /// audioData is passed as a COM interface pointer, and [In] marshals it only toward the
        /// native side.
        /// </summary>
        [DispId(12)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void resetForRetry([MarshalAs(UnmanagedType.Interface)] [In] RecorderEventData audioData);
        [DispId(13)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void abandon();
        [DispId(14)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int getActionType();
        /// <summary>
        /// The ids jump from 14 to 21. Ids 2 to 14 repeat IAction's members under the same ids, and
        /// the members from here on are specific to the batch-upload action.
        /// </summary>
        [DispId(21)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setExternalId([MarshalAs(UnmanagedType.BStr)] [In] string externalId);
        [DispId(22)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setAuthorId([MarshalAs(UnmanagedType.BStr)] [In] string authorId);
        [DispId(23)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setupComplete();
        [DispId(24)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getMediaId();
        /// <summary>
        /// uploadFile sends four inbound BSTR arguments and returns a BSTR. Argument order is fixed
        /// by the native signature, so swapping two string parameters would still compile but would
        /// pass the wrong values.
        /// </summary>
        [DispId(25)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string uploadFile([MarshalAs(UnmanagedType.BStr)] [In] string fileName, [MarshalAs(UnmanagedType.BStr)] [In] string externalId, [MarshalAs(UnmanagedType.BStr)] [In] string formatCode, [MarshalAs(UnmanagedType.BStr)] [In] string qualityCode);
        /// <summary>
        /// The returned interface pointer is wrapped by the runtime in an object typed as
        /// EditStreamBatchUploadActionConfig.
        /// </summary>
        [DispId(26)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern EditStreamBatchUploadActionConfig getConfig();
        [DispId(27)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getAuthorId();
        /// <summary>
        /// The int is passed by value as a 32-bit integer and is not range-checked here.
        /// </summary>
        [DispId(29)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setTransferTimeout([In] int timeoutMs);
        /// <summary>
        /// Adding a handler to this extern event makes the runtime subscribe to _IActionEvents
        /// through the connection point named in ComSourceInterfaces. Removing the handler ends
        /// that subscription.
        /// </summary>
        public virtual extern event _IActionEvents_stateChangedEventHandler stateChanged;
    }

    /// <summary>
    /// This class follows the same pattern as the batch action, but its event source is
    /// _IEditStreamLiveUploadActionEvents, so it exposes a different set of events.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(_IEditStreamLiveUploadActionEvents))]
    [Guid("CE9717A7-DFE1-4135-9217-B676AE44AB65")]
    [ComImportAttribute()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class EditStreamLiveUploadActionClass : IEditStreamLiveUploadAction, EditStreamLiveUploadAction, _IEditStreamLiveUploadActionEvents_Event
    {
        /// <summary>
        /// Ids 2 to 14 again mirror IAction, so code written against that interface can drive this
        /// class the same way.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getActionId();
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getAudioCreateTime();
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getFinalizedTime();
        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int getState();
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getFailureReason();
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getJobId();
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getDisplayName();
        [DispId(9)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int getRetryCount();
        [DispId(10)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void cancel();
        [DispId(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void resetForContinue();
        [DispId(12)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void resetForRetry([MarshalAs(UnmanagedType.Interface)] [In] RecorderEventData audioData);
        [DispId(13)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void abandon();
        [DispId(14)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int getActionType();
        /// <summary>
        /// The document is sent as one BSTR; this declaration does no validation or conversion of
        /// its content.
        /// </summary>
        [DispId(25)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setInitialDocument([MarshalAs(UnmanagedType.BStr)] [In] string cdaDocumentString);
        [DispId(27)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getDraft();
        /// <summary>
        /// The job is handed over as a COM interface pointer marked [In].
        /// </summary>
        [DispId(28)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setJobDefinition([MarshalAs(UnmanagedType.Interface)] [In] CaptureJob job);
        [DispId(29)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getCdsJobId();
        [DispId(30)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setupComplete();
        /// <summary>
        /// In COM interop a bool return defaults to VARIANT_BOOL marshaling. retry and intervalMs
        /// are passed unchanged as ints.
        /// </summary>
        [DispId(31)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern bool checkServer([In] int retry, [In] int intervalMs);
        [DispId(32)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int estimateDraftAvailabilityMs();
        [DispId(33)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getExternalId();
        [DispId(34)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern EditStreamLiveUploadActionConfig getConfig();
        /// <summary>
        /// getDraftQuality returns a 32-bit float straight from the native object.
        /// </summary>
        [DispId(35)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern float getDraftQuality();
        [DispId(40)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setDraftTimeout([In] int timeoutMs);
        [DispId(41)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setJobIdTimeout([In] int timeoutMs);
        /// <summary>
        /// prepareSession takes two inbound BSTRs, externalId first and then authorId, and returns
        /// a BSTR.
        /// </summary>
        [DispId(42)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string prepareSession([MarshalAs(UnmanagedType.BStr)] [In] string externalId, [MarshalAs(UnmanagedType.BStr)] [In] string authorId);
        [DispId(43)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int getCommunicationStatus();
        [DispId(44)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getErrorCode();
        [DispId(45)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getErrorDetail();
        /// <summary>
        /// checkServer2 takes the same two ints as checkServer plus an accountId string. Because it
        /// has its own dispatch id, 46, both versions remain callable.
        /// </summary>
        [DispId(46)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern bool checkServer2([In] int retry, [In] int intervalMs, [MarshalAs(UnmanagedType.BStr)] [In] string accountId);
        /// <summary>
        /// The oid argument goes in as a BSTR, and the endpoint comes back as a BSTR.
        /// </summary>
        [DispId(47)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getLiveActionEndpoint([MarshalAs(UnmanagedType.BStr)] [In] string oid);
        /// <summary>
        /// enabled is a bool parameter, marshaled by the COM interop default as VARIANT_BOOL.
        /// </summary>
        [DispId(48)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void enableCdsRedirect([In] bool enabled);
        /// <summary>
        /// Each of these four extern events corresponds to a method of the source interface.
        /// Subscribing to any of them sets up a sink on the native connection point.
        /// </summary>
        public virtual extern event _IEditStreamLiveUploadActionEvents_stateChangedEventHandler stateChanged;
        public virtual extern event _IEditStreamLiveUploadActionEvents_waitingForDraftEventHandler waitingForDraft;
        public virtual extern event _IEditStreamLiveUploadActionEvents_draftAvailableEventHandler draftAvailable;
        public virtual extern event _IEditStreamLiveUploadActionEvents_jobReadyEventHandler jobReady;
    }

    /// <summary>
    /// EditStreamPropertyClass names no ComSourceInterfaces, so it raises no events and exposes
    /// only four getters.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("35720E80-4BAC-4E8E-A9C6-617EE847F688")]
    [ComImportAttribute()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class EditStreamPropertyClass : IEditStreamProperty, EditStreamProperty
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getName();
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern string getValue();
        /// <summary>
        /// GetEffectiveStreamTime and GetScope are capitalized differently from getName and
        /// getValue. Keep them exactly as they are, because they must match the interface members
        /// they implement.
        /// </summary>
        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int GetEffectiveStreamTime();
        [DispId(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern int GetScope();
    }

    /// <summary>
    /// HybridRecognizerConfigurationClass names no event source. It holds a local and a cloud
    /// configuration through set/get pairs, and adds rules through defineRule.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C7B332C2-6736-405A-B3A4-984DBAE31767")]
    [ComImportAttribute()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class HybridRecognizerConfigurationClass : IHybridRecognizerConfiguration, HybridRecognizerConfiguration
    {
        /// <summary>
        /// The configuration object is passed as an interface pointer;
        /// getLocalRecognizerConfiguration reads it back in the same way.
        /// </summary>
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setLocalRecognizerConfiguration([MarshalAs(UnmanagedType.Interface)] [In] LocalRecognizerConfiguration conf);
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern LocalRecognizerConfiguration getLocalRecognizerConfiguration();
        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setCloudRecognizerConfiguration([MarshalAs(UnmanagedType.Interface)] [In] CloudRecognizerConfiguration conf);
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern CloudRecognizerConfiguration getCloudRecognizerConfiguration();
        /// <summary>
        /// defineRule's parameters carry no [In], but by-value ints and floats only travel inward
        /// anyway, and scope is still marshaled as a BSTR.
        /// </summary>
        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void defineRule([MarshalAs(UnmanagedType.BStr)] string scope, int route, int maxDelayT, float confOverride);
    }

    /// <summary>
    /// FDual makes the interface callable both through its vtable and through IDispatch. A
    /// ComImport interface binds by vtable slot order, so reordering, inserting or removing members
    /// breaks calls even when the names still match. FNonExtensible means no members are added at
    /// run time.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [Guid("192EC340-8E4C-4CAE-9FCA-485CB6919C5E")]
    [ComImport]
    public interface IAction
    {
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        string getActionId();
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        string getAudioCreateTime();
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        string getFinalizedTime();
        /// <summary>
        /// The state is a raw int whose values are defined by the native implementation.
        /// </summary>
        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        int getState();
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        string getFailureReason();
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        string getJobId();
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        string getDisplayName();
        [DispId(9)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        int getRetryCount();
        /// <summary>
        /// cancel, resetForContinue and abandon take no arguments. A failure HRESULT surfaces as an
        /// exception because PreserveSig is not set.
        /// </summary>
        [DispId(10)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void cancel();
        [DispId(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void resetForContinue();
        /// <summary>
        /// Implementing classes repeat this exact signature, including the marshaling attributes on
        /// audioData.
        /// </summary>
        [DispId(12)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void resetForRetry([MarshalAs(UnmanagedType.Interface)] [In] RecorderEventData audioData);
        [DispId(13)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void abandon();
        [DispId(14)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        int getActionType();
    }

    /// <summary>
    /// IAmeSpeechControl is another dual, non-extensible interface. As with IAction, its
    /// declaration order defines the vtable slots.
    /// </summary>
    [Guid("374D4532-51D4-4D79-A25B-2AD985260C72")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IAmeSpeechControl
    {
        /// <summary>
        /// cdsEditorCtrlDisp is marshaled as IDispatch, so the object passed must expose IDispatch.
        /// rec is passed as an AsyncRecognizer interface pointer.
        /// </summary>
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void connect([MarshalAs(UnmanagedType.Interface)] [In] AsyncRecognizer rec, [MarshalAs(UnmanagedType.IDispatch)] [In] object cdsEditorCtrlDisp);
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void disconnect();
        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void updateScreenContentGrammar();
        [DispId(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void execCommand([MarshalAs(UnmanagedType.BStr)] [In] string @string);
        /// <summary>
        /// setProperty and getProperty exchange name/value pairs as BSTRs; the native side decides
        /// which names are valid.
        /// </summary>
        [DispId(10)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void setProperty([MarshalAs(UnmanagedType.BStr)] [In] string propName, [MarshalAs(UnmanagedType.BStr)] [In] string propValue);
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        string getProperty([MarshalAs(UnmanagedType.BStr)] [In] string propName);
        /// <summary>
        /// startTime is a by-value int. result is passed as an AsyncResult interface pointer.
        /// </summary>
        [DispId(13)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void insertDictatedTextWithTimestamps([MarshalAs(UnmanagedType.Interface)] [In] AsyncResult result, [In] int startTime);
        /// <summary>
        /// The XML string, the result and the start time are all inbound and are passed in this
        /// fixed order.
        /// </summary>
        [DispId(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void insertNormalWithTimestamps([MarshalAs(UnmanagedType.BStr)] [In] string xmlString, [MarshalAs(UnmanagedType.Interface)] [In] AsyncResult result, [In] int startTime);
        [DispId(23)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void finalizeDocument();
        /// <summary>
        /// documentName is sent as a BSTR. The call returns nothing, and any failure is reported
        /// only through an exception.
        /// </summary>
        [DispId(24)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void initializeDocument([MarshalAs(UnmanagedType.BStr)] [In] string documentName);
        /// <summary>
        /// Here the parameter lacks [In], but a by-value interface parameter is marshaled inbound
        /// by default, so the behavior matches the other methods.
        /// </summary>
        [DispId(28)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void UpdateCaretPositionAfter([MarshalAs(UnmanagedType.Interface)] AsyncResult result);
    }
}
