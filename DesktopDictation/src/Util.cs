using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace DesktopDictation
{
    public static class Util
    {
        public const string SharedSecretSetting = "SSOSharedSecret";

        public static void logApplicationVersion()
        {
            Assembly application = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            Logging.writeLine(String.Format("{0} {1}, DesktopDictation {2}", application.GetName().Name, application.GetName().Version,
                typeof(Util).Assembly.GetName().Version));
        }

        /// <summary>
        /// A value protected for the Windows user with DPAPI (ProtectedData, CurrentUser), in
        /// base64.
        /// </summary>
        public static string DecryptString(string protectedValue)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(protectedValue), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// A value that the other end of a single sign-on encrypted with the secret both ends
        /// share (appSetting SSOSharedSecret): AES-256-CBC with PKCS7 padding, keyed by the
        /// SHA-256 of the secret in UTF-8; base64 of the 16-byte IV followed by the cipher text.
        /// </summary>
        public static string DecryptSharedString(string encryptedValue)
        {
            string secret = AppSettings.get(SharedSecretSetting, null);
            if (string.IsNullOrEmpty(secret))
            {
                throw new InvalidOperationException("The appSetting " + SharedSecretSetting + " is not set");
            }
            byte[] data = Convert.FromBase64String(encryptedValue);
            using (var sha = SHA256.Create())
            using (var aes = Aes.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(secret));
                byte[] iv = new byte[16];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
                }
            }
        }
    }
}
