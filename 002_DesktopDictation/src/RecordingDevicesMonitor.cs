using DorriNia;
using DesktopDictation.DictationTarget;

namespace DesktopDictation
{
    /// <summary>
    /// Tells the speaker when the recognizer reports a problem with its recording device
    /// configuration (a missing or unusable microphone).
    /// </summary>
    public class RecordingDevicesMonitor
    {
        public const int NotificationConfigurationError = 200;

        private AsyncRecognizer recognizer_;

        public void setRecognizer(AsyncRecognizer recognizer)
        {
            if (recognizer_ != null)
            {
                recognizer_.configurationError -= new _IAsyncRecognizerEvents_configurationErrorEventHandler(recognizer_configurationError);
            }
            recognizer_ = recognizer;
            if (recognizer_ != null)
            {
                recognizer_.configurationError += new _IAsyncRecognizerEvents_configurationErrorEventHandler(recognizer_configurationError);
            }
        }

        private void recognizer_configurationError(AsyncRecognizer recognizer, string message)
        {
            ApplicationMonitor.ShowMessage(NotificationConfigurationError, "Microphone", message, ApplicationMonitor.NotificationLevel.Info);
        }
    }
}
