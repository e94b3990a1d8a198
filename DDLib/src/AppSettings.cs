using DesktopDictation;

namespace DDLib
{
    /// <summary>
    ///   Implementation class for the AppSettings COM wrapper
    /// </summary>
    public class AppSettings
    {
        public void Set(string setting, string value)
        {
            // Forwards straight to the DesktopDictation setter with no checks or conversion.
            DesktopDictation.AppSettings.set(setting, value);
        }
    }
}
