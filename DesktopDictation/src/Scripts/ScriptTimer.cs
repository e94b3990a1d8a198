/*
 * COM-visible timer that calls a named script method through ScriptRunner once every period
 * milliseconds. Each tick disarms the timer while the script runs and rearms it in finally, even
 * if the call throws, so the period counts from the end of each call. The volatile _stop flag lets
 * Stop, called on another thread, keep an already queued tick from running or rearming. With no
 * CallbackName a tick returns without rearming, so the timer stays idle until Start is called
 * again.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace DesktopDictation.Scripts
{
    [ComVisible(true)]
    public class ScriptTimer
    {
        public ScriptTimer(ScriptRunner scriptRunner)
        {
            _scriptRunner = scriptRunner;
        }

        public void Start(int period)
        {
            _period = period;
            _stop = false;
            if (_timer == null)
            {
                // The period argument is Timeout.Infinite, so the timer fires once and
                // TimerCallback rearms it; after Dispose a new timer is created here.
                _timer = new Timer(ExceptionSafeDelegates.CreateTimerCallback(this.TimerCallback), null, _period, Timeout.Infinite);
            }
            else
            {
                _timer.Change(_period, Timeout.Infinite);
            }
        }

        public void Stop()
        {
            _stop = true;
            if (_timer != null)
            {
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            Stop();
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        public string CallbackName { get; set; }

        private void TimerCallback(object data)
        {
            if (_stop)
            {
                return;
            }

            // Returning here skips the rearm in finally, which leaves the one-shot timer stopped.
            if  (String.IsNullOrEmpty(CallbackName))
            {
                return;
            }

            try
            {
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
                _scriptRunner.ExecuteMethod(CallbackName, null);
            }
            finally
            {
                // Checked again because Stop may run while the script is executing.
                if (!_stop)
                {
                    _timer.Change(_period, Timeout.Infinite);
                }
            }
        }

        private ScriptRunner _scriptRunner;
        private Timer _timer;
        private int _period;
        /// <summary>
        /// Used to stop the timer without calling Dispose.
        /// </summary>
        private volatile bool _stop;
    }
}
