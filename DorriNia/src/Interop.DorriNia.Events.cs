/*
 * Declares the COM event plumbing for the engine objects. Each event source has a dispatch
 * interface listing its callbacks by DispId, one delegate per callback with the same parameters,
 * and an _Event interface whose ComEventInterface attribute names that source interface and an
 * event provider type. The coclass interfaces inherit these _Event interfaces. Adding a handler to
 * one of their events makes the provider connect a sink to the engine object, and each engine
 * callback, matched by DispId, then invokes the attached delegates. The delegates are
 * ComVisible(false), so they exist only on the managed side.
 */
using System.Runtime.InteropServices;

namespace DorriNia
{
    /// <summary>
    /// Shared by the action and EditStreamBatchUploadAction coclass interfaces, so both raise
    /// stateChanged through the same source interface.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IActionEvents), typeof(_IActionEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IActionEvents_Event
    {
        event _IActionEvents_stateChangedEventHandler stateChanged;
    }

    /// <summary>
    /// Event source interface _IAmeSpeechControlEvents; the engine calls these by DispId.
    /// </summary>
    [ComImport, Guid("AAAA0DA1-E8AC-4A6F-9E5A-C726FAA1F116"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IAmeSpeechControlEvents
    {
        /// <summary>
        /// The engine fires these by DispId, not by name, so the numbers 1 to 4 have to stay as
        /// they are. Each callback passes the control that raised it and the AsyncResult behind the
        /// command.
        /// </summary>
        [PreserveSig, DispId(1)]
        void commandExecuted([In, MarshalAs(UnmanagedType.Interface)] AmeSpeechControl control, [In, MarshalAs(UnmanagedType.Interface)] AsyncResult result);
        /// <summary>
        /// The only callback here that adds a BSTR message beside the result.
        /// </summary>
        [PreserveSig, DispId(2)]
        void commandFailed([In, MarshalAs(UnmanagedType.Interface)] AmeSpeechControl control, [In, MarshalAs(UnmanagedType.Interface)] AsyncResult result, [In, MarshalAs(UnmanagedType.BStr)] string message);
        [PreserveSig, DispId(3)]
        void textDictated_deprecated([In, MarshalAs(UnmanagedType.Interface)] AmeSpeechControl control, [In, MarshalAs(UnmanagedType.Interface)] AsyncResult result);
        [PreserveSig, DispId(4)]
        void performCorrection([In, MarshalAs(UnmanagedType.Interface)] AmeSpeechControl control, [In, MarshalAs(UnmanagedType.Interface)] AsyncResult result);
    }

    /// <summary>
    /// Each delegate repeats the parameter list of its source method, because the event provider
    /// hands the callback's arguments to it. Changing one without the other breaks the forwarding.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IAmeSpeechControlEvents_commandExecutedEventHandler([In, MarshalAs(UnmanagedType.Interface)] AmeSpeechControl control, [In, MarshalAs(UnmanagedType.Interface)] AsyncResult result);

    [ComVisible(false)]
    public delegate void _IAmeSpeechControlEvents_commandFailedEventHandler([In, MarshalAs(UnmanagedType.Interface)] AmeSpeechControl control, [In, MarshalAs(UnmanagedType.Interface)] AsyncResult result, [In, MarshalAs(UnmanagedType.BStr)] string message);

    [ComVisible(false)]
    public delegate void _IAmeSpeechControlEvents_textDictated_deprecatedEventHandler([In, MarshalAs(UnmanagedType.Interface)] AmeSpeechControl control, [In, MarshalAs(UnmanagedType.Interface)] AsyncResult result);

    [ComVisible(false)]
    public delegate void _IAmeSpeechControlEvents_performCorrectionEventHandler([In, MarshalAs(UnmanagedType.Interface)] AmeSpeechControl control, [In, MarshalAs(UnmanagedType.Interface)] AsyncResult result);

    /// <summary>
    /// Inherited by AmeSpeechControl; this is how that object's four callbacks become .NET events.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IAmeSpeechControlEvents), typeof(_IAmeSpeechControlEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IAmeSpeechControlEvents_Event
    {
        event _IAmeSpeechControlEvents_commandExecutedEventHandler commandExecuted;
        event _IAmeSpeechControlEvents_commandFailedEventHandler commandFailed;
        event _IAmeSpeechControlEvents_textDictated_deprecatedEventHandler textDictated_deprecated;
        event _IAmeSpeechControlEvents_performCorrectionEventHandler performCorrection;
    }

    /// <summary>
    /// Event source interface _IAsyncRecognizerEvents; the engine calls these by DispId.
    /// </summary>
    [ComImport, Guid("BB4C6764-E8AF-4A6F-9E5A-C726FAA1F116"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IAsyncRecognizerEvents
    {
        /// <summary>
        /// Carries two bare ints besides the recognizer. Nothing in the binding gives them names or
        /// a range, so handlers read them as the engine sends them.
        /// </summary>
        [PreserveSig, DispId(1)]
        void recognizerStateChanged([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1, [In] int payload2, [In] int payload3);
        /// <summary>
        /// Passes only the recognizer, not the new state; a handler reads the state with
        /// getConnectionState.
        /// </summary>
        [PreserveSig, DispId(2)]
        void connectionStateChanged([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1);
        /// <summary>
        /// Delivers the finished AsyncResult; its getResultAlternatives holds the alternatives a
        /// handler reads.
        /// </summary>
        [PreserveSig, DispId(3)]
        void resultFinalized([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1, [In, MarshalAs(UnmanagedType.Interface)] AsyncResult payload2);
        [PreserveSig, DispId(4)]
        void speechDetected([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1);
        /// <summary>
        /// The string is a BSTR that the runtime turns into a managed string before the handler
        /// sees it.
        /// </summary>
        [PreserveSig, DispId(5)]
        void configurationError([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1, [In, MarshalAs(UnmanagedType.BStr)] string payload2);
        [PreserveSig, DispId(6)]
        void zeroSpeedVsAccuracy([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1, [In] bool payload2);
        [PreserveSig, DispId(7)]
        void audioMarkerReached([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1, [In, MarshalAs(UnmanagedType.BStr)] string payload2);
    }

    /// <summary>
    /// Same parameter list as recognizerStateChanged above; the delegates below follow their source
    /// methods one for one.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IAsyncRecognizerEvents_recognizerStateChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1, [In] int payload2, [In] int payload3);

    [ComVisible(false)]
    public delegate void _IAsyncRecognizerEvents_connectionStateChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1);

    [ComVisible(false)]
    public delegate void _IAsyncRecognizerEvents_resultFinalizedEventHandler([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1, [In, MarshalAs(UnmanagedType.Interface)] AsyncResult payload2);

    [ComVisible(false)]
    public delegate void _IAsyncRecognizerEvents_speechDetectedEventHandler([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1);

    [ComVisible(false)]
    public delegate void _IAsyncRecognizerEvents_configurationErrorEventHandler([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1, [In, MarshalAs(UnmanagedType.BStr)] string payload2);

    [ComVisible(false)]
    public delegate void _IAsyncRecognizerEvents_zeroSpeedVsAccuracyEventHandler([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1, [In] bool payload2);

    [ComVisible(false)]
    public delegate void _IAsyncRecognizerEvents_audioMarkerReachedEventHandler([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer payload1, [In, MarshalAs(UnmanagedType.BStr)] string payload2);

    /// <summary>
    /// Inherited by AsyncRecognizer and implemented by AsyncRecognizerClass, whose extern events
    /// are listed in the same order.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IAsyncRecognizerEvents), typeof(_IAsyncRecognizerEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IAsyncRecognizerEvents_Event
    {
        event _IAsyncRecognizerEvents_recognizerStateChangedEventHandler recognizerStateChanged;
        event _IAsyncRecognizerEvents_connectionStateChangedEventHandler connectionStateChanged;
        event _IAsyncRecognizerEvents_resultFinalizedEventHandler resultFinalized;
        event _IAsyncRecognizerEvents_speechDetectedEventHandler speechDetected;
        event _IAsyncRecognizerEvents_configurationErrorEventHandler configurationError;
        event _IAsyncRecognizerEvents_zeroSpeedVsAccuracyEventHandler zeroSpeedVsAccuracy;
        event _IAsyncRecognizerEvents_audioMarkerReachedEventHandler audioMarkerReached;
    }

    /// <summary>
    /// Event source interface _IAudioEventSourceEvents; the engine calls these by DispId.
    /// </summary>
    [ComImport, Guid("019F5516-4753-4545-AD9A-5538520952BC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IAudioEventSourceEvents
    {
        /// <summary>
        /// Each audio callback passes the source plus one number: an int for audioAlert and
        /// deviceStateChanged, and a float for audioLevel. The binding gives those numbers no unit
        /// or range.
        /// </summary>
        [PreserveSig, DispId(1)]
        void audioAlert([In, MarshalAs(UnmanagedType.Interface)] AudioEventSource payload1, [In] int payload2);
        [PreserveSig, DispId(2)]
        void deviceStateChanged([In, MarshalAs(UnmanagedType.Interface)] AudioEventSource payload1, [In] int payload2);
        [PreserveSig, DispId(3)]
        void audioLevel([In, MarshalAs(UnmanagedType.Interface)] AudioEventSource payload1, [In] float payload2);
    }

    [ComVisible(false)]
    public delegate void _IAudioEventSourceEvents_audioAlertEventHandler([In, MarshalAs(UnmanagedType.Interface)] AudioEventSource payload1, [In] int payload2);

    [ComVisible(false)]
    public delegate void _IAudioEventSourceEvents_deviceStateChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] AudioEventSource payload1, [In] int payload2);

    [ComVisible(false)]
    public delegate void _IAudioEventSourceEvents_audioLevelEventHandler([In, MarshalAs(UnmanagedType.Interface)] AudioEventSource payload1, [In] float payload2);

    /// <summary>
    /// Inherited by AudioEventSource.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IAudioEventSourceEvents), typeof(_IAudioEventSourceEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IAudioEventSourceEvents_Event
    {
        event _IAudioEventSourceEvents_audioAlertEventHandler audioAlert;
        event _IAudioEventSourceEvents_deviceStateChangedEventHandler deviceStateChanged;
        event _IAudioEventSourceEvents_audioLevelEventHandler audioLevel;
    }

    /// <summary>
    /// Event source interface _ICaptureJobEvents; the engine calls these by DispId.
    /// </summary>
    [ComImport, Guid("B2ECE3A0-0F34-404E-A15A-0D0DC5EEF9F4"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ICaptureJobEvents
    {
        /// <summary>
        /// Both callbacks pass only the job, so a handler reads any further state from the job
        /// object itself.
        /// </summary>
        [PreserveSig, DispId(1)]
        void jobStateChanged([In, MarshalAs(UnmanagedType.Interface)] CaptureJob job);
        [PreserveSig, DispId(2)]
        void retryCountExceeded([In, MarshalAs(UnmanagedType.Interface)] CaptureJob job);
    }

    [ComVisible(false)]
    public delegate void _ICaptureJobEvents_jobStateChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] CaptureJob job);

    [ComVisible(false)]
    public delegate void _ICaptureJobEvents_retryCountExceededEventHandler([In, MarshalAs(UnmanagedType.Interface)] CaptureJob job);

    [ComVisible(false), ComEventInterface(typeof(_ICaptureJobEvents), typeof(_ICaptureJobEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ICaptureJobEvents_Event
    {
        event _ICaptureJobEvents_jobStateChangedEventHandler jobStateChanged;
        event _ICaptureJobEvents_retryCountExceededEventHandler retryCountExceeded;
    }

    /// <summary>
    /// Event source interface _ICaptureRecorderEvents; the engine calls these by DispId.
    /// </summary>
    [ComImport, Guid("F32B4CF0-607A-4DDA-AFD6-B2E16FEF2E34"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ICaptureRecorderEvents
    {
        /// <summary>
        /// The only callback among these interfaces with no arguments at all. A handler shared by
        /// several recorders cannot tell from the call which one fired.
        /// </summary>
        [PreserveSig, DispId(1)]
        void audioInitialized();
        /// <summary>
        /// audioAvailable, audioFinalized and audioResumed pass a RecorderEventData, which declares
        /// no members. A handler can therefore only pass it on or cast it to another interface.
        /// </summary>
        [PreserveSig, DispId(2)]
        void audioAvailable([In, MarshalAs(UnmanagedType.Interface)] RecorderEventData data);
        [PreserveSig, DispId(3)]
        void audioFinalized([In, MarshalAs(UnmanagedType.Interface)] RecorderEventData data);
        /// <summary>
        /// Reports a cancel as an int error code plus BSTR details instead of a data object.
        /// </summary>
        [PreserveSig, DispId(4)]
        void audioCanceled([In] int error, [In, MarshalAs(UnmanagedType.BStr)] string errorDetails);
        [PreserveSig, DispId(5)]
        void audioResumed([In, MarshalAs(UnmanagedType.Interface)] RecorderEventData data);
    }

    /// <summary>
    /// Parameterless, matching audioInitialized.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICaptureRecorderEvents_audioInitializedEventHandler();

    [ComVisible(false)]
    public delegate void _ICaptureRecorderEvents_audioAvailableEventHandler([In, MarshalAs(UnmanagedType.Interface)] RecorderEventData data);

    [ComVisible(false)]
    public delegate void _ICaptureRecorderEvents_audioFinalizedEventHandler([In, MarshalAs(UnmanagedType.Interface)] RecorderEventData data);

    [ComVisible(false)]
    public delegate void _ICaptureRecorderEvents_audioCanceledEventHandler([In] int error, [In, MarshalAs(UnmanagedType.BStr)] string errorDetails);

    [ComVisible(false)]
    public delegate void _ICaptureRecorderEvents_audioResumedEventHandler([In, MarshalAs(UnmanagedType.Interface)] RecorderEventData data);

    /// <summary>
    /// Inherited by CaptureRecorder.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_ICaptureRecorderEvents), typeof(_ICaptureRecorderEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ICaptureRecorderEvents_Event
    {
        event _ICaptureRecorderEvents_audioInitializedEventHandler audioInitialized;
        event _ICaptureRecorderEvents_audioAvailableEventHandler audioAvailable;
        event _ICaptureRecorderEvents_audioFinalizedEventHandler audioFinalized;
        event _ICaptureRecorderEvents_audioCanceledEventHandler audioCanceled;
        event _ICaptureRecorderEvents_audioResumedEventHandler audioResumed;
    }

    /// <summary>
    /// Event source interface _ICloudServerProxyEvents; the engine calls these by DispId.
    /// </summary>
    [ComImport, Guid("BB4C6764-E8AF-4A6F-9E5A-C726FAA1F227"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ICloudServerProxyEvents
    {
        /// <summary>
        /// A single callback covers every property. propertyPath names the one that changed, an int
        /// error and BSTR details travel beside it, and hasChanges is a boolean; the proxy itself
        /// is not passed.
        /// </summary>
        [PreserveSig, DispId(1)]
        void propertyChanged([In, MarshalAs(UnmanagedType.BStr)] string propertyPath, [In] int error, [In, MarshalAs(UnmanagedType.BStr)] string errorDetails, [In] bool hasChanges);
    }

    [ComVisible(false)]
    public delegate void _ICloudServerProxyEvents_propertyChangedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string propertyPath, [In] int error, [In, MarshalAs(UnmanagedType.BStr)] string errorDetails, [In] bool hasChanges);

    [ComVisible(false), ComEventInterface(typeof(_ICloudServerProxyEvents), typeof(_ICloudServerProxyEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ICloudServerProxyEvents_Event
    {
        event _ICloudServerProxyEvents_propertyChangedEventHandler propertyChanged;
    }

    /// <summary>
    /// Event source interface _IDeviceHandlerEvents; the engine calls these by DispId.
    /// </summary>
    [ComImport, Guid("0BFF3422-9ADC-40B2-AEF5-B85B35028FF1"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IDeviceHandlerEvents
    {
        /// <summary>
        /// keyCode and down arrive together in one callback. No device reference is passed, so with
        /// several devices a handler cannot tell them apart from the arguments.
        /// </summary>
        [PreserveSig, DispId(1)]
        void keyPressed([In] int keyCode, [In] bool down);
        [PreserveSig, DispId(2)]
        void deviceConnectionChange([In] bool arg0);
        /// <summary>
        /// The scanned code comes as a BSTR turned into a managed string.
        /// </summary>
        [PreserveSig, DispId(3)]
        void codeScanned([In, MarshalAs(UnmanagedType.BStr)] string arg0);
    }

    [ComVisible(false)]
    public delegate void _IDeviceHandlerEvents_keyPressedEventHandler([In] int keyCode, [In] bool down);

    [ComVisible(false)]
    public delegate void _IDeviceHandlerEvents_deviceConnectionChangeEventHandler([In] bool arg0);

    [ComVisible(false)]
    public delegate void _IDeviceHandlerEvents_codeScannedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string arg0);

    /// <summary>
    /// Shared by SpeechMikeHandler and DeviceHandler.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IDeviceHandlerEvents), typeof(_IDeviceHandlerEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IDeviceHandlerEvents_Event
    {
        event _IDeviceHandlerEvents_keyPressedEventHandler keyPressed;
        event _IDeviceHandlerEvents_deviceConnectionChangeEventHandler deviceConnectionChange;
        event _IDeviceHandlerEvents_codeScannedEventHandler codeScanned;
    }

    /// <summary>
    /// Event source interface _IEditStreamLiveUploadActionEvents; the engine calls these by DispId.
    /// </summary>
    [ComImport, Guid("9F372400-B464-40F5-A868-29F016462BF2"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IEditStreamLiveUploadActionEvents
    {
        /// <summary>
        /// stateChanged passes the general action type, while the other three pass
        /// EditStreamLiveUploadAction. A handler that needs the live upload members casts the
        /// action it gets.
        /// </summary>
        [PreserveSig, DispId(1)]
        void stateChanged([In, MarshalAs(UnmanagedType.Interface)] action action);
        [PreserveSig, DispId(2)]
        void waitingForDraft([In, MarshalAs(UnmanagedType.Interface)] EditStreamLiveUploadAction action);
        /// <summary>
        /// draftAvailable and jobReady add a BSTR identifier, which the handler receives as a plain
        /// string.
        /// </summary>
        [PreserveSig, DispId(3)]
        void draftAvailable([In, MarshalAs(UnmanagedType.Interface)] EditStreamLiveUploadAction action, [In, MarshalAs(UnmanagedType.BStr)] string draftGuid);
        [PreserveSig, DispId(4)]
        void jobReady([In, MarshalAs(UnmanagedType.Interface)] EditStreamLiveUploadAction action, [In, MarshalAs(UnmanagedType.BStr)] string jobId);
    }

    [ComVisible(false)]
    public delegate void _IEditStreamLiveUploadActionEvents_stateChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] action action);

    [ComVisible(false)]
    public delegate void _IEditStreamLiveUploadActionEvents_waitingForDraftEventHandler([In, MarshalAs(UnmanagedType.Interface)] EditStreamLiveUploadAction action);

    [ComVisible(false)]
    public delegate void _IEditStreamLiveUploadActionEvents_draftAvailableEventHandler([In, MarshalAs(UnmanagedType.Interface)] EditStreamLiveUploadAction action, [In, MarshalAs(UnmanagedType.BStr)] string draftGuid);

    [ComVisible(false)]
    public delegate void _IEditStreamLiveUploadActionEvents_jobReadyEventHandler([In, MarshalAs(UnmanagedType.Interface)] EditStreamLiveUploadAction action, [In, MarshalAs(UnmanagedType.BStr)] string jobId);

    [ComVisible(false), ComEventInterface(typeof(_IEditStreamLiveUploadActionEvents), typeof(_IEditStreamLiveUploadActionEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IEditStreamLiveUploadActionEvents_Event
    {
        event _IEditStreamLiveUploadActionEvents_stateChangedEventHandler stateChanged;
        event _IEditStreamLiveUploadActionEvents_waitingForDraftEventHandler waitingForDraft;
        event _IEditStreamLiveUploadActionEvents_draftAvailableEventHandler draftAvailable;
        event _IEditStreamLiveUploadActionEvents_jobReadyEventHandler jobReady;
    }

    /// <summary>
    /// Event source interface _IJobStorageManagerEvents; the engine calls these by DispId.
    /// </summary>
    [ComImport, Guid("5432216D-DFAE-4F8A-BE0C-777283123F50"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IJobStorageManagerEvents
    {
        /// <summary>
        /// DorriNia.CaptureJob is written fully qualified but is the same CaptureJob type declared
        /// in this namespace.
        /// </summary>
        [PreserveSig, DispId(1)]
        void jobCreated([In, MarshalAs(UnmanagedType.Interface)] DorriNia.CaptureJob job);
        [PreserveSig, DispId(2)]
        void jobRemoved([In, MarshalAs(UnmanagedType.Interface)] DorriNia.CaptureJob job);
        [PreserveSig, DispId(3)]
        void retentionPeriodExceeded([In, MarshalAs(UnmanagedType.Interface)] DorriNia.CaptureJob job);
        /// <summary>
        /// The only callback in this interface without a job: it passes a BSTR message and a
        /// boolean flag.
        /// </summary>
        [PreserveSig, DispId(4)]
        void serializationError([In, MarshalAs(UnmanagedType.BStr)] string message, [In] bool flag);
    }

    [ComVisible(false)]
    public delegate void _IJobStorageManagerEvents_jobCreatedEventHandler([In, MarshalAs(UnmanagedType.Interface)] DorriNia.CaptureJob job);

    [ComVisible(false)]
    public delegate void _IJobStorageManagerEvents_jobRemovedEventHandler([In, MarshalAs(UnmanagedType.Interface)] DorriNia.CaptureJob job);

    [ComVisible(false)]
    public delegate void _IJobStorageManagerEvents_retentionPeriodExceededEventHandler([In, MarshalAs(UnmanagedType.Interface)] DorriNia.CaptureJob job);

    [ComVisible(false)]
    public delegate void _IJobStorageManagerEvents_serializationErrorEventHandler([In, MarshalAs(UnmanagedType.BStr)] string message, [In] bool flag);

    [ComVisible(false), ComEventInterface(typeof(_IJobStorageManagerEvents), typeof(_IJobStorageManagerEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IJobStorageManagerEvents_Event
    {
        event _IJobStorageManagerEvents_jobCreatedEventHandler jobCreated;
        event _IJobStorageManagerEvents_jobRemovedEventHandler jobRemoved;
        event _IJobStorageManagerEvents_retentionPeriodExceededEventHandler retentionPeriodExceeded;
        event _IJobStorageManagerEvents_serializationErrorEventHandler serializationError;
    }

    /// <summary>
    /// Event source interface _IRemoteStorageActionEvents; the engine calls these by DispId.
    /// </summary>
    [ComImport, Guid("9F372400-B464-40F5-A868-29F016462BF3"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IRemoteStorageActionEvents
    {
        /// <summary>
        /// The parameter is named state but typed as action, so a handler receives an action
        /// object, not a state value.
        /// </summary>
        [PreserveSig, DispId(1)]
        void stateChanged([In, MarshalAs(UnmanagedType.Interface)] action state);
        /// <summary>
        /// Passes the RemoteStorageAction that raised it, unlike stateChanged, which passes the
        /// general action type.
        /// </summary>
        [PreserveSig, DispId(2)]
        void audioStored([In, MarshalAs(UnmanagedType.Interface)] RemoteStorageAction storageAction);
    }

    [ComVisible(false)]
    public delegate void _IRemoteStorageActionEvents_audioStoredEventHandler([In, MarshalAs(UnmanagedType.Interface)] RemoteStorageAction storageAction);

    /// <summary>
    /// Inherited by RemoteStorageAction, exposing stateChanged and audioStored as events.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_IRemoteStorageActionEvents), typeof(_IRemoteStorageActionEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IRemoteStorageActionEvents_Event
    {
        event _IRemoteStorageActionEvents_stateChangedEventHandler stateChanged;
        event _IRemoteStorageActionEvents_audioStoredEventHandler audioStored;
    }

    /// <summary>
    /// Exposes transferTaskStarted and transferTaskFinished as events for _ITransferTaskListener
    /// through the event provider named in its attribute.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_ITransferTaskListener), typeof(_ITransferTaskListener_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ITransferTaskListener_Event
    {
        event _ITransferTaskListener_transferTaskStartedEventHandler transferTaskStarted;
        event _ITransferTaskListener_transferTaskFinishedEventHandler transferTaskFinished;
    }
}
