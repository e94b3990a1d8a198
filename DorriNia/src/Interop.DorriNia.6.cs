/*
 * Declares managed views of COM interfaces so .NET code can call a native component: remote
 * storage actions, text replacement rules, server connection settings and a factory for them, a
 * simulated recorder, a device handler, a storage manager, a test profile of operations and a user
 * descriptor. Every member is a runtime-supplied stub with no managed body. Calls go either
 * through the COM object's vtable in declaration order or through IDispatch by DispId. Strings
 * cross as BSTRs and objects as interface pointers, and no method uses PreserveSig, so a failing
 * HRESULT from the native side surfaces as an exception rather than a return code.
 */
namespace DorriNia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The GUID is the IID the runtime asks for in QueryInterface when an object is cast to this
    /// interface; 0x1040 combines the dual (0x40) and dispatchable (0x1000) type-library flags. The
    /// runtime maps members to vtable slots by position, so inserting, removing or reordering
    /// declarations shifts every later call onto the wrong native method even when the DispIds stay
    /// correct.
    /// </summary>
    [ComImport, Guid("72A2EFCB-86BD-468E-802F-8A196DB1B2BD"), TypeLibType((short) 0x1040)]
    public interface IRemoteStorageAction : IAction
    {
        /// <summary>
        /// On return the marshaler copies the native BSTR into a managed string and frees the BSTR,
        /// so the caller owns nothing native afterwards; a null BSTR comes back as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getActionId();
        /// <summary>
        /// The time comes back as a string, so any parsing depends on the text the native side
        /// produces.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getAudioCreateTime();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getFinalizedTime();
        /// <summary>
        /// The state is a plain 32-bit int with no enum mapping in this declaration, so callers
        /// compare it against the values the native component defines.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        int getState();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getFailureReason();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getJobId();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getDisplayName();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)]
        int getRetryCount();
        /// <summary>
        /// A void method signals failure only through its HRESULT, which the runtime turns into an
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        void cancel();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        void resetForContinue();
        /// <summary>
        /// The argument crosses as an interface pointer: a runtime wrapper around a native object
        /// passes that object's own pointer, while a managed object is exposed through a
        /// COM-callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)]
        void resetForRetry([In, MarshalAs(UnmanagedType.Interface)] RecorderEventData audioData);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)]
        void abandon();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)]
        int getActionType();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        RemoteStorageActionConfig getConfig();
        /// <summary>
        /// DispIds mix hex and decimal: 0x13 is 19, so this getter and the setter with id 20 are
        /// adjacent, while ids 16 to 18 and 24 are not used. Late-bound callers must use these
        /// exact numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getExternalId();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(20)]
        void setExternalId([In, MarshalAs(UnmanagedType.BStr)] string externalId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getAuthorId();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        void setAuthorId([In, MarshalAs(UnmanagedType.BStr)] string authorId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        void setupComplete();
        /// <summary>
        /// The timeout crosses as a 32-bit int, so the largest value it can carry is 2147483647.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x19)]
        void setTransferTimeout([In] int timeoutMs);
    }

    /// <summary>
    /// Each setter's managed string is copied into a new BSTR that the marshaler frees once the
    /// call returns, so the native side must copy the text if it keeps it.
    /// </summary>
    [ComImport, Guid("AC00B276-E6B2-11DF-9983-E2E8DFD72085"), TypeLibType((short) 0x1040)]
    public interface IReplacementRule
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getSourceText();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void setSourceText([In, MarshalAs(UnmanagedType.BStr)] string from);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getTargetText();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        void setTargetText([In, MarshalAs(UnmanagedType.BStr)] string to);
    }

    /// <summary>
    /// Combines plain methods with read-write properties; each property compiles to a getter and a
    /// setter that occupy consecutive vtable slots in the order shown.
    /// </summary>
    [ComImport, Guid("8A1459D7-8232-47BD-AE86-B0177A69E226"), TypeLibType((short) 0x1040)]
    public interface IServerConnection
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getServerCodeVersion();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getRecognizerResourcesEndpoint();
        /// <summary>
        /// The getter and setter share DispId 3, and IDispatch tells them apart by the invoke kind
        /// (property get or property put), not by the id.
        /// </summary>
        [DispId(3)]
        string baseEndpoint
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
            [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        [DispId(4)]
        string userName
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
            [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
            [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        [DispId(5)]
        string password
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
            [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        [DispId(6)]
        string account
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
            [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
            [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        [DispId(7)]
        string proxyServer
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
            [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
            [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        /// <summary>
        /// The port is a bare 32-bit int with no range check in this declaration, so values outside
        /// 0 to 65535 reach the native side unchanged.
        /// </summary>
        [DispId(8)]
        int proxyPort
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(8)]
            set;
        }
        [DispId(9)]
        string proxyUserName
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)]
            [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)]
            [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        [DispId(10)]
        string proxyPassword
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
            [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
            [param: MarshalAs(UnmanagedType.BStr)] set;
        }
        /// <summary>
        /// The returned interface pointer is wrapped by the runtime for the declared return type;
        /// the DispIds then jump from 11 to 14.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        [return: MarshalAs(UnmanagedType.Interface)]
        serverConnection clone();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ObjectId getCdsHome();
        /// <summary>
        /// Both home setters take a string, but getCdsHome returns an ObjectId, so a value written
        /// here is read back through that type rather than as the same string; 0x10 on the next
        /// setter is 16.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        void setGlobalCdsHome([In, MarshalAs(UnmanagedType.BStr)] string home);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x10)]
        void setSessionCdsHome([In, MarshalAs(UnmanagedType.BStr)] string home);
    }

    /// <summary>
    /// 0x10c0 adds the nonextensible flag (0x80) to the dual and dispatchable flags, so the
    /// dispatch interface exposes only the members described here and late-bound callers cannot add
    /// members at run time.
    /// </summary>
    [ComImport, Guid("DC5BE76D-C1CF-44FB-B692-DE7AD5C6A5E5"), TypeLibType((short) 0x10c0)]
    public interface IServerConnectionFactory
    {
        /// <summary>
        /// All four strings are passed as BSTRs in this fixed order; a null managed string is sent
        /// as a null BSTR, and the connection comes back as an interface pointer wrapped by the
        /// runtime.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        DorriNia.serverConnection constructServerConnection([In, MarshalAs(UnmanagedType.BStr)] string baseEndpoint, [In, MarshalAs(UnmanagedType.BStr)] string userName, [In, MarshalAs(UnmanagedType.BStr)] string password, [In, MarshalAs(UnmanagedType.BStr)] string account);
    }

    [ComImport, Guid("1290A426-6D03-46F9-8964-7C1A01D3632D"), TypeLibType((short) 0x1040)]
    public interface ISimulatedRecorder
    {
        /// <summary>
        /// The argument is marshaled as an IDispatch pointer, so the native side receives only
        /// late-bindable access to whatever object is passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void setAudioData([In, MarshalAs(UnmanagedType.IDispatch)] object audio);
        /// <summary>
        /// The speed crosses as a 4-byte single-precision float.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void rePosition([In] float speed);
    }

    /// <summary>
    /// Extends IDeviceHandler; DispIds here start at 2 with gaps (3, 4, 8, 10 and 12 to 20 are
    /// unused), so dispatch callers must use the listed numbers.
    /// </summary>
    [ComImport, Guid("195C6BC8-C69D-418F-9559-64025AE1627F"), TypeLibType((short) 0x1040)]
    public interface ISpeechMikeHandler : IDeviceHandler
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        void updateStatus();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        void reset();
        /// <summary>
        /// With no MarshalAs, a bool in a COM interface method travels as VARIANT_BOOL: true is
        /// sent as -1 and false as 0, and on return any nonzero value reads as true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        void setEnabled([In] bool b);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        bool isEnabled();
        /// <summary>
        /// Takes the same bool as setEnabled plus an int button value, passed in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(9)]
        void setEnabled2([In] bool b, [In] int button);
        /// <summary>
        /// Returns a bool through the same VARIANT_BOOL conversion instead of void, so the native
        /// result comes back as a value while HRESULT failures still throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        bool setDisplayState([In] int state);
        /// <summary>
        /// Press and release arrive through separate calls (DispIds 0x15 and 0x1c, that is 21 and
        /// 28), each taking an int button value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x15)]
        void processButton([In] int button);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        int getRecorderMode();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x17)]
        void setRecorderMode([In] int mode);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x18)]
        int getRecordingType();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x19)]
        void setRecordingType([In] int type);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1a)]
        bool isPlaying();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1b)]
        int getSpeechMikeMode();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1c)]
        void processRelease([In] int button);
        /// <summary>
        /// The speed methods alternate setter and getter over DispIds 0x1d to 0x22 (29 to 34), each
        /// pair exchanging a 4-byte float.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1d)]
        void setFastForwardSpeed([In] float speed);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(30)]
        float getFastForwardSpeed();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1f)]
        void setRewindSpeed([In] float speed);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x20)]
        float getRewindSpeed();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x21)]
        void setPlaybackSpeed([In] float speed);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x22)]
        float getPlaybackSpeed();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x23)]
        void setSpeechMikeMode([In] int mode);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x24)]
        void useBabbleSound([In] bool enabled);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x25)]
        int getLFHNumber();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x26)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getFirmwareVersion();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x27)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getSerialNumber();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(40)]
        void cleanup();
        /// <summary>
        /// Returns an object marshaled from IDispatch, so callers reach its members by late binding
        /// or by casting to an interface the object supports.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x29)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object getSpMikeCtrl();
    }

    /// <summary>
    /// Holds a location string through a setter and getter pair and answers availability queries
    /// per domain string.
    /// </summary>
    [ComImport, Guid("E99E04BF-EE45-4E59-AF87-7015FB0C94E9"), TypeLibType((short) 0x1040)]
    public interface IStorageManager
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void setLocation([In, MarshalAs(UnmanagedType.BStr)] string location);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getLocation();
        /// <summary>
        /// The domain goes in as a BSTR and the answer comes back as a VARIANT_BOOL converted to a
        /// managed bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        bool isRecognizerAvailable([In, MarshalAs(UnmanagedType.BStr)] string domain);
    }

    /// <summary>
    /// Operations are added as three int values and read back one at a time by an int order
    /// argument; a count is available from getOperationN.
    /// </summary>
    [ComImport, Guid("FF3A3D8E-BCBF-49F8-B22B-E7BBE9AA3B85"), TypeLibType((short) 0x1040)]
    public interface ITestProfile
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void addOperation([In] int behavior, [In] int time, [In] int detail);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        DorriNia.operation getOperation([In] int order);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        int getOperationN();
    }

    /// <summary>
    /// Uses the same nonextensible dual flags (0x10c0) as the factory and exposes only getters, so
    /// this declaration gives no way to change a descriptor.
    /// </summary>
    [ComImport, Guid("C9503104-9D3F-41AC-B8E1-F3DCE101E063"), TypeLibType((short) 0x10c0)]
    public interface IUserDescriptor
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getSpeakerId();
        /// <summary>
        /// MarshalAs Struct on an object return means a VARIANT: the managed type of the result
        /// follows the variant's type tag, so a SAFEARRAY of BSTRs, for example, would arrive as
        /// string[].
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object getParentIds();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string getName();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        bool isGroup();
        /// <summary>
        /// The client version, client change iteration and server version each come back as
        /// separate 32-bit ints with no combined value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        int getClientVersion();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        int getClientChangeIteration();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        int getServerVersion();
    }
}
