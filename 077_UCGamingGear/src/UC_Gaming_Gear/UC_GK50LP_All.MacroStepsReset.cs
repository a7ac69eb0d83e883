/*
 * Converts macros between the device's raw byte grid and the editable step list, and puts the
 * keyboard back to its defaults. ShowMacro reads the 20 rows of 40 bytes in
 * Device_Keyboard_GK50LP_All.MacroData into the shared HookHandle step list and its flat string
 * list. GM30_MacroData writes that step list back into the grid, and both use the same layout of
 * four bytes per step: HID code, action byte, then a two-byte delay. The reset button clears those
 * shared lists and the key highlights, then starts a worker thread that hands the device reset and
 * the rebuild of the name data to the UI dispatcher. The remaining handlers track the Shift key,
 * pause on list selection and scroll the macro list with the mouse wheel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Timers;

using System.Windows.Threading;
using System.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// Interaction logic for UC_GK50LP_All.xaml
    /// </summary>
    public partial class UC_GK50LP_All : UserControl
    {
        #region GK50LP All mouse
        /// <summary>
        /// Releasing either Shift key clears the shared Keyboard_bApplyShift flag; every other key
        /// leaves it as it is.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if((e.Key == Key.LeftShift) || (e.Key == Key.RightShift))
            {
                HookHandle.Keyboard_bApplyShift = false;
            }
        }

        #endregion

        #region GK50LP All Macro
        /// <summary>
        /// Appends one step per filled slot to HookHandle.Keyboard_MacroAllStepList, and four
        /// strings per step (index, instruction, delay, HID code) to Keyboard_myStringLists.
        /// Neither list is cleared here, so any entries already in them stay ahead of the new ones.
        /// </summary>
        private void ShowMacro()
        {
            // Holds the delay read from the previous filled slot; it starts at 0, so the first
            // step always shows a zero delay.
            int tempDelaytime = 0;
            // Counts only filled slots, so step numbers run 1, 2, 3 without gaps even when empty
            // slots lie between steps.
            int tempIndex = 0;

            // Walks 20 rows of ten 4-byte slots, row by row, giving room for up to 200 steps.
            for(int i=0;i<20;i++)
            for (int j = 0; j < 40; j += 4)
            {
                // A first byte of 0x00 or 0xFF marks an empty slot; it is skipped without
                // advancing the index or changing the carried delay.
                if ((DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 0] != 0x00) &&
                        (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 0] != 0xFF))
                {
                    HookHandle.MacroOneStep_Keyboard = new HookHandle.MacroOneStep(0);
                    HookHandle.GK50LPAllHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 0];
                    // 0x5C is read as a release and 0x3C as a press, the same two values
                    // GM30_MacroData writes back.
                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 1] == 0x5C)
                    {
                        HookHandle.Keyboard_KeyString = (TryFindResource("T_String_Release") as string) + " ";
                        HookHandle.Keyboard_IsDown = false;
                    }
                    else if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 1] == 0x3C)
                    {
                        HookHandle.Keyboard_KeyString = (TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Keyboard_IsDown = true;
                    }
                    // The step gets the delay carried from the previous filled slot, not the one
                    // stored in its own slot.
                    HookHandle.MacroOneStep_Keyboard._delaytime = tempDelaytime;
                    tempIndex++;

                    // The key name looked up from the HID code follows the localized Press or
                    // Release word and its trailing space.
                    HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GK50LPAllHIDCode);

                    HookHandle.MacroOneStep_Keyboard.instruction = HookHandle.Keyboard_KeyString;
                    HookHandle.MacroOneStep_Keyboard.index = tempIndex;
                    HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode = HookHandle.GK50LPAllHIDCode;

                    HookHandle.Keyboard_MacroAllStepList.Add(HookHandle.MacroOneStep_Keyboard);
                    HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.index.ToString());
                    HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.instruction);
                    HookHandle.Keyboard_myStringLists.Add(tempDelaytime.ToString());
                    HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode.ToString());

                    // This slot's delay bytes belong to the next filled step: low byte plus high
                    // byte times 256, halved. Example: bytes 0x58 and 0x02 give 88 + 512 = 600, so
                    // the next step shows 300.
                    tempDelaytime = (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 2] + (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 3] * 256)) / 2;
                    // Dropping the shared reference makes the next step build a fresh object
                    // instead of changing the one just added to the list.
                    HookHandle.MacroOneStep_Keyboard = null;

                }
            }
        }

        /// <summary>
        /// Rebuilds the whole MacroData grid from Keyboard_MacroAllStepList, the reverse of
        /// ShowMacro. Step index n goes to row (n-1)/10, starting at byte ((n-1)%10)*4. Example:
        /// index 12 lands in row 1, bytes 4 to 7.
        /// </summary>
        private void GM30_MacroData()
        {
            for (int i = 0; i < 20; i++)
            {
                // Zeroing all 40 bytes of every row first leaves each slot without a step reading
                // as empty (0x00), and leaves the last step's delay bytes at zero.
                Array.Clear(DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i], 0, 40);
            }
            // Convert.ToByte throws OverflowException if the list holds more than 255 steps.
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroLength = Convert.ToByte(HookHandle.Keyboard_MacroAllStepList.Count);
            foreach (HookHandle.MacroOneStep item in HookHandle.Keyboard_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[(item.index - 1) / 10][((item.index - 1) % 10) * 4] = item.KeyboardHIDCode;
                // Any instruction containing the localized release word is stored as a release;
                // all other text is stored as a press.
                if (item.instruction.IndexOf(TryFindResource("T_String_Release") as string) > -1)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] = 0x5C;
                }
                else
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] = 0x3C;
                }
                // Rebuilds the delay from the step's two bytes, clamps it to 1..16000 and doubles
                // it, which undoes the halving in ShowMacro. Example: 300 becomes 600, stored as
                // low byte 88 and high byte 2.
                int _delaytime = item.delayHighByte * 256 + item.delayLowByte;
                if (_delaytime == 0)
                {
                    _delaytime = 1;
                }
                if (_delaytime >= 16000)
                {
                    _delaytime = 16000;
                }
                _delaytime = _delaytime * 2;
                // A step's delay is written into bytes 2 and 3 of the previous step's slot, where
                // ShowMacro reads it from. Step 1 has no earlier slot, so its delay is not stored.
                if (item.index > 1)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[(item.index - 2) / 10][2 + ((item.index - 2) % 10) * 4] = Convert.ToByte(_delaytime % 256);
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[(item.index - 2) / 10][3 + ((item.index - 2) % 10) * 4] = Convert.ToByte(_delaytime / 256);
                }
            }
        }

        #endregion

        #region GK50LP All Reset
        /// <summary>
        /// Clears the macro editing state and key highlights on the UI thread, then starts a thread
        /// for the device reset.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            // After a reset the editor is treated as saved, and both shared macro lists are
            // emptied.
            HookHandle.Keyboard_bSaved = true;
            HookHandle.Keyboard_MacroAllStepList.Clear();
            HookHandle.Keyboard_myStringLists.Clear();
            // Zeroes every entry of MacroKeyIndexReal_Array.
            Array.Clear(DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal_Array, 0, DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal_Array.Length);

            selectedKeyIndex = 255;
            // The language picks which key-shape list to clear, and the model picks how many
            // shapes. US and KR share the US list. A fully transparent Fill and Stroke hides the
            // highlight. A model missing from an inner switch clears nothing.
            switch (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language)
            {
                case Class_Keyboard_GK50LP_All.EnumLanguage.US:
                case Class_Keyboard_GK50LP_All.EnumLanguage.KR:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                        case MainWindow.EnumKeyboardType.GK41:
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            // Full-size US/KR models clear 103 shapes; the two TKL models below
                            // clear 86.
                            for (int i = 0; i < 103; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            for (int i = 0; i < 86; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                            break;
                    }
                    break;
                case Class_Keyboard_GK50LP_All.EnumLanguage.EU:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                        case MainWindow.EnumKeyboardType.GK41:
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            // EU clears one more shape than US on each model group: 104 and 87.
                            for (int i = 0; i < 104; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            for (int i = 0; i < 87; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                            break;
                    }

                    break;
                // JP splits its models into four counts: 108, 91 for GK50_LPTKL, 90 for
                // GK50_EliteTKL and 107.
                case Class_Keyboard_GK50LP_All.EnumLanguage.JP:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK41:
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                            for (int i = 0; i < 108; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            for (int i = 0; i < 91; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            for (int i = 0; i < 90; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            for (int i = 0; i < 107; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0x00, 0x00, 0x00));
                            }
                            break;
                    }

                    break;
            }

            SetBorder(true);
            // Recording stays disabled after the reset; nothing shown here turns it back on.
            CheckBox_MacroRecord.IsEnabled = false;
            // The thread does little work itself, because Reset_Illumination sends all of it back
            // to the UI thread.
            Thread_Reset = new Thread(Reset_Illumination);
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Runs the device reset and the rebuild of the name data inside Dispatcher.Invoke, so the
        /// worker waits until the UI thread has finished everything.
        /// </summary>
        private void Reset_Illumination()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Reset_Command();
                bReset = true;
                // ItemsSource is set to null before the arrays change and set again afterwards. A
                // plain array sends no change notifications, and setting the same reference again
                // would not refresh the items.
                ProfileModule.ComboBox_Profile.ItemsSource = null;
                MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
                for (int i = 0; i < DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.ProfileName.Length; i++)
                {
                    // Stored names are emptied, while the display copies get localized defaults
                    // numbered from 1, such as the Profile word followed by 1, 2 and so on.
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.ProfileName[i] = "";
                }
                for (int i = 0; i < DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName[i] = (TryFindResource("T_String_Profile_") as string) + " " + (i + 1).ToString();
                }
                // The stored MacroName_2 and MacroName_3 arrays are indexed by the length of
                // MacroName, and the display arrays below by the length of the display MacroName.
                for (int i = 0; i < DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName[i] = "";
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName_2[i] = "";
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData.MacroName_3[i] = "";
                }
                for (int i = 0; i < DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName.Length; i++)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName[i] = (TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_2[i] = (TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName_3[i] = (TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                }
                // Saves only the stored, emptied names, under the keyboard type's enum name; the
                // display arrays are not saved.
                NameDataManagement.SaveNameData(Convert.ToString(DataCenter._MainWindow.KeyboardType), DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData);
                ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.ProfileName;
                MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeviceNameData_Show.MacroName;
                // The profile is read from the device before the first profile and macro are
                // selected.
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GetProfile();
                ProfileModule.ComboBox_Profile.SelectedIndex = 0;
                // Runs on the UI thread inside Invoke, so the interface stops responding for 100
                // ms between the two selections.
                System.Threading.Thread.Sleep(100);
                MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                // bReset stays true for the whole block, which covers the ItemsSource and
                // SelectedIndex changes above.
                bReset = false;
            }));
        }
        #endregion

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Blocks the UI thread for 200 ms on every selection change in the macro list.
            System.Threading.Thread.Sleep(200);            
        }
        
        /// <summary>
        /// Scrolls sss by the raw wheel delta. A positive delta (wheel pushed away) lowers the
        /// offset. Example: offset 300 and Delta 120 give 180.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            double Volume = ((MouseWheelEventArgs)e).Delta;
            double _ContentVerticalOffset = sss.VerticalOffset;

            sss.ScrollToVerticalOffset(_ContentVerticalOffset - Volume);
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // handledEventsToo is true, so wheel scrolling still works after the list has marked
            // the wheel event as handled.
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
    }
}
