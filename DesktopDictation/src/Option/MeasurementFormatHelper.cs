/*
 * Supplies a MeasurementProperty as the typed property behind its options combo box.
 */
using System.Windows;
using DesktopDictation.Controls.OptionsDialog;

namespace DesktopDictation.Option
{
    public class MeasurementFormatHelper : ComboBoxPropertyHelper
    {

        public override ITypedProperty getTypedProperty()
        {
            var aProp = new MeasurementProperty();
            return aProp;
        }
    }
}
