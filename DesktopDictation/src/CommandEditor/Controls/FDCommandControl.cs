/*
 * Base user control for one command step in the editor: it carries the CommandStep being edited
 * and a bindable CommandText dependency property that falls back to a placeholder when nothing
 * sets it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DesktopDictation.CommandEditor.Interfaces;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.Controls
{
    public class FDCommandControl : UserControl, ICommandStep
    {
        public FDCommandControl()
        {
            
        }
        /// <summary>
        /// Derived step controls pass their step here, as SimulateKeyPress does, so CommandStep is
        /// set before their own initialization runs.
        /// </summary>
        public FDCommandControl(CommandStep _step)
        {
            CommandStep = _step;
        }

        public static readonly DependencyProperty CommandTextProperty = DependencyProperty.Register("CommandText", typeof (String), typeof (FDCommandControl), new FrameworkPropertyMetadata("Command Text Not Specified"));
        public String CommandText
        {
            get { return (String) GetValue(CommandTextProperty); }
            set { SetValue(CommandTextProperty, value); }
        }

        private CommandStep _commandStep;

        public CommandStep CommandStep
        {
            get { return _commandStep; }
            set { _commandStep = value; }
        }
    }
}
