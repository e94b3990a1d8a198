/*
 * Sets up the environment shared by the "engine" test classes. The constructor makes a unique temp
 * root and points DICTATION_STANDIN_DATA and DICTATION_STANDIN_MAIL at its data and mail
 * subfolders. It then registers EngineStandIn and installs a capturing logger, all before any test
 * logs in. The collection shares one instance, so speakers written by AddSpeaker pile up in the
 * same data folder across those tests. Connection builds the server connection the tests pass into
 * login.
 */
using System;
using System.IO;
using Xunit;

namespace Dictation.Tests
{
    /// <summary>
    /// Registers the engine and Outlook stand-ins over a fresh data folder, as the stand-in host does.
    /// </summary>
    public class EngineFixture
    {
        public string DataFolder { get; private set; }
        public string MailFolder { get; private set; }

        public EngineFixture()
        {
            // Formatting the GUID with "N" gives 32 hex digits with no dashes, so each fixture
            // instance gets its own folder and repeated runs never share data.
            string root = Path.Combine(Path.GetTempPath(), "dictation-tests-" + Guid.NewGuid().ToString("N"));
            DataFolder = Path.Combine(root, "data");
            MailFolder = Path.Combine(root, "mail");
            // Only the paths are set here; no folder is created. AddSpeaker creates data/users,
            // parents included, when the first speaker is written.
            Environment.SetEnvironmentVariable("DICTATION_STANDIN_DATA", DataFolder);
            Environment.SetEnvironmentVariable("DICTATION_STANDIN_MAIL", MailFolder);
            EngineStandIn.StandIn.Register();
            DesktopDictation.Logging.Logger = new DesktopDictation.DDCaptureLogger();
        }

        /// <summary>
        /// A connection to the test server with the CDS home set, as the program's own connection has.
        /// </summary>
        public static DorriNia.serverConnection Connection(string userName, string password)
        {
            DorriNia.serverConnection connection = new DorriNia.ServerConnectionFactoryClass().constructServerConnection("https://cds.test/cds", userName, password, "demo");
            connection.setGlobalCdsHome("2.16.840.1/A~Author");
            return connection;
        }

        /// <summary>
        /// Writes users/&lt;speakerId&gt;.json with the id as both SpeakerId and Name, the password
        /// (null when omitted), and DD.isAdmin set to "True" or "False" from bool.ToString. Adding
        /// the same id again overwrites the file.
        /// </summary>
        public void AddSpeaker(string speakerId, string password = null, bool admin = false)
        {
            Directory.CreateDirectory(Path.Combine(DataFolder, "users"));
            File.WriteAllText(Path.Combine(DataFolder, "users", speakerId + ".json"), Newtonsoft.Json.JsonConvert.SerializeObject(new
            {
                SpeakerId = speakerId,
                Name = speakerId,
                Password = password,
                Properties = new System.Collections.Generic.Dictionary<string, string> { { "DD.isAdmin", admin.ToString() } },
            }));
        }
    }

    /// <summary>
    /// Binds the "engine" name used in the test classes' Collection attributes to one shared
    /// EngineFixture. xUnit runs classes in one collection one after another, not in parallel.
    /// </summary>
    [CollectionDefinition("engine")]
    public class EngineCollection : ICollectionFixture<EngineFixture>
    {
    }
}
