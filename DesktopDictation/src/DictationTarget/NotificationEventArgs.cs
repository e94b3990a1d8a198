/*
 * Carries the code, title, message text and level of one notification to event subscribers.
 */
using System;

namespace DesktopDictation.DictationTarget
{
    public class NotificationEventArgs : EventArgs
    {
        public int MessageCode;
        public string Title;
        public string Message;
        public ApplicationMonitor.NotificationLevel Level;

        public NotificationEventArgs()
        {
        }
    }
}
