/*
 * Typed access to application settings, with an in-memory override layer that is consulted before
 * the config file's appSettings section. Every getter goes through tryGet, so a value stored with
 * set hides the file's value for the rest of the process. Getters without a default throw
 * ConfigurationErrorsException when a value is missing or cannot be parsed, while the overloads
 * with a default fall back quietly. Boolean text must be "true" or "false" in any letter case,
 * which is why the "True"/"False" text written by set(string, bool) reads back correctly.
 */
using System;
using System.Configuration;
using System.Collections.Generic;

namespace DesktopDictation
{
    public class AppSettings
    {
        /// <summary>
        /// Overrides written by set, shared by all callers; keys use the dictionary's default
        /// case-sensitive comparison, so "Foo" and "foo" are separate entries.
        /// </summary>
        private static Dictionary<string, string> _appSettings = new Dictionary<string, string>();

        /// <summary>
        /// Throws only when neither layer has the key; an empty string value counts as present and
        /// is returned unchanged.
        /// </summary>
        public static string get(string setting)
        {
            string val = null;
            if (!tryGet(setting, out val))
            {
                throw new ConfigurationErrorsException("missing required setting for " + setting);
            }

            return val;
        }

        public static bool getBoolean(string setting)
        {
            bool boolVal = false;
            string val = null;
            if (!tryGet(setting, out val))
            {
                throw new ConfigurationErrorsException("missing required setting for " + setting);
            }

            // Case-insensitive ordinal match, so "TRUE" gives true, and anything other than
            // true/false (for example "yes" or "1") falls to the invalid-setting exception.
            if (string.Compare(val, "true", StringComparison.OrdinalIgnoreCase) == 0)
            {
                boolVal = true;
            }
            else if (string.Compare(val, "false", StringComparison.OrdinalIgnoreCase) == 0)
            {
                boolVal = false;
            }
            else
            {
                throw new ConfigurationErrorsException("setting for " + setting + " is invalid");
            }

            return boolVal;
        }

        public static int getInt(string setting)
        {
            int intVal = 0;
            string val = null;
            if (!tryGet(setting, out val))
            {
                throw new ConfigurationErrorsException("missing required setting for " + setting);
            }

            // Int32.TryParse rejects text such as "12x" and values beyond the Int32 range, such as
            // "3000000000", and both reach the invalid-setting exception.
            if (!Int32.TryParse(val, out intVal))
            {
                throw new ConfigurationErrorsException("setting for " + setting + " is invalid");
            }

            return intVal;
        }

        public static string getProductName()
        {
            string val = string.Empty;
            // When the key is missing, tryGet leaves val null, and the IsNullOrEmpty check below
            // also sends that case to the default name.
            if (tryGet("ProductName", out val) && (val == "{{APPLICATIONNAME}}"))        // if it hasn't been updated by the installer, fall back to the default name
            {
                val = string.Empty;
            }
            // A missing key, an empty value or the untouched placeholder all end up with the
            // built-in default product name.
            if (string.IsNullOrEmpty(val))
            {
                val = "Fluency Direct";
            }
            return val;
        }

        public static string getScratchPadName()
        {
            string val = string.Empty;
            if (tryGet("ScratchPadName", out val) && (val == "{{SCRATCHPADNAME}}"))        // if it hasn't been updated by the installer, fall back to the default name
            {
                val = string.Empty;
            }
            // Same fallback rules as getProductName, applied to the scratch pad name.
            if (string.IsNullOrEmpty(val))
            {
                val = "Fluency Editor";
            }
            return val;
        }

        public static string get(string setting, string defaultValue)
        {
            string val = null;
            // The default is used only when the key is absent; an empty string stored in the
            // settings is returned as it is.
            if (!tryGet(setting, out val))
            {
                val = defaultValue;
            }

            return val;
        }

        public static bool get(string setting, bool defaultValue)
        {
            bool boolVal = defaultValue;
            string val = null;
            // Unlike getBoolean, text that is neither true nor false never throws here; it keeps
            // the default.
            if (tryGet(setting, out val))
            {
                if (string.Compare(val, "true", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    boolVal = true;
                }
                else if (string.Compare(val, "false", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    boolVal = false;
                }
            }

            return boolVal;
        }

        public static int get(string setting, int defaultValue)
        {
            int val = defaultValue;
            string strVal = null;
            if (tryGet(setting, out strVal))
            {
                // TryParse writes 0 to val on failure, so the default has to be restored; without
                // this, a bad value such as "abc" would return 0.
                if (!Int32.TryParse(strVal, out val))
                {
                    val = defaultValue;
                }
            }

            return val;
        }

        public static bool tryGet(string setting, out string value)
        {
            // An override wins even if it holds null, and in that case the method reports the
            // setting as absent and does not read the file.
            if (_appSettings.ContainsKey(setting))
            {
                value = _appSettings[setting];
            }
            else
            {
                value = ConfigurationSettings.AppSettings[setting];
            }
            // Null means the setting is absent from both layers; the Boolean result is what every
            // getter uses to choose between a throw and a default.
            return (value != null);
        }

        /// <summary>
        /// The settings whose names start with the prefix, by the rest of their names.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> getAllWithPrefix(string prefix)
        {
            var settings = new System.Collections.Generic.Dictionary<string, string>();
            // Reads only the config file, so values stored with set are not included; an empty
            // prefix returns every key.
            foreach (string key in System.Configuration.ConfigurationManager.AppSettings.AllKeys)
            {
                if (key.StartsWith(prefix, StringComparison.Ordinal))
                {
                    // The prefix is cut off the key, so with prefix "Cmd." the key "Cmd.Open" is
                    // returned as "Open".
                    settings[key.Substring(prefix.Length)] = System.Configuration.ConfigurationManager.AppSettings[key];
                }
            }
            return settings;
        }

        public static void set(string setting, string value)
        {
            // The last write wins and is seen by every later read through tryGet.
            _appSettings[setting] = value;
        }

        /// <summary>
        /// Stored as the int's ToString text, which getInt and get(string, int) parse back.
        /// </summary>
        public static void set(string setting, int value)
        {
            set(setting, value.ToString());
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", which the case-insensitive comparisons in the
        /// readers accept.
        /// </summary>
        public static void set(string setting, bool value)
        {
            set(setting, value.ToString());
        }
    }
}
