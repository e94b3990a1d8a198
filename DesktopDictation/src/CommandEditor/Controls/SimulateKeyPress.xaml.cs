/*
 * Records keystrokes for a simulated key-press step. Key events keep a list of the modifier keys
 * currently held: modifier presses add to it and key-ups remove from it. When a non-modifier key
 * arrives, the held modifiers are folded into a ModifierKeys value and the key plus modifiers go
 * to the view model through AddKey. Separate command handlers record copy, cut, paste, undo and
 * select-all as Ctrl plus C, X, V, Z or A.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DesktopDictation.CommandEditor.Controls.ViewModels;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.Controls
{
    public partial class SimulateKeyPress : FDCommandControl 
    {
        ModifierKeys mk;
        SimulateKeyPress_ViewModel vm;
        /// <summary>
        /// Left and right variants are tracked separately, each at most once, so releasing one Ctrl
        /// still leaves the other counted.
        /// </summary>
        private List<Key> _currentModifierKeys = new List<Key>(); 
        public SimulateKeyPress(CommandStep step) : base(step)
        {
            vm = new SimulateKeyPress_ViewModel(step);
            InitializeComponent();
            DataContext = vm;
        }

        void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System with the real key in SystemKey, so the real
            // key is used; for example, Alt+F gives F.
            Key pressed = e.Key == Key.System ? e.SystemKey : e.Key;
            if (pressed == Key.LeftCtrl || pressed == Key.RightCtrl || pressed == Key.LeftShift || pressed == Key.RightShift || pressed == Key.LeftAlt || pressed == Key.RightAlt)
            {
                if (!_currentModifierKeys.Contains(pressed))
                    _currentModifierKeys.Add(pressed);
            }
            else if (pressed == Key.System)
            {
                // If the resolved key is still Key.System, Alt is counted as LeftAlt unless an Alt
                // key is already held.
                if (!_currentModifierKeys.Contains(Key.LeftAlt) && !_currentModifierKeys.Contains(Key.RightAlt))
                    _currentModifierKeys.Add(Key.LeftAlt);
            }
            else
            {
                // Example: with LeftCtrl and RightShift held, pressing S gives Control | Shift,
                // and S is recorded with those modifiers.
                mk = ModifierKeys.None;
                foreach (Key key in _currentModifierKeys)
                {
                    if (key == Key.LeftCtrl || key == Key.RightCtrl)
                    {
                        mk |= ModifierKeys.Control;
                    }
                    else if (key == Key.LeftShift || key == Key.RightShift)
                    {
                        mk |= ModifierKeys.Shift;
                    }
                    else if (key == Key.LeftAlt || key == Key.RightAlt)
                    {
                        mk |= ModifierKeys.Alt;
                    }
                }
                // InitialClick is passed and then cleared, so only the first key recorded after it
                // was set receives true.
                vm.AddKey(pressed, mk, KeyPress_TextBox.InitialClick);
                KeyPress_TextBox.InitialClick = false;
            }
            // Every key, modifier or not, is marked handled so the event routes no further.
            e.Handled = true;
        }

        private void KeyPress_TextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the visible box moves keyboard focus to inVisTxtBox.
            inVisTxtBox.Focus();
        }

        private void inVisTxtBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Removes the released key from the held list, resolving Alt combinations through
            // SystemKey as KeyDown does; releasing a key that is not held changes nothing.
            _currentModifierKeys.Remove(e.Key == Key.System ? e.SystemKey : e.Key); Console.WriteLine(_currentModifierKeys.Count.ToString());
        }

        private void copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Ctrl is recorded as held if neither Ctrl key is in the list yet, matching the state
            // KeyDown would have built; C is then recorded with Control as its only modifier.
            mk = ModifierKeys.Control;
            if (!_currentModifierKeys.Contains(Key.LeftCtrl) && !_currentModifierKeys.Contains(Key.RightCtrl))
                _currentModifierKeys.Add(Key.LeftCtrl);
            vm.AddKey(Key.C, mk, KeyPress_TextBox.InitialClick);
            KeyPress_TextBox.InitialClick = false;
        }


        private void cut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            mk = ModifierKeys.Control;
            if (!_currentModifierKeys.Contains(Key.LeftCtrl) && !_currentModifierKeys.Contains(Key.RightCtrl))
                _currentModifierKeys.Add(Key.LeftCtrl);
            vm.AddKey(Key.X, mk, KeyPress_TextBox.InitialClick);
            KeyPress_TextBox.InitialClick = false;
        }

        private void paste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            mk = ModifierKeys.Control;
            if (!_currentModifierKeys.Contains(Key.LeftCtrl) && !_currentModifierKeys.Contains(Key.RightCtrl))
                _currentModifierKeys.Add(Key.LeftCtrl);
            vm.AddKey(Key.V, mk, KeyPress_TextBox.InitialClick);
            KeyPress_TextBox.InitialClick = false;
        }

        private void undo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            mk = ModifierKeys.Control;
            if (!_currentModifierKeys.Contains(Key.LeftCtrl) && !_currentModifierKeys.Contains(Key.RightCtrl))
                _currentModifierKeys.Add(Key.LeftCtrl);
            vm.AddKey(Key.Z, mk, KeyPress_TextBox.InitialClick);
            KeyPress_TextBox.InitialClick = false;
        }

        /// <summary>
        /// Select-all records Ctrl+A in the same way as the copy, cut, paste and undo handlers
        /// above.
        /// </summary>
        private void ctrlA_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            mk = ModifierKeys.Control;
            if (!_currentModifierKeys.Contains(Key.LeftCtrl) && !_currentModifierKeys.Contains(Key.RightCtrl))
                _currentModifierKeys.Add(Key.LeftCtrl);
            vm.AddKey(Key.A, mk, KeyPress_TextBox.InitialClick);
            KeyPress_TextBox.InitialClick = false;
        }

    }
}
