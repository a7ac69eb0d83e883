/*
 * Builds a device tile that shows the given name and picks an icon from the device type, falling
 * back to a match on the name's prefix.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_Device_Connect.xaml
    /// </summary>
    public partial class UC_Device_Connect : UserControl
    {
        public UC_Device_Connect(string data, string type)
        {
            InitializeComponent();

            device_name.Text = data;
            // data must have at least two characters, because Substring(1, 1) throws on anything
            // shorter.
            string LeadingData = data.Substring(1, 1);

            // A match on either the type or the prefix is enough, so type "Other" with the name
            // "CLUTCH X" still gets the mouse icon; if no branch matches, img_device.Source is
            // left unchanged.
            if ((type == "Mouse") || (data.StartsWith("CLUTCH"))) //mouse
            {
                img_device.Source = TryFindResource("PNG_ic_device_mouse") as ImageSource;
            }
            else if ((type == "Keyboard") || (data.StartsWith("VIGOR")))//keyboard
            {
                img_device.Source = TryFindResource("PNG_ic_device_keyboard") as ImageSource;
            }
            else if ((type == "Headset") || (data.StartsWith("IMMERSE")))//headset
            {
                img_device.Source = TryFindResource("PNG_ic_device_headset") as ImageSource;
            }

            // This is checked after the chain, so Monitor wins even over a prefix match, such as a
            // "VIGOR…" name passed with type "Monitor".
            if (type == "Monitor")
            {
                img_device.Source = TryFindResource("PNG_ic_device_monitor") as ImageSource;
            }
        }
    }
}
