/*
 * Supplies a MeasurementArea as the typed property behind its options combo box.
 */
using System.Windows;
using DesktopDictation.Controls.OptionsDialog;

namespace DesktopDictation.Option
{
    public class MeasurementAreaHelper : ComboBoxPropertyHelper
    {

        public override ITypedProperty getTypedProperty()
        {
            var aProp = new MeasurementArea();
            return aProp;
        }
    }
}
