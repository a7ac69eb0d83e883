/*
 * Handles the sensor and macro parts of the GM50 mouse settings panel, working on the shared
 * `DataCenter._MainWindow.Device_Mouse_GM50` object and the static `HookHandle` macro lists.
 * `Sensor_Illumination` copies DPI, polling rate, lift distance and angle snapping from the
 * controls into the device object, saves the profile and reports each value through
 * `SendActionToSDK`, with the `TextBox_DPI_KeyUp` handler normalising typed DPI values first.
 * Choosing a macro, or opening the editor, reads that macro's comma-separated files under
 * `GearPath` and lets `ShowMacro` turn the stored 65-byte blocks into steps in
 * `Mouse_MacroAllStepList` and `Mouse_myStringLists`. `GM50_MacroData` (and the older
 * `GM50_MacroData_Old`) later rebuilds the ten `MacroData` rows from that same step list, so the
 * lists must be filled before either builder runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Management;
using System.Threading;
using System.IO;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM50.xaml 的交互逻辑
    /// </summary>
    public partial class UC_GM50 : UserControl
    {
        /// <summary>
        /// Runs on the calling thread only long enough to sleep 100 ms. It then queues the rest on
        /// the UI dispatcher with `BeginInvoke`, so the method returns before any setting is
        /// applied. The queued body normalises the DPI text and slider and stores the result in the
        /// DPI slot chosen by `ComboBox_DPISwitch`. It then writes the device object, saves the
        /// profile, sends one SDK action per setting and finally enables `Canvas_PopContent`.
        /// </summary>
        private void Sensor_Illumination()
        {
            Thread.Sleep(100);
            this.Dispatcher.BeginInvoke(new Action(delegate ()
            {
                // Text that is not a whole number is replaced with the current slider value times
                // 100, so the `Convert.ToInt32` calls below get a parseable string.
                if (!Int32.TryParse(Slider_DPI_All.TextBox_DPI.Text, out _))
                    Slider_DPI_All.TextBox_DPI.Text = (Convert.ToInt32(Slider_DPI_All._slider.Value) * 100).ToString();
                if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 > 72)
                {
                    Slider_DPI_All._slider.Value = 72;
                }
                if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 < 1)
                {
                    Slider_DPI_All._slider.Value = 1;
                }
                // Rounds the typed DPI down to a whole hundred and stores it in slider units. For
                // example, "1650" gives (1650 - 50) / 100 = 16, and the next line writes "1600"
                // back into the text box.
                Slider_DPI_All._slider.Value = (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100) / 100;
                Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();

                // `SelectedIndex` 0 to 4 picks one of the five DPI slots. Any other index,
                // including -1 for no selection, writes no slot.
                if (ComboBox_DPISwitch.SelectedIndex == 0)
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_1 = Convert.ToByte(Slider_DPI_All._slider.Value);
                else if (ComboBox_DPISwitch.SelectedIndex == 1)
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_2 = Convert.ToByte(Slider_DPI_All._slider.Value);
                else if (ComboBox_DPISwitch.SelectedIndex == 2)
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_3 = Convert.ToByte(Slider_DPI_All._slider.Value);
                else if (ComboBox_DPISwitch.SelectedIndex == 3)
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_4 = Convert.ToByte(Slider_DPI_All._slider.Value);
                else if (ComboBox_DPISwitch.SelectedIndex == 4)
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_5 = Convert.ToByte(Slider_DPI_All._slider.Value);

                // Reads the basic and sensor data for the current `Profile`. The lift distance,
                // polling rate, angle snapping and DPI slot are then assigned from the controls
                // again, so the UI values are the last ones written before the `Set_` calls.
                DataCenter._MainWindow.Device_Mouse_GM50.Get_Basic_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
                DataCenter._MainWindow.Device_Mouse_GM50.Get_Sensor_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);

                // The combo indexes are stored as they are. `Convert.ToByte` throws
                // `OverflowException` if an index is -1.
                DataCenter._MainWindow.Device_Mouse_GM50.LiftDistance = Convert.ToByte(ComboBox_LiftDistanceSwitch.SelectedIndex);
                DataCenter._MainWindow.Device_Mouse_GM50.PollingRate = Convert.ToByte(ComboBox_PollingRateSwitch.SelectedIndex);
                if (CheckBox_AngleSnapping.IsChecked == false)
                    DataCenter._MainWindow.Device_Mouse_GM50.AngleSnapping = 0;
                else if (CheckBox_AngleSnapping.IsChecked == true)
                    DataCenter._MainWindow.Device_Mouse_GM50.AngleSnapping = 1;

                // Values under 100 are raised to "100", and the slider becomes 1 because
                // `Convert.ToByte("100") / 100` is 1.
                if (Convert.ToInt64(Slider_DPI_All.TextBox_DPI.Text) < 100)
                {
                    Slider_DPI_All.TextBox_DPI.Text = "100";
                    Slider_DPI_All._slider.Value = Convert.ToByte(Slider_DPI_All.TextBox_DPI.Text) / 100;
                }

                if (ComboBox_DPISwitch.SelectedIndex == 0)
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_1 = Convert.ToByte(Slider_DPI_All._slider.Value);
                else if (ComboBox_DPISwitch.SelectedIndex == 1)
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_2 = Convert.ToByte(Slider_DPI_All._slider.Value);
                else if (ComboBox_DPISwitch.SelectedIndex == 2)
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_3 = Convert.ToByte(Slider_DPI_All._slider.Value);
                else if (ComboBox_DPISwitch.SelectedIndex == 3)
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_4 = Convert.ToByte(Slider_DPI_All._slider.Value);
                else if (ComboBox_DPISwitch.SelectedIndex == 4)
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_5 = Convert.ToByte(Slider_DPI_All._slider.Value);

                // Sensor data is sent first, then basic data, then the profile is saved, all from
                // the fields set just above.
                DataCenter._MainWindow.Device_Mouse_GM50.Set_Sensor_Data();
                DataCenter._MainWindow.Device_Mouse_GM50.Set_Basic_Data();
                DataCenter._MainWindow.Device_Mouse_GM50.Save_Profile_Info();

                // Maps polling index 0 to 3 to the 125, 250, 500 and 1000 actions. Other indexes
                // send nothing.
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM50_125");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM50_250");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM50_500");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM50_1000");
                        break;
                    default:
                        break;
                }
                // Only index 0 (2mm) and index 1 (3mm) report a lift distance.
                switch (ComboBox_LiftDistanceSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM50_2mm");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM50_3mm");
                        break;
                    default:
                        break;
                }
                if (CheckBox_AngleSnapping.IsChecked == true)
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM50_On");
                else
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM50_Off");

                // The DPI action carries the normalised text, for example "Mouse_DPI_GM50_1600".
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM50_" + Slider_DPI_All.TextBox_DPI.Text);

                // Re-enables the pop-up canvas once all writes and SDK actions have run.
                Canvas_PopContent.IsEnabled = true;

            }));
        }

        /// <summary>
        /// An empty box is refilled with "100" on any key release. Only Return validates: the value
        /// is capped at 7200, rounded down to a hundred, raised to at least 100, then pushed into
        /// the slider (in hundreds) and into `Slider_DPI_All.TextBox_DPI`. Text that does not parse
        /// as an integer is left unchanged.
        /// </summary>
        private void TextBox_DPI_KeyUp(object sender, KeyEventArgs e)
        {
            if ((sender as TextBox).Text == "")
            {
                (sender as TextBox).Text = "100";
            }
            if (e.Key == Key.Return)
            {
                int dpi;
                if (Int32.TryParse((sender as TextBox).Text, out dpi))
                {

                    (sender as TextBox).Text = dpi.ToString();
                    if (dpi > 7200)
                    {
                        dpi = 7200;
                        (sender as TextBox).Text = "7200";
                    }
                    // Worked cases: 7350 is capped to 7200 and gives slider 72; 250 becomes 200
                    // and gives slider 2; 50 becomes 0 and is then raised to 100. For -30, C# `%`
                    // keeps the sign, so -30 - (-30) = 0, which is also raised to 100.
                    dpi = dpi - (dpi % 100);
                    if (dpi < 100)
                    {
                        dpi = 100;
                        (sender as TextBox).Text = "100";
                    }
                    // Integer division, so the slider gets whole hundreds. 7200 becomes 72.
                    Slider_DPI_All._slider.Value = dpi / 100;
                    Slider_DPI_All.TextBox_DPI.Text = dpi.ToString();
                }
            }
        }

        private void ComboBox_LiftDistanceSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM50.LiftDistance = Convert.ToByte(ComboBox_LiftDistanceSwitch.SelectedIndex);
        }

        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM50.PollingRate = Convert.ToByte(ComboBox_PollingRateSwitch.SelectedIndex);
        }

        /// <summary>
        /// A three-state `IsChecked` of null matches neither branch and leaves `AngleSnapping`
        /// unchanged.
        /// </summary>
        private void CheckBox_AngleSnapping_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_AngleSnapping.IsChecked == false)
                DataCenter._MainWindow.Device_Mouse_GM50.AngleSnapping = 0;
            else if (CheckBox_AngleSnapping.IsChecked == true)
                DataCenter._MainWindow.Device_Mouse_GM50.AngleSnapping = 1;
        }

        /// <summary>
        /// The combo index is the macro's identity. It becomes `MacroName` as text (for example
        /// "2"), `MacroNumber`, and the value index + 1 stored for the current `ButtonNumber` in
        /// `ButtonMacroList`. The step lists are then cleared and, if the macro's files exist,
        /// refilled through `ShowMacro`.
        /// </summary>
        private void ComboBox_MacroStitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM50.MacroName = ComboBox_MacroStitch.SelectedIndex.ToString();
            DataCenter._MainWindow.Device_Mouse_GM50.MacroNumber = ComboBox_MacroStitch.SelectedIndex;
            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = (byte)(ComboBox_MacroStitch.SelectedIndex + 1);
            // `ListView_MacroSetting` is checked for null because this handler can run before that
            // control exists. In that case the shared lists are not cleared here.
            if (ListView_MacroSetting != null)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            }
            // Holds 650 bytes, which is ten 65-byte blocks: the layout `ShowMacro` indexes and the
            // size of the ten rows `GM50_MacroData` fills.
            byte[] read_delay = new byte[650];
            // The file is `GearPath` + MouseType + "\" + MouseType + "_" + `MacroName`, for
            // example "<MouseType>_2" for the third macro. Nothing is loaded if it is missing.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
            {
                using (StreamReader read_keydelay = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
                {
                    string currentline_keydelay = read_keydelay.ReadLine();
                    string[] keyarray_delay = currentline_keydelay.Split(',');
                    // Only the first line is read. The last split piece is skipped, which matches
                    // a line ending in a comma, the same "value," format `GM50MacroKey` is built
                    // with below.
                    for (int i = 0; i < keyarray_delay.Length - 1; i++)
                    {
                        read_delay[i] = Convert.ToByte(keyarray_delay[i]);
                    }
                    read_keydelay.Close();
                }

                #region 读取roll宏的长度
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
                {
                    using (StreamReader read_macrolweight = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
                    {
                        string currentline_macrolweight = read_macrolweight.ReadLine();
                        string[] line_macrolweight = currentline_macrolweight.Split(',');
                        for (int i = 0; i < line_macrolweight.Length - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] = Convert.ToByte(line_macrolweight[i]);
                        }
                        read_macrolweight.Close();
                    }
                }
                #endregion

                 string[] keydelay_array = new string[50];
                // The key file is read only when the delay file exists, and `ShowMacro` runs only
                // when both exist.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
                {
                    using (StreamReader read_keydelay = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
                    {
                        string currentline_keydelay = read_keydelay.ReadLine();
                        // Overwrites the 50-element placeholder, so the array length is the number
                        // of split pieces, including the trailing empty one.
                        keydelay_array = currentline_keydelay.Split(',');
                        for (int i = 0; i < keydelay_array.Length - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[i] = Convert.ToByte(keydelay_array[i]);
                        }
                        read_keydelay.Close();
                    }
                    // The length passed is key count + 1 because of that trailing piece.
                    // `ShowMacro` stops at `length - 1` steps for this reason.
                    ShowMacro(read_delay, keydelay_array.Length);
                }
            }
        }

        /// <summary>
        /// Builds one `MacroOneStep` per key. Step k (0-based) is read from block k / 5, slot k %
        /// 5, at byte offset 65 * block + 10 * slot. Each step is appended to
        /// `Mouse_MacroAllStepList`, and four strings per step (index, instruction, delay, HID
        /// code) go to `Mouse_myStringLists`. `data` must hold the delay-file bytes and
        /// `ButtonMacroKey` the key codes for the same macro.
        /// </summary>
        private void ShowMacro(byte[] data,int length)
        {
            int index = 0;
            byte[] delay = new byte[100];
            // Runs `length / 5 + 1` blocks of up to five slots and stops adding once `index`
            // reaches `length - 1`. For example, five keys give length 6 and blocks 0 and 1: block
            // 0 adds five steps, and block 1 breaks at once because `index` is 5.
            for (int durtime = 0; durtime <= length / 5; durtime++)
            {
                for (int a = 0; a < 5; a++)
                {
                    if (index == length - 1)
                    {
                        break;
                    }
                    HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                    // A zero pair at offset 12 and 13 of the slot marks a release, and anything
                    // else a press. This matches `GM50_MacroData` writing 0 at offset 12 for
                    // release steps.
                    if (data[65 * durtime + 12 + 10 * a] == 0 && data[65 * durtime + 12 + 10 * a + 1] == 0)
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                        HookHandle.Mouse_isdown = false;
                    }
                    else
                    {
                        HookHandle.Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_isdown = true;
                    }

                    // The key code comes from `ButtonMacroKey` by step order, not from the block
                    // bytes.
                    HookHandle.GM50HIDCode = DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[index];

                    // Saves the slot's delay bytes at offsets 9 and 10. The 100-byte buffer covers
                    // 50 steps, the same as ten blocks of five.
                    delay[index * 2] = data[65 * durtime + 9 + 10 * a];
                    delay[index * 2 + 1] = data[65 * durtime + 9 + 10 * a + 1];
                    // A step's delay is stored in the preceding step's slot, so the first step
                    // gets 0 and step n uses step n-1's pair as low + high * 256. For example,
                    // bytes 44 and 1 give 300.
                    if (index == 0)
                        HookHandle.MacroOneStep_Mouse._delaytime = 0;
                    else if (index > 0)
                        HookHandle.MacroOneStep_Mouse._delaytime = delay[(index - 1) * 2] + delay[(index - 1) * 2 + 1] * 256;

                    // Incremented before `index` is stored, so step numbers start at 1. The `% 5`
                    // row logic in the builders relies on this.
                    index++;
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM50HIDCode);

                    HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                    HookHandle.MacroOneStep_Mouse.index = index;
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM50HIDCode;

                    // Four strings are added per step, which is why the builders take `Count / 4`
                    // as the step count.
                    HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                    HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                    HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                    HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse._delaytime.ToString());
                    HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                    // `MacroOneStep_Mouse` is a shared static slot reused for every step, so it is
                    // cleared once the step has been added.
                    HookHandle.MacroOneStep_Mouse = null;
                }
            }
        }

        //编辑Macro
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            // Sets a white background on the macro canvas only when `UI_Platform` is 2.
            if (DataCenter.PlatformInfo.UI_Platform == 2)
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            // Both lists are emptied before loading, so opening the editor always starts from the
            // files, not from earlier unsaved steps.
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();

            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Visible;
            // The rename panel's Z-index is kept in `Zindex_temp` and the panel is pushed behind
            // the macro canvas.
            Zindex_temp = Canvas.GetZIndex(StackPanel_Rename);
            Canvas.SetZIndex(StackPanel_Rename, -1);

            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;
            // The list view is bound to the static list itself, so later `Add` and `Clear` calls
            // on it are what the view shows.
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

            // Loads the same three files as the selection handler, for the `MacroName` already
            // set, and rebuilds the steps with `ShowMacro`.
            byte[] read_delay = new byte[650];
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
            {
                using (StreamReader read_keydelay = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
                {
                    string currentline_keydelay = read_keydelay.ReadLine();
                    string[] keyarray_delay = currentline_keydelay.Split(',');
                    for (int i = 0; i < keyarray_delay.Length - 1; i++)
                    {
                        read_delay[i] = Convert.ToByte(keyarray_delay[i]);
                    }
                    read_keydelay.Close();
                }

                #region 读取roll宏的长度
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
                {
                    using (StreamReader read_macrolweight = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
                    {
                        string currentline_macrolweight = read_macrolweight.ReadLine();
                        string[] line_macrolweight = currentline_macrolweight.Split(',');
                        for (int i = 0; i < line_macrolweight.Length - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] = Convert.ToByte(line_macrolweight[i]);
                        }
                        read_macrolweight.Close();
                    }
                }
                #endregion

                string[] keydelay_array = new string[50];
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
                {
                    using (StreamReader read_keydelay = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName))
                    {
                        string currentline_keydelay = read_keydelay.ReadLine();
                        keydelay_array = currentline_keydelay.Split(',');
                        for (int i = 0; i < keydelay_array.Length - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[i] = Convert.ToByte(keydelay_array[i]);
                        }
                        read_keydelay.Close();
                    }
                    ShowMacro(read_delay, keydelay_array.Length);
                }
            }
            Button_RenameMacro.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Earlier builder kept alongside `GM50_MacroData`. It fills `MacroData` the same way but
        /// sets modifier bits only for modifier keys in even slots and does not track held
        /// modifiers for later keys.
        /// </summary>
        private void GM50_MacroData_Old()
        {
            // All ten 65-byte rows are zeroed first, so any byte not written below stays 0.
            for (int durtime = 0; durtime < 10; durtime++)
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM50.MacroData[durtime], 0, 65);
            // The step count comes from the four-strings-per-step list and is stored for the
            // current `ButtonNumber`. `Convert.ToByte` throws above 255.
            DataCenter._MainWindow.Device_Mouse_GM50.MacroLength = Convert.ToByte(HookHandle.Mouse_myStringLists.Count / 4);
            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.MacroLength);
            int first = 0;
            int second = 0;
            DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey = "";
            foreach (HookHandle.MacroOneStep item in HookHandle.Mouse_MacroAllStepList)
            {
                // `first` is the row and `second` the slot in it (0 to 4). Byte 5 holds the number
                // of the row's first step (0, 5, 10 …) and byte 7 holds the count of slots filled
                // so far. Each slot spans 10 bytes starting at 8 + slot * 10.
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][5] = Convert.ToByte(first * 5);
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][7] = Convert.ToByte(second + 1);
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][8 + second * 10] = 2;

                // Each step's delay goes into the preceding step's pair. In the same row that is
                // offsets 9 and 10 of the previous slot, and for a row's first slot after step 5
                // it is bytes 49 and 50 of the previous row (slot 4). The first step's delay is
                // never written, and `ShowMacro` reads it as 0.
                if (item.index > 5 && second == 0)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first - 1][49] = item.delayLowByte;
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first - 1][50] = item.delayHighByte;
                }
                else if (second > 0)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][9 + (second - 1) * 10] = item.delayLowByte;
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][10 + (second - 1) * 10] = item.delayHighByte;
                }
                // Release steps are detected by the localized "Release" text in the instruction
                // and get key byte 0. Press steps get their HID code.
                if (item.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][12 + second * 10] = 0;
                else
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][12 + second * 10] = item.MouseHIDCode;

                // Codes 224 to 231 are the USB HID modifier keys (left Ctrl, Shift, Alt, GUI, then
                // the right ones). They map to bits 1 to 128 of the HID modifier byte, here stored
                // at offset 11 of the slot.
                if (Convert.ToInt32(item.MouseHIDCode) >= 224 && Convert.ToInt32(item.MouseHIDCode) <= 231)
                {
                    if (second % 2 == 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][9 + second * 10] = Convert.ToByte(Convert.ToInt32(item.delayLowByte) % 256);
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][10 + second * 10] = Convert.ToByte(Convert.ToInt32(item.delayHighByte) / 256);
                        switch (Convert.ToInt32(item.MouseHIDCode))
                        {
                            case 224: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 1; break;
                            case 225: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 2; break;
                            case 226: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 4; break;
                            case 227: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 8; break;
                            case 228: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 16; break;
                            case 229: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 32; break;
                            case 230: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 64; break;
                            case 231: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 128; break;
                        }
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][19 + second * 10] = DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][9 + second * 10];
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][20 + second * 10] = DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][10 + second * 10];
                    }
                }
                // Builds the comma list with a trailing comma, for example codes 4 and 5 give
                // "4,5,". This is the format the loaders split while skipping the last piece.
                DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey + item.MouseHIDCode.ToString() + ",";
                second += 1;
                // A new row begins after every step whose `index` is a multiple of 5. This assumes
                // indexes run 1, 2, 3 … in list order.
                if (item.index % 5 == 0)
                {
                    second = 0;
                    first += 1;
                }
            }
        }

        /// <summary>
        /// Rebuilds the ten `MacroData` rows from `Mouse_MacroAllStepList` for the current button,
        /// using the same row, slot, delay and key-byte layout as the old builder. It also tracks
        /// which modifiers are held as the steps are walked in order, so a non-modifier key gets
        /// the bit of a held modifier at offset 11 of its slot.
        /// </summary>
        private void GM50_MacroData()
        {
            for (int durtime = 0; durtime < 10; durtime++)
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM50.MacroData[durtime], 0, 65);
            DataCenter._MainWindow.Device_Mouse_GM50.MacroLength = Convert.ToByte(HookHandle.Mouse_myStringLists.Count / 4);

            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.MacroLength);
            int first = 0;
            int second = 0;
            DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey = "";

            foreach (HookHandle.MacroOneStep item in HookHandle.Mouse_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][5] = Convert.ToByte(first * 5);
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][7] = Convert.ToByte(second + 1);
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][8 + second * 10] = 2;

                if (item.index > 5 && second == 0)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first - 1][49] = item.delayLowByte;
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first - 1][50] = item.delayHighByte;
                }
                else if (second > 0)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][9 + (second - 1) * 10] = item.delayLowByte;
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][10 + (second - 1) * 10] = item.delayHighByte;
                }

                if (item.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][12 + second * 10] = 0;
                else
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][12 + second * 10] = item.MouseHIDCode;

                // For a modifier key (HID 224 to 231), a press sets its `…Press` flag and a
                // release clears it. Those flags are fields and are not reset in this method, so
                // their state at entry carries over from earlier calls.
                if (Convert.ToInt32(item.MouseHIDCode) >= 224 && Convert.ToInt32(item.MouseHIDCode) <= 231)
                {
                    switch (Convert.ToInt32(item.MouseHIDCode))
                    {
                        case 224:
                            if(item.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                LeftCtrlPress = false;
                            }else
                            {
                                LeftCtrlPress = true;
                            }
                            break;
                        case 225:
                            if (item.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                LeftShiftPress = false;
                            }else
                            {
                                LeftShiftPress = true;
                            }
                            break;
                        case 226:
                            if (item.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                LeftAltPress = false;
                            }else
                            {
                                LeftAltPress = true;
                            }
                            break;
                        case 227:
                            if (item.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                LeftWinPress = false;
                            }else
                            {
                                LeftWinPress = true;
                            }
                            break;
                        case 228:
                            if (item.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                RightCtrlPress = false;
                            }
                            else
                            {
                                RightCtrlPress = true;
                            }
                            break;
                        case 229:
                            if (item.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                RightShiftPress = false;
                            }
                            else
                            {
                                RightShiftPress = true;
                            }
                            break;
                        case 230:
                            if (item.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                RightAltPress = false;
                            }
                            else
                            {
                                RightAltPress = true;
                            }
                            break;
                        case 231:
                            if (item.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                RightWinPress = false;
                            }
                            else
                            {
                                RightWinPress = true;
                            }
                            break;
                    }
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][9 + second * 10] = Convert.ToByte(Convert.ToInt32(item.delayLowByte) % 256);
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][10 + second * 10] = Convert.ToByte(Convert.ToInt32(item.delayHighByte) / 256);
                    // Left Ctrl, Shift, Alt and Win map to 1, 2, 4 and 8, and the right keys to
                    // 16, 32, 64 and 128, matching the HID modifier byte.
                    switch (Convert.ToInt32(item.MouseHIDCode))
                    {
                        case 224: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 1; break;
                        case 225: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 2; break;
                        case 226: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 4; break;
                        case 227: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 8; break;
                        case 228: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 16; break;
                        case 229: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 32; break;
                        case 230: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 64; break;
                        case 231: DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 128; break;
                    }
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][19 + second * 10] = DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][9 + second * 10];
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][20 + second * 10] = DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][10 + second * 10];
                }
                else
                {
                    // Only one bit is written even when several modifiers are held, chosen in the
                    // order left Ctrl, right Ctrl, left Shift, right Shift, left Alt, right Alt,
                    // left Win, right Win. For example, with left Shift and left Alt held, the
                    // byte is 2. With none held, the byte stays 0 from the clear at the start.
                    if(LeftCtrlPress)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 1;
                    }else if(RightCtrlPress)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 16;
                    }else if (LeftShiftPress)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 2;
                    }else if (RightShiftPress)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 32;
                    }else if (LeftAltPress)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 4;
                    }else if (RightAltPress)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 64;
                    }else if (LeftWinPress)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 8;
                    }else
                    {
                        if(RightWinPress)
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[first][11 + second * 10] = 128;
                    }
                }
                // Same trailing-comma key list as the old builder, read back by the `_MacroKey_`
                // loader.
                DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey + item.MouseHIDCode.ToString() + ",";
                second += 1;
                // Advances to the next row after every fifth step, so ten rows hold at most 50
                // steps, matching the 650-byte buffer `ShowMacro` reads.
                if (item.index % 5 == 0)
                {
                    second = 0;
                    first += 1;
                }
            }
        }
    }
}
