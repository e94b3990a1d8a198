namespace DesktopDictation.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The plain text as rich text (RTF).
        /// </summary>
        public static string ToRTF(this string plainText)
        {
            return CompresssionUtils.convertPlainTextToRtf(plainText);
        }
    }
}
