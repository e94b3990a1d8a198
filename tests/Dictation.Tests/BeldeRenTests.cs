using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using BeldeRen;
using BeldeRen.UI;
using DesktopDictation;
using DorriNia;
using SpMikeCtrl;
using Xunit;

namespace Dictation.Tests
{
    /// <summary>
    /// BeldeRen's controls as the program joins them. LoginManager and ControlBar don't load on
    /// Mono (ControlBar holds WPF-typed members, and LoginManager a ControlBar).
    /// </summary>
    [Collection("engine")]
    public class BeldeRenTests
    {
        private readonly EngineFixture engine_;

        public BeldeRenTests(EngineFixture engine)
        {
            engine_ = engine;
        }

        [Fact]
        public void ToolsFormCollectionShowsAWindowAndTellsItsOpeningAndClosing()
        {
            var tools = new ToolsFormCollection();
            var events = new List<string>();
            // The opening event's argument formats as the enum name and the closing event's as a
            // number, which is why the expected list mixes "opened DomainSelect" with "closed 7".
            tools.FormOpened += formId => events.Add("opened " + formId);
            tools.FormClosed2 += formId => events.Add("closed " + formId);

            IFluencyForm form = tools.ShowForm(FormIdentifier.DomainSelect);
            // DoEvents lets the queued show and close messages run before the visibility checks;
            // without it the form may not yet count as visible.
            Application.DoEvents();
            Assert.True(tools.IsFormVisible2((int)FormIdentifier.DomainSelect));
            form.Close();
            Application.DoEvents();
            Assert.False(tools.IsFormVisible(FormIdentifier.DomainSelect));
            Assert.Equal(new[] { "opened DomainSelect", "closed 7" }, events);
        }

        [Fact]
        public void RecordingControlsRecordButtonStartsAndStopsTheRecognizersRecording()
        {
            engine_.AddSpeaker("drbutton", "button-secret");
            var login = new RecognizerFactory();
            login.AttemptLogin(new CurrentProfileChangedEventArgs(EngineFixture.Connection("drbutton", "button-secret")));
            AsyncRecognizer recognizer = login.getRecognizer();
            var recording = new RecordingControl();
            BeldeRen.ISpeechMikeHandler speechMike = recording.GetSpeechMikeHandler();
            EngineStandIn.SpeechMike microphone = EngineStandIn.SpeechMike.Current;
            try
            {
                recording.SetRecognizer(recognizer, login.getUserManager(), login.getUserSettings());
                Assert.False(recognizer.isPaused());
                // Each record press toggles pause: running, then paused, then running again.
                microphone.Press(spmControlDeviceEvent.spmRecordPressed);
                Assert.True(recognizer.isPaused());
                microphone.Press(spmControlDeviceEvent.spmRecordPressed);
                Assert.False(recognizer.isPaused());

                // After ClearRecognizer the control no longer passes presses on, so the same press
                // leaves the recognizer running.
                recording.ClearRecognizer();
                microphone.Press(spmControlDeviceEvent.spmRecordPressed);
                Assert.False(recognizer.isPaused());
            }
            finally
            {
                // The SpeechMike handler is disposed on its own, apart from the control that
                // handed it out.
                recording.Dispose();
                speechMike.Dispose();
            }
        }
    }
}
