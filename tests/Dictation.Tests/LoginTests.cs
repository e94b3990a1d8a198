/*
 * Exercises sign-in through RecognizerFactory against speakers written by the shared fixture. It
 * covers login and logout, refusals, idle auto-logout, auto-login from persisted data, the admin
 * console's HTTP listener and shared-secret decryption. The login tests follow one order:
 * AddSpeaker, then a connection with matching credentials, then AttemptLogin with
 * CurrentProfileChangedEventArgs. After that they read the recognizer and settings back from the
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DesktopDictation;
using DesktopDictation.Profiles;
using DorriNia;
using Xunit;

namespace Dictation.Tests
{
    [Collection("engine")]
    public class LoginTests
    {
        private readonly EngineFixture engine_;

        public LoginTests(EngineFixture engine)
        {
            engine_ = engine;
        }

        [Fact]
        public void UserLogsInForTheirSpeakerAndLogsOut()
        {
            engine_.AddSpeaker("drwhite", "white-secret");
            var factory = new RecognizerFactory();
            serverConnection connection = EngineFixture.Connection("drwhite", "white-secret");
            // verifyCredentials throws a COMException on a bad user name or password, as the next
            // test shows, so getting past this line means the check passed.
            CdsCredentialVerifier.verifyCredentials(connection);
            Assert.False(PasswordPolicyUtil.CheckPasswordChangePolicies(new CurrentProfileChangedEventArgs(connection)).PasswordChangeRequired);

            factory.AttemptLogin(new CurrentProfileChangedEventArgs(connection));
            AsyncRecognizer recognizer = factory.getRecognizer();
            Assert.Equal("drwhite", recognizer.getSpeakerId());
            Assert.Equal(16, recognizer.getConnectionState());
            Assert.Equal("drwhite", factory.getSpeakerId());
            Assert.Equal("drwhite", factory.getUserSettings().getSpeakerId());
            Assert.Equal("drwhite", CdsCredentialVerifier.getLoginNameForAuthorId(connection, "drwhite"));

            // Logout drops the factory's recognizer and settings, but the local reference stays
            // usable. It is seen as paused only after disposeOldRecognizer.
            factory.Logout();
            Assert.Null(factory.getRecognizer());
            Assert.Null(factory.getUserSettings());
            factory.disposeOldRecognizer();
            Assert.True(recognizer.isPaused());
        }

        [Fact]
        public void WrongPasswordOtherSpeakersAndAMissingCdsHomeAreRefused()
        {
            engine_.AddSpeaker("drgrey", "grey-secret");
            engine_.AddSpeaker("drblack", "black-secret");
            engine_.AddSpeaker("admin", "admin-secret", admin: true);
            var factory = new RecognizerFactory();

            // The cast must be unchecked because 0x80070005 is above int.MaxValue, and
            // COMException.ErrorCode is an int, so both sides compare as the same negative int.
            const int accessDenied = unchecked((int)0x80070005);
            Assert.Equal(accessDenied, Assert.Throws<COMException>(() => factory.AttemptLogin(new CurrentProfileChangedEventArgs(EngineFixture.Connection("drgrey", "guess")))).ErrorCode);
            // An unknown user name gets the same error code as a known user with a wrong password.
            Assert.Equal(accessDenied, Assert.Throws<COMException>(() => CdsCredentialVerifier.verifyCredentials(EngineFixture.Connection("nobody", "grey-secret"))).ErrorCode);
            // A refused attempt leaves the factory without a recognizer.
            Assert.Null(factory.getRecognizer());

            // The two extra arguments ask to open drblack's profile while signed in as drgrey,
            // whose DD.isAdmin is False. That request fails with a plain Exception carrying
            // ERR_INSUFFICIENT_PRIVILEGES.
            Exception refused = Assert.Throws<Exception>(() => factory.AttemptLogin(new CurrentProfileChangedEventArgs((IServerConnection)EngineFixture.Connection("drgrey", "grey-secret"), "drblack", "drblack")));
            Assert.Equal(RecognizerFactory.ERR_INSUFFICIENT_PRIVILEGES, refused.Message);

            // An admin may load another speaker's profile. The recognizer keeps the admin's
            // speaker id, while the settings belong to drblack, whose id is built with
            // ObjectIdTools.construct.
            factory.AttemptLogin(new CurrentProfileChangedEventArgs(EngineFixture.Connection("admin", "admin-secret"), "admin", ObjectIdTools.construct("drblack")));
            Assert.Equal("admin", factory.getRecognizer().getSpeakerId());
            Assert.Equal("drblack", factory.getUserSettings().getSpeakerId());

            serverConnection homeless = EngineFixture.Connection("drgrey", "grey-secret");
            // A blank CDS home fails with ERR_CANT_FETCH_CDSHOME even though the credentials are
            // right.
            homeless.setGlobalCdsHome("");
            Assert.Equal(RecognizerFactory.ERR_CANT_FETCH_CDSHOME, Assert.Throws<Exception>(() => factory.AttemptLogin(new CurrentProfileChangedEventArgs(homeless))).Message);
        }

        [Fact]
        public void AutoLogoutIsRaisedOnTheMainUiThreadAndNotByAReplacedManager()
        {
            engine_.AddSpeaker("dridle", "idle-secret");
            var factory = new RecognizerFactory();
            factory.AttemptLogin(new CurrentProfileChangedEventArgs(EngineFixture.Connection("dridle", "idle-secret")));
            // The test itself must run on the main UI thread, or the later check of where the
            // event is raised would prove nothing.
            Assert.True(UiThreadUtil.isMainUiThread());
            var raisedOnMainUiThread = new List<bool>();
            var replaced = new Logout_Manager(factory.getUserSettings());
            replaced.setRecognizer(factory.getRecognizer());
            replaced.DoTheLogout += (sender, e) => raisedOnMainUiThread.Add(false);
            // The stopped manager's handler adds false, so any raise from it would appear in the
            // list as a false entry.
            replaced.stop();
            var current = new Logout_Manager(factory.getUserSettings());
            current.setRecognizer(factory.getRecognizer());
            current.DoTheLogout += (sender, e) => raisedOnMainUiThread.Add(UiThreadUtil.isMainUiThread());

            // CheckIdleTime is called off the UI thread with a time 16 minutes ahead, past the
            // idle limit. The event is not raised on the calling thread, so the list is still
            // empty after Wait.
            Task.Run(() =>
            {
                replaced.CheckIdleTime(DateTime.UtcNow.AddMinutes(16));
                current.CheckIdleTime(DateTime.UtcNow.AddMinutes(16));
            }).Wait();
            Assert.Empty(raisedOnMainUiThread);
            // Pumping messages 10 times with 50 ms sleeps, about half a second, lets the queued
            // logout run on this thread.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // Exactly one entry, and it is true: only the current manager raised the event, and on
            // the main UI thread.
            Assert.Equal(new[] { true }, raisedOnMainUiThread);
            current.stop();
        }

        [Fact]
        public void AutoLoginSignsInAgainFromWhatTheLastLoginPersisted()
        {
            engine_.AddSpeaker("drred", "red-secret");
            serverConnection signedIn = EngineFixture.Connection("drred", "red-secret");
            // Saves both the auto-login information and the connection itself, including its
            // endpoint and CDS home.
            AutoLogin.persistAutoLoginInformation(signedIn);
            ServerConnectionPersistence.saveServerConnection(signedIn);

            // Starts from a connection with different endpoint and credentials.
            // loadServerConnection overwrites the endpoint and CDS home with the saved ones, as
            // the next asserts show.
            serverConnection atStart = new ServerConnectionFactoryClass().constructServerConnection("https://default/cds", "no-user", "no-password", "other");
            ServerConnectionPersistence.loadServerConnection(atStart);
            Assert.Equal("https://cds.test/cds", atStart.baseEndpoint);
            Assert.Equal("2.16.840.1/A~Author", atStart.getCdsHome().getRoot());
            Assert.True(AutoLogin.autoLogin(atStart));
            var factory = new RecognizerFactory();
            factory.AttemptLogin(new CurrentProfileChangedEventArgs(atStart));
            Assert.Equal("drred", factory.getRecognizer().getSpeakerId());

            // Once the information is erased, autoLogin on a fresh default connection returns
            // false.
            AutoLogin.eraseAutoLoginInformation();
            Assert.False(AutoLogin.autoLogin(new ServerConnectionFactoryClass().constructServerConnection("https://default/cds", "no-user", "no-password", "other")));
        }

        [Fact]
        public void AdminConsoleRequestReachesTheEventWithItsQueryUntilStopped()
        {
            // Binding to port 0 lets the OS pick a free port. The listener is stopped at once so
            // the console can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var console = new HttpServerAdminConsole();
            NameValueCollection received = null;
            // The handler receives the request's query string parsed into names and values.
            console.AdminConsoleHttpRequest += parameters => received = parameters;
            console.Listen(port);
            try
            {
                using (var client = new WebClient())
                {
                    Assert.Equal("OK", client.DownloadString("http://localhost:" + port + "/?setting=dictionary&id=2.16.840.1.99"));
                }
                Assert.Equal("dictionary", received["setting"]);
                Assert.Equal("2.16.840.1.99", received["id"]);
            }
            finally
            {
                // Stopping in finally releases the port even when an assertion above fails.
                console.EnsureServerIsStopped();
            }
            using (var client = new WebClient())
            {
                // After the server stops, the same kind of request fails with a WebException.
                Assert.Throws<WebException>(() => client.DownloadString("http://localhost:" + port + "/?id=1"));
            }
        }

        [Fact]
        public void SingleSignOnKeyFromTheRemoteSessionIsDecrypted()
        {
            // DecryptSharedString takes no secret argument, so the round trip only succeeds if it
            // holds the same shared secret used to encrypt.
            string sent = RemoteSessionService.SessionControl.EncryptShared("sso-password", "test-shared-secret");
            Assert.Equal("sso-password", Util.DecryptSharedString(sent));
        }
    }
}
