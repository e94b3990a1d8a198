using System;
using System.Windows.Forms;
using DesktopDictation.UI;
using DorriNia;

namespace DesktopDictation.Profiles
{
    public class PasswordChangePolicyResult
    {
        public bool PasswordChangeRequired { get; set; }
        public string Reason { get; set; }
    }

    /// <summary>
    /// The password rules checked at sign-in: an administrator can require a user to choose a new
    /// password at their next sign-in (user setting DD.ChangePasswordAtNextLogin).
    /// </summary>
    public static class PasswordPolicyUtil
    {
        public const string ChangePasswordAtNextLoginProperty = "DD.ChangePasswordAtNextLogin";

        /// <summary>
        /// Signs the user in to read their settings, so a refused password throws here.
        /// </summary>
        public static PasswordChangePolicyResult CheckPasswordChangePolicies(CurrentProfileChangedEventArgs args)
        {
            serverConnection connection = (serverConnection)args.ServerConnection;
            UserManager userManager = new AsyncRecognizerFactoryClass().constructUserManager(connection);
            var result = new PasswordChangePolicyResult();
            if (userManager.getSettings(RecognizerFactory.FindSpeakerId(userManager, connection.userName)).getBoolProperty(ChangePasswordAtNextLoginProperty, false))
            {
                result.PasswordChangeRequired = true;
                result.Reason = "Your administrator requires you to choose a new password.";
            }
            return result;
        }

        /// <summary>
        /// When the policy requires it, the user chooses a new password in the change-password
        /// window before the login goes on; closing the window without one stops the login.
        /// </summary>
        public static void showPasswordChangeFormIfNecessary(CurrentProfileChangedEventArgs args, PasswordChangePolicyResult result, IWin32Window owner)
        {
            if (result == null || !result.PasswordChangeRequired)
            {
                return;
            }
            using (var form = new FluencyForm(BeldeRen.FormIdentifier.ChangePass, "Change password", new ChangePasswordControl(args.ServerConnection)))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    throw new Exception(result.Reason);
                }
            }
        }

        /// <summary>
        /// Sets the new password on the server and in the connection, and lifts the requirement
        /// to change it.
        /// </summary>
        public static void ChangePassword(serverConnection connection, string newPassword)
        {
            AsyncRecognizerFactory factory = new AsyncRecognizerFactoryClass();
            factory.changePassword(connection, newPassword);
            connection.password = newPassword;
            UserManager userManager = factory.constructUserManager(connection);
            UserSettings userSettings = userManager.getSettings(RecognizerFactory.FindSpeakerId(userManager, connection.userName));
            if (userSettings.getBoolProperty(ChangePasswordAtNextLoginProperty, false))
            {
                userSettings.setBoolProperty(ChangePasswordAtNextLoginProperty, false);
                userManager.saveSettings(userSettings);
            }
        }
    }
}
