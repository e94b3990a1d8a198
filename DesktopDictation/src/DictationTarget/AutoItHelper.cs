/*
 * Builds Windows Forms SendKeys strings for key and text requests and passes each one to Send.
 * Send brings the window to the front when a handle is given, calls SendWait and then sleeps.
 * Instance methods reuse the handle and delay given at construction. The static methods take the
 * handle on each call and pause only where a delay is passed, as for cut and copy. Repeat writes
 * counted keys, and Escape turns literal text into notation that types as it is.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DesktopDictation.DictationTarget
{
    /// <summary>
    /// Injects keys and text into a window: the window is brought to the front, the keys are sent
    /// in SendKeys notation (^ Ctrl, + Shift, {LEFT 3}), and the sender then waits the given delay
    /// so the target can act on them.
    /// </summary>
    public class AutoItHelper
    {
        /// <summary>
        /// SendKey flag: send the text as it is, with no key notation.
        /// </summary>
        public const int RawFlag = 1;

        /// <summary>
        /// Zero means the keys go to whichever window has the focus, since Send then skips
        /// focusing.
        /// </summary>
        private readonly IntPtr _hwnd;
        /// <summary>
        /// Milliseconds slept after each send made through an instance method; zero or less means
        /// no sleep at all.
        /// </summary>
        private readonly int _delayMs;

        public AutoItHelper(IntPtr hwnd, int delayMs)
        {
            _hwnd = hwnd;
            _delayMs = delayMs;
        }

        public void SendKeys(string keys) { Send(_hwnd, keys, _delayMs); }
        public void SendText(string text) { Send(_hwnd, Escape(text), _delayMs); }
        public void SendBackspaceKey(int count) { Send(_hwnd, Repeat("{BACKSPACE", count), _delayMs); }
        public void SendDeleteKey(int count) { Send(_hwnd, Repeat("{DELETE", count), _delayMs); }
        public void SendLeftKey(int count) { Send(_hwnd, Repeat("{LEFT", count), _delayMs); }
        public void SendRightKey(int count) { Send(_hwnd, Repeat("{RIGHT", count), _delayMs); }
        public void SendShiftLeftKeys(int count) { Send(_hwnd, "+" + Repeat("{LEFT", count), _delayMs); }
        public void SendShiftRightKeys(int count) { Send(_hwnd, "+" + Repeat("{RIGHT", count), _delayMs); }
        public void SendShiftUpKeys(int count) { Send(_hwnd, "+" + Repeat("{UP", count), _delayMs); }
        public void SendShiftDownKeys(int count) { Send(_hwnd, "+" + Repeat("{DOWN", count), _delayMs); }
        public void SendSelectAllKeys() { Send(_hwnd, "^a", _delayMs); }
        public void SendCutKeys() { Send(_hwnd, "^x", _delayMs); }
        public void SendCopyKeys() { Send(_hwnd, "^c", _delayMs); }
        public void SendPasteKeys() { Send(_hwnd, "^v", _delayMs); }

        public static void SendKeys(IntPtr hwnd, string keys) { Send(hwnd, keys, 0); }
        /// <summary>
        /// RawFlag is tested as a bit. With it set, the keys are escaped, so "50%" is sent as
        /// "50{%}"; without it, they are read as notation.
        /// </summary>
        public static void SendKey(IntPtr hwnd, string keys, int flags) { Send(hwnd, (flags & RawFlag) != 0 ? Escape(keys) : keys, 0); }
        public static void SendDeleteKey(IntPtr hwnd, int count) { Send(hwnd, Repeat("{DELETE", count), 0); }
        public static void SendLeftKey(IntPtr hwnd, int count) { Send(hwnd, Repeat("{LEFT", count), 0); }
        public static void SendRightKey(IntPtr hwnd, int count) { Send(hwnd, Repeat("{RIGHT", count), 0); }
        public static void SendShiftLeftKeys(IntPtr hwnd, int count) { Send(hwnd, "+" + Repeat("{LEFT", count), 0); }
        public static void SendShiftRightKeys(IntPtr hwnd, int count) { Send(hwnd, "+" + Repeat("{RIGHT", count), 0); }
        public static void SendCutKeys(IntPtr hwnd, int delayMs) { Send(hwnd, "^x", delayMs); }
        public static void SendCopyKeys(IntPtr hwnd, int delayMs) { Send(hwnd, "^c", delayMs); }
        public static void SendPasteKeys(IntPtr hwnd) { Send(hwnd, "^v", 0); }
        public static void SendBoldKeys(IntPtr hwnd) { Send(hwnd, "^b", 0); }
        public static void SendItalicKeys(IntPtr hwnd) { Send(hwnd, "^i", 0); }
        public static void SendUnderlineKeys(IntPtr hwnd) { Send(hwnd, "^u", 0); }

        /// <summary>
        /// Builds SendKeys' counted form: ("{LEFT", 3) gives "{LEFT 3}". The key passed in must
        /// therefore keep its opening brace and leave off the closing one.
        /// </summary>
        private static string Repeat(string key, int count)
        {
            return key + " " + count + "}";
        }

        /// <summary>
        /// Puts the characters that SendKeys reads as notation in braces, so the text is typed as
        /// it is.
        /// </summary>
        private static string Escape(string text)
        {
            var escaped = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                // Each notation character is wrapped in braces: "a+b" becomes "a{+}b" and "{"
                // becomes "{{}". "\n" becomes {ENTER} and "\r" is dropped, so "\r\n" yields one
                // ENTER, not two.
                if ("+^%~(){}[]".IndexOf(c) >= 0)
                    escaped.Append('{').Append(c).Append('}');
                else if (c == '\n')
                    escaped.Append("{ENTER}");
                else if (c != '\r')
                    escaped.Append(c);
            }
            return escaped.ToString();
        }

        private static void Send(IntPtr hwnd, string keys, int delayMs)
        {
            // Null or empty keys send nothing, and there is then neither a focus change nor a
            // sleep.
            if (string.IsNullOrEmpty(keys))
                return;
            // A failed focus is only logged; the keys still go to whatever window is active.
            if (hwnd != IntPtr.Zero && new AppWindow(hwnd).Focus() == false)
            {
                Logging.writeLine("AutoItHelper: could not focus window 0x" + hwnd.ToInt64().ToString("X") + " to send keys");
            }
            // SendWait returns once the active application has processed the key messages; the
            // sleep that follows adds the configured delay on top.
            System.Windows.Forms.SendKeys.SendWait(keys);
            if (delayMs > 0)
                Thread.Sleep(delayMs);
        }
    }
}
