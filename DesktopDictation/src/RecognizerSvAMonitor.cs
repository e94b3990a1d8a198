/*
 * Works out a RecordingState.State from the recognizer and pushes it into the shared
 * RecordingState. It does this when the recognizer raises recognizerStateChanged, and every 250 ms
 * from a System.Threading timer started in the constructor. Update can therefore run on a pool
 * thread as well as from the recognizer's event. SetState raises StateChanged only when the state
 * differs, so polling adds no repeated events.
 */
using System.Threading;
using DorriNia;
using DesktopDictation.Extensions;

namespace DesktopDictation
{
    /// <summary>
    /// Keeps the recording state in step with the recognizer: whether it is connected, asleep or
    /// holding the recording device, on each change of the recognizer's state and by polling.
    /// </summary>
    public class RecognizerSvAMonitor
    {
        private const int PollIntervalMs = 250;

        private readonly RecordingState recordingState_;
        private readonly Timer pollTimer_;

        public RecognizerSvAMonitor(RecordingState recordingState)
        {
            recordingState_ = recordingState;
            pollTimer_ = new Timer(ExceptionSafeDelegates.CreateTimerCallback(state => Update()), null, PollIntervalMs, PollIntervalMs);
        }

        /// <summary>
        /// Moves the state-change subscription from the previous recognizer to the new one, so only
        /// one recognizer feeds Update. Passing null leaves only polling, which then reports Off.
        /// </summary>
        public void SetRecognizer(AsyncRecognizer recognizer)
        {
            if (recordingState_.Recognizer != null)
            {
                recordingState_.Recognizer.recognizerStateChanged -= new _IAsyncRecognizerEvents_recognizerStateChangedEventHandler(recognizer_recognizerStateChanged);
            }
            recordingState_.Recognizer = recognizer;
            if (recognizer != null)
            {
                recognizer.recognizerStateChanged += new _IAsyncRecognizerEvents_recognizerStateChangedEventHandler(recognizer_recognizerStateChanged);
            }
            Update();
        }

        private void recognizer_recognizerStateChanged(AsyncRecognizer recognizer, int oldState, int newState)
        {
            Update();
        }

        private void Update()
        {
            AsyncRecognizer recognizer = recordingState_.Recognizer;
            RecordingState.State state;
            // No recognizer, or any connection state other than 16, counts as Off. Sleeping is
            // checked before paused, so a sleeping recognizer shows Sleeping whatever isPaused
            // says.
            if (recognizer == null || recognizer.getConnectionState() != 16)
            {
                state = RecordingState.State.Off;
            }
            else if (recognizer.IsSleeping())
            {
                state = RecordingState.State.Sleeping;
            }
            else
            {
                state = recognizer.isPaused() ? RecordingState.State.Paused : RecordingState.State.Recording;
            }
            recordingState_.SetState(state);
        }
    }
}
