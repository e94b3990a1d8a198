/*
 * Pauses playback for a number of milliseconds that is kept as the single element of the
 * properties array.
 */
using System;
using System.Threading;
using DesktopDictation.DictationTarget;
using Newtonsoft.Json;

namespace DesktopDictation.Macros
{
    /// <summary>
    /// A pause between a command's steps.
    /// </summary>
    [Serializable]
    public class ActionWait : ActionBase
    {
        public int timeInMs;

        public override void play(ApplicationMonitor applicationMonitor)
        {
            // This blocks the thread that is playing the macro, so the steps that follow in a
            // sequence wait for it.
            Thread.Sleep(timeInMs);
        }

        protected override JavaScriptArray GetProperties()
        {
            return new JavaScriptArray { timeInMs };
        }

        protected override void SetProperties(JavaScriptArray properties)
        {
            timeInMs = Convert.ToInt32(properties[0]);
        }
    }
}
