/*
 * Handles the scroll-wheel and low-battery OSD parts of the Strike keyboard page: hover
 * highlighting of the scroll-wheel setting shape, saving the two scroll functions to the device,
 * showing and hiding the OSD option controls, filtering keys in time boxes, and previewing OSD
 * opacity. The hover handlers read the keyboard language and type from DataCenter._MainWindow and
 * UI_Platform from DataCenter.PlatformInfo to pick which element set and which colour to paint.
 * Saving sends each scroll's function with SetScrollbutton and then calls Save on the same device
 * object. The opacity slider turns its percent into an alpha value and, unless suppressed by
 * Profilechange or a non-empty _ListDevice, asks _osd to show a preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.IO;
using System.Windows.Interop;
using System.Management;
using System.Drawing;
using System.Reflection;
using System.Diagnostics.Eventing.Reader;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Markup;
using System.Windows.Forms.VisualStyles;
using MessageBox = System.Windows.MessageBox;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using CheckBox = System.Windows.Controls.CheckBox;
using TextBox = System.Windows.Controls.TextBox;
using Point = System.Windows.Point;
using UserControl = System.Windows.Controls.UserControl;
using Color = System.Windows.Media.Color;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : UserControl
    {
        /// <summary>
        /// Static, so one value is shared by every instance of this control; the opacity handler
        /// below sets it to red before each preview.
        /// </summary>
        public static System.Drawing.Color _Color;
        /// <summary>
        /// Static list shared by all instances; the opacity handler shows its preview only while
        /// this list is empty, so any entry suppresses the preview.
        /// </summary>
        public static List<string> _ListDevice;

        /// <summary>
        /// Highlights the scroll-wheel setting on hover: a translucent fill (alpha 30 or 33) with
        /// an opaque stroke, and the same opaque colour on the label, line and circle. Each
        /// language group paints its own element set, and nothing is painted unless the keyboard
        /// type is StrikeGS65 or StrikeGS40.
        /// </summary>
        private void Strike_Pro_RadioButton_Scroll_MouseEnter(object sender, MouseEventArgs e)
        {
            // Any exception is passed with this method's name to ErrorLogMessagePrint, so a failed
            // paint is logged instead of reaching the WPF dispatcher.
            try
            {
                // US and KR share one layout, so both paint the Strike_Pro_RadioButton_Scroll
                // element set.
                if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.US || DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS65 || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS40)
                    {
                        // The colour depends on UI_Platform: 3 and 4 share one colour, 10, 11 and
                        // 12 each have their own, and every other value falls to the last branch.
                        if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                        {
                            // Fill alpha 30 of 255 keeps the shape mostly see-through; MouseLeave
                            // resets it to alpha 0.
                            Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                            Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 10)
                        {
                            Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                            Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                            Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                            Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                            Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 11)
                        {
                            Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                            Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                            Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                            Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                            Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 12)
                        {
                            Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                            Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                            Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                            Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                            Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                        }
                        else
                        {
                            // Default branch for any UI_Platform not listed above, for example 1
                            // or 5.
                            Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                            Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                        }
                    }
                }
                // EU uses the separate Strike_Pro_EU element set, with the same platform-to-colour
                // mapping as the US and KR branch.
                if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS65 || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS40)
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                        {
                            Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                            Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 10)
                        {
                            Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 149, 59, 59));
                            Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                            Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                            Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                            Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 11)
                        {
                            Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 238, 153, 26));
                            Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                            Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                            Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                            Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                        }
                        else if (DataCenter.PlatformInfo.UI_Platform == 12)
                        {
                            Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 232, 81, 151));
                            Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                            Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                            Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                            Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                        }
                        else
                        {
                            Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                            Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                        }
                    }
                }
                // JP has only two colour choices, and its mapping differs from the other
                // languages: platforms 1, 2 and 5 to 8 get the colour the other groups use as
                // their default, and every other platform, including 3 and 4, gets the colour the
                // other groups give to 3 and 4.
                if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP)
                {
                    if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS65 || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS40)
                    {
                        if (DataCenter.PlatformInfo.UI_Platform == 1 || DataCenter.PlatformInfo.UI_Platform == 2 || DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 7 || DataCenter.PlatformInfo.UI_Platform == 8)
                        {
                            // The JP shape is reached through DataCenter._Keyboard_Strike, while
                            // the label, line and circle are this instance's own fields.
                            DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(33, 235, 44, 67));
                            DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                            Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                        }
                        else
                        {
                            DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                            DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                            Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Restores the idle look: transparent fill, black stroke, and grey (85, 94, 107) on label,
        /// line and circle, for the same language and keyboard-type combinations MouseEnter paints.
        /// </summary>
        private void Strike_Pro_RadioButton_Scroll_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // While Canvas_Scroll_Setting is visible, the highlight is kept, so the shape
                // stays marked as long as its settings panel is open.
                if (Canvas_Scroll_Setting.Visibility != Visibility.Visible)
                {
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.US || DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.KR)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS65 || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS40)
                        {
                            // All three branches set the shape through DataCenter._Keyboard_Strike
                            // and the text parts through this instance.
                            DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                            Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                        }
                    }
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.EU)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS65 || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS40)
                        {
                            DataCenter._Keyboard_Strike.Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._Keyboard_Strike.Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                            Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                        }
                    }
                    if (DataCenter._MainWindow.Device_Keyboard_Strike.Language == Class_Keyboard_PELRAVELProtocol.EnumLanguage.JP)
                    {
                        if (DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS65 || DataCenter._MainWindow.KeyboardType == MainWindow.EnumKeyboardType.StrikeGS40)
                        {
                            DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            DataCenter._Keyboard_Strike.Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                            Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Writes both scroll functions to the keyboard and then calls Save, with the default and
        /// save buttons disabled while the calls run.
        /// </summary>
        private void Button_ScrollSettingSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Disabling both buttons first keeps a second click from starting another write
                // before this one finishes.
                Button_M_Scroll_Default.IsEnabled = false;
                Button_ScrollSettingSave.IsEnabled = false;

                // The ComboBox index maps to the function: 0 is Volume, 1 is LEDBrightness and 2
                // is Zoom. Any other index, such as -1 when nothing is selected, sends nothing for
                // that scroll.
                if (ComboBox_ScrollFunction_1.SelectedIndex == 0)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.SetScrollbutton(1, Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.Volume);
                }
                else if (ComboBox_ScrollFunction_1.SelectedIndex == 1)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.SetScrollbutton(1, Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.LEDBrightness);
                }
                else if (ComboBox_ScrollFunction_1.SelectedIndex == 2)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.SetScrollbutton(1, Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.Zoom);
                }
                // Scroll 2 uses the same index mapping with its own ComboBox, so the two scrolls
                // can be set independently, for example 0 and 2 give Volume and Zoom.
                if (ComboBox_ScrollFunction_2.SelectedIndex == 0)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.SetScrollbutton(2, Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.Volume);
                }
                else if (ComboBox_ScrollFunction_2.SelectedIndex == 1)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.SetScrollbutton(2, Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.LEDBrightness);
                }
                else if (ComboBox_ScrollFunction_2.SelectedIndex == 2)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.SetScrollbutton(2, Class_Keyboard_PELRAVELProtocol.EnumScrollFunction.Zoom);
                }
                // Save is called after both SetScrollbutton calls, so it runs once for the pair
                // rather than once per scroll.
                DataCenter._MainWindow.Device_Keyboard_Strike.Save();
                // The buttons are enabled again only on this path, after Save returns.
                Button_M_Scroll_Default.IsEnabled = true;
                Button_ScrollSettingSave.IsEnabled = true;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Shows the opacity and alert setting labels and buttons when low-battery OSD is turned
        /// on.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            // Each element is checked for null because Checked can fire while the XAML is still
            // loading, before later-named elements have been created.
            if (Textblock_OSDOpacitySetting != null)
            {
                Textblock_OSDOpacitySetting.Visibility = Visibility.Visible;
            }
            if (Button_OSDOpacitySetting != null)
            {
                Button_OSDOpacitySetting.Visibility = Visibility.Visible;
            }
            if (Textblock_OSDAlertSetting != null)
            {
                Textblock_OSDAlertSetting.Visibility = Visibility.Visible;
            }
            if (Button_OSDAlertSetting != null)
            {
                Button_OSDAlertSetting.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Hides the same four controls and also both popups, so an open opacity or alert popup
        /// does not stay on screen once OSD is off.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null)
            {
                // Hidden rather than Collapsed keeps the layout space, so the surrounding controls
                // do not shift when the option is toggled.
                Textblock_OSDOpacitySetting.Visibility = Visibility.Hidden;
            }
            if (Button_OSDOpacitySetting != null)
            {
                Button_OSDOpacitySetting.Visibility = Visibility.Hidden;
            }
            if (Textblock_OSDAlertSetting != null)
            {
                Textblock_OSDAlertSetting.Visibility = Visibility.Hidden;
            }
            if (Button_OSDAlertSetting != null)
            {
                Button_OSDAlertSetting.Visibility = Visibility.Hidden;
            }
            if (OSDOpacity_Popup != null)
            {
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
            }
            if (OSD_Alert_Message != null)
            {
                OSD_Alert_Message.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Key filter for time text boxes: setting Handled to true drops the key, and false lets
        /// the TextBox receive it.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox timebox = sender as TextBox;

            // Backspace and the left and right arrows stay allowed so the user can edit what is
            // already typed.
            if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
            {
                e.Handled = false;
                return;
            }
            // Numpad digits are allowed whatever modifiers are held.
            if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
                return;
            }
            // Top-row digit keys are allowed unless Shift is the only modifier held, because Shift
            // turns them into symbols. With Shift plus another modifier, the modifiers no longer
            // equal Shift alone, so the key is let through.
            if (e.Key >= Key.D0 && e.Key <= Key.D9)
            {
                if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
                {
                    e.Handled = true;
                    return;
                }
                if (timebox.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                    return;
                }
                e.Handled = false;
                return;
            }

            // Every other key is dropped, including Delete, Tab, letters and the period key.
            e.Handled = true;
        }

        /// <summary>
        /// Toggles the alert popup, using the button's Tag as its state: "1" means closed and "2"
        /// means open.
        /// </summary>
        private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
        {
            // Tag is compared as the string "1"; any other value, not only "2", takes the else
            // branch, which hides the popup and writes "1".
            if (Button_OSDAlertSetting.Tag.Equals("1"))
            {
                OSD_Alert_Message.Visibility = Visibility.Visible;
                Button_OSDAlertSetting.Tag = "2";
            }
            else
            {
                OSD_Alert_Message.Visibility = Visibility.Hidden;
                Button_OSDAlertSetting.Tag = "1";
            }
        }

        /// <summary>
        /// Same Tag toggle as the alert button, applied to OSDOpacity_Popup: "1" opens it and
        /// stores "2", and anything else closes it and stores "1".
        /// </summary>
        private void Button_OSDOpacitySetting_Click(object sender, RoutedEventArgs e)
        {
            if (Button_OSDOpacitySetting.Tag.Equals("1"))
            {
                OSDOpacity_Popup.Visibility = Visibility.Visible;
                Button_OSDOpacitySetting.Tag = "2";
            }
            else
            {
                OSDOpacity_Popup.Visibility = Visibility.Hidden;
                Button_OSDOpacitySetting.Tag = "1";
            }
        }

        /// <summary>
        /// Converts a WPF BitmapImage to a GDI+ Bitmap by encoding it as BMP into a memory stream
        /// and decoding that stream.
        /// </summary>
        private System.Drawing.Bitmap BitmapImagetoBitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BmpBitmapEncoder encoder = new BmpBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                encoder.Save(ms);
                // A GDI+ Bitmap built from a stream needs the stream kept open for its lifetime.
                // Copying it into a second Bitmap gives an image that stays usable after the using
                // block disposes the stream.
                return new Bitmap(new Bitmap(ms));
            }
        }

        /// <summary>
        /// Clamps the opacity slider to at least 20 and, when allowed, shows an OSD preview at the
        /// matching alpha.
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Slider_OSD_Opacity.Value < 20)
            {
                // Setting Value here changes it, which raises ValueChanged again, so the handler
                // also runs once with the clamped value of 20.
                Slider_OSD_Opacity.Value = 20;
            }

            // The preview needs an _osd instance and an empty _ListDevice. If either condition
            // fails, nothing is shown, but Profilechange is still cleared below.
            if (_osd != null && _ListDevice.Count == 0)
            {
                _Color = System.Drawing.Color.Red;
                //透明度控制
                if (Slider_OSD_Opacity.Value == 20)
                {
                    // Alpha is the percent scaled to 0–255, so 20 gives 20 × 2.55 = 51. Only the
                    // five steps 20, 40, 60, 80 and 100 are matched; any other value, such as 30,
                    // leaves Transparent as it was.
                    Transparent = 51;
                }
                else if (Slider_OSD_Opacity.Value == 40)
                {
                    Transparent = 102;
                }
                else if (Slider_OSD_Opacity.Value == 60)
                {
                    Transparent = 153;
                }
                else if (Slider_OSD_Opacity.Value == 80)
                {
                    Transparent = 204;
                }
                else if (Slider_OSD_Opacity.Value == 100)
                {
                    Transparent = 255;
                }
                // When Profilechange is set, the value change came from loading a profile rather
                // than from the user, so no preview is shown.
                if (!Profilechange)
                {
                    // Show_New receives the alpha computed above together with fixed arguments, so
                    // the percent only reaches the OSD through Transparent.
                    _osd.Show_New(Transparent, 3000, "Keyboard_OSD", 0);
                }
            }
            // Profilechange is cleared after every value change, so setting it suppresses exactly
            // one preview.
            Profilechange = false;
        }
    }
}
