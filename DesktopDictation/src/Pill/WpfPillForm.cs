/*
 * Hosts the bar in an always-on-top tool window titled with the product name. The window is sized
 * to its content, cannot be resized and sits at the top edge of the screen.
 */
using System.Windows;

namespace DesktopDictation.Pill
{
    /// <summary>
    /// The floating window of the WPF bar.
    /// </summary>
    public class WpfPillForm : Window
    {
        public WpfPillForm(WpfPillCtrl pillCtrl)
        {
            Title = AppSettings.getProductName();
            Content = pillCtrl;
            Topmost = true;
            WindowStyle = WindowStyle.ToolWindow;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            Top = 0;
        }
    }
}
