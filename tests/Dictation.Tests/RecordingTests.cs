/*
 * Tests how microphone buttons, power events and the recognizer drive recording. LogIn adds a
 * speaker and returns the logged-in recognizer, and WaitFor polls for state that changes later.
 * The first test wires SpeechMikeHandler, RecordButtonHandler, RecordingState,
 * RecognizerSvAMonitor and RecordingDeviceController together. It presses buttons on
 * EngineStandIn.SpeechMike.Current, checks pause state, recording state and LEDs, then checks a
 * barcode scan through BeldeRen's handler. The second drives AsyncRecognizerSuspendWatchDog
 * through suspend and resume.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DesktopDictation;
using DesktopDictation.Extensions;
using DesktopDictation.MicConfig;
using DorriNia;
using Microsoft.Win32;
using SpMikeCtrl;
using Xunit;

namespace Dictation.Tests
{
    [Collection("engine")]
    public class RecordingTests
    {
        private readonly EngineFixture engine_;

        public RecordingTests(EngineFixture engine)
        {
            engine_ = engine;
        }

        private AsyncRecognizer LogIn(string speakerId)
        {
            engine_.AddSpeaker(speakerId, "mic-secret");
            serverConnection connection = EngineFixture.Connection(speakerId, "mic-secret");
            var factory = new RecognizerFactory();
            factory.AttemptLogin(new CurrentProfileChangedEventArgs(connection));
            return factory.getRecognizer();
        }

        /// <summary>
        /// Polls up to 50 times at 100 ms, about 5 seconds. The condition is tested once more after
        /// the loop, so a change during the last sleep still counts.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 50 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        [Fact]
        public void MicrophoneRecordButtonStartsAndStopsRecordingAndScansReachBeldeRen()
        {
            AsyncRecognizer recognizer = LogIn("drmike");
            var speechMike = new DesktopDictation.SpeechMikeHandler(true);
            EngineStandIn.SpeechMike microphone = EngineStandIn.SpeechMike.Current;
            var recordButton = new RecordButtonHandler(speechMike);
            try
            {
                var recordingState = new RecordingState();
                var svaMonitor = new RecognizerSvAMonitor(recordingState);
                // The controller is not stored; the test relies only on building it over the same
                // RecordingState.
                new RecordingDeviceController(recordingState);
                recordButton.SetAmccProperties(new AmccProperties { AsyncRecognizer = recognizer });
                // Releasing the device first means the state starts as Paused once the monitor
                // gets the recognizer.
                recognizer.releaseRecordingDevice();
                svaMonitor.SetRecognizer(recognizer);
                Assert.Equal(RecordingState.State.Paused, recordingState.Current);

                // A press and release starts recording. isPaused is false at once, while
                // RecordingState reaches Recording later, hence WaitFor.
                microphone.Press(spmControlDeviceEvent.spmRecordPressed);
                microphone.Press(spmControlDeviceEvent.spmRecordReleased);
                Assert.False(recognizer.isPaused());
                Assert.True(WaitFor(() => recordingState.Current == RecordingState.State.Recording));
                Assert.Equal(new KeyValuePair<spmLEDColor, spmLEDState>(spmLEDColor.spmLEDRed, spmLEDState.spmLEDOn), microphone.Leds[RecordButtonHandler.RecordLedIndex]);

                // A press alone, with no release, pauses again and turns the record LED off.
                microphone.Press(spmControlDeviceEvent.spmRecordPressed);
                Assert.True(recognizer.isPaused());
                Assert.True(WaitFor(() => recordingState.Current == RecordingState.State.Paused));
                Assert.Equal(spmLEDState.spmLEDOff, microphone.Leds[RecordButtonHandler.RecordLedIndex].Value);

                // Asking RecordingState to record also unpauses the recognizer directly.
                recordingState.RequestRecording(true);
                Assert.False(recognizer.isPaused());

                var pressed = new List<string>();
                speechMike.ButtonPressed += (button, released) => pressed.Add(button + (released ? " up" : " down"));
                // Sets the Play button's LED to slow green blinking, which is then found at LED
                // index 1.
                speechMike.SetButtonPressLedState(SpeechMikeButton.Play, true, 1, spmLEDColor.spmLEDGreen, spmLEDState.spmLEDBlinkSlow);
                microphone.Press(spmControlDeviceEvent.spmPlayPressed);
                microphone.Press(spmControlDeviceEvent.spmPlayReleased);
                microphone.Press(spmControlDeviceEvent.spmFunction1Released);
                // Only two events are reported: the Play release is not, while a Function1 release
                // with no press is.
                Assert.Equal(new[] { "Play down", "Function1 up" }, pressed);
                Assert.Equal(spmLEDState.spmLEDBlinkSlow, microphone.Leds[1].Value);
                Assert.True(speechMike.GetDeviceInfo(true).Connected);
            }
            finally
            {
                // Disposing in finally detaches the handlers from the device even when an
                // assertion fails.
                recordButton.Dispose();
                speechMike.Dispose();
            }

            // BeldeRen's handler receives scans from the same device and reports the device id and
            // barcode.
            using (var beldeRenHandler = new BeldeRen.SpeechMikeHandler())
            {
                string scanned = null;
                beldeRenHandler.SpeechMikeBarcodeScanned += (deviceId, barcode) => scanned = deviceId + ":" + barcode;
                EngineStandIn.SpeechMike.Current.Scan("MRN-20461");
                Assert.Equal(EngineStandIn.SpeechMike.DeviceId + ":MRN-20461", scanned);
            }
        }

        [Fact]
        public void SuspendStopsTheRecordingAndResumeRestartsOnlyWhatWasRecording()
        {
            AsyncRecognizer recognizer = LogIn("drsleep");
            var watchDog = new AsyncRecognizerSuspendWatchDog();
            watchDog.setRecognizer(recognizer);
            int resumeErrors = 0;
            EventHandler resumeError = (sender, e) => Interlocked.Increment(ref resumeErrors);
            AsyncRecognizerExtensions.ResumeRecordingError += resumeError;
            try
            {
                // Suspending while recording pauses the recognizer, and resuming starts it again.
                watchDog.PowerModeChanged(PowerModes.Suspend);
                Assert.True(recognizer.isPaused());
                watchDog.PowerModeChanged(PowerModes.Resume);
                Assert.False(recognizer.isPaused());

                // With the device released before suspend, nothing was recording, so resume leaves
                // the recognizer paused.
                recognizer.releaseRecordingDevice();
                watchDog.PowerModeChanged(PowerModes.Suspend);
                watchDog.PowerModeChanged(PowerModes.Resume);
                Assert.True(recognizer.isPaused());

                recognizer.acquireRecordingDevice();
                watchDog.PowerModeChanged(PowerModes.Suspend);
                // Blocking recording between suspend and resume keeps the recognizer paused and
                // raises ResumeRecordingError exactly once.
                AsyncRecognizerExtensions.PreventRecording(true);
                watchDog.PowerModeChanged(PowerModes.Resume);
                Assert.True(recognizer.isPaused());
                Assert.Equal(1, resumeErrors);
            }
            finally
            {
                // The flag and event are static, so both are reset in finally to let later tests
                // record.
                AsyncRecognizerExtensions.PreventRecording(false);
                AsyncRecognizerExtensions.ResumeRecordingError -= resumeError;
            }
        }
    }
}
