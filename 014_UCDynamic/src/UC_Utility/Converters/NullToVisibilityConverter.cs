/*
 * Turns a bound value into a Visibility: a null value, or a string that is null, empty or
 * whitespace, gives Collapsed, and anything else gives Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UC_Utility.Converters
{
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // 判斷是否為 String 類型，並且是否為 Null 或空白
            if (value is string stringValue)
                return string.IsNullOrWhiteSpace(stringValue) ? Visibility.Collapsed : Visibility.Visible;

            return value == null ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse conversion ignores its input and always returns Collapsed.
            return Visibility.Collapsed;
        }
    }
}
