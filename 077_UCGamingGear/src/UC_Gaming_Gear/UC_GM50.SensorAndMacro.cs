/*
 * Turns the GM50 sensor and macro panels into device settings and back. Sensor_Apply_Click queues
 * one UI-thread pass that normalises the DPI text to a multiple of 100, copies DPI, lift distance,
 * polling rate and angle snapping into Device_Mouse_GM50, writes and saves them, and sends one SDK
 * action per setting. Picking a macro or opening the editor reads three comma-separated files
 * under GearPath, and ShowMacro then rebuilds Mouse_MacroAllStepList and Mouse_myStringLists,
 * which hold four strings per step. GM50_MacroData and GM50_MacroData_Old read those two lists
 * back and pack the steps into the ten 65-byte MacroData pages, five step slots per page.
 */
using System;
using System.CodeDom;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using CS_CommonAPI;
using HidSharp;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Application = System.Windows.Application;

namespace UC_Gaming_Gear
{
    public partial class UC_GM50 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Only starts the apply work. Canvas_PopContent stays disabled until the queued UI pass in
        /// Sensor_Illumination reaches its last line.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Stops further clicks on the panel while an apply is pending, so a second apply
            // cannot be queued on top of the first.
            Canvas_PopContent.IsEnabled = false;

            // The Thread_Reset field is replaced on each click. The new thread does nothing but
            // wait and then hand the real work back to the dispatcher.
            Thread_Reset = new Thread(new ThreadStart(Sensor_Illumination));
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }
        /// <summary>
        /// Runs on the worker thread. After a 100 ms pause it queues the whole apply onto the UI
        /// thread with BeginInvoke and returns at once, without waiting for that work to finish.
        /// </summary>
        void Sensor_Illumination()
        {
            Thread.Sleep(100);

            // Every control read and write below has to run here, because WPF controls may only be
            // touched from the thread that owns them.
            Dispatcher.BeginInvoke(new System.Action(() =>
            {

                // Slider units are hundreds of DPI, so 72 stands for 7200 and 1 for 100.
                if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 > 72)
                {

                    Slider_DPI_All._slider.Value = 72;

                }
                if ((Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100) < 1)
                {
                    Slider_DPI_All._slider.Value = 1;
                }

                // Rounds the typed DPI down to a whole hundred and stores it in slider units. This
                // overwrites the clamps just above. For example, 1650 gives (1650 - 50) / 100 =
                // 16. If the text is not a number, Convert throws inside this callback and the
                // rest of the pass does not run.
                Slider_DPI_All._slider.Value = (int)(Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) - (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) % 100)) / 100;
                // Writes the rounded value back into the text box, so 1650 is shown as 1600. The
                // SDK string at the end is built from this text.
                Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
                // Each of the five DPI stages has its own field, and only the stage picked in
                // ComboBox_DPISwitch is changed. Any other index changes none of them.
                if (ComboBox_DPISwitch.SelectedIndex == 0)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_1 = Convert.ToByte(Slider_DPI_All._slider.Value);
                }
                else if (ComboBox_DPISwitch.SelectedIndex == 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_2 = Convert.ToByte(Slider_DPI_All._slider.Value);
                }
                else if (ComboBox_DPISwitch.SelectedIndex == 2)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_3 = Convert.ToByte(Slider_DPI_All._slider.Value);
                }
                else if (ComboBox_DPISwitch.SelectedIndex == 3)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_4 = Convert.ToByte(Slider_DPI_All._slider.Value);
                }
                else if (ComboBox_DPISwitch.SelectedIndex == 4)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_5 = Convert.ToByte(Slider_DPI_All._slider.Value);
                }
                // Runs after the DPI stage has been stored. The stage is therefore assigned a
                // second time further down, before anything is sent.
                DataCenter._MainWindow.Device_Mouse_GM50.Get_Basic_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);
            DataCenter._MainWindow.Device_Mouse_GM50.Get_Sensor_Data(DataCenter._MainWindow.Device_Mouse_GM50.Profile);

                // Both settings are stored as their combo box index, not as a rate or a distance.
                // An index of -1 makes Convert.ToByte throw.
                DataCenter._MainWindow.Device_Mouse_GM50.LiftDistance = Convert.ToByte(ComboBox_LiftDistanceSwitch.SelectedIndex);
                DataCenter._MainWindow.Device_Mouse_GM50.PollingRate = Convert.ToByte(ComboBox_PollingRateSwitch.SelectedIndex);

                // A null IsChecked matches neither branch and leaves AngleSnapping as it was.
                if (CheckBox_AngleSnapping.IsChecked == false)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.AngleSnapping = 0;
                }
                else if (CheckBox_AngleSnapping.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.AngleSnapping = 1;
                }
                // Sets a floor of 100. Here "100" becomes slider value 100 / 100 = 1.
                if (Convert.ToInt64(Slider_DPI_All.TextBox_DPI.Text) < 100)
                {
                    Slider_DPI_All.TextBox_DPI.Text = "100";
                    Slider_DPI_All._slider.Value = (Convert.ToByte(Slider_DPI_All.TextBox_DPI.Text) / 100);
                }
                // Assigned again after the Get_*_Data calls, so that the slider value is the one
                // held when Set_Sensor_Data runs.
                if (ComboBox_DPISwitch.SelectedIndex == 0)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_1 = Convert.ToByte(Slider_DPI_All._slider.Value);
                }
                else if (ComboBox_DPISwitch.SelectedIndex == 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_2 = Convert.ToByte(Slider_DPI_All._slider.Value);
                }
                else if (ComboBox_DPISwitch.SelectedIndex == 2)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_3 = Convert.ToByte(Slider_DPI_All._slider.Value);
                }
                else if (ComboBox_DPISwitch.SelectedIndex == 3)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_4 = Convert.ToByte(Slider_DPI_All._slider.Value);

                }
                else if (ComboBox_DPISwitch.SelectedIndex == 4)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.DPI_5 = Convert.ToByte(Slider_DPI_All._slider.Value);
                }
                // Writes sensor data first, then basic data, then saves the profile. The SDK is
                // told only after the values have been stored.
                DataCenter._MainWindow.Device_Mouse_GM50.Set_Sensor_Data();
                DataCenter._MainWindow.Device_Mouse_GM50.Set_Basic_Data();
                DataCenter._MainWindow.Device_Mouse_GM50.Save_Profile_Info();
                // Index 0 to 3 maps to 125, 250, 500 or 1000, matching the PollingRate byte stored
                // above. Any other index sends no polling-rate action.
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
                // Index 0 sends 2 mm and index 1 sends 3 mm. Other indexes send nothing.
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
                // Unlike the byte assignment above, a null IsChecked falls into the Off branch
                // here.
                if (CheckBox_AngleSnapping.IsChecked == true)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM50_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM50_Off");
                }
                // The rounded text goes straight into the action name, so 1600 sends
                // "Mouse_DPI_GM50_1600".
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM50_" + Slider_DPI_All.TextBox_DPI.Text);
               
                // Reached only if nothing above threw. Otherwise the panel stays disabled.
                Canvas_PopContent.IsEnabled = true;

            }), new object[] { });
        }


        /// <summary>
        /// Normalises the DPI box on key release. An emptied box is refilled with "100" on any key,
        /// while the clamping and rounding run only on Enter.
        /// </summary>
        private void TextBox_DPI_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if ((sender as System.Windows.Controls.TextBox).Text == "")
            {
                (sender as System.Windows.Controls.TextBox).Text = "100";
            }

            int intValue;

            // When the text cannot be parsed, Enter does nothing and the text is left as typed.
            if (e.Key == System.Windows.Input.Key.Enter && int.TryParse((sender as System.Windows.Controls.TextBox).Text, out intValue))
            {
                (sender as System.Windows.Controls.TextBox).Text = intValue.ToString();
                // The 7200 ceiling matches slider value 72 in Sensor_Illumination.
                if (intValue > 7200)
                {
                    intValue = 7200;
                    (sender as System.Windows.Controls.TextBox).Text = "7200";
                }
                // Rounds down to a whole hundred: 1650 becomes 1600. A negative input such as -150
                // gives -150 - (-50) = -100, which the floor below raises to 100.
                intValue = intValue - (intValue % 100);
                // Values under 100, including 50, which rounds to 0, become 100.
                if (intValue < 100)
                {
                    intValue = 100;
                    (sender as System.Windows.Controls.TextBox).Text = "100";
                }
                // With integer division, 1600 becomes slider value 16. The target text box is then
                // set to match, whichever box raised the event.
                Slider_DPI_All._slider.Value = intValue / 100;
                Slider_DPI_All.TextBox_DPI.Text = intValue.ToString();
            }
        }

        /// <summary>
        /// Only stores the index on the device object. Nothing is written or sent until
        /// Sensor_Apply_Click runs.
        /// </summary>
        private void ComboBox_LiftDistanceSwitch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM50.LiftDistance = Convert.ToByte(ComboBox_LiftDistanceSwitch.SelectedIndex);
        }
        /// <summary>
        /// Same as the lift-distance handler. The byte is the combo index, and the rate is chosen
        /// later from that index.
        /// </summary>
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM50.PollingRate = Convert.ToByte(ComboBox_PollingRateSwitch.SelectedIndex);

        }
        /// <summary>
        /// Stores 0 or 1 right away. A null IsChecked leaves the stored value unchanged.
        /// </summary>
        private void CheckBox_AngleSnapping_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_AngleSnapping.IsChecked == false)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.AngleSnapping = 0;
            }
            else if (CheckBox_AngleSnapping.IsChecked == true)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.AngleSnapping = 1;
            }
        }
        /// <summary>
        /// Makes the chosen macro slot current: its index becomes both MacroName and MacroNumber,
        /// and the slot's saved steps are loaded for display.
        /// </summary>
        private void ComboBox_MacroStitch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // MacroName is the index as text, so slot 2 reads files whose names end in "_2".
            DataCenter._MainWindow.Device_Mouse_GM50.MacroName = ComboBox_MacroStitch.SelectedIndex.ToString();
            DataCenter._MainWindow.Device_Mouse_GM50.MacroNumber = ComboBox_MacroStitch.SelectedIndex;
            // Binds the current button to the slot, stored one higher than the combo index, so
            // index 0 is recorded as 1.
            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[(byte)DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = (byte)(ComboBox_MacroStitch.SelectedIndex + 1);

            // The null check lets this handler run while ListView_MacroSetting is not yet
            // assigned. The lists are always cleared before anything is loaded into them.
            if (ListView_MacroSetting != null)
            {
                Mouse_MacroAllStepList.Clear();
                Mouse_myStringLists.Clear();
                ListView_MacroSetting.ItemsSource = Mouse_MacroAllStepList;
            }


            // 650 bytes is ten pages of 65 bytes, the same shape that GM50_MacroData clears and
            // fills.
            Byte[] Macro_data = new Byte[650];

            // The step data file is GearPath + MouseType + "\" + MouseType + "_" + MacroName. If
            // it is missing, nothing is loaded and the list stays empty.
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName) == true)//用檔案記錄
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName + ""))
                {
                    // Only the first line is used. An empty file makes ReadLine return null, and
                    // Split then throws.
                    string[] strLines = sr.ReadLine().Split(',');
                    // The line ends with a comma, so the last split entry is empty and is skipped.
                    // More than 650 values would run past Macro_data.
                    for (int i = 0; i < strLines.Length - 1; i++)
                    {
                        Macro_data[i] = Convert.ToByte(strLines[i]);
                    }
                    sr.Close();
                }
                
                // The shared _MacroLength file holds one length per button and fills
                // ButtonMacroLengthList in the same comma-terminated form.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength") == true)//用檔案記錄
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
                    {
                        string[] strLines = sr.ReadLine().Split(',');
                        for (int i = 0; i < strLines.Length - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] = Convert.ToByte(strLines[i]);
                        }
                        sr.Close();
                    }
                }
                // If the key file is missing, ShowMacro is not called and the list stays empty,
                // even though the data file was read.
                string[] MouseKey = new String[50];
                if ((File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName)) == true)
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName + ""))
                    {
                        // Split replaces the 50-entry default. Its length is one step count plus
                        // the empty trailing entry.
                        MouseKey = sr.ReadLine().Split(',');
                        for (int i = 0; i < (MouseKey.Length) - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[i] = Convert.ToByte(MouseKey[i]);
                        }
                        sr.Close();
                    }
                    // Passes the split length, trailing entry included. ShowMacro stops when its
                    // step counter reaches length - 1.
                    ShowMacro(Macro_data, MouseKey.Length);
                }
            }
        }
        /// <summary>
        /// Rebuilds the step list from packed page bytes together with ButtonMacroKey. Each step is
        /// read from slot j of page i at offset 65 * i + 10 * j, and length is the step count plus
        /// one.
        /// </summary>
        void ShowMacro(byte[] data, int length)
        {
            // Chooses the scan-code table that matches the current keyboard layout, so the key
            // names shown fit that layout. A failure is logged and the table already loaded is
            // used.
            try
            {
                if (Inputcheck.IsGermanInputLanguage() == true)
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                }
                else if (Inputcheck.IsUKInputLanguage() == true)
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                }
                else
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ex);
            }

            int index = 0;//指令計數器從0開始
            // Two bytes per step, so up to 50 steps fit.
            byte[] delaytimes = new byte[100];

            // Runs length / 5 + 1 pages. With length 7 (six steps), page 0 gives steps 1 to 5, and
            // page 1 gives step 6 before the break. The break leaves only the inner loop, so any
            // later page breaks at once.
            for (int i = 0; i <= length / 5; i++)
            {
                int j = 0;
                for (j = 0; j < 5/*每頁5個指令*/; j++)
                {

                    if (index == (length - 1))
                    {
                        break;
                    }
                    MacroOneStep_Mouse = new MacroOneStep(0);


                    // A step is a release when both of its key bytes are zero. The packer writes 0
                    // at offset 12 for releases, which is why the key code is taken from
                    // ButtonMacroKey instead.
                    if (data[65 * i + 12 + 10 * j] == 0 && data[65 * i + 12 + 10 * j + 1] == 0)
                    {
                        Mouse_keyString = (this.TryFindResource("T_String_Release") as string) + " ";
                        Mouse_isdown = false;
                    }
                    else
                    {
                        Mouse_keyString = (this.TryFindResource("T_String_Press") as string) + " ";
                        Mouse_isdown = true;
                    }

                    // Taken from the key list by step position, so a release still shows the name
                    // of the key it lets go.
                    GM50HIDCode = DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[index];

                    // Offsets 9 and 10 of each slot hold the delay before the next step, as
                    // written by GM50_MacroData.
                    delaytimes[index * 2] = data[65 * i + 9 + 10 * j];
                    delaytimes[index * 2 + 1] = data[65 * i + 9 + 10 * j + 1];

                    // The first step has no earlier slot, so its delay is always 0.
                    if (index == 0)
                    {
                        MacroOneStep_Mouse._delaytime = 0;
                    }
                    else if (index > 0)
                    {
                        // Uses the previous step's bytes, low byte first. Low 244 and high 1 give
                        // 244 + 1 * 256 = 500.
                        MacroOneStep_Mouse._delaytime = delaytimes[(index - 1) * 2] + delaytimes[(index - 1) * 2 + 1] * 256;
                    }

                    // Incremented before it is stored, so indexes are 1-based. The packers rely on
                    // this when they change page whenever index % 5 == 0.
                    index = index + 1;
                    Mouse_keyString = Mouse_keyString + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(GM50HIDCode);
                    MacroOneStep_Mouse.instruction = Mouse_keyString;
                    MacroOneStep_Mouse.index = index;
                    MacroOneStep_Mouse.MouseHIDCode = GM50HIDCode;
                    Mouse_MacroAllStepList.Add(MacroOneStep_Mouse);
                    // Adds exactly four strings per step: index, text, delay and HID code.
                    // GM50_MacroData divides the count by 4 to get the step count.
                    Mouse_myStringLists.Add(MacroOneStep_Mouse.index.ToString());
                    Mouse_myStringLists.Add(MacroOneStep_Mouse.instruction);
                    Mouse_myStringLists.Add(MacroOneStep_Mouse._delaytime.ToString());
                    Mouse_myStringLists.Add(MacroOneStep_Mouse.MouseHIDCode.ToString());
                    MacroOneStep_Mouse = null;
                }
            }
        }

        /// <summary>
        /// Opens the macro editor over the panel and fills it with the steps of the macro named in
        /// MacroName, using the same three files as ComboBox_MacroStitch_SelectionChanged.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            }
            Mouse_MacroAllStepList.Clear();
            Mouse_myStringLists.Clear();

            Macro_Apply.Visibility = Visibility.Visible;
            // Swaps the shared apply button for the macro one while the editor is open.
            Button_Apply.Visibility = Visibility.Collapsed;

            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Visible;


            // Saves the rename panel's z-order in Zindex_temp and then sends the panel behind the
            // editor.
            Zindex_temp = System.Windows.Controls.Panel.GetZIndex(StackPanel_Rename);
            System.Windows.Controls.Panel.SetZIndex(StackPanel_Rename, -1);

            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            // The editor always opens in record-with-delay mode.
            RadioButton_RecordDelayTime.IsChecked = true;

            ListView_MacroSetting.ItemsSource = Mouse_MacroAllStepList;

            // The loading below matches ComboBox_MacroStitch_SelectionChanged, including the null
            // ReadLine case and the skipped trailing comma entry.
            Byte[] Macro_data = new Byte[650];

            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName) == true)//用檔案記錄
            {
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName + ""))
                {
                    string[] strLines = sr.ReadLine().Split(',');
                    for (int i = 0; i < strLines.Length - 1; i++)
                    {
                        Macro_data[i] = Convert.ToByte(strLines[i]);
                    }
                    sr.Close();
                }
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength") == true)//用檔案記錄
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
                    {
                        string[] strLines = sr.ReadLine().Split(',');
                        for (int i = 0; i < strLines.Length - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] = Convert.ToByte(strLines[i]);
                        }
                        sr.Close();
                    }
                }
                string[] MouseKey = new String[50];
                if ((File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName)) == true)
                {
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + DataCenter._MainWindow.Device_Mouse_GM50.MacroName + ""))
                    {
                        MouseKey = sr.ReadLine().Split(',');
                        for (int i = 0; i < (MouseKey.Length) - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[i] = Convert.ToByte(MouseKey[i]);
                        }
                        sr.Close();
                    }
                    ShowMacro(Macro_data, MouseKey.Length);
                }
            }
            // Hidden whether or not any macro file was found.
            Button_RenameMacro.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Packs Mouse_MacroAllStepList into MacroData pages of 65 bytes, five 10-byte slots per
        /// page starting at offset 8. Step indexes must run 1, 2, 3 and so on, as ShowMacro assigns
        /// them, because the page changes on each multiple of 5.
        /// </summary>
        private void GM50_MacroData()
        {
            // Clears all ten pages first, so bytes left over from a longer earlier macro are not
            // sent again.
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i], 0, 65);
            }
            // Four strings per step, so 24 entries give a length of 6.
            DataCenter._MainWindow.Device_Mouse_GM50.MacroLength = Convert.ToByte(Mouse_myStringLists.Count / 4);
            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[(byte)DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.MacroLength);
            int MacroPageIndex = 0;
            int MacroOrderListIndex = 0;
            DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey = "";
            foreach (var macro in Mouse_MacroAllStepList)
            {
                // Byte 5 is the position of the page's first step: page 2 gets 10.
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][5] = Convert.ToByte(MacroPageIndex * 5);
                // Byte 7 is rewritten on each step, so it ends up as the number of steps on the
                // page.
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][7] = Convert.ToByte(MacroOrderListIndex + 1);
                // Each used slot gets the value 2 in its first byte.
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][8 + (MacroOrderListIndex) * 10] = 2;
                // A step's delay is written into the previous step's slot, which is where
                // ShowMacro reads it from. The first step on pages after the first uses bytes 49
                // and 50 of the page before, the fifth slot's delay bytes.
                if (macro.index > 5)
                {
                    if (MacroOrderListIndex == 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex - 1][49] = macro.delayLowByte;
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex - 1][50] = macro.delayHighByte;
                    }
                    else if (MacroOrderListIndex > 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][9 + (MacroOrderListIndex - 1) * 10] = macro.delayLowByte;
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][10 + (MacroOrderListIndex - 1) * 10] = macro.delayHighByte;
                    }
                }
                else
                {
                    // The first step overall has no earlier slot, so its delay is dropped.
                    if (MacroOrderListIndex > 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][9 + (MacroOrderListIndex - 1) * 10] = macro.delayLowByte;
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][10 + (MacroOrderListIndex - 1) * 10] = macro.delayHighByte;
                    }
                }
                // Release steps are found by the localised "Release" text in their instruction and
                // store key byte 0.
                if (macro.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][12 + MacroOrderListIndex * 10] = 0;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][12 + MacroOrderListIndex * 10] = macro.MouseHIDCode;
                }

                // HID codes 224 to 231 are the eight modifier keys, and they are handled here only
                // in slots 0, 2 and 4.
                if ((Convert.ToInt32(macro.MouseHIDCode)) >= 224 && (Convert.ToInt32(macro.MouseHIDCode)) <= 231 && (MacroOrderListIndex) % 2 == 0)
                {
                    // Both fields are bytes, so % 256 leaves the low byte unchanged and / 256
                    // gives 0. A delay of 500 (244, 1) is therefore stored as 244 and 0.
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][9 + (MacroOrderListIndex) * 10] = (byte)(Convert.ToInt32(macro.delayLowByte) % 256);
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][10 + (MacroOrderListIndex) * 10] = (byte)(Convert.ToInt32(macro.delayHighByte) / 256);

                    // Byte 11 receives the modifier bit 1 << (code - 224): 224 gives 0x01 and 231
                    // gives 0x80.
                    switch (Convert.ToInt32(macro.MouseHIDCode))
                    {
                        case 224:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x01;//lctrl
                            break;
                        case 225:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x02;//lshift
                            break;
                        case 226:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x04;//lalt
                            break;
                        case 227:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x08;//lWin
                            break;
                        case 228:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x10;//rctrl
                            break;
                        case 229:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x20;//rshift
                            break;
                        case 230:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x40;//ralt
                            break;
                        case 231:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x80;//rWin
                            break;
                        default:
                            break;
                    }

                    // Copies the slot's delay bytes into the next slot's delay position. A
                    // following step may write those bytes again, and the last write is kept.
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][19 + (MacroOrderListIndex) * 10] = DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][9 + (MacroOrderListIndex) * 10];
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][20 + (MacroOrderListIndex) * 10] = DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][10 + (MacroOrderListIndex) * 10];
                }

                // Builds the comma-terminated key list, the same form the readers above expect.
                DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey + macro.MouseHIDCode.ToString() + ",";
                MacroOrderListIndex = MacroOrderListIndex + 1;

                // The step count goes back to 0 and the page advances after steps 5, 10 and so on.
                // More than 50 steps would reach page 10, which MacroData does not have.
                if (macro.index % 5 == 0)
                {
                    MacroOrderListIndex = 0;
                    MacroPageIndex = MacroPageIndex + 1;
                }
            }
        }

        /// <summary>
        /// Same packing as GM50_MacroData, except that modifiers are handled in every slot and the
        /// fields LeftCtrlPress through RightWinPress track which modifiers are held. Those fields
        /// are not reset here, so held state carries over from earlier calls.
        /// </summary>
        void GM50_MacroData_Old()
        {
            for (int i = 0; i < 10; i++)
            {
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i], 0, 65);
            }
            DataCenter._MainWindow.Device_Mouse_GM50.MacroLength = Convert.ToByte(Mouse_myStringLists.Count / 4);
            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[(byte)DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.MacroLength);
            int MacroPageIndex = 0;
            int MacroOrderListIndex = 0;
            DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey = "";
            foreach (var macro in Mouse_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][5] = Convert.ToByte(MacroPageIndex * 5);
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][7] = Convert.ToByte(MacroOrderListIndex + 1);
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][8 + (MacroOrderListIndex) * 10] = 2;
                if (macro.index > 5)
                {
                    if (MacroOrderListIndex == 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex - 1][49] = macro.delayLowByte;
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex - 1][50] = macro.delayHighByte;
                    }
                    else if (MacroOrderListIndex > 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][9 + (MacroOrderListIndex - 1) * 10] = macro.delayLowByte;
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][10 + (MacroOrderListIndex - 1) * 10] = macro.delayHighByte;
                    }
                }
                else
                {
                    if (MacroOrderListIndex > 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][9 + (MacroOrderListIndex - 1) * 10] = macro.delayLowByte;
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][10 + (MacroOrderListIndex - 1) * 10] = macro.delayHighByte;
                    }
                }
                if (macro.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][12 + MacroOrderListIndex * 10] = 0;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][12 + MacroOrderListIndex * 10] = macro.MouseHIDCode;
                }

                // No even-slot condition here: every modifier step writes its delay copy and its
                // bit.
                if ((Convert.ToInt32(macro.MouseHIDCode)) >= 224 && (Convert.ToInt32(macro.MouseHIDCode)) <= 231)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][9 + (MacroOrderListIndex) * 10] = (byte)(Convert.ToInt32(macro.delayLowByte) % 256);
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][10 + (MacroOrderListIndex) * 10] = (byte)(Convert.ToInt32(macro.delayHighByte) / 256);

                    switch (Convert.ToInt32(macro.MouseHIDCode))
                    {
                        case 224:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x01;//lctrl
                            break;
                        case 225:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x02;//lshift
                            break;
                        case 226:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x04;//lalt
                            break;
                        case 227:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x08;//lWin
                            break;
                        case 228:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x10;//rctrl
                            break;
                        case 229:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x20;//rshift
                            break;
                        case 230:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x40;//ralt
                            break;
                        case 231:
                            DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x80;//rWin
                            break;
                    }

                    // A press sets the modifier's flag and a release clears it, judged by the same
                    // localised "Release" text test.
                    switch (Convert.ToInt32(macro.MouseHIDCode))
                    {
                        case 224:
                            if (macro.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                LeftCtrlPress = false;
                            }
                            else
                            {
                                LeftCtrlPress = true;
                            }
                            break;
                        case 225:
                            if (macro.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                LeftShiftPress = false;
                            }
                            else
                            {
                                LeftShiftPress = true;
                            }
                            break;
                        case 226:
                            if (macro.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                LeftAltPress = false;

                            }
                            else
                            {
                                LeftAltPress = true;
                            }
                            break;
                        case 227:
                            if (macro.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                LeftWinPress = false;
                            }
                            else
                            {
                                LeftWinPress = true;
                            }
                            break;
                        case 228:
                            if (macro.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                RightCtrlPress = false;
                            }
                            else
                            {
                                RightCtrlPress = true;
                            }
                            break;
                        case 229:
                            if (macro.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                RightShiftPress = false;
                            }
                            else
                            {
                                RightShiftPress = true;
                            }
                            break;
                        case 230:
                            if (macro.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                RightAltPress = false;
                            }
                            else
                            {
                                RightAltPress = true;
                            }
                            break;
                        case 231:
                            if (macro.instruction.IndexOf(this.TryFindResource("T_String_Release") as string) > -1)
                            {
                                RightWinPress = false;
                            }
                            else
                            {
                                RightWinPress = true;
                            }
                            break;

                    }

                    // Same next-slot delay copy as in GM50_MacroData.
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][19 + (MacroOrderListIndex) * 10] = DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][9 + (MacroOrderListIndex) * 10];
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][20 + (MacroOrderListIndex) * 10] = DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][10 + (MacroOrderListIndex) * 10];
                }
                else if (LeftCtrlPress == true)
                {
                    // For a step that is not a modifier, only the first held modifier is written,
                    // in the order lctrl, rctrl, lshift, rshift, lalt, ralt, lwin, rwin. The bits
                    // are not combined.
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x01;//lctrl
                }
                else if (RightCtrlPress == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x10;//rctrl

                }
                else if (LeftShiftPress == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x02;//lshift
                }
                else if (RightShiftPress == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x20;//rshift

                }
                else if (LeftAltPress == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x04;//lalt

                }
                else if (RightAltPress == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x40;//ralt
                }
                else if (LeftWinPress == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x08;//lwin
                }
                else if (RightWinPress == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM50.MacroData[MacroPageIndex][11 + (MacroOrderListIndex) * 10] = 0x80;//rwin
                }
                // Same comma-terminated key list as in GM50_MacroData.
                DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey = DataCenter._MainWindow.Device_Mouse_GM50.GM50MacroKey + macro.MouseHIDCode.ToString() + ",";
                MacroOrderListIndex = MacroOrderListIndex + 1;

                // Same page change after every fifth step, based on the 1-based step index.
                if (macro.index % 5 == 0)
                {
                    MacroOrderListIndex = 0;
                    MacroPageIndex = MacroPageIndex + 1;
                }
            }
        }
    }
}
