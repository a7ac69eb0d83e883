/*
 * Hosts the settings panel for the GM60 and GM70 mouse family. On construction it sizes the DPI
 * sliders and layout for the model in DataCenter._MainWindow.MouseType, reads firmware and profile
 * data through Class_Mouse_GM6070 and the shared Device_Mouse_GM6070, and fills the macro and
 * profile lists from per-model files under GearPath. The profile combo box then drives device
 * switching: a new selection sends a light-sync command and a profile switch, then reloads the
 * page. Radio buttons swap between the button page and the sensor page, and the sensor page polls
 * the battery level. Numeric text boxes share key, text, clipboard and right-click filters plus a
 * drawn caret, and hover handlers restyle the mouse diagram paths.
 */
using HidSharp;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;

namespace UC_Gaming_Gear
{
    public partial class UC_GM6070 : UserControl
    {
        private const int WM_INPUT = 0x00FF;

        public UC_GM6070()
        {
            InitializeComponent();
            // The combined DPI slider range depends on the model: 1 to 108 on GM60 and 1 to 180 on
            // each GM70 variant; any other MouseType leaves the slider's XAML range unchanged.
            switch (DataCenter._MainWindow.MouseType)
            {
                case UC_Gaming_Gear.MainWindow.EnumMouseType.GM60:
                    Slider_DPI_All._slider.Minimum = 1;
                    Slider_DPI_All._slider.Maximum = 108;
                    break;
                    
                case UC_Gaming_Gear.MainWindow.EnumMouseType.GM70_ND:
                case UC_Gaming_Gear.MainWindow.EnumMouseType.GM70_NDWL:
                case UC_Gaming_Gear.MainWindow.EnumMouseType.GM70_TI:
                case UC_Gaming_Gear.MainWindow.EnumMouseType.GM70_TIWL:
                    Slider_DPI_All._slider.Minimum = 1;
                    Slider_DPI_All._slider.Maximum = 180;
                    break;
            }

            // The per-axis sliders always get 1 to 180; the layout switch below shows them only
            // for the GM70 variants.
            Slider_DPI_X._slider.Minimum = 1;
            Slider_DPI_X._slider.Maximum = 180;
            Slider_DPI_Y._slider.Minimum = 1;
            Slider_DPI_Y._slider.Maximum = 180;

            // Angle snapping takes ten levels, 0 through 9.
            Slider_AngleSnapping._slider.Minimum = 0;
            Slider_AngleSnapping._slider.Maximum = 9;

            // Runs before the firmware read and profile load that follow, which query the mouse
            // through Device_Mouse_GM6070.
            Class_Mouse_GM6070.processDeviceConnectionChanged(new IntPtr(0x8000), 0);

            // Read_FW_Version fills Version, which the next line appends to the localized firmware
            // label; if the resource key is missing, the lookup gives null and the label shows
            // only the version.
            DataCenter._MainWindow.Device_Mouse_GM6070.Read_FW_Version();

            Label_Version.Text = (TryFindResource("T_String_FWVersion") as string) + DataCenter._MainWindow.Device_Mouse_GM6070.Version;

            ComboBox_Profile.ItemsSource = null;
            LoadDataFromDevice(); // 读取滑鼠Profile

            // GM60 shows only the combined DPI slider in a 120-high grid and hides the battery
            // display, while the GM70 variants add the independent X/Y controls and the battery
            // display in a 320-high grid, moving the combined slider and its min/max labels down
            // to make room.
            switch (DataCenter._MainWindow.MouseType)
            {
                case UC_Gaming_Gear.MainWindow.EnumMouseType.GM60:
                    Mouse_Label.Text = "CLUTCH GM60";

                    DPIAll.Visibility = Visibility.Visible;
                    DPIXY.Visibility = Visibility.Collapsed;
                    CheckBox_IndependentDPI.Visibility = Visibility.Collapsed;
                    TextBlock_IndependentDPI.Visibility = Visibility.Collapsed;
                    Border_IndependentDPI.Visibility = Visibility.Collapsed;

                    grid_DPISetting.Height = 120;

                    Slider_DPI_All.Margin = new Thickness(75, 35, 0, 0);
                    TextBlock_DPI_Min.Margin = new Thickness(30, 35, 0, 0);
                    TextBlock_DPI_Max.Margin = new Thickness(585, 35, 0, 0);

                    Grid_Battery.Visibility = Visibility.Collapsed;

                    break;

                case UC_Gaming_Gear.MainWindow.EnumMouseType.GM70_ND:
                case UC_Gaming_Gear.MainWindow.EnumMouseType.GM70_NDWL:
                case UC_Gaming_Gear.MainWindow.EnumMouseType.GM70_TI:
                case UC_Gaming_Gear.MainWindow.EnumMouseType.GM70_TIWL:
                    // Only the TI and ND variants get the plain name; the WL variants are labelled
                    // Wireless.
                    if (DataCenter._MainWindow.MouseType == UC_Gaming_Gear.MainWindow.EnumMouseType.GM70_TI || DataCenter._MainWindow.MouseType == UC_Gaming_Gear.MainWindow.EnumMouseType.GM70_ND)
                    {
                        Mouse_Label.Text = "CLUTCH GM70";
                    }
                    else
                    {
                        Mouse_Label.Text = "CLUTCH GM70 Wireless";
                    }

                    DPIAll.Visibility = Visibility.Visible;
                    DPIXY.Visibility = Visibility.Visible;
                    CheckBox_IndependentDPI.Visibility = Visibility.Visible;
                    TextBlock_IndependentDPI.Visibility = Visibility.Visible;
                    Border_IndependentDPI.Visibility = Visibility.Visible;

                    grid_DPISetting.Height = 320;

                    Slider_DPI_All.Margin = new Thickness(100, 175, 0, 0);
                    TextBlock_DPI_Min.Margin = new Thickness(30, 180, 0, 0);
                    TextBlock_DPI_Max.Margin = new Thickness(610, 180, 0, 0);

                    Grid_Battery.Visibility = Visibility.Visible;
                    break;
            }

            DirectoryDetect(); // 檢查資料夾是否存在 沒有就創一個
            
            // str is reused as a scratch buffer for the macro line, each macro name and each
            // profile name below.
            string str = "";

            // Macro names are one comma-separated line in GearPath +
            // <MouseType>\<MouseType>_Macro; the enum contributes its name to the path, so GM60
            // reads GearPath + "GM60\GM60_Macro".
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_Macro"))
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_Macro"))
                {
                    // ?? turns an empty file's null line into an empty string, so Split yields a
                    // single empty name rather than failing on null.
                    str = sr.ReadLine() ?? "";
                    sr.Close();
                }

                // If the file has fewer than 20 names, the array is padded with empty names up to
                // 20. If the file is missing, the 20 empty names set in the field are kept.
                List_MacroName = DataCenter.PadNames(str.Split(','), 20);
            }

