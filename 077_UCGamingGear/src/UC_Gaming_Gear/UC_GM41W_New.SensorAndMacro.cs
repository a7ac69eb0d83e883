/*
 * Handles the sensor settings and the macro editor for one mouse model inside a WPF partial
 * control. The sensor controls write pending values into the device object held by
 * DataCenter._MainWindow. Sensor_Apply_Click commits the DPI text on the UI thread, then a worker
 * thread sends each setting to the device with pauses and returns to the dispatcher to report the
 * choices as SDK action strings and re-enable the panel. Macros move between three forms: a
 * 360-byte MacroData array of sixty 6-byte records, the step list
 * HookHandle.Mouse_MacroAllStepList bound to the list view, and HookHandle.Mouse_myStringLists
 * holding five strings per step. ShowMacro decodes the bytes into both lists, GM41W_MacroData
 * encodes the step list back into bytes, and the move and delete buttons edit the string list and
 * rebuild the step list from it. Import and export store the byte form as encrypted
 * comma-separated text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM41W_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM41W_New : UserControl
    {
        /// <summary>
        /// Stores the lift-off choice as a pending value: the first list item gives 1, the second
        /// gives 2, and no selection (index -1) gives 0. Nothing reaches the device until
        /// Sensor_Apply_Click.
        /// </summary>
        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.LOD_temp = (byte)(ComboBox_LiftSwitch.SelectedIndex + 1);
        }
        /// <summary>
        /// Angle snapping is kept as a pending flag, 1 when checked and 0 when unchecked;
        /// ApplySensor later reads the check box itself to choose the SDK action.
        /// </summary>
        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.AngleSnap_temp = 1;
        }
        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Mouse_GM41W.AngleSnap_temp = 0;
        }
        /// <summary>
        /// Normalises the DPI text box, moves the slider to match it, and records the result for
        /// the DPI level that is currently active. The slider value is in hundreds of DPI, and the
        /// text box always ends up showing the slider value times 100.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            int _dpiText;
            // Because failed text is replaced with a whole number first, the Convert.ToInt32 calls
            // below always receive digits.
            if (!int.TryParse(DPI_All_SliderValue.Text, out _dpiText))
            {
                DPI_All_SliderValue.Text = ((int)Slider_DPI_All_NEW.Value * 100).ToString();
            }
            if (CheckBox_DPI20000.IsChecked == true)
            {
                // The slider works in steps of 100 DPI. For example, the text 3250 gives 32 and
                // then shows 3200. The upper limit is DPI_200 with the checkbox ticked and DPI_190
                // without it. Non-numeric text is first replaced with the current slider value.
                if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 > DPI_200)
                {
                    Slider_DPI_All_NEW.Value = DPI_200;
                }
                else if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
                else
                {
                    Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
                }
            }
            else
            {
                if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 > DPI_190)
                {
                    Slider_DPI_All_NEW.Value = DPI_190;
                }
                else if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
                else
                {
                    Slider_DPI_All_NEW.Value = Convert.ToInt32(DPI_All_SliderValue.Text) / 100;
                }
            }
            DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value*100).ToString();
            // The new value is copied to the label of each checked DPI level radio button; if none
            // is checked, no label changes.
            if (RadioButton_DPI_1.IsChecked == true)
            {
                Textblock_DPI_1_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_2.IsChecked == true)
            {
                Textblock_DPI_2_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_3.IsChecked == true)
            {
                Textblock_DPI_3_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_4.IsChecked == true)
            {
                Textblock_DPI_4_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_5.IsChecked == true)
            {
                Textblock_DPI_5_ALL.Text = DPI_All_SliderValue.Text;
            }
            // Stores the slider value, still in hundreds, at the slot picked by DpiLevel_temp, so
            // 3200 DPI is kept as 32.
            DataCenter._MainWindow.Device_Mouse_GM41W.DpiIndex_temp[(int)DataCenter._MainWindow.Device_Mouse_GM41W.DpiLevel_temp] = (byte)Slider_DPI_All_NEW.Value;
        }
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            // The panel stays disabled until the dispatcher block in ApplySensor re-enables it,
            // which keeps a second apply from starting while the first is still writing.
            Canvas_PopContent.IsEnabled = false;
            // Runs on the UI thread before the worker starts because it reads and writes controls,
            // and it leaves DpiIndex_temp updated before SetDpi runs.
            ModifyDpiIndex_temp();
            // The device calls are separated by about 1.6 seconds of sleeps in total, so they run
            // on a separate thread to keep the window responsive.
            Thread thread = new Thread(ApplySensor);
            thread.Start();
        }
        /// <summary>
        /// Sends each pending setting to the device in a fixed order, pausing after each call. It
        /// then marshals to the UI thread to report the chosen values as SDK actions, save the
        /// low-battery setting, sync the device and re-enable the panel.
        /// </summary>
        private void ApplySensor()
        {
            // The pauses are 300 ms between calls and 100 ms after the last one.
            DataCenter._MainWindow.Device_Mouse_GM41W.SetDpi();
            Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.SetPollingRate();
            Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.SetAngleSnap();
            Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.SetLOD();
            Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.SetMotionSync();
            Thread.Sleep(300);
            DataCenter._MainWindow.Device_Mouse_GM41W.SetLEDSleepMode();
            Thread.Sleep(100);
            // Invoke is needed because the combo boxes, check boxes and DPI text belong to the UI
            // thread; it also blocks the worker until the block finishes.
            this.Dispatcher.Invoke(() =>
            {
                // Index 0 to 3 maps to 1000, 500, 250 and 125; any other index sends no
                // polling-rate action.
                switch (ComboBox_PollingRateSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_1000");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_500");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_250");
                        break;
                    case 3:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM41Wireless_125");
                        break;
                }
                // The same index drives LOD_temp, so index 0 (LOD 1) reports Low and index 1 (LOD
                // 2) reports High.
                switch (ComboBox_LiftSwitch.SelectedIndex)
                {
                    case 0:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM41Wireless_Low");
                        break;
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM41Wireless_High");
                        break;
                }
                if (CheckBox_AngleSnap.IsChecked == true)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM41Wireless_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM41Wireless_Off");
                }
                // The text was already rounded down to a multiple of 100 by ModifyDpiIndex_temp,
                // so 3250 typed earlier is reported as 3200.
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM41Wireless_" + DPI_All_SliderValue.Text);
                if (CheckBox_MotionSync.IsChecked == true)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM41Wireless_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM41Wireless_Off");
                }
                if (CheckBox_LEDSleepMode.IsChecked == true)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_LEDSleepMode_GM41Wireless_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_LEDSleepMode_GM41Wireless_Off");
                }
                SaveLowBatteryOSD();

                // Only the two listed mouse types get a sync call; any other type skips it.
                switch (DataCenter._MainWindow.MouseType)
                {
                    case MainWindow.EnumMouseType.GM41Wired:
                        DataCenter._MainWindow.SetDeviceSync("0D4B");
                        break;
                    case MainWindow.EnumMouseType.GM41Wireless:
                        DataCenter._MainWindow.SetDeviceSync("0D4C");
                        break;
                }

                // Re-enabled here, at the end of the UI work, rather than on the worker thread.
                Canvas_PopContent.IsEnabled = true;
            });
        }
        //巨集相關-----------------------------
        private void ShowMacro()
        {
            // Picks the key-name table for the current keyboard layout so that GetKeyNameFromHid
            // gives names matching it. A failure is logged, and decoding goes on with whatever
            // table is loaded.
            try
            {
                if (Inputcheck.IsGermanInputLanguage())
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                }
                else if (Inputcheck.IsUKInputLanguage())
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
            // delaytime holds the delay read from the previous record, so the first step always
            // shows 0 and each record's delay is shown on the step after it. modifyKey2 holds the
            // previous mouse-button value.
            int delaytime = 0;
            byte modifyKey2 = 0;
            for (int i = 0; i < 60; i++)
            {
                //巨集編輯器資料
                byte editHead = DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 6];
                byte key = DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 6 + 1];
                byte delayHead = DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 6 + 3];
                byte delayA = DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 6 + 4];
                byte delayB = DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i * 6 + 5];
                bool isMouseButton;

                //端點判斷
                if (editHead != 0x0F && editHead != 0x01 && editHead != 0x81 && editHead != 0x03 && editHead != 0x0E)
                {
                    break;
                }
                // A fresh step object is filled through the shared HookHandle slot and set to null
                // again at the end of each pass.
                HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                // Head 0x01 is a key press and 0x81 is a key release; in both cases byte 1 is a
                // HID key code that is turned into a name below.
                if (editHead == 0x01)
                {

                    HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_isdown = true;
                    isMouseButton = false;
                    HookHandle.GM41WHIDCode = key;
                }
                else if (editHead == 0x81)
                {
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_isdown = false;
                    isMouseButton = false;
                    HookHandle.GM41WHIDCode = key;
                }
                else
                {
                    // For the other heads, byte 1 is compared with the previous button value: a
                    // rise is a press, a fall is a release, and the difference picks the button
                    // name. For example, 0 then 1 gives a press with difference 1, the left
                    // button, and 1 then 0 gives a release of the same button.
                    byte mousekey = 0;
                    if (key > modifyKey2)//按下
                    {
                        HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                        HookHandle.Mouse_isdown = true;
                        mousekey = (byte)(key - modifyKey2);
                    }
                    else if (key < modifyKey2)//放開
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                        HookHandle.Mouse_isdown = false;
                        mousekey = (byte)(modifyKey2 - key);
                    }
                    isMouseButton = true;
                    // The stored code is the whole value from byte 1, not the difference, and it
                    // becomes the reference for the next mouse record.
                    HookHandle.GM41W_MouseButtonCode = key;
                    modifyKey2 = key;
                    // Differences of 1, 2, 4, 8 and 0x10 add a button name. Any other difference,
                    // including 3, adds nothing, leaving only the press or release word.
                    switch (mousekey)
                    {
                        case 0x03:
                            break;
                        case 0x01:
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                            break;
                        case 0x02:
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                            break;
                        case 0x04:
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                            break;
                        case 0x08:
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX1") as string;
                            break;
                        case 0x10:
                            HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX2") as string;
                            break;
                        default:
                            break;
                    }
                }
                if (!isMouseButton)
                {
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM41WHIDCode);
                }
                HookHandle.MacroOneStep_Mouse._delaytime = delaytime;
                HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                HookHandle.MacroOneStep_Mouse.index = i + 1;
                if (isMouseButton)
                {
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41W_MouseButtonCode;
                }
                else
                {
                    HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM41WHIDCode;
                }
                HookHandle.MacroOneStep_Mouse.isMouseButton = isMouseButton;
                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                // Every step adds exactly five strings in this order: index, instruction, delay,
                // isMouseButton and HID code. The move and delete handlers rely on this stride of
                // 5.
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                HookHandle.Mouse_myStringLists.Add(delaytime.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.isMouseButton.ToString());
                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                // The delay read here is used by the next step. Head 0x0E counts in units of 50,
                // so low 4 and high 0 give 200. Head 0x0F counts directly, so low 44 and high 1
                // give 44 + 256 = 300. Any other head keeps the previous delay.
                if (delayHead == 0x0E)
                {
                    delaytime = (delayA + (delayB << 8)) * 50;
                }
                else if (delayHead == 0x0F)
                {
                    delaytime = (delayA + (delayB << 8));
                }
                HookHandle.MacroOneStep_Mouse = null;
            }
        }
        /// <summary>
        /// Opens the macro editor panel, binds the list view to the shared step list and asks the
        /// device for its macro.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            MacroModule.Visibility = System.Windows.Visibility.Collapsed;
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                Canvas_MacroSetting.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            }
            // Both lists are emptied before GetMacro so that the editor starts without rows from
            // an earlier load.
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Collapsed;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            DataCenter._MainWindow.Device_Mouse_GM41W.GetMacro();
        }
        /// <summary>
        /// Encodes Mouse_MacroAllStepList into MacroData and sets GM41WMacroLength, using the same
        /// record layout that ShowMacro decodes.
        /// </summary>
        private void GM41W_MacroData()
        {
            // The whole 360-byte table is zeroed first, so records past the last step have head 0
            // and end decoding in ShowMacro.
            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM41W.MacroData, 0, 360);
            DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;
            // An empty list still produces one record, three zero bytes then three 0xFF bytes,
            // with length 1. Its head 0 makes ShowMacro show no steps.
            if (DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength == 0)
            {
                for (int edit = 0; edit < 6; edit++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[edit] = edit < 3 ? (byte)0x00 : (byte)0xFF;
                }
                DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength++;
            }
            else
            {
                foreach (var eachstep in HookHandle.Mouse_MacroAllStepList)
                {
                    byte editHead;
                    // The delay is built from the step's high and low bytes and capped at 60000;
                    // for example, high 234 and low 96 give 234 × 256 + 96 = 60000.
                    int delayTime = (eachstep.delayHighByte << 8) + eachstep.delayLowByte;
                    if (delayTime > 60000)
                    {
                        delayTime = 60000;
                    }
                    // Mouse-button steps become head 0x03. Key steps are told apart by whether the
                    // instruction text contains the localized press word, giving 0x01 for a press
                    // and 0x81 otherwise.
                    if (eachstep.isMouseButton)
                    {
                        editHead = 0x03;
                    }
                    else if (eachstep.instruction.IndexOf(TryFindResource("T_String_Press") as string) > -1)
                    {
                        editHead = 0x01;
                    }
                    else
                    {
                        editHead = 0x81;
                    }
                    // The record slot comes from the step's 1-based index, so indexes must run
                    // from 1 to n without gaps; an index above 60 falls outside the 360-byte
                    // array.
                    int num = eachstep.index - 1;
                    DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[0 + num * 6] = (byte)editHead;
                    DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[1 + num * 6] = (byte)eachstep.MouseHIDCode;
                    // A step's delay is written into the previous record's bytes 3 to 5 with head
                    // 0x0F, matching ShowMacro, where a record's delay belongs to the step after
                    // it. For step index 2 with 300 ms, bytes 3, 4 and 5 become 0x0F, 44 and 1.
                    // The first step's delay has no earlier record and is dropped.
                    if (num > 0)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[-3 + num * 6] = 0x0f;
                        DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[-2 + num * 6] = (byte)(delayTime & 0xFF);
                        DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[-1 + num * 6] = (byte)(delayTime >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Loads an exported macro file, decrypts it and parses the header and the 360 byte values.
        /// Only when all of them parse does it replace the in-memory macro and rebuild the editor
        /// rows.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            if (dialog.ShowDialog() == true)
            {
                using (FileStream fsRead = File.OpenRead(dialog.FileName))
                {
                    // The whole file is read into memory and decoded as UTF-8 before decryption.
                    byte[] data = new byte[fsRead.Length];
                    fsRead.Read(data, 0, data.Length);
                    try
                    {
                    var value = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                    var dertValue = CryptorEngine.Decrypt(value, true);
                    string[] readText = dertValue.Split(new char[] { ',' });

                    // The decrypted text must be "GM41WIRELESS,length," followed by 360 byte
                    // values, which is the layout Button_Export_Click writes. Fewer fields, or any
                    // value above 255, fail the import with a data error before the macro is cleared.
                    if (readText[0] != "GM41WIRELESS")
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }
                    // Convert.ToByte throws for values above 255 or for non-numbers, which lands
                    // in the catch and shows the data-error message.
                    int length = Convert.ToByte(readText[1]);
                    byte[] macro = new byte[360];
                    for (int i = 0; i < 360; i++)
                    {
                        macro[i] = Convert.ToByte(readText[i+2]);
                    }
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    Array.Clear(DataCenter._MainWindow.Device_Mouse_GM41W.MacroData, 0, 360);
                    // The stored length is taken from the file as it is; ShowMacro itself stops at
                    // the first record with an unknown head, not at this length.
                    DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength = (byte)length;
                    Array.Copy(macro, DataCenter._MainWindow.Device_Mouse_GM41W.MacroData, 360);
                    ShowMacro();
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("Button_Import_Click", ex);
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Encodes the current step list with GM41W_MacroData, then writes "GM41WIRELESS," plus the
        /// length and the 360 byte values, each followed by a comma, as encrypted text. An empty
        /// macro starts "GM41WIRELESS,1,0,0,0,255,255,255,0," and so on.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog sfn = new Microsoft.Win32.SaveFileDialog();
            string ExStr;
            sfn.FileName = "Macro";
            DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroData = "GM41WIRELESS,";
            GM41W_MacroData();
            // The comma after the last value leaves an empty final field when the text is split;
            // Button_Import_Click reads only fields 0 to 361, so that field is ignored.
            DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroData += DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroLength.ToString() + ",";
            for (int i = 0; i < 360; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroData += DataCenter._MainWindow.Device_Mouse_GM41W.MacroData[i].ToString() + ",";
            }
            ExStr = DataCenter._MainWindow.Device_Mouse_GM41W.GM41WMacroData;
            sfn.DefaultExt = ".txt";
            sfn.Filter = "Text documents (.txt)|*.txt";
            // Nothing is written if the dialog is cancelled, although MacroData and GM41WMacroData
            // have already been rebuilt by then.
            if (sfn.ShowDialog() == true)
            {
                // An existing file is made writable and deleted before the write, so a read-only
                // target can still be replaced.
                if (File.Exists(sfn.FileName))
                {
                    File.SetAttributes(sfn.FileName, FileAttributes.Normal);
                    File.Delete(sfn.FileName);
                }
                File.WriteAllText(sfn.FileName, CryptorEngine.Encrypt(ExStr, true));
            }
        }

        /// <summary>
        /// Moves the selected step up one row by swapping its fields with the row above in
        /// Mouse_myStringLists and then rebuilding the step list from the strings.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int selectIndex = ListView_MacroSetting.SelectedIndex;
            if (selectIndex > 0)
            {
                HookHandle.MacroOneStep modifyContent = new HookHandle.MacroOneStep(0);
                // Group k starts at k × 5. Offsets 1 to 4 are swapped and offset 0, the index,
                // stays in place, so numbering remains 1 to n. With selectIndex 2, strings 6 to 9
                // and strings 11 to 14 trade places.
                modifyContent.instruction = HookHandle.Mouse_myStringLists[(selectIndex - 1) * 5 + 1];
                modifyContent._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(selectIndex - 1) * 5 + 2]);
                modifyContent.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[(selectIndex - 1) * 5 + 3]);
                modifyContent.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(selectIndex - 1) * 5 + 4]);
                HookHandle.Mouse_myStringLists[(selectIndex - 1) * 5 + 1] = HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 1];
                HookHandle.Mouse_myStringLists[(selectIndex - 1) * 5 + 2] = HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 2];
                HookHandle.Mouse_myStringLists[(selectIndex - 1) * 5 + 3] = HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 3];
                HookHandle.Mouse_myStringLists[(selectIndex - 1) * 5 + 4] = HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 4];
                HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 1] = modifyContent.instruction;
                HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 2] = modifyContent._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 3] = modifyContent.isMouseButton.ToString();
                HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 4] = modifyContent.MouseHIDCode.ToString();
                HookHandle.Mouse_MacroAllStepList.Clear();
                // Each rebuilt step gets only its index, instruction, delay, button flag and HID
                // code, all read from the strings.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 5)
                {
                    HookHandle.MacroOneStep modifymacro = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(modifymacro);
                    modifymacro.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    modifymacro.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    modifymacro._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    modifymacro.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    modifymacro.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 4]);
                    ListView_MacroSetting.ScrollIntoView(modifymacro);
                }
                ListView_MacroSetting.SelectedIndex = selectIndex - 1;
                // UpdateLayout makes the list generate row containers before ContainerFromIndex is
                // asked for the selected one, which would otherwise return null for a row not yet
                // created.
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // At the top row nothing moves; focus just returns to the first row.
                if (ListView_MacroSetting.SelectedIndex == 0)
                {
                    ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0)).Focus();
                }
            }
        }

        /// <summary>
        /// Mirrors Button_UpLine_Click, swapping the selected row with the one below it instead.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int selectIndex = ListView_MacroSetting.SelectedIndex;
            // The last row cannot move down: with 4 steps (20 strings), only indexes 0 to 2 pass.
            if (selectIndex >= 0 && selectIndex < HookHandle.Mouse_myStringLists.Count / 5 - 1)
            {
                HookHandle.MacroOneStep modifyContent = new HookHandle.MacroOneStep(0);
                modifyContent.instruction = HookHandle.Mouse_myStringLists[(selectIndex + 1) * 5 + 1];
                modifyContent._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(selectIndex + 1) * 5 + 2]);
                modifyContent.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[(selectIndex + 1) * 5 + 3]);
                modifyContent.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(selectIndex + 1) * 5 + 4]);
                HookHandle.Mouse_myStringLists[(selectIndex + 1) * 5 + 1] = HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 1];
                HookHandle.Mouse_myStringLists[(selectIndex + 1) * 5 + 2] = HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 2];
                HookHandle.Mouse_myStringLists[(selectIndex + 1) * 5 + 3] = HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 3];
                HookHandle.Mouse_myStringLists[(selectIndex + 1) * 5 + 4] = HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 4];
                HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 1] = modifyContent.instruction;
                HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 2] = modifyContent._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 3] = modifyContent.isMouseButton.ToString();
                HookHandle.Mouse_myStringLists[(selectIndex) * 5 + 4] = modifyContent.MouseHIDCode.ToString();
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 5)
                {
                    HookHandle.MacroOneStep modifymacro = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(modifymacro);
                    modifymacro.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    modifymacro.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    modifymacro._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    modifymacro.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    modifymacro.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 4]);
                    ListView_MacroSetting.ScrollIntoView(modifymacro);
                }
                ListView_MacroSetting.SelectedIndex = selectIndex + 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // At the last row nothing moves; focus returns to that row.
                if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == (HookHandle.Mouse_MacroAllStepList.Count - 1))
                {
                    ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1)).Focus();
                }
            }
        }

        /// <summary>
        /// Deletes the selected step by shifting each later group of five strings one group
        /// earlier, dropping the last five strings and rebuilding the step list.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int selectIndex = ListView_MacroSetting.SelectedIndex;
            if (selectIndex >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int len = HookHandle.Mouse_myStringLists.Count;
                int i = 0;
                int j = 0;
                int minus = 0;
                // i is the start of the destination group and j the start of the source; on
                // reaching the deleted group, j skips ahead by 5. Only offsets 1 to 4 are copied,
                // so the index strings stay 1 to n-1. With 3 steps and selectIndex 1, i = 0 copies
                // onto itself, i = 5 takes the group at 10, and the loop ends at i = 10.
                while (i < HookHandle.Mouse_myStringLists.Count - (6 - 1))
                {
                    if (i == selectIndex * (6 - 1))
                    {
                        j += 6 - 1;
                    }
                    for (int modify = 1; modify <= 6 - 2; modify++)
                    {
                        HookHandle.Mouse_myStringLists[i + modify] = HookHandle.Mouse_myStringLists[j + modify];
                    }
                    i += 6 - 1;
                    j += 6 - 1;
                    minus++;
                }
                // The last group, now either a duplicate or the deleted row itself, is removed
                // from the end, at positions len-1 down to len-5.
                for (int removeIndex = 1; removeIndex <= (6 - 1); removeIndex++)
                {
                    HookHandle.Mouse_myStringLists.RemoveAt(len - removeIndex);
                }
                for (int i2 = 0; i2 < HookHandle.Mouse_myStringLists.Count; i2 += 5)
                {
                    HookHandle.MacroOneStep modifymacro = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(modifymacro);
                    modifymacro.index = int.Parse(HookHandle.Mouse_myStringLists[i2]);
                    modifymacro.instruction = HookHandle.Mouse_myStringLists[i2 + 1];
                    modifymacro._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i2 + 2]);
                    modifymacro.isMouseButton = bool.Parse(HookHandle.Mouse_myStringLists[i2 + 3]);
                    modifymacro.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i2 + 4]);
                    ListView_MacroSetting.ScrollIntoView(modifymacro);
                }
                // After the last row is deleted, the old index may no longer exist. The else
                // branch handles a selection of -1 by selecting the new last row; with no rows
                // left, Count - 1 is -1 and nothing gets focus.
                ListView_MacroSetting.SelectedIndex = selectIndex;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else
                {
                    if (ListView_MacroSetting.SelectedIndex == -1)
                    {
                        ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                        if (ListView_MacroSetting.SelectedIndex >= 0)
                        {
                            ListView_MacroSetting.UpdateLayout();
                            (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                        }
                    }
                }

            }
        }
    }
}
