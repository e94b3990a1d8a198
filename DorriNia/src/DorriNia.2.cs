using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;

#pragma warning disable 1591

namespace DorriNia
{
	using ComTypes = System.Runtime.InteropServices.ComTypes;

	internal sealed partial class _IEditStreamLiveUploadActionEvents_EventProvider : _IEditStreamLiveUploadActionEvents_Event, System.IDisposable
	{
		private ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		private System.Collections.ArrayList m_aEventSinkHelpers;
		private ComTypes.IConnectionPoint m_ConnectionPoint;

		// From interface _IEditStreamLiveUploadActionEvents_Event
		public event _IEditStreamLiveUploadActionEvents_stateChangedEventHandler stateChanged
		{
			add
			{
				// Locking on the instance serializes add, remove and the lazy Init. Outside code
				// that locks the same provider object contends with these accessors.
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					// Every subscription gets its own sink and its own Advise, so the component
					// calls every sink for every notification. Each sink forwards only the
					// notification whose delegate is set on it.
					_IEditStreamLiveUploadActionEvents_SinkHelper oSink = new _IEditStreamLiveUploadActionEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					// The cookie identifies this one advise and is what Unadvise takes in remove.
					// If Advise throws, the sink never reaches the list and the finally block
					// still releases the lock.
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_stateChangedDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						// The count is read before RemoveAt, so a value of 1 here means the list
						// is now empty. The loop must break right after a removal, because later
						// indexes have shifted and the cached count is stale.
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IEditStreamLiveUploadActionEvents_SinkHelper oSink = (_IEditStreamLiveUploadActionEvents_SinkHelper)m_aEventSinkHelpers[i];
							// Only the first helper holding an equal delegate is removed. A
							// handler added twice has two helpers and two cookies, so it needs two
							// removes. Delegate.Equals compares target and method, and for
							// multicast delegates the whole invocation list.
							if (oSink.m_stateChangedDelegate != null && oSink.m_stateChangedDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								// Releasing on the last helper puts the provider back in its
								// starting state, with both fields null. The next add then runs
								// Init and looks the connection point up again.
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// From interface _IEditStreamLiveUploadActionEvents_Event
		public event _IEditStreamLiveUploadActionEvents_waitingForDraftEventHandler waitingForDraft
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					// Same pattern as stateChanged: one new sink and one Advise for each handler
					// added.
					_IEditStreamLiveUploadActionEvents_SinkHelper oSink = new _IEditStreamLiveUploadActionEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_waitingForDraftDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IEditStreamLiveUploadActionEvents_SinkHelper oSink = (_IEditStreamLiveUploadActionEvents_SinkHelper)m_aEventSinkHelpers[i];
							// Only helpers created for waitingForDraft have this delegate set, so
							// helpers of the other events in the shared list never match.
							if (oSink.m_waitingForDraftDelegate != null && oSink.m_waitingForDraftDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								// The last remove of any event on this provider releases the
								// shared connection point, whichever event added first.
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// From interface _IEditStreamLiveUploadActionEvents_Event
		public event _IEditStreamLiveUploadActionEvents_draftAvailableEventHandler draftAvailable
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					// Same pattern as stateChanged: one sink and one cookie for each handler.
					_IEditStreamLiveUploadActionEvents_SinkHelper oSink = new _IEditStreamLiveUploadActionEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_draftAvailableDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IEditStreamLiveUploadActionEvents_SinkHelper oSink = (_IEditStreamLiveUploadActionEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (oSink.m_draftAvailableDelegate != null && oSink.m_draftAvailableDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// From interface _IEditStreamLiveUploadActionEvents_Event
		public event _IEditStreamLiveUploadActionEvents_jobReadyEventHandler jobReady
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					// Same pattern as stateChanged: one sink and one cookie for each handler.
					_IEditStreamLiveUploadActionEvents_SinkHelper oSink = new _IEditStreamLiveUploadActionEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_jobReadyDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IEditStreamLiveUploadActionEvents_SinkHelper oSink = (_IEditStreamLiveUploadActionEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (oSink.m_jobReadyDelegate != null && oSink.m_jobReadyDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// Constructor
		public _IEditStreamLiveUploadActionEvents_EventProvider(Object container)
			: base()
		{
			// The cast throws InvalidCastException when the container does not implement
			// IConnectionPointContainer. The connection point is looked up only on the first
			// subscription, not here.
			m_ConnectionPointContainer = (ComTypes.IConnectionPointContainer)container;
		}

		/// <summary>
		/// Sets the connection point and the helper list together. The accessors treat a null
		/// m_ConnectionPoint as meaning both are unset.
		/// </summary>
		private void Init()
		{
			ComTypes.IConnectionPoint aPoint = null;
			System.Guid aGUID = new System.Guid("9f372400-b464-40f5-a868-29f016462bf2");
			// A failing HRESULT from FindConnectionPoint surfaces as an exception, which leaves
			// both fields null, so the next add tries again.
			m_ConnectionPointContainer.FindConnectionPoint(ref aGUID, out aPoint);
			m_ConnectionPoint = aPoint;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		public void Dispose()
		{
			System.GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// ClassInterfaceType.None exposes only the event interface to the component, and FHidden hides
	/// the type in type-library browsers.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None), System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	public sealed class _IAsyncRecognizerEvents_SinkHelper : _IAsyncRecognizerEvents
	{
		/// <summary>
		/// The provider sets exactly one of these delegates on each helper; the others stay null.
		/// </summary>
		public _IAsyncRecognizerEvents_recognizerStateChangedEventHandler m_recognizerStateChangedDelegate = null;
		public _IAsyncRecognizerEvents_connectionStateChangedEventHandler m_connectionStateChangedDelegate = null;
		public _IAsyncRecognizerEvents_resultFinalizedEventHandler m_resultFinalizedDelegate = null;
		public _IAsyncRecognizerEvents_speechDetectedEventHandler m_speechDetectedDelegate = null;
		public _IAsyncRecognizerEvents_configurationErrorEventHandler m_configurationErrorDelegate = null;
		public _IAsyncRecognizerEvents_zeroSpeedVsAccuracyEventHandler m_zeroSpeedVsAccuracyDelegate = null;
		public _IAsyncRecognizerEvents_audioMarkerReachedEventHandler m_audioMarkerReachedDelegate = null;
		/// <summary>
		/// Cookie returned by Advise, kept so that remove can Unadvise this exact sink.
		/// </summary>
		public int m_dwCookie = 0;

		/// <summary>
		/// Internal, so only this assembly creates sinks; the providers create one per
		/// subscription.
		/// </summary>
		internal _IAsyncRecognizerEvents_SinkHelper()
		{
		}

		/// <summary>
		/// Called by the component. The null check drops notifications for events this helper was
		/// not created for. Payloads pass through unchanged.
		/// </summary>
		public void recognizerStateChanged(AsyncRecognizer payload1, int payload2, int payload3)
		{
			if (m_recognizerStateChangedDelegate != null)
				m_recognizerStateChangedDelegate(payload1, payload2, payload3);
		}

		public void connectionStateChanged(AsyncRecognizer payload1)
		{
			if (m_connectionStateChangedDelegate != null)
				m_connectionStateChangedDelegate(payload1);
		}

		public void resultFinalized(AsyncRecognizer payload1, AsyncResult payload2)
		{
			if (m_resultFinalizedDelegate != null)
				m_resultFinalizedDelegate(payload1, payload2);
		}

		public void speechDetected(AsyncRecognizer payload1)
		{
			if (m_speechDetectedDelegate != null)
				m_speechDetectedDelegate(payload1);
		}

		public void configurationError(AsyncRecognizer payload1, string payload2)
		{
			if (m_configurationErrorDelegate != null)
				m_configurationErrorDelegate(payload1, payload2);
		}

		public void zeroSpeedVsAccuracy(AsyncRecognizer payload1, bool payload2)
		{
			if (m_zeroSpeedVsAccuracyDelegate != null)
				m_zeroSpeedVsAccuracyDelegate(payload1, payload2);
		}

		public void audioMarkerReached(AsyncRecognizer payload1, string payload2)
		{
			if (m_audioMarkerReachedDelegate != null)
				m_audioMarkerReachedDelegate(payload1, payload2);
		}
	}

	internal sealed partial class _IAsyncRecognizerEvents_EventProvider : _IAsyncRecognizerEvents_Event, System.IDisposable
	{
		/// <summary>
		/// Same lifecycle as the live-upload provider. The connection point and list are created on
		/// the first add and released when the last helper is removed.
		/// </summary>
		private ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		private System.Collections.ArrayList m_aEventSinkHelpers;
		private ComTypes.IConnectionPoint m_ConnectionPoint;

		// From interface _IAsyncRecognizerEvents_Event
		public event _IAsyncRecognizerEvents_recognizerStateChangedEventHandler recognizerStateChanged
		{
			add
			{
				// The same instance lock guards all seven recognizer events, because they share
				// one helper list and one connection point.
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					// One sink and one Advise for each handler, so seven events with one handler
					// each means seven sinks on the connection point.
					_IAsyncRecognizerEvents_SinkHelper oSink = new _IAsyncRecognizerEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_recognizerStateChangedDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						// Read before RemoveAt; a value of 1 means this removal empties the list.
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IAsyncRecognizerEvents_SinkHelper oSink = (_IAsyncRecognizerEvents_SinkHelper)m_aEventSinkHelpers[i];
							// A null value matches nothing here, so removing null does nothing.
							if (oSink.m_recognizerStateChangedDelegate != null && oSink.m_recognizerStateChangedDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								// Releasing here lets the next add on any recognizer event run
								// Init again.
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// From interface _IAsyncRecognizerEvents_Event
		public event _IAsyncRecognizerEvents_connectionStateChangedEventHandler connectionStateChanged
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					_IAsyncRecognizerEvents_SinkHelper oSink = new _IAsyncRecognizerEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					// The cookie is stored before the delegate. A notification arriving in between
					// finds the delegate null and is dropped.
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_connectionStateChangedDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IAsyncRecognizerEvents_SinkHelper oSink = (_IAsyncRecognizerEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (oSink.m_connectionStateChangedDelegate != null && oSink.m_connectionStateChangedDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// From interface _IAsyncRecognizerEvents_Event
		public event _IAsyncRecognizerEvents_resultFinalizedEventHandler resultFinalized
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					_IAsyncRecognizerEvents_SinkHelper oSink = new _IAsyncRecognizerEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_resultFinalizedDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IAsyncRecognizerEvents_SinkHelper oSink = (_IAsyncRecognizerEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (oSink.m_resultFinalizedDelegate != null && oSink.m_resultFinalizedDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// From interface _IAsyncRecognizerEvents_Event
		public event _IAsyncRecognizerEvents_speechDetectedEventHandler speechDetected
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					_IAsyncRecognizerEvents_SinkHelper oSink = new _IAsyncRecognizerEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_speechDetectedDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IAsyncRecognizerEvents_SinkHelper oSink = (_IAsyncRecognizerEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (oSink.m_speechDetectedDelegate != null && oSink.m_speechDetectedDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// From interface _IAsyncRecognizerEvents_Event
		public event _IAsyncRecognizerEvents_configurationErrorEventHandler configurationError
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					_IAsyncRecognizerEvents_SinkHelper oSink = new _IAsyncRecognizerEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_configurationErrorDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IAsyncRecognizerEvents_SinkHelper oSink = (_IAsyncRecognizerEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (oSink.m_configurationErrorDelegate != null && oSink.m_configurationErrorDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// From interface _IAsyncRecognizerEvents_Event
		public event _IAsyncRecognizerEvents_zeroSpeedVsAccuracyEventHandler zeroSpeedVsAccuracy
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					_IAsyncRecognizerEvents_SinkHelper oSink = new _IAsyncRecognizerEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_zeroSpeedVsAccuracyDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IAsyncRecognizerEvents_SinkHelper oSink = (_IAsyncRecognizerEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (oSink.m_zeroSpeedVsAccuracyDelegate != null && oSink.m_zeroSpeedVsAccuracyDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// From interface _IAsyncRecognizerEvents_Event
		public event _IAsyncRecognizerEvents_audioMarkerReachedEventHandler audioMarkerReached
		{
			add
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Init if not yet done
					if (m_ConnectionPoint == null)
						Init();
					_IAsyncRecognizerEvents_SinkHelper oSink = new _IAsyncRecognizerEvents_SinkHelper();
					int nCookie = 0;
					// Advise Sink
					m_ConnectionPoint.Advise(oSink, out nCookie);
					oSink.m_dwCookie = nCookie;
					// Add the eventhandler delegate
					oSink.m_audioMarkerReachedDelegate = value;
					// Finally Adding the helper to the list
					m_aEventSinkHelpers.Add(oSink);
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
			remove
			{
				System.Threading.Monitor.Enter(this);
				try
				{
					// Check if there are any EventHelpers
					if (m_aEventSinkHelpers != null)
					{
						int nHelperCount = m_aEventSinkHelpers.Count;
						// Looking for the helper with the requested delegate
						for (int i = 0;i < nHelperCount;i++)
						{
							// Retrieve the helper from the list
							_IAsyncRecognizerEvents_SinkHelper oSink = (_IAsyncRecognizerEvents_SinkHelper)m_aEventSinkHelpers[i];
							if (oSink.m_audioMarkerReachedDelegate != null && oSink.m_audioMarkerReachedDelegate.Equals(value))
							{
								m_aEventSinkHelpers.RemoveAt(i);
								m_ConnectionPoint.Unadvise(oSink.m_dwCookie);
								if (nHelperCount == 1)
								{
									System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
									// in addition will have to release the connectionpoint
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
						}
					}
				}
				finally
				{
					System.Threading.Monitor.Exit(this);
				}
			}
		}

		// Constructor
		public _IAsyncRecognizerEvents_EventProvider(Object container)
			: base()
		{
			// The cast fails at construction if the container lacks IConnectionPointContainer. The
			// lookup itself waits for the first add.
			m_ConnectionPointContainer = (ComTypes.IConnectionPointContainer)container;
		}

		/// <summary>
		/// Runs only while m_ConnectionPoint is null, that is on the first add or after the last
		/// remove.
		/// </summary>
		private void Init()
		{
			ComTypes.IConnectionPoint aPoint = null;
			// The GUID names the outgoing event interface the recognizer sinks implement.
			System.Guid aGUID = new System.Guid("bb4c6764-e8af-4a6f-9e5a-c726faa1f116");
			m_ConnectionPointContainer.FindConnectionPoint(ref aGUID, out aPoint);
			m_ConnectionPoint = aPoint;
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		public void Dispose()
		{
			System.GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// ClassInterfaceType.None exposes only the audio event interface to the component. FHidden
	/// hides the type in type-library browsers.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None), System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	public sealed class _IAudioEventSourceEvents_SinkHelper : _IAudioEventSourceEvents
	{
		/// <summary>
		/// Each helper carries at most one non-null delegate, matching the event it was advised
		/// for.
		/// </summary>
		public _IAudioEventSourceEvents_audioAlertEventHandler m_audioAlertDelegate = null;
		public _IAudioEventSourceEvents_deviceStateChangedEventHandler m_deviceStateChangedDelegate = null;
		public _IAudioEventSourceEvents_audioLevelEventHandler m_audioLevelDelegate = null;
		/// <summary>
		/// Cookie from Advise, kept for the matching Unadvise.
		/// </summary>
		public int m_dwCookie = 0;

		/// <summary>
		/// Internal, so sinks are created only inside this assembly.
		/// </summary>
		internal _IAudioEventSourceEvents_SinkHelper()
		{
		}

		/// <summary>
		/// The null check makes helpers advised for other audio events ignore this notification.
		/// </summary>
		public void audioAlert(AudioEventSource payload1, int payload2)
		{
			if (m_audioAlertDelegate != null)
				m_audioAlertDelegate(payload1, payload2);
		}

		public void deviceStateChanged(AudioEventSource payload1, int payload2)
		{
			if (m_deviceStateChangedDelegate != null)
				m_deviceStateChangedDelegate(payload1, payload2);
		}

		/// <summary>
		/// Forwards the float level exactly as the component sends it. A helper without an
		/// audioLevel delegate ignores it.
		/// </summary>
		public void audioLevel(AudioEventSource payload1, float payload2)
		{
			if (m_audioLevelDelegate != null)
				m_audioLevelDelegate(payload1, payload2);
		}
	}
}
