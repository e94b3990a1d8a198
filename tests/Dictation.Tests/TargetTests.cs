/*
 * Covers dictation-target helpers that need no login. These are the clipboard text round trip,
 * script signature and language checks, and scripted handlers' JSON round trip, shallow clone and
 * merge. They also include popup placement beside a caret inside the primary screen's working
 * area, and the null text field. xUnit builds a new instance per test, so the constructor sets a
 * fresh capturing logger each time.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DesktopDictation;
using DesktopDictation.DictationTarget;
using DesktopDictation.Scripts;
using Newtonsoft.Json;
using Xunit;

namespace Dictation.Tests
{
    public class TargetTests
    {
        public TargetTests()
        {
            Logging.Logger = new DDCaptureLogger();
        }

        [Fact]
        public void ClipboardHelperSetsAndReadsText()
        {
            // The accented character checks that non-ASCII text survives the Unicode format.
            ClipboardHelper.SetClipboardText("dictated \u00e9 text", DesktopDictation.TextDataFormat.UnicodeText);
            Assert.True(ClipboardHelper.DoesClipboardContainsText(DesktopDictation.TextDataFormat.UnicodeText));
            Assert.Equal("dictated \u00e9 text", ClipboardHelper.GetClipboardText(DesktopDictation.TextDataFormat.UnicodeText));
        }

        [Fact]
        public void ScriptWithAForeignSignatureIsRefusedAndHandlersRoundTrip()
        {
            // The signature here does not verify against the code, so IsValid returns false with a
            // fixed message.
            var script = new Script("JScript", "function Load(fm, utils) {}", System.Convert.ToBase64String(new byte[40]));
            string message;
            Assert.False(script.IsValid(out message));
            Assert.Equal("Script signature verification failed", message);
            // An unsupported language is refused with a message that starts with a fixed text.
            Assert.False(new Script("Perl", "print 1", "x").IsValid(out message));
            Assert.StartsWith("Script language is not supported", message);

            var handlers = new Dictionary<string, ScriptedApplicationHandler>
            {
                { "notes", new ScriptedApplicationHandler("notes", "Patient Notes", script) { Application = ScriptedApplicationHandler.SupportedApplication.IE } }
            };
            // A JSON round trip keeps the window title, the application and the script's code and
            // signature.
            var sent = JsonConvert.DeserializeObject<Dictionary<string, ScriptedApplicationHandler>>(JsonConvert.SerializeObject(handlers));
            ScriptedApplicationHandler received = sent["notes"];
            Assert.Equal("Patient Notes", received.WindowTitle);
            Assert.Equal(ScriptedApplicationHandler.SupportedApplication.IE, received.Application);
            Assert.Equal(script.Code, received.Script.Code);
            Assert.Equal(script.Signature, received.Script.Signature);
            Assert.Equal(ScriptedApplicationHandler.SupportedApplication.IE, ScriptedApplicationHandler.CloneShallow(sent)["notes"].Application);

            // Where both dictionaries hold a key, the second one's entry wins ("notes" keeps
            // "Patient Notes"). A key only in the first ("chart") is kept.
            var merged = ScriptedApplicationHandler.Merge(
                new Dictionary<string, ScriptedApplicationHandler> { { "notes", new ScriptedApplicationHandler("notes", "Parent", null) }, { "chart", new ScriptedApplicationHandler("chart", "Chart", null) } },
                sent);
            Assert.Equal("Patient Notes", merged["notes"].WindowTitle);
            Assert.Equal("Chart", merged["chart"].WindowTitle);
        }

        [Fact]
        public void PopupIsPlacedBesideTheCaretAndInsideTheScreen()
        {
            Rectangle screen = Screen.PrimaryScreen.WorkingArea;
            WindowLocation location;

            // The caret rectangle, 2 by 16, sits at the screen center. With the popup's
            // bottom-left corner near the caret, X is the caret's right edge and Y is caret top
            // minus 101, the popup's height plus one pixel.
            var middle = new Rectangle(screen.Left + screen.Width / 2, screen.Top + screen.Height / 2, 2, 16);
            Assert.True(ScreenLocation.GetWindowLocationNearRectangle(middle, new Size(200, 100), WindowCorner.BottomLeft, out location));
            Assert.Equal(WindowCorner.BottomLeft, location.CornerNearCaret);
            Assert.Equal(new Point(middle.Right, middle.Top - 101), new Point(location.X, location.Y));

            // Near the top-right edge, the preferred bottom-left placement would leave the screen.
            // The corner switches to TopRight and the 200 by 100 popup stays inside the working
            // area.
            var topRightCorner = new Rectangle(screen.Right - 20, screen.Top + 10, 2, 16);
            Assert.True(ScreenLocation.GetWindowLocationNearRectangle(topRightCorner, new Size(200, 100), WindowCorner.BottomLeft, out location));
            Assert.Equal(WindowCorner.TopRight, location.CornerNearCaret);
            Assert.True(screen.Contains(new Rectangle(location.X, location.Y, 200, 100)));

            // A popup as large as the whole working area cannot fit beside the caret, so the call
            // returns false.
            Assert.False(ScreenLocation.GetWindowLocationNearRectangle(topRightCorner, new Size(screen.Width, screen.Height), WindowCorner.BottomLeft, out location));
        }

        [Fact]
        public void NullHandlerAnswersAsTheUnsupportedTarget()
        {
            // The null handler is obtained even with a null argument, and it reports itself
            // unsupported and unfocused.
            IApplicationTextField field = ApplicationNull.GetInstance(null);
            Assert.False(field.IsSupportedApp);
            Assert.False(field.IsScreenScrapingEnabled);
            Assert.False(field.IgnoreUnchangedFocus);
            Assert.False(field.IsFocused);
        }
    }
}
