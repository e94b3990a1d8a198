/*
 * Pairs a spoken form with an action and converts both to and from the JSON structure that
 * JsonMacrosHelper builds. Each property sits in its own single-key object, and reading looks each
 * one up by its key, so the order of the objects does not matter.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace DesktopDictation.Macros
{
    /// <summary>
    /// A voice command: what the speaker says (its display form) and the action it plays.
    /// </summary>
    [Serializable]
    public class Macro
    {
        public string displayForm;
        public Action action;

        public JavaScriptArray GetJsonFromObject()
        {
            return JsonMacrosHelper.GetJsonStructure(typeof(Macro), new JavaScriptArray
            {
                new JavaScriptObject { { JsonMacrosHelper.DISPLAY_FORM, displayForm } },
                new JavaScriptObject { { JsonMacrosHelper.ACTION, action == null ? null : action.GetJsonFromObject() } },
            });
        }

        public static Macro FromJson(JavaScriptArray json)
        {
            JavaScriptObject[] properties = JsonMacrosHelper.GetArrayProperties(json).Cast<JavaScriptObject>().ToArray();
            // First throws if no property object has this key, so a macro with no ACTION entry
            // cannot be read.
            var actionJson = (JavaScriptArray)properties.First(p => p.ContainsKey(JsonMacrosHelper.ACTION))[JsonMacrosHelper.ACTION];
            return new Macro
            {
                displayForm = (string)properties.First(p => p.ContainsKey(JsonMacrosHelper.DISPLAY_FORM))[JsonMacrosHelper.DISPLAY_FORM],
                action = actionJson == null ? null : MacroSerialization.ActionFromJson(actionJson),
            };
        }
    }
}
