/*
 * Two WPF value converters turn a bool binding into Visibility, one directly and one inverted, for
 * one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PriveNo
{
    /// <summary>
    /// Converter 布林值對應顯示與隱藏處理區塊
    /// </summary>
    public class Bool_VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // True gives Visible, false Collapsed; null or a non-bool fails the unboxing and
                // falls to Collapsed.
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

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Only one-way use works; a two-way binding throws here when the target value changes.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Converter 布林值對應顯示與隱藏的相反處理區塊
    /// </summary>
    public class Bool_HiddenConverte : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Inverse of Bool_VisibilityConverter, except that null or a non-bool also gives
                // Collapsed, so bad input hides the element in both converters.
                if ((bool)value == false)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            catch (Exception)
            {
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
