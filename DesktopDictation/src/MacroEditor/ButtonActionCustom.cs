/*
 * A Windows Forms menu item that carries an ActionCustom, stored and returned as-is through its
 * property.
 */
using System.Windows.Forms;
using DesktopDictation.Macros;

namespace DesktopDictation.MacroEditor
{
    class ButtonActionCustom : ToolStripMenuItem
    {
        private ActionCustom actionCustom;

        public ActionCustom ActionCustom
        {
            get { return actionCustom; }
            set { actionCustom = value; }
        }
    }
}
