/*
 * One-way binding converter mapping a value to Visibility by its string form; ConvertBack is
 * unsupported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UC_Dynamic
{
    public class StringToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Ordinal, case-sensitive match: "Visible" shows, while "visible" or "Hidden"
                // collapses; a null value throws and the catch returns Visible.
                if (value.ToString() == "Visible")
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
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
