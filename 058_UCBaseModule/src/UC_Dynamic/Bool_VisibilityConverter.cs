/*
 * Value converter mapping true to Visible and false to Collapsed, so a hidden element takes no
 * layout space. A null or non-bool value fails the cast and is caught, giving Collapsed.
 */
using System;

using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace UC_Dynamic
{
    public class Bool_VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
     object parameter, CultureInfo culture)
        {
            try
            {
                
                if ((bool)value == true)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            catch (Exception)
            {              
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Converting back always throws, so use this only in one-way bindings.
            throw new NotSupportedException();
        }
    }
}
