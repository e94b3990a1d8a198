/*
 * Turns a list of keys, each carrying its modifier flags, into one string in SendKeys notation and
 * sends that string through AutoItHelper to the window dictation goes to. Each key maps on its
 * own: its modifier signs come first, then a named key, a letter, a digit, or the key code's name
 * in braces. The keys are saved as their integer values in an array that is the single element of
 * the properties array, and are read back from that same place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DesktopDictation.DictationTarget;
using Newtonsoft.Json;

namespace DesktopDictation.Macros
{
    /// <summary>
    /// Key presses sent, one after the other, to the window dictation goes to; a key carries its
    /// modifiers (Control, Shift, Alt).
    /// </summary>
    [Serializable]
    public class ActionPressKeys : ActionBase
    {
        /// <summary>
        /// Keys whose SendKeys form is not just their upper-cased enum name in braces; Space
        /// becomes a literal space.
        /// </summary>
        private static readonly Dictionary<Keys, string> NamedKeys = new Dictionary<Keys, string>
        {
            { Keys.Enter, "{ENTER}" }, { Keys.Tab, "{TAB}" }, { Keys.Escape, "{ESC}" }, { Keys.Back, "{BACKSPACE}" },
            { Keys.Delete, "{DELETE}" }, { Keys.Insert, "{INSERT}" }, { Keys.Home, "{HOME}" }, { Keys.End, "{END}" },
            { Keys.PageUp, "{PGUP}" }, { Keys.PageDown, "{PGDN}" }, { Keys.Up, "{UP}" }, { Keys.Down, "{DOWN}" },
            { Keys.Left, "{LEFT}" }, { Keys.Right, "{RIGHT}" }, { Keys.Space, " " },
        };

        public List<Keys> keys = new List<Keys>();

        /// <summary>
        /// The keys in SendKeys notation: ^ Control, + Shift, % Alt, names in braces.
        /// </summary>
        public string ToSendKeys()
        {
            return string.Concat(keys.Select(ToSendKeys));
        }

        private static string ToSendKeys(Keys key)
        {
            // The KeyCode mask drops the modifier bits, which are tested separately. For example,
            // Control|Shift|A gives code A and modifiers "^+", so the result is "^+a".
            Keys code = key & Keys.KeyCode;
            string modifiers = ((key & Keys.Control) != 0 ? "^" : "") + ((key & Keys.Shift) != 0 ? "+" : "") + ((key & Keys.Alt) != 0 ? "%" : "");
            string name;
            if (!NamedKeys.TryGetValue(code, out name))
            {
                // Letters and digits are counted from the first member of their enum range, so
                // Keys.C gives 'a' + 2 = 'c' and Keys.D7 gives '7'. Any other key becomes its enum
                // name upper-cased in braces; for example, Keys.F5 gives "{F5}".
                if (code >= Keys.A && code <= Keys.Z)
                    name = ((char)('a' + (code - Keys.A))).ToString();
                else if (code >= Keys.D0 && code <= Keys.D9)
                    name = ((char)('0' + (code - Keys.D0))).ToString();
                else
                    name = "{" + code.ToString().ToUpperInvariant() + "}";
            }
            return modifiers + name;
        }

        public override void play(ApplicationMonitor applicationMonitor)
        {
            Logging.writeLine("ActionPressKeys: sending " + ToSendKeys());
            AutoItHelper.SendKeys(applicationMonitor.DictationAppWin.WindowHandle, ToSendKeys());
        }

        protected override JavaScriptArray GetProperties()
        {
            // The outer array has a single element, the list of key codes as ints; SetProperties
            // reads it back from properties[0].
            return new JavaScriptArray { new JavaScriptArray(keys.Select(key => (object)(int)key)) };
        }

        protected override void SetProperties(JavaScriptArray properties)
        {
            // Convert.ToInt32 accepts whatever numeric type the JSON reader produced for each
            // element.
            keys = ((JavaScriptArray)properties[0]).Select(key => (Keys)Convert.ToInt32(key)).ToList();
        }
    }
}
