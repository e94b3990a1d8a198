using System;
using DesktopDictation.DictationTarget;
using Newtonsoft.Json;

namespace DesktopDictation.Macros
{
    /// <summary>
    /// A step whose JSON could not be read (a custom action whose plugin is missing): it keeps the
    /// JSON, so saving writes it back unchanged, and plays nothing.
    /// </summary>
    [Serializable]
    public class ActionFailed : ActionBase
    {
        public override void play(ApplicationMonitor applicationMonitor)
        {
            Logging.writeLine("ActionFailed: a step that could not be read is not played: " + JavaScriptConvert.SerializeObject(GetFailingJson()));
        }

        public override JavaScriptArray GetJsonFromObject()
        {
            return GetFailingJson();
        }

        public override Action cloneDeep()
        {
            var clone = new ActionFailed();
            clone.SetErrorOnDeserialization();
            clone.SetFailingJson(GetFailingJson());
            return clone;
        }

        protected override JavaScriptArray GetProperties()
        {
            return JsonMacrosHelper.GetArrayProperties(GetFailingJson());
        }

        protected override void SetProperties(JavaScriptArray properties)
        {
        }
    }
}
