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
            string root = Path.Combine(Path.GetTempPath(), "dictation-tests-" + Guid.NewGuid().ToString("N"));
            DataFolder = Path.Combine(root, "data");
            MailFolder = Path.Combine(root, "mail");
            Environment.SetEnvironmentVariable("DICTATION_STANDIN_DATA", DataFolder);
            Environment.SetEnvironmentVariable("DICTATION_STANDIN_MAIL", MailFolder);
            EngineStandIn.StandIn.Register();
            DesktopDictation.Logging.Logger = new DesktopDictation.DDCaptureLogger();
        }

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

    [CollectionDefinition("engine")]
    public class EngineCollection : ICollectionFixture<EngineFixture>
    {
    }
}
