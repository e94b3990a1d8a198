/*
 * Turns a bound boolean into a Visibility: true gives Visible and false gives Collapsed, so a
 * hidden element takes no layout space.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DesktopDictation.CommandEditor.Converters {
    public class BooleanButtonVisibility_Converter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a bool; a null or another type makes the cast throw.
            if ((bool)value)
                return Visibility.Visible;
            
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
