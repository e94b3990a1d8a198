/*
 * Declares the coclass interfaces for the rest of the engine's objects. Each carries a CoClass
 * attribute, so writing new on the interface creates the named class through COM activation. Its
 * Guid is the interface identity the runtime uses when it casts the object. None declares members
 * of its own: methods come from the I-prefixed base, and the interfaces that also inherit an
 * _Event interface expose the engine's callbacks as .NET events.
 */
using System.Runtime.InteropServices;

namespace DorriNia
{
    /// <summary>
    /// Inherits _IAmeSpeechControlEvents_Event, so commandExecuted, commandFailed,
    /// textDictated_deprecated and performCorrection can be handled. Each of these callbacks passes
    /// this control and an AsyncResult.
    /// </summary>
    [ComImport, Guid("374D4532-51D4-4D79-A25B-2AD985260C72"), CoClass(typeof(AmeSpeechControlClass))]
    public interface AmeSpeechControl : IAmeSpeechControl, _IAmeSpeechControlEvents_Event
    {
    }

    /// <summary>
    /// Its events pass the job itself, so one handler can serve several jobs and tell them apart by
    /// the argument.
    /// </summary>
    [ComImport, Guid("8A94AFAF-8476-42D4-84A5-BE235EBA6DFD"), CoClass(typeof(CaptureJobClass))]
    public interface CaptureJob : ICaptureJob, _ICaptureJobEvents_Event
    {
    }

    /// <summary>
    /// Has no _Event base, so this type exposes methods only and no events.
    /// </summary>
    [ComImport, Guid("15F39005-8F63-4115-991A-31719DD24947"), CoClass(typeof(CaptureLoggerClass))]
    public interface CaptureLogger : ICaptureLogger
    {
    }

    [ComImport, Guid("4BD0C923-615E-4916-B617-F913CE1966EE"), CoClass(typeof(CaptureProcessorClass))]
    public interface CaptureProcessor : ICaptureProcessor
    {
    }

    /// <summary>
    /// Its events come from _ICaptureRecorderEvents_Event, whose callbacks do not pass the
    /// recorder. A handler therefore keeps its own reference to know which recorder fired.
    /// </summary>
    [ComImport, Guid("6DB5ADC4-BEE8-41E7-B62A-DD90F3610776"), CoClass(typeof(CaptureRecorderClass))]
    public interface CaptureRecorder : ICaptureRecorder, _ICaptureRecorderEvents_Event
    {
    }

    [ComImport, Guid("568FF438-FB67-40DC-BAEC-D66E80DD4FC2"), CoClass(typeof(CdsDocumentClass))]
    public interface CdsDocument : ICdsDocument
    {
    }

    [ComImport, Guid("AAAA0DA1-4317-4F8B-857F-AEBC9A5B9BCB"), CoClass(typeof(CiaeDocumentClass))]
    public interface CiaeDocument : ICiaeDocument
    {
    }

    [ComImport, Guid("6D11FB52-3E86-4844-A2E5-F07DFB6BA0E2"), CoClass(typeof(AudioConfigurationClass))]
    public interface AudioConfiguration : IAudioConfiguration
    {
    }

    [ComImport, Guid("587B9BFF-F547-4FC3-94ED-3BA7DA6C12EF"), CoClass(typeof(AudioEventSourceClass))]
    public interface AudioEventSource : IAudioEventSource, _IAudioEventSourceEvents_Event
    {
    }

    /// <summary>
    /// Takes its events from the shared _IActionEvents_Event, which has only stateChanged, while
    /// the live upload action below has its own four-event interface.
    /// </summary>
    [ComImport, Guid("3E14B6FF-1B21-46AA-B25A-D5BA5C87CC24"), CoClass(typeof(EditStreamBatchUploadActionClass))]
    public interface EditStreamBatchUploadAction : IEditStreamBatchUploadAction, _IActionEvents_Event
    {
    }

    [ComImport, Guid("86E01E86-266C-4A17-B5DF-46D40EBEDF03"), CoClass(typeof(EditStreamLiveUploadActionClass))]
    public interface EditStreamLiveUploadAction : IEditStreamLiveUploadAction, _IEditStreamLiveUploadActionEvents_Event
    {
    }

    [ComImport, Guid("2724A790-702E-4596-A929-B8BA5E6452D0"), CoClass(typeof(EditStreamPropertyClass))]
    public interface EditStreamProperty : IEditStreamProperty
    {
    }

