using System;
using System.Runtime.Serialization;
using DesktopDictation.DictationTarget;
using Newtonsoft.Json;

namespace DesktopDictation.Macros
{
    /// <summary>
    /// What every macro action shares: its JSON form (class, properties, assembly) and what a
    /// failed deserialization leaves.
    /// </summary>
    [Serializable]
    public abstract class ActionBase : Action
    {
        private bool errorOnDeserialization_;
        private JavaScriptArray failingJson_;

        public abstract void play(ApplicationMonitor applicationMonitor);

        /// <summary>
        /// The action's properties, in the order SetProperties reads them.
        /// </summary>
        protected abstract JavaScriptArray GetProperties();
        protected abstract void SetProperties(JavaScriptArray properties);

        public virtual Action cloneDeep()
        {
            return GetObjectFromJson(GetJsonFromObject());
        }

        public virtual JavaScriptArray GetJsonFromObject()
        {
            return JsonMacrosHelper.GetJsonStructure(GetType(), GetProperties());
        }

        /// <summary>
        /// A new action of this type with the JSON's properties; this one is left as it is.
        /// </summary>
        public Action GetObjectFromJson(JavaScriptArray json)
        {
            var action = (ActionBase)Activator.CreateInstance(GetType());
            action.SetProperties(JsonMacrosHelper.GetArrayProperties(json) ?? new JavaScriptArray());
            return action;
        }

        public bool HasErrorOnDeserialization() { return errorOnDeserialization_; }
        public void SetErrorOnDeserialization() { errorOnDeserialization_ = true; }
        public JavaScriptArray GetFailingJson() { return failingJson_; }
        public void SetFailingJson(JavaScriptArray failingJson) { failingJson_ = failingJson; }

        public bool isEqualTo(Action action)
        {
            return action != null && JavaScriptConvert.SerializeObject(GetJsonFromObject()) == JavaScriptConvert.SerializeObject(action.GetJsonFromObject());
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Json", JavaScriptConvert.SerializeObject(GetJsonFromObject()));
        }
    }
}