            // Exactly 20 entries are always added, so combo index i matches macro slot i; a blank
            // name falls back to the localized macro label plus its 1-based number, e.g. slot
            // index 2 shows the label followed by 3.
            ComboBox_MacroStitch.Items.Clear();

            for (int i = 0; i < 20; i++)
            {
                str = List_MacroName[i];

                if (str != "")
                {
                    ComboBox_MacroStitch.Items.Add(str);
                }
                else
                {
                    ComboBox_MacroStitch.Items.Add((TryFindResource("T_String_Macro_") as string) + " " + (i + 1));
                }
            }

            ComboBox_MacroStitch.SelectedIndex = 0;

            ListData.Clear();

            // Profiles are numbered 1 to 5, each name taken from the first line of
            // <MouseType>_Profile<n>; a missing file leaves str empty and the localized profile
            // label plus n is used, so ListData ends with five entries in profile order.
            for (int i = 1; i < 6; i++)
            {
                str = "";

                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_Profile" + i))
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_Profile" + i))
                    {
                        str = sr.ReadLine();
                        sr.Close();
                    }
                }

                if (str != "")
                {
                    ListData.Add(new ComboData { Value = str });
                }
                else
                {
                    ListData.Add(new ComboData { Value = (TryFindResource("T_String_Profile_") as string) + " " + i.ToString() });
                }
            }

