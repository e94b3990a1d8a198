/*
 * Fixed English texts for the bar's display, one per state of sign-in, domain change, microphone
 * and sleep, with no lookup by culture.
 */
namespace DesktopDictation.Pill
{
    /// <summary>
    /// The texts the bar shows.
    /// </summary>
    public static class PillSharedData
    {
        public const string DISPLAY_SIGNINGIN = "Signing in...";
        public const string DISPLAY_PLEASESIGNIN = "Please sign in";
        public const string DISPLAY_CHANGINGDOMAINS = "Changing domains...";
        public const string DISPLAY_RECORDING = "Listening";
        public const string DISPLAY_PAUSED = "Microphone off";
        public const string DISPLAY_SLEEPING = "Asleep: say \"wake up\"";
    }
}
