namespace DesktopDictation
{
    /// <summary>
    /// Clipboard formats; the values are those of System.Windows.Forms.TextDataFormat, to which
    /// ClipboardHelper casts them.
    /// </summary>
    public enum TextDataFormat
    {
        Text = 0,
        UnicodeText = 1,
        Rtf = 2,
        Html = 3,
        CommaSeparatedValue = 4
    }
}
