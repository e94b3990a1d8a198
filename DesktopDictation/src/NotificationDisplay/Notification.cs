/*
 * Sends messages and dialogs for the speaker to a display that can be replaced, through static
 * methods that forward to the current INotificationDisplay. The default display writes messages to
 * the log and shows each dialog as a message box. A DialogRequest holds the dialog's text as a
 * list of phrases, which are joined into one string when it is shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DesktopDictation.DictationTarget;

namespace DesktopDictation.NotificationDisplay
{
    /// <summary>
    /// Where messages and dialogs for the speaker are shown: the bar while it is shown, the
    /// default display otherwise.
    /// </summary>
    public interface INotificationDisplay
    {
        void ShowMessage(int messageCode, string title, string message, Notification.Level level);
        DialogResult ShowDialog(DialogRequest request);
        void CloseVisibleAlerts();
    }

    public class PhraseText
    {
        public PhraseText(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Only the constructor sets the text, so a phrase cannot be changed after it is built.
        /// </summary>
        public string Text { get; private set; }
    }

    public class DialogRequest
    {
        public DialogRequest()
        {
            Message = new List<PhraseText>();
            // A new request shows an OK button and no icon unless the caller changes them.
            Buttons = MessageBoxButtons.OK;
            Icon = MessageBoxIcon.None;
        }

        public List<PhraseText> Message { get; set; }
        public MessageBoxButtons Buttons { get; set; }
        public MessageBoxIcon Icon { get; set; }

        public string Text
        {
            // The phrases are joined with single spaces; an empty list gives an empty string.
            get { return string.Join(" ", Message.Select(phrase => phrase.Text)); }
        }
    }

    public static class Notification
    {
        /// <summary>
        /// HIDE: the message is for the log only; the bar does not show it, nor a pop-up.
        /// </summary>
        public enum Level
        {
            Info,
            Warning,
            Error,
            HIDE
        }

        private static INotificationDisplay notificationDisplay_ = new DefaultNotificationDisplay();

        public static INotificationDisplay NotificationDisplay
        {
            get { return notificationDisplay_; }
            // Setting null puts a new default display back, so the display that the static methods
            // forward to is never null.
            set { notificationDisplay_ = value ?? new DefaultNotificationDisplay(); }
        }

        public static void ShowMessage(int messageCode, string title, string message, Level level)
        {
            notificationDisplay_.ShowMessage(messageCode, title, message, level);
        }

        public static void ShowMessage(int messageCode, string title, string message, ApplicationMonitor.NotificationLevel level)
        {
            // Every ApplicationMonitor level is passed on as Info.
            ShowMessage(messageCode, title, message, Level.Info);
        }

        public static DialogResult ShowDialog(DialogRequest request)
        {
            return notificationDisplay_.ShowDialog(request);
        }

        public static void CloseVisibleAlerts()
        {
            notificationDisplay_.CloseVisibleAlerts();
        }
    }

    /// <summary>
    /// While no bar is shown: messages only go to the log, and dialogs are message boxes.
    /// </summary>
    public class DefaultNotificationDisplay : INotificationDisplay
    {
        public void ShowMessage(int messageCode, string title, string message, Notification.Level level)
        {
            // For example, code 7 at Warning with title "Mic" and message "Too loud" logs
            // "Notification 7 Warning Mic: Too loud".
            Logging.writeLine(string.Format("Notification {0} {1} {2}: {3}", messageCode, level, title, message));
        }

        public DialogResult ShowDialog(DialogRequest request)
        {
            Logging.writeLine("Notification dialog: " + request.Text);
            // The product name is used as the box's caption, and the request's buttons and icon
            // are passed through unchanged.
            return MessageBox.Show(request.Text, AppSettings.getProductName(), request.Buttons, request.Icon);
        }

        public void CloseVisibleAlerts()
        {
        }
    }
}
