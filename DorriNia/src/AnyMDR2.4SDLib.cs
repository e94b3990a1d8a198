/*
 * Declares managed wrappers for six COM classes so .NET code can create them with new and call
 * into them: a capture job, a logger, a processor, a recorder and two document classes. Each class
 * is marked ComImport with a class id, so the runtime activates the registered COM object, and
 * every extern member is forwarded to that object instead of having a managed body. Strings cross
 * as BSTRs, object-typed values as VARIANTs or IUnknown pointers, and the other classes as COM
 * interface pointers. The processor hands out CaptureJob and CaptureRecorder values and takes jobs
 * back through its continue, recover, set and load methods, while the job and the recorder raise
 * events through COM connection points.
 */
namespace DorriNia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterface None stops the runtime from generating a class interface, so members are
    /// reached only through the listed interfaces. The ComSourceInterfaces string is a
    /// null-separated list ended by a double null, and here it names exactly one event interface,
    /// which the two events at the end of the class are wired to.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("3B08FCCA-A81D-42B1-95A9-497FCB388F7C"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("DorriNia._ICaptureJobEvents\0\0")]
    public class CaptureJobClass : ICaptureJob, CaptureJob, _ICaptureJobEvents_Event
    {
        /// <summary>
        /// extern with MethodImplOptions.InternalCall means the runtime performs the call on the
        /// COM object; the BSTR it returns is copied into a managed string.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getAudioCreateTime();
        /// <summary>
        /// UnmanagedType.Struct on an object return means a VARIANT, so the managed type of the
        /// result depends on what the COM side puts in it, and callers must inspect or cast it.
        /// </summary>
        [DispId(5)][return: MarshalAs(UnmanagedType.Struct)][MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object listProperties();
        /// <summary>
        /// Name and value both travel as BSTRs; getProperty on the next member reads a value back
        /// by the same name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void setProperty([In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string value);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getProperty([MarshalAs(UnmanagedType.BStr), In] string name);
        [DispId(8)][return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getJobId();
        [return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern string getAuthorId();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern void setAuthorId([MarshalAs(UnmanagedType.BStr), In] string id);
        /// <summary>
        /// The state is a plain int whose values are defined by the COM object, not by any enum
        /// here.
        /// </summary>
        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getState();
        [return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern string getCompleteTime();
        [return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern string getDataCompleteTime();
        /// <summary>
        /// getActionN gives the count that callers use together with getAction below to walk the
        /// job's actions by index.
        /// </summary>
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getActionN();
        /// <summary>
        /// The returned interface pointer is wrapped in a runtime callable wrapper typed as action.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)][DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern action getAction([In] int idx);
        /// <summary>
        /// From here the DispIds are written in hex: 0x10 is 16 and follows 15 above, and the plain
        /// 20 further down equals 0x14, so 0x13, 20 and 0x15 are consecutive ids.
        /// </summary>
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getExternalId();
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setExternalId([MarshalAs(UnmanagedType.BStr), In] string externalId);
        [DispId(0x12)][return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getWorktype();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        public virtual extern void setWorktype([In, MarshalAs(UnmanagedType.BStr)] string worktype);
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getRetryCount();
        [DispId(0x15)][return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getReportId();
        [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setReportId([MarshalAs(UnmanagedType.BStr), In] string id);
        [return: MarshalAs(UnmanagedType.BStr)][DispId(0x17), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getJsmId();
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void interrupt();
        /// <summary>
        /// PatientInfo is passed as a COM interface pointer, so the COM job receives a reference to
        /// the object rather than its fields; getPatientInfo below returns one the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        public virtual extern void setPatientInfo([In, MarshalAs(UnmanagedType.Interface)] PatientInfo info);
        [return: MarshalAs(UnmanagedType.Interface)][DispId(0x1c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern PatientInfo getPatientInfo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)]
        public virtual extern void abandon();
        /// <summary>
        /// Adding or removing a handler is done by the runtime through the event interface's
        /// connection point; handlers are invoked when the COM object fires the event.
        /// </summary>
        public virtual extern event _ICaptureJobEvents_jobStateChangedEventHandler jobStateChanged;
        public virtual extern event _ICaptureJobEvents_retryCountExceededEventHandler retryCountExceeded;
    }

    /// <summary>
    /// Logger wrapper with no event source; like the others it is created directly through its
    /// class id.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("E4E41A9A-B312-4678-B795-B5AC2FB8B123"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CaptureLoggerClass : ICaptureLogger, CaptureLogger
    {
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void enableLoggingByEnvironment();
        /// <summary>
        /// logFile has no In attribute, but a by-value string is still marshaled in one direction
        /// only, so it behaves like the In-marked strings elsewhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void enableLoggingByFile([MarshalAs(UnmanagedType.BStr)] string logFile);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern void writeLine([MarshalAs(UnmanagedType.BStr), In] string line);
        /// <summary>
        /// writeLine2 adds an int level to the line; setLogThreshold on the next member takes a
        /// level of the same int type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void writeLine2([In, MarshalAs(UnmanagedType.BStr)] string line, [In] int level);
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setLogThreshold([In] int level);
        /// <summary>
        /// All three arguments, including the key and the iv, are passed as BSTR text, so the
        /// caller supplies them as strings rather than byte arrays.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void enableLoggingByEncryptedFile([MarshalAs(UnmanagedType.BStr), In] string logFile, [In, MarshalAs(UnmanagedType.BStr)] string encryptionKey, [MarshalAs(UnmanagedType.BStr), In] string iv);
    }

    /// <summary>
    /// Processor wrapper that passes CaptureJob and CaptureRecorder values in and out as interface
    /// pointers.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("12435EBE-8E64-4AD8-B35F-46E760FDEE04")]
    public class CaptureProcessorClass : ICaptureProcessor, CaptureProcessor
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void abort();
        /// <summary>
        /// Returns the job as a CaptureJob interface wrapper; interruptJob and the edit-point
        /// methods below return jobs the same way.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)][MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern CaptureJob getCurrentJob();
        [DispId(4)][return: MarshalAs(UnmanagedType.Interface)][MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern CaptureJob interruptJob();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void continueJob([In, MarshalAs(UnmanagedType.Interface)] CaptureJob job);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void recoverJob([MarshalAs(UnmanagedType.Interface), In] CaptureJob job);
        [return: MarshalAs(UnmanagedType.Interface)][MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        public virtual extern CaptureRecorder getRecorder();
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setCurrentJob([MarshalAs(UnmanagedType.Interface), In] CaptureJob job);
        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void abandonJob();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern void useJobStorageManager([MarshalAs(UnmanagedType.Interface), In] JobStorageManager jsm);
        /// <summary>
        /// loadJobFromFile2 and loadJobFromFile3 each take a job and a file path and return an int
        /// whose meaning is set by the COM side; version 3 adds the recover and append flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern int loadJobFromFile2([In, MarshalAs(UnmanagedType.Interface)] CaptureJob job, [MarshalAs(UnmanagedType.BStr), In] string esFile);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern int loadJobFromFile3([In, MarshalAs(UnmanagedType.Interface)] CaptureJob job, [In, MarshalAs(UnmanagedType.BStr)] string esFile, [In] bool recover, [In] bool append);
        /// <summary>
        /// In COM interop a bool parameter is marshaled by default as a VARIANT_BOOL, so true
        /// arrives as -1 and false as 0 on the native side.
        /// </summary>
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void useJobStorageManager2([In, MarshalAs(UnmanagedType.Interface)] JobStorageManager jsm, [In] bool createWav);
        /// <summary>
        /// The stream argument is typed object and marshaled as IUnknown, so a COM object passes
        /// its pointer, and a managed object is exposed through a COM callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern int loadJobFromStream([MarshalAs(UnmanagedType.Interface), In] CaptureJob job, [MarshalAs(UnmanagedType.IUnknown), In] object esStream, [In] bool append);
        /// <summary>
        /// saveEdits is a single flag; the method still returns a CaptureJob like interruptJob.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)][DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern CaptureJob interruptJobWithEdits([In] bool saveEdits);
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CaptureJob saveJobEditPoint();
    }

    /// <summary>
    /// Recorder wrapper with one event source interface, declared in the same null-separated,
    /// double-null-terminated form as the job class.
    /// </summary>
    [ComImport, ComSourceInterfaces("DorriNia._ICaptureRecorderEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("D044FF1E-B7D7-43DE-9C5A-E0D025C95E21"), ClassInterface(ClassInterfaceType.None)]
    public class CaptureRecorderClass : ICaptureRecorder, CaptureRecorder, _ICaptureRecorderEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern int getState();
        /// <summary>
        /// Positions are ints; getMaxPos gives the upper end that setCurrentPos works against.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getCurrentPos();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        public virtual extern void setCurrentPos([In] int pos);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern int getMaxPos();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern void setUseCompression([In] bool compress);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern bool isUseCompression();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern void abort();
        /// <summary>
        /// timeUtc is a double here, marshaled as an 8-byte float, while addProperty below takes it
        /// as a 4-byte int, so the two overloads are not interchangeable.
        /// </summary>
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void addPropertyAbsolute([MarshalAs(UnmanagedType.BStr), In] string name, [MarshalAs(UnmanagedType.BStr), In] string data, [In] bool local, [In] double timeUtc, [In] bool robust);
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void addProperty([In, MarshalAs(UnmanagedType.BStr)] string name, [MarshalAs(UnmanagedType.BStr), In] string data, [In] bool local, [In] int timeUtc, [In] bool robust);
        /// <summary>
        /// Properties come back as a VARIANT, like listProperties on the job, and must be inspected
        /// before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)][return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object getProperties();
        [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void concludeRecording();
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void startRecording([In] int recordingType);
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void stopPlayback();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        public virtual extern void startPlayback();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)]
        public virtual extern void stopRecording();
        /// <summary>
        /// speed is a float, marshaled as a 4-byte single; startPlayback2 takes its speed the same
        /// way.
        /// </summary>
        [DispId(0x1d), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void rePosition([In] float speed);
        /// <summary>
        /// DispId 30 is 0x1e, so this id follows 0x1d on rePosition.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)][DispId(30)]
        public virtual extern AudioEventSource getAudioEventSource();
        /// <summary>
        /// quality and complexity are passed as two separate ints, applied alongside the
        /// compression flag set by setUseCompression.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x21)]
        public virtual extern void setCompressionParameters([In] int quality, [In] int complexity);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x22)]
        public virtual extern void setRecordingStartSound([MarshalAs(UnmanagedType.BStr), In] string baseDir);
        [DispId(0x23), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setRecordingStopSound([In, MarshalAs(UnmanagedType.BStr)] string baseDir);
        /// <summary>
        /// The two flags switch the start and stop sounds on or off, separately from the paths
        /// given to the two methods above.
        /// </summary>
        [DispId(0x24), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setRecordingIndicators([In] bool startSound, [In] bool stopSound);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27)]
        public virtual extern void startPlayback2([In] float speed);
        /// <summary>
        /// DispId 40 is 0x28, directly after startPlayback2 at 0x27; the length is an int number of
        /// milliseconds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(40)]
        public virtual extern void setRecordingSoundLength([In] int lengthInMs);
        /// <summary>
        /// Five recorder events, each wired to the event interface named on the class attribute.
        /// </summary>
        public virtual extern event _ICaptureRecorderEvents_audioInitializedEventHandler audioInitialized;
        public virtual extern event _ICaptureRecorderEvents_audioAvailableEventHandler audioAvailable;
        public virtual extern event _ICaptureRecorderEvents_audioFinalizedEventHandler audioFinalized;
        public virtual extern event _ICaptureRecorderEvents_audioCanceledEventHandler audioCanceled;
        public virtual extern event _ICaptureRecorderEvents_audioResumedEventHandler audioResumed;
    }

    /// <summary>
    /// Document wrapper that stores an ObjectId interface reference and a string content.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("728A33F8-B587-433A-8C83-A93738666864")]
    public class CdsDocumentClass : ICdsDocument, CdsDocument
    {
        /// <summary>
        /// getObjectId and setObjectId pass the id as an interface pointer rather than as text.
        /// </summary>
        [DispId(1)][return: MarshalAs(UnmanagedType.Interface)][MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern ObjectId getObjectId();
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setObjectId([In, MarshalAs(UnmanagedType.Interface)] ObjectId oid);
        [DispId(3)][return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getContent();
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setContent([MarshalAs(UnmanagedType.BStr), In] string content);
    }

    /// <summary>
    /// Document wrapper exposing audio as a stream and its XML as a string.
    /// </summary>
    [ComImport, Guid("AAAA0DA1-DF4E-4047-BED2-F9F22A017BA7"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CiaeDocumentClass : ICiaeDocument, CiaeDocument
    {
        /// <summary>
        /// The result is marshaled as a raw IUnknown and returned as object, so callers must cast
        /// it to the stream interface they expect; format is passed as a BSTR.
        /// </summary>
        [DispId(1)][return: MarshalAs(UnmanagedType.IUnknown)][MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object getAudioStream([MarshalAs(UnmanagedType.BStr), In] string format);
        [DispId(2)][return: MarshalAs(UnmanagedType.BStr)][MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getCdaXml();
    }
}
