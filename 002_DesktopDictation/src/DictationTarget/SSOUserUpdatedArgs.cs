using System;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// The single sign-on user that a remote session reports, as the dictation targets pass it on.
    /// </summary>
    public class SSOUserUpdatedArgs : EventArgs
    {
        public string userId;
        public string application;
        public string authName;
        public string authKey;

        public SSOUserUpdatedArgs(string userId, string application, string authName, string authKey)
        {
            this.userId = userId;
            this.application = application;
            this.authName = authName;
            this.authKey = authKey;
        }
    }
}
