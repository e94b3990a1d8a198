// Stand-in for the dictation service inside a remote session, which can't be had here: it opens the
// server end of the pipe channel, serves IApplicationControl and an IApplicationTextField over a
// text buffer of its own, and raises IEvents to the remote client in the dictation program. Its
// single sign-on user comes from its appSettings SSOAuthName, SSOPassword and SSOSharedSecret.
//   mono RemoteSessionService.exe [pipe name, default WELREVAN_PIPE_0]
using System;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DesktopDictation.RemoteContract;
using WelreVan.VCC.CustomProtocolChannel.CommunicationChannel;
using WelreVan.VCC.CustomProtocolChannel.ProtocolChannel;
using WelreVan.VCC.CustomProtocolService;

namespace RemoteSessionService
{
    public class RemoteSessionService
    {
        private readonly HostFactory hostFactory = new HostFactory();
        private readonly ServiceHost<SessionControl> control;
        private readonly ServiceHost<TextBufferField> textField;

        public RemoteSessionService()
        {
            control = hostFactory.CreateServiceHost<SessionControl>();
            textField = hostFactory.CreateServiceHost<TextBufferField>();
            Events = hostFactory.CreateProxyHost().CreateProxy<IEvents>();
        }

        /// <summary>
        /// The client's event sink at the other end of the channel.
        /// </summary>
        public IEvents Events { get; private set; }

        public TextBufferField TextField
        {
            get { return textField.Service; }
        }

        public SessionControl Control
        {
            get { return control.Service; }
        }

        /// <summary>
        /// Opens the server end of the pipe; the client connects to it when it opens its channel.
        /// </summary>
        public void Start(string pipeName)
        {
            var channel = new ServerPipeCommunicationChannel(pipeName);
            control.Start();
            textField.Start();
            hostFactory.OpenChannel(new InputChannelConfig { communicationChannel = channel }, new OutputChannelConfig { communicationChannel = channel }, 5000);
        }

        public void Stop()
        {
            hostFactory.CloseChannel();
            control.Stop();
            textField.Stop();
        }

        public static void Main(string[] args)
        {
            var service = new RemoteSessionService();
            service.Start(args.Length > 0 ? args[0] : "WELREVAN_PIPE_0");
            Console.WriteLine("Serving a remote text field; press Enter to stop.");
            Console.ReadLine();
            service.Stop();
        }
    }

    /// <summary>
    /// The session's answers about itself: its version, which clients it accepts, and the active
    /// application (always the text field) with the session's single sign-on user.
    /// </summary>
    public class SessionControl : IApplicationControl
    {
        public SessionControl()
        {
            UserId = Environment.UserName;
            Application = "RemoteSessionService";
            AuthName = ConfigurationManager.AppSettings["SSOAuthName"];
            string password = ConfigurationManager.AppSettings["SSOPassword"];
            if (password != null)
            {
                AuthKey = EncryptShared(password, ConfigurationManager.AppSettings["SSOSharedSecret"]);
            }
        }

        /// <summary>
        /// Encrypts the single sign-on key with the secret both ends share, as the dictation
        /// program's Util.DecryptSharedString reads it: AES-256-CBC keyed by the secret's SHA-256,
        /// base64 of the IV and the cipher text.
        /// </summary>
        public static string EncryptShared(string value, string secret)
        {
            using (var sha = SHA256.Create())
            using (var aes = Aes.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(secret));
                aes.GenerateIV();
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(value);
                    return Convert.ToBase64String(aes.IV.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray());
                }
            }
        }

        public string UserId { get; set; }
        public string Application { get; set; }
        public string AuthName { get; set; }
        public string AuthKey { get; set; }
        public string ScriptedApplicationHandlersJson { get; private set; }

        public RemoteAppData GetCurrentApp()
        {
            return new RemoteAppData
            {
                ApplicationType = typeof(DesktopDictation.DictationTarget.IApplicationTextField).ToString(),
                UserId = UserId,
                Application = Application,
                AuthName = AuthName,
                AuthKey = AuthKey
            };
        }

        public string GetServerVersion()
        {
            return typeof(SessionControl).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// A client of the same major version is compatible.
        /// </summary>
        public bool IsClientCompatible(string clientVersion)
        {
            Version version;
            return Version.TryParse(clientVersion, out version) && version.Major == typeof(SessionControl).Assembly.GetName().Version.Major;
        }

        public void SaveCorrectionApp()
        {
        }

        public void ClientClose()
        {
        }

        public void SetScriptedApplicationHandlers(string scriptedAppHandlersJson)
        {
            ScriptedApplicationHandlersJson = scriptedAppHandlersJson;
        }

        public void ProcessScriptResult(string fieldId, string resultDetailJson)
        {
        }
    }
}
