/*
 * Bridges the COM connection point for transfer task events to .NET delegates for two events.
 * Nothing is looked up at construction: the first add calls Init, which finds the connection point
 * and creates the helper list. Each add creates a separate sink helper, advises it, and records
 * its cookie and delegate; each remove unadvises the first helper holding an equal delegate of
 * that event. Removing the last helper, of either event, releases the connection point and nulls
 * both fields, so the next add runs Init again. All accessors lock on the provider instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;

namespace DorriNia
{
    internal sealed partial class _ITransferTaskListener_EventProvider : DorriNia._ITransferTaskListener_Event, IDisposable
    {
        /// <summary>
        /// Stored by the constructor and read only by Init.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One helper per added handler, for both events together. It is null before the first add
        /// and after the last remove.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not yet looked up, or already released; the add accessors test it to decide
        /// whether to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint cpoint = null;
            // These 16 bytes form the interface identifier passed to FindConnectionPoint, and this
            // is the only connection point the provider looks up.
            Guid guid = new Guid(new byte[] {
            192,
            116,
            52,
            128,
            59,
            161,
            226,
            17,
            158,
            150,
            8,
            0,
            32,
            12,
            154,
            102
        });
            // A failed lookup throws before the fields below change. m_ConnectionPoint stays null,
            // so the next add retries.
            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out cpoint);
            m_ConnectionPoint = (IConnectionPoint)cpoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        public event _ITransferTaskListener_transferTaskStartedEventHandler transferTaskStarted
        {
            add
            {
                _ITransferTaskListener_transferTaskStartedEventHandler h = value;
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                // A new helper is made per handler. Adding the same delegate twice gives two
                // advised sinks, and two removes are needed to clear them.
                _ITransferTaskListener_SinkHelper _ITransferTaskListener_SinkHelper = new _ITransferTaskListener_SinkHelper();
                int pdwCookie = 0;
                // The cookie from Advise is stored so that remove can unadvise this exact sink. If
                // Advise throws, the helper is not listed, and finally still releases the lock.
                m_ConnectionPoint.Advise((object)_ITransferTaskListener_SinkHelper, out pdwCookie);
                _ITransferTaskListener_SinkHelper.m_dwCookie = pdwCookie;
                _ITransferTaskListener_SinkHelper.m_transferTaskStartedDelegate = h;
                m_aEventSinkHelpers.Add((object)_ITransferTaskListener_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }


            remove
            {
                _ITransferTaskListener_transferTaskStartedEventHandler h = value;
            Monitor.Enter(this);
            try
            {
                // Nothing is done when no handler was ever added or the last one was already
                // removed.
                if (m_aEventSinkHelpers != null)
                {
                    int count = m_aEventSinkHelpers.Count;
                    int num = 0;
                    if (0 < count)
                    {
                        do
                        {
                            _ITransferTaskListener_SinkHelper _ITransferTaskListener_SinkHelper = (_ITransferTaskListener_SinkHelper)m_aEventSinkHelpers[num];
                            // Matching uses delegate equality on the started field only. Helpers
                            // made for transferTaskFinished hold null there and are skipped.
                            if (_ITransferTaskListener_SinkHelper.m_transferTaskStartedDelegate != null && _ITransferTaskListener_SinkHelper.m_transferTaskStartedDelegate.Equals(h))
                            {
                                m_aEventSinkHelpers.RemoveAt(num);
                                m_ConnectionPoint.Unadvise((int)_ITransferTaskListener_SinkHelper.m_dwCookie);
                                // count was read before RemoveAt, so count > 1 means at least one
                                // helper still remains. Example: with one started and one finished
                                // handler, removing started sees count 2 and keeps the connection
                                // point.
                                if (count > 1)
                                {
                                    break;
                                }
                                // Removing the only helper empties the list, so the connection
                                // point is released and both fields are cleared for a later Init.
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
        /// Same steps as transferTaskStarted, matched on m_transferTaskFinishedDelegate.
        /// </summary>
        public event _ITransferTaskListener_transferTaskFinishedEventHandler transferTaskFinished
        {
            add
            {
                _ITransferTaskListener_transferTaskFinishedEventHandler h = value;
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _ITransferTaskListener_SinkHelper _ITransferTaskListener_SinkHelper = new _ITransferTaskListener_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise((object)_ITransferTaskListener_SinkHelper, out pdwCookie);
                _ITransferTaskListener_SinkHelper.m_dwCookie = pdwCookie;
                _ITransferTaskListener_SinkHelper.m_transferTaskFinishedDelegate = h;
                m_aEventSinkHelpers.Add((object)_ITransferTaskListener_SinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }


            remove
            {
                _ITransferTaskListener_transferTaskFinishedEventHandler h = value;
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
                            _ITransferTaskListener_SinkHelper _ITransferTaskListener_SinkHelper = (_ITransferTaskListener_SinkHelper)m_aEventSinkHelpers[num];
                            if (_ITransferTaskListener_SinkHelper.m_transferTaskFinishedDelegate != null && _ITransferTaskListener_SinkHelper.m_transferTaskFinishedDelegate.Equals(h))
                            {
                                m_aEventSinkHelpers.RemoveAt(num);
                                m_ConnectionPoint.Unadvise((int)_ITransferTaskListener_SinkHelper.m_dwCookie);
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
        /// Throws InvalidCastException if the object is not an IConnectionPointContainer.
        /// </summary>
        public _ITransferTaskListener_EventProvider(object ConnectionPointContainer)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)ConnectionPointContainer;
        }

        /// <summary>
        /// Suppresses the runtime finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            // Helpers stay advised after Dispose; only the remove accessors unadvise them.
            GC.SuppressFinalize((object)this);
        }
    }
}
