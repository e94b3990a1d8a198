using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DesktopDictation;
using DesktopDictation.DictationTarget;
using DesktopDictation.NotificationDisplay;
using DesktopDictation.ScreenPresence;
using DorriNia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dictation.Tests
{
    [Collection("engine")]
    public class ControlBarTests
    {
        private readonly EngineFixture engine_;

        public ControlBarTests(EngineFixture engine)
        {
            engine_ = engine;
        }

        private AsyncRecognizer LogIn(string speakerId)
        {
            engine_.AddSpeaker(speakerId, "bar-secret");
            var factory = new RecognizerFactory();
            factory.AttemptLogin(new CurrentProfileChangedEventArgs(EngineFixture.Connection(speakerId, "bar-secret")));
            return factory.getRecognizer();
        }

        private static bool PumpUntil(Func<bool> condition)
        {
            // The loop makes up to 50 rounds of pumping plus a 100 ms sleep, about five seconds in
            // all, then makes one last check whose result is returned.
            for (int i = 0; i < 50 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            return condition();
        }

        [Fact]
        public void NotificationReachesTheDisplayThatIsSet()
        {
            var logger = new DDCaptureLogger();
            Logging.Logger = logger;
            // Setting the display to null does not leave it null: the getter then gives a
            // DefaultNotificationDisplay, which writes to the logger set above.
            Notification.NotificationDisplay = null;
            Assert.IsType<DefaultNotificationDisplay>(Notification.NotificationDisplay);
            // There are two overloads, one taking Notification.Level and the other
            // ApplicationMonitor.NotificationLevel; both log as "Notification <id> <level>
            // <title>: <text>".
            Notification.ShowMessage(1021, "Error", "Unable to sign in. Please check your user name and password.", Notification.Level.HIDE);
            Notification.ShowMessage(100, "Dictation", "Could not dictate into the window", ApplicationMonitor.NotificationLevel.Info);
            string log = File.ReadAllText(logger.LogFile);
            Assert.Contains("Notification 1021 HIDE Error: Unable to sign in. Please check your user name and password.", log);
            Assert.Contains("Notification 100 Info Dictation: Could not dictate into the window", log);
        }

        [Fact]
        public void TheBarShowsTheSignedInNameOrAsksToSignIn()
        {
            AsyncRecognizer recognizer = LogIn("drnamed");
            UserSettings nobody = null;
            // GetLoginName is called through a null UserSettings and still returns, which in C#
            // means it is an extension method; with no settings it asks the user to sign in.
            Assert.Equal("Please sign in", nobody.GetLoginName(null, null));
            // With settings from a fresh user manager and a signed-in recognizer, the name
            // returned is the speaker id.
            Assert.Equal("drnamed", new AsyncRecognizerFactoryClass().constructUserManager(EngineFixture.Connection("drnamed", "bar-secret")).getSettings("drnamed").GetLoginName(recognizer, null));
        }

        [Fact]
        public void ProcessingDisplayShowsBetweenSpeechAndResultUntilDisabled()
        {
            AsyncRecognizer recognizer = LogIn("drbusy");
            var shown = new List<bool>();
            using (var display = new ProcessingDictationForm(new ApplicationMonitor(null)))
            {
                // Reading Handle creates the form's native window before the recognizer is
                // attached.
                IntPtr handle = display.Handle;
                display.VisibleChanged += (sender, e) => shown.Add(display.Visible);
                display.setRecognizer(recognizer, null, null);
                File.AppendAllText(EngineStandIn.StandIn.SpeechFile, "while enabled\n");
                // One spoken line should show the display once and hide it once, so exactly two
                // Visible changes are expected.
                Assert.True(PumpUntil(() => shown.Count == 2), "the display did not show and hide again");
                Assert.Equal(new[] { true, false }, shown);

                // After disabling, a further line gets a full second of pumping and must add no
                // Visible change.
                display.setEnabled(false);
                File.AppendAllText(EngineStandIn.StandIn.SpeechFile, "while disabled\n");
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                Assert.Equal(2, shown.Count);
                display.setRecognizer(null, null, null);
            }
        }

        [Fact]
        public void WhatCanISayListsThePhrasesOfTheRecognizersFields()
        {
            AsyncRecognizer recognizer = LogIn("drphrases");
            var dictationControl = new DesktopDictation.DictationTarget.DictationControl(new ApplicationMonitor(null));
            // Both field owners get the recognizer, so their phrases are registered before the
            // list is read.
            var goToSleep = new FieldManagerGoToSleep();
            dictationControl.setRecognizer(recognizer, null, null);
            goToSleep.setRecognizer(recognizer);
            using (var whatCanISay = new WhatCanISayForm())
            {
                whatCanISay.setRecognizer(recognizer, null, null);
                Assert.Contains("select all", whatCanISay.Phrases);
                Assert.Contains("go to sleep", whatCanISay.Phrases);
                Assert.Contains("wake up", whatCanISay.Phrases);
                // The list holds no duplicates: its length equals the count of distinct phrases.
                Assert.Equal(whatCanISay.Phrases.Length, new HashSet<string>(whatCanISay.Phrases).Count);
                whatCanISay.setRecognizer(null, null, null);
                Assert.Empty(whatCanISay.Phrases);
            }
            dictationControl.setRecognizer(null, null, null);
            goToSleep.setRecognizer(null);
        }
    }
}
