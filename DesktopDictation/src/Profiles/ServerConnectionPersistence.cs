/*
 * Saves the connection's base endpoint, account and CDS home root as JSON in ServerConnection.json
 * under the Windows user resource directory. On load, it copies each non-empty saved value back
 * onto a connection. Saving overwrites the whole file each time. Loading leaves the connection
 * untouched when no file exists, and keeps the connection's own value for any field saved as null
 * or empty.
 */
using System.IO;
using DorriNia;
using Newtonsoft.Json;

namespace DesktopDictation.Profiles
{
    /// <summary>
    /// Keeps the server a user signed in to (endpoint, account, CDS home) for the next start.
    /// </summary>
    public static class ServerConnectionPersistence
    {
        /// <summary>
        /// Shape of the JSON file, whose keys are these property names. Renaming one makes older
        /// files load that field as null, so load leaves it unchanged.
        /// </summary>
        private class Connection
        {
            public string BaseEndpoint { get; set; }
            public string Account { get; set; }
            public string CdsHome { get; set; }
        }

        private static string ConnectionFile
        {
            get { return Path.Combine(FileSystem.getWinUserResourceDir(), "ServerConnection.json"); }
        }

        public static void saveServerConnection(IServerConnection serverConnection)
        {
            ObjectId cdsHome = serverConnection.getCdsHome();
            // A connection without a CDS home writes null for it, which load then skips.
            File.WriteAllText(ConnectionFile, JsonConvert.SerializeObject(new Connection
            {
                BaseEndpoint = serverConnection.baseEndpoint,
                Account = serverConnection.account,
                CdsHome = cdsHome == null ? null : cdsHome.getRoot(),
            }));
        }

        /// <summary>
        /// Puts what was saved into the connection; what was not saved stays as it is.
        /// </summary>
        public static void loadServerConnection(serverConnection serverConnection)
        {
            if (!File.Exists(ConnectionFile))
            {
                return;
            }
            var saved = JsonConvert.DeserializeObject<Connection>(File.ReadAllText(ConnectionFile));
            if (!string.IsNullOrEmpty(saved.BaseEndpoint))
            {
                serverConnection.baseEndpoint = saved.BaseEndpoint;
            }
            if (!string.IsNullOrEmpty(saved.Account))
            {
                serverConnection.account = saved.Account;
            }
            if (!string.IsNullOrEmpty(saved.CdsHome))
            {
                serverConnection.setGlobalCdsHome(saved.CdsHome);
            }
        }
    }
}
