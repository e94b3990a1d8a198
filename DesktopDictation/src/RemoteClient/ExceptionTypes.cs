/*
 * Declares the remote client's error types, its instance-data holder and its disconnect event
 * data. CertificateNotConfiguredException wraps a CryptographicException, and
 * NoRegisteredServerException carries a fixed message. RemoteApplicationControl.GetInstance builds
 * a RemoteInstanceData by pairing the opened text field with SSO user details.
 * ChannelDisconnectedEventArgs carries the exception behind a channel drop to subscribers.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using DesktopDictation.DictationTarget;
using DesktopDictation.RemoteContract;

namespace DesktopDictation.RemoteClient
{
    public class CertificateNotConfiguredException : Exception
    {
        /// <summary>
        /// Reuses the cryptographic error's message and keeps it as the inner exception, so ex must
        /// not be null.
        /// </summary>
        public CertificateNotConfiguredException(CryptographicException ex)
            : base(ex.Message, ex)
        {

        }
    }

    public class NoRegisteredServerException : Exception
    {
        public NoRegisteredServerException()
            : base("No remote dictation server registered for this client.")
        {
        }
    }

    public class RemoteInstanceData
    {
        public IApplicationTextField    Application { get; private set; }
        public SSOUserUpdatedArgs       Sso         { get; private set; }

        public RemoteInstanceData(IApplicationTextField app, SSOUserUpdatedArgs sso)
        {
            Application = app;
            Sso = sso;
        }
    }
    //
    // channel connection events from the control class up to the local ClientTest main
    //
    public class ChannelDisconnectedEventArgs : EventArgs
    {
        public readonly Exception exception;
        public ChannelDisconnectedEventArgs(Exception ex)
        {
            exception = ex;
        }
    }
}
