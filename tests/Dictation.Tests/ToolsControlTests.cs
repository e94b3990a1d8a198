/*
 * Drives tool windows from FluencyFormFactory against the shared engine fixture. Each test adds
 * its own speaker, logs in through RecognizerFactory and passes the resulting recognizer, user
 * manager and settings to the factory. It then acts on the control wrapped by the window and
 * checks what reached the speaker's stored settings, words, microphone gain or training corpus.
 * Saved waits for the asynchronous settings saver before reading the settings again, so assertions
 * see stored values rather than only in-memory ones.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeldeRen;
using DesktopDictation;
using DesktopDictation.Dictionary;
using DesktopDictation.MicConfig;
using DesktopDictation.Option;
using DesktopDictation.ProfileTraining;
using DesktopDictation.UI;
using DorriNia;
using Xunit;

namespace Dictation.Tests
{
    /// <summary>
    /// The "engine" collection makes xUnit share one EngineFixture with the other classes in that
    /// collection and keeps their tests from running in parallel.
    /// </summary>
    [Collection("engine")]
    public class ToolsControlTests
    {
        private readonly EngineFixture engine_;

        public ToolsControlTests(EngineFixture engine)
        {
            engine_ = engine;
        }

        /// <summary>
        /// Each test passes a different speaker id, so the settings and words one test saves do not
        /// show up in another.
        /// </summary>
        private FluencyFormFactory LoggedInFactory(string speakerId)
        {
            engine_.AddSpeaker(speakerId, "tools-secret");
            var login = new RecognizerFactory();
            login.AttemptLogin(new CurrentProfileChangedEventArgs(EngineFixture.Connection(speakerId, "tools-secret")));
            var factory = new FluencyFormFactory();
            factory.SetAmccProperties(new AmccProperties { AsyncRecognizer = login.getRecognizer(), UserManager = login.getUserManager(), UserSettings = login.getUserSettings() });
            return factory;
        }

        private static UserSettings Saved(FluencyFormFactory factory)
        {
            // The wait has to come first; otherwise getSettings could read the speaker's settings
            // before the background save has written them.
            UserSettingsSaverAsync.getSingleton().waitForCompletionOfAsyncTasks();
            return factory.AmccProperties.UserManager.getSettings(factory.AmccProperties.UserSettings.getSpeakerId());
        }

        [Fact]
        public void OptionChosenInTheOptionsWindowIsSavedAsItsValue()
        {
            FluencyFormFactory factory = LoggedInFactory("droptions");
            var options = factory.RetrieveFluencyForm(FormIdentifier.Options).GetWrappedInstanceAs<OptionsPropertyControl>();
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(options.Options);

            PropertyDescriptor ampersand = properties["ampersandFormat"];
            // The converter shows display text such as "As Dictated" and "Textual", while the
            // stored value is the lowercase "textual".
            Assert.Equal("As Dictated", ampersand.Converter.ConvertTo(ampersand.GetValue(options.Options), typeof(string)));
            Assert.Equal(new[] { "As Dictated", "Textual" }, ampersand.Converter.GetStandardValues().Cast<string>());
            ampersand.SetValue(options.Options, ampersand.Converter.ConvertFrom("Textual"));
            Assert.Equal("textual", Saved(factory).getProperty("ampersandFormat"));

            PropertyDescriptor punctuation = properties["autoPunctLevel"];
            // The choices for automatic punctuation are listed as "1" then "0"; choosing "0" is
            // stored as the float 0.
            Assert.Equal(new[] { "1", "0" }, punctuation.Converter.GetStandardValues().Cast<string>());
            punctuation.SetValue(options.Options, punctuation.Converter.ConvertFrom("0"));
            Assert.Equal(0f, Saved(factory).getFloatProperty("autoPunctLevel"));
        }

        [Fact]
        public void WordAddedInTheDictionaryReachesTheSpeakersWordsAndARemovedOneGoes()
        {
            FluencyFormFactory factory = LoggedInFactory("drwords");
            var dictionary = factory.RetrieveFluencyForm(FormIdentifier.Dictionary).GetWrappedInstanceAs<DesktopDictation.Dictionary.DictionaryControl>();
            // The dictionary cache singleton is pointed at the same recognizer and settings, so
            // its Words list follows what the control adds and removes.
            DictionaryCache.Singleton.SetRecognizer(factory.AmccProperties.AsyncRecognizer, factory.AmccProperties.UserManager, factory.AmccProperties.UserSettings);

            // Written forms are trimmed, a blank written form is rejected, and an empty spoken
            // form is accepted, so only two words remain.
            dictionary.AddWord(" Nexium ", "");
            dictionary.AddWord("Zyrtec", "zeer tek");
            dictionary.AddWord("  ", "blank");
            Assert.Equal(new[] { "Nexium", "Zyrtec" }, dictionary.Words);
            UserWord zyrtec = ((object[])Saved(factory).getWords()).Cast<UserWord>().Single(word => word.getWrittenForm() == "Zyrtec");
            Assert.Equal("zeer tek", zyrtec.getSpokenForm());
            Assert.Equal(new[] { "Nexium", "Zyrtec" }, DictionaryCache.Singleton.Words);

            dictionary.RemoveWord("Nexium");
            Assert.Equal(new[] { "Zyrtec" }, ((object[])Saved(factory).getWords()).Cast<UserWord>().Select(word => word.getWrittenForm()));
            Assert.Equal(new[] { "Zyrtec" }, DictionaryCache.Singleton.Words);
        }

        [Fact]
        public void CalibrationWindowSetsTheGainByTheEnginesFactorForWhatWasHeardAndMarksTheAdjustmentComplete()
        {
            FluencyFormFactory factory = LoggedInFactory("drgain");
            AudioEventSource microphone = new AudioEventSourceClass();
            // The gain starts at 60, and the new speaker has not yet completed a gain adjustment.
            microphone.setRecordingGain(60);
            Assert.False(MicrophoneSensitivityForm.didCompleteGainAdjustment(factory.AmccProperties.UserSettings));

            FluencyForm window = factory.RetrieveFluencyForm(FormIdentifier.MicSensitivity);
            window.ShowInFront();
            // Appending this sentence to the speech file gives calibration something heard; with
            // it, the click moves the gain from 60 to 30 and records the adjustment as complete.
            File.AppendAllText(EngineStandIn.StandIn.SpeechFile, "the quick brown fox jumps over the lazy dog and runs far away\n");
            window.GetWrappedInstanceAs<MicrophoneCalibrationControl>().Controls.OfType<Button>().Single().PerformClick();
            Assert.Equal(30, microphone.getRecordingGain());
            Assert.True(MicrophoneSensitivityForm.didCompleteGainAdjustment(Saved(factory)));

            // A second window, with nothing new in the speech file, leaves the gain at 30.
            FluencyForm nothingHeard = factory.RetrieveFluencyForm(FormIdentifier.MicSensitivity);
            nothingHeard.ShowInFront();
            nothingHeard.GetWrappedInstanceAs<MicrophoneCalibrationControl>().Controls.OfType<Button>().Single().PerformClick();
            Assert.Equal(30, microphone.getRecordingGain());
        }

        [Fact]
        public void ProfileTrainingWindowTrainsFromTheSentMail()
        {
            FluencyFormFactory factory = LoggedInFactory("drmail");
            // Sent mail is read from an "olFolderSentMail" folder under the fixture's mail folder;
            // earlier files are deleted so that only this one message is trained.
            string sent = Directory.CreateDirectory(Path.Combine(engine_.MailFolder, "olFolderSentMail")).FullName;
            foreach (string old in Directory.GetFiles(sent))
            {
                File.Delete(old);
            }
            File.WriteAllText(Path.Combine(sent, "1.txt"), "The patient is doing well after the procedure and will return next week.");
            var training = factory.RetrieveFluencyForm(FormIdentifier.Enrollment).GetWrappedInstanceAs<ProfileTrainingControl>();
            training.SetAmccProperties(factory.AmccProperties);

            // Status is used as the failure message, so a failed training run reports its reason.
            Assert.True(training.TrainFromSentEmail(), training.Status);
            // The sentence from the mail must appear as a line in this speaker's training corpus.
            Assert.Contains("The patient is doing well after the procedure and will return next week.", File.ReadAllLines(EngineStandIn.WordTrainer.CorpusFile("drmail")));
        }
    }
}
