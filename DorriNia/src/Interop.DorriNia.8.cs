/*
 * Declares the COM interop types through which managed code calls native components. It covers a
 * dispatch-only listener for transfer task start and finish callbacks, event handler delegates,
 * and importable classes for actions, endpoint lookup, job control, operations and server
 * connections. Each extern member has no managed body: the runtime forwards the call to the native
 * object, selects the member by its DispId, and converts strings to and from BSTRs. Job control
 * works with ObjectId values, which constructObjectId and getJobId produce and the finalize,
 * cancel, status and save calls take.
 */
namespace DorriNia
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// ComVisible(false) keeps this handler type out of what COM sees. It only gives managed
	/// subscribers a typed callback that receives the action as an interface pointer.
	/// </summary>
	[ComVisible(false)]
	public delegate void _IRemoteStorageActionEvents_stateChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] action sender);

	/// <summary>
	/// InterfaceType 2 is InterfaceIsIDispatch, so this listener is reached only through IDispatch
	/// by DispId. TypeLibType 0x1000 marks it as dispatchable. Because DispIds 1 and 2 are what
	/// select each callback, changing them would route a native call to the wrong method.
	/// </summary>
	[ComImport, Guid("803474C0-A13B-11E2-9E96-0800200C9A66"), InterfaceType((short) 2), TypeLibType((short) 0x1000)]
	public interface _ITransferTaskListener
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void transferTaskStarted([In][MarshalAs(UnmanagedType.BStr)] string taskId);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		void transferTaskFinished([In][MarshalAs(UnmanagedType.BStr)] string taskId);
	}

	/// <summary>
	/// Matches the transferTaskFinished signature of _ITransferTaskListener, so a managed handler
	/// can be bound to that callback. The task id arrives already converted from a BSTR.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ITransferTaskListener_transferTaskFinishedEventHandler([In][MarshalAs(UnmanagedType.BStr)] string taskId);

	/// <summary>
	/// Same shape as the finished handler, bound instead to the transferTaskStarted callback.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ITransferTaskListener_transferTaskStartedEventHandler([In][MarshalAs(UnmanagedType.BStr)] string taskId);

	/// <summary>
	/// ComSourceInterfaces names _IActionEvents as the interface whose callbacks raise
	/// stateChanged; the attribute format requires the name list to end in null characters.
	/// ClassInterface 0 is ClassInterfaceType.None, so members are reached through the implemented
	/// interfaces. TypeLibType 2 marks the class as creatable.
	/// </summary>
	[ComImport, Guid("875A2971-5E52-4490-BFAE-6FD0EA72751D"), ComSourceInterfaces("DorriNia._IActionEvents\0\0"), TypeLibType((short) 2), ClassInterface((short) 0)]
	public class actionClass : IAction, action, _IActionEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getActionId();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getAudioCreateTime();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(4)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getFinalizedTime();
		/// <summary>
		/// Returns the state as a raw int code rather than an enum; the meaning of each value is
		/// defined by the native object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
		public virtual extern int getState();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getFailureReason();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getJobId();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(8)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getDisplayName();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
		public virtual extern int getRetryCount();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		public virtual extern void cancel();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
		public virtual extern void resetForContinue();
		/// <summary>
		/// Unlike resetForContinue, this reset passes a RecorderEventData object to the native
		/// action as an interface pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
		public virtual extern void resetForRetry([In][MarshalAs(UnmanagedType.Interface)] RecorderEventData audioData);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
		public virtual extern void abandon();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
		public virtual extern int getActionType();
			/// <summary>
			/// Subscribing attaches a handler to the source interface named on the class, and the
			/// handler runs when the native action raises its state change.
			/// </summary>
			public virtual extern event _IActionEvents_stateChangedEventHandler stateChanged;
	}

	/// <summary>
	/// resolve returns nothing; endpoint strings come only from the two getters, one keyed by an
	/// oid string and one that takes no arguments.
	/// </summary>
	[ComImport, Guid("0F3ED651-0CCE-427A-9D8C-687DC6093317"), TypeLibType((short) 2), ClassInterface((short) 0)]
	public class endpointManagerClass : IEndpointManager, endpointManager
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		public virtual extern void resolve();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getCdsServerEndpoint([In][MarshalAs(UnmanagedType.BStr)] string oid);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getCdsProxyEndpoint();
	}

	[ComImport, Guid("2924331B-5746-4CB0-890F-D943305C4A1B"), ClassInterface((short) 0), TypeLibType((short) 2)]
	public class jobControlClass : IJobControl, jobControl
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getServiceVersion();
		/// <summary>
		/// The report argument is a CdsDocument, and constructCdsDocument is the member here that
		/// supplies one; the job is identified by an ObjectId, not by a string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)][return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ObjectId saveEditedDocument([In][MarshalAs(UnmanagedType.Interface)] ObjectId jobId, [In][MarshalAs(UnmanagedType.Interface)] CdsDocument report);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)][return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ObjectId finalizeJob([In][MarshalAs(UnmanagedType.Interface)] ObjectId jobId);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(4)][return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ObjectId getJobId([In][MarshalAs(UnmanagedType.BStr)] string externalId);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
		public virtual extern void cancelJob([In][MarshalAs(UnmanagedType.Interface)] ObjectId jobId);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(6)][return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern JobStatus getStatus([In][MarshalAs(UnmanagedType.Interface)] ObjectId jobId);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(7)][return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern CdsDocument constructCdsDocument();
		/// <summary>
		/// The timeout is passed by value as a plain int, and no unit is stated on the managed
		/// side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
		public virtual extern void setMethodTimeout([In] int timeout);
		/// <summary>
		/// Wraps a job id string in an ObjectId, the form that finalizeJob, cancelJob and getStatus
		/// take. getJobId produces one from an external id instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(9)][return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ObjectId constructObjectId([In][MarshalAs(UnmanagedType.BStr)] string jobId);
	}

	/// <summary>
	/// Exposes three int getters with no arguments; the values are passed through from the native
	/// operation unchanged.
	/// </summary>
	[ComImport, TypeLibType((short) 2), ClassInterface((short) 0), Guid("A90CE716-F79D-4973-A301-3FBFA8819F73")]
	public class operationClass : IOperation, operation
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		public virtual extern int getBehavior();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		public virtual extern int getTime();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		public virtual extern int getDetail();
	}

	[ComImport, TypeLibType((short) 2), Guid("6269BCF7-1222-4077-9696-C74B192AA93D"), ClassInterface((short) 0)]
	public class serverConnectionClass : IServerConnection, serverConnection
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getServerCodeVersion();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)][return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string getRecognizerResourcesEndpoint();
		/// <summary>
		/// The getter and setter share DispId 3. IDispatch tells them apart by property-get versus
		/// property-put, so both accessors must carry the same id.
		/// </summary>
		[DispId(3)]
		public virtual extern string baseEndpoint
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(3)][return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(3)][param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(4)]
		public virtual extern string userName
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(4)][return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(4)][param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(5)]
		public virtual extern string password
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(5)][return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(5)][param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(6)]
		public virtual extern string account
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(6)][return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(6)][param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(7)]
		public virtual extern string proxyServer
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(7)][return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(7)][param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		/// <summary>
		/// Unlike the other settings, the port is an int, so its accessors need no BSTR marshaling.
		/// </summary>
		[DispId(8)]
		public virtual extern int proxyPort
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
			set;
		}
		[DispId(9)]
		public virtual extern string proxyUserName
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(9)][return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(9)][param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(10)]
		public virtual extern string proxyPassword
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(10)][return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(10)][param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		/// <summary>
		/// Returns another native connection through the serverConnection interface, which has the
		/// same settings surface as this class.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(11)][return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern serverConnection clone();
		/// <summary>
		/// DispIds 12 and 13 are members the program does not call; the ids after them must be
		/// kept so that each method still dispatches to the right native member.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(14)][return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ObjectId getCdsHome();
		/// <summary>
		/// Takes the home as a string, while getCdsHome hands it back as an ObjectId.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
		public virtual extern void setGlobalCdsHome([In][MarshalAs(UnmanagedType.BStr)] string home);
		/// <summary>
		/// DispId 0x10 is 16, the next id after setGlobalCdsHome. The session-level setter takes
		/// the same string form as the global one.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
		public virtual extern void setSessionCdsHome([In][MarshalAs(UnmanagedType.BStr)] string home);
	}
}
