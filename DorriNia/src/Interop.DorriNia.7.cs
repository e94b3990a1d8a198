/*
 * Declares managed wrappers for eight COM classes so .NET code can create and drive components
 * whose logic runs outside the managed code. Each class is marked ComImport with a GUID, so
 * constructing one with new asks COM to activate the class registered under that CLSID, and every
 * extern InternalCall member is routed by the runtime to the matching member of that COM object.
 * Arguments and results cross as the MarshalAs attributes say: strings as BSTRs, object references
 * as COM interface pointers. No state is kept on the managed side. RemoteStorageActionClass and
 * SpeechMikeHandlerClass also expose events that the COM object raises through the source
 * interfaces they list.
 */
namespace DorriNia {
    
    
    /// <summary>
    ///RemoteStorageActionClass
    ///</summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ComSourceInterfacesAttribute("DorriNia._IRemoteStorageActionEvents\0\0")]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [global::System.Runtime.InteropServices.GuidAttribute("C8ED9A6B-1EE4-4E0D-9E61-53F3E1BA55E3")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public class RemoteStorageActionClass : IRemoteStorageAction, RemoteStorageAction, _IRemoteStorageActionEvents_Event {
        
        /// <summary>
        /// TypeLibType value 2 on the class is the can-create flag and ClassInterface value 0 means
        /// no extra class interface is produced. DispId 2 is the number late-bound callers use to
        /// reach this getter, so it must stay fixed. The BSTR result becomes a managed string, and
        /// a null BSTR arrives as null.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getActionId();
        
        /// <summary>
        /// The object's text is handed over as-is, with no parsing here, so a caller that wants a
        /// date value must parse it and handle malformed or null text itself.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getAudioCreateTime();
        
        /// <summary>
        /// Same contract as getAudioCreateTime: a raw string from the object that callers must
        /// parse and null-check before use.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getFinalizedTime();
        
        /// <summary>
        /// Returns a raw 32-bit int with no managed enum attached, so the meaning of each value is
        /// defined by the COM object and callers compare plain numbers.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getState();
        
        /// <summary>
        /// Like the other string getters, a null BSTR comes back as null, so check the result
        /// before reading it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getFailureReason();
        
        /// <summary>
        /// Plain string getter forwarded to DispId 7; the managed layer does not cache the value,
        /// so each call asks the object again.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getJobId();
        
        /// <summary>
        /// Another uncached string getter; two calls can return different text if the object's
        /// state changed between them.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getDisplayName();
        
        /// <summary>
        /// The int passes through unchanged, with no range check on the managed side.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getRetryCount();
        
        /// <summary>
        /// The managed call returns only when the COM method does. Nothing here stops a second call
        /// or a call in the wrong state, so that is left to the object. A failing HRESULT surfaces
        /// as a managed exception.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void cancel();
        
        /// <summary>
        /// Takes no arguments and forwards straight to DispId 11. Any precondition on the action's
        /// state is checked, if at all, by the object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void resetForContinue();
        
        /// <summary>
        /// The RecorderEventData argument crosses as a COM interface pointer and the caller keeps
        /// its own reference. A null argument crosses as a null pointer, and what the object does
        /// with that is up to it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(12)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void resetForRetry([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] RecorderEventData audioData);
        
        /// <summary>
        /// Forwarded with no arguments. As with cancel, a failure reported by the object is thrown
        /// rather than returned.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(13)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void abandon();
        
        /// <summary>
        /// Another raw int code; compare it against the values the COM object uses, since no
        /// managed mapping exists for them.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(14)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getActionType();
        
        /// <summary>
        /// The interface pointer is wrapped in a runtime callable wrapper typed as
        /// RemoteStorageActionConfig, and a null pointer comes back as null. The wrapper holds a
        /// COM reference until it is collected or released with Marshal.ReleaseComObject.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(15)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern RemoteStorageActionConfig getConfig();
        
        /// <summary>
        /// DispIds jump from 15 to 19 here. Late-bound callers dispatch by these numbers, so the
        /// gap must be kept; renumbering would send calls to the wrong member.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(19)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getExternalId();
        
        /// <summary>
        /// Pairs with getExternalId. A null string crosses as a null BSTR, and whether the object
        /// stores or rejects it is up to the object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(20)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setExternalId([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string externalId);
        
