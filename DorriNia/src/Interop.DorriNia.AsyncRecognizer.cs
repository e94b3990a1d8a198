/*
 * Binds the speech engine's recognizer, its results, their alternatives and the factory that
 * creates them to managed code through COM. Each of these four appears three times: a method
 * interface, a same-GUID interface whose CoClass attribute lets code write new on it, and a
 * creatable class whose extern members the runtime forwards to the engine object. The signatures
 * chain them: constructUserManager turns a serverConnection into a UserManager,
 * constructAsyncRecognizer turns that into a recognizer, resultFinalized hands over an
 * AsyncResult, and getResultAlternatives yields its alternatives. The memberless interfaces at the
 * end declare no methods, so code can hold and pass them but call nothing on them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorriNia
{
    /// <summary>
    /// The recognizer: its connection state (16 once connected), the speaker it recognizes for,
    /// the pause state (it records while it holds the recording device) and the grammar fields a
    /// result can be matched against. Results arrive
    /// through _IAsyncRecognizerEvents.
    /// </summary>
    [ComImport, Guid("641B12B4-D7EF-42EE-B4E7-A5684C406924"), TypeLibType((short) 0x1040)]
    public interface IAsyncRecognizer
    {
        /// <summary>
        /// For a ComImport interface like this one, the runtime calls each method by its position
        /// in the declaration. Inserting, removing or reordering members would send calls to the
        /// wrong native slot. AsyncRecognizerClass repeats the same list and DispIds, so it must
        /// change together with this interface. No member is PreserveSig, so a failing HRESULT from
        /// the engine reaches the caller as an exception rather than as a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getSpeakerId();
        /// <summary>
        /// Returns a raw int with no managed enum around it. connectionStateChanged passes only the
        /// recognizer, so a handler calls this method to learn the new state.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        int getConnectionState();
        /// <summary>
        /// No MarshalAs overrides the return, so the engine's boolean goes through the default COM
        /// boolean marshaling into a managed bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        bool isPaused();
        /// <summary>
        /// Takes and returns nothing, so the call reports success only by not throwing.
        /// acquireRecordingDevice, at DispId 8, is its counterpart.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void releaseRecordingDevice();
        /// <summary>
        /// Both arguments cross as interface pointers. In these signatures, a UserManager comes
        /// from the factory's constructUserManager and a UserSettings from its createUser.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void applyEffectiveSettings([In, MarshalAs(UnmanagedType.Interface)] UserSettings userSettings, [In, MarshalAs(UnmanagedType.Interface)] UserManager userManager);
        /// <summary>
        /// fieldId and grammar are both BSTR strings, so swapping them at a call site compiles
        /// without complaint. replace crosses as a COM boolean and weight as a 4-byte float, and
        /// the binding checks none of them before the engine sees them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void addGrammarField([In, MarshalAs(UnmanagedType.BStr)] string fieldId, [In] bool replace, [In, MarshalAs(UnmanagedType.BStr)] string grammar, [In] float weight);
        /// <summary>
        /// Takes no arguments and returns nothing; any failure reaches the caller as an exception
        /// raised by the runtime.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void commitChangesEagerly();
        /// <summary>
        /// Takes the recording device again after releaseRecordingDevice: the recognizer records.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        void acquireRecordingDevice();
    }

    /// <summary>
    /// Has the same GUID as IAsyncRecognizer and also inherits the event interface, so one
    /// reference gives both the methods and the events. The CoClass attribute makes new
    /// AsyncRecognizer() create an AsyncRecognizerClass through COM activation and hand back this
    /// interface.
    /// </summary>
    [ComImport, Guid("641B12B4-D7EF-42EE-B4E7-A5684C406924"), CoClass(typeof(AsyncRecognizerClass))]
    public interface AsyncRecognizer : IAsyncRecognizer, _IAsyncRecognizerEvents_Event
    {
    }

    /// <summary>
    /// Its Guid is the class id that COM activates. ComSourceInterfaces names
    /// _IAsyncRecognizerEvents as the outgoing interface, and the doubled null ends that list of
    /// names. Every member is extern and implemented by the runtime, which forwards it to the
    /// engine object, so the class has no fields and keeps no state of its own.
    /// </summary>
    [ComImport, Guid("35B56DFD-15A9-45AF-BCF8-FA9A1CF31A14"), ClassInterface((short) 0), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("DorriNia._IAsyncRecognizerEvents\0\0")]
    public class AsyncRecognizerClass : IAsyncRecognizer, AsyncRecognizer, _IAsyncRecognizerEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getSpeakerId();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        public virtual extern int getConnectionState();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern bool isPaused();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern void releaseRecordingDevice();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern void applyEffectiveSettings([In, MarshalAs(UnmanagedType.Interface)] UserSettings userSettings, [In, MarshalAs(UnmanagedType.Interface)] UserManager userManager);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        public virtual extern void addGrammarField([In, MarshalAs(UnmanagedType.BStr)] string fieldId, [In] bool replace, [In, MarshalAs(UnmanagedType.BStr)] string grammar, [In] float weight);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        public virtual extern void commitChangesEagerly();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        public virtual extern void acquireRecordingDevice();

        /// <summary>
        /// Adding a handler to one of these events makes the runtime connect a sink to the engine
        /// object, through the event provider named on _IAsyncRecognizerEvents_Event. The engine's
        /// callback with the matching DispId then runs the handler.
        /// </summary>
        public virtual extern event _IAsyncRecognizerEvents_recognizerStateChangedEventHandler recognizerStateChanged;
        public virtual extern event _IAsyncRecognizerEvents_connectionStateChangedEventHandler connectionStateChanged;
        /// <summary>
        /// The handler receives the recognizer and the finalized AsyncResult; getResultAlternatives
        /// on that result gives the alternatives to read.
        /// </summary>
        public virtual extern event _IAsyncRecognizerEvents_resultFinalizedEventHandler resultFinalized;
        public virtual extern event _IAsyncRecognizerEvents_speechDetectedEventHandler speechDetected;
        public virtual extern event _IAsyncRecognizerEvents_configurationErrorEventHandler configurationError;
        public virtual extern event _IAsyncRecognizerEvents_zeroSpeedVsAccuracyEventHandler zeroSpeedVsAccuracy;
        public virtual extern event _IAsyncRecognizerEvents_audioMarkerReachedEventHandler audioMarkerReached;
    }

    /// <summary>
    /// A finalized result: its alternatives, best first, as a SAFEARRAY of AsyncResultAlternative,
    /// and the audio it was recognized from.
    /// </summary>
    [ComImport, Guid("DA93EBA4-5A4E-4D46-8B86-7E79BF9AF940"), TypeLibType((short) 0x1040)]
    public interface IAsyncResult
    {
        /// <summary>
        /// The SAFEARRAY of VARIANTs arrives as object[], so each element is a plain object. It has
        /// to be cast to AsyncResultAlternative before getText or getFieldType can be called on it.
        /// The array length comes from the engine, so a reader checks it before taking element 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        object[] getResultAlternatives();
        /// <summary>
        /// Marshaled as a VARIANT, so the returned object is whatever type the engine puts in it.
        /// getResultAudioLength is a separate call, and nothing in the binding ties the two
        /// together.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getResultAudio();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        int getResultAudioLength();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void discardResultAudio();
    }

    /// <summary>
    /// Same GUID as IAsyncResult; the CoClass attribute lets new AsyncResult() create an
    /// AsyncResultClass.
    /// </summary>
    [ComImport, Guid("DA93EBA4-5A4E-4D46-8B86-7E79BF9AF940"), CoClass(typeof(AsyncResultClass))]
    public interface AsyncResult : IAsyncResult
    {
    }

    /// <summary>
    /// Unlike AsyncRecognizerClass, it carries no ComSourceInterfaces and no events, so a result
    /// raises nothing and is only queried.
    /// </summary>
    [ComImport, Guid("5754BF4D-C7B7-4F09-BBA2-473D2AD2F1B5"), ClassInterface((short) 0), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AsyncResultClass : IAsyncResult, AsyncResult
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        public virtual extern object[] getResultAlternatives();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object getResultAudio();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern int getResultAudioLength();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern void discardResultAudio();
    }

    /// <summary>
    /// One alternative of a result. The field type is DICTATION, TEXTSELECTION or GRAMMAR; a
    /// grammar result names its field, and its detail is a JSON object.
    /// </summary>
    [ComImport, Guid("A83BFD71-DF9D-44B3-89D7-BEAB78D0EC32"), TypeLibType((short) 0x1040)]
    public interface IAsyncResultAlternative
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getText();
        /// <summary>
        /// Returns the type as a string rather than an enum, so code that branches on it compares
        /// text with ordinary string equality, which is case-sensitive.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getFieldType();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getFieldId();
        /// <summary>
        /// Returned as raw text; the binding parses nothing, so decoding the detail is left to the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getDetail();
        /// <summary>
        /// A bare int that the binding neither scales nor checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        int getConfidence();
    }

    /// <summary>
    /// Same GUID as IAsyncResultAlternative; elements of getResultAlternatives are cast to this
    /// type before use.
    /// </summary>
    [ComImport, Guid("A83BFD71-DF9D-44B3-89D7-BEAB78D0EC32"), CoClass(typeof(AsyncResultAlternativeClass))]
    public interface AsyncResultAlternative : IAsyncResultAlternative
    {
    }

    [ComImport, Guid("6AB5E0E3-FB64-457F-89E8-26C89504A91C"), ClassInterface((short) 0), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AsyncResultAlternativeClass : IAsyncResultAlternative, AsyncResultAlternative
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getText();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getFieldType();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getFieldId();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getDetail();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern int getConfidence();
    }

    /// <summary>
    /// Signs a user in, and creates the recognizer and the engine objects that belong to it, such
    /// as its word trainer.
    /// </summary>
    [ComImport, Guid("4A18F588-07F9-4CD8-9398-6992AE39B0B8"), TypeLibType((short) 0x1040)]
    public interface IAsyncRecognizerFactory
    {
        /// <summary>
        /// Needs an existing AsyncRecognizer, such as one from constructAsyncRecognizer. maxWords
        /// and minWordLength pass as plain ints with no check on this side, zero and negative
        /// values included.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        LMWordTrainer constructLMWordTrainer2([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer recognizer, [In] int maxWords, [In] int minWordLength);
        /// <summary>
        /// Signs in with the connection's user name and password; a refused sign-in throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UserManager constructUserManager([In, MarshalAs(UnmanagedType.Interface)] serverConnection connection);
        /// <summary>
        /// Takes a UserManager, the type constructUserManager returns, so in these signatures
        /// signing in comes before building a recognizer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AsyncRecognizer constructAsyncRecognizer([In, MarshalAs(UnmanagedType.Interface)] UserManager userManager);
        /// <summary>
        /// Gives the connection's user a new password; a refused sign-in throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void changePassword([In, MarshalAs(UnmanagedType.Interface)] serverConnection connection, [In, MarshalAs(UnmanagedType.BStr)] string newPassword);
        /// <summary>
        /// An administrator (the connection's user) adds a user, or sets a user's password.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UserSettings createUser([In, MarshalAs(UnmanagedType.Interface)] serverConnection connection, [In, MarshalAs(UnmanagedType.BStr)] string loginName, [In, MarshalAs(UnmanagedType.BStr)] string password);
        /// <summary>
        /// Takes a speakerId besides the connection, where changePassword takes only the
        /// connection; both strings cross as BSTRs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void setPassword([In, MarshalAs(UnmanagedType.Interface)] serverConnection connection, [In, MarshalAs(UnmanagedType.BStr)] string speakerId, [In, MarshalAs(UnmanagedType.BStr)] string newPassword);
    }

    /// <summary>
    /// Same GUID as IAsyncRecognizerFactory. new AsyncRecognizerFactory() creates an
    /// AsyncRecognizerFactoryClass through the CoClass attribute, giving the object whose methods
    /// build the user manager and the recognizer.
    /// </summary>
    [ComImport, Guid("4A18F588-07F9-4CD8-9398-6992AE39B0B8"), CoClass(typeof(AsyncRecognizerFactoryClass))]
    public interface AsyncRecognizerFactory : IAsyncRecognizerFactory
    {
    }

    /// <summary>
    /// Its extern members repeat IAsyncRecognizerFactory in the same order and with the same
    /// DispIds, so an edit to one list has to be copied to the other.
    /// </summary>
    [ComImport, Guid("9DE28499-2101-49D6-A1DA-2F3BBE6F4B65"), ClassInterface((short) 0), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class AsyncRecognizerFactoryClass : IAsyncRecognizerFactory, AsyncRecognizerFactory
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern LMWordTrainer constructLMWordTrainer2([In, MarshalAs(UnmanagedType.Interface)] AsyncRecognizer recognizer, [In] int maxWords, [In] int minWordLength);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UserManager constructUserManager([In, MarshalAs(UnmanagedType.Interface)] serverConnection connection);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern AsyncRecognizer constructAsyncRecognizer([In, MarshalAs(UnmanagedType.Interface)] UserManager userManager);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern void changePassword([In, MarshalAs(UnmanagedType.Interface)] serverConnection connection, [In, MarshalAs(UnmanagedType.BStr)] string newPassword);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern UserSettings createUser([In, MarshalAs(UnmanagedType.Interface)] serverConnection connection, [In, MarshalAs(UnmanagedType.BStr)] string loginName, [In, MarshalAs(UnmanagedType.BStr)] string password);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        public virtual extern void setPassword([In, MarshalAs(UnmanagedType.Interface)] serverConnection connection, [In, MarshalAs(UnmanagedType.BStr)] string speakerId, [In, MarshalAs(UnmanagedType.BStr)] string newPassword);
    }

    /// <summary>
    /// Data types the engine passes through its signatures; the program reads no member of them.
    /// </summary>
    [ComImport, Guid("06058152-B379-4319-9FD6-AA5713D2EB14"), TypeLibType((short) 0x1040)]
    public interface RecorderEventData
    {
    }

    /// <summary>
    /// Like the interfaces around it, declares no members. A reference can be held, passed back to
    /// the engine or cast to another COM interface the object supports, but nothing can be called
    /// on it through this type.
    /// </summary>
    [ComImport, Guid("9085B641-2A85-4B68-A8E3-AA87F0E4E544"), TypeLibType((short) 0x1040)]
    public interface EditStreamBatchUploadActionConfig
    {
    }

    [ComImport, Guid("469FBB58-3693-42F2-8BB8-04F2B2EB9272"), TypeLibType((short) 0x1040)]
    public interface EditStreamLiveUploadActionConfig
    {
    }

    [ComImport, Guid("B0121C20-7860-4EDB-B988-0E08F56616D0"), TypeLibType((short) 0x1040)]
    public interface RemoteStorageActionConfig
    {
    }

    [ComImport, Guid("41E5A001-75EB-45D6-A6E3-22B29B551172"), TypeLibType((short) 0x1040)]
    public interface CloudRecognizerConfiguration
    {
    }

    [ComImport, Guid("1299E464-0AC0-47B4-AF27-98A753993D59"), TypeLibType((short) 0x1040)]
    public interface serverPerformanceInfo
    {
    }
}
