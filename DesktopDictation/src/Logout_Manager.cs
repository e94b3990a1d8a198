/*
 * Tracks the time since the recognizer last reported speech. Once that reaches the configured
 * minutes, it raises DoTheLogout on the UI thread through UiThreadUtil.BeginInvoke. A timer
 * started in the constructor checks every second. The minute count is read once from user
 * settings, and 0 or less turns logout off. After firing, the timer is disposed and a flag blocks
 * further checks; stop ends watching early.
 */
using System;
using System.Threading;
using DorriNia;

namespace DesktopDictation
{
    /// <summary>
    /// Logs the speaker out after the user setting DD.AutomaticallyLogout minutes without speech
    /// (0: never), by raising DoTheLogout once on the main UI thread.
    /// </summary>
    public class Logout_Manager
    {
        public event EventHandler DoTheLogout;

        private readonly int logoutMinutes_;
        private readonly Timer idleTimer_;
        private AsyncRecognizer recognizer_;
        private DateTime lastSpeech_ = DateTime.UtcNow;
        private bool loggedOut_;

        public Logout_Manager(UserSettings userSettings)
        {
            // Read once, so a later change to the setting does not affect this instance.
            logoutMinutes_ = userSettings.getIntProperty(new Option.AutomaticallyLogout().Name, new Option.AutomaticallyLogout().Value);
            // The first check comes after one second, then one every second, on a timer thread.
            idleTimer_ = new Timer(ExceptionSafeDelegates.CreateTimerCallback(state => CheckIdleTime(DateTime.UtcNow)), null, 1000, 1000);
        }

        public void setRecognizer(AsyncRecognizer recognizer)
        {
            if (recognizer_ != null)
            {
                recognizer_.speechDetected -= new _IAsyncRecognizerEvents_speechDetectedEventHandler(recognizer_speechDetected);
            }
            recognizer_ = recognizer;
            // A new recognizer restarts the idle clock, so switching recognizers does not count
            // earlier silence.
            lastSpeech_ = DateTime.UtcNow;
            if (recognizer_ != null)
            {
                recognizer_.speechDetected += new _IAsyncRecognizerEvents_speechDetectedEventHandler(recognizer_speechDetected);
            }
        }

        internal void CheckIdleTime(DateTime now)
        {
            // With 15 minutes set, 14 minutes 59 seconds since the last speech returns, and 15
            // minutes goes on. Without a recognizer, nothing happens.
            if (recognizer_ == null || loggedOut_ || logoutMinutes_ <= 0 || now - lastSpeech_ < TimeSpan.FromMinutes(logoutMinutes_))
            {
                return;
            }
            // The flag is set first, so every later check returns at once and the event is raised
            // only once.
            loggedOut_ = true;
            idleTimer_.Dispose();
            Logging.writeLine(String.Format("Logout_Manager: no speech for {0} minutes, logging out", logoutMinutes_));
            // The event is handed to the UI thread without waiting, so the timer callback returns
            // at once.
            UiThreadUtil.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
            {
                EventHandler handler = DoTheLogout;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }));
        }

        /// <summary>
        /// Stops watching, for a manager that another one replaces.
        /// </summary>
        public void stop()
        {
            idleTimer_.Dispose();
            // Also unhooks the speech handler from the current recognizer.
            setRecognizer(null);
        }

        private void recognizer_speechDetected(AsyncRecognizer recognizer)
        {
            lastSpeech_ = DateTime.UtcNow;
        }
    }
}
