/*
 * Bridges COM connection-point events to .NET delegates for four job storage events. The
 * constructor only stores the connection point container; the first add of any event calls Init,
 * which finds the connection point and creates the helper list. Each add creates its own sink
 * helper, advises it on the shared connection point, and keeps it in the list with its cookie and
 * a single delegate; each remove unadvises the first helper holding an equal delegate of the same
 * event. When the last helper of any kind is removed, the connection point is released and both
 * fields are nulled, so a later add starts again with Init. All add and remove accessors lock on
 * the provider instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace DorriNia
{
    internal sealed partial class _IJobStorageManagerEvents_EventProvider : DorriNia._IJobStorageManagerEvents_Event, IDisposable
    {
        /// <summary>
        /// Set by the constructor and read only by Init to look up the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per added handler, for all four event kinds together. It is null
        /// before the first add and again after the last helper is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add and again after the last remove. The add accessors test for
        /// null to decide whether Init must run.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Runs only from an add accessor, so the lock on this instance is already held.
        /// </summary>
        private void Init()
        {
            IConnectionPoint cpoint = null;
            // The Guid built from these 16 bytes is the interface identifier passed to
            // FindConnectionPoint. The bytes must stay as they are for the lookup to find this
            // connection point.
            Guid guid = new Guid(new byte[] {
            109,
            33,
            50,
            84,
            174,
            223,
            138,
            79,
            190,
            12,
            119,
            114,
            131,
            18,
            63,
            80
        });
            // If the lookup fails, the call throws before either field below is set.
            // m_ConnectionPoint then stays null, so the next add runs Init again.
            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out cpoint);
            m_ConnectionPoint = (IConnectionPoint)cpoint;
            // Init runs only while m_ConnectionPoint is null. The remove accessors null it only
            // together with the list, so no registered helper is dropped by this new list.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each add advises a separate COM sink, and each remove unadvises one. The shared
        /// connection point lives only while at least one helper of any event exists.
        /// </summary>
        public event _IJobStorageManagerEvents_jobCreatedEventHandler jobCreated
        {
            add
            {
                _IJobStorageManagerEvents_jobCreatedEventHandler h = value;
            // Locking on this serializes every add and remove across all four events, because they
            // share the list and the connection point.
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                // A new helper is made per handler. Adding the same delegate twice advises two
                // sinks, and each remove takes away only one of them.
                _IJobStorageManagerEvents_SinkHelper _IJobStorageManagerEvents_SinkHelper = new _IJobStorageManagerEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise registers the helper with the COM object and returns the cookie that
                // Unadvise needs later. If Advise throws, the helper is never added to the list,
                // and finally still releases the lock.
                m_ConnectionPoint.Advise((object)_IJobStorageManagerEvents_SinkHelper, out pdwCookie);
                _IJobStorageManagerEvents_SinkHelper.m_dwCookie = pdwCookie;
                // Only the jobCreated field of this helper is set, so it forwards only that event;
                // its other methods see null delegates and do nothing.
                _IJobStorageManagerEvents_SinkHelper.m_jobCreatedDelegate = h;
                m_aEventSinkHelpers.Add((object)_IJobStorageManagerEvents_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }


            remove
            {
                _IJobStorageManagerEvents_jobCreatedEventHandler h = value;
            Monitor.Enter(this);
            try
            {
                // A null list means no handler was ever added or the last one was already removed,
                // so there is nothing to unadvise.
                if (m_aEventSinkHelpers != null)
                {
                    // count is read before RemoveAt and serves both as the loop bound and for the
                    // last-helper check below.
                    int count = m_aEventSinkHelpers.Count;
                    int num = 0;
                    if (0 < count)
                    {
                        do
                        {
                            _IJobStorageManagerEvents_SinkHelper _IJobStorageManagerEvents_SinkHelper = (_IJobStorageManagerEvents_SinkHelper)m_aEventSinkHelpers[num];
                            // Delegate Equals matches the same target and method, so only a helper
                            // holding an equal jobCreated handler is removed. Helpers for other
                            // events hold null in this field and are skipped. If nothing matches,
                            // the loop ends with no change.
                            if (_IJobStorageManagerEvents_SinkHelper.m_jobCreatedDelegate != null && _IJobStorageManagerEvents_SinkHelper.m_jobCreatedDelegate.Equals(h))
                            {
                                m_aEventSinkHelpers.RemoveAt(num);
                                m_ConnectionPoint.Unadvise((int)_IJobStorageManagerEvents_SinkHelper.m_dwCookie);
                                // count > 1 means other helpers, of any event kind, still remain,
                                // so the connection point is kept. Example: with one jobCreated
                                // and one jobRemoved handler, removing jobCreated sees count 2 and
                                // stops here.
                                if (count > 1)
                                {
                                    break;
                                }
                                // With count 1 the list is now empty, so the connection point is
                                // released and both fields are nulled. The next add then runs Init
                                // and fetches the connection point again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            else
                            {
                                ++num;
                            }
                        }
                        while (num < count);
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
        /// Follows the same add and remove steps as jobCreated, but stores and matches
        /// m_jobRemovedDelegate.
        /// </summary>
        public event _IJobStorageManagerEvents_jobRemovedEventHandler jobRemoved
        {
            add
            {
                _IJobStorageManagerEvents_jobRemovedEventHandler h = value;
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IJobStorageManagerEvents_SinkHelper _IJobStorageManagerEvents_SinkHelper = new _IJobStorageManagerEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)_IJobStorageManagerEvents_SinkHelper, out pdwCookie);
                _IJobStorageManagerEvents_SinkHelper.m_dwCookie = pdwCookie;
                _IJobStorageManagerEvents_SinkHelper.m_jobRemovedDelegate = h;
                m_aEventSinkHelpers.Add((object)_IJobStorageManagerEvents_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }


            remove
            {
                _IJobStorageManagerEvents_jobRemovedEventHandler h = value;
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int num = 0;
                    if (0 < count)
                    {
                        do
                        {
                            _IJobStorageManagerEvents_SinkHelper _IJobStorageManagerEvents_SinkHelper = (_IJobStorageManagerEvents_SinkHelper)m_aEventSinkHelpers[num];
                            if (_IJobStorageManagerEvents_SinkHelper.m_jobRemovedDelegate != null && _IJobStorageManagerEvents_SinkHelper.m_jobRemovedDelegate.Equals(h))
                            {
                                m_aEventSinkHelpers.RemoveAt(num);
                                m_ConnectionPoint.Unadvise((int)_IJobStorageManagerEvents_SinkHelper.m_dwCookie);
                                // The last-helper check counts helpers of every kind, so this
                                // remove releases the connection point only when no handler of any
                                // event is left.
                                if (count > 1)
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            else
                            {
                                ++num;
                            }
                        }
                        while (num < count);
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
        /// Same steps as jobCreated, matched on m_retentionPeriodExceededDelegate.
        /// </summary>
        public event _IJobStorageManagerEvents_retentionPeriodExceededEventHandler retentionPeriodExceeded
        {
            add
            {
                _IJobStorageManagerEvents_retentionPeriodExceededEventHandler h = value;
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IJobStorageManagerEvents_SinkHelper _IJobStorageManagerEvents_SinkHelper = new _IJobStorageManagerEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)_IJobStorageManagerEvents_SinkHelper, out pdwCookie);
                _IJobStorageManagerEvents_SinkHelper.m_dwCookie = pdwCookie;
                _IJobStorageManagerEvents_SinkHelper.m_retentionPeriodExceededDelegate = h;
                m_aEventSinkHelpers.Add((object)_IJobStorageManagerEvents_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }


            remove
            {
                _IJobStorageManagerEvents_retentionPeriodExceededEventHandler h = value;
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int num = 0;
                    if (0 < count)
                    {
                        do
                        {
                            _IJobStorageManagerEvents_SinkHelper _IJobStorageManagerEvents_SinkHelper = (_IJobStorageManagerEvents_SinkHelper)m_aEventSinkHelpers[num];
                            if (_IJobStorageManagerEvents_SinkHelper.m_retentionPeriodExceededDelegate != null && _IJobStorageManagerEvents_SinkHelper.m_retentionPeriodExceededDelegate.Equals(h))
                            {
                                m_aEventSinkHelpers.RemoveAt(num);
                                m_ConnectionPoint.Unadvise((int)_IJobStorageManagerEvents_SinkHelper.m_dwCookie);
                                if (count > 1)
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            else
                            {
                                ++num;
                            }
                        }
                        while (num < count);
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
        /// Same steps as jobCreated, matched on m_serializationErrorDelegate; the helper forwards
        /// both event arguments to it.
        /// </summary>
        public event _IJobStorageManagerEvents_serializationErrorEventHandler serializationError
        {
            add
            {
                _IJobStorageManagerEvents_serializationErrorEventHandler h = value;
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _IJobStorageManagerEvents_SinkHelper _IJobStorageManagerEvents_SinkHelper = new _IJobStorageManagerEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)_IJobStorageManagerEvents_SinkHelper, out pdwCookie);
                _IJobStorageManagerEvents_SinkHelper.m_dwCookie = pdwCookie;
                _IJobStorageManagerEvents_SinkHelper.m_serializationErrorDelegate = h;
                m_aEventSinkHelpers.Add((object)_IJobStorageManagerEvents_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }


            remove
            {
                _IJobStorageManagerEvents_serializationErrorEventHandler h = value;
            Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int num = 0;
                    if (0 < count)
                    {
                        do
                        {
                            _IJobStorageManagerEvents_SinkHelper _IJobStorageManagerEvents_SinkHelper = (_IJobStorageManagerEvents_SinkHelper)m_aEventSinkHelpers[num];
                            if (_IJobStorageManagerEvents_SinkHelper.m_serializationErrorDelegate != null && _IJobStorageManagerEvents_SinkHelper.m_serializationErrorDelegate.Equals(h))
                            {
                                m_aEventSinkHelpers.RemoveAt(num);
                                m_ConnectionPoint.Unadvise((int)_IJobStorageManagerEvents_SinkHelper.m_dwCookie);
                                if (count > 1)
                                {
                                    break;
                                }
                                System.Runtime.InteropServices.Marshal.ReleaseComObject((object)m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            else
                            {
                                ++num;
                            }
                        }
                        while (num < count);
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
        /// The cast throws InvalidCastException if the object does not implement
        /// IConnectionPointContainer. No connection point is looked up until the first add.
        /// </summary>
        public _IJobStorageManagerEvents_EventProvider(object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)ConnectionPointContainer;
        }

        /// <summary>
        /// Tells the runtime not to run the finalizer for this
        /// object.
        /// </summary>
        public void Dispose()
        {
            // Helpers stay advised after this call; only the remove accessors unadvise them.
            GC.SuppressFinalize((object)this);
        }
    }
}
