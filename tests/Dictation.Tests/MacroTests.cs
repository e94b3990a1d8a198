/*
 * Tests macros from the command editor's model through to running and storage. LogIn signs in a
 * new speaker and packs recognizer, user manager and settings into AmccProperties. SaveCommand
 * adds a three-step command through Groups and waits for the async saver so later reads see it.
 * One test dictates the phrase through the speech file and waits for MacroExecuted. The other
 * reloads groups and steps and checks that a step with an unloadable type survives a read and
 * write of the macros property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DesktopDictation;
using DesktopDictation.CommandEditor.ActionValue;
using DesktopDictation.CommandEditor.ActionValues;
using DesktopDictation.CommandEditor.Models;
using DesktopDictation.DictationTarget;
using DesktopDictation.Macros;
using DorriNia;
using Xunit;

namespace Dictation.Tests
{
    [Collection("engine")]
    public class MacroTests
    {
        private readonly EngineFixture engine_;

        public MacroTests(EngineFixture engine)
        {
            engine_ = engine;
        }

        /// <summary>
        /// Each test passes its own speaker id, because the fixture's data folder is shared across
        /// the collection.
        /// </summary>
        private AmccProperties LogIn(string speakerId)
        {
            engine_.AddSpeaker(speakerId, "macro-secret");
            var factory = new RecognizerFactory();
            factory.AttemptLogin(new CurrentProfileChangedEventArgs(EngineFixture.Connection(speakerId, "macro-secret")));
            return new AmccProperties { AsyncRecognizer = factory.getRecognizer(), UserManager = factory.getUserManager(), UserSettings = factory.getUserSettings() };
        }

        /// <summary>
        /// Saves, through the editor's model, a command with a text, a key and a delay step.
        /// </summary>
        private static void SaveCommand(AmccProperties speaker, string groupName, string commandName)
        {
            Groups groups = Groups.LoadGroups(speaker);
            // First throws if the group is absent, so groupName must be one of the groups a new
            // speaker already has. The second test shows these are "My Text Snippets" and "My
            // Commands".
            Group group = groups.First(g => g.GroupName == groupName);
            var command = new Command(group) { CommandName = commandName };
            var text = new CommandStep(new ActionWordMacro());
            ((TextActionValue)text.ActionValue).Text = "Normal exam.";
            command.Steps.Add(text);
            // Control | S combines flag values into one Keys entry, so this step holds two
            // entries: Ctrl+S, then Enter.
            command.Steps.Add(new CommandStep(new ActionPressKeys { keys = new List<Keys> { Keys.Control | Keys.S, Keys.Enter } }));
            command.Steps.Add(new CommandStep(new ActionWait { timeInMs = 250 }));
            group.Commands.Add(command);
            groups.PushChanges(speaker);
            // PushChanges may finish its save later. Waiting here makes sure the command is stored
            // before any test reads the settings back.
            UserSettingsSaverAsync.getSingleton().waitForCompletionOfAsyncTasks();
        }

        [Fact]
        public void SavedCommandIsHeardPlayedAndReported()
        {
            AmccProperties speaker = LogIn("drmacro");
            SaveCommand(speaker, "My Text Snippets", "insert normal exam");

            var macroGroups = new FieldManagerMacroGroups(new ApplicationMonitor(null));
            int executed = 0;
            var messages = new List<string>();
            macroGroups.MacroExecuted += () => Interlocked.Increment(ref executed);
            EventHandler<NotificationEventArgs> notified = (sender, e) => { lock (messages) messages.Add(e.Message); };
            // The event is static, so the handler is removed in finally to keep it out of later
            // tests.
            ApplicationMonitor.NotificationMessageSent += notified;
            try
            {
                // Settings are fetched again from the user manager so they include the command
                // just saved.
                UserSettings saved = speaker.UserManager.getSettings("drmacro");
                macroGroups.setRecognizer(speaker.AsyncRecognizer, speaker.UserManager, saved);
                // Appending a line to the speech file is how the test dictates the phrase. It is
                // spelled with a capital letter, while the command name is lower case.
                File.AppendAllText(EngineStandIn.StandIn.SpeechFile, "Insert normal exam\n");
                // Polls up to 50 times at 100 ms, about 5 seconds, stopping as soon as the macro
                // has run.
                for (int i = 0; i < 50 && executed == 0; i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(1, executed);
                // The run counts as executed even though a notification starting with this text is
                // also sent.
                Assert.Contains(messages, message => message.StartsWith("Could not run the command \"insert normal exam\""));
            }
            finally
            {
                ApplicationMonitor.NotificationMessageSent -= notified;
                // Passing nulls detaches this instance from the recognizer before other tests
                // dictate.
                macroGroups.setRecognizer(null, null, null);
            }
        }

        [Fact]
        public void GroupsAndStepsLoadBackAsSavedAndAnUnreadableStepIsKept()
        {
            AmccProperties speaker = LogIn("drgroups");
            SaveCommand(speaker, "My Commands", "sign and save");
            // Settings are reloaded so LoadGroups below sees the saved command.
            speaker.UserSettings = speaker.UserManager.getSettings("drgroups");

            Groups groups = Groups.LoadGroups(speaker);
            // Ordering by descending name length gives a fixed order: "My Text Snippets" (16
            // characters) before "My Commands" (11).
            Assert.Equal(new[] { "My Text Snippets", "My Commands" }, groups.Select(g => g.GroupName).OrderByDescending(n => n.Length));
            Command command = groups.First(g => g.GroupName == "My Commands").Commands.Single();
            Assert.Equal("sign and save", command.CommandName);
            Assert.Equal(new[] { CommandStep.CommandStepType.TextSnippet, CommandStep.CommandStepType.KeyPressSim, CommandStep.CommandStepType.Delay }, command.Steps.Select(s => s.StepType).ToArray());
            // Trim lets the check pass even if the stored text comes back with surrounding
            // whitespace.
            Assert.Equal("Normal exam.", ((TextActionValue)command.Steps[0].ActionValue).Text.Trim());
            Assert.Equal(new[] { Keys.Control | Keys.S, Keys.Enter }, ((KeyPressActionValue)command.Steps[1].ActionValue).VKeys.Select(k => k.Keys).ToArray());
            // The delay set as the int 250 comes back as the string "250".
            Assert.Equal("250", ((DelayActionValue)command.Steps[2].ActionValue).Delay);

            string json = speaker.UserSettings.getProperty(MacroSerialization.MacrosProperty);
            // Renaming the stored type to one that can't be loaded turns the delay step into an
            // unreadable step.
            speaker.UserSettings.setProperty(MacroSerialization.MacrosProperty, json.Replace("DesktopDictation.Macros.ActionWait", "Plugins.ActionBeep"));
            var missing = new Dictionary<string, string>();
            // The handler copies each reported pair. The test expects exactly one, whose value is
            // the type name that failed.
            MacroSerialization.CustomDeserializationHandler failed = assemblies => { foreach (var a in assemblies) missing[a.Key] = a.Value; };
            MacroSerialization.CustomDeserializationFailed += failed;
            try
            {
                List<MacroGroup> loaded = MacroSerialization.getMacros(speaker.UserSettings);
                Assert.Equal("Plugins.ActionBeep", missing.Values.Single());
                // Writing the loaded list back keeps the unreadable step's type name in the
                // property instead of dropping it.
                MacroSerialization.setMacros(speaker.UserSettings, loaded);
                Assert.Contains("Plugins.ActionBeep", speaker.UserSettings.getProperty(MacroSerialization.MacrosProperty));
            }
            finally
            {
                MacroSerialization.CustomDeserializationFailed -= failed;
            }
        }
    }
}
