using DorriNia;

namespace DesktopDictation
{
    /// <summary>
    /// User administration for a host application, as the signed-in administrator.
    /// </summary>
    public class DDUserManager
    {
        private readonly serverConnection serverConnection_;
        private readonly UserManager userManager_;

        public DDUserManager(serverConnection serverConnection, UserManager userManager)
        {
            serverConnection_ = serverConnection;
            userManager_ = userManager;
        }

        /// <summary>
        /// The new user's settings, named and marked admin as asked; null when the login exists.
        /// </summary>
        public UserSettings createUser(string login, string password, string firstName, string lastName, bool isAdmin)
        {
            UserSettings userSettings = new AsyncRecognizerFactoryClass().createUser(serverConnection_, login, password);
            if (userSettings != null)
            {
                userSettings.setName(login);
                userSettings.setProperty("DD.FirstName", firstName);
                userSettings.setProperty("DD.LastName", lastName);
                userSettings.setBoolProperty(UserSettingsExtensions.AdminProperty, isAdmin);
                userManager_.saveSettings(userSettings);
            }
            return userSettings;
        }

        public string getAuthorIdForLogin(string login)
        {
            return RecognizerFactory.FindSpeakerId(userManager_, login);
        }

        /// <summary>
        /// Sets the user's password; the old one is not needed by an administrator.
        /// </summary>
        public void setPassword(string oldPassword, string authorOid, string newPassword)
        {
            new AsyncRecognizerFactoryClass().setPassword(serverConnection_, authorOid, newPassword);
        }
    }
}
