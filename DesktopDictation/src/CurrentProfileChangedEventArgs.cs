/*
 * Event data for a profile change. Each public constructor turns its arguments into two
 * LoginNameOrAuthorId values and passes them through the private constructor. The speaker can be
 * given as an id or a login name; the settings account is always given as an id. A null value
 * marks it as unset.
 */
using System;
using DorriNia;
using DesktopDictation.Profiles;

namespace DesktopDictation
{
    /// <summary>
    /// Who signs in (the server connection's user), for which speaker the recognizer runs, and
    /// whose settings are loaded. A speaker or settings account left unset is the user's own.
    /// </summary>
    public class CurrentProfileChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are null ids, so speaker and settings are both left unset.
        /// </summary>
        public CurrentProfileChangedEventArgs(serverConnection serverConnection)
            : this(serverConnection, new LoginNameOrAuthorId(null, LoginNameOrAuthorId.IdType.Id), new LoginNameOrAuthorId(null, LoginNameOrAuthorId.IdType.Id))
        {
        }

        /// <summary>
        /// A null ObjectId becomes a null id; otherwise the root from getRoot() is used as the id.
        /// </summary>
        public CurrentProfileChangedEventArgs(serverConnection serverConnection, ObjectId speakerOid, ObjectId userSettingsOid)
            : this(serverConnection, new LoginNameOrAuthorId(speakerOid == null ? null : speakerOid.getRoot(), LoginNameOrAuthorId.IdType.Id),
                   new LoginNameOrAuthorId(userSettingsOid == null ? null : userSettingsOid.getRoot(), LoginNameOrAuthorId.IdType.Id))
        {
        }

        /// <summary>
        /// The speaker is looked up by login name, while the settings account is still given by id.
        /// </summary>
        public CurrentProfileChangedEventArgs(serverConnection serverConnection, string speakerLoginName, ObjectId userSettingsOid)
            : this(serverConnection, new LoginNameOrAuthorId(speakerLoginName, LoginNameOrAuthorId.IdType.LoginName),
                   new LoginNameOrAuthorId(userSettingsOid == null ? null : userSettingsOid.getRoot(), LoginNameOrAuthorId.IdType.Id))
        {
        }

        /// <summary>
        /// The strings are taken as ids unchanged, null included.
        /// </summary>
        public CurrentProfileChangedEventArgs(IServerConnection serverConnection, string speakerId, string userSettingsId)
            : this(serverConnection, new LoginNameOrAuthorId(speakerId, LoginNameOrAuthorId.IdType.Id), new LoginNameOrAuthorId(userSettingsId, LoginNameOrAuthorId.IdType.Id))
        {
        }

        /// <summary>
        /// Every public constructor arrives here; the three values are only stored and never
        /// changed afterwards.
        /// </summary>
        private CurrentProfileChangedEventArgs(IServerConnection serverConnection, LoginNameOrAuthorId speakerLogin, LoginNameOrAuthorId userSettingsLogin)
        {
            ServerConnection = serverConnection;
            this.speakerLogin = speakerLogin;
            this.userSettingsLogin = userSettingsLogin;
        }

        public IServerConnection ServerConnection { get; private set; }
        public LoginNameOrAuthorId speakerLogin { get; private set; }
        public LoginNameOrAuthorId userSettingsLogin { get; private set; }
    }
}
