using System;
using System.Linq;
using DorriNia;
using DesktopDictation.Profiles;

namespace DesktopDictation
{
    /// <summary>
    /// Signs in through the engine and makes the recognizer, user manager and settings of the
    /// speaker that a login names. The recognizer a login replaces is kept until
    /// disposeOldRecognizer, so that it can be handed over first.
    /// </summary>
    public class RecognizerFactory
    {
        public const string ERR_INSUFFICIENT_PRIVILEGES = "The user is not allowed to sign in for this speaker";
        public const string ERR_CANT_FETCH_CDSHOME = "The CDS home could not be fetched from the server";

        private AsyncRecognizer recognizer_;
        private AsyncRecognizer oldRecognizer_;
        private UserManager userManager_;
        private UserSettings userSettings_;
        private string speakerId_;

        public AsyncRecognizer getRecognizer() { return recognizer_; }
        public UserManager getUserManager() { return userManager_; }
        public UserSettings getUserSettings() { return userSettings_; }
        public string getSpeakerId() { return speakerId_; }

        /// <summary>
        /// Throws when the connection has no CDS home, when the engine refuses the user, when a
        /// speaker is unknown, or when the user names a speaker or settings account other than
        /// their own without being an admin.
        /// </summary>
        public void AttemptLogin(CurrentProfileChangedEventArgs args)
        {
            serverConnection connection = (serverConnection)args.ServerConnection;
            ensureCdsHomeInServerConnection(connection);
            AsyncRecognizerFactory factory = new AsyncRecognizerFactoryClass();
            UserManager userManager = factory.constructUserManager(connection);

            string userId = FindSpeakerId(userManager, connection.userName);
            string speakerId = GetSpeakerId(userManager, args.speakerLogin) ?? userId;
            string userSettingsId = GetSpeakerId(userManager, args.userSettingsLogin) ?? speakerId;
            if ((speakerId != userId || userSettingsId != userId) && !userManager.getSettings(userId).isAdmin())
            {
                throw new Exception(ERR_INSUFFICIENT_PRIVILEGES);
            }

            Logging.writeLine(String.Format("RecognizerFactory::AttemptLogin user={0} speaker={1} settings={2}", connection.userName, speakerId, userSettingsId));
            AsyncRecognizer recognizer = factory.constructAsyncRecognizer(userManager);
            recognizer.applyEffectiveSettings(userManager.getEffectiveSettings(speakerId), userManager);

            disposeOldRecognizer();
            oldRecognizer_ = recognizer_;
            recognizer_ = recognizer;
            userManager_ = userManager;
            userSettings_ = userManager.getSettings(userSettingsId);
            speakerId_ = speakerId;
        }

        private static string GetSpeakerId(UserManager userManager, LoginNameOrAuthorId login)
        {
            if (login == null || login.GetValue() == null)
            {
                return null;
            }
            return login.GetIdType() == LoginNameOrAuthorId.IdType.Id ? login.GetValue() : FindSpeakerId(userManager, login.GetValue());
        }

        internal static string FindSpeakerId(UserManager userManager, string loginName)
        {
            UserDescriptor user = ((object[])userManager.listUsers()).Cast<UserDescriptor>()
                .FirstOrDefault(descriptor => string.Equals(descriptor.getName(), loginName, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                throw new Exception("No speaker is named " + loginName);
            }
            return user.getSpeakerId();
        }

        /// <summary>
        /// Forgets the logged-in speaker; the recognizer is released by disposeOldRecognizer.
        /// </summary>
        public void Logout()
        {
            disposeOldRecognizer();
            oldRecognizer_ = recognizer_;
            recognizer_ = null;
            userManager_ = null;
            userSettings_ = null;
            speakerId_ = null;
        }

        public void disposeOldRecognizer()
        {
            if (oldRecognizer_ != null)
            {
                oldRecognizer_.releaseRecordingDevice();
                oldRecognizer_ = null;
            }
        }

        /// <summary>
        /// The engine fetches the CDS home with the connection; one that can't be fetched is an
        /// error.
        /// </summary>
        public static void ensureCdsHomeInServerConnection(IServerConnection serverConnection)
        {
            ObjectId cdsHome = serverConnection.getCdsHome();
            if (cdsHome == null || string.IsNullOrEmpty(cdsHome.getRoot()))
            {
                throw new Exception(ERR_CANT_FETCH_CDSHOME);
            }
        }
    }
}
