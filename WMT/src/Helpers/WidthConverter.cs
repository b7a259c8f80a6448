/*
 * One-way binding converter that adds the number in the converter parameter to the bound width, so
 * width 200 with parameter "-20" gives 180. The value must be a double, and ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
namespace WMT.Helpers
{
    public class WidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double width = (double)value;
            double factor = double.Parse((string)parameter);
            return width + factor;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
