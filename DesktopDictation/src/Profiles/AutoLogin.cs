using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using DorriNia;
using Newtonsoft.Json;

namespace DesktopDictation.Profiles
{
    /// <summary>
    /// Remembers who signed in last, so that the next start signs them in again. The password is
    /// kept protected for the Windows user (DPAPI).
    /// </summary>
    public static class AutoLogin
    {
        private class Information
        {
            public string UserName { get; set; }
            public string ProtectedPassword { get; set; }
        }

        private static string InformationFile
        {
            get { return Path.Combine(FileSystem.getWinUserResourceDir(), "AutoLogin.json"); }
        }

        public static void persistAutoLoginInformation(IServerConnection serverConnection)
        {
            var information = new Information
            {
                UserName = serverConnection.userName,
                ProtectedPassword = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(serverConnection.password ?? ""), null, DataProtectionScope.CurrentUser)),
            };
            File.WriteAllText(InformationFile, JsonConvert.SerializeObject(information));
        }

        public static void eraseAutoLoginInformation()
        {
            File.Delete(InformationFile);
        }

        /// <summary>
        /// Puts the remembered user and password into the connection; false when there are none.
        /// </summary>
        public static bool autoLogin(serverConnection serverConnection)
        {
            try
            {
                if (!File.Exists(InformationFile))
                {
                    return false;
                }
                var information = JsonConvert.DeserializeObject<Information>(File.ReadAllText(InformationFile));
                serverConnection.userName = information.UserName;
                serverConnection.password = Util.DecryptString(information.ProtectedPassword);
                Logging.writeLine("AutoLogin::autoLogin as " + information.UserName);
                return true;
            }
            catch (Exception ex)
            {
                Logging.writeLine("AutoLogin::autoLogin could not read what was persisted", ex);
                return false;
            }
        }
    }
}
