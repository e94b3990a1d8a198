namespace DesktopDictation.Constants
{
    /// <summary>
    /// Names of application settings.
    /// </summary>
    public static class AppSettings
    {
        public const string SupportedOutlookInteropVersions = "SupportedOutlookInteropVersions";
    }
}
