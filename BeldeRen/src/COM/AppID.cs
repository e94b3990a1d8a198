/*
 * Writes and removes the registry entries that tie the assembly's COM classes to one shared DCOM
 * AppID under HKEY_CLASSES_ROOT. Each class's register hook calls RegisterAppId and then
 * RegisterAppIdFor with its own type. Each unregister hook calls UnregisterAppId and then
 * UnregisterClass with the key it receives. Several classes share the AppID, so these steps run
 * once per class and must tolerate repeats.
 */
using System;
using System.Text;
using Microsoft.Win32; 

namespace BeldeRen.COM
{
    public class AppID
    {
        public const string appId = "{AAAA0DA1-1691-3746-931C-46014B146163}";
        public const string appName = "BeldeRen";

        public static void RegisterAppId()
        {
            // Per DCOM Tech Notes:
            // "For an inproc server, ... If you register a surrogate as the application to run in, 
            // then it is possible for DCOM on the client side to make a cross-apartment call through this 
            // in-process interface."
            using (var myKey = Registry.ClassesRoot.CreateSubKey(@"AppID\" + appId))
            {
                // CreateSubKey opens the key if an earlier class already made it, so registering
                // again overwrites the same values.
                myKey.SetValue("", appName, RegistryValueKind.String);
                myKey.SetValue("DllSurrogate", "", RegistryValueKind.String);
            }

            using (var myKey = Registry.ClassesRoot.CreateSubKey(@"AppID\BeldeRen.DLL"))
            {
                myKey.SetValue("AppId", appId, RegistryValueKind.String);
            }
        }

        public static void UnregisterAppId()
        {
            var key = @"AppID\" + appId;
            // Another class's unregister hook may already have removed these keys, and
            // DeleteSubKeyTree throws when a key is absent, hence each existence check.
            if (Registry.ClassesRoot.OpenSubKey(key) != null)
                Registry.ClassesRoot.DeleteSubKeyTree(key);
            key = @"AppID\BeldeRen.DLL";
            if (Registry.ClassesRoot.OpenSubKey(key) != null)
                Registry.ClassesRoot.DeleteSubKeyTree(key);
        }

        public static void RegisterAppIdFor(Type t)
        {
            Console.WriteLine("Setting AppID " + appId + " for CLSID " + t.GUID.ToString("B"));
            // The CLSID key and its InprocServer32 subkey must already exist, because OpenSubKey
            // returns null for a missing key. ToString("B") gives the braced form, e.g.
            // {a5e8314e-3f73-4a40-873e-34557048768b}.
            using (var key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + t.GUID.ToString("B"), true))
            {
                key.SetValue("AppID", appId, RegistryValueKind.String);

                using (var inproc = key.OpenSubKey("InprocServer32", true))
                {
                    Console.WriteLine("Setting InprocServer32\\ThreadingModel to Apartment for CLSID " + t.GUID.ToString("B"));
                    inproc.SetValue("ThreadingModel", "Apartment", RegistryValueKind.String);
                }
            }
        }


        public static void UnregisterClass(String key)
        {
            var sb = new StringBuilder(key);
            // Turns a full path such as HKEY_CLASSES_ROOT\CLSID\{guid} into CLSID\{guid}, which is
            // relative to Registry.ClassesRoot.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            Registry.ClassesRoot.DeleteSubKeyTree(sb.ToString());
        }
    } 
}
