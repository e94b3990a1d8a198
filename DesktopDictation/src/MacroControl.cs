using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DesktopDictation.Macros;

namespace DesktopDictation
{
    /// <summary>
    /// The commands window: the speaker's voice commands by group, and the command editor to
    /// create, change and delete them.
    /// </summary>
    public class MacroControl : UserControl
    {
        private readonly ListBox commands_ = new ListBox { Dock = DockStyle.Fill };
        private AmccProperties amccProperties_ = new AmccProperties();

        public MacroControl()
        {
            Size = new Size(320, 320);
            var edit = new Button { Text = "Edit commands...", Dock = DockStyle.Bottom };
            edit.Click += (sender, e) =>
            {
                OpenCommandEditor();
                ShowCommands();
            };
            Controls.Add(commands_);
            Controls.Add(edit);
        }

        public void SetAmccProperties(AmccProperties amccProperties)
        {
            amccProperties_ = amccProperties;
            ShowCommands();
        }

        private void ShowCommands()
        {
            commands_.Items.Clear();
            foreach (MacroGroup group in MacroSerialization.getMacros(amccProperties_.UserSettings))
            {
                commands_.Items.AddRange(group.macros.Select(macro => (object)(group.displayForm + ": " + macro.displayForm)).ToArray());
            }
        }

        /// <summary>
        /// The command editor (a WPF window), until it is closed; it saves what it changed.
        /// </summary>
        private void OpenCommandEditor()
        {
            var wizard = new CommandEditor.Views.CommandWizard(new CommandEditor.ViewModels.CommandWizard_ViewModel(amccProperties_));
            wizard.ShowDialog();
        }
    }
}
