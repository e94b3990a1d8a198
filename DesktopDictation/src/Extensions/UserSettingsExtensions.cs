using System;
using System.Globalization;
using DorriNia;

namespace DesktopDictation
{
    /// <summary>
    /// Typed reads and writes of the speaker's settings. After a logout the settings are null:
    /// reads then give the default, so the callers need no checks of their own.
    /// </summary>
    public static class UserSettingsExtensions
    {
        public const string AdminProperty = "DD.isAdmin";

        public static bool getBoolProperty(this UserSettings userSettings, string name)
        {
            return getBoolProperty(userSettings, name, false);
        }

        public static bool getBoolProperty(this UserSettings userSettings, string name, bool defaultValue)
        {
            bool value;
            if (userSettings == null || !userSettings.hasProperty(name) || !bool.TryParse(userSettings.getProperty(name), out value))
            {
                return defaultValue;
            }
            return value;
        }

        public static void setBoolProperty(this UserSettings userSettings, string name, bool value)
        {
            userSettings.setProperty(name, value.ToString());
        }

        public static int getIntProperty(this UserSettings userSettings, string name, int defaultValue)
        {
            int value;
            if (userSettings == null || !userSettings.hasProperty(name) || !int.TryParse(userSettings.getProperty(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return defaultValue;
            }
            return value;
        }

        public static bool isAdmin(this UserSettings userSettings)
        {
            return getBoolProperty(userSettings, AdminProperty, false);
        }

        /// <summary>
        /// The name the bar shows for who is logged in; "Please sign in" when nobody is.
        /// </summary>
        public static string GetLoginName(this UserSettings userSettings, AsyncRecognizer recognizer, UserManager userManager)
        {
            return userSettings == null ? Pill.PillSharedData.DISPLAY_PLEASESIGNIN : userSettings.getName();
        }

        public static UserSettings getUserSettings(this UserManager userManager, string speakerId)
        {
            return userManager.getSettings(speakerId);
        }

        public static void asyncSaveSettings(this UserManager userManager, UserSettings userSettings)
        {
            UserSettingsSaverAsync.getSingleton().asyncSaveSettings(userManager, userSettings);
        }
    }
}
