/*
 * Tests the sign-in, domain selection and change-password windows handed out by
 * FluencyFormFactory. The sign-in test checks that the factory returns the same form while it is
 * open and raises FormOpened and FormClosed. It also checks that CurrentProfileChanged carries the
 * typed credentials, and that a new form is built after the first one closes. The domain test
 * checks that a repeated choice raises DomainChanged only once and that the choice is saved. The
 * password test checks that a change needs the correct current password and a matching
 * confirmation.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BeldeRen;
using DesktopDictation;
using DesktopDictation.DomainSelection;
using DesktopDictation.UI;
using DorriNia;
using Xunit;

namespace Dictation.Tests
{
    [Collection("engine")]
    public class ToolsWindowTests
    {
        private readonly EngineFixture engine_;

        public ToolsWindowTests(EngineFixture engine)
        {
            engine_ = engine;
        }

        [Fact]
        public void SignInWindowRaisesTheTypedUserAndItsOpenAndClose()
        {
            // The factory's own connection supplies the base endpoint; the typed user name and
            // password replace only the credentials in the raised connection.
            var factory = new FluencyFormFactory { ServerConnection = EngineFixture.Connection("no-user", "no-password") };
            var events = new List<string>();
            var signIns = new List<CurrentProfileChangedEventArgs>();
            factory.FormOpened += formId => events.Add("opened " + formId);
            factory.FormClosed += formId => events.Add("closed " + formId);
            factory.CurrentProfileChanged += (sender, args) => signIns.Add(args);

            FluencyForm form = factory.RetrieveFluencyForm(FormIdentifier.SignIn);
            // Asking again for a window that is still open returns the same instance.
            Assert.Same(form, factory.RetrieveFluencyForm(FormIdentifier.SignIn));
            form.ShowInFront();
            // DoEvents lets the window messages be processed before visibility and the open and
            // close events are checked.
            Application.DoEvents();
            Assert.True(factory.IsFormVisible(FormIdentifier.SignIn));
            var signIn = form.GetWrappedInstanceAs<SignInControl>();
            // Surrounding spaces in the typed user name are trimmed in the raised connection.
            signIn.UserName = " drwhite ";
            signIn.Password = "white-secret";
            signIn.SignIn();
            Application.DoEvents();

            Assert.Equal(new[] { "opened SignIn", "closed SignIn" }, events);
            Assert.Equal("drwhite", signIns[0].ServerConnection.userName);
            Assert.Equal("white-secret", signIns[0].ServerConnection.password);
            Assert.Equal("https://cds.test/cds", signIns[0].ServerConnection.baseEndpoint);
            Assert.False(factory.IsFormVisible(FormIdentifier.SignIn));

            FluencyForm again = factory.RetrieveFluencyForm(FormIdentifier.SignIn);
            // Once the first form has closed, the factory builds a new one.
            Assert.NotSame(form, again);
            // Signing in with nothing typed still raises the event, but with a null connection and
            // a null speaker login value.
            again.GetWrappedInstanceAs<SignInControl>().SignIn();
            Assert.Null(signIns[1].ServerConnection);
            Assert.Null(signIns[1].speakerLogin.GetValue());
        }

        [Fact]
        public void DomainWindowSavesTheChoiceAndRaisesDomainChanged()
        {
            engine_.AddSpeaker("drdomain", "domain-secret");
            var factory = new FluencyFormFactory();
            UserManager userManager = new AsyncRecognizerFactoryClass().constructUserManager(EngineFixture.Connection("drdomain", "domain-secret"));
            UserSettings userSettings = userManager.getSettings("drdomain");
            factory.SetAmccProperties(new AmccProperties { UserManager = userManager, UserSettings = userSettings });
            var changes = new List<string>();
            factory.DomainChanged += domain => changes.Add(domain);

            var domains = factory.RetrieveFluencyForm(FormIdentifier.DomainSelect).GetWrappedInstanceAs<DomainSelectionControl>();
            domains.ChooseDomain("radiology");
            // Choosing the domain that is already current does not raise DomainChanged again.
            domains.ChooseDomain("radiology");
            Assert.Equal(new[] { "radiology" }, changes);
            // The in-memory settings show the domain right away; reading through the user manager
            // after the saver finishes shows that it was also stored.
            Assert.Equal("radiology", DomainRepository.GetCurrentDomainId(userSettings));
            UserSettingsSaverAsync.getSingleton().waitForCompletionOfAsyncTasks();
            Assert.Equal("radiology", DomainRepository.GetCurrentDomainId(userManager.getSettings("drdomain")));
        }

        [Fact]
        public void ChangePasswordNeedsTheCurrentOneAndTheNewOneTwiceForTheSignedInSpeaker()
        {
            engine_.AddSpeaker("drpass", "old-secret");
            serverConnection connection = EngineFixture.Connection("drpass", "old-secret");
            var factory = new FluencyFormFactory { ServerConnection = EngineFixture.Connection("no-user", "no-password") };
            // The change acts on the speaker of the user manager's connection, not on the
            // factory's ServerConnection, and a successful change updates that connection object's
            // password.
            factory.SetAmccProperties(new AmccProperties { UserManager = new AsyncRecognizerFactoryClass().constructUserManager(connection) });
            var change = factory.RetrieveFluencyForm(FormIdentifier.ChangePass).GetWrappedInstanceAs<ChangePasswordControl>();

            // A wrong current password and then a mismatched confirmation both return false, and
            // only the third call succeeds.
            Assert.False(change.ChangePassword("wrong", "new-secret", "new-secret"));
            Assert.False(change.ChangePassword("old-secret", "new-secret", "other"));
            Assert.True(change.ChangePassword("old-secret", "new-secret", "new-secret"));
            Assert.Equal("new-secret", connection.password);
            // After the change, logging in with the new password works and logging in with the old
            // one throws a COMException.
            new AsyncRecognizerFactoryClass().constructUserManager(EngineFixture.Connection("drpass", "new-secret"));
            Assert.Throws<System.Runtime.InteropServices.COMException>(() => new AsyncRecognizerFactoryClass().constructUserManager(EngineFixture.Connection("drpass", "old-secret")));
        }
    }
}
