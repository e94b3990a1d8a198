using System;
using System.Drawing;
using System.Windows.Forms;
using DesktopDictation.DictationTarget;
using DorriNia;

namespace DesktopDictation.NotificationDisplay
{
    /// <summary>
    /// A small window in the corner of the screen that says the speech just heard is being
    /// processed: shown from the moment speech is detected until its result arrives, while it is
    /// enabled, as it is from the start.
    /// </summary>
    public class ProcessingDictationForm : Form
    {
        private AsyncRecognizer recognizer_;
        private volatile bool enabled_ = true;

        public ProcessingDictationForm(ApplicationMonitor appMonitor)
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(160, 28);
            Controls.Add(new Label { Text = "Processing dictation...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            Location = new Point(screen.Right - Width - 8, screen.Bottom - Height - 8);
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public void setEnabled(bool enabled)
        {
            enabled_ = enabled;
            if (!enabled)
            {
                Display(false);
            }
        }

        public void setRecognizer(AsyncRecognizer recognizer, UserManager userManager, UserSettings userSettings)
        {
            if (recognizer_ != null)
            {
                recognizer_.speechDetected -= new _IAsyncRecognizerEvents_speechDetectedEventHandler(recognizer_speechDetected);
                recognizer_.resultFinalized -= new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
            recognizer_ = recognizer;
            Display(false);
            if (recognizer_ != null)
            {
                recognizer_.speechDetected += new _IAsyncRecognizerEvents_speechDetectedEventHandler(recognizer_speechDetected);
                recognizer_.resultFinalized += new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
        }

        private void recognizer_speechDetected(AsyncRecognizer recognizer)
        {
            if (enabled_)
            {
                Display(true);
            }
        }

        private void recognizer_resultFinalized(AsyncRecognizer recognizer, AsyncResult result)
        {
            Display(false);
        }

        /// <summary>
        /// The recognizer's events come on its own thread; the window changes on its own.
        /// </summary>
        private void Display(bool visible)
        {
            if (IsDisposed)
            {
                return;
            }
            MethodInvoker show = () => Visible = visible;
            if (InvokeRequired)
            {
                BeginInvoke(show);
            }
            else
            {
                show();
            }
        }
    }
}
