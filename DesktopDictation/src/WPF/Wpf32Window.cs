using System;
using System.Windows;
using System.Windows.Interop;

namespace DesktopDictation.WPF
{
    /// <summary>
    /// A WPF window as the owner of a Windows Forms dialog.
    /// </summary>
    public class Wpf32Window : System.Windows.Forms.IWin32Window
    {
        public Wpf32Window(Window window)
        {
            Handle = new WindowInteropHelper(window).EnsureHandle();
        }

        public IntPtr Handle { get; private set; }
    }
}
