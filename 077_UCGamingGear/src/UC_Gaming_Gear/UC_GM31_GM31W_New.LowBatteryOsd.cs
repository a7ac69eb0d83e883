/*
 * Event handlers and helpers for one settings control: macro renaming, wheel-driven combo boxes
 * and scrolling, the LED sleep pop-up, a spinner animation, and the low-battery OSD (on-screen
 * display) options. The OSD part keeps three numeric time boxes clamped to 5–60 and remembers the
 * last accepted values in the static Showtime fields. It maps the 20–100 opacity slider onto a
 * 51–255 alpha value stored in Transparent. The settings are sent as a command prefix followed by
 * a UTF-8 comma-separated text through CS_CommonAPI.C_Client. Profilechange is set by
 * ResetLowBatteryOSD and cleared by the slider handler, so a reset does not pop up an OSD preview.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_GM31_GM31W_New.xaml
    /// </summary>
    public partial class UC_GM31_GM31W_New : UserControl
    {
        /// <summary>
        /// Last accepted show-time values for the three time boxes, shared by every instance. A
        /// LostFocus handler writes one back when its box is left empty or holds text that cannot
        /// be parsed.
        /// </summary>
        public static int Showtime_30 = 0;
        public static int Showtime_20 = 0;
        public static int Showtime_10 = 0;

        #region ___New Function
        /// <summary>
        /// Saving a macro name happens here, once the rename checkbox is unchecked. Pressing Return
        /// or Tab in the rename box also unchecks it. This handler puts the editor UI back into its
        /// normal state, then stores the name in two lists. DeviceNameData is the list that gets
        /// saved. DeviceNameData_Show is the list the combo box shows.
        /// </summary>
        private void CheckBox_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            CheckBox_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as Style;

            GM31_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Hidden;
            Border_Caret.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;

            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Hidden;
            TextBox_RenameMacro.Visibility = Visibility.Hidden;

            // Read the selection before ItemsSource is cleared below, because clearing it resets
            // SelectedIndex.
            int index = ComboBox_MacroSwitch.SelectedIndex;

            //  is null,empty,white space
            if (string.IsNullOrEmpty(TextBox_RenameMacro.Text) || string.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
            {
                // A blank name falls back to the default label for this slot: the T_String_Macro_
                // resource, a space, and the 1-based slot number. For index 2 that is the resource
                // text followed by " 3".
                string defaultName = this.TryFindResource("T_String_Macro_") as string + " " + (index+1).ToString();
                TextBox_RenameMacro.Text = defaultName; // ← 這裡做實際修改
            }
            // Detaching the source and attaching the same list again makes the combo box rebuild
            // its items, so the new name appears.
            ComboBox_MacroSwitch.ItemsSource = null;

            // Only a name that differs from the default label is saved. A default name is saved as
            // "", while the display list always holds the visible text.
            if (TextBox_RenameMacro.Text != this.TryFindResource("T_String_Macro_") as string + " " + (index + 1).ToString())
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.MacroName[index] = TextBox_RenameMacro.Text;
            }
            else
            {
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData.MacroName[index] = "";
            }
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName[index] = TextBox_RenameMacro.Text;
            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData);
            ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName;
            // Rebinding cleared the selection, so the slot captured earlier is selected again.
            ComboBox_MacroSwitch.SelectedIndex = index;
            TextBox_RenameMacro.Text = "";
            CheckBox_RenameMacro.IsChecked = false;
            UIButtonStringChange();
            Border_Caret.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// When the rename box gains focus, it is loaded with the current display name of the
        /// selected macro.
        /// </summary>
        private void TextBox_RenameMacro_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;

            TextBox_RenameMacro.Text = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.DeviceNameData_Show.MacroName[ComboBox_MacroSwitch.SelectedIndex];
            // Selecting all of the text means the first keystroke replaces the old name instead of
            // appending to it.
            TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);

        }

        /// <summary>
        /// Losing focus only restores the normal editor layout. It does not save. Saving happens in
        /// CheckBox_RenameMacro_Unchecked.
        /// </summary>
        private void TextBox_RenameMacro_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            CheckBox_RenameMacro.Style = this.TryFindResource("Gaming_Style_Button_Profile_Edit") as Style;

            GM31_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Hidden;
            Border_Caret.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;

            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Hidden;
            TextBox_RenameMacro.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Return and Tab end the rename by unchecking the checkbox, and that runs the save in the
        /// Unchecked handler.
        /// </summary>
        private void TextBox_RenameMacro_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                CheckBox_RenameMacro.IsChecked = false;
            }
        }

        #endregion ___New Function

        #region ___Switch Control

        /// <summary>
        /// The mouse wheel steps the combo box selection by one item. Wheel up (positive Delta)
        /// moves to the previous item and wheel down moves to the next, and the index stays within
        /// 0..Count-1. With an empty list both checks fail, so nothing changes. A Delta of zero
        /// also does nothing.
        /// </summary>
        private void ComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentIndex = comboBox.SelectedIndex;
            int maxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                // 向上滾動，減少索引
                if (currentIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                // 向下滾動，增加索引
                if (currentIndex < maxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }

            // 設置為已處理，避免觸發滾動內容
            e.Handled = true;
        }


        #endregion ___Switch Control

        #region __ Old Code

        /// <summary>
        /// Every selection change in the macro list blocks the calling UI thread for 200 ms.
        /// </summary>
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Threading.Thread.Sleep(200);

        }

        /// <summary>
        /// Scrolls the ScrollViewer named sss by the raw wheel Delta. A wheel-up notch of +120
        /// lowers the vertical offset by 120.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            double Delta = ((MouseWheelEventArgs)e).Delta;
            double SV_offset = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(SV_offset - Delta);
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // The last argument, true, means MyMouseWheelH also runs for wheel events that a child
            // control has already marked handled.
            this.sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Pressing Enter sends the raw text of testBox to the device through send() and then
        /// clears the box. ReadFeedbackData is cleared before the send.
        /// </summary>
        private void testBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ReadFeedbackData = false;
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.send(testBox.Text);
                testBox.Text = "";
            }
        }
        #endregion __ Old Code

        #region --- Function ---

        #region ___Assign Delay Time
        /// <summary>
        /// Swaps the style of the "ms" label so it looks selected or unselected along with its
        /// radio button.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected") as Style;
        }

        private void RadioButton_AssignDelayTime_UnChecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor") as Style;
        }
        #endregion ___Assign Delay Time
         
        #region ___Basic Function
        /// <summary>
        /// When bSelf is set, the LED sleep checkbox handlers return without showing anything.
        /// Otherwise they put a localized on or off message into the main window's pop-up and make
        /// it visible.
        /// </summary>
        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
                return;
            DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
                return;
            DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }
        #endregion ___Basic Function

        #region ___Battery protection
        private void CheckBox_LowbatteryOSD_Checked(object sender, RoutedEventArgs e)
        {
            // The extra OSD options are shown only for the GM31W mouse and dongle types. For any
            // other type, checking the box changes nothing here.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
            {
                // Checked/Unchecked can fire while the XAML is still loading, before the named
                // elements below exist, so each one is checked for null first.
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
        }

        /// <summary>
        /// Unchecking hides the OSD option rows and both open panels for every mouse type. The
        /// Checked handler, by contrast, only shows the rows for GM31W devices.
        /// </summary>
        private void CheckBox_LowbatteryOSD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (Textblock_OSDOpacitySetting != null)
            {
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
        /// Limits the time boxes to digits and editing keys. Backspace, Left, Right, keypad digits
        /// and top-row digits without Shift are let through. Every other key, including Delete, Tab
        /// and '.', is swallowed by setting Handled.
        /// </summary>
        private void Timebox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox timebox = sender as TextBox;
            if (e.Key == Key.Back || e.Key == Key.Right || e.Key == Key.Left)
            {
                e.Handled = false;
                return;
            }
            else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                e.Handled = false;
                return;
            }
            else if (e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                if (timebox.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                    return;
                }
                e.Handled = false;
                return;
            }
            else
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Tag works as a two-state toggle. "1" shows the alert panel and switches Tag to "2". Any
        /// other value hides the panel and sets Tag back to "1".
        /// </summary>
        private void Button_OSDAlertSetting_Click(object sender, RoutedEventArgs e)
        {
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
        /// The opacity panel uses the same Tag toggle as the alert button: "1" opens it and sets
        /// "2", anything else closes it and sets "1".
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
        /// Colour shared by all instances. It is set to red when the opacity slider previews the
        /// OSD.
        /// </summary>
        public static System.Drawing.Color _Color = System.Drawing.Color.Gray;
        /// <summary>
        /// Converts a WPF BitmapImage into a GDI+ Bitmap by encoding it as BMP into a memory
        /// stream.
        /// </summary>
        private System.Drawing.Bitmap BitmapImagetoBitmap(BitmapImage bitmapImage)
        {
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                // The stream-backed Bitmap is copied into a second Bitmap. The returned image
                // therefore does not depend on the stream, which is disposed when the using block
                // ends.
                return new System.Drawing.Bitmap(new System.Drawing.Bitmap(outStream));
            }
        }
        /// <summary>
        /// Static list read by the opacity slider. The OSD preview runs only while this list is
        /// empty.
        /// </summary>
        public static List<string> _ListDevice = new List<string>();

        /// <summary>
        /// The slider's minimum effective value is 20. A lower value is raised to 20, which fires
        /// this handler again with 20. When _osd exists and _ListDevice is empty, the handler
        /// previews the OSD at the chosen opacity, unless Profilechange is set by a reset.
        /// </summary>
        private void Slider_OSD_Opacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (Slider_OSD_Opacity.Value < 20)
                {
                    Slider_OSD_Opacity.Value = 20;
                }
                if (_osd != null)
                {
                    if (_ListDevice.Count == 0)
                    {
                        _Color = System.Drawing.Color.Red;
                        image = image_M_OSD;

                        // Slider percentage to alpha, step by step: 20→51, 40→102, 60→153, 80→204,
                        // 100→255 (value × 2.55). Any other value leaves Transparent unchanged.
                        if (Slider_OSD_Opacity.Value == 20)
                        {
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
                        if (!Profilechange)
                        {
                            _osd.Show_New(Transparent, 3000, "Mouse_OSD", 0);
                        }
                    }
                }
                // The flag is cleared on every call, including skipped previews, so only the value
                // change caused by ResetLowBatteryOSD suppresses the preview.
                Profilechange = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("[GM31W Set Low Battery Opacity ERROR!] " + ex.Message);

            }
        }

        /// <summary>
        /// Gathers the low-battery OSD settings from the UI and sends them to the client. Each read
        /// from a control goes through Dispatcher.Invoke so the method also works off the UI
        /// thread. A non-numeric time box makes Convert.ToInt16 throw. The error is then logged and
        /// nothing is sent.
        /// </summary>
        private void SaveLowBatteryOSD()
        {
            try
            {

                this.Dispatcher.Invoke(new Action(() =>
                {
                    OSDOnOff = Convert.ToBoolean(CheckBox_LowbatteryOSD.IsChecked);
                }));
                string profile = "";
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The profile number sent is 1-based: combo index 0 becomes "1".
                    profile = (ComboBox_Profile.SelectedIndex + 1).ToString()
                    ;
                }));
                double sliderValue = 0;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    sliderValue = Slider_OSD_Opacity.Value
                    ;
                }));
                // Uses the same slider-to-alpha mapping as Slider_OSD_Opacity_ValueChanged.
                if (sliderValue == 20)
                {
                    Transparent = 51;
                }
                else if (sliderValue == 40)
                {
                    Transparent = 102;
                }
                else if (sliderValue == 60)
                {
                    Transparent = 153;
                }
                else if (sliderValue == 80)
                {
                    Transparent = 204;
                }
                else if (sliderValue == 100)
                {
                    Transparent = 255;
                }

                // Each time box is clamped to 5–60, both in its text and in its Showtime field,
                // before the values go into the command. For example, "3" becomes "5" and "90"
                // becomes "60".
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (Convert.ToInt16(Timebox_10.Text) < 5)
                    {
                        Timebox_10.Text = "5";
                        Showtime_10 = 5;
                    }
                    else if (Convert.ToInt16(Timebox_10.Text) > 60)
                    {
                        Timebox_10.Text = "60";
                        Showtime_10 = 60;
                    }
                    else
                    {
                        Showtime_10 = Convert.ToInt16(Timebox_10.Text);
                    }

                    if (Convert.ToInt16(Timebox_20.Text) < 5)
                    {
                        Timebox_20.Text = "5";
                        Showtime_20 = 5;
                    }
                    else if (Convert.ToInt16(Timebox_20.Text) > 60)
                    {
                        Timebox_20.Text = "60";
                        Showtime_20 = 60;
                    }
                    else
                    {
                        Showtime_20 = Convert.ToInt16(Timebox_20.Text);
                    }

                    if (Convert.ToInt16(Timebox_30.Text) < 5)
                    {
                        Timebox_30.Text = "5";
                        Showtime_30 = 5;
                    }
                    else if (Convert.ToInt16(Timebox_30.Text) > 60)
                    {
                        Timebox_30.Text = "60";
                        Showtime_30 = 60;
                    }
                    else
                    {
                        Showtime_30 = Convert.ToInt16(Timebox_30.Text);
                    }
                }));

                // When the OSD is on, the payload carries all settings, for example
                // "GM31W,True,2,30,25,20,255". When it is off, only the flag and profile are sent,
                // for example "GM31W,False,2". bool.ToString supplies the capitalised True/False.
                if (OSDOnOff)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        byte[] _Send_Temp = System.Text.Encoding.UTF8.GetBytes("GM31W," + OSDOnOff.ToString() + "," + profile + ","
        + Timebox_10.Text + "," + Timebox_20.Text + "," + Timebox_30.Text + ","
        + Transparent.ToString());


                        byte[] _sendGM31Setting1 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + _Send_Temp.Length];

                        // Builds one buffer: the bytes of CMD_SetLowbatteryTemp first, then the
                        // UTF-8 payload right after them.
                        for (int i = 0; i < _sendGM31Setting1.Length; i++)
                        {
                            _sendGM31Setting1[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length
                                ? DataCenter.CMD_SetLowbatteryTemp[i]
                                : _Send_Temp[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                        }

                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, _sendGM31Setting1);
                    }));

                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        byte[] _Send_Temp = System.Text.Encoding.UTF8.GetBytes("GM31W," + OSDOnOff.ToString() + "," + profile);


                        byte[] _sendGM31Setting1 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + _Send_Temp.Length];

                        for (int i = 0; i < _sendGM31Setting1.Length; i++)
                        {
                            _sendGM31Setting1[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length
                                ? DataCenter.CMD_SetLowbatteryTemp[i]
                                : _Send_Temp[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                        }

                        CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, _sendGM31Setting1);
                    }));
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("[GM31W Set Low Battery ERROR!] " + ex.Message);
            }
        }
        /// <summary>
        /// Restores the low-battery defaults for one profile with two commands. The first sends the
        /// full default set with OSD on (times 30, 25, 20 and alpha 255). The second turns the OSD
        /// off for that profile. After that the UI is reset to match, asynchronously on the
        /// dispatcher.
        /// </summary>
        private void ResetLowBatteryOSD(int Profilenumber)
        {
            try
            {
                //Low battery datetime
                byte[] _sendGM31Setting2 = System.Text.Encoding.UTF8.GetBytes("GM31W,True," + Profilenumber.ToString() + ",30,25,20,255");
                byte[] _sendTosend1 = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + _sendGM31Setting2.Length];
                for (int i = 0; i < _sendTosend1.Length; i++)
                {
                    _sendTosend1[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length
                        ? DataCenter.CMD_SetLowbatteryTemp[i]
                        : _sendGM31Setting2[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }

                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, _sendTosend1);

                //Low battery profile number
                byte[] _sendGM31Setting1 = System.Text.Encoding.UTF8.GetBytes("GM31W,False," + Profilenumber.ToString());
                byte[] _sendTosend = new byte[DataCenter.CMD_SetLowbatteryTemp.Length + _sendGM31Setting1.Length];
                for (int i = 0; i < _sendTosend.Length; i++)
                {
                    _sendTosend[i] = i < DataCenter.CMD_SetLowbatteryTemp.Length
                        ? DataCenter.CMD_SetLowbatteryTemp[i]
                        : _sendGM31Setting1[i - DataCenter.CMD_SetLowbatteryTemp.Length];
                }

                CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, _sendTosend);
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    Timebox_10.Text = "30";
                    Timebox_20.Text = "25";
                    Timebox_30.Text = "20";
                    // Setting Slider.Value to the value it already has raises no ValueChanged
                    // event. Profilechange is therefore set only when the value will really
                    // change. Otherwise the flag would stay set and block the next real preview.
                    if (Slider_OSD_Opacity.Value != 100)
                    {
                        Profilechange = true;
                    }
                    Slider_OSD_Opacity.Value = 100;
                    CheckBox_LowbatteryOSD.IsChecked = false;
                    OSD_Alert_Message.Visibility = Visibility.Hidden;
                    Button_OSDAlertSetting.Tag = "1";
                    OSDOpacity_Popup.Visibility = Visibility.Hidden;
                    Button_OSDOpacitySetting.Tag = "1";
                }));

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("[GM31W Reset Low Battery ERROR!] " + ex.Message);
            }
        }

        /// <summary>
        /// When a time box loses focus, its text is checked and its Showtime field updated. An
        /// empty box gets the last accepted value back. Values below 5 or above 60 are clamped.
        /// Text that is not a number, or that lies outside Int16 range, throws, and the catch
        /// restores the last accepted value.
        /// </summary>
        private void Timebox_30_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_30.Visibility=Visibility.Hidden;
                if (String.IsNullOrEmpty(Timebox_30.Text))
                {
                    Timebox_30.Text = Showtime_30.ToString();
                }
                else if (Convert.ToInt16(Timebox_30.Text) < 5)
                {
                    Timebox_30.Text = "5";
                    Showtime_30 = 5;
                }
                else if (Convert.ToInt16(Timebox_30.Text) > 60)
                {
                    Timebox_30.Text = "60";
                    Showtime_30 = 60;
                }
                else
                {
                    Showtime_30 = Convert.ToInt16(Timebox_30.Text);
                }
            }
            catch
            {
                Timebox_30.Text = Showtime_30.ToString();
            }
        }

        /// <summary>
        /// The time boxes draw their own caret (Caret_30/20/10), shown on focus and hidden on
        /// LostFocus.
        /// </summary>
        private void Timebox_30_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_30.Visibility = Visibility.Visible;
        }

        private void Timebox_30_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_30();
        }

        /// <summary>
        /// Places the custom caret on its Canvas at the position of the text caret.
        /// GetRectFromCharacterIndex returns Rect.Empty, whose coordinates are infinite, when
        /// layout is not ready. Each infinite coordinate is skipped, so the caret keeps its last
        /// position.
        /// </summary>
        private void MoveCustomCaret_30()
        {
            Point CaretPos = Timebox_30.GetRectFromCharacterIndex(Timebox_30.CaretIndex).Location;
            if (!Double.IsInfinity(CaretPos.X))
            {
                Canvas.SetLeft(Caret_30, CaretPos.X);
            }
            if (!Double.IsInfinity(CaretPos.Y))
            {
                Canvas.SetTop(Caret_30, CaretPos.Y);
            }
        }

        /// <summary>
        /// Same check as Timebox_30_LostFocus, applied to the 20 box and Showtime_20.
        /// </summary>
        private void Timebox_20_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_20.Visibility=Visibility.Hidden;
                if (String.IsNullOrEmpty(Timebox_20.Text))
                {
                    Timebox_20.Text = Showtime_20.ToString();
                }
                else if (Convert.ToInt16(Timebox_20.Text) < 5)
                {
                    Timebox_20.Text = "5";
                    Showtime_20 = 5;
                }
                else if (Convert.ToInt16(Timebox_20.Text) > 60)
                {
                    Timebox_20.Text = "60";
                    Showtime_20 = 60;
                }
                else
                {
                    Showtime_20 = Convert.ToInt16(Timebox_20.Text);
                }
            }
            catch
            {
                Timebox_20.Text = Showtime_20.ToString();
            }
        }

        private void Timebox_20_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_20.Visibility = Visibility.Visible;
        }

        private void Timebox_20_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_20();
        }

        /// <summary>
        /// Same caret placement as MoveCustomCaret_30, for the 20 box.
        /// </summary>
        private void MoveCustomCaret_20()
        {
            Point CaretPos = Timebox_20.GetRectFromCharacterIndex(Timebox_20.CaretIndex).Location;
            if (!Double.IsInfinity(CaretPos.X))
            {
                Canvas.SetLeft(Caret_20, CaretPos.X);
            }
            if (!Double.IsInfinity(CaretPos.Y))
            {
                Canvas.SetTop(Caret_20, CaretPos.Y);
            }
        }

        /// <summary>
        /// Same check as Timebox_30_LostFocus, applied to the 10 box and Showtime_10.
        /// </summary>
        private void Timebox_10_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Caret_10.Visibility=Visibility.Hidden;
                if (String.IsNullOrEmpty(Timebox_10.Text))
                {
                    Timebox_10.Text = Showtime_10.ToString();
                }
                else if (Convert.ToInt16(Timebox_10.Text) < 5)
                {
                    Timebox_10.Text = "5";
                    Showtime_10 = 5;
                }
                else if (Convert.ToInt16(Timebox_10.Text) > 60)
                {
                    Timebox_10.Text = "60";
                    Showtime_10 = 60;
                }
                else
                {
                    Showtime_10 = Convert.ToInt16(Timebox_10.Text);
                }
            }
            catch
            {
                Timebox_10.Text = Showtime_10.ToString();
            }
        }

        private void Timebox_10_GotFocus(object sender, RoutedEventArgs e)
        {
            Caret_10.Visibility = Visibility.Visible;
        }

        private void Timebox_10_SelectionChanged(object sender, RoutedEventArgs e)
        {
            MoveCustomCaret_10();
        }

        /// <summary>
        /// Same caret placement as MoveCustomCaret_30, for the 10 box.
        /// </summary>
        private void MoveCustomCaret_10()
        {
            Point CaretPos = Timebox_10.GetRectFromCharacterIndex(Timebox_10.CaretIndex).Location;
            if (!Double.IsInfinity(CaretPos.X))
            {
                Canvas.SetLeft(Caret_10, CaretPos.X);
            }
            if (!Double.IsInfinity(CaretPos.Y))
            {
                Canvas.SetTop(Caret_10, CaretPos.Y);
            }
        }
        #endregion ___Battery protection


        /// <summary>
        /// Runs the loading spinner while the load-image pop-up is shown. When the pop-up is
        /// Visible, SpinStoryboard is loaded and started. When it is Collapsed, the storyboard is
        /// stopped, removed and released. Hidden triggers neither branch.
        /// </summary>
        private void UI_ScanImage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.UI_Popup_LoadImage.Visibility == Visibility.Collapsed)
            {
                storyboard.Stop(this.UI_ScanImage);
                storyboard.Remove(this.UI_ScanImage);
                storyboard = null;
                this.UI_ScanImage.IsEnabled = false;
            }
            else
            {
                if (this.UI_Popup_LoadImage.Visibility == Visibility.Visible)
                {
                    storyboard = (Storyboard)this.FindResource("SpinStoryboard");
                    storyboard.Begin(this.UI_ScanImage);
                    this.UI_ScanImage.IsEnabled = true;
                }
            }
        }

        #region ___ ScrollViewer

        // 泛型靜態方法：往上找第一個型別為 T 的父元素
        private static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // Walks up the visual tree from the parent of child and returns the nearest ancestor
            // of type T, or null if there is none. A failure is logged and also returns null.
            try
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);
                while (parentObject != null)
                {
                    if (parentObject is T parent) return parent;
                    parentObject = VisualTreeHelper.GetParent(parentObject);
                }
                return null;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("FindParent", ex);
                return null;
            }
        }

        /// <summary>
        /// Hands the scroll over to the outer list at the edges of a nested ScrollViewer. As long
        /// as the inner viewer can still move in the wheel direction, it scrolls by itself. At the
        /// top or bottom, the nearest outer ScrollViewer is scrolled instead.
        /// </summary>
        private void sss_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                //父層滾輪事件處理
                if (sender is ScrollViewer scrollViewerTarget)
                {
                    double currentOffset = scrollViewerTarget.VerticalOffset;
                    double maxOffset = scrollViewerTarget.ScrollableHeight;
                    bool isScrollingDown = e.Delta < 0;
                    bool isScrollingUp = e.Delta > 0;

                    // 尚未到達頂部或底部時，交由自身捲動
                    if ((isScrollingDown && currentOffset < maxOffset) || (isScrollingUp && currentOffset > 0))
                    {
                        return;
                    }

                    var parentScrollViewer = FindParent<ScrollViewer>(scrollViewerTarget);
                    if (parentScrollViewer != null)
                    {
                        // The outer viewer moves by a third of Delta in the opposite direction. A
                        // wheel-down Delta of -120 adds 40 to its offset. e.Handled is left unset,
                        // so the inner viewer still receives the event.
                        parentScrollViewer.ScrollToVerticalOffset(parentScrollViewer.VerticalOffset - e.Delta / 3);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("sss_PreviewMouseWheel", ex);
            }
        }
        #endregion

        #endregion --- Function ---
    }
}
