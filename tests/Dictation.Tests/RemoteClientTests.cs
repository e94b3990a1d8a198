/*
 * Runs the remote session service and a RemoteApplicationControl client in one process over a
 * named pipe. It checks the client's view: the session's auth name, inserting and selecting text
 * in the remote field, an active-window event, and disconnection when the service stops. Events
 * arrive on other threads, so each is awaited on a ManualResetEvent with a 5-second limit.
 */
using System;
using System.Linq;
using System.Threading;
using DesktopDictation.DictationTarget;
using DesktopDictation.RemoteClient;
using Xunit;

namespace Dictation.Tests
{
    public class RemoteClientTests
    {
        [Fact]
        public void ClientDictatesIntoTheRemoteTextFieldOverThePipe()
        {
            var service = new RemoteSessionService.RemoteSessionService();
            service.Control.AuthName = "drsmith";
            service.Start("WELREVAN_PIPE_0");

            RemoteApplicationControl control = RemoteApplicationControl.Create(4242);
            string activeAppType = null;
            var windowChanged = new ManualResetEvent(false);
            var disconnected = new ManualResetEvent(false);
            control.ActiveWindowChanged += (sender, e) => { activeAppType = ((ActiveWindowChangedArgs)e).appType; windowChanged.Set(); };
            control.ChannelDisconnected += (sender, e) => disconnected.Set();
            control.Open();
            Assert.True(control.IsOpen);
            Assert.True(control.IsClientCompatible(control.GetServerVersion()));

            RemoteInstanceData instance = control.GetInstance();
            Assert.Equal("drsmith", instance.Sso.authName);
            IApplicationTextField field = instance.Application;
            Assert.True(field.IsFocused);

            // Builds 700 words, "word1 word2 ... word700.", so the text is far longer than the
            // context returned.
            string dictated = string.Join(" ", Enumerable.Range(1, 700).Select(i => "word" + i)) + ".";
            InsertTextResult inserted = field.InsertText2("", "", dictated, dictated, "", "", 2, 1);
            Assert.Equal(dictated, inserted.InsertedText);
            // The returned left context holds only the last two words, not the whole inserted
            // text.
            Assert.Equal("word699 word700.", inserted.Context.Left);
            Assert.Equal(dictated, field.GetAllText());

            Assert.Equal("word350", field.SelectText("word350"));
            // With arguments 1 and 1, the context is the selection plus one neighboring word on
            // each side, separating spaces included.
            Context context = field.GetContext(1, 1);
            Assert.Equal("word350", context.Selected);
            Assert.Equal("word349 ", context.Left);
            Assert.Equal(" word351", context.Right);

            service.Events.ActiveWindowChanged("notepad");
            Assert.True(windowChanged.WaitOne(5000), "the active-window event did not reach the client");
            Assert.Equal("notepad", activeAppType);

            service.Stop();
            // Stopping the service raises ChannelDisconnected on the client and leaves it closed.
            Assert.True(disconnected.WaitOne(5000), "the client did not see the service go away");
            Assert.False(control.IsOpen);
        }
    }
}