    [ComImport, Guid("E4695260-873C-4661-AF7F-266948FD3E4D"), CoClass(typeof(HybridRecognizerConfigurationClass))]
    public interface HybridRecognizerConfiguration : IHybridRecognizerConfiguration
    {
    }

    [ComImport, Guid("4FDDB64E-3587-4389-AFE9-72E71422388C"), CoClass(typeof(InteractiveToolsClass))]
    public interface InteractiveTools : IInteractiveTools
    {
    }

    /// <summary>
    /// Its event base, _IRemoteStorageActionEvents_Event, gives stateChanged and audioStored.
    /// </summary>
    [ComImport, Guid("72A2EFCB-86BD-468E-802F-8A196DB1B2BD"), CoClass(typeof(RemoteStorageActionClass))]
    public interface RemoteStorageAction : IRemoteStorageAction, _IRemoteStorageActionEvents_Event
    {
    }

    [ComImport, Guid("AC00B276-E6B2-11DF-9983-E2E8DFD72085"), CoClass(typeof(ReplacementRuleClass))]
    public interface ReplacementRule : IReplacementRule
    {
    }

    [ComImport, Guid("DC5BE76D-C1CF-44FB-B692-DE7AD5C6A5E5"), CoClass(typeof(ServerConnectionFactoryClass))]
    public interface ServerConnectionFactory : IServerConnectionFactory
    {
    }

    [ComImport, Guid("1290A426-6D03-46F9-8964-7C1A01D3632D"), CoClass(typeof(SimulatedRecorderClass))]
    public interface SimulatedRecorder : ISimulatedRecorder
    {
    }

    /// <summary>
    /// SpeechMikeHandler and DeviceHandler inherit the same _IDeviceHandlerEvents_Event, so code
    /// handling keyPressed, deviceConnectionChange and codeScanned works with either.
    /// </summary>
    [ComImport, Guid("195C6BC8-C69D-418F-9559-64025AE1627F"), CoClass(typeof(SpeechMikeHandlerClass))]
    public interface SpeechMikeHandler : ISpeechMikeHandler, _IDeviceHandlerEvents_Event
    {
    }

    [ComImport, Guid("E99E04BF-EE45-4E59-AF87-7015FB0C94E9"), CoClass(typeof(StorageManagerClass))]
    public interface StorageManager : IStorageManager
    {
    }

    [ComImport, Guid("FF3A3D8E-BCBF-49F8-B22B-E7BBE9AA3B85"), CoClass(typeof(TestProfileClass))]
    public interface TestProfile : ITestProfile
    {
    }

    [ComImport, Guid("C9503104-9D3F-41AC-B8E1-F3DCE101E063"), CoClass(typeof(UserDescriptorClass))]
    public interface UserDescriptor : IUserDescriptor
    {
    }

    /// <summary>
    /// Shares _IActionEvents_Event with EditStreamBatchUploadAction; the live upload action's
    /// stateChanged callback passes an object of this type.
    /// </summary>
    [ComImport, Guid("192EC340-8E4C-4CAE-9FCA-485CB6919C5E"), CoClass(typeof(actionClass))]
    public interface action : IAction, _IActionEvents_Event
    {
    }

    [ComImport, Guid("06E8F5D0-8615-11DF-A4EE-0800200C9A66"), CoClass(typeof(endpointManagerClass))]
    public interface endpointManager : IEndpointManager
    {
    }

    [ComImport, Guid("D3D3B1D0-9D66-4070-AA80-7BC29774C7ED"), CoClass(typeof(jobControlClass))]
    public interface jobControl : IJobControl
    {
    }

    [ComImport, Guid("12DF0B5A-5D7D-4ADE-B208-4D83B3D55BEB"), CoClass(typeof(operationClass))]
    public interface operation : IOperation
    {
    }

    /// <summary>
    /// The factory's constructUserManager, changePassword, createUser and setPassword all take an
    /// object of this type as their first argument.
    /// </summary>
    [ComImport, Guid("8A1459D7-8232-47BD-AE86-B0177A69E226"), CoClass(typeof(serverConnectionClass))]
    public interface serverConnection : IServerConnection
    {
    }

    [ComImport, Guid("2B0D9BBE-70D3-44A8-ACF4-47E02841B733"), CoClass(typeof(CloudResourceManagerClass))]
    public interface CloudResourceManager : ICloudResourceManager
    {
    }

