/*
 * Checks that sent mail is gathered, filtered and written to a speaker's word-trainer corpus.
 * SentMail writes each body as a file under olFolderSentMail in the fixture's mail folder, with
 * its last-write time as the sent time. GatheredDataProcessor combines a DataGatherValidator with
 * an LmWordTrainerDataRepository over a recognizer configured from the speaker's settings. The
 * test processes the gatherer, saves, and compares the corpus file line by line.
 */
using System;
using System.IO;
using System.Linq;
using DesktopDictation.Email;
using DesktopDictation.ProfileTraining.DataTraining;
using DorriNia;
using Xunit;

namespace Dictation.Tests
{
    [Collection("engine")]
    public class ProfileTrainingTests
    {
        private readonly EngineFixture engine_;

        public ProfileTrainingTests(EngineFixture engine)
        {
            engine_ = engine;
        }

        private string SentMail(string name, string body, DateTime sentOn)
        {
            string folder = Directory.CreateDirectory(Path.Combine(engine_.MailFolder, "olFolderSentMail")).FullName;
            string file = Path.Combine(folder, name);
            File.WriteAllText(file, body);
            // The last-write time is what the corpus header's time range is built from.
            File.SetLastWriteTime(file, sentOn);
            return file;
        }

        [Fact]
        public void SentEmailIsValidatedAndTrainsTheSpeakersWordTrainer()
        {
            engine_.AddSpeaker("drsmith");
            var first = new DateTime(2026, 3, 2, 9, 15, 0);
            var last = new DateTime(2026, 3, 4, 17, 45, 30);
            SentMail("1.txt", "Please schedule the patient for a follow up visit." + Environment.NewLine + Environment.NewLine + "Thanks for your help with the referral.", first);
            // The reply header line and the quoted text after it are left out, so only the first
            // sentence of this message reaches the corpus.
            SentMail("2.txt", "The report looks good to me." + Environment.NewLine + Environment.NewLine + "On Mon, Mar 2, 2026 at 9:15 AM, Someone wrote:\r\nquoted earlier message", last);
            // A body of numbers only is rejected. It adds no lines, and its later time does not
            // widen the range, which still ends at last.
            SentMail("3.txt", "12 34 56 78 90", last.AddDays(3));

            var userManager = new EngineStandIn.UserManager(null);
            AsyncRecognizer recognizer = new EngineStandIn.Recognizer();
            recognizer.applyEffectiveSettings(userManager.getSettings("drsmith"), userManager);

            var processor = new GatheredDataProcessor(new DataGatherValidator(5, 50),
                new LmWordTrainerDataRepository(new AsyncRecognizerFactory(), recognizer));
            var gatherer = new OutlookEmailDataGatherer(new OutlookFolderInteropFactory(), EmailFolderType.SentMail);
            gatherer.Connect();
            Assert.True(processor.AddGatherer(gatherer));
            Assert.True(processor.ProcessAllGatherers());
            // The position counts all three messages read, the rejected one included.
            Assert.Equal(3, gatherer.CurrentPosition);
            processor.Save();

            string[] corpus = File.ReadAllLines(EngineStandIn.WordTrainer.CorpusFile("drsmith"));
            // The header holds the source and the range as Unix seconds of the first and last
            // accepted messages. Paragraphs split by a blank line become separate lines.
            Assert.Equal(new[]
            {
                "# source=Email range=" + new DateTimeOffset(first).ToUnixTimeSeconds() + ".." + new DateTimeOffset(last).ToUnixTimeSeconds(),
                "Please schedule the patient for a follow up visit.",
                "Thanks for your help with the referral.",
                "The report looks good to me.",
            }, corpus);
        }
    }
}
