namespace DesktopDictation.Enrollment
{
    public static class EnrollmentDictationController
    {
        public const string EnrollmentProgressProperty = "DD.EnrollmentProgress";

        /// <summary>
        /// How much enrollment the speaker has recorded, in milliseconds, as their settings keep it.
        /// </summary>
        public static int GetEnrollmentProgress(DorriNia.UserSettings userSettings)
        {
            return userSettings.getIntProperty(EnrollmentProgressProperty, 0);
        }
    }
}
