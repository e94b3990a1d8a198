/*
 * Connects COM connection-point events to .NET delegates for several event interfaces. Each sink
 * helper implements one COM event interface and, when the source calls one of its methods, passes
 * the arguments to the matching delegate field, or does nothing if that field is null. Each event
 * provider wraps an object cast to IConnectionPointContainer. The first handler added looks up the
 * connection point for the interface ID and starts a sink list; every add then creates a fresh
 * sink, advises it to get a cookie, and stores the handler and cookie in it. Removing a handler
 * finds the first sink holding an equal delegate and unadvises its cookie; when that was the last
 * sink, it also releases the connection point and clears both fields, and all add and remove work
 * runs under a lock on the provider.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
namespace DorriNia
{
    /// <summary>
    /// Receives stateChanged calls from the COM source for a single subscription. Providers create
    /// one instance per added handler, advise it, and keep it in their list. The cookie and
    /// delegate fields are public so the provider can fill them after Advise and later match them
    /// on removal.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IActionEvents_SinkHelper : _IActionEvents
    {
        /// <summary>
        /// Connection cookie returned by Advise. It stays 0 until the provider assigns it, and the
        /// provider passes it back to Unadvise when the handler is removed.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Handler this sink forwards to. The provider compares it with Equals to decide which sink
        /// to unadvise.
        /// </summary>
        public _IActionEvents_stateChangedEventHandler m_stateChangedDelegate;

        /// <summary>
        /// Called through the connection point when the source raises stateChanged. The action
        /// argument is handed over unchanged, and the call returns without effect when no handler
        /// is set.
        /// </summary>
        public void stateChanged(action action)
        {
            _IActionEvents_stateChangedEventHandler stateChangedDelegate;
            // Reading the field into a local once means the null test and the call see the same
            // delegate, even if the field is reassigned between them.
            stateChangedDelegate = this.m_stateChangedDelegate;
            if (stateChangedDelegate == null)
            {
                return;
            }
            else
            {
                stateChangedDelegate(action);
                return;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly creates sinks. A sink starts with no cookie and
        /// no handler, and the add accessor fills both after Advise returns.
        /// </summary>
        internal _IActionEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_stateChangedDelegate = null;
        }
    }

    internal sealed partial class _IActionEvents_EventProvider : _IActionEvents_Event, IDisposable
    {
        /// <summary>
        /// One sink per added handler, in the order they were added. It is null until Init runs and
        /// is set back to null when the last sink is removed; remove uses that null as its
        /// nothing-subscribed test.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add. Add treats null here as the signal to call Init, and remove
        /// clears it again after the final Unadvise.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Set once by the constructor and kept for the provider's lifetime, so Init can look up
        /// the connection point again after a full teardown.
        /// </summary>
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        #region IDisposable Members

        /// <summary>
        /// The provider has no finalizer work of its own; SuppressFinalize takes it off the
        /// finalization queue.
        /// </summary>
        public void Dispose()
        {
            global::System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Looks up the connection point for the event interface ID built from the byte array, then
        /// starts an empty sink list. The ComTypes declaration of FindConnectionPoint reports
        /// failure by throwing. If the source does not offer this interface, the exception reaches
        /// the caller of add, m_ConnectionPoint stays null, and no list is created.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pPoint = null;
            global::System.Guid g = new global::System.Guid(new byte[] {109, 33, 50, 84, 174, 223, 138, 79, 190, 12, 119, 243, 131, 18, 63, 80});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pPoint);
            this.m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint) pPoint;
            // The list is created only after the lookup returns. As a result it exists only
            // alongside a connection point, and both are cleared together on teardown.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each subscriber gets its own sink and its own Advise call. The COM source therefore
        /// holds one connection per handler rather than one shared multicast delegate.
        /// </summary>
        public event _IActionEvents_stateChangedEventHandler stateChanged
        {
            add
            {
                _IActionEvents_stateChangedEventHandler handler = value;
            // Locking the provider serializes adds and removes, so Init runs only once per
            // teardown and the list is never changed by two accessors at the same time.
            lock (this)
            {
                // Both the very first add and the first add after the last handler was removed
                // find null here and run Init.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IActionEvents_SinkHelper pSinkHelper;
                pSinkHelper = new _IActionEvents_SinkHelper();
                global::System.Int32 dwCookie;
                // Advise registers the sink with the source and returns its cookie. If Advise
                // throws, the new sink is dropped and nothing is added to the list.
                this.m_ConnectionPoint.Advise(pSinkHelper, out dwCookie);
                pSinkHelper.m_dwCookie = dwCookie;
                // The handler is stored only after Advise returns. Any call the sink receives
                // before this assignment finds a null delegate and is ignored.
                pSinkHelper.m_stateChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
                return;
            }
        }

            // Removes one subscription matching the handler. A handler that was never added, or a
            // null handler, matches no sink, so the call does nothing.
            remove
            {
                _IActionEvents_stateChangedEventHandler handler = value;
            lock (this)
            {
                // A null list means no handler is subscribed, either because none was ever added
                // or because all were removed. There is nothing to unadvise.
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                else
                {
                    global::System.Int32 icookie;
                    global::System.Int32 cookie;
                    // The count is taken before any removal. The loop breaks right after its
                    // single RemoveAt, so the index never runs past the shortened list.
                    icookie = this.m_aEventSinkHelpers.Count;
                    for (cookie = 0; cookie < icookie; cookie++)
                    {
                        _IActionEvents_SinkHelper pSink = (_IActionEvents_SinkHelper) this.m_aEventSinkHelpers[cookie];
                        // Delegate Equals compares target and method, so a separately created
                        // delegate for the same method on the same object still matches. Only the
                        // first match is removed: a handler added twice needs two removes.
                        if ((pSink.m_stateChangedDelegate != null) && (pSink.m_stateChangedDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(cookie);
                            // The cookie saved at add time identifies exactly this sink's
                            // connection to the source.
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            // icookie holds the count from before RemoveAt, so a value of 1 means
                            // the list is now empty. Example: adding handlers A and B gives a list
                            // of two. Removing A sees 2 and keeps the connection point; removing B
                            // sees 1 and tears everything down.
                            if (icookie == 1)
                            {
                                // Releases the runtime callable wrapper for the connection point.
                                // Nulling both fields afterwards makes the next add run Init and
                                // fetch a fresh connection point.
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Stores the source object as a connection point container without contacting it. The cast
        /// throws InvalidCastException if the object lacks that interface. Nothing is looked up
        /// until the first handler is added.
        /// </summary>
        public _IActionEvents_EventProvider(object pCPC)
        {
            this.m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) pCPC;
        }
    }

    /// <summary>
    /// Sink for the device handler event interface. One instance is created per subscription, and
    /// only the delegate for the subscribed event gets set. The source may call any method of the
    /// interface on any advised sink, and methods whose delegate is null simply return.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IDeviceHandlerEvents_SinkHelper : _IDeviceHandlerEvents
    {
        /// <summary>
        /// Cookie from Advise for this sink. The remove accessors of the device handler provider
        /// pass it to Unadvise.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Each of the three add accessors sets only its own field on a new sink, so a sink created
        /// by the provider carries one non-null delegate among these three.
        /// </summary>
        public _IDeviceHandlerEvents_keyPressedEventHandler m_keyPressedDelegate;
        public _IDeviceHandlerEvents_deviceConnectionChangeEventHandler m_deviceConnectionChangeDelegate;
        public _IDeviceHandlerEvents_codeScannedEventHandler m_codeScannedDelegate;
        /// <summary>
        /// Forwards a key event with its key code and down flag exactly as the source supplied
        /// them.
        /// </summary>
        public void keyPressed(int keyCode, bool down)
        {
            _IDeviceHandlerEvents_keyPressedEventHandler keyPressedDelegate;
            // A single read of the field keeps the check and the invocation consistent if another
            // thread replaces the delegate.
            keyPressedDelegate = this.m_keyPressedDelegate;
            if (keyPressedDelegate == null)
            {
                return;
            }
            else
            {
                keyPressedDelegate(keyCode, down);
                return;
            }
        }

        /// <summary>
        /// Forwards the connection-change flag. Sinks created for keyPressed or codeScanned have no
        /// delegate here and ignore the call.
        /// </summary>
        public void deviceConnectionChange(bool arg0)
        {
            _IDeviceHandlerEvents_deviceConnectionChangeEventHandler deviceConnectionChangeDelegate;
            deviceConnectionChangeDelegate = this.m_deviceConnectionChangeDelegate;
            if (deviceConnectionChangeDelegate == null)
            {
                return;
            }
            else
            {
                deviceConnectionChangeDelegate(arg0);
                return;
            }
        }

        /// <summary>
        /// Forwards the scanned string as received, including null if the source sends no value.
        /// </summary>
        public void codeScanned(string arg0)
        {
            _IDeviceHandlerEvents_codeScannedEventHandler codeScannedDelegate;
            codeScannedDelegate = this.m_codeScannedDelegate;
            if (codeScannedDelegate == null)
            {
                return;
            }
            else
            {
                codeScannedDelegate(arg0);
                return;
            }
        }

        /// <summary>
        /// Starts empty. The add accessors set the cookie and one delegate once Advise has
        /// succeeded.
        /// </summary>
        internal _IDeviceHandlerEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_keyPressedDelegate = null;
            this.m_deviceConnectionChangeDelegate = null;
            this.m_codeScannedDelegate = null;
        }
    }

    internal sealed partial class _IDeviceHandlerEvents_EventProvider : _IDeviceHandlerEvents_Event, IDisposable
    {
        /// <summary>
        /// A single list and connection point serve keyPressed, deviceConnectionChange and
        /// codeScanned together. The connection point is released only when the combined list drops
        /// to empty, not when one event loses its last handler.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        #region IDisposable Members

        /// <summary>
        /// Only suppresses finalization. Sinks stay advised and the connection point stays held;
        /// those are undone only through the remove accessors.
        /// </summary>
        public void Dispose()
        {
            global::System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Performs the same lookup as the other providers, using this interface's ID. Whichever of
        /// the three add accessors runs first on an uninitialized provider calls it.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pPoint = null;
            global::System.Guid g = new global::System.Guid(new byte[] {34, 52, 255, 11, 220, 154, 178, 64, 174, 245, 184, 91, 53, 2, 143, 241});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pPoint);
            this.m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint) pPoint;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes a key handler by creating a sink whose only set delegate is the key delegate.
        /// </summary>
        public event _IDeviceHandlerEvents_keyPressedEventHandler keyPressed
        {
            add
            {
                _IDeviceHandlerEvents_keyPressedEventHandler handler = value;
            // The lock is shared with the other two events, so subscriptions to different events
            // on this provider also run one after another.
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IDeviceHandlerEvents_SinkHelper pSinkHelper;
                pSinkHelper = new _IDeviceHandlerEvents_SinkHelper();
                global::System.Int32 dwCookie;
                // Each keyPressed handler receives its own cookie, even if the same delegate is
                // added more than once.
                this.m_ConnectionPoint.Advise(pSinkHelper, out dwCookie);
                pSinkHelper.m_dwCookie = dwCookie;
                pSinkHelper.m_keyPressedDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
                return;
            }
        }

            remove
            {
                // Looks only at the keyPressed field of each sink. Sinks for the other two events
                // share the list but are skipped.
                _IDeviceHandlerEvents_keyPressedEventHandler handler = value;
            lock (this)
            {
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                else
                {
                    global::System.Int32 icookie;
                    global::System.Int32 cookie;
                    // This count includes sinks for all three events. Example: with one keyPressed
                    // and one codeScanned handler, removing the key handler sees 2 and keeps the
                    // connection point open for codeScanned.
                    icookie = this.m_aEventSinkHelpers.Count;
                    for (cookie = 0; cookie < icookie; cookie++)
                    {
                        _IDeviceHandlerEvents_SinkHelper pSink = (_IDeviceHandlerEvents_SinkHelper) this.m_aEventSinkHelpers[cookie];
                        if ((pSink.m_keyPressedDelegate != null) && (pSink.m_keyPressedDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(cookie);
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (icookie == 1)
                            {
                                // This point is reached only when the removed sink was the last
                                // one of any event type.
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Subscribes a connection-change handler. If the provider is still uninitialized, this is
        /// where Init runs.
        /// </summary>
        public event _IDeviceHandlerEvents_deviceConnectionChangeEventHandler deviceConnectionChange
        {
            add
            {
                _IDeviceHandlerEvents_deviceConnectionChangeEventHandler handler = value;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    // If the lookup throws, no sink has been created yet and the provider stays
                    // uninitialized.
                    this.Init();
                }
                _IDeviceHandlerEvents_SinkHelper pSinkHelper;
                pSinkHelper = new _IDeviceHandlerEvents_SinkHelper();
                global::System.Int32 dwCookie;
                this.m_ConnectionPoint.Advise(pSinkHelper, out dwCookie);
                pSinkHelper.m_dwCookie = dwCookie;
                // The connection-change delegate is the only field set on this sink; key and scan
                // calls reaching it return without effect.
                pSinkHelper.m_deviceConnectionChangeDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
                return;
            }
        }

            // Unsubscribes one connection-change handler, using the same first-match rule as the
            // other events.
            remove
            {
                _IDeviceHandlerEvents_deviceConnectionChangeEventHandler handler = value;
            lock (this)
            {
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                else
                {
                    global::System.Int32 icookie;
                    global::System.Int32 cookie;
                    icookie = this.m_aEventSinkHelpers.Count;
                    for (cookie = 0; cookie < icookie; cookie++)
                    {
                        _IDeviceHandlerEvents_SinkHelper pSink = (_IDeviceHandlerEvents_SinkHelper) this.m_aEventSinkHelpers[cookie];
                        // Sinks holding key or scan delegates have null here and are passed over.
                        if ((pSink.m_deviceConnectionChangeDelegate != null) && (pSink.m_deviceConnectionChangeDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(cookie);
                            // Ends the connection for the one matched sink; the other advised
                            // sinks keep receiving calls.
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (icookie == 1)
                            {
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Subscribes a scan handler. Each added handler results in a separate connection to the
        /// source.
        /// </summary>
        public event _IDeviceHandlerEvents_codeScannedEventHandler codeScanned
        {
            add
            {
                _IDeviceHandlerEvents_codeScannedEventHandler handler = value;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _IDeviceHandlerEvents_SinkHelper pSinkHelper;
                pSinkHelper = new _IDeviceHandlerEvents_SinkHelper();
                global::System.Int32 dwCookie;
                this.m_ConnectionPoint.Advise(pSinkHelper, out dwCookie);
                pSinkHelper.m_dwCookie = dwCookie;
                // The handler is attached after the cookie, so both are present before the sink
                // enters the list that remove searches.
                pSinkHelper.m_codeScannedDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
                return;
            }
        }

            // Unsubscribes one scan handler. A handler never added leaves the list and the
            // connection point untouched.
            remove
            {
                _IDeviceHandlerEvents_codeScannedEventHandler handler = value;
            lock (this)
            {
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                else
                {
                    global::System.Int32 icookie;
                    global::System.Int32 cookie;
                    icookie = this.m_aEventSinkHelpers.Count;
                    for (cookie = 0; cookie < icookie; cookie++)
                    {
                        _IDeviceHandlerEvents_SinkHelper pSink = (_IDeviceHandlerEvents_SinkHelper) this.m_aEventSinkHelpers[cookie];
                        // Matching is by delegate equality on the scan field only.
                        if ((pSink.m_codeScannedDelegate != null) && (pSink.m_codeScannedDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(cookie);
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            // Compares the pre-removal count of all sinks, so this holds only when
                            // no handler of any of the three events remains.
                            if (icookie == 1)
                            {
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Stores the container so that later Init calls can find the device handler connection
        /// point.
        /// </summary>
        public _IDeviceHandlerEvents_EventProvider(object pCPC)
        {
            this.m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) pCPC;
        }
    }

    /// <summary>
    /// Sink for the capture recorder event interface, with five forwarding methods. A
    /// provider-created instance has only the delegate for the subscribed event set, so the other
    /// four methods on it do nothing.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ICaptureRecorderEvents_SinkHelper : _ICaptureRecorderEvents
    {
        /// <summary>
        /// Cookie from Advise, handed back to Unadvise when this sink's handler is removed.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Five handler slots, one per recorder event. The matching add accessor fills exactly one
        /// of them.
        /// </summary>
        public _ICaptureRecorderEvents_audioInitializedEventHandler m_audioInitializedDelegate;
        public _ICaptureRecorderEvents_audioAvailableEventHandler m_audioAvailableDelegate;
        public _ICaptureRecorderEvents_audioFinalizedEventHandler m_audioFinalizedDelegate;
        public _ICaptureRecorderEvents_audioCanceledEventHandler m_audioCanceledDelegate;
        public _ICaptureRecorderEvents_audioResumedEventHandler m_audioResumedDelegate;
        /// <summary>
        /// Has no arguments to pass, so it only invokes the handler if one is set.
        /// </summary>
        public void audioInitialized()
        {
            _ICaptureRecorderEvents_audioInitializedEventHandler audioInitializedDelegate;
            audioInitializedDelegate = this.m_audioInitializedDelegate;
            if (audioInitializedDelegate == null)
            {
                return;
            }
            else
            {
                audioInitializedDelegate();
                return;
            }
        }

        /// <summary>
        /// Forwards the event data object to the handler exactly as the source supplied it.
        /// </summary>
        public void audioAvailable(RecorderEventData data)
        {
            _ICaptureRecorderEvents_audioAvailableEventHandler audioAvailableDelegate;
            audioAvailableDelegate = this.m_audioAvailableDelegate;
            if (audioAvailableDelegate == null)
            {
                return;
            }
            else
            {
                audioAvailableDelegate(data);
                return;
            }
        }

        /// <summary>
        /// Like audioAvailable, passes the data object through unchanged.
        /// </summary>
        public void audioFinalized(RecorderEventData data)
        {
            _ICaptureRecorderEvents_audioFinalizedEventHandler audioFinalizedDelegate;
            audioFinalizedDelegate = this.m_audioFinalizedDelegate;
            if (audioFinalizedDelegate == null)
            {
                return;
            }
            else
            {
                audioFinalizedDelegate(data);
                return;
            }
        }

        /// <summary>
        /// Passes the error code and its detail text together, in the order the source supplied
        /// them.
        /// </summary>
        public void audioCanceled(int error, string errorDetails)
        {
            _ICaptureRecorderEvents_audioCanceledEventHandler audioCanceledDelegate;
            audioCanceledDelegate = this.m_audioCanceledDelegate;
            if (audioCanceledDelegate == null)
            {
                return;
            }
            else
            {
                audioCanceledDelegate(error, errorDetails);
                return;
            }
        }

        /// <summary>
        /// Forwards the resume event's data object with no processing.
        /// </summary>
        public void audioResumed(RecorderEventData data)
        {
            _ICaptureRecorderEvents_audioResumedEventHandler audioResumedDelegate;
            audioResumedDelegate = this.m_audioResumedDelegate;
            if (audioResumedDelegate == null)
            {
                return;
            }
            else
            {
                audioResumedDelegate(data);
                return;
            }
        }

        /// <summary>
        /// Every delegate slot starts null until the owning add accessor sets one after Advise.
        /// </summary>
        internal _ICaptureRecorderEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_audioInitializedDelegate = null;
            this.m_audioAvailableDelegate = null;
            this.m_audioFinalizedDelegate = null;
            this.m_audioCanceledDelegate = null;
            this.m_audioResumedDelegate = null;
        }
    }

    internal sealed partial class _ICaptureRecorderEvents_EventProvider : _ICaptureRecorderEvents_Event, IDisposable
    {
        /// <summary>
        /// Shared by all five recorder events. The connection point is kept as long as any sink for
        /// any of them remains.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        #region IDisposable Members

        /// <summary>
        /// Finalization is suppressed, but nothing is unadvised here. Subscribers must remove their
        /// handlers to end connections.
        /// </summary>
        public void Dispose()
        {
            global::System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Finds the capture recorder connection point by its interface ID. It runs again after a
        /// full teardown because the container reference is kept.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pPoint = null;
            global::System.Guid g = new global::System.Guid(new byte[] {240, 76, 43, 243, 122, 96, 218, 77, 175, 214, 178, 225, 111, 239, 46, 52});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pPoint);
            this.m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint) pPoint;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes a no-argument handler that is called when the source reports audio
        /// initialization.
        /// </summary>
        public event _ICaptureRecorderEvents_audioInitializedEventHandler audioInitialized
        {
            add
            {
                _ICaptureRecorderEvents_audioInitializedEventHandler handler = value;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ICaptureRecorderEvents_SinkHelper pSinkHelper;
                pSinkHelper = new _ICaptureRecorderEvents_SinkHelper();
                global::System.Int32 dwCookie;
                // On success, Advise hands back the cookie that the matching remove later uses.
                this.m_ConnectionPoint.Advise(pSinkHelper, out dwCookie);
                pSinkHelper.m_dwCookie = dwCookie;
                pSinkHelper.m_audioInitializedDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
                return;
            }
        }

            remove
            {
                _ICaptureRecorderEvents_audioInitializedEventHandler handler = value;
            lock (this)
            {
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                else
                {
                    global::System.Int32 icookie;
                    global::System.Int32 cookie;
                    icookie = this.m_aEventSinkHelpers.Count;
                    for (cookie = 0; cookie < icookie; cookie++)
                    {
                        _ICaptureRecorderEvents_SinkHelper pSink = (_ICaptureRecorderEvents_SinkHelper) this.m_aEventSinkHelpers[cookie];
                        // Only sinks created for audioInitialized have a non-null value here.
                        if ((pSink.m_audioInitializedDelegate != null) && (pSink.m_audioInitializedDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(cookie);
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            // Example: with one audioInitialized and one audioFinalized handler
                            // added, removing the first sees a count of 2, so teardown waits for
                            // the second.
                            if (icookie == 1)
                            {
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Each audioAvailable handler gets its own advised sink and cookie.
        /// </summary>
        public event _ICaptureRecorderEvents_audioAvailableEventHandler audioAvailable
        {
            add
            {
                _ICaptureRecorderEvents_audioAvailableEventHandler handler = value;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ICaptureRecorderEvents_SinkHelper pSinkHelper;
                pSinkHelper = new _ICaptureRecorderEvents_SinkHelper();
                global::System.Int32 dwCookie;
                this.m_ConnectionPoint.Advise(pSinkHelper, out dwCookie);
                pSinkHelper.m_dwCookie = dwCookie;
                pSinkHelper.m_audioAvailableDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
                return;
            }
        }

            // Only the first sink whose audioAvailable delegate equals the handler is removed.
            remove
            {
                _ICaptureRecorderEvents_audioAvailableEventHandler handler = value;
            lock (this)
            {
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                else
                {
                    global::System.Int32 icookie;
                    global::System.Int32 cookie;
                    icookie = this.m_aEventSinkHelpers.Count;
                    for (cookie = 0; cookie < icookie; cookie++)
                    {
                        _ICaptureRecorderEvents_SinkHelper pSink = (_ICaptureRecorderEvents_SinkHelper) this.m_aEventSinkHelpers[cookie];
                        if ((pSink.m_audioAvailableDelegate != null) && (pSink.m_audioAvailableDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(cookie);
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (icookie == 1)
                            {
                                // Releasing the wrapper here and nulling the fields means a later
                                // add starts again from Init.
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Subscribes a handler for the finalized-audio data; the sink forwards the data object
        /// unchanged.
        /// </summary>
        public event _ICaptureRecorderEvents_audioFinalizedEventHandler audioFinalized
        {
            add
            {
                _ICaptureRecorderEvents_audioFinalizedEventHandler handler = value;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ICaptureRecorderEvents_SinkHelper pSinkHelper;
                pSinkHelper = new _ICaptureRecorderEvents_SinkHelper();
                global::System.Int32 dwCookie;
                this.m_ConnectionPoint.Advise(pSinkHelper, out dwCookie);
                pSinkHelper.m_dwCookie = dwCookie;
                pSinkHelper.m_audioFinalizedDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
                return;
            }
        }

            // A null list returns at once, so removing after a full teardown does nothing.
            remove
            {
                _ICaptureRecorderEvents_audioFinalizedEventHandler handler = value;
            lock (this)
            {
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                else
                {
                    global::System.Int32 icookie;
                    global::System.Int32 cookie;
                    icookie = this.m_aEventSinkHelpers.Count;
                    for (cookie = 0; cookie < icookie; cookie++)
                    {
                        _ICaptureRecorderEvents_SinkHelper pSink = (_ICaptureRecorderEvents_SinkHelper) this.m_aEventSinkHelpers[cookie];
                        if ((pSink.m_audioFinalizedDelegate != null) && (pSink.m_audioFinalizedDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(cookie);
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (icookie == 1)
                            {
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Subscribes a handler that receives the error code and detail text.
        /// </summary>
        public event _ICaptureRecorderEvents_audioCanceledEventHandler audioCanceled
        {
            add
            {
                _ICaptureRecorderEvents_audioCanceledEventHandler handler = value;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ICaptureRecorderEvents_SinkHelper pSinkHelper;
                pSinkHelper = new _ICaptureRecorderEvents_SinkHelper();
                global::System.Int32 dwCookie;
                this.m_ConnectionPoint.Advise(pSinkHelper, out dwCookie);
                pSinkHelper.m_dwCookie = dwCookie;
                pSinkHelper.m_audioCanceledDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
                return;
            }
        }

            remove
            {
                _ICaptureRecorderEvents_audioCanceledEventHandler handler = value;
            lock (this)
            {
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                else
                {
                    global::System.Int32 icookie;
                    global::System.Int32 cookie;
                    icookie = this.m_aEventSinkHelpers.Count;
                    for (cookie = 0; cookie < icookie; cookie++)
                    {
                        _ICaptureRecorderEvents_SinkHelper pSink = (_ICaptureRecorderEvents_SinkHelper) this.m_aEventSinkHelpers[cookie];
                        // A handler subscribed to a different recorder event never matches here,
                        // because only this field is compared.
                        if ((pSink.m_audioCanceledDelegate != null) && (pSink.m_audioCanceledDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(cookie);
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (icookie == 1)
                            {
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Subscribes a handler for resumed-audio data using the same one-sink-per-handler pattern.
        /// </summary>
        public event _ICaptureRecorderEvents_audioResumedEventHandler audioResumed
        {
            add
            {
                _ICaptureRecorderEvents_audioResumedEventHandler handler = value;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ICaptureRecorderEvents_SinkHelper pSinkHelper;
                pSinkHelper = new _ICaptureRecorderEvents_SinkHelper();
                global::System.Int32 dwCookie;
                this.m_ConnectionPoint.Advise(pSinkHelper, out dwCookie);
                pSinkHelper.m_dwCookie = dwCookie;
                pSinkHelper.m_audioResumedDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
                return;
            }
        }

            // Removes at most one sink per call, even when several sinks hold equal delegates.
            remove
            {
                _ICaptureRecorderEvents_audioResumedEventHandler handler = value;
            lock (this)
            {
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                else
                {
                    global::System.Int32 icookie;
                    global::System.Int32 cookie;
                    icookie = this.m_aEventSinkHelpers.Count;
                    for (cookie = 0; cookie < icookie; cookie++)
                    {
                        _ICaptureRecorderEvents_SinkHelper pSink = (_ICaptureRecorderEvents_SinkHelper) this.m_aEventSinkHelpers[cookie];
                        if ((pSink.m_audioResumedDelegate != null) && (pSink.m_audioResumedDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(cookie);
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            if (icookie == 1)
                            {
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Only stores the container. No connection is made until a recorder event handler is
        /// added.
        /// </summary>
        public _ICaptureRecorderEvents_EventProvider(object pCPC)
        {
            this.m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) pCPC;
        }
    }

    /// <summary>
    /// Sink for the cloud server proxy event interface, which has one method. Each subscription
    /// gets its own instance with the property-change delegate set.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ICloudServerProxyEvents_SinkHelper : _ICloudServerProxyEvents
    {
        /// <summary>
        /// Advise cookie used to end this sink's connection.
        /// </summary>
        public int m_dwCookie;
        public _ICloudServerProxyEvents_propertyChangedEventHandler m_propertyChangedDelegate;
        /// <summary>
        /// Passes all four arguments, including the error code and detail text, on to the handler
        /// in their original order.
        /// </summary>
        public void propertyChanged(string propertyPath, int error, string errorDetails, bool hasChanges)
        {
            _ICloudServerProxyEvents_propertyChangedEventHandler propertyChangedDelegate;
            // Copies the delegate once so the null check and the call cannot see different values.
            propertyChangedDelegate = this.m_propertyChangedDelegate;
            if (propertyChangedDelegate == null)
            {
                return;
            }
            else
            {
                propertyChangedDelegate(propertyPath, error, errorDetails, hasChanges);
                return;
            }
        }

        /// <summary>
        /// Starts with a zero cookie and no handler; the add accessor fills both.
        /// </summary>
        internal _ICloudServerProxyEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_propertyChangedDelegate = null;
        }
    }

    internal sealed partial class _ICloudServerProxyEvents_EventProvider : _ICloudServerProxyEvents_Event, IDisposable
    {
        /// <summary>
        /// Holds one sink per added property-change handler; emptied back to null when the last one
        /// is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;

        #region IDisposable Members

        /// <summary>
        /// Suppresses finalization only; advised sinks remain until their handlers are removed.
        /// </summary>
        public void Dispose()
        {
            global::System.GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Resolves the property-change connection point from the container by its interface ID and
        /// starts a new list.
        /// </summary>
        private void Init()
        {
            global::System.Runtime.InteropServices.ComTypes.IConnectionPoint pPoint = null;
            global::System.Guid g = new global::System.Guid(new byte[] {100, 103, 76, 187, 175, 232, 111, 74, 158, 90, 199, 38, 250, 161, 242, 39});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pPoint);
            this.m_ConnectionPoint = (global::System.Runtime.InteropServices.ComTypes.IConnectionPoint) pPoint;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// The only event this provider exposes. Adding a handler advises a new sink every time.
        /// </summary>
        public event _ICloudServerProxyEvents_propertyChangedEventHandler propertyChanged
        {
            add
            {
                _ICloudServerProxyEvents_propertyChangedEventHandler handler = value;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ICloudServerProxyEvents_SinkHelper pSinkHelper;
                pSinkHelper = new _ICloudServerProxyEvents_SinkHelper();
                global::System.Int32 dwCookie;
                // Registers the sink and receives the cookie that remove later passes to Unadvise.
                this.m_ConnectionPoint.Advise(pSinkHelper, out dwCookie);
                pSinkHelper.m_dwCookie = dwCookie;
                pSinkHelper.m_propertyChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(pSinkHelper);
                return;
            }
        }

            // Unsubscribes by finding the first sink with an equal property-change delegate.
            remove
            {
                _ICloudServerProxyEvents_propertyChangedEventHandler handler = value;
            lock (this)
            {
                if (this.m_aEventSinkHelpers == null)
                {
                    return;
                }
                else
                {
                    global::System.Int32 icookie;
                    global::System.Int32 cookie;
                    icookie = this.m_aEventSinkHelpers.Count;
                    for (cookie = 0; cookie < icookie; cookie++)
                    {
                        _ICloudServerProxyEvents_SinkHelper pSink = (_ICloudServerProxyEvents_SinkHelper) this.m_aEventSinkHelpers[cookie];
                        // A null delegate field is skipped before Equals is called, so an empty
                        // slot cannot match.
                        if ((pSink.m_propertyChangedDelegate != null) && (pSink.m_propertyChangedDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(cookie);
                            this.m_ConnectionPoint.Unadvise(pSink.m_dwCookie);
                            // Because this provider has a single event, this means the last
                            // property-change handler is being removed.
                            if (icookie == 1)
                            {
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
        }

        /// <summary>
        /// Casts and keeps the container; lookup waits for the first handler.
        /// </summary>
        public _ICloudServerProxyEvents_EventProvider(object pCPC)
        {
            this.m_ConnectionPointContainer = (global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) pCPC;
        }
    }

    /// <summary>
    /// Sink for the live-upload action event interface, with four forwarding methods. Like the
    /// other sinks, it invokes only the delegates that have been set and ignores calls for the
    /// rest.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IEditStreamLiveUploadActionEvents_SinkHelper : _IEditStreamLiveUploadActionEvents
    {
        /// <summary>
        /// Advise cookie for this sink; 0 until assigned.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Four handler slots, one per event of this interface. Its stateChanged delegate type is
        /// separate from the one in _IActionEvents_SinkHelper.
        /// </summary>
        public _IEditStreamLiveUploadActionEvents_stateChangedEventHandler m_stateChangedDelegate;
        public _IEditStreamLiveUploadActionEvents_waitingForDraftEventHandler m_waitingForDraftDelegate;
        public _IEditStreamLiveUploadActionEvents_draftAvailableEventHandler m_draftAvailableDelegate;
        public _IEditStreamLiveUploadActionEvents_jobReadyEventHandler m_jobReadyDelegate;
        /// <summary>
        /// Forwards the state change with the action argument unchanged.
        /// </summary>
        public void stateChanged(action action)
        {
            _IEditStreamLiveUploadActionEvents_stateChangedEventHandler stateChangedDelegate;
            stateChangedDelegate = this.m_stateChangedDelegate;
            if (stateChangedDelegate == null)
            {
                return;
            }
            else
            {
                stateChangedDelegate(action);
                return;
            }
        }

        /// <summary>
        /// Passes the live-upload action object to the handler as received.
        /// </summary>
        public void waitingForDraft(EditStreamLiveUploadAction action)
        {
            _IEditStreamLiveUploadActionEvents_waitingForDraftEventHandler waitingForDraftDelegate;
            waitingForDraftDelegate = this.m_waitingForDraftDelegate;
            if (waitingForDraftDelegate == null)
            {
                return;
            }
            else
            {
                waitingForDraftDelegate(action);
                return;
            }
        }

        /// <summary>
        /// Forwards the action together with the draft identifier string, unchanged.
        /// </summary>
        public void draftAvailable(EditStreamLiveUploadAction action, string draftGuid)
        {
            _IEditStreamLiveUploadActionEvents_draftAvailableEventHandler draftAvailableDelegate;
            draftAvailableDelegate = this.m_draftAvailableDelegate;
            if (draftAvailableDelegate == null)
            {
                return;
            }
            else
            {
                draftAvailableDelegate(action, draftGuid);
                return;
            }
        }

        /// <summary>
        /// Forwards the action together with the job identifier string the source reports.
        /// </summary>
        public void jobReady(EditStreamLiveUploadAction action, string jobId)
        {
            _IEditStreamLiveUploadActionEvents_jobReadyEventHandler jobReadyDelegate;
            jobReadyDelegate = this.m_jobReadyDelegate;
            if (jobReadyDelegate == null)
            {
                return;
            }
            else
            {
                jobReadyDelegate(action, jobId);
                return;
            }
        }

        /// <summary>
        /// Internal constructor that clears the cookie and all four delegate slots before a
        /// provider assigns them.
        /// </summary>
        internal _IEditStreamLiveUploadActionEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_stateChangedDelegate = null;
            this.m_waitingForDraftDelegate = null;
            this.m_draftAvailableDelegate = null;
            this.m_jobReadyDelegate = null;
        }
    }
}
