using DorriNia;

namespace DesktopDictation.Profiles
{
    /// <summary>
    /// Asks the engine's server about a user before the login goes on.
    /// </summary>
    public static class CdsCredentialVerifier
    {
        /// <summary>
        /// The message of the error the engine gives when a user has worked offline for longer
        /// than allowed.
        /// </summary>
        public const string OFFLINE_MODE_EXCEEDED = "The time allowed to work offline has been exceeded. Connect to the network and sign in again.";

        /// <summary>
        /// Throws the engine's error when the server refuses the connection's user and password.
        /// </summary>
        public static void verifyCredentials(serverConnection serverConnection)
        {
            new AsyncRecognizerFactoryClass().constructUserManager(serverConnection);
        }

        public static string getLoginNameForAuthorId(serverConnection serverConnection, string authorId)
        {
            return new AsyncRecognizerFactoryClass().constructUserManager(serverConnection).getSettings(authorId).getName();
        }
    }
}
