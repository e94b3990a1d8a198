using System;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Follows the application window that dictation goes to, and passes the handlers' messages on
    /// to whoever shows notifications.
    /// </summary>
    public class ApplicationMonitor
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
        /// The window that has the keyboard focus, which is where dictated text goes.
        /// </summary>
        public AppWindow DictationAppWin
        {
            get { return new AppWindow(FocusTracker.GetFocusedWindow(0u)); }
        }

        public bool LoggedIn { get; set; }
    }
}
