using System.Windows;

namespace DesktopDictation.WPF.Notifications
{
    /// <summary>
    /// Messages for the speaker from the WPF windows.
    /// </summary>
    public static class Notifications
    {
        public static void ShowError(string message)
        {
            Logging.writeLine("Notifications::ShowError " + message);
            MessageBox.Show(message, AppSettings.getProductName(), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
