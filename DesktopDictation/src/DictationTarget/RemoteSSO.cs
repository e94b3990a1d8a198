/*
 * Wraps a per-process RemoteSSOControl: it opens the control, forwards SSO requests to it, and
 * relays its user updates as SSOUserUpdated events. The constructor subscribes to the control's
 * update callback before StartSSOControl opens it. Each callback records the user id, which
 * SendDDUser later sends back.
 */
using log4net;
using RemoteClient;
using System;

namespace DesktopDictation.DictationTarget
{
    class RemoteSSO
    {
        // Members

        public readonly uint ProcId;
        private readonly global::RemoteClient.RemoteSSOControl ssoControl;
        private string ssoUser;
        protected static log4net.ILog log = LogManager.GetLogger(typeof(RemoteSSO)); 

        public RemoteSSO (uint procId)
        {
            ProcId = procId;
            ssoControl = new global::RemoteClient.RemoteSSOControl(procId);
            ssoControl.SSOUserUpdated += new RemoteSSOControl.SSOUserUpdatedDelegate(SSOControl_SSOUserUpdated);
        }
        /// <summary>
        /// Returns true when Open succeeds. On an exception it logs the message at debug level and
        /// returns false, so callers decide whether to try again.
        /// </summary>
        public bool StartSSOControl()
        {
            try
            {
                ssoControl.Open();
                return true;
            }
            catch (Exception e)
            {
                log.DebugFormat("[pid:{0}] RemoteSSO: StartSSOControl Exception: {1}", ProcId, e.Message);
            }
            return false;
        }


        #region " SSO Equivalents "
        
        public void SendDDUser()
        {
            try
            {
                // Nothing is sent until an update callback has recorded a non-empty user id. Send
                // failures are logged, not thrown.
                if (!string.IsNullOrEmpty(ssoUser)) ssoControl.SendDDUser(ssoUser);
            }
            catch (Exception e)
            {
                log.DebugFormat("[pid:{0}] RemoteSSO: SendDDUser Exception: {1}", ProcId, e.Message);
            }
        }

        public void RequestSSOUser()
        {
            try
            {
                ssoControl.RequestSSOUser();
            }
            catch (Exception e)
            {
                log.DebugFormat("[pid:{0}] RemoteSSO: RequestSSOUser Exception: {1}", ProcId, e.Message);
            }
        }

        /// <summary>
        /// The backing delegate's add and remove accessors lock on this instance, so subscribers
        /// can be changed from other threads.
        /// </summary>
        private EventHandler<SSOUserUpdatedArgs> SSOUserUpdatedEvent;
        public event EventHandler<SSOUserUpdatedArgs> SSOUserUpdated
        {
            add
            {
                lock (this)
                {
                    SSOUserUpdatedEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    SSOUserUpdatedEvent -= value;
                }
            }
        }

        /// <summary>
        /// The user id is recorded even when the event is not raised. The event is raised only when
        /// an application is present and someone is subscribed.
        /// </summary>
        private void SSOControl_SSOUserUpdated(string userId, string application, string authName, string authKey)
        {
            ssoUser = userId;
            if (application != null && SSOUserUpdatedEvent != null)
            {
                log.InfoFormat("RemoteSSO: SSOUserUpdated({0}, {1}, {2})", userId, application, authName);
                SSOUserUpdatedEvent(this, new SSOUserUpdatedArgs(userId, application, authName, authKey));
            }
        }

        #endregion
    }
}