        /// <summary>
        /// Getter half of the author id pair at DispIds 21 and 22.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(21)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getAuthorId();
        
        /// <summary>
        /// Setter half of the pair; the string is converted to a BSTR for the duration of the call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(22)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setAuthorId([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string authorId);
        
        /// <summary>
        /// Takes no arguments. Nothing on the managed side records whether it has been called, so
        /// calling order relative to the setters is enforced, if at all, by the object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(23)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setupComplete();
        
        /// <summary>
        /// DispId 25 follows 23, and that gap must also stay. The int goes across as-is, so 30000
        /// arrives as 30000. Zero or negative values are not rejected here.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(25)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setTransferTimeout([global::System.Runtime.InteropServices.InAttribute()] int timeoutMs);
        /// <summary>
        /// Adding a handler goes through the _IRemoteStorageActionEvents_Event interface, which
        /// hooks a sink onto the source interface named in ComSourceInterfaces. Removing the
        /// handler unhooks it. The delegate type fixes the arguments the object sends.
        /// </summary>
        public virtual extern event _IRemoteStorageActionEvents_stateChangedEventHandler stateChanged;
        /// <summary>
        /// Second event from the same source interface; it is subscribed and unsubscribed
        /// independently of stateChanged.
        /// </summary>
        public virtual extern event _IRemoteStorageActionEvents_audioStoredEventHandler audioStored;
    }
    
    /// <summary>
    ///ReplacementRuleClass
    ///</summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [global::System.Runtime.InteropServices.GuidAttribute("3F5F5CDE-E6B3-11DF-84A4-71E9DFD72085")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public class ReplacementRuleClass : IReplacementRule, ReplacementRule {
        
        /// <summary>
        /// ReplacementRuleClass holds a source and target text pair inside the COM object. This
        /// getter reads the source half, and null comes back as null.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getSourceText();
        
        /// <summary>
        /// The parameter is named from but is just the source text for the rule. Passing null sends
        /// a null BSTR.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setSourceText([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string from);
        
        /// <summary>
        /// Reads the target half of the rule, using the same BSTR-to-string conversion as
        /// getSourceText.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getTargetText();
        
        /// <summary>
        /// Sets the target half. Source and target are separate calls with no atomic update, so a
        /// reader between them can see a half-changed rule.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setTargetText([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string to);
    }
    
    /// <summary>
    ///ServerConnectionFactoryClass
    ///</summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [global::System.Runtime.InteropServices.GuidAttribute("1F342CC8-B7B2-46DF-ABDE-A11D52753E5B")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public class ServerConnectionFactoryClass : IServerConnectionFactory, ServerConnectionFactory {
        
        /// <summary>
        /// All four arguments are strings passed by position, so swapping userName and account
        /// compiles without warning. The result wraps the new connection object as
        /// serverConnection, and a null interface pointer would come back as null. Creation
        /// failures reported by the object are thrown as exceptions.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern serverConnection constructServerConnection([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string baseEndpoint, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string userName, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string password, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string account);
    }
    
    /// <summary>
    ///SimulatedRecorderClass
    ///</summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [global::System.Runtime.InteropServices.GuidAttribute("38DBC0BA-A764-4672-9674-015161629ADD")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public class SimulatedRecorderClass : ISimulatedRecorder, SimulatedRecorder {
        
        /// <summary>
        /// The argument is marshaled as an IDispatch pointer. A managed object is exposed through a
        /// COM-callable wrapper, and a COM object passes its own IDispatch. A null argument sends a
        /// null pointer.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setAudioData([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)] object audio);
        
        /// <summary>
        /// The float crosses as a 4-byte single unchanged, so 1.5f arrives as 1.5. Neither range
        /// nor sign is checked here.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void rePosition([global::System.Runtime.InteropServices.InAttribute()] float speed);
    }
    
    /// <summary>
    ///SpeechMikeHandlerClass
    ///</summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ComSourceInterfacesAttribute("DorriNia._IDeviceHandlerEvents\0\0")]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [global::System.Runtime.InteropServices.GuidAttribute("37985421-08E5-4AE4-BDF7-720FAA8E7226")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public class SpeechMikeHandlerClass : ISpeechMikeHandler, SpeechMikeHandler, _IDeviceHandlerEvents_Event {
        
        /// <summary>
        /// SpeechMikeHandlerClass DispIds start at 2 and skip several numbers. Each value must stay
        /// as declared for late-bound callers.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void updateStatus();
        
        /// <summary>
        /// No arguments; the effect of a reset on the enabled flags or modes set through this class
        /// is defined by the object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void reset();
        
        /// <summary>
        /// bool crosses using the COM interop default, VARIANT_BOOL, so true arrives as -1 and
        /// false as 0.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setEnabled([global::System.Runtime.InteropServices.InAttribute()] bool b);
        
        /// <summary>
        /// VARIANT_BOOL result converted back to bool: 0 becomes false and any other value becomes
        /// true.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool isEnabled();
        
        /// <summary>
        /// Takes the same flag as setEnabled plus an int button code whose values are defined by
        /// the object. An unknown code is not rejected on the managed side.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setEnabled2([global::System.Runtime.InteropServices.InAttribute()] bool b, [global::System.Runtime.InteropServices.InAttribute()] int button);
        
        /// <summary>
        /// The bool result is an ordinary answer from the object, separate from errors. A failing
        /// HRESULT throws, while false must be checked by the caller.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool setDisplayState([global::System.Runtime.InteropServices.InAttribute()] int state);
        
        /// <summary>
        /// Pairs with processRelease through the same int button argument. Nothing here ties the
        /// two calls together or checks their order.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(21)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void processButton([global::System.Runtime.InteropServices.InAttribute()] int button);
        
        /// <summary>
        /// Raw int mode read back from the object; compare it with the values passed to
        /// setRecorderMode.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(22)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getRecorderMode();
        
        /// <summary>
        /// The int is passed unchanged; the set of valid modes lives in the object.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(23)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setRecorderMode([global::System.Runtime.InteropServices.InAttribute()] int mode);
        
        /// <summary>
        /// Getter half of the recording type pair at DispIds 24 and 25.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(24)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getRecordingType();
        
        /// <summary>
        /// Setter half; no validation happens before the value crosses.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(25)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setRecordingType([global::System.Runtime.InteropServices.InAttribute()] int type);
        
        /// <summary>
        /// VARIANT_BOOL result read fresh from the object on each call; nothing is cached.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(26)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool isPlaying();
        
        /// <summary>
        /// Getter for the mode whose setter sits at DispId 35, further down rather than next to it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(27)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getSpeechMikeMode();
        
        /// <summary>
        /// Release counterpart of processButton, taking the same int button code.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(28)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void processRelease([global::System.Runtime.InteropServices.InAttribute()] int button);
        
        /// <summary>
        /// Float speed passed as a single with no clamping. The matching getter returns whatever
        /// the object stored, which may differ if the object adjusts it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(29)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setFastForwardSpeed([global::System.Runtime.InteropServices.InAttribute()] float speed);
        
        /// <summary>
        /// Reads the fast-forward value back as a single-precision float.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(30)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float getFastForwardSpeed();
        
        /// <summary>
        /// Same contract as setFastForwardSpeed, for the rewind value.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(31)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setRewindSpeed([global::System.Runtime.InteropServices.InAttribute()] float speed);
        
        /// <summary>
        /// Returns the rewind value as a single-precision float.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(32)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float getRewindSpeed();
        
        /// <summary>
        /// Float passed unchanged; 1.0f arrives as 1.0, and out-of-range values are left for the
        /// object to handle.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(33)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setPlaybackSpeed([global::System.Runtime.InteropServices.InAttribute()] float speed);
        
        /// <summary>
        /// Reads the playback value; compare it with what was set, since the object owns it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(34)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern float getPlaybackSpeed();
        
        /// <summary>
        /// Setter for the mode read by getSpeechMikeMode at DispId 27.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(35)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setSpeechMikeMode([global::System.Runtime.InteropServices.InAttribute()] int mode);
        
        /// <summary>
        /// bool flag sent as VARIANT_BOOL.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(36)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void useBabbleSound([global::System.Runtime.InteropServices.InAttribute()] bool enabled);
        
        /// <summary>
        /// Returns a raw int from the object with no conversion.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(37)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getLFHNumber();
        
        /// <summary>
        /// BSTR result converted to a string; null arrives as null.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(38)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getFirmwareVersion();
        
        /// <summary>
        /// Same BSTR-to-string contract as getFirmwareVersion.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(39)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getSerialNumber();
        
        /// <summary>
        /// No arguments. The wrapper stays usable on the managed side after this call, so later
        /// calls go to the object in whatever state cleanup leaves it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(40)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void cleanup();
        
        /// <summary>
        /// Returns an IDispatch pointer as a plain object, so members on it can be reached only
        /// through late binding such as dynamic or reflection. A null pointer comes back as null.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(41)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        public virtual extern object getSpMikeCtrl();
        /// <summary>
        /// The three events share the _IDeviceHandlerEvents source interface. Each is hooked
        /// through the _Event interface when a handler is added.
        /// </summary>
        public virtual extern event _IDeviceHandlerEvents_keyPressedEventHandler keyPressed;
        /// <summary>
        /// Subscribed independently of keyPressed; the arguments are fixed by its delegate type.
        /// </summary>
        public virtual extern event _IDeviceHandlerEvents_deviceConnectionChangeEventHandler deviceConnectionChange;
        /// <summary>
        /// Third event from the same source interface; removing the last handler unhooks it.
        /// </summary>
        public virtual extern event _IDeviceHandlerEvents_codeScannedEventHandler codeScanned;
    }
    
    /// <summary>
    ///StorageManagerClass
    ///</summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [global::System.Runtime.InteropServices.GuidAttribute("59284BAB-746F-40D4-AD44-58E98F64CB20")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public class StorageManagerClass : IStorageManager, StorageManager {
        
        /// <summary>
        /// Passes the location string as a BSTR. Nothing is validated on the managed side before
        /// the call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void setLocation([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string location);
        
        /// <summary>
        /// Reads the location back from the object and does not cache it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getLocation();
        
        /// <summary>
        /// The domain string crosses as a BSTR, and the VARIANT_BOOL answer becomes bool.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool isRecognizerAvailable([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string domain);
    }
    
    /// <summary>
    ///TestProfileClass
    ///</summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [global::System.Runtime.InteropServices.GuidAttribute("E0E7158B-AC26-448D-9CC6-B37E2028089F")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public class TestProfileClass : ITestProfile, TestProfile {
        
        /// <summary>
        /// Three int arguments passed by position, so mixing up behavior, time and detail compiles
        /// silently. The values are not checked here.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void addOperation([global::System.Runtime.InteropServices.InAttribute()] int behavior, [global::System.Runtime.InteropServices.InAttribute()] int time, [global::System.Runtime.InteropServices.InAttribute()] int detail);
        
        /// <summary>
        /// The int index goes to the object, which decides the valid range and what happens out of
        /// range. Use getOperationN to bound loops. The result is a wrapper around an interface
        /// pointer, or null.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        public virtual extern operation getOperation([global::System.Runtime.InteropServices.InAttribute()] int order);
        
        /// <summary>
        /// Count of operations as a raw int, reported by the object and not tracked on the managed
        /// side.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getOperationN();
    }
    
    /// <summary>
    ///UserDescriptorClass
    ///</summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [global::System.Runtime.InteropServices.GuidAttribute("2891E527-83C3-475A-B6DB-D44426C79D67")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public class UserDescriptorClass : IUserDescriptor, UserDescriptor {
        
        /// <summary>
        /// UserDescriptorClass exposes only getters, so nothing in this class changes the
        /// descriptor.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getSpeakerId();
        
        /// <summary>
        /// The result is marshaled as a VARIANT and arrives as object. Its runtime type depends on
        /// what the object returns, so check it before casting.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
        public virtual extern object getParentIds();
        
        /// <summary>
        /// BSTR converted to a string; null arrives as null.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string getName();
        
        /// <summary>
        /// VARIANT_BOOL converted to bool.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern bool isGroup();
        
        /// <summary>
        /// Raw int read from the object; no comparison logic with getServerVersion exists here.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getClientVersion();
        
        /// <summary>
        /// Another raw int passed through unchanged.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getClientChangeIteration();
        
        /// <summary>
        /// Returns a raw int; compare it with getClientVersion yourself if needed.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int getServerVersion();
    }
}
