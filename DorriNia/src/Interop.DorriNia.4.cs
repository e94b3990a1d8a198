/*
 * Declares managed views of native COM interfaces so .NET code can call into a native component
 * through runtime-callable wrappers. Each interface is matched to its native counterpart by its
 * Guid and by the order of its members, which sets the vtable slot order after the IDispatch
 * methods; DispId values matter only for late-bound calls. Strings cross as BSTRs, and object
 * arguments and results cross as interface pointers. No method sets PreserveSig, so a failing
 * HRESULT from the native side surfaces as an exception rather than a return code. The interfaces
 * share no state in this code; any state lives in the native objects behind them.
 */
namespace DorriNia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// TypeLibType 4160 is FDispatchable plus FDual, and with no InterfaceType attribute the
    /// runtime treats the interface as dual, so early-bound calls use vtable slots that start after
    /// IUnknown and IDispatch. Casting a COM object to this type runs QueryInterface with the Guid
    /// below, and an object lacking that IID throws InvalidCastException.
    /// </summary>
    [ComImport()]
    [Guid("3E14B6FF-1B21-46AA-B25A-D5BA5C87CC24")]
    [TypeLibType(((short)(4160)))]
    public interface IEditStreamBatchUploadAction : IAction
    {
        
        /// <summary>
        /// A ComImport interface's vtable holds only the members it declares itself, not those of
        /// the base interfaces it lists, so every method here must stay in the native slot order.
        /// Inserting, removing or reordering one shifts every later slot and makes callers reach
        /// the wrong native method.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getActionId();
        
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getAudioCreateTime();
        
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getFinalizedTime();
        
        /// <summary>
        /// The state is returned as a plain int; no enum maps its values on the managed side, so
        /// any meaning comes from the native implementation.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getState();
        
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getFailureReason();
        
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getJobId();
        
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getDisplayName();
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getRetryCount();
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void cancel();
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void resetForContinue();
        
        /// <summary>
        /// The recorder data goes in as an interface pointer, so the native side works on the
        /// caller's COM object itself rather than on a marshalled copy.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void resetForRetry(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    RecorderEventData audioData);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void abandon();
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getActionType();
        
        /// <summary>
        /// DispIds jump from 14 to 21 here. Gaps do not affect early-bound calls, which go by slot
        /// order, but a late-bound caller that invokes members by DispId depends on these exact
        /// numbers.
        /// </summary>
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setExternalId(
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string externalId);
        
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setAuthorId(
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string authorId);
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setupComplete();
        
        [DispId(24)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getMediaId();
        
        /// <summary>
        /// All four strings are marshalled as BSTRs that are allocated for the call and released
        /// afterwards, and a null managed string is sent as a null BSTR. The returned BSTR is
        /// copied into a managed string and then freed by the marshaller.
        /// </summary>
        [DispId(25)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string uploadFile(
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string fileName, 
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string externalId, 
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string formatCode, 
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string qualityCode);
        
        /// <summary>
        /// The config comes back as an interface pointer wrapped in a runtime-callable wrapper,
        /// which keeps a COM reference until it is released or collected.
        /// </summary>
        [DispId(26)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        EditStreamBatchUploadActionConfig getConfig();
        
        [DispId(27)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getAuthorId();
        
        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setTransferTimeout(
                    [In()]
                    int timeoutMs);
    }
    
    /// <summary>
    /// This interface uses the same dual, dispatchable layout as the batch interface but has its
    /// own Guid and slot list. The members match the batch interface in name and DispId only up to
    /// DispId 14. After that the two diverge, so even setupComplete (DispId 23 against 30) and
    /// getConfig (26 against 34) differ, and neither interface can stand in for the other.
    /// </summary>
    [ComImport()]
    [Guid("86E01E86-266C-4A17-B5DF-46D40EBEDF03")]
    [TypeLibType(((short)(4160)))]
    public interface IEditStreamLiveUploadAction : IAction
    {
        
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getActionId();
        
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getAudioCreateTime();
        
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getFinalizedTime();
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getState();
        
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getFailureReason();
        
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getJobId();
        
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getDisplayName();
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getRetryCount();
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void cancel();
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void resetForContinue();
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void resetForRetry(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    RecorderEventData audioData);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void abandon();
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getActionType();
        
        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setInitialDocument(
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string cdaDocumentString);
        
        [DispId(27)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getDraft();
        
        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setJobDefinition(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    CaptureJob job);
        
        [DispId(29)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getCdsJobId();
        
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setupComplete();
        
        /// <summary>
        /// By default for COM interop, the bool result is marshalled as a VARIANT_BOOL. Both ints
        /// are passed by value, and the managed declaration applies no range check to them.
        /// </summary>
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool checkServer(
                    [In()]
                    int retry, 
                    [In()]
                    int intervalMs);
        
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int estimateDraftAvailabilityMs();
        
        [DispId(33)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getExternalId();
        
        [DispId(34)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        EditStreamLiveUploadActionConfig getConfig();
        
        [DispId(35)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        float getDraftQuality();
        
        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setDraftTimeout(
                    [In()]
                    int timeoutMs);
        
        [DispId(41)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setJobIdTimeout(
                    [In()]
                    int timeoutMs);
        
        [DispId(42)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string prepareSession(
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string externalId, 
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string authorId);
        
        [DispId(43)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getCommunicationStatus();
        
        [DispId(44)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getErrorCode();
        
        [DispId(45)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getErrorDetail();
        
        /// <summary>
        /// This method takes the same arguments as checkServer plus an account string and occupies
        /// its own later slot. That leaves checkServer in place, and removing checkServer would
        /// shift this slot and every slot after it.
        /// </summary>
        [DispId(46)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool checkServer2(
                    [In()]
                    int retry, 
                    [In()]
                    int intervalMs, 
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string accountId);
        
        [DispId(47)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getLiveActionEndpoint(
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string oid);
        
        /// <summary>
        /// The flag crosses as a VARIANT_BOOL by default, so true is sent as -1 and false as 0.
        /// </summary>
        [DispId(48)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void enableCdsRedirect(
                    [In()]
                    bool enabled);
    }
    
    /// <summary>
    /// A read-only view of a property, with a string name, a string value, an int stream time and
    /// an int scope, each read through its own getter. As with the other interfaces, the order of
    /// these members fixes the vtable.
    /// </summary>
    [ComImport()]
    [Guid("2724A790-702E-4596-A929-B8BA5E6452D0")]
    [TypeLibType(((short)(4160)))]
    public interface IEditStreamProperty
    {
        
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getName();
        
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getValue();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetEffectiveStreamTime();
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetScope();
    }
    
    /// <summary>
    /// This interface resembles IEditStreamProperty, but its members come in a different order, it
    /// exposes content rather than a value, and its stream time is unsigned. The two interfaces
    /// therefore cannot be swapped even where their getter names match.
    /// </summary>
    [ComImport()]
    [Guid("AAAA0DA1-44F9-4A13-92D7-87F8A0C60086")]
    [TypeLibType(((short)(4160)))]
    public interface IEmbeddedProperty
    {
        
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getName();
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetScope();
        
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getContent();
        
        /// <summary>
        /// The stream time is returned as a uint, unlike the int getter of the same name on
        /// IEditStreamProperty. Values above int.MaxValue fit only here, so converting between the
        /// two needs an explicit check.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        uint GetEffectiveStreamTime();
    }
    
    /// <summary>
    /// TypeLibType 4288 adds FNonExtensible to FDispatchable and FDual, which marks the member set
    /// as fixed for late-bound callers.
    /// </summary>
    [ComImport()]
    [Guid("06E8F5D0-8615-11DF-A4EE-0800200C9A66")]
    [TypeLibType(((short)(4288)))]
    public interface IEndpointManager
    {
        
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void resolve();
        
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getCdsServerEndpoint(
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string oid);
        
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getCdsProxyEndpoint();
    }
    
    /// <summary>
    /// A local and a cloud recognizer configuration are held through paired setters and getters,
    /// and each configuration object is passed as an interface pointer.
    /// </summary>
    [ComImport()]
    [Guid("E4695260-873C-4661-AF7F-266948FD3E4D")]
    [TypeLibType(((short)(4160)))]
    public interface IHybridRecognizerConfiguration
    {
        
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setLocalRecognizerConfiguration(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    LocalRecognizerConfiguration conf);
        
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        LocalRecognizerConfiguration getLocalRecognizerConfiguration();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setCloudRecognizerConfiguration(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    CloudRecognizerConfiguration conf);
        
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        CloudRecognizerConfiguration getCloudRecognizerConfiguration();
        
        /// <summary>
        /// These parameters carry no [In] attribute, but by-value arguments are in-only by default,
        /// so they marshal the same way as the [In] parameters elsewhere: the scope as a BSTR, the
        /// two ints by value and the float as a 4-byte single.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void defineRule(
                    [MarshalAs(UnmanagedType.BStr)]
                    string scope, 
                    int route, 
                    int maxDelayT, 
                    float confOverride);
    }
    
    [ComImport()]
    [Guid("4FDDB64E-3587-4389-AFE9-72E71422388C")]
    [TypeLibType(((short)(4288)))]
    public interface IInteractiveTools
    {
        
        /// <summary>
        /// Both arguments are in-only: the settings object goes as an interface pointer and the XML
        /// as a BSTR.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAccountRules(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    UserSettings UserSettings, 
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string DocumentModelXml);
    }
    
    /// <summary>
    /// Job identifiers travel as ObjectId interface pointers. constructObjectId produces an
    /// ObjectId from a string and getJobId produces one from an external id, and
    /// saveEditedDocument, finalizeJob, cancelJob and getStatus all take an ObjectId.
    /// </summary>
    [ComImport()]
    [Guid("D3D3B1D0-9D66-4070-AA80-7BC29774C7ED")]
    [TypeLibType(((short)(4160)))]
    public interface IJobControl
    {
        
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string getServiceVersion();
        
        /// <summary>
        /// Both arguments are in-only interface pointers, and the ObjectId result arrives as a
        /// separate wrapped reference. constructCdsDocument returns the CdsDocument type this
        /// method takes.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ObjectId saveEditedDocument(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    ObjectId jobId, 
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    CdsDocument report);
        
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ObjectId finalizeJob(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    ObjectId jobId);
        
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ObjectId getJobId(
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string externalId);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void cancelJob(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    ObjectId jobId);
        
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        JobStatus getStatus(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    ObjectId jobId);
        
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        CdsDocument constructCdsDocument();
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setMethodTimeout(
                    [In()]
                    int timeout);
        
        /// <summary>
        /// The job id goes in as a BSTR and comes back as an ObjectId interface pointer, the form
        /// the other job methods expect.
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ObjectId constructObjectId(
                    [MarshalAs(UnmanagedType.BStr)]
                    [In()]
                    string jobId);
    }
    
    /// <summary>
    /// Paired getters and setters cover a job id, a document id, a state and an expected quality.
    /// The state is a raw int and the quality a float, and the managed declaration enforces no
    /// range on either.
    /// </summary>
    [ComImport()]
    [Guid("DC7A961E-8270-4810-963E-8331F1B8B24C")]
    [TypeLibType(((short)(4160)))]
    public interface IJobStatus
    {
        
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ObjectId getJobId();
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setJobId(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    ObjectId jobId);
        
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        ObjectId getDocumentId();
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setDocumentId(
                    [MarshalAs(UnmanagedType.Interface)]
                    [In()]
                    ObjectId docId);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        int getState();
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setState(
                    [In()]
                    int state);
        
        /// <summary>
        /// The expected quality crosses as a 4-byte single in both the getter and the setter.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        float getExpectedQuality();
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setExpectedQuality(
                    [In()]
                    float quality);
    }
}
