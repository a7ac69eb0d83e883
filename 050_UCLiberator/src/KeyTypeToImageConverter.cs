/*
 * Picks the device-type icon for a WPF multi-binding. The first bound value is a device-type byte
 * and the second a focus flag, and together they select a focused or normal mouse or keyboard
 * image from the main control's resources. A value count other than two, or a byte that matches
 * neither device type, yields the focused mouse image.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace UC_Liberator
{
    public class KeyTypeToImageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A wrong value count falls back to an image instead of leaving the binding unset.
            if (values.Length != 2)
                return DataCenter._MainUI.Resources["Liberator_PNG_Mouse_foc"];

            // Until the values are a boxed byte and a boxed bool, the binding is left unset.
            if (!(values[0] is byte) || !(values[1] is bool))
                return DependencyProperty.UnsetValue;
            // The byte is compared against Macro_DeviceType values, so 1 selects the mouse images
            // and 2 the keyboard images.
            byte numb = (byte)values[0];
            bool isFocused = (bool)values[1];
            if (isFocused)
            {
                switch (numb)
                {
                    case (byte)UC_Liberator.MainUI.Macro_DeviceType.Mouse:
                        return DataCenter._MainUI.TryFindResource("Liberator_PNG_Mouse_foc");
                    case (byte)UC_Liberator.MainUI.Macro_DeviceType.Keyboard:
                        return DataCenter._MainUI.TryFindResource("Liberator_PNG_Keyboard_foc");
                }
            }
            else
            {
                switch (numb)
                {
                    case (byte)UC_Liberator.MainUI.Macro_DeviceType.Mouse:
                        return DataCenter._MainUI.TryFindResource("Liberator_PNG_Mouse_nor");
                    case (byte)UC_Liberator.MainUI.Macro_DeviceType.Keyboard:
                        return DataCenter._MainUI.TryFindResource("Liberator_PNG_Keyboard_nor");
                }
            }
            return DataCenter._MainUI.Resources["Liberator_PNG_Mouse_foc"];
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way use is supported, and converting back throws.
            throw new NotSupportedException();
        }
    }
}