            // Copies all 191 bytes of the profile data loaded above into ProfileData_Temp, giving
            // the page a working copy kept separate from ProfileData.
            for (int i = 0; i < 191; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM6070.ProfileData[i];
            }

            // Setting SelectedIndex to the device's current profile can raise SelectionChanged;
            // because Profile already equals that index, the handler skips the device switch and
            // only reloads the UI.
            ComboBox_Profile.ItemsSource = ListData;
            ComboBox_Profile.DisplayMemberPath = "Value";
            ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM6070.Profile;

            // Both combo boxes bind the same ListData, so they show the same five names.
            ComboBox_ProfileNumber.ItemsSource = ListData;
            ComboBox_ProfileNumber.DisplayMemberPath = "Value";

            // Checking these raises their Checked handlers, which open the button page with the
            // first button selected.
            RadioButton_Buttons.IsChecked = true;
            RatioButton_ButtonSetting0.IsChecked = true;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        public void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // Tears the panel down by clearing the main canvas and hiding the pop-up host, then
            // sets DeviceType and MouseType to Error so no model stays selected.
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;

            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;
        }

        /// <summary>
        /// Set when either Shift key goes down in PreviewKeyDown and cleared on release in
        /// PreviewKeyUp; while set, every key is blocked in the numeric text boxes, so Shift+1
        /// cannot enter a symbol.
        /// </summary>
        private bool bPressShift = false;

        private int Zindex_temp = 0;

        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only indexes 0 to 4 are acted on; -1, seen when nothing is selected or the source is
            // cleared, is ignored.
            if ((ComboBox_Profile.SelectedIndex >= 0) && (ComboBox_Profile.SelectedIndex < 5))
            {
                // Any selection in range, even the current profile, cancels macro recording and
                // hides the macro editor before the page reloads.
                CheckBox_MacroRecord.IsChecked = false;
                Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Collapsed;

                // The device is contacted only when the choice differs from the stored Profile:
                // Profile is updated, a model-specific light-sync code goes out through
                // SetMysticLightSync, and setCurrentProfile then switches the mouse.
                if (DataCenter._MainWindow.Device_Mouse_GM6070.Profile != Convert.ToByte(ComboBox_Profile.SelectedIndex))
                {
                    DataCenter._MainWindow.Device_Mouse_GM6070.Profile = Convert.ToByte(ComboBox_Profile.SelectedIndex);

                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.GM60:
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D60");
                            break;

                        case MainWindow.EnumMouseType.GM70_ND:
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7A");
                            break;

                        case MainWindow.EnumMouseType.GM70_NDWL:
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D70");
                            break;

                        case MainWindow.EnumMouseType.GM70_TI:
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7C");
                            break;

                        case MainWindow.EnumMouseType.GM70_TIWL:
                            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0D7B");
                            break;
                    }

                    Class_Mouse_GM6070.setCurrentProfile(DataCenter._MainWindow.Device_Mouse_GM6070.Profile, true);
                }

                // The device read runs first, then the profile-wide controls and then the button
                // controls for the stored ButtonNumber are refreshed.
                LoadDataFromDevice();
                UILoadDataFromProfile();
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM6070.ButtonNumber);

                // If none of the eight button radio buttons is checked after the reload, the first
                // one is checked, so the button page always has a selection.
                if ((RatioButton_ButtonSetting0.IsChecked == false) &&
                    (RatioButton_ButtonSetting1.IsChecked == false) &&
                    (RatioButton_ButtonSetting2.IsChecked == false) &&
                    (RatioButton_ButtonSetting3.IsChecked == false) &&
                    (RatioButton_ButtonSetting4.IsChecked == false) &&
                    (RatioButton_ButtonSetting5.IsChecked == false) &&
                    (RatioButton_ButtonSetting6.IsChecked == false) &&
                    (RatioButton_ButtonSetting7.IsChecked == false))
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                }
            }
        }



        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = true;
            }

            // Allows only top-row digits, numpad digits (also when the IME has processed the key),
            // Backspace, Delete, Left and Right; any other key, Tab and Space included, is
            // swallowed, and so is every key while Shift is held.
            if (bPressShift || !(((e.Key >= Key.D0) && (e.Key <= Key.D9)) || ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9)) || ((e.ImeProcessedKey >= Key.NumPad0) && (e.ImeProcessedKey <= Key.NumPad9)) || (e.Key == Key.Back) || (e.Key == Key.Delete) || (e.Key == Key.Left) || (e.Key == Key.Right)))
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Second filter for text that does not come through the key handler: any composition
            // containing a non-digit is rejected, so "12" passes and "1a" does not.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocks clipboard commands so a paste cannot bring in text that skipped the filters
            // above; copy and cut are blocked as well.
            if ((e.Command == ApplicationCommands.Paste) || (e.Command == ApplicationCommands.Copy) || (e.Command == ApplicationCommands.Cut))
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marks the right-button release handled so it does not reach the text box.
            e.Handled = true;
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Clears the Shift flag when either Shift key is released.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = false;
            }
        }

        private void DirectoryDetect()
        {
            // 檢查資料夾是否存在 沒有就創一個
            if (!Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType))
            {
                // Directory.CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType);
            }
        }

        /// <summary>
        /// Five profile names filled in the constructor; both profile combo boxes use this list as
        /// ItemsSource.
        /// </summary>
        private List<ComboData> ListData = new List<ComboData>();

        /// <summary>
        /// Twenty macro names, all empty until the macro file is read; index i is macro slot i in
        /// ComboBox_MacroStitch.
        /// </summary>
        private string[] List_MacroName = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        private string Reg_LiveUpdateRelease = "";

        /// <summary>
        /// True while a numeric text box has focus; ChangeCaretPos makes the drawn caret visible
        /// only then, and TextBox_LostFocus hides it.
        /// </summary>
        private bool GetTextBoxFocus = false;

        private bool bSelf = false;

        private void RadioButton_Buttons_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Visible;
            Canvas_Sensor.Visibility = Visibility.Collapsed;
            
            Button_Apply.Visibility = Visibility.Visible;
            Sensor_Apply.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;

            // The record checkbox comes back only if the macro editor was left open;
            // RadioButton_Buttons_Unchecked hides it when leaving the page.
            if (Canvas_MacroSetting.Visibility == Visibility.Visible)
            {
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
            }

            // Selector entry 6 brings back the rename button that the sensor page hides.
            if (ComboBox_ActionsSelector.SelectedIndex == 6)
            {
                Button_RenameMacro.Visibility = Visibility.Visible;
            }
        }

        private void RadioButton_Sensor_Checked(object sender, RoutedEventArgs e)
        {
            Canvas_Button.Visibility = Visibility.Collapsed;
            Canvas_Sensor.Visibility = Visibility.Visible;

            Button_Apply.Visibility = Visibility.Collapsed;
            Sensor_Apply.Visibility = Visibility.Visible;
            Macro_Apply.Visibility = Visibility.Collapsed;

            // Switching to the sensor page also hides the macro editor, its border and the rename
            // button.
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Button_RenameMacro.Visibility = Visibility.Collapsed;

            // The loop treats -1 as not ready: after the first call it retries every 100 ms up to
            // ten times on the UI thread, so the page waits at most about one second, and the last
            // value read is shown as is.
            DataCenter._MainWindow.Device_Mouse_GM6070.BatteryLife = Class_Mouse_GM6070.getBatteryLife();

            int i = 0;

            while (DataCenter._MainWindow.Device_Mouse_GM6070.BatteryLife == -1)
            {
                Thread.Sleep(100);
                DataCenter._MainWindow.Device_Mouse_GM6070.BatteryLife = Class_Mouse_GM6070.getBatteryLife();
                i++;

                if (i == 10)
                {
                    break;
                }
            }

            Bar_Battery.Value = DataCenter._MainWindow.Device_Mouse_GM6070.BatteryLife;
            TextBlock_Battery.Text = DataCenter._MainWindow.Device_Mouse_GM6070.BatteryLife + "%";
        }

        private void RadioButton_Buttons_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
        }

        internal void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            // Positions Border_Caret, a caret drawn over the text box. GetRectFromCharacterIndex
            // returns an empty rect with infinite coordinates when the text has no layout yet, so
            // such calls change nothing.
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            if (!double.IsInfinity(Rect_Caret.X) && !double.IsInfinity(Rect_Caret.Y))
            {
                // The caret is repositioned even without focus, but it is made visible only while
                // GetTextBoxFocus is set.
                if (GetTextBoxFocus)
                {
                    if (Border_Caret.Visibility != Visibility.Visible)
                    {
                        Border_Caret.Visibility = Visibility.Visible;
                    }
                }

                // The text box origin is translated into Canvas_PopContent of the shared
                // DataCenter._GM6070 instance, and the caret rect, which is relative to the text
                // box, is added to it. The height shrinks by 8 and the top moves down 4, trimming
                // 4 from each end: a caret rect at (12, 2), 24 high, in a box at (100, 50) gives a
                // margin of (112, 56) and a height of 16.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM6070.Canvas_PopContent);

                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        internal void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        internal void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hidden rather than Collapsed keeps the caret's layout slot; ChangeCaretPos shows it
            // again on the next selection change while a box has focus.
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Scratch values reused by each ChangeCaretPos call.
        /// </summary>
        private Rect Rect_Caret = new Rect();

        private Point Point_Caret = new Point();

        private Thread Thread_Reset;

        /// <summary>
        /// Hover handlers switch the diagram path of an unchecked button to the pre style; a
        /// checked button's path is left alone. The mapping is not in order: settings 0, 1 and 2
        /// use _1, _2 and _3, setting 3 uses _5, 4 uses _4, 5 uses _7, 6 uses _6 and 7 uses _8.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting1_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting2_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting3_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting4_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting5_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
            {
                _7.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting6_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting6.IsChecked == false)
            {
                _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting7_MouseEnter(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting7.IsChecked == false)
            {
                _8.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_pre") as Style;
            }
        }

        /// <summary>
        /// Leave handlers mirror the enter handlers with the same button-to-path mapping, restoring
        /// the default style only for unchecked buttons.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting0.IsChecked == false)
            {
                _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting1_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting1.IsChecked == false)
            {
                _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting2_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting2.IsChecked == false)
            {
                _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting3_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting3.IsChecked == false)
            {
                _5.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting4_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting4.IsChecked == false)
            {
                _4.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting5_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting5.IsChecked == false)
            {
                _7.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting6_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting6.IsChecked == false)
            {
                _6.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        private void GM50_RatioButton_ButtonSetting7_MouseLeave(object sender, MouseEventArgs e)
        {
            if (RatioButton_ButtonSetting7.IsChecked == false)
            {
                _8.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
            }
        }

        /// <summary>
        /// Unchecking a button resets its path to default, because the leave handlers skip the
        /// paths of checked buttons.
        /// </summary>
        private void GM50_RatioButton_ButtonSetting0_Unchecked(object sender, RoutedEventArgs e)
        {
            _1.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting1_Unchecked(object sender, RoutedEventArgs e)
        {
            _2.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        private void GM50_RatioButton_ButtonSetting2_Unchecked(object sender, RoutedEventArgs e)
        {
            _3.Style = TryFindResource("Gaming_Style_Mouse_Path_btn_default") as Style;
        }

        /// <summary>
        /// Wrapper for profile names; the combo boxes display Value through DisplayMemberPath.
        /// </summary>
        public class ComboData
        {
            public string Value { get; set; }
        }
    }
}
