/*
 * One-way WPF binding converter that halves a numeric value, for example a bound width of 120.0
 * becomes 60.0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UC_Dynamic
{
    public class HalfConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The unboxing cast needs exactly a boxed double; a boxed int throws here.
                double itemValue = (double)value;
                return itemValue * 0.5;
            }
            catch (Exception)
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
