using Microsoft.Win32;
using System;

namespace DDLib.ComWrapper
{
    /// <summary>
    /// Helper class for ComWrapper registration functions
    /// </summary>
    public class AppID
    {
        /// <summary>
        /// Braced GUID form, matching the GUID.ToString("B") text used for CLSID keys below.
        /// </summary>
        public const string appId = "{AAAA0DA1-1625-3746-931C-46014B146163}";
        public const string appName = "DDLib";

        /// <summary>
        /// Call RegisterAppId to register our AppId
        /// </summary>
        public static void RegisterAppId()
        {
            //Create the AppID entry under HKCR
            using (RegistryKey appId = Registry.ClassesRoot.CreateSubKey(@"AppID\" + AppID.appId))
            {
                appId.SetValue("", AppID.appName, RegistryValueKind.String);
                // An empty DllSurrogate value asks COM to host this in-process server in the
                // system default surrogate process.
                appId.SetValue("DllSurrogate", "", RegistryValueKind.String);
            }
            //Create the AppID.DLL entry under HKCR
            using (RegistryKey appidDLLKey = Registry.ClassesRoot.CreateSubKey(@"AppID\" + AppID.appName+".DLL"))
            {
                // This name key points back to the AppID GUID, so UnregisterAppId removes both
                // keys together.
                appidDLLKey.SetValue("AppId", AppID.appId, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Call UnregisterAppId to unregister our AppId
        /// </summary>
        public static void UnregisterAppId()
        {
            string keyAppId = @"AppID\" + AppID.appId;
            //Delete the AppID key
            if (Registry.ClassesRoot.OpenSubKey(keyAppId) != null)
            {
                // The existence check is needed because DeleteSubKeyTree throws when the subkey is
                // absent.
                Registry.ClassesRoot.DeleteSubKeyTree(keyAppId);
            }
            //Delete the App.DLL key
            keyAppId = @"AppID\" + AppID.appName + ".DLL";
            if (Registry.ClassesRoot.OpenSubKey(keyAppId) != null)
            {
                Registry.ClassesRoot.DeleteSubKeyTree(keyAppId);
            }
        }

        /// <summary>
        /// Sets our AppId and the apartment threading model for the given class
        /// </summary>
        public static void RegisterAppIdFor(System.Type t)
        {
            Console.WriteLine("Setting AppID " + AppID.appId + " for CLSID " + t.GUID.ToString("B"));

            // The CLSID and its InprocServer32 subkey must already be registered. Otherwise
            // OpenSubKey returns null and the SetValue calls throw.
            using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + t.GUID.ToString("B"), true))
            {
                clsidKey.SetValue("AppID", AppID.appId, RegistryValueKind.String);
                using (RegistryKey inproc32 = clsidKey.OpenSubKey("InprocServer32", true))
                {
                    Console.WriteLine("Setting InprocServer32\\ThreadingModel to Apartment for CLSID " + t.GUID.ToString("B"));
                    inproc32.SetValue("ThreadingModel", "Apartment", RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Removes the class specific App Id settings
        /// </summary>
        public static void UnregisterClass(string key)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(key);
            // ClassesRoot is already the root, so the hive prefix is stripped. For example,
            // "HKEY_CLASSES_ROOT\CLSID\{x}" becomes "CLSID\{x}". There is no existence check here,
            // so a missing key throws.
            sb.Replace(@"HKEY_CLASSES_ROOT\", "");
            Registry.ClassesRoot.DeleteSubKeyTree(sb.ToString());
        }
    }
}
