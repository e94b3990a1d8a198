/*
 * Contract for a macro action. It replays against an ApplicationMonitor, deep-clones itself,
 * converts to and from a JSON array, compares with another action, and records a deserialization
 * failure along with the failing JSON.
 */
using System;
using System.Windows;
using DesktopDictation.DictationTarget;
using Newtonsoft.Json;
using System.Runtime.Serialization;


namespace DesktopDictation.Macros {
    public interface Action : ISerializable {

        void play(ApplicationMonitor applicationMonitor);

        Action cloneDeep();


        JavaScriptArray GetJsonFromObject();
        Action GetObjectFromJson(JavaScriptArray json);

        bool HasErrorOnDeserialization();
        void SetErrorOnDeserialization();

        JavaScriptArray GetFailingJson();
        void SetFailingJson(JavaScriptArray failingJson);
        bool isEqualTo(Action action);
        
    }
}
