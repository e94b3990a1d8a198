/*
 * Registers the go to sleep and wake up phrases on the recognizer given to setRecognizer. When
 * either phrase is recognized, it switches the recognizer's sleeping flag through
 * AsyncRecognizerExtensions. Speech detection and every finalized result update the time of last
 * speech. A one-second timer compares that time with AutoSleepTime and sends an idle recognizer to
 * sleep. The timer keeps ticking while no recognizer is set, and then does nothing.
 */
using System;
using System.Threading;
using DorriNia;
using DesktopDictation.Extensions;

namespace DesktopDictation
{
    /// <summary>
    /// Puts the recognizer to sleep when the speaker says so, or after AutoSleepTime minutes
    /// without speech, and wakes it on its wake-up command.
    /// </summary>
    public class FieldManagerGoToSleep
    {
        public const string GoToSleepFieldId = "DD.GoToSleep";
        public const string WakeUpFieldId = "DD.WakeUp";
        public const string GoToSleepGrammar = "go to sleep";
        public const string WakeUpGrammar = "wake up";

        /// <summary>
        /// Fires on a thread-pool thread, first one second after construction and then every
        /// second. The wrapper logs any exception the callback throws.
        /// </summary>
        private readonly Timer idleTimer_;
        private AsyncRecognizer recognizer_;
        /// <summary>
        /// Kept in UTC, so local clock changes such as daylight saving do not shorten or lengthen
        /// the idle time.
        /// </summary>
        private DateTime lastSpeech_ = DateTime.UtcNow;

        public FieldManagerGoToSleep()
        {
            AutoSleepTime = new Option.AutomaticallySleep().Value;
            idleTimer_ = new Timer(ExceptionSafeDelegates.CreateTimerCallback(idleTimer_Tick), null, 1000, 1000);
        }

        /// <summary>
        /// Minutes without speech before the recognizer goes to sleep; 0 never.
        /// </summary>
        public int AutoSleepTime { get; set; }

        /// <summary>
        /// False while no recognizer is set, since the IsSleeping extension accepts null.
        /// </summary>
        public bool IsSleeping
        {
            get { return recognizer_.IsSleeping(); }
        }

        public void setRecognizer(AsyncRecognizer recognizer)
        {
            if (recognizer_ != null)
            {
                recognizer_.speechDetected -= new _IAsyncRecognizerEvents_speechDetectedEventHandler(recognizer_speechDetected);
                recognizer_.resultFinalized -= new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
            recognizer_ = recognizer;
            // Resetting the time gives a newly set recognizer a full AutoSleepTime before it can
            // go to sleep.
            lastSpeech_ = DateTime.UtcNow;
            if (recognizer_ != null)
            {
                recognizer_.AddGrammarField(GoToSleepFieldId, GoToSleepGrammar);
                recognizer_.AddGrammarField(WakeUpFieldId, WakeUpGrammar);
                recognizer_.commitChangesEagerly();
                recognizer_.speechDetected += new _IAsyncRecognizerEvents_speechDetectedEventHandler(recognizer_speechDetected);
                recognizer_.resultFinalized += new _IAsyncRecognizerEvents_resultFinalizedEventHandler(recognizer_resultFinalized);
            }
        }

        /// <summary>
        /// Sends the recognizer to sleep once the speaker has been silent for AutoSleepTime
        /// minutes up to the given time.
        /// </summary>
        internal void CheckIdleTime(DateTime now)
        {
            // Copied once, so a concurrent setRecognizer cannot swap the recognizer between the
            // checks and GoToSleep.
            AsyncRecognizer recognizer = recognizer_;
            // With AutoSleepTime 5, a tick 300 seconds after the last speech sends the recognizer
            // to sleep. A recognizer that is already asleep is skipped, so the log line is written
            // once per idle spell.
            if (recognizer != null && AutoSleepTime > 0 && !recognizer.IsSleeping() && now - lastSpeech_ >= TimeSpan.FromMinutes(AutoSleepTime))
            {
                Logging.writeLine(String.Format("FieldManagerGoToSleep: no speech for {0} minutes", AutoSleepTime));
                recognizer.GoToSleep();
            }
        }

        private void idleTimer_Tick(object state)
        {
            CheckIdleTime(DateTime.UtcNow);
        }

        private void recognizer_speechDetected(AsyncRecognizer recognizer)
        {
            lastSpeech_ = DateTime.UtcNow;
        }

        private void recognizer_resultFinalized(AsyncRecognizer recognizer, AsyncResult result)
        {
            // Every finalized result counts as speech, the sleep and wake commands included.
            lastSpeech_ = DateTime.UtcNow;
            AsyncResultAlternative alternative = result.GetBestAlternative();
            if (alternative == null)
            {
                return;
            }
            if (alternative.getFieldId() == GoToSleepFieldId)
            {
                // Going to sleep only sets the flag, so the recognizer still hears and can still
                // recognize wake up.
                recognizer.GoToSleep();
            }
            else if (alternative.getFieldId() == WakeUpFieldId)
            {
                // WakeUp fails while recording is prevented or the device cannot be taken, and the
                // recognizer then stays asleep.
                recognizer.WakeUp();
            }
        }
    }
}
