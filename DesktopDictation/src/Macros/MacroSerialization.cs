using System;
using System.Collections.Generic;
using System.Linq;
using DesktopDictation.Macros;
using DorriNia;
using Newtonsoft.Json;

namespace DesktopDictation
{
    /// <summary>
    /// Keeps a speaker's voice commands in their settings (DD.Macros: a JSON array of groups), and
    /// reads those of the groups they belong to.
    /// </summary>
    public static class MacroSerialization
    {
        public const string MacrosProperty = "DD.Macros";

        public delegate void CustomDeserializationHandler(Dictionary<string, string> assembliesInUserProfile);

        /// <summary>
        /// Raised with the assembly and class of each step that could not be read (a custom
        /// action whose plugin is missing).
        /// </summary>
        public static event CustomDeserializationHandler CustomDeserializationFailed;

        public static List<MacroGroup> getMacros(UserSettings userSettings)
        {
            List<MacroGroup> groups = userSettings != null && userSettings.hasProperty(MacrosProperty)
                ? ((JavaScriptArray)JavaScriptConvert.DeserializeObject(userSettings.getProperty(MacrosProperty))).Cast<JavaScriptArray>().Select(MacroGroup.FromJson).ToList()
                : new List<MacroGroup>();
            var failed = new Dictionary<string, string>();
            foreach (ActionFailed action in groups.SelectMany(group => group.macros).SelectMany(macro => Steps(macro.action)).OfType<ActionFailed>())
            {
                JavaScriptArray json = action.GetFailingJson();
                var assemblyInformation = json.Count > 2 ? json[2] as JavaScriptObject : null;
                if (assemblyInformation != null)
                {
                    failed[(string)assemblyInformation[JsonMacrosHelper.ASSEMBLY_FULL_NAME]] = JsonMacrosHelper.GetFullClassName(JavaScriptConvert.SerializeObject(json));
                }
            }
            CustomDeserializationHandler handler = CustomDeserializationFailed;
            if (failed.Count > 0 && handler != null)
            {
                handler(failed);
            }
            return groups;
        }

        private static IEnumerable<Macros.Action> Steps(Macros.Action action)
        {
            var sequence = action as ActionSequence;
            return sequence == null ? new[] { action } : sequence.actions.SelectMany(Steps);
        }

        /// <summary>
        /// The commands of the groups the speaker belongs to (their parents), parents first.
        /// </summary>
        public static List<MacroGroup> getInheritedMacros(UserSettings userSettings, UserManager userManager)
        {
            if (userSettings == null || userManager == null)
            {
                return new List<MacroGroup>();
            }
            return ((object[])userSettings.getParentIds()).Cast<string>()
                .SelectMany(parentId => getMacros(userManager.getEffectiveSettings(parentId)))
                .ToList();
        }

        public static void setMacros(UserSettings userSettings, List<MacroGroup> macroGroups)
        {
            userSettings.setProperty(MacrosProperty, JavaScriptConvert.SerializeObject(new JavaScriptArray(macroGroups.Select(group => (object)group.GetJsonFromObject()))));
        }

        /// <summary>
        /// The action the JSON describes; one whose class can't be made is kept as ActionFailed.
        /// </summary>
        public static Macros.Action ActionFromJson(JavaScriptArray json)
        {
            try
            {
                var action = (Macros.Action)JsonMacrosHelper.GetNewInstanceFor(json);
                return action.GetObjectFromJson(json);
            }
            catch (Exception ex)
            {
                JsonMacrosHelper.LogDeserializationError(json);
                Logging.writeLine("MacroSerialization: a step could not be read", ex);
                var failedAction = new ActionFailed();
                failedAction.SetErrorOnDeserialization();
                failedAction.SetFailingJson(json);
                return failedAction;
            }
        }
    }
}
