/*
 * Supplies a MonthDayFormat as the typed property behind its options combo box.
 */
using System.Windows;
using DesktopDictation.Controls.OptionsDialog;

namespace DesktopDictation.Option
{
    public class MonthDayHelper : ComboBoxPropertyHelper
    {

        public override ITypedProperty getTypedProperty()
        {
            var aProp = new MonthDayFormat();
            return aProp;
        }
    }
}
