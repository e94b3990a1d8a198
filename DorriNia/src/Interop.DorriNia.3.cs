/*
 * Declares managed bindings for a set of COM interfaces so .NET code can call a native component:
 * a cloud resource manager, a cloud server proxy, a correction action, a device handler, and
 * dictation engine info and quality-of-service objects. None of these interfaces has a managed
 * implementation. The runtime routes each call through the COM object's vtable, or through
 * IDispatch using the DispId, and converts arguments as the MarshalAs attributes direct: BStr for
 * strings, VARIANT for object, and interface pointers for the other COM types. A failing HRESULT
 * from any call is raised as a managed exception, because none of the methods uses PreserveSig.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DorriNia
{
	/// <summary>
	/// TypeLibType 4160 combines the dual (64) and dispatchable (4096) flags, so the object can be
	/// called early-bound through the vtable or late-bound by DispId. Each method's vtable slot
	/// comes from its position in the declaration, so inserting, removing or reordering members
	/// shifts every later slot and breaks early-bound calls.
	/// </summary>
	[ComImport]
	[TypeLibType(4160)]
	[Guid("2B0D9BBE-70D3-44A8-ACF4-47E02841B733")]
	public interface ICloudResourceManager
	{
		/// <summary>
		/// The result is a VARIANT converted to a managed object, so its runtime type depends on
		/// what the native side stores, and callers must check or cast it before use.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object listDownloadedRecognizers();

		/// <summary>
		/// The descriptor is passed as a COM interface pointer. The bool result is marshaled by
		/// default as a VARIANT_BOOL, where true is -1, rather than as a 4-byte Win32 BOOL.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool isRecognizerAvailable([In] [MarshalAs(UnmanagedType.Interface)] RecognizerDescriptor recognizer);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void downloadRecognizer([In] [MarshalAs(UnmanagedType.Interface)] RecognizerDescriptor recognizer);

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void refreshConfig();

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object listRecognizersPendingDownload();

		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object listDownloadedUserProfiles();

		/// <summary>
		/// The user name is passed as a BStr, which the marshaler allocates for the call and frees
		/// afterwards.
		/// </summary>
		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool isUserProfileAvailable([In] [MarshalAs(UnmanagedType.BStr)] string user);

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void downloadUserProfile([In] [MarshalAs(UnmanagedType.BStr)] string user);

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object listUserProfilesPendingDownload();

		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool isServerAvailable();

		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void prepareForServerShutdown();

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int numberOfClientsConnected();

		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool shutdownServer([In] bool force);

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool isShutdownRequested();

		[DispId(15)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object listConfigUserNodes();

		/// <summary>
		/// This keeps the VARIANT result of DispId 6 but adds a BStr argument. It is a separate
		/// member with its own slot and DispId, not an overload.
		/// </summary>
		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object listDownloadedUserProfiles2([In] [MarshalAs(UnmanagedType.BStr)] string userNode);

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object listUserProfilesPendingDownload2([In] [MarshalAs(UnmanagedType.BStr)] string userNode);

		[DispId(18)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getClientCodeVersion();

		[DispId(19)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getServerCodeVersion();

		/// <summary>
		/// Returns a COM interface pointer wrapped in a runtime-callable wrapper, not a copied
		/// value.
		/// </summary>
		[DispId(20)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		serverPerformanceInfo getServerPerformanceInfo();

		[DispId(21)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int getNumCpuCores();

		[DispId(22)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object getConnectedClientVersions();

		[DispId(23)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object getClientDetails();

		/// <summary>
		/// Both arguments and the result are BStrs, and the string returned here has the same type
		/// as the taskId accepted by DispId 26.
		/// </summary>
		[DispId(24)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string scheduleRecognizerDownload([In] [MarshalAs(UnmanagedType.BStr)] string domain, [In] [MarshalAs(UnmanagedType.BStr)] string language);

		[DispId(25)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getPendingRecognizerDownloadTaskId([In] [MarshalAs(UnmanagedType.BStr)] string domain, [In] [MarshalAs(UnmanagedType.BStr)] string language);

		/// <summary>
		/// The result is a 4-byte single-precision float, passed through without conversion.
		/// </summary>
		[DispId(26)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		float getRecognizerDownloadProgress([In] [MarshalAs(UnmanagedType.BStr)] string taskId);

		[DispId(27)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setMaintenenceMode([In] bool maintenenceMode);

		[DispId(28)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool getMaintenenceMode();

		/// <summary>
		/// The int result is the method's own return value and is separate from the HRESULT, which
		/// is turned into an exception when it signals failure.
		/// </summary>
		[DispId(29)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int removeRecognizer([In] [MarshalAs(UnmanagedType.Interface)] RecognizerDescriptor recognizer);

		[DispId(30)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object getExceptions();

		/// <summary>
		/// This adds a third BStr argument to DispId 24 and is bound as its own member.
		/// </summary>
		[DispId(31)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string scheduleRecognizerDownload2([In] [MarshalAs(UnmanagedType.BStr)] string domain, [In] [MarshalAs(UnmanagedType.BStr)] string language, [In] [MarshalAs(UnmanagedType.BStr)] string channel);

		[DispId(32)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getPendingRecognizerDownloadTaskId2([In] [MarshalAs(UnmanagedType.BStr)] string domain, [In] [MarshalAs(UnmanagedType.BStr)] string language, [In] [MarshalAs(UnmanagedType.BStr)] string channel);

		[DispId(33)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool isUserProfileAvailable2([In] [MarshalAs(UnmanagedType.BStr)] string user, [In] [MarshalAs(UnmanagedType.BStr)] string channel);

		[DispId(34)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void downloadUserProfile2([In] [MarshalAs(UnmanagedType.BStr)] string user, [In] [MarshalAs(UnmanagedType.BStr)] string channel);
	}

	/// <summary>
	/// This interface uses the same dual, dispatchable type-library flags as the one above. Its
	/// getAddress/setAddress and getPort/setPort members form getter and setter pairs over BStr and
	/// int values.
	/// </summary>
	[ComImport]
	[TypeLibType(4160)]
	[Guid("D0692470-DC9A-45CC-A9F1-EE766814277E")]
	public interface ICloudServerProxy
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool isConnected();

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getAddress();

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setAddress([In] [MarshalAs(UnmanagedType.BStr)] string address);

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int getPort();

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setPort([In] int port);

		/// <summary>
		/// Members prefixed deprecated_ still occupy vtable slots. Deleting one would move every
		/// later method onto the wrong native entry.
		/// </summary>
		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int deprecated_getUpdateIntervalMs();

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void deprecated_setUpdateIntervalMs([In] int updateIntervalMs);

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getEngineVersion();

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int getNumberOfClientsConnected();

		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool getShutdownRequested();

		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int getNumCpuCores();

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object getConnectedClientVersions();

		[DispId(13)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object getClientDetails();

		[DispId(14)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool getMaintenenceMode();

		/// <summary>
		/// DispId 16 directly follows DispId 14 here. DispIds come from the attributes and need not
		/// be consecutive, while the vtable slot comes from declaration order.
		/// </summary>
		[DispId(16)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object getExceptions();

		[DispId(17)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void deprecated_setNotifyOnChange([In] bool notifyOnChange);

		[DispId(18)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool deprecated_getNotifyOnChange();

		[DispId(19)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void requestNotification();

		[DispId(20)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getLastRestartTime();

		/// <summary>
		/// Like the other object returns, this yields whatever the VARIANT holds, so the caller
		/// must test its type.
		/// </summary>
		[DispId(21)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object getExceptionFrequencies();
	}

	/// <summary>
	/// The order of the attributes makes no difference. The Guid identifies the interface when it
	/// is queried on the COM object.
	/// </summary>
	[ComImport]
	[Guid("27F39E54-BD12-11DF-9D5F-419FDFD72085")]
	[TypeLibType(4160)]
	public interface ICorrectionAction
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int getCode();

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setCode([In] int acode);

		/// <summary>
		/// UserWord crosses the boundary as an interface pointer in both directions, so the getter
		/// and setter exchange object references rather than copies.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		UserWord getWord();

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setWord([In] [MarshalAs(UnmanagedType.Interface)] UserWord word);
	}

	/// <summary>
	/// DispIds here run 2, 5, 6, 7, 9, 11, and late-bound calls must use exactly these values
	/// whatever position a member has.
	/// </summary>
	[ComImport]
	[TypeLibType(4160)]
	[Guid("869E1B22-6E67-48E7-A83B-4AF1AD1639B9")]
	public interface IDeviceHandler
	{
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void updateStatus();

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void reset();

		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setEnabled([In] bool b);

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool isEnabled();

		/// <summary>
		/// This is a distinct member with a second int argument, not an overload of setEnabled. Its
		/// bool argument is marshaled as a VARIANT_BOOL.
		/// </summary>
		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setEnabled2([In] bool b, [In] int button);

		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool setDisplayState([In] int state);
	}

	[ComImport]
	[Guid("C21D8AAF-6EB2-4103-9A29-CAC64169F1F5")]
	[TypeLibType(4160)]
	public interface IDictationEngineInfo
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getAddress();

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setAddress([In] [MarshalAs(UnmanagedType.BStr)] string address);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		int getPort();

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setPort([In] int port);

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getCodeVersion();

		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setCodeVersion([In] [MarshalAs(UnmanagedType.BStr)] string codeVersion);

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object getRecognizerDescs();

		/// <summary>
		/// A managed object passed here is converted to a VARIANT. A managed array, for example,
		/// travels as a SAFEARRAY inside it.
		/// </summary>
		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setRecognizerDescs([In] [MarshalAs(UnmanagedType.Struct)] object recogDescs);

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object getQualityOfService();

		/// <summary>
		/// The QoS value is marshaled through a VARIANT in the same way as setRecognizerDescs.
		/// </summary>
		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setQualityOfService([In] [MarshalAs(UnmanagedType.Struct)] object QoSArray);

		[DispId(11)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getServerName();

		[DispId(12)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setServerName([In] [MarshalAs(UnmanagedType.BStr)] string serverName);
	}

	/// <summary>
	/// Declaration order is getMeasurementTime, setMeasurementTime, getLoadFactor, setLoadFactor,
	/// then getRecognizersRt, and that order, not DispId order, sets the vtable slots.
	/// </summary>
	[ComImport]
	[Guid("09E8C509-3D71-4500-ACEE-8AADE8CDEEF2")]
	[TypeLibType(4160)]
	public interface IDictationEngineQoS
	{
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string getMeasurementTime();

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setMeasurementTime([In] [MarshalAs(UnmanagedType.BStr)] string time);

		/// <summary>
		/// The load factor crosses as a 4-byte float in both the getter and the setter.
		/// </summary>
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		float getLoadFactor();

		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void setLoadFactor([In] float load);

		/// <summary>
		/// DispId 3 comes after DispIds 5 and 6 on purpose. Moving this member to match its number
		/// would change its vtable slot and misroute early-bound calls.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object getRecognizersRt();
	}
}
