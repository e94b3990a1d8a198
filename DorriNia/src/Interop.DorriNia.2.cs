/*
 * Declares the COM interop bindings through which managed code drives a native capture component:
 * a processor that exposes the current job and hands out a recorder, jobs that carry identifiers,
 * timestamps, user properties, actions and patient data, a logger, and small stream and document
 * interfaces. Each interface is dual, so calls on a cast reference go through the vtable in
 * declaration order, and the DispId serves late-bound IDispatch callers. Members must therefore
 * keep both their present order and their ids. Method bodies are supplied by the runtime COM
 * marshaler, which converts strings to and from BSTR and bool to VARIANT_BOOL, and each Guid is
 * the IID used when a COM object is cast to the interface.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorriNia
{
    /// <summary>
    /// This interface provides access to the information about Capture job. Namely
    /// - job identifier
    /// - job properties (user-data)
    /// </summary>
    [ComImport]
    [Guid("8A94AFAF-8476-42D4-84A5-BE235EBA6DFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICaptureJob
    {
        /// <summary>
        /// The ids in this interface are not contiguous (2 to 4, 24 and 25 are skipped), so a
        /// DispId cannot be derived from a member's position and must be copied exactly when
        /// members are added or reordered.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getAudioCreateTime();
        /// <summary>
        /// The result is a VARIANT unpacked into object, so its managed type is whatever the native
        /// side stores in it; callers must test the runtime type before casting.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object listProperties();
        /// <summary>
        /// setProperty and getProperty pass the property name as a BSTR, and a null managed string
        /// is marshaled as a null BSTR rather than an empty one.
        /// </summary>
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void setProperty([In][MarshalAs(UnmanagedType.BStr)] string name, [In][MarshalAs(UnmanagedType.BStr)] string value);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getProperty([In][MarshalAs(UnmanagedType.BStr)] string name);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getJobId();
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getAuthorId();
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        void setAuthorId([In][MarshalAs(UnmanagedType.BStr)] string id);
        /// <summary>
        /// The state comes back as a raw int with no enumeration in this declaration, so its values
        /// are only comparable against codes kept in agreement with the native side.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        int getState();
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getCompleteTime();
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getDataCompleteTime();
        /// <summary>
        /// getActionN supplies the count used to bound the idx passed to getAction; the index base
        /// is fixed by the native implementation, not by this signature.
        /// </summary>
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        int getActionN();
        /// <summary>
        /// The returned interface pointer is wrapped by the runtime in a callable wrapper typed as
        /// action.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        action getAction([In] int idx);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getExternalId();
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
        void setExternalId([In][MarshalAs(UnmanagedType.BStr)] string externalId);
        [DispId(18), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getWorktype();
        [DispId(19), MethodImpl(MethodImplOptions.InternalCall)]
        void setWorktype([In][MarshalAs(UnmanagedType.BStr)] string worktype);
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
        int getRetryCount();
        [DispId(21), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getReportId();
        [DispId(22), MethodImpl(MethodImplOptions.InternalCall)]
        void setReportId([In][MarshalAs(UnmanagedType.BStr)] string id);
        [DispId(23), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getJsmId();
        [DispId(26), MethodImpl(MethodImplOptions.InternalCall)]
        void interrupt();
        /// <summary>
        /// setPatientInfo and getPatientInfo exchange the PatientInfo object as an interface
        /// pointer marshaled by the runtime.
        /// </summary>
        [DispId(27), MethodImpl(MethodImplOptions.InternalCall)]
        void setPatientInfo([In][MarshalAs(UnmanagedType.Interface)] PatientInfo info);
        [DispId(28), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        PatientInfo getPatientInfo();
        [DispId(29), MethodImpl(MethodImplOptions.InternalCall)]
        void abandon();
    }
    /// <summary>
    /// The three enableLogging methods choose where output goes (environment, plain file or
    /// encrypted file), while writeLine2 and setLogThreshold carry the level as a plain int whose
    /// scale is not declared here.
    /// </summary>
    [ComImport]
    [Guid("15F39005-8F63-4115-991A-31719DD24947")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICaptureLogger
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void enableLoggingByEnvironment();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void enableLoggingByFile([MarshalAs(UnmanagedType.BStr)] string logFile);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void writeLine([In][MarshalAs(UnmanagedType.BStr)] string line);
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void writeLine2([In][MarshalAs(UnmanagedType.BStr)] string line, [In] int level);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void setLogThreshold([In] int level);
        /// <summary>
        /// The key and iv travel as BSTR strings, so their encoding and required lengths are fixed
        /// by the native side rather than by this signature.
        /// </summary>
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void enableLoggingByEncryptedFile([In][MarshalAs(UnmanagedType.BStr)] string logFile, [In][MarshalAs(UnmanagedType.BStr)] string encryptionKey, [In][MarshalAs(UnmanagedType.BStr)] string iv);
    }
    /// <summary>
    /// Jobs move through this interface as CaptureJob interface pointers: the current job can be
    /// read, set, interrupted, continued, recovered or abandoned, and getRecorder exposes the
    /// recorder.
    /// </summary>
    [ComImport]
    [Guid("4BD0C923-615E-4916-B617-F913CE1966EE")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICaptureProcessor
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void abort();
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CaptureJob getCurrentJob();
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CaptureJob interruptJob();
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void continueJob([In][MarshalAs(UnmanagedType.Interface)] CaptureJob job);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void recoverJob([In][MarshalAs(UnmanagedType.Interface)] CaptureJob job);
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CaptureRecorder getRecorder();
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void setCurrentJob([In][MarshalAs(UnmanagedType.Interface)] CaptureJob job);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void abandonJob();
        /// <summary>
        /// useJobStorageManager2 has the same signature as useJobStorageManager plus a createWav
        /// flag.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        void useJobStorageManager([In][MarshalAs(UnmanagedType.Interface)] JobStorageManager jsm);
        /// <summary>
        /// The loadJob methods return a raw int status whose meaning is not declared here;
        /// loadJobFromFile3 adds recover and append flags, each marshaled as VARIANT_BOOL.
        /// </summary>
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        int loadJobFromFile2([In][MarshalAs(UnmanagedType.Interface)] CaptureJob job, [In][MarshalAs(UnmanagedType.BStr)] string esFile);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        int loadJobFromFile3([In][MarshalAs(UnmanagedType.Interface)] CaptureJob job, [In][MarshalAs(UnmanagedType.BStr)] string esFile, [In] bool recover, [In] bool append);
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        void useJobStorageManager2([In][MarshalAs(UnmanagedType.Interface)] JobStorageManager jsm, [In] bool createWav);
        /// <summary>
        /// esStream is typed only as IUnknown, so any COM object can be passed and the runtime
        /// hands over its IUnknown pointer.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        int loadJobFromStream([In][MarshalAs(UnmanagedType.Interface)] CaptureJob job, [In][MarshalAs(UnmanagedType.IUnknown)] object esStream, [In] bool append);
        /// <summary>
        /// Returns a job as interruptJob does, with a saveEdits flag marshaled as VARIANT_BOOL.
        /// </summary>
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CaptureJob interruptJobWithEdits([In] bool saveEdits);
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CaptureJob saveJobEditPoint();
    }
    /// <summary>
    /// This interface gets/retrieves access to the recording.
    /// </summary>
    [ComImport]
    [Guid("6DB5ADC4-BEE8-41E7-B62A-DD90F3610776")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICaptureRecorder
    {
        /// <summary>
        /// getCurrentPos, setCurrentPos and getMaxPos all use int, so positions are limited to the
        /// Int32 range at this layer.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        int getState();
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        int getCurrentPos();
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void setCurrentPos([In] int pos);
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        int getMaxPos();
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        void setUseCompression([In] bool compress);
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        bool isUseCompression();
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        void abort();
        /// <summary>
        /// Same parameters as addProperty except timeUtc, which is an 8-byte double here and a
        /// 4-byte int there; an int argument passed here is silently widened by C# to double.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        void addPropertyAbsolute([In][MarshalAs(UnmanagedType.BStr)] string name, [In][MarshalAs(UnmanagedType.BStr)] string data, [In] bool local, [In] double timeUtc, [In] bool robust);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        void addProperty([In][MarshalAs(UnmanagedType.BStr)] string name, [In][MarshalAs(UnmanagedType.BStr)] string data, [In] bool local, [In] int timeUtc, [In] bool robust);
        /// <summary>
        /// Like listProperties on the job, the VARIANT result arrives as object and needs a runtime
        /// type check before use.
        /// </summary>
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getProperties();
        [DispId(24), MethodImpl(MethodImplOptions.InternalCall)]
        void concludeRecording();
        /// <summary>
        /// The recording type is a raw int, so valid values are not checked before the call reaches
        /// native code.
        /// </summary>
        [DispId(25), MethodImpl(MethodImplOptions.InternalCall)]
        void startRecording([In] int recordingType);
        [DispId(26), MethodImpl(MethodImplOptions.InternalCall)]
        void stopPlayback();
        [DispId(27), MethodImpl(MethodImplOptions.InternalCall)]
        void startPlayback();
        [DispId(28), MethodImpl(MethodImplOptions.InternalCall)]
        void stopRecording();
        /// <summary>
        /// rePosition and startPlayback2 both take speed as a 4-byte float.
        /// </summary>
        [DispId(29), MethodImpl(MethodImplOptions.InternalCall)]
        void rePosition([In] float speed);
        [DispId(30), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AudioEventSource getAudioEventSource();
        /// <summary>
        /// quality and complexity are passed unchecked as ints; any range applies only on the
        /// native side.
        /// </summary>
        [DispId(33), MethodImpl(MethodImplOptions.InternalCall)]
        void setCompressionParameters([In] int quality, [In] int complexity);
        [DispId(34), MethodImpl(MethodImplOptions.InternalCall)]
        void setRecordingStartSound([In][MarshalAs(UnmanagedType.BStr)] string baseDir);
        [DispId(35), MethodImpl(MethodImplOptions.InternalCall)]
        void setRecordingStopSound([In][MarshalAs(UnmanagedType.BStr)] string baseDir);
        [DispId(36), MethodImpl(MethodImplOptions.InternalCall)]
        void setRecordingIndicators([In] bool startSound, [In] bool stopSound);
        [DispId(39), MethodImpl(MethodImplOptions.InternalCall)]
        void startPlayback2([In] float speed);
        [DispId(40), MethodImpl(MethodImplOptions.InternalCall)]
        void setRecordingSoundLength([In] int lengthInMs);
    }
    /// <summary>
    /// A single-member interface whose available call reports an int count.
    /// </summary>
    [ComImport]
    [Guid("AAAA0DA1-6ECB-4A8D-917D-828510E924C6")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICaptureStream
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        int available();
    }
    /// <summary>
    /// Attribute order here differs from the other interfaces but has no effect; only the Guid,
    /// interface type and member order matter to the runtime.
    /// </summary>
    [ComImport]
    [Guid("568FF438-FB67-40DC-BAEC-D66E80DD4FC2")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICdsDocument
    {
        /// <summary>
        /// The object id is passed in both directions as an ObjectId interface pointer, while
        /// content travels as a BSTR.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ObjectId getObjectId();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void setObjectId([In][MarshalAs(UnmanagedType.Interface)] ObjectId oid);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getContent();
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void setContent([In][MarshalAs(UnmanagedType.BStr)] string content);
    }
    [ComImport]
    [Guid("AAAA0DA1-4317-4F8B-857F-AEBC9A5B9BCB")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICiaeDocument
    {
        /// <summary>
        /// The audio stream comes back as a bare IUnknown in object, so the caller must cast it to
        /// the interface it needs, and the format string is passed through unchecked.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object getAudioStream([In][MarshalAs(UnmanagedType.BStr)] string format);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getCdaXml();
    }
}
