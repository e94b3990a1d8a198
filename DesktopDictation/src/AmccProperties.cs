namespace DesktopDictation
{
    /// <summary>
    /// The logged-in speaker's recognizer, user manager and settings, handed to a tools window
    /// together.
    /// </summary>
    public class AmccProperties
    {
        public DorriNia.AsyncRecognizer AsyncRecognizer { get; set; }
        public DorriNia.UserManager UserManager { get; set; }
        public DorriNia.UserSettings UserSettings { get; set; }
    }
}