    /// <summary>
    /// Its events come through _ICloudServerProxyEvents_Event: a single propertyChanged callback
    /// that carries a path and error details instead of the proxy.
    /// </summary>
    [ComImport, Guid("D0692470-DC9A-45CC-A9F1-EE766814277E"), CoClass(typeof(CloudServerProxyClass))]
    public interface CloudServerProxy : ICloudServerProxy, _ICloudServerProxyEvents_Event
    {
    }

    [ComImport, Guid("27F39E54-BD12-11DF-9D5F-419FDFD72085"), CoClass(typeof(CorrectionActionClass))]
    public interface CorrectionAction : ICorrectionAction
    {
    }

    [ComImport, Guid("869E1B22-6E67-48E7-A83B-4AF1AD1639B9"), CoClass(typeof(DeviceHandlerClass))]
    public interface DeviceHandler : IDeviceHandler, _IDeviceHandlerEvents_Event
    {
    }

    [ComImport, Guid("C21D8AAF-6EB2-4103-9A29-CAC64169F1F5"), CoClass(typeof(DictationEngineInfoClass))]
    public interface DictationEngineInfo : IDictationEngineInfo
    {
    }

    [ComImport, Guid("09E8C509-3D71-4500-ACEE-8AADE8CDEEF2"), CoClass(typeof(DictationEngineQoSClass))]
    public interface DictationEngineQoS : IDictationEngineQoS
    {
    }

    /// <summary>
    /// Returned by the factory's constructLMWordTrainer2.
    /// </summary>
    [ComImport, Guid("04E4CED3-109E-428F-83D9-44AF55DB09DA"), CoClass(typeof(LMWordTrainerClass))]
    public interface LMWordTrainer : ILMWordTrainer
    {
    }

    [ComImport, Guid("6CA72936-C655-4DFF-AD30-0C70B15BE92C"), CoClass(typeof(LocalRecognizerConfigurationClass))]
    public interface LocalRecognizerConfiguration : ILocalRecognizerConfiguration
    {
    }

    [ComImport, Guid("656F1F13-B2F9-4A9E-B17C-3BB3AA16ABE3"), CoClass(typeof(ObjectIdClass))]
    public interface ObjectId : IObjectId
    {
    }

    [ComImport, Guid("150A3A1B-2AE4-4B5C-94C0-DB40A3EA84BF"), CoClass(typeof(PatientInfoClass))]
    public interface PatientInfo : IPatientInfo
    {
    }

    [ComImport, Guid("E6596996-E696-4A23-AB27-61B0C3151595"), CoClass(typeof(RecognizerDescriptorClass))]
    public interface RecognizerDescriptor : IRecognizerDescriptor
    {
    }

    /// <summary>
    /// The factory returns this from constructUserManager, and constructAsyncRecognizer and
    /// applyEffectiveSettings take it back.
    /// </summary>
    [ComImport, Guid("912DEFD6-9908-43AA-A5BF-E64DDC53BA18"), CoClass(typeof(UserManagerClass))]
    public interface UserManager : IUserManager
    {
    }

    [ComImport, Guid("D0692470-DC9A-45CC-A9F1-EE755814266A"), CoClass(typeof(UserProfileDescriptorClass))]
    public interface UserProfileDescriptor : IUserProfileDescriptor
    {
    }

    /// <summary>
    /// Returned by the factory's createUser and accepted by the recognizer's
    /// applyEffectiveSettings.
    /// </summary>
    [ComImport, Guid("DAAD5972-DD71-40C7-B6D9-866CCFC8AB69"), CoClass(typeof(UserSettingsClass))]
    public interface UserSettings : IUserSettings
    {
    }

    [ComImport, Guid("27CC3C88-D4AD-427B-AE84-C3497B53209D"), CoClass(typeof(UserWordClass))]
    public interface UserWord : IUserWord
    {
    }

    [ComImport, Guid("DC7A961E-8270-4810-963E-8331F1B8B24C"), CoClass(typeof(JobStatusClass))]
    public interface JobStatus : IJobStatus
    {
    }

    /// <summary>
    /// Its events from _IJobStorageManagerEvents_Event report jobs as CaptureJob objects, so the
    /// same job reference can then be watched through CaptureJob's own events.
    /// </summary>
    [ComImport, Guid("5432216D-DFAE-4F8A-BE0C-77728360DF50"), CoClass(typeof(JobStorageManagerClass))]
    public interface JobStorageManager : IJobStorageManager, _IJobStorageManagerEvents_Event
    {
    }
}
