using System;
using System.Threading;
using FluencyDirect.TextControlServer;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Follows the application window that dictation goes to, picks the handler for it, and passes
    /// the handlers' messages and single-sign-on users on.
    /// </summary>
    public class ApplicationMonitor : IDisposable
    {
        public enum NotificationLevel
        {
            Info
        }

        /// <summary>
        /// Raised for every message, with no sender.
        /// </summary>
        public static event EventHandler<NotificationEventArgs> NotificationMessageSent;

        public static void ShowMessage(int messageCode, string title, string message, NotificationLevel level)
        {
            Logging.writeLine(String.Format("ApplicationMonitor::ShowMessage {0} {1}: {2}", messageCode, level, message));
            EventHandler<NotificationEventArgs> handler = NotificationMessageSent;
            if (handler != null)
            {
                NotificationEventArgs args = new NotificationEventArgs();
                args.MessageCode = messageCode;
                args.Title = title;
                args.Message = message;
                args.Level = level;
                handler(null, args);
            }
        }

        /// <summary>
        /// Raised when a remote session or its SSO channel reports the user signed in there.
        /// </summary>
        public event EventHandler<SSOUserUpdatedArgs> SSOUserUpdated;

        private readonly TextControlServer textControlServer_;
        private readonly RemoteAppManager remoteAppManager_;
        private readonly ThreadHelper mshtmlThread_;
        private readonly object appLock_ = new object();
        private IApplicationTextField currentApp_;
        private IntPtr currentAppWindow_ = IntPtr.Zero;
        private bool loggedIn_;

        public ApplicationMonitor(TextControlServer textControlServer)
        {
            textControlServer_ = textControlServer;
            mshtmlThread_ = new ThreadHelper("MSHTML", ApartmentState.STA, true);
            ApplicationJava.Initialize();
            remoteAppManager_ = new RemoteAppManager(this);
            remoteAppManager_.SSOUserUpdated += new EventHandler<SSOUserUpdatedArgs>(remoteAppManager_SSOUserUpdated);
            remoteAppManager_.InitializeRunningProcesses();
        }

        /// <summary>
        /// The window that has the keyboard focus, which is where dictated text goes.
        /// </summary>
        public AppWindow DictationAppWin
        {
            get { return new AppWindow(FocusTracker.GetFocusedWindow(0u)); }
        }

        /// <summary>
        /// Set once a speaker is logged in; the remote sessions are then told the user.
        /// </summary>
        public bool LoggedIn
        {
            get { return loggedIn_; }
            set
            {
                bool wasLoggedIn = loggedIn_;
                loggedIn_ = value;
                if (value && !wasLoggedIn)
                {
                    remoteAppManager_.SendDDUser();
                }
            }
        }

        /// <summary>
        /// Lets the dictation editor of this program be dictated into; off, it is left alone.
        /// </summary>
        public bool DictationIntoAMEEnabled { get; set; }

        /// <summary>
        /// The text of this program's dictation editor, when its window has no editor control.
        /// </summary>
        public ITextControl FluencyEditor { get; set; }

        /// <summary>
        /// The handler for the window: kept while dictation stays in the same window, so what it
        /// remembers (the virtual context) lasts from one result to the next.
        /// </summary>
        public IApplicationTextField GetApplication(AppWindow appWin)
        {
            lock (appLock_)
            {
                if (currentApp_ == null || currentAppWindow_ != appWin.WindowHandle)
                {
                    if (currentApp_ != null)
                    {
                        currentApp_.Dispose();
                    }
                    currentApp_ = CreateApplication(appWin);
                    currentAppWindow_ = appWin.WindowHandle;
                    Logging.writeLine(String.Format("ApplicationMonitor::GetApplication window={0} handler={1}", appWin.WindowHandle, currentApp_.GetType().Name));
                }
                return currentApp_;
            }
        }

        /// <summary>
        /// Asks each handler in turn whether it serves the window; the first that does wins, and
        /// a window none serves gets the unsupported target.
        /// </summary>
        private IApplicationTextField CreateApplication(AppWindow appWin)
        {
            if (!ApplicationBase.IsValidAppWin(appWin))
            {
                return ApplicationNull.GetInstance(appWin);
            }
            if (ApplicationAME.IsFluencyEditorWindow(appWin))
            {
                if (!DictationIntoAMEEnabled)
                {
                    return ApplicationNull.GetInstance(appWin);
                }
                return ApplicationAME.GetInstance(appWin)
                    ?? (FluencyEditor != null ? new ApplicationTextField(FluencyEditor, appWin) : ApplicationNull.GetInstance(appWin));
            }
            if (RemoteAppManager.IsRemoteApp(appWin))
            {
                return remoteAppManager_.GetInstance(appWin) ?? ApplicationNull.GetInstance(appWin);
            }
            return ApplicationTextControlServer.GetInstance(appWin, textControlServer_)
                ?? ApplicationAME.GetInstance(appWin)
                ?? (appWin.IsJavaWindow() ? ApplicationJava.GetInstance(appWin) : null)
                ?? ApplicationMSWord.GetInstance(appWin)
                ?? ApplicationMSHTML.GetInstance(appWin, mshtmlThread_)
                ?? ApplicationTeEdit.GetInstance(appWin)
                ?? ApplicationMSEdit.GetInstance(appWin)
                ?? ApplicationDefault.GetInstance(appWin)
                ?? ApplicationNull.GetInstance(appWin);
        }

        private void remoteAppManager_SSOUserUpdated(object sender, SSOUserUpdatedArgs e)
        {
            EventHandler<SSOUserUpdatedArgs> handler = SSOUserUpdated;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        public void Dispose()
        {
            remoteAppManager_.SSOUserUpdated -= new EventHandler<SSOUserUpdatedArgs>(remoteAppManager_SSOUserUpdated);
            lock (appLock_)
            {
                if (currentApp_ != null)
                {
                    currentApp_.Dispose();
                    currentApp_ = null;
                }
            }
            mshtmlThread_.Stop();
            ApplicationJava.releaseJavaObjectOnApplicationExit();
        }
    }
}
