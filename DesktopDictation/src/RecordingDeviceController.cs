using System;
using DorriNia;
using DesktopDictation.Extensions;

namespace DesktopDictation
{
    /// <summary>
    /// Carries out requests to record or pause on the recognizer's recording device: recording
    /// also wakes a sleeping recognizer.
    /// </summary>
    public class RecordingDeviceController
    {
        private readonly RecordingState recordingState_;

        public RecordingDeviceController(RecordingState recordingState)
        {
            recordingState_ = recordingState;
            recordingState_.RecordingRequested += new EventHandler<RecordingRequestedEventArgs>(recordingState_RecordingRequested);
        }

        private void recordingState_RecordingRequested(object sender, RecordingRequestedEventArgs e)
        {
            SetRecording(recordingState_.Recognizer, e.Record);
        }

        /// <summary>
        /// Starts or stops the recognizer's recording; nothing without a recognizer.
        /// </summary>
        public static void SetRecording(AsyncRecognizer recognizer, bool record)
        {
            if (recognizer == null)
            {
                return;
            }
            Logging.writeLine("RecordingDeviceController: " + (record ? "record" : "pause"));
            if (!record)
            {
                recognizer.releaseRecordingDevice();
            }
            else if (recognizer.IsSleeping())
            {
                recognizer.WakeUp();
            }
            else
            {
                recognizer.ResumeRecording();
            }
        }
    }
}
