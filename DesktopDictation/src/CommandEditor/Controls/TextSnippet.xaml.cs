using DesktopDictation.CommandEditor.Controls.ViewModels;
using DesktopDictation.CommandEditor.Models;

namespace DesktopDictation.CommandEditor.Controls
{
    /// <summary>
    /// The text-snippet step: the text the command inserts.
    /// </summary>
    public partial class TextSnippet : FDCommandControl
    {
        public TextSnippet(CommandStep step) : base(step)
        {
            InitializeComponent();
            DataContext = new TextSnippet_ViewModel(step);
        }
    }
}
