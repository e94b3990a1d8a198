using System.Windows.Input;
using DesktopDictation.CommandEditor.ActionValues;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.Controls.ViewModels
{
    /// <summary>
    /// View model for the key-press step: the step's value, which holds the keys recorded.
    /// </summary>
    public class SimulateKeyPress_ViewModel
    {
        public SimulateKeyPress_ViewModel(CommandStep step)
        {
            KeyPressActionVal = (KeyPressActionValue)step.ActionValue;
        }

        public KeyPressActionValue KeyPressActionVal { get; private set; }

        /// <summary>
        /// Records a key with the modifiers held; the first key after a click on the step
        /// replaces the keys recorded before.
        /// </summary>
        public void AddKey(Key key, ModifierKeys modifiers, bool initialClick)
        {
            if (initialClick)
            {
                KeyPressActionVal.Clear();
            }
            var keys = (System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(key);
            if ((modifiers & ModifierKeys.Control) != 0) keys |= System.Windows.Forms.Keys.Control;
            if ((modifiers & ModifierKeys.Shift) != 0) keys |= System.Windows.Forms.Keys.Shift;
            if ((modifiers & ModifierKeys.Alt) != 0) keys |= System.Windows.Forms.Keys.Alt;
            KeyPressActionVal.AddKey(new VirtualKey(keys));
        }
    }
}
