/*
 * Holds an ordered list of child actions and plays each one in turn with the same
 * ApplicationMonitor. It saves the children as a nested array of their own JSON and rebuilds them
 * through MacroSerialization.ActionFromJson, so sequences can contain sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DesktopDictation.DictationTarget;
using Newtonsoft.Json;

namespace DesktopDictation.Macros
{
    /// <summary>
    /// The steps of a command, played in order.
    /// </summary>
    [Serializable]
    public class ActionSequence : ActionBase
    {
        public List<Action> actions = new List<Action>();

        public override void play(ApplicationMonitor applicationMonitor)
        {
            foreach (Action action in actions)
            {
                action.play(applicationMonitor);
            }
        }

        protected override JavaScriptArray GetProperties()
        {
            return new JavaScriptArray { new JavaScriptArray(actions.Select(action => (object)action.GetJsonFromObject())) };
        }

        protected override void SetProperties(JavaScriptArray properties)
        {
            // Each child is read through ActionFromJson, so one step that cannot be read becomes
            // an ActionFailed instead of making the whole sequence fail.
            actions = ((JavaScriptArray)properties[0]).Cast<JavaScriptArray>().Select(MacroSerialization.ActionFromJson).ToList();
        }
    }
}
