/*
 * One-way WPF converter that returns Visible when a Models.Commands collection has no items and
 * Collapsed otherwise.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DesktopDictation.CommandEditor.Converters
{
    public class CommandCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a Commands instance throws on this cast, and a null value throws
            // when Count is read.
            var list = (Models.Commands)value;

            if (list.Count == 0)
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported, because converting back throws.
            throw new NotSupportedException();
        }
    }
}
