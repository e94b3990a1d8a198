using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DesktopDictation;
using DesktopDictation.DictationTarget;
using DesktopDictation.Extensions;
using DorriNia;
using Xunit;

namespace Dictation.Tests
{
    [Collection("engine")]
    public class DictationTests
    {
        private readonly EngineFixture engine_;

        public DictationTests(EngineFixture engine)
        {
            engine_ = engine;
        }

        private AsyncRecognizer LogIn(string speakerId, out UserManager userManager, out UserSettings userSettings)
        {
            // Unlike the other test classes, this adds the speaker without a password and does not
            // build the recognizer through RecognizerFactory; applyEffectiveSettings gives the
            // recognizer the speaker's settings.
            engine_.AddSpeaker(speakerId);
            userManager = new EngineStandIn.UserManager(null);
            userSettings = userManager.getSettings(speakerId);
            AsyncRecognizer recognizer = new EngineStandIn.Recognizer();
            recognizer.applyEffectiveSettings(userSettings, userManager);
            return recognizer;
        }

        private static void Say(string line)
        {
            File.AppendAllText(EngineStandIn.StandIn.SpeechFile, line + "\n");
        }

        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 50 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        /// <summary>
        /// A heard line goes from the recognizer through the inner dictation control to the
        /// handler lookup of the application monitor, which on Mono ends at the first Win32 call.
        /// </summary>
        [Fact]
        public void HeardDictationAndCommandsReachTheTargetLookupUntilLogout()
        {
            UserManager userManager;
            UserSettings userSettings;
            AsyncRecognizer recognizer = LogIn("drjones", out userManager, out userSettings);
            var monitor = new ApplicationMonitor(null);
            var dictationControl = new DesktopDictation.DictationTarget.DictationControl(monitor);
            var messages = new List<string>();
            // The handler may run on another thread, so additions are locked; WaitFor reads the
            // count without the lock.
            EventHandler<NotificationEventArgs> notified = (sender, e) => { lock (messages) messages.Add(e.Message); };
            ApplicationMonitor.NotificationMessageSent += notified;
            try
            {
                dictationControl.setRecognizer(recognizer, userManager, userSettings);
                Say("hello world.");
                // Before SetEnabled(true), a heard line must produce no notification within one
                // second.
                Thread.Sleep(1000);
                Assert.Empty(messages);

                dictationControl.SetEnabled(true);
                Say("hello again.");
                Assert.True(WaitFor(() => messages.Count == 1), "the dictated line did not reach the dictation target");
                // With no target window, the lookup stops at GetGUIThreadInfo, and that failure is
                // the notification seen.
                Assert.Contains("GetGUIThreadInfo", messages[0]);

                // With a target window set, the command's path starts at IsWindow instead, so the
                // second message names that call.
                dictationControl.TargetWindow = new IntPtr(0x1234);
                Say("select all");
                Assert.True(WaitFor(() => messages.Count == 2), "the spoken command did not reach the dictation target");
                Assert.Contains("IsWindow", messages[1]);

                // Once the recognizer is taken away, a heard line adds nothing, so the count stays
                // at 2.
                dictationControl.setRecognizer(null, null, null);
                Say("after the logout");
                Thread.Sleep(1000);
                Assert.Equal(2, messages.Count);
            }
            finally
            {
                // NotificationMessageSent is static, so the handler must be removed or it would
                // keep collecting in later tests.
                ApplicationMonitor.NotificationMessageSent -= notified;
                dictationControl.setRecognizer(null, null, null);
                monitor.Dispose();
            }
        }

        [Fact]
        public void RecognizerSleepsAfterTheIdleTimeAndWakesOnItsCommandUnlessRecordingIsPrevented()
        {
            UserManager userManager;
            UserSettings userSettings;
            AsyncRecognizer recognizer = LogIn("drbrown", out userManager, out userSettings);
            var goToSleep = new FieldManagerGoToSleep();
            int resumeErrors = 0;
            EventHandler resumeError = (sender, e) => Interlocked.Increment(ref resumeErrors);
            AsyncRecognizerExtensions.ResumeRecordingError += resumeError;
            try
            {
                goToSleep.setRecognizer(recognizer);
                // The idle limit comes from the speaker's DD.AutomaticallySleep setting, and is 15
                // when that setting is unset.
                goToSleep.AutoSleepTime = userSettings.getIntProperty("DD.AutomaticallySleep", 15);
                // With a limit of 15, a time 14 minutes ahead is under it and one 16 minutes ahead
                // is over it, so the recognizer first stays awake and then sleeps.
                goToSleep.CheckIdleTime(DateTime.UtcNow.AddMinutes(14));
                Assert.False(goToSleep.IsSleeping);
                goToSleep.CheckIdleTime(DateTime.UtcNow.AddMinutes(16));
                Assert.True(goToSleep.IsSleeping);

                // With recording prevented, "wake up" must fail: ResumeRecordingError is raised
                // once and the recognizer stays asleep.
                AsyncRecognizerExtensions.PreventRecording(true);
                Say("wake up");
                Assert.True(WaitFor(() => resumeErrors == 1), "a prevented wake-up was not reported");
                Assert.True(goToSleep.IsSleeping);

                AsyncRecognizerExtensions.PreventRecording(false);
                Say("wake up");
                Assert.True(WaitFor(() => !goToSleep.IsSleeping), "the recognizer did not wake on its command");

                // An AutoSleepTime of 0 turns auto sleep off, so even a day of idle time leaves
                // the recognizer awake.
                goToSleep.AutoSleepTime = 0;
                goToSleep.CheckIdleTime(DateTime.UtcNow.AddDays(1));
                Assert.False(goToSleep.IsSleeping);
                Say("go to sleep");
                Assert.True(WaitFor(() => goToSleep.IsSleeping), "the recognizer did not sleep on its command");
            }
            finally
            {
                // PreventRecording is static state, so it is reset here even when an assertion
                // fails.
                AsyncRecognizerExtensions.PreventRecording(false);
                AsyncRecognizerExtensions.ResumeRecordingError -= resumeError;
                goToSleep.setRecognizer(null);
            }
        }

        [Fact]
        public void CustomGrammarPhraseRunsItsCommandLine()
        {
            UserManager userManager;
            UserSettings userSettings;
            AsyncRecognizer recognizer = LogIn("drgreen", out userManager, out userSettings);
            string signed = "/tmp/dictation-tests/custom-grammar.txt";
            Directory.CreateDirectory(Path.GetDirectoryName(signed));
            // Deleting the file first means only this run's command can make it appear.
            File.Delete(signed);
            var customGrammar = new FieldManagerCustomGrammar();
            try
            {
                customGrammar.setRecognizer(recognizer);
                Say("sign the report");
                // The phrase's command line is expected to write "signed report" to this fixed
                // path; the wait checks both that the file exists and its trimmed content.
                Assert.True(WaitFor(() => File.Exists(signed) && File.ReadAllText(signed).Trim() == "signed report"), "the custom grammar's command did not run");
            }
            finally
            {
                customGrammar.setRecognizer(null);
            }
        }
    }
}
