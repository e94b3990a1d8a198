/*
 * Receives calls on the job storage event interface and forwards each one to a delegate stored by
 * the event provider. A method whose delegate is null does nothing. Because the provider sets one
 * delegate per helper, each instance forwards a single event kind.
 */
namespace DorriNia {
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    sealed public class _IJobStorageManagerEvents_SinkHelper : DorriNia._IJobStorageManagerEvents {
        public _IJobStorageManagerEvents_jobCreatedEventHandler m_jobCreatedDelegate;
        public _IJobStorageManagerEvents_jobRemovedEventHandler m_jobRemovedDelegate;
        public _IJobStorageManagerEvents_retentionPeriodExceededEventHandler m_retentionPeriodExceededDelegate;
        public _IJobStorageManagerEvents_serializationErrorEventHandler m_serializationErrorDelegate;
        /// <summary>
        /// Holds the cookie returned by Advise for this helper; the provider passes it to Unadvise
        /// when the matching handler is removed.
        /// </summary>
        public int m_dwCookie;
        public void jobCreated(DorriNia.CaptureJob job) {
            if (m_jobCreatedDelegate != null) {
                m_jobCreatedDelegate(job);
                return;
            }
        }
        public void jobRemoved(DorriNia.CaptureJob job) {
            if (m_jobRemovedDelegate != null) {
                m_jobRemovedDelegate(job);
                return;
            }
        }
        public void retentionPeriodExceeded(DorriNia.CaptureJob job) {
            if (m_retentionPeriodExceededDelegate != null) {
                m_retentionPeriodExceededDelegate(job);
                return;
            }
        }
        /// <summary>
        /// The message and flag go to the handler unchanged.
        /// </summary>
        public void serializationError(string message, bool flag) {
            if (m_serializationErrorDelegate != null) {
                m_serializationErrorDelegate(message, flag);
                return;
            }
        }
        /// <summary>
        /// Internal, so only code in this assembly, such as the provider, creates helpers. All
        /// fields start empty until the provider fills them after Advise.
        /// </summary>
        internal _IJobStorageManagerEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_jobCreatedDelegate = null;
            this.m_jobRemovedDelegate = null;
            this.m_retentionPeriodExceededDelegate = null;
            this.m_serializationErrorDelegate = null;
        }
    }
}
