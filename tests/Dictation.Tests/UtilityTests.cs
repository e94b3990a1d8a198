/*
 * Tests small utilities: option types with their names, values and choices, AppSettings defaults,
 * compression and RTF round trips, and the capture logger writing to its file. xUnit creates a new
 * instance for each test, so the constructor sets a DDCaptureLogger as the global logger before
 * every test.
 */
using System.IO;
using System.Linq;
using DesktopDictation;
using DesktopDictation.Option;
using Xunit;

namespace Dictation.Tests
{
    public class UtilityTests
    {
        public UtilityTests()
        {
            Logging.Logger = new DDCaptureLogger();
        }

        [Fact]
        public void OptionsOfferTheirNameValuesAndChoices()
        {
            ITypedProperty numberFormat = new NumberFormat();
            Assert.Equal("numberFormat", numberFormat.Name);
            Assert.Equal("asDictated", numberFormat.GetValue());
            // NumberFormat offers three choices, and index 1 maps to "commaSeparated".
            Assert.Equal(3, numberFormat.GetChoices().Cast<string>().Count());
            numberFormat.SetValueIndex(1);
            Assert.Equal("commaSeparated", numberFormat.GetValue());

            var spaces = new SpacesAfterSentenceEnd();
            Assert.Equal("DD.SpacesAfterSentenceEnd", spaces.Name);
            Assert.Equal(new[] { "1", "2" }, spaces.GetChoices().Cast<string>());
            // The choices are "1" and "2", so index 1 means the default is two spaces.
            Assert.Equal(1, spaces.GetValueIndex());

            ITypedProperty sleep = new AutomaticallySleep();
            Assert.Equal("15", sleep.GetValue());
            // A free-valued option has no choices, so its value index is -1; SetValue parses the
            // string into the integer Value.
            Assert.Empty(sleep.GetChoices().Cast<string>());
            Assert.Equal(-1, sleep.GetValueIndex());
            sleep.SetValue("30");
            Assert.Equal(30, ((AutomaticallySleep)sleep).Value);
        }

        [Fact]
        public void SettingsFallBackToTheirDefaultUntilSet()
        {
            Assert.Equal("fallback", AppSettings.get("Tests.NotSet", "fallback"));
            // An unset key returns the given default in the default's type, and a stored integer
            // can be read back either as an integer or as a string.
            Assert.Equal(7, AppSettings.get("Tests.NotSetInt", 7));
            AppSettings.set("Tests.Set", 12);
            Assert.Equal(12, AppSettings.get("Tests.Set", 0));
            Assert.Equal("12", AppSettings.get("Tests.Set"));
        }

        [Fact]
        public void CompressedTextAndRtfRoundTrip()
        {
            // Non-ASCII letters and 2000 repeated characters check that compression keeps both
            // Unicode text and long input intact.
            string text = "Dictated text \u00e9\u00fc\u00df " + new string('x', 2000);
            Assert.Equal(text, CompresssionUtils.deCompress(CompresssionUtils.compress(text)));

            for (int i = 0; i < 2; i++)
            {
                string rtf = CompresssionUtils.convertPlainTextToRtf("Line one\nLine two " + i);
                Assert.StartsWith("{\\rtf", rtf);
                // The trailing newline is trimmed because conversion back from RTF may add one.
                Assert.Equal("Line one\nLine two " + i, CompresssionUtils.convertRtfToPlainText(rtf).TrimEnd('\n'));
            }
        }

        [Fact]
        public void LoggedLineLandsInTheCaptureLogFile()
        {
            var logger = new DDCaptureLogger();
            logger.setLogFile();
            Logging.Logger = logger;
            Logging.writeLine("a line for the capture log");
            // Deleting old logs right after writing must leave the current log file in place.
            logger.deleteOldLogs();

            Assert.StartsWith(FileSystem.GetWinUserCaptureLogDir(), logger.LogFile);
            Assert.StartsWith("FD_CaptureLog", Path.GetFileName(logger.LogFile));
            string logged;
            // FileShare.ReadWrite allows the file to be read while the logger may still have it
            // open for writing.
            using (var reader = new StreamReader(new FileStream(logger.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                logged = reader.ReadToEnd();
            }
            Assert.Contains("a line for the capture log", logged);
        }
    }
}
