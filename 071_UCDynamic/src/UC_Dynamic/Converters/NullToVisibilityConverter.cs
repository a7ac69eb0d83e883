/*
 * A WPF value converter that maps a null binding value to Collapsed and anything else to Visible;
 * ConvertBack ignores all its arguments and returns Collapsed.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace UC_Dynamic.Converters
{
  public class NullToVisibilityConverter : IValueConverter
  {
    public object Convert(object value,
                        Type targetType,
                        object parameter,
                        CultureInfo culture)
    {
      // Only null collapses the element; an empty string or zero still yields Visible.
      return value == null ? Visibility.Collapsed : Visibility.Visible;
    }

    public object ConvertBack(object value,
                            Type targetType,
                            object parameter,
                            CultureInfo culture)
    {
      // This converter is intended for one-way binding; so just return Visibility.Collapsed
      return Visibility.Collapsed;
    }
  }
}
