/*
 * Receives transfer task calls from the COM connection point and forwards the task id to whichever
 * of its two delegates the provider set. It does nothing when that delegate is null.
 */
namespace DorriNia {
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    sealed public class _ITransferTaskListener_SinkHelper : DorriNia._ITransferTaskListener {
        public _ITransferTaskListener_transferTaskStartedEventHandler m_transferTaskStartedDelegate;
        public _ITransferTaskListener_transferTaskFinishedEventHandler m_transferTaskFinishedDelegate;
        /// <summary>
        /// Holds the Advise cookie that the provider uses to unadvise this helper.
        /// </summary>
        public int m_dwCookie;
        public void transferTaskStarted(string taskId) {
            if (m_transferTaskStartedDelegate != null) {
                m_transferTaskStartedDelegate(taskId);
                return;
            }
        }
        public void transferTaskFinished(string taskId) {
            if (m_transferTaskFinishedDelegate != null) {
                m_transferTaskFinishedDelegate(taskId);
                return;
            }
        }
        /// <summary>
        /// The provider creates helpers and fills these fields after Advise.
        /// </summary>
        internal _ITransferTaskListener_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_transferTaskStartedDelegate = null;
            this.m_transferTaskFinishedDelegate = null;
        }
    }
}
