/*
 * Value converter that inverts a bool into visibility: true collapses the element and false shows
 * it. A null or non-bool value fails the cast and also yields Collapsed.
 */
using System;

using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace UC_Dynamic
{
    public class Bool_HiddenConverte : IValueConverter
    {
        public object Convert(object value, Type targetType,
     object parameter, CultureInfo culture)
        {
            try
            {
                if ((bool)value == true)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
            catch (Exception)
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Converting back is not supported, so bindings using this must be one-way.
            throw new NotSupportedException();
        }
    }
}
