using System;
using System.Windows;
using System.Windows.Data;

namespace UC_Support.Converters
{
    /// <summary>
    /// Converter to convert null to Visibility
    /// Returns Collapsed if value is null, Visible if value is not null
    /// </summary>
    public class NullToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Any non-null value, including an empty string, counts as Visible.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value == null ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// One-way only. Any value maps back to Collapsed.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Visibility.Collapsed;
        }
    }
}
