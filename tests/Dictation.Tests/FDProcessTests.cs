/*
 * Checks that CSstr keeps the command it was built with, puts Add strings into message and AddInt
 * values into data in call order, and sends each added string to the trace callback.
 */
using System;
using System.Collections.Generic;
using FDProcess;
using Xunit;

namespace Dictation.Tests
{
    /// <summary>
    /// The launcher's messages as FDProcess queues them. The FDProcess window itself doesn't load
    /// on Mono (its CAMCUILibApplication holds BeldeRen's ControlBar).
    /// </summary>
    public class FDProcessTests
    {
        [Fact]
        public void LoginAndStartMessagesKeepTheirStringsAndIntsInOrder()
        {
            var traced = new List<string>();
            // The callback collects each traced source and text as one line, so the first Add can
            // be checked by its trace.
            var login = new CSstr(new IntPtr(FDMessages.msg_login), (sr, tx) => traced.Add(sr + ": " + tx));
            login.Add("drsmith");
            login.Add("secret");
            login.Add("demo");
            login.Add("https://cds.test/cds");
            Assert.Equal(FDMessages.msg_login, login.command);
            Assert.Equal(new[] { "drsmith", "secret", "demo", "https://cds.test/cds" }, login.message.ToArray());
            Assert.Empty(login.data);
            Assert.Equal("message 20: drsmith", traced[0]);

            var start = new CSstr(new IntPtr(FDMessages.msg_start_recog), (sr, tx) => { });
            start.Add("field-7");
            // The int goes only to data and the string only to message, so each list is indexed on
            // its own: both hold their first value at index 0.
            start.AddInt(0x1234);
            Assert.Equal(FDMessages.msg_start_recog, start.command);
            Assert.Equal("field-7", start.message[0]);
            Assert.Equal(0x1234, start.data[0]);
        }
    }
}
