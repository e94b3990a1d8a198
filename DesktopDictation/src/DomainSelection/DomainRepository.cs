namespace DesktopDictation.DomainSelection
{
    /// <summary>
    /// The recognition domain a speaker dictates in is their user setting DD.domainName.
    /// </summary>
    public static class DomainRepository
    {
        public const string DomainNameProperty = "DD.domainName";

        /// <summary>
        /// Null when the speaker has not chosen one.
        /// </summary>
        public static string GetCurrentDomainId(DorriNia.UserSettings userSettings)
        {
            return userSettings != null && userSettings.hasProperty(DomainNameProperty) ? userSettings.getProperty(DomainNameProperty) : null;
        }
    }
}
