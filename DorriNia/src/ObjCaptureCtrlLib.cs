/*
 * Bridges COM connection-point events to .NET delegates for four event interfaces: speech-control
 * commands and corrections, audio alerts, levels and device state, remote-storage actions, and
 * capture-job state. Each event provider wraps an object that is cast to
 * IConnectionPointContainer. It finds the connection point lazily, on the first handler added.
 * Every added handler gets its own sink helper object, which is registered with Advise; the
 * returned cookie is kept so that removing the handler can Unadvise exactly that sink. When the
 * last sink is removed, the connection point is released and the provider returns to its
 * uninitialised state, so a later add looks the connection point up again.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace DorriNia
{
	/// <summary>
	/// Sink object handed to the connection point's Advise, which receives the speech-control
	/// callbacks and forwards each one to the matching delegate field. An event provider sets only
	/// one delegate per sink, so on any given sink the other callbacks find a null delegate and do
	/// nothing.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IAmeSpeechControlEvents_SinkHelper : _IAmeSpeechControlEvents
	{
		/// <summary>
		/// Public so the event provider can assign the handler after Advise and compare it by
		/// Equals when the handler is removed.
		/// </summary>
		public _IAmeSpeechControlEvents_commandExecutedEventHandler m_commandExecutedDelegate;

		public _IAmeSpeechControlEvents_commandFailedEventHandler m_commandFailedDelegate;

		public _IAmeSpeechControlEvents_textDictated_deprecatedEventHandler m_textDictated_deprecatedDelegate;

		public _IAmeSpeechControlEvents_performCorrectionEventHandler m_performCorrectionDelegate;

		/// <summary>
		/// Cookie returned by Advise for this sink; the remove accessors pass it to Unadvise to
		/// detach this sink alone. It stays 0 until the provider stores the real value.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Internal, so sinks are created only inside this assembly, which in practice means by the
		/// event provider's add accessors.
		/// </summary>
		internal _IAmeSpeechControlEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_commandExecutedDelegate = null;
			m_commandFailedDelegate = null;
			m_textDictated_deprecatedDelegate = null;
			m_performCorrectionDelegate = null;
		}

		/// <summary>
		/// The null check makes the callback a no-op on sinks that were advised for a different
		/// event of the same interface.
		/// </summary>
		public void commandExecuted(AmeSpeechControl control, AsyncResult result)
		{
			if (m_commandExecutedDelegate != null)
			{
				m_commandExecutedDelegate(control, result);
			}
		}

		/// <summary>
		/// Unlike the other callbacks, this one also carries a message string, which is passed
		/// through unchanged.
		/// </summary>
		public void commandFailed(AmeSpeechControl control, AsyncResult result, string message)
		{
			if (m_commandFailedDelegate != null)
			{
				m_commandFailedDelegate(control, result, message);
			}
		}

		public void textDictated_deprecated(AmeSpeechControl control, AsyncResult result)
		{
			if (m_textDictated_deprecatedDelegate != null)
			{
				m_textDictated_deprecatedDelegate(control, result);
			}
		}

		/// <summary>
		/// Same forwarding pattern: invoke the stored delegate only if this sink was created for
		/// this event.
		/// </summary>
		public void performCorrection(AmeSpeechControl control, AsyncResult result)
		{
			if (m_performCorrectionDelegate != null)
			{
				m_performCorrectionDelegate(control, result);
			}
		}
	}
	internal sealed partial class _IAmeSpeechControlEvents_EventProvider : _IAmeSpeechControlEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor and never replaced; Init uses it to look up the connection
		/// point each time the provider starts from the uninitialised state.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// One entry per added handler, in the order they were added. It is created together with
		/// m_ConnectionPoint in Init and set back to null together with it, so both are null or
		/// both are set.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null until the first add, and null again after the last remove; the add accessors test
		/// this field to decide whether Init must run.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// The cast throws InvalidCastException at construction if the object does not implement
		/// IConnectionPointContainer, before any handler is added.
		/// </summary>
		public _IAmeSpeechControlEvents_EventProvider(object RCWConnectionPointContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)RCWConnectionPointContainer;
		}

		/// <summary>
		/// Looks up the connection point for the event interface identified by the GUID and creates
		/// an empty sink list. Called only from add accessors while the provider's lock is held.
		/// </summary>
		private void Init()
		{
			IConnectionPoint ppCP = null;
			// Interface ID of the outgoing event interface that the sink helper implements; it
			// must match the ID the COM object exposes, or FindConnectionPoint fails.
			Guid riid = new Guid("AAAA0DA1-E8AC-4A6F-9E5A-C726FAA1F116");
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = (IConnectionPoint)ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Adding a handler advises a new sink; removing it finds the first sink whose delegate
		/// equals the handler and unadvises it. Adding the same handler twice creates two sinks
		/// with two cookies, and each remove call detaches only one of them.
		/// </summary>
		public event _IAmeSpeechControlEvents_commandExecutedEventHandler commandExecuted
{
    add
    {
        _IAmeSpeechControlEvents_commandExecutedEventHandler handler = value;
			// The lock is on the provider instance itself and covers lazy initialisation, Advise
			// and the list update, so concurrent adds and removes cannot interleave.
			Monitor.Enter(this);
			try
			{
				// First subscription, or first after all sinks were removed: Init finds the
				// connection point and creates a fresh list.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				// A new sink per handler keeps each handler's cookie separate, so one handler can
				// be unadvised without affecting the others.
				_IAmeSpeechControlEvents_SinkHelper pUnkSink = new _IAmeSpeechControlEvents_SinkHelper();
				int pdwCookie = 0;
				// If Advise throws, the handler is neither stored nor added to the list, and the
				// finally block still releases the lock.
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_commandExecutedDelegate = handler;
				// The sink is recorded only after it has a valid cookie, so every list entry can
				// later be passed to Unadvise.
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _IAmeSpeechControlEvents_commandExecutedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				// No sinks have been added, or all were removed: removing a handler is then
				// silently ignored.
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				// Count is read before the loop. Because the loop breaks right after RemoveAt, the
				// shrunken list is never indexed with the old count.
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IAmeSpeechControlEvents_SinkHelper sinkHelper = (_IAmeSpeechControlEvents_SinkHelper)m_aEventSinkHelpers[i];
					// Delegate equality compares the target and method, so a newly built delegate
					// for the same method and object matches the one stored at add time.
					if (sinkHelper.m_commandExecutedDelegate != null && sinkHelper.m_commandExecutedDelegate.Equals(handler))
					{
						// Only the first matching sink is removed and unadvised; if no sink
						// matches, nothing changes.
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						// count is the size before removal, so 1 means this was the only sink. For
						// example, with two handlers added, the first remove sees count 2 and
						// keeps the connection point; the second sees count 1 and releases it.
						if (count == 1)
						{
							// Releases the connection point and clears both fields, returning the
							// provider to the state Init expects on the next add.
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						// Stops after one match so a handler added twice needs two remove calls,
						// one per sink.
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// Same pattern as commandExecuted; the handler is stored in m_commandFailedDelegate and
		/// matched against it on removal.
		/// </summary>
		public event _IAmeSpeechControlEvents_commandFailedEventHandler commandFailed
{
    add
    {
        _IAmeSpeechControlEvents_commandFailedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IAmeSpeechControlEvents_SinkHelper pUnkSink = new _IAmeSpeechControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_commandFailedDelegate = handler;
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _IAmeSpeechControlEvents_commandFailedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IAmeSpeechControlEvents_SinkHelper sinkHelper = (_IAmeSpeechControlEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (sinkHelper.m_commandFailedDelegate != null && sinkHelper.m_commandFailedDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// Same add and remove pattern, using the m_textDictated_deprecatedDelegate field of the
		/// sink.
		/// </summary>
		public event _IAmeSpeechControlEvents_textDictated_deprecatedEventHandler textDictated_deprecated
{
    add
    {
        _IAmeSpeechControlEvents_textDictated_deprecatedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IAmeSpeechControlEvents_SinkHelper pUnkSink = new _IAmeSpeechControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_textDictated_deprecatedDelegate = handler;
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _IAmeSpeechControlEvents_textDictated_deprecatedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IAmeSpeechControlEvents_SinkHelper sinkHelper = (_IAmeSpeechControlEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (sinkHelper.m_textDictated_deprecatedDelegate != null && sinkHelper.m_textDictated_deprecatedDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// Same add and remove pattern, using the m_performCorrectionDelegate field of the sink.
		/// </summary>
		public event _IAmeSpeechControlEvents_performCorrectionEventHandler performCorrection
{
    add
    {
        _IAmeSpeechControlEvents_performCorrectionEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IAmeSpeechControlEvents_SinkHelper pUnkSink = new _IAmeSpeechControlEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_performCorrectionDelegate = handler;
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _IAmeSpeechControlEvents_performCorrectionEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IAmeSpeechControlEvents_SinkHelper sinkHelper = (_IAmeSpeechControlEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (sinkHelper.m_performCorrectionDelegate != null && sinkHelper.m_performCorrectionDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// Only suppresses finalization. It does not unadvise sinks or release the connection
		/// point; that happens only when the last handler is removed.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
		}
	}
	internal sealed partial class _IAudioEventSourceEvents_EventProvider : _IAudioEventSourceEvents_Event, IDisposable
	{
		/// <summary>
		/// Event provider for the audio event source, with the same lazy-initialisation,
		/// per-handler sink and cookie pattern as the speech-control provider. It uses a different
		/// event interface ID and sink type.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		public _IAudioEventSourceEvents_EventProvider(object RCWConnectionPointContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)RCWConnectionPointContainer;
		}

		private void Init()
		{
			IConnectionPoint ppCP = null;
			// Interface ID of the audio event source's outgoing interface, used by
			// FindConnectionPoint.
			Guid riid = new Guid("019F5516-4753-4545-AD9A-5538520952BC");
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = (IConnectionPoint)ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each added handler gets its own audio sink with only m_audioAlertDelegate set. Removing
		/// it unadvises the first sink whose alert delegate equals the handler.
		/// </summary>
		public event _IAudioEventSourceEvents_audioAlertEventHandler audioAlert
{
    add
    {
        _IAudioEventSourceEvents_audioAlertEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				// The sink type is shared by all three audio events; the provider sets only the
				// delegate field for the event being subscribed.
				_IAudioEventSourceEvents_SinkHelper pUnkSink = new _IAudioEventSourceEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_audioAlertDelegate = handler;
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _IAudioEventSourceEvents_audioAlertEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				// As in the other providers, a count of 1 before removal means the last sink is
				// going, and the connection point is released.
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IAudioEventSourceEvents_SinkHelper sinkHelper = (_IAudioEventSourceEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (sinkHelper.m_audioAlertDelegate != null && sinkHelper.m_audioAlertDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// Same pattern for device-state changes; the handler lives in m_deviceStateChangedDelegate
		/// on its own sink.
		/// </summary>
		public event _IAudioEventSourceEvents_deviceStateChangedEventHandler deviceStateChanged
{
    add
    {
        _IAudioEventSourceEvents_deviceStateChangedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IAudioEventSourceEvents_SinkHelper pUnkSink = new _IAudioEventSourceEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_deviceStateChangedDelegate = handler;
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _IAudioEventSourceEvents_deviceStateChangedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IAudioEventSourceEvents_SinkHelper sinkHelper = (_IAudioEventSourceEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (sinkHelper.m_deviceStateChangedDelegate != null && sinkHelper.m_deviceStateChangedDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// Same pattern for audio level notifications; the handler lives in m_audioLevelDelegate on
		/// its own sink.
		/// </summary>
		public event _IAudioEventSourceEvents_audioLevelEventHandler audioLevel
{
    add
    {
        _IAudioEventSourceEvents_audioLevelEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IAudioEventSourceEvents_SinkHelper pUnkSink = new _IAudioEventSourceEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_audioLevelDelegate = handler;
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _IAudioEventSourceEvents_audioLevelEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IAudioEventSourceEvents_SinkHelper sinkHelper = (_IAudioEventSourceEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (sinkHelper.m_audioLevelDelegate != null && sinkHelper.m_audioLevelDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// As with the other providers, this does not detach any sinks that are still advised.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Sink for remote-storage action events. It forwards state changes and stored-audio
	/// notifications to whichever of its two delegates the provider set.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IRemoteStorageActionEvents_SinkHelper : _IRemoteStorageActionEvents
	{
		public _IRemoteStorageActionEvents_stateChangedEventHandler m_stateChangedDelegate;

		public _IRemoteStorageActionEvents_audioStoredEventHandler m_audioStoredDelegate;

		public int m_dwCookie;

		internal _IRemoteStorageActionEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_stateChangedDelegate = null;
			m_audioStoredDelegate = null;
		}

		/// <summary>
		/// Receives the new action state and passes it on only if this sink was created for
		/// stateChanged.
		/// </summary>
		public void stateChanged(action state)
		{
			if (m_stateChangedDelegate != null)
			{
				m_stateChangedDelegate(state);
			}
		}

		/// <summary>
		/// Passes the storage action object unchanged to the handler, if this sink was created for
		/// audioStored.
		/// </summary>
		public void audioStored(RemoteStorageAction storageAction)
		{
			if (m_audioStoredDelegate != null)
			{
				m_audioStoredDelegate(storageAction);
			}
		}
	}
	internal sealed partial class _IRemoteStorageActionEvents_EventProvider : _IRemoteStorageActionEvents_Event, IDisposable
	{
		/// <summary>
		/// Event provider for remote-storage actions, following the same lock, lazy Init, Advise
		/// and cookie bookkeeping as the other providers.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		public _IRemoteStorageActionEvents_EventProvider(object RCWConnectionPointContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)RCWConnectionPointContainer;
		}

		private void Init()
		{
			IConnectionPoint ppCP = null;
			// Interface ID of the remote-storage action event interface implemented by
			// _IRemoteStorageActionEvents_SinkHelper.
			Guid riid = new Guid("9F372400-B464-40F5-A868-29F016462BF3");
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = (IConnectionPoint)ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Add creates and advises a sink holding only the stateChanged handler; remove unadvises
		/// the first sink whose state delegate matches.
		/// </summary>
		public event _IRemoteStorageActionEvents_stateChangedEventHandler stateChanged
{
    add
    {
        _IRemoteStorageActionEvents_stateChangedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IRemoteStorageActionEvents_SinkHelper pUnkSink = new _IRemoteStorageActionEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_stateChangedDelegate = handler;
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _IRemoteStorageActionEvents_stateChangedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IRemoteStorageActionEvents_SinkHelper sinkHelper = (_IRemoteStorageActionEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (sinkHelper.m_stateChangedDelegate != null && sinkHelper.m_stateChangedDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// Same pattern for audioStored: one sink per handler, matched on m_audioStoredDelegate
		/// when removed.
		/// </summary>
		public event _IRemoteStorageActionEvents_audioStoredEventHandler audioStored
{
    add
    {
        _IRemoteStorageActionEvents_audioStoredEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_IRemoteStorageActionEvents_SinkHelper pUnkSink = new _IRemoteStorageActionEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_audioStoredDelegate = handler;
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _IRemoteStorageActionEvents_audioStoredEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IRemoteStorageActionEvents_SinkHelper sinkHelper = (_IRemoteStorageActionEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (sinkHelper.m_audioStoredDelegate != null && sinkHelper.m_audioStoredDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// Suppresses finalization only; the connection point stays advised until the handlers are
		/// removed.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
		}
	}
	/// <summary>
	/// Sink for capture-job events. It forwards job state changes and the retry-limit notification
	/// to its delegates, invoking each only when it is set.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _ICaptureJobEvents_SinkHelper : _ICaptureJobEvents
	{
		public _ICaptureJobEvents_jobStateChangedEventHandler m_jobStateChangedDelegate;

		public _ICaptureJobEvents_retryCountExceededEventHandler m_retryCountExceededDelegate;

		public int m_dwCookie;

		internal _ICaptureJobEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_jobStateChangedDelegate = null;
			m_retryCountExceededDelegate = null;
		}

		/// <summary>
		/// Receives the job whose state changed; the handler has to read the new state from the job
		/// object, because no state value is passed.
		/// </summary>
		public void jobStateChanged(CaptureJob job)
		{
			if (m_jobStateChangedDelegate != null)
			{
				m_jobStateChangedDelegate(job);
			}
		}

		/// <summary>
		/// Signals that the job has exceeded its retry count, passing the same job object to the
		/// handler.
		/// </summary>
		public void retryCountExceeded(CaptureJob job)
		{
			if (m_retryCountExceededDelegate != null)
			{
				m_retryCountExceededDelegate(job);
			}
		}
	}
	internal sealed partial class _ICaptureJobEvents_EventProvider : _ICaptureJobEvents_Event, IDisposable
	{
		/// <summary>
		/// Event provider for capture-job events, sharing the lazy connection-point lookup and
		/// per-handler sink bookkeeping used above.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		public _ICaptureJobEvents_EventProvider(object RCWConnectionPointContainer)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)RCWConnectionPointContainer;
		}

		private void Init()
		{
			IConnectionPoint ppCP = null;
			// Interface ID of the capture-job event interface implemented by
			// _ICaptureJobEvents_SinkHelper.
			Guid riid = new Guid("B2ECE3A0-0F34-404E-A15A-0D0DC5EEF9F4");
			m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
			m_ConnectionPoint = (IConnectionPoint)ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// One sink per added handler, stored in m_jobStateChangedDelegate. Removing the last sink
		/// of either capture-job event releases the shared connection point.
		/// </summary>
		public event _ICaptureJobEvents_jobStateChangedEventHandler jobStateChanged
{
    add
    {
        _ICaptureJobEvents_jobStateChangedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_ICaptureJobEvents_SinkHelper pUnkSink = new _ICaptureJobEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_jobStateChangedDelegate = handler;
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _ICaptureJobEvents_jobStateChangedEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_ICaptureJobEvents_SinkHelper sinkHelper = (_ICaptureJobEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (sinkHelper.m_jobStateChangedDelegate != null && sinkHelper.m_jobStateChangedDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// Same pattern for retryCountExceeded. Because both events share one list and connection
		/// point, the count-of-1 check counts sinks from both events.
		/// </summary>
		public event _ICaptureJobEvents_retryCountExceededEventHandler retryCountExceeded
{
    add
    {
        _ICaptureJobEvents_retryCountExceededEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_ICaptureJobEvents_SinkHelper pUnkSink = new _ICaptureJobEvents_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(pUnkSink, out pdwCookie);
				pUnkSink.m_dwCookie = pdwCookie;
				pUnkSink.m_retryCountExceededDelegate = handler;
				m_aEventSinkHelpers.Add(pUnkSink);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

    remove
    {
        _ICaptureJobEvents_retryCountExceededEventHandler handler = value;
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers == null)
				{
					return;
				}
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_ICaptureJobEvents_SinkHelper sinkHelper = (_ICaptureJobEvents_SinkHelper)m_aEventSinkHelpers[i];
					if (sinkHelper.m_retryCountExceededDelegate != null && sinkHelper.m_retryCountExceededDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						if (count == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
}

		/// <summary>
		/// Suppresses finalization only; the sinks that are still advised remain attached.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
		}
	}
}
