using System;
using System.Windows;
using System.Windows.Controls;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.Controls
{
    /// <summary>
    /// A command step in the step list: its editor, a handle to drag it by, and a delete button.
    /// </summary>
    public partial class DraggableFDCommandControl : UserControl
    {
        public event EventHandler DeletedEvent;

        public DraggableFDCommandControl(Command owner, FDCommandControl content, bool isNew)
        {
            ControlContent = content;
            InitializeComponent();
            StepContent.Content = content;
        }

        public FDCommandControl ControlContent { get; private set; }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            EventHandler handler = DeletedEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
