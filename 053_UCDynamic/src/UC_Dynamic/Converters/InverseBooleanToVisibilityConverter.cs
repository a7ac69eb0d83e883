/*
 * Two one-way WPF binding converters invert a bool, one into a Visibility and one into a bool. A
 * null or non-bool input falls back to Collapsed or false, and a failed cast's message goes to the
 * console.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UC_Dynamic.Converters
{
    public class InverseBooleanToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type TargetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            try
            {
                // Unboxing a non-bool value throws InvalidCastException here, which the catch
                // turns into Collapsed instead of letting the binding fail.
                bool checkValue = (bool)value;
                if (checkValue == true)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type TargetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            try
            {
                bool checkValue = (bool)value;               
                // A false input yields true, while null, non-bool and true inputs all yield false,
                // so those three cannot be told apart.
                return !checkValue;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
