/*
 * Supplies a PoundFormat as the typed property behind its options combo box.
 */
using System.Windows;
using DesktopDictation.Controls.OptionsDialog;

namespace DesktopDictation.Option
{
    public class PoundHelper : ComboBoxPropertyHelper
    {

        public override ITypedProperty getTypedProperty()
        {
            var aProp = new PoundFormat();
            return aProp;
        }
    }
}
