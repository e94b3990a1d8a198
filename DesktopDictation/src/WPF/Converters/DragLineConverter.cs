using System;
using System.Windows.Data;
using System.Globalization;

namespace DesktopDictation.WPF.Converters
{
  internal class DragLineConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      // The value must be a boxed double; any other type throws here.
      var width = (double) value;
      var adjustor = System.Convert.ToDouble(parameter);
      // The reason why we are taking the width of the ActionColumn and
      // dividing it by 2 is because we want the line to be half the width
      // of the column PLUS the width of the number column. 
      var offSet = width / 2 + adjustor; 
      return offSet;

    }

    /// <summary>
    /// One-way only; binding back is not supported.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
