using System.Windows.Forms;

namespace DesktopDictation.MacroEditor
{
    /// <summary>
    /// The editor a custom action offers for its settings.
    /// </summary>
    public class ActionControl : UserControl
    {
    }
}
