/*
 * Subscribes to the SpeechMike's button events, toggles the recognizer between paused and
 * recording on each press of Record, and then sets the red record LED from the recognizer's
 * resulting state. Dispose removes the subscription.
 */
using System;
using DorriNia;
using SpMikeCtrl;

namespace DesktopDictation.MicConfig
{
    /// <summary>
    /// The microphone's record button starts the recognizer's recording and, pressed again,
    /// stops it; the microphone's record LED shows red while it records.
    /// </summary>
    public class RecordButtonHandler : IDisposable
    {
        public const int RecordLedIndex = 0;

        private readonly SpeechMikeHandler speechMikeHandler_;
        /// <summary>
        /// Starts as an empty AmccProperties, whose recognizer the handler treats as null, so
        /// presses are ignored until SetAmccProperties supplies one.
        /// </summary>
        private AmccProperties amccProperties_ = new AmccProperties();

        public RecordButtonHandler(SpeechMikeHandler speechMikeHandler)
        {
            speechMikeHandler_ = speechMikeHandler;
            speechMikeHandler_.ButtonPressed += new SpeechMikeHandler.ButtonPressedHandler(speechMikeHandler_ButtonPressed);
        }

        public void SetAmccProperties(AmccProperties amccProperties)
        {
            amccProperties_ = amccProperties;
        }

        private void speechMikeHandler_ButtonPressed(SpeechMikeButton button, bool released)
        {
            AsyncRecognizer recognizer = amccProperties_.AsyncRecognizer;
            // Only the press of Record acts; its release and every other button are ignored.
            if (button != SpeechMikeButton.Record || released || recognizer == null)
            {
                return;
            }
            // A paused recognizer is told to record, and a recording one is told to stop.
            bool record = recognizer.isPaused();
            RecordingDeviceController.SetRecording(recognizer, record);
            // The LED follows the state read back after the call, not the requested one, so it
            // stays off if recording did not start.
            bool recording = !recognizer.isPaused();
            speechMikeHandler_.SetLed(RecordLedIndex, spmLEDColor.spmLEDRed, recording ? spmLEDState.spmLEDOn : spmLEDState.spmLEDOff);
        }

        public void Dispose()
        {
            // A new delegate for the same method and target matches the one added in the
            // constructor, so this removes it.
            speechMikeHandler_.ButtonPressed -= new SpeechMikeHandler.ButtonPressedHandler(speechMikeHandler_ButtonPressed);
        }
    }
}
