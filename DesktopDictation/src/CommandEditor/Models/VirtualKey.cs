using System.Windows.Forms;

namespace DesktopDictation.CommandEditor.Models
{
    /// <summary>
    /// A key of a key-press step, with its modifiers; it reads as, for example, "Ctrl+Shift+A".
    /// </summary>
    public class VirtualKey
    {
        public VirtualKey(Keys keys)
        {
            Keys = keys;
        }

        public Keys Keys { get; private set; }

        public override string ToString()
        {
            return ((Keys & Keys.Control) != 0 ? "Ctrl+" : "") + ((Keys & Keys.Shift) != 0 ? "Shift+" : "") + ((Keys & Keys.Alt) != 0 ? "Alt+" : "")
                + (Keys & Keys.KeyCode);
        }
    }
}
