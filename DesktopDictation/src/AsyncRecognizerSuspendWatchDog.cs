/*
 * Hooks the system power-mode event at construction and acts only once setRecognizer has given it
 * a recognizer. On suspend it records whether recording was active and releases the device. On
 * resume it restarts recording only if it was active then.
 */
using DorriNia;
using DesktopDictation.Extensions;
using Microsoft.Win32;

namespace DesktopDictation
{
    /// <summary>
    /// Lets go of the recording device when the computer suspends, and takes it again on resume
    /// if the recognizer was recording.
    /// </summary>
    public class AsyncRecognizerSuspendWatchDog
    {
        private AsyncRecognizer recognizer_;
        /// <summary>
        /// Carries state from the Suspend event to the next Resume; cleared on resume and when the
        /// recognizer changes.
        /// </summary>
        private bool recordingWhenSuspended_;

        public AsyncRecognizerSuspendWatchDog()
        {
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
        }

        public void setRecognizer(AsyncRecognizer recognizer)
        {
            recognizer_ = recognizer;
            recordingWhenSuspended_ = false;
        }

        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            PowerModeChanged(e.Mode);
        }

        internal void PowerModeChanged(PowerModes mode)
        {
            // Read into a local once, so a concurrent setRecognizer cannot swap the recognizer
            // partway through.
            AsyncRecognizer recognizer = recognizer_;
            if (recognizer == null)
            {
                return;
            }
            if (mode == PowerModes.Suspend)
            {
                recordingWhenSuspended_ = !recognizer.isPaused();
                Logging.writeLine("AsyncRecognizerSuspendWatchDog: suspending, recording=" + recordingWhenSuspended_);
                recognizer.releaseRecordingDevice();
            }
            else if (mode == PowerModes.Resume && recordingWhenSuspended_)
            {
                Logging.writeLine("AsyncRecognizerSuspendWatchDog: resuming the recording");
                // Cleared before resuming, so a further Resume without a Suspend in between does
                // nothing.
                recordingWhenSuspended_ = false;
                recognizer.ResumeRecording();
            }
        }
    }
}
