using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DesktopDictation;
using DesktopDictation.DictationTarget;
using DorriNia;
using Xunit;

namespace Dictation.Tests
{
    [Collection("engine")]
    public class EditorTests
    {
        private readonly EngineFixture engine_;

        public EditorTests(EngineFixture engine)
        {
            engine_ = engine;
        }

        private static void Say(string line, Func<bool> done)
        {
            File.AppendAllText(EngineStandIn.StandIn.SpeechFile, line + "\n");
            for (int i = 0; i < 50 && !done(); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(done(), "nothing came of \"" + line + "\"");
        }

        [Fact]
        public void DictationGoesIntoTheEditorWithItsAudioAndDeleteAndUndoActOnBoth()
        {
            engine_.AddSpeaker("dreditor", "editor-secret");
            var login = new RecognizerFactory();
            login.AttemptLogin(new CurrentProfileChangedEventArgs(EngineFixture.Connection("dreditor", "editor-secret")));
            var editor = new EngineStandIn.Editor();
            var controller = new AudioEditController(login.getRecognizer(), new EngineStandIn.AmeSpeechControl());
            var inserted = new List<string>();
            controller.TextInserted += (result, text) => inserted.Add(text);
            controller.Connect(editor);
            try
            {
                Say("chest pain noted", () => inserted.Count == 1);
                Assert.Equal("chest pain noted", editor.Text.ToString());
                Assert.Equal("chest pain noted".Length * 50, editor.AudioLength);
                Assert.True(controller.IsDirty);

                // Selecting the whole text makes "delete that" remove characters 0 to 16 and audio
                // 0 to 800.
                editor.SelectionStart = 0;
                editor.SelectionEnd = editor.Text.Length;
                Say("delete that", () => editor.AudioLog.Count == 2);
                Assert.Equal("", editor.Text.ToString());
                Assert.Equal(0, editor.AudioLength);

                // Undo brings back the text and the audio together and adds a third log entry.
                Say("undo that", () => editor.AudioLog.Count == 3);
                Assert.Equal("chest pain noted", editor.Text.ToString());
                Assert.Equal("chest pain noted".Length * 50, editor.AudioLength);
                Assert.Equal(new[] { "replace 0-0 with 800", "delete 0-800", "undo" }, editor.AudioLog);
            }
            finally
            {
                controller.Disconnect(true);
            }
            // The done condition is already true, so Say only writes the line; the sleep gives it
            // time to arrive, and the text must stay unchanged after Disconnect.
            Say("after disconnect", () => true);
            Thread.Sleep(500);
            Assert.Equal("chest pain noted", editor.Text.ToString());
        }
    }
}
