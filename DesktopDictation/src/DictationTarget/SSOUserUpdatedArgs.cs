using System;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// The single sign-on user that a remote session reports, as the dictation targets pass it on.
    /// </summary>
    public class SSOUserUpdatedArgs : DesktopDictation.RemoteClient.SSOUserUpdatedArgs
    {
        public SSOUserUpdatedArgs(string userId, string application, string authName, string authKey)
            : base(userId, application, authName, authKey)
        {
        }
    }
}
