using System.Windows;
using DesktopDictation.Controls.OptionsDialog;
using DesktopDictation.Options;
using DesktopDictation.Properties;

namespace DesktopDictation.Option
{
    public class MonthDayHelper : ComboBoxPropertyHelper
    {

        /// <summary>
        /// Supplies the month-day format property that backs this drop-down.
        /// </summary>
        public override ITypedProperty getTypedProperty()
        {
            var aProp = new MonthDayFormat();
            return aProp;
        }
    }
}
