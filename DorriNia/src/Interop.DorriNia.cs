/*
 * Declares managed wrappers for six COM classes so .NET code can create them with new and call
 * them with no interop code of its own. Each class carries its CLSID in its Guid attribute, so
 * constructing one has the runtime activate that COM object. Every method is extern with
 * InternalCall, so the runtime forwards each call to the matching member of the interface the
 * class implements and converts arguments and results according to the MarshalAs attributes.
 * Strings cross as BSTRs, object values as VARIANTs, and interface-typed values such as
 * RecognizerDescriptor as interface pointers. No method uses PreserveSig, so a failing HRESULT
 * reaches the caller as an exception rather than as a return value.
 */
namespace DorriNia
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// With ComImport and this Guid, new CloudResourceManagerClass() activates the COM class that
    /// has this CLSID. ClassInterfaceType.None means no class interface is generated, so calls run
    /// through ICloudResourceManager or CloudResourceManager. Its DispIds run from 1 to 0x22 (34)
    /// with no gaps, written partly in decimal and partly in hex.
    /// </summary>
    [ComImport]
    [Guid("DF1C236D-129B-48A1-BD7E-96053537F5A7")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CloudResourceManagerClass : ICloudResourceManager, CloudResourceManager
    {
        /// <summary>
        /// The VARIANT result becomes a managed object whose runtime type is set by what the COM
        /// server returns, so callers must inspect or cast it. Every other method here that returns
        /// object via UnmanagedType.Struct follows the same rule.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object listDownloadedRecognizers();
        /// <summary>
        /// The descriptor crosses as an interface pointer, and the bool comes back as a COM
        /// VARIANT_BOOL. The same descriptor type is taken by downloadRecognizer and
        /// removeRecognizer, so one descriptor object can be checked, downloaded and removed.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool isRecognizerAvailable([In, MarshalAs(UnmanagedType.Interface)] RecognizerDescriptor recognizer);
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void downloadRecognizer([In, MarshalAs(UnmanagedType.Interface)] RecognizerDescriptor recognizer);
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void refreshConfig();
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object listRecognizersPendingDownload();
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listDownloadedUserProfiles();
        /// <summary>
        /// A null user string is marshaled as a null BSTR; how the server treats it is not decided
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern bool isUserProfileAvailable([In, MarshalAs(UnmanagedType.BStr)] string user);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void downloadUserProfile([In, MarshalAs(UnmanagedType.BStr)] string user);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listUserProfilesPendingDownload();
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool isServerAvailable();
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void prepareForServerShutdown();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern int numberOfClientsConnected();
        /// <summary>
        /// The force flag goes in as a VARIANT_BOOL. The server decides what it changes and what a
        /// false result means.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool shutdownServer([In] bool force);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern bool isShutdownRequested();
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listConfigUserNodes();
        /// <summary>
        /// The methods with the suffix 2 add a string argument and take new DispIds, here 0x10 (16)
        /// and 0x11 (17). The originals keep their ids, 6 and 9.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object listDownloadedUserProfiles2([In, MarshalAs(UnmanagedType.BStr)] string userNode);
        [DispId(0x11)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object listUserProfilesPendingDownload2([In, MarshalAs(UnmanagedType.BStr)] string userNode);
        [DispId(0x12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getClientCodeVersion();
        [DispId(0x13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getServerCodeVersion();
        /// <summary>
        /// The decimal 20 sits between 0x13 (19) and 0x15 (21), so the sequence still runs without
        /// gaps. The result arrives as an interface pointer rather than a VARIANT.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern serverPerformanceInfo getServerPerformanceInfo();
        [DispId(0x15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getNumCpuCores();
        [DispId(0x16)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object getConnectedClientVersions();
        [DispId(0x17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object getClientDetails();
        /// <summary>
        /// Returns a string. getPendingRecognizerDownloadTaskId takes the same domain and language
        /// pair and also returns a string, which is the type that getRecognizerDownloadProgress
        /// accepts as its taskId.
        /// </summary>
        [DispId(0x18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string scheduleRecognizerDownload([In, MarshalAs(UnmanagedType.BStr)] string domain, [MarshalAs(UnmanagedType.BStr), In] string language);
        [DispId(0x19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getPendingRecognizerDownloadTaskId([MarshalAs(UnmanagedType.BStr), In] string domain, [MarshalAs(UnmanagedType.BStr), In] string language);
        /// <summary>
        /// The progress value is a 32-bit float, and its scale and range are not fixed by this
        /// declaration.
        /// </summary>
        [DispId(0x1a)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern float getRecognizerDownloadProgress([In, MarshalAs(UnmanagedType.BStr)] string taskId);
        /// <summary>
        /// Forms a set/get pair with getMaintenenceMode at 0x1c (28). Both names are bound exactly
        /// as spelled.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1b)]
        public virtual extern void setMaintenenceMode([In] bool maintenenceMode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1c)]
        public virtual extern bool getMaintenenceMode();
        /// <summary>
        /// The int result is passed through unchanged, and its meaning is defined by the server.
        /// </summary>
        [DispId(0x1d)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int removeRecognizer([In, MarshalAs(UnmanagedType.Interface)] RecognizerDescriptor recognizer);
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(30)]
        public virtual extern object getExceptions();
        /// <summary>
        /// Adds a channel argument to scheduleRecognizerDownload.
        /// getPendingRecognizerDownloadTaskId2 at 0x20 (32) takes the same three strings.
        /// </summary>
        [DispId(0x1f)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string scheduleRecognizerDownload2([In, MarshalAs(UnmanagedType.BStr)] string domain, [MarshalAs(UnmanagedType.BStr), In] string language, [MarshalAs(UnmanagedType.BStr), In] string channel);
        [DispId(0x20)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getPendingRecognizerDownloadTaskId2([MarshalAs(UnmanagedType.BStr), In] string domain, [MarshalAs(UnmanagedType.BStr), In] string language, [In, MarshalAs(UnmanagedType.BStr)] string channel);
        /// <summary>
        /// These two methods add a channel string to isUserProfileAvailable and downloadUserProfile
        /// and take the last two ids, 0x21 (33) and 0x22 (34).
        /// </summary>
        [DispId(0x21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool isUserProfileAvailable2([MarshalAs(UnmanagedType.BStr), In] string user, [In, MarshalAs(UnmanagedType.BStr)] string channel);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x22)]
        public virtual extern void downloadUserProfile2([MarshalAs(UnmanagedType.BStr), In] string user, [In, MarshalAs(UnmanagedType.BStr)] string channel);
    }

    /// <summary>
    /// ComSourceInterfaces names the COM event source interface in a list separated by nulls and
    /// ended by a double null. The runtime uses it to connect the propertyChanged event. DispIds
    /// run 1 to 14 and then 0x10 to 0x15 (16 to 21), and no member here carries 15.
    /// </summary>
    [Guid("D0692470-DC9A-45CC-A9F1-EE766814277F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("DorriNia._ICloudServerProxyEvents\0\0")]
    public class CloudServerProxyClass : ICloudServerProxy, CloudServerProxy, _ICloudServerProxyEvents_Event
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool isConnected();
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getAddress();
        /// <summary>
        /// The address is passed as a BSTR and the port as a 32-bit int that the marshaler does not
        /// check. Validating either value is left to the COM object.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setAddress([MarshalAs(UnmanagedType.BStr), In] string address);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern int getPort();
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setPort([In] int port);
        /// <summary>
        /// The deprecated_ prefix is part of the name that the runtime and any late-bound caller
        /// bind to, so it stays as written.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern int deprecated_getUpdateIntervalMs();
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void deprecated_setUpdateIntervalMs([In] int updateIntervalMs);
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getEngineVersion();
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getNumberOfClientsConnected();
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool getShutdownRequested();
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getNumCpuCores();
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object getConnectedClientVersions();
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object getClientDetails();
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool getMaintenenceMode();
        [DispId(0x10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern object getExceptions();
        [DispId(0x11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void deprecated_setNotifyOnChange([In] bool notifyOnChange);
        [DispId(0x12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool deprecated_getNotifyOnChange();
        [DispId(0x13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void requestNotification();
        /// <summary>
        /// The time comes back as a BSTR rather than a DateTime, so callers must parse it in
        /// whatever format the server produces.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string getLastRestartTime();
        /// <summary>
        /// Like getExceptions at 0x10 (16), this method returns a VARIANT whose content the caller
        /// must inspect before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x15)]
        public virtual extern object getExceptionFrequencies();
        /// <summary>
        /// Adding or removing a handler goes through _ICloudServerProxyEvents_Event, which connects
        /// to the source interface named in ComSourceInterfaces. The delegate type fixes what each
        /// notification carries.
        /// </summary>
        public virtual extern event _ICloudServerProxyEvents_propertyChangedEventHandler propertyChanged;
    }

    /// <summary>
    /// Wraps a COM object with two get/set pairs, an int code at DispIds 1 and 2 and a UserWord at
    /// DispIds 3 and 4.
    /// </summary>
    [ComImport]
    [Guid("E04F0EA8-BD11-11DF-A7D2-939EDFD72085")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CorrectionActionClass : ICorrectionAction, CorrectionAction
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getCode();
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setCode([In] int acode);
        /// <summary>
        /// The UserWord crosses as an interface pointer in both directions, and a null reference is
        /// marshaled as a null pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(3)]
        public virtual extern UserWord getWord();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void setWord([In, MarshalAs(UnmanagedType.Interface)] UserWord word);
    }

    /// <summary>
    /// DispIds here are 2, 5, 6, 7, 9 and 11. The gaps are harmless because each member is bound by
    /// its own id and name, not by its position. Three events are routed through
    /// _IDeviceHandlerEvents_Event, which is named in ComSourceInterfaces.
    /// </summary>
    [ComImport]
    [Guid("EEC7B2EB-1013-45B7-98DE-273CCB6AC4C3")]
    [ComSourceInterfaces("DorriNia._IDeviceHandlerEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class DeviceHandlerClass : IDeviceHandler, DeviceHandler, _IDeviceHandlerEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void updateStatus();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void reset();
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setEnabled([In] bool b);
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool isEnabled();
        /// <summary>
        /// Same flag as setEnabled plus an int button argument, at DispId 9 next to setEnabled at
        /// 6.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void setEnabled2([In] bool b, [In] int button);
        /// <summary>
        /// The int state goes in unchecked, and the bool result is reported by the device object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern bool setDisplayState([In] int state);
        /// <summary>
        /// Each of these three events is hooked through the COM connection point for
        /// _IDeviceHandlerEvents, and each handler's delegate type defines its arguments.
        /// </summary>
        public virtual extern event _IDeviceHandlerEvents_keyPressedEventHandler keyPressed;
        public virtual extern event _IDeviceHandlerEvents_deviceConnectionChangeEventHandler deviceConnectionChange;
        public virtual extern event _IDeviceHandlerEvents_codeScannedEventHandler codeScanned;
    }

    /// <summary>
    /// Six get/set pairs over DispIds 1 to 12, each getter on an odd id and its setter on the next
    /// even one. For example, getServerName is 11 and setServerName is 12.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("48D74E76-1940-4952-BE78-BA09D433B300")]
    [ClassInterface(ClassInterfaceType.None)]
    public class DictationEngineInfoClass : IDictationEngineInfo, DictationEngineInfo
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getAddress();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void setAddress([MarshalAs(UnmanagedType.BStr), In] string address);
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int getPort();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void setPort([In] int port);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(5)]
        public virtual extern string getCodeVersion();
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setCodeVersion([MarshalAs(UnmanagedType.BStr), In] string codeVersion);
        /// <summary>
        /// Both getRecognizerDescs and setRecognizerDescs use VARIANTs, so a managed array or
        /// object passed to the setter is converted by the marshaler. Which element types the
        /// server accepts is not fixed here.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern object getRecognizerDescs();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void setRecognizerDescs([In, MarshalAs(UnmanagedType.Struct)] object recogDescs);
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object getQualityOfService();
        /// <summary>
        /// QoSArray crosses as a VARIANT, the same type that getQualityOfService returns, so a
        /// value read from the getter can be passed back in.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void setQualityOfService([In, MarshalAs(UnmanagedType.Struct)] object QoSArray);
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getServerName();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern void setServerName([MarshalAs(UnmanagedType.BStr), In] string serverName);
    }

    /// <summary>
    /// Declaration order does not match id order here: getRecognizersRt is last but holds DispId 3,
    /// after the pair at 5 and 6. Each member is bound by its attribute, so reordering the
    /// declarations changes no id.
    /// </summary>
    [ComImport]
    [Guid("F499DFBD-56D9-40A3-9009-DC9E3719D57B")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class DictationEngineQoSClass : IDictationEngineQoS, DictationEngineQoS
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string getMeasurementTime();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void setMeasurementTime([MarshalAs(UnmanagedType.BStr), In] string time);
        /// <summary>
        /// The load factor is a 32-bit float in both the getter and setLoadFactor, and no range is
        /// enforced on this side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern float getLoadFactor();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void setLoadFactor([In] float load);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(3)]
        public virtual extern object getRecognizersRt();
    }
}
