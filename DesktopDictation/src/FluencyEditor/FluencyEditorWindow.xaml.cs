using System.Windows;

namespace DesktopDictation.FluencyEditor
{
    /// <summary>
    /// The editor's window; its text box is where dictation goes while it has the focus.
    /// </summary>
    public partial class FluencyEditorWindow : Window
    {
        public FluencyEditorWindow()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) =>
            {
                var viewModel = e.NewValue as FluencyEditorViewModel;
                if (viewModel != null)
                {
                    viewModel.TextControl = new EditorTextControl(EditorText);
                }
            };
            Closing += (sender, e) =>
            {
                e.Cancel = true;
                Hide();
            };
        }
    }
}
