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
    }
}
