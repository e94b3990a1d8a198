using System.Windows.Forms;
using DesktopDictation.NotificationDisplay;

namespace DesktopDictation.Pill
{
    /// <summary>
    /// While the bar is shown, messages appear on it: their text replaces the bar's and the bar
    /// flashes, unless they are HIDE; dialogs are message boxes in front of the bar.
    /// </summary>
    public class PillNotificationDisplay : INotificationDisplay
    {
        private readonly IPillController pillController_;
        private readonly DefaultNotificationDisplay logged_ = new DefaultNotificationDisplay();

        public PillNotificationDisplay(IPillController pillController)
        {
            pillController_ = pillController;
        }

        public void ShowMessage(int messageCode, string title, string message, Notification.Level level)
        {
            logged_.ShowMessage(messageCode, title, message, level);
            if (level != Notification.Level.HIDE)
            {
                pillController_.SetDisplayText(message);
                pillController_.StartFlashing();
            }
        }

        public DialogResult ShowDialog(DialogRequest request)
        {
            return logged_.ShowDialog(request);
        }

        public void CloseVisibleAlerts()
        {
        }
    }
}
