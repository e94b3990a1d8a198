/*
 * Supplies a MeasurementLength as the typed property behind its options combo box.
 */
using System.Windows;
using DesktopDictation.Controls.OptionsDialog;

namespace DesktopDictation.Option
{
    public class MeasurementLengthHelper : ComboBoxPropertyHelper
    {

        public override ITypedProperty getTypedProperty()
        {
            var aProp = new MeasurementLength();
            return aProp;
        }
    }
}
