/*
 * Maps a bound value to a Visibility: null, and strings that are null, empty or whitespace only,
 * give Collapsed, and anything else gives Visible.
 */
using System;

using System.Windows.Data;
using System.Windows;

namespace UC_Dynamic.Converters
{
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(
            object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture
        )
        {
            // A string holding only spaces, such as "   ", counts as empty and collapses.
            if (value is string)
                return string.IsNullOrWhiteSpace(value as string) ?
                    Visibility.Collapsed : Visibility.Visible;

            else
                return value == null ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(
            object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture
        )
        {
            // Ignores its input and always returns Collapsed.
            return Visibility.Collapsed;
        }
    }
}
