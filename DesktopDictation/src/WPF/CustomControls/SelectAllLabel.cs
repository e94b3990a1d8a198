using System.Windows.Controls;
using System.Windows.Input;

namespace DesktopDictation.WPF.CustomControls.SelectAllLabel
{
    /// <summary>
    /// A label that, like a text box selecting all on a click, marks a click so that the next
    /// input replaces what it shows.
    /// </summary>
    public class SelectAllLabel : Label
    {
        public bool InitialClick { get; set; }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            InitialClick = true;
            base.OnPreviewMouseDown(e);
        }
    }
}
