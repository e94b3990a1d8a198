/*
 * Hosts a PresenceCtrl in an always-on-top fixed tool window, sized to the control and placed
 * centred at the top of the primary screen's working area. It reports changes of WindowState, such
 * as minimizing or restoring, through WindowStateChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DesktopDictation.ScreenPresence
{
    /// <summary>
    /// The floating window of the control bar: always on top, at the top of the screen.
    /// </summary>
    public class PresenceFloatingFrm : Form
    {
        private FormWindowState lastWindowState_;

        public event EventHandler WindowStateChanged;

        public PresenceFloatingFrm(PresenceCtrl presenceCtrl)
        {
            Text = AppSettings.getProductName();
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            ClientSize = presenceCtrl.Size;
            // Centred horizontally: with a working area at left 0 that is 1920 wide and a
            // 540-pixel window, the left edge is (1920 - 540) / 2 = 690.
            Location = new Point(Screen.PrimaryScreen.WorkingArea.Left + (Screen.PrimaryScreen.WorkingArea.Width - Width) / 2, Screen.PrimaryScreen.WorkingArea.Top);
            presenceCtrl.Dock = DockStyle.Fill;
            Controls.Add(presenceCtrl);
            lastWindowState_ = WindowState;
            Resize += (sender, e) =>
            {
                // Resize also fires for plain size changes; only a change of WindowState raises
                // the event.
                if (WindowState != lastWindowState_)
                {
                    lastWindowState_ = WindowState;
                    EventHandler handler = WindowStateChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            };
        }
    }
}
