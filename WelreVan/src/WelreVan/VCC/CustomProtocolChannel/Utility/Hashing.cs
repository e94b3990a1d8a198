using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace WelreVan.VCC.CustomProtocolChannel.Utility
{
    /// <summary>
    /// The string is encoded as UTF-8 and hashed. The result is lowercase hex, 32 characters long.
    /// </summary>
    public class Hashing
    {
        public static string GetMD5Hash(String source)
        {
            String hash = string.Empty;
            // Create a new instance of the MD5 object.
            using (MD5 md5Generator = MD5.Create())
            {
                // Convert the input string to a byte array and compute the hash.
                byte[] data = md5Generator.ComputeHash(Encoding.UTF8.GetBytes(source));

                // Create a new Stringbuilder to collect the bytes
                // and create a string.
                StringBuilder sBuilder = new StringBuilder();

                // Loop through each byte of the hashed data 
                // and format each one as a hexadecimal string.
                for (int i = 0; i < data.Length; i++)
                {
                    sBuilder.Append(data[i].ToString("x2"));
                }

                // Return the hexadecimal string.
                hash = sBuilder.ToString();
            }
            return hash;
        }
    }
}
