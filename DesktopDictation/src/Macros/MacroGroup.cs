/*
 * Holds a named list of macros and reads or writes it with the same JSON property layout that
 * Macro uses. shadowMacroLayers combines inherited groups with the speaker's own groups by
 * removing inherited commands in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DesktopDictation.Macros
{
    /// <summary>
    /// A named group of voice commands.
    /// </summary>
    [Serializable]
    public class MacroGroup
    {
        public string displayForm;
        public List<Macro> macros = new List<Macro>();

        /// <summary>
        /// The speaker's own commands shadow those inherited from their groups: an inherited
        /// command said the same way as one of the speaker's is dropped.
        /// </summary>
        public static void shadowMacroLayers(List<MacroGroup> inheritedGroups, List<MacroGroup> ownGroups)
        {
            // The comparison ignores case, so an own command "New Line" also removes an inherited
            // "new line". Own commands with the same spoken form, in any groups, all collapse into
            // a single entry of this set.
            var ownForms = new HashSet<string>(ownGroups.SelectMany(group => group.macros).Select(macro => macro.displayForm), StringComparer.OrdinalIgnoreCase);
            foreach (MacroGroup inherited in inheritedGroups)
            {
                // This changes the inherited groups' lists in place, and the own groups are left
                // untouched. Inherited groups that lose every command stay in the list, now empty.
                inherited.macros.RemoveAll(macro => ownForms.Contains(macro.displayForm));
            }
        }

        public JavaScriptArray GetJsonFromObject()
        {
            return JsonMacrosHelper.GetJsonStructure(typeof(MacroGroup), new JavaScriptArray
            {
                new JavaScriptObject { { JsonMacrosHelper.DISPLAY_FORM, displayForm } },
                new JavaScriptObject { { JsonMacrosHelper.MACROS, new JavaScriptArray(macros.Select(macro => (object)macro.GetJsonFromObject())) } },
            });
        }

        public static MacroGroup FromJson(JavaScriptArray json)
        {
            JavaScriptObject[] properties = JsonMacrosHelper.GetArrayProperties(json).Cast<JavaScriptObject>().ToArray();
            return new MacroGroup
            {
                displayForm = (string)properties.First(p => p.ContainsKey(JsonMacrosHelper.DISPLAY_FORM))[JsonMacrosHelper.DISPLAY_FORM],
                macros = ((JavaScriptArray)properties.First(p => p.ContainsKey(JsonMacrosHelper.MACROS))[JsonMacrosHelper.MACROS])
                    .Cast<JavaScriptArray>().Select(Macro.FromJson).ToList(),
            };
        }
    }
}
