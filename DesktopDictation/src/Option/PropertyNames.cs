namespace DesktopDictation
{
    /// <summary>
    /// Names of the per-speaker settings that both the options and the dictation targets read.
    /// </summary>
    public static class PropertyNames
    {
        public const string EnterKeyPressesPerNewParagraph = "DD.EnterKeyPressesPerNewParagraph";
        public const string SpacesAfterSentenceEnd = "DD.SpacesAfterSentenceEnd";
    }
}
