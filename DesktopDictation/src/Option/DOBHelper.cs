/*
 * Supplies a DateOfBirth as the typed property behind its options combo box.
 */
using System.Windows;
using DesktopDictation.Controls.OptionsDialog;

namespace DesktopDictation.Option
{
    public class DOBHelper : ComboBoxPropertyHelper
    {

        public override ITypedProperty getTypedProperty()
        {
            var aProp = new DateOfBirth();
            return aProp;
        }
    }
}
