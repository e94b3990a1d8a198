/*
 * Supplies a CranialNerveFormat as the typed property behind its options combo box.
 */
using System.Windows;
using DesktopDictation.Controls.OptionsDialog;

namespace DesktopDictation.Option
{
    public class CranialNerveHelper : ComboBoxPropertyHelper
    {

        public override ITypedProperty getTypedProperty()
        {
            var aProp = new CranialNerveFormat();
            return aProp;
        }
    }
}
