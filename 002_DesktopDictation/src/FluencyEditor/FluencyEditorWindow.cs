using System.Windows;

namespace DesktopDictation.FluencyEditor
{
    /// <summary>
    /// The dictation editor's window.
    /// </summary>
    public class FluencyEditorWindow : Window
    {
        public FluencyEditorWindow()
        {
            Title = "Fluency Editor";
            Width = 640;
            Height = 480;
        }
    }
}
