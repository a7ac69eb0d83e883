/*
 * Runs the macro editor and the power settings of the GM31 / GM31W mouse control. A macro is held
 * in Device_Mouse_GM31_GM31W.MacroData as 30 rows of 40 bytes, ten 4-byte steps per row: HID code,
 * action marker, then a two-byte delay. ShowMacro decodes that buffer into the shared HookHandle
 * lists, and GM31_MacroData encodes the list back into the buffer. The lists are a step list bound
 * to ListView_MacroSetting and a flat string list with four entries per step; the move and delete
 * buttons edit the string list and then rebuild the step list from it. Import and export move the
 * buffer through an encrypted comma-separated text file. The power apply runs on a worker thread
 * that reaches every control through the Dispatcher.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Threading;
using Microsoft.Win32;
using System.Text;

namespace UC_Gaming_Gear
{
    public partial class UC_GM31_GM31W_New : UserControl
    {
        /// <summary>
        /// Hides the hover hint that matches the button's Tag and the current mouse type; it
        /// expects the sender to be a Button whose Tag is set. "Sensor" has a wired hint and a
        /// wireless hint, while "Power" has a hint only for the two wireless variants.
        /// </summary>
        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            if (btn.Tag.Equals("Sensor"))
            {
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31)
                    Sensor_Hint.Visibility = Visibility.Hidden;
                else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse || DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                    Sensor_Hint_W.Visibility = Visibility.Hidden;
            }
            else if (btn.Tag.Equals("Power"))
            {
                // The wired GM31 has no branch here, so leaving the Power button hides nothing for
                // it.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Mouse)
                    Power_Hint_W.Visibility = Visibility.Hidden;
                else if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle)
                    Power_Hint_WD.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Shows the loading overlay and disables Canvas_PopContent, then starts ApplyPower on a
        /// new worker thread. ApplyPower is the code that hides the overlay again and re-enables
        /// the canvas. If an earlier apply is still running it is aborted first, so only one worker
        /// writes to the device at a time.
        /// </summary>
        private void POWER_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Power == null)
            {
                Thread_Power = new Thread(new ThreadStart(this.ApplyPower));
                Thread_Power.Start();
            }
            else
            {
                // Abort raises a ThreadAbortException in the old worker; its catch block then
                // leaves the overlay and canvas alone, because the new worker now owns them.
                if (Thread_Power.IsAlive)
                    Thread_Power.Abort();
                Thread_Power = new Thread(new ThreadStart(this.ApplyPower));
                Thread_Power.Start();
            }
        }

        /// <summary>
        /// Worker body for POWER_Apply_Click. It must not touch controls directly, so every read of
        /// the mouse type or a checkbox and every UI update goes through Dispatcher.Invoke. Device
        /// writes run on the worker itself.
        /// </summary>
        private void ApplyPower()
        {
            try
            {
                bool typecheck = false;
                // The mouse type is read on the UI thread and copied into a local, so the branch
                // below can run off that thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    typecheck = DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM31W_Dongle;
                }));

                if (typecheck)
                {
                    bool LEDSleepModeCheck = false;

                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // IsChecked is a bool?; a null (indeterminate) checkbox matches neither
                        // branch, so LEDSleepModeCheck stays false and 0 is written.
                        if (CheckBox_LEDSleepMode.IsChecked == true)
                            LEDSleepModeCheck = true;
                        else if (CheckBox_LEDSleepMode.IsChecked == false)
                            LEDSleepModeCheck = false;
                    }));


                    if (LEDSleepModeCheck == true)
                    {
                        // Only the entry for the active Profile in MouseData is changed; the other
                        // profiles keep their LED sleep value.
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].bLEDSleepMode = (byte)1;
                    }
                    else if (LEDSleepModeCheck == false)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MouseData[DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Profile].bLEDSleepMode = (byte)0;
                    }

                    // The order is connect, enable remote control, send the LED sleep setting,
                    // then Save, so Save runs only after the new value has been sent.
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetDongleConnect();
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();

                    DataCenter._MainWindow.WriteLog("Set LED SleepMode");//---------------------------------LOG
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.SetLEDSleepMode();
                    DataCenter._MainWindow.WriteLog("LED SleepMode Finish");//---------------------------------LOG

                    DataCenter._MainWindow.WriteLog("Save current settings");//---------------------------------LOG
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.Save();

                }

                DataCenter._MainWindow.WriteLog("Save the current setting of low battery OSD");//---------------------------------LOG

                // This call is outside the dongle branch, so it runs for every mouse type.
                SaveLowBatteryOSD();

                DataCenter._MainWindow.WriteLog("Finish");//---------------------------------LOG

                // The overlay stays up for at least this extra second after the device calls
                // return.
                Thread.Sleep(1000);

                this.Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    Canvas_PopContent.IsEnabled = true;

                    // Each mouse type syncs with its own device ID string; a type not listed here
                    // gets no sync call.
                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.GM31:
                            DataCenter._MainWindow.SetDeviceSync("0D31");
                            break;
                        case MainWindow.EnumMouseType.GM31W_Mouse:
                            DataCenter._MainWindow.SetDeviceSync("0D3B");
                            break;
                        case MainWindow.EnumMouseType.GM31W_Dongle:
                            DataCenter._MainWindow.SetDeviceSync("0D3C");
                            break;
                    }
                }));

            }
            catch (System.Exception ex)
            {
                // On failure the overlay is hidden and Canvas_PopContent re-enabled, unless a
                // newer apply aborted this one.
                if (!(ex is ThreadAbortException))
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        Canvas_PopContent.IsEnabled = true;
                    }));
                }

                // The error is logged in every case, including when a newer apply aborted this
                // worker.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]" + "\n" + "\tFunction : ApplyPower" + "\n" + "\tInnerException : " +
                    ex.InnerException + "\n" + "\tSource : " + ex.Source + "\n" + "\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Rebuilds the editor's step list from MacroData. It appends to both HookHandle lists
        /// without clearing them, so callers clear them first. It first picks the keyboard table
        /// that Scan2Hid uses to name HID codes, based on the current input language.
        /// </summary>
        private void ShowMacro()
        {
            //取得該輸入法語系以便之後判定固定字母鍵盤碼
            try
            {
                // German and UK layouts get their own tables and all other layouts use the default
                // one. A failure here is logged, and decoding still goes on.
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

            // index numbers the decoded steps from 1. _delaytime carries the delay that was read
            // from the step before, because each step's delay bytes hold the pause that follows
            // it.
            bool MacroEnd = false;
            int index = 0;
            int _delaytime = 0;
            // i walks the 30 rows and j walks the ten 4-byte steps in a row; byte j+1 is the
            // action marker.
            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 40; j = j + 4)
                {
                    // A marker other than 60 or 92 (the '<' and '\\' that GM31_MacroData writes)
                    // ends the whole macro. A zeroed slot therefore ends it too.
                    if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 1] != 60 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 1] != 92)
                    {
                        // The break only leaves the inner loop; the MacroEnd check after it leaves
                        // the row loop.
                        MacroEnd = true;
                        break;
                    }

                    // Slots whose HID code is 0 or 255 are skipped without using up an index.
                    // Their delay bytes are not read either, so _delaytime keeps its earlier
                    // value.
                    if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j] != 0 && DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j] != 255)
                    {
                        HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                        HookHandle.GM31_GM31WHIDCode = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j];

                        // 92 is the release marker and 60 is the press marker. Because the marker
                        // was checked above, one of these two branches always resets
                        // Mouse_keyString.
                        if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 1] == 92)
                        {
                            HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                            HookHandle.Mouse_isdown = false;
                        }

                        else if (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 1] == 60)
                        {
                            HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                            HookHandle.Mouse_isdown = true;
                        }

                        // The first step always gets 0, since _delaytime is only updated after a
                        // step is stored.
                        HookHandle.MacroOneStep_Mouse._delaytime = _delaytime;
                        index++;

                        // Codes 176–180 are the mouse buttons (left, right, middle, X1, X2), the
                        // same codes MouseHookProc records. Any other code is named as a keyboard
                        // key through the Scan2Hid table.
                        switch (HookHandle.GM31_GM31WHIDCode)
                        {
                            case 176:
                                HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonL") as string;
                                break;
                            case 177:
                                HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonR") as string;
                                break;
                            case 178:
                                HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonM") as string;
                                break;
                            case 179:
                                HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonX1") as string;
                                break;
                            case 180:
                                HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonX2") as string;
                                break;
                            default:
                                HookHandle.Mouse_keyString +=
                                    DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM31_GM31WHIDCode);
                                break;
                        }

                        HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                        HookHandle.MacroOneStep_Mouse.index = index;
                        HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM31_GM31WHIDCode;

                        // The two lists are filled in parallel, with four strings per step in the
                        // order index, instruction, delay, HID code. The move and delete handlers
                        // depend on this stride and order.
                        HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                        HookHandle.Mouse_myStringLists.Add(_delaytime.ToString());
                        HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                        // The stored delay is twice the value shown. For example, delay bytes 44
                        // (low) and 1 (high) give (44 + 1 * 256) / 2 = 150 for the next step.
                        _delaytime = (DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 2] + DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j + 3] * 256) / 2;
                        HookHandle.MacroOneStep_Mouse = null;
                    }
                }

                if (MacroEnd)
                    break;
            }
        }

        /// <summary>
        /// Opens the macro editor for the slot selected in ComboBox_MacroSwitch. It sends a
        /// light-sync command with the device ID, pauses 200 ms, and prepares the editor panel.
        /// Then it reads the macro from the device, decodes it with ShowMacro, and finally sends
        /// the sync command again with an empty ID.
        /// </summary>
        private void Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM31:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D31");
                    break;
                case MainWindow.EnumMouseType.GM31W_Mouse:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3B");
                    break;
                case MainWindow.EnumMouseType.GM31W_Dongle:
                    DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "0D3C");
                    break;
            }

            Thread.Sleep(200);

            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                // Only UI platform 2 gets a white editor background; other platforms keep the
                // existing one.
                Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                
            }

            // ShowMacro appends to these lists, so they are emptied first to keep an earlier macro
            // from mixing in.
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();

            Macro_Apply.Visibility = Visibility.Visible;
            Button_Apply.Visibility = Visibility.Hidden;
            CheckBox_RenameMacro.Visibility = Visibility.Hidden;
            Canvas_MacroSetting.Visibility = Visibility.Visible;
            MacroSettingBorder.Visibility = Visibility.Visible;

            // The rename panel's Z-index is kept in Zindex_temp before the panel is pushed behind
            // the editor with -1.
            Zindex_temp = Canvas.GetZIndex(StackPanel_Rename);
            Canvas.SetZIndex(StackPanel_Rename, -1);
            CheckBox_MacroRecord.Visibility = Visibility.Visible;
            RadioButton_RecordDelayTime.IsChecked = true;

            // The ListView is bound to the same list object that ShowMacro fills and the edit
            // buttons rebuild.
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.EnableRemoteControl();
            // The macro for the selected slot is requested from the device, and there is a 100 ms
            // pause before MacroData is decoded.
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GetMacro((byte)ComboBox_MacroSwitch.SelectedIndex);
            Thread.Sleep(100);
            ShowMacro();

            DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
        }


        /// <summary>
        /// Encodes Mouse_MacroAllStepList back into MacroData, which is the inverse of ShowMacro.
        /// Step n goes to row (n-1)/10 at column ((n-1)%10)*4. This assumes the step indexes run
        /// 1..n without gaps, as ShowMacro and the edit handlers keep them.
        /// </summary>
        private void GM31_MacroData()
        {
            for (int i = 0; i < 30; i++)
            {
                // The whole buffer is zeroed first. Slots past the last step then keep a 0 marker,
                // which ShowMacro reads as the end of the macro.
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i], 0, 40);
            }
            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroLength = (byte)(HookHandle.Mouse_MacroAllStepList.Count);

            foreach (HookHandle.MacroOneStep item in HookHandle.Mouse_MacroAllStepList)
            {
                // For example, step 12 lands in row 1 at column 4: (12-1)/10 = 1 and ((12-1)%10)*4
                // = 4.
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[(item.index-1) / 10][((item.index-1) % 10) * 4] =
                    item.MouseHIDCode;
                // Press and release are told apart by searching the instruction text for the
                // localized "Press" string. Any instruction without it is stored as a release
                // '\\'.
                if (item.instruction.IndexOf(this.TryFindResource("T_String_Press") as string) > -1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] =
                        (Byte)'<';
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[(item.index - 1) / 10][1 + ((item.index - 1) % 10) * 4] =
                        (Byte)'\\';
                }

                // The delay is clamped to 1..16000 and then doubled. For example, a delay of 0 is
                // stored as 2, 150 as 300, and 20000 as 32000.
                int time = item.delayHighByte * 256 + item.delayLowByte;
                if (time == 0)
                    time = 1;
                else if (time >= 16000)
                    time = 16000;
                time = time * 2;
                // A step's delay is written into the delay bytes of the step before it, where
                // ShowMacro reads it back. For example, step 12 with delay 300 writes 44 and 1
                // into row 1, bytes 2 and 3. The first step's delay has no slot, and the last
                // step's slot stays 0.
                if (item.index > 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[(item.index - 2) / 10][2 + ((item.index - 2) % 10) * 4] = (byte)(time % 256);
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[(item.index - 2) / 10][3 + ((item.index - 2) % 10) * 4] = (byte)(time / 256);
                }
            }
        }



        /// <summary>
        /// Loads a macro file written by Button_Export_Click. The file text is decrypted and split
        /// on commas: field 0 is the mouse type name, field 1 the step count, and the rest are
        /// buffer bytes in row order. A file for another mouse type, or any parse or decrypt
        /// failure, shows the StringDataError popup instead.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            if (dlg.ShowDialog()==true)
            {
                using (FileStream f = File.OpenRead(dlg.FileName))
                {
                    byte[] buffer = new byte[f.Length];
                    f.Read(buffer, 0, buffer.Length);
                    try
                    {
                    string[] array = CryptorEngine.Decrypt(Encoding.UTF8.GetString(buffer, 0, buffer.Length), true).Split(',');
                    // Convert.ToString on the enum gives its name, so this matches the name
                    // Button_Export_Click wrote.
                    if (array[0] != System.Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Both lists and the buffer are cleared only after the type check passes,
                        // so a rejected file leaves the current macro unchanged.
                        HookHandle.Mouse_MacroAllStepList.Clear();
                        HookHandle.Mouse_myStringLists.Clear();

                        for (int j = 0; j < 30; j++)
                        {
                            Array.Clear(DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[j], 0, 40);
                        }
                        int macrolength = Convert.ToByte(array[1]);
                        int count = 0;

                        for (int i = 0; i < 30; i++)
                        {
                            for (int j = 0; j < 40; j++)
                            {
                                // Copying stops once count reaches 4 * (macrolength + 1), which is
                                // one step past the length. For example, a length of 3 copies 16
                                // bytes, and the fourth, zeroed step ends the macro in ShowMacro.
                                // Once the limit is hit, each later row breaks at once.
                                if (count / 4 > macrolength)
                                    break;
                                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j] = Convert.ToByte(array[2 + count]);
                                count++;
                            }
                        }
                        // ShowMacro rebuilds both lists from the imported buffer.
                        ShowMacro();
                    }
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and the same data-error popup is shown as for a
                        // type mismatch.
                        DataCenter._MainWindow.ErrorLogMessagePrint("Button_Import_Click", ex);
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current step list as an encrypted text file in the format that
        /// Button_Import_Click reads: the type name, the step count, then all 1200 buffer bytes,
        /// each followed by a comma.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog filedlg = new SaveFileDialog();
            filedlg.FileName = "Macro";

            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroData = Convert.ToString(
                DataCenter._MainWindow.MouseType) + ",";

            // GM31_MacroData must run before the length is appended, because it is what sets
            // GM31MacroLength from the step list.
            GM31_MacroData();

            DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroData +=
                DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroLength.ToString() + ",";

            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 40; j++)
                {
                    // All 30 x 40 bytes are written, zeroed slots included, and the text ends with
                    // a trailing comma.
                    DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroData += DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MacroData[i][j] + ",";
                }
            }

            string data = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.GM31MacroData;
            filedlg.DefaultExt = ".txt";
            filedlg.Filter = "Text documents (.txt)|*.txt";

            if (filedlg.ShowDialog()==true)
            {
                // An existing file has its attributes reset to Normal before deletion, which
                // clears a read-only flag that would block File.Delete.
                if (File.Exists(filedlg.FileName))
                {
                    File.SetAttributes(filedlg.FileName, System.IO.FileAttributes.Normal);
                    File.Delete(filedlg.FileName);
                }
                File.WriteAllText(filedlg.FileName, CryptorEngine.Encrypt(data, true));
            }
        }

        /// <summary>
        /// Swaps the selected step with the one above it, inside Mouse_myStringLists. Index 0 only
        /// refocuses the first row, and -1 does nothing.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int selectindex = ListView_MacroSetting.SelectedIndex;

            if (selectindex >= 1)
            {
                HookHandle.MacroOneStep buffer = new HookHandle.MacroOneStep(0);

                // Only the instruction, delay and HID code strings (offsets 1–3) are swapped. The
                // index string at offset 0 stays put, so the numbering stays 1..n, while a step's
                // delay moves along with it.
                buffer._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[(selectindex - 1) * 4 + 2]);
                buffer.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[(selectindex - 1) * 4 + 3]);
                buffer.instruction = HookHandle.Mouse_myStringLists[(selectindex - 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(selectindex - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[(selectindex) * 4 + 2];
                HookHandle.Mouse_myStringLists[(selectindex - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[(selectindex) * 4 + 3];
                HookHandle.Mouse_myStringLists[(selectindex - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[(selectindex) * 4 + 1];
                HookHandle.Mouse_myStringLists[(selectindex) * 4 + 2] = buffer._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(selectindex) * 4 + 3] = buffer.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(selectindex) * 4 + 1] = buffer.instruction;

                // The bound step list is rebuilt from the strings, four at a time, so the ListView
                // shows the new order.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep _buffer = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(_buffer);

                    _buffer._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    _buffer.index = Int32.Parse(HookHandle.Mouse_myStringLists[i]);
                    _buffer.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    _buffer.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(_buffer);

                }
                // The selection follows the moved step. UpdateLayout runs before the container
                // lookup, and the null-conditional skips the focus if no container is found.
                ListView_MacroSetting.SelectedIndex = selectindex - 1;
                ListView_MacroSetting.UpdateLayout();
                ((ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex)) as ListViewItem)?.Focus();

            }
            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                ((ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0)) as ListViewItem).Focus();
            }
        }

        /// <summary>
        /// Swaps the selected step with the one below it, using the same field-only swap as
        /// Button_UpLine_Click. On the last row it only refocuses that row.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int selectindex = ListView_MacroSetting.SelectedIndex;

            // selectindex must be below the last step index (count/4 - 1), so there is always a
            // group after it to swap with.
            if (selectindex >= 0 && selectindex < (HookHandle.Mouse_myStringLists.Count / 4 - 1))
            {
                HookHandle.MacroOneStep buffer = new HookHandle.MacroOneStep(0);

                buffer._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[(selectindex + 1) * 4 + 2]);
                buffer.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[(selectindex + 1) * 4 + 3]);
                buffer.instruction = HookHandle.Mouse_myStringLists[(selectindex + 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(selectindex + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[(selectindex) * 4 + 2];
                HookHandle.Mouse_myStringLists[(selectindex + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[(selectindex) * 4 + 3];
                HookHandle.Mouse_myStringLists[(selectindex + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[(selectindex) * 4 + 1];
                HookHandle.Mouse_myStringLists[(selectindex) * 4 + 2] = buffer._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(selectindex) * 4 + 3] = buffer.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(selectindex) * 4 + 1] = buffer.instruction;

                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep _buffer = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(_buffer);

                    _buffer._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    _buffer.index = Int32.Parse(HookHandle.Mouse_myStringLists[i]);
                    _buffer.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    _buffer.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(_buffer);
                }

                // The selection moves down with the step, and the row is focused after
                // UpdateLayout.
                ListView_MacroSetting.SelectedIndex = selectindex + 1;
                ListView_MacroSetting.UpdateLayout();
                ((ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex)) as ListViewItem)?.Focus();

            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == (HookHandle.Mouse_MacroAllStepList.Count - 1))
            {
                ((ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1)) as ListViewItem).Focus();
            }
        }

        /// <summary>
        /// Removes the selected step by shifting each later step's fields up one group and then
        /// dropping the last four strings. The index strings stay in place, so the numbering stays
        /// 1..n after a delete.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int selectindex = ListView_MacroSetting.SelectedIndex;
            if (selectindex >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();

                int temp = HookHandle.Mouse_myStringLists.Count;
                int j = 0, count = 0;
                // i is the target group and j the source; when i reaches the selected group, j
                // skips it. For example, with 3 steps and step 1 (0-based) deleted: i=0 copies
                // group 0 onto itself, then i=4 jumps j to 8 and copies group 2 into group 1.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count - 4; i += 4)
                {
                    if (i == selectindex * 4)
                    {
                        j += 4;
                    }

                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[j + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[j + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[j + 3];
                    j += 4;
                    count++;
                }
                // The last four entries are removed from the highest index down, so each RemoveAt
                // still points at a valid position. With a single step, the loop above does not
                // run and the list becomes empty.
                HookHandle.Mouse_myStringLists.RemoveAt(temp - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(temp - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(temp - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(temp - 4);

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i = i + 4)
                {
                    HookHandle.MacroOneStep _buffer = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(_buffer);

                    _buffer._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    _buffer.index = Int32.Parse(HookHandle.Mouse_myStringLists[i]);
                    _buffer.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    _buffer.MouseHIDCode = Byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(_buffer);
                }

                // The same position stays selected, which now holds the step that followed the
                // deleted one.
                ListView_MacroSetting.SelectedIndex = selectindex;

                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    ((ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex)) as ListViewItem)?.Focus();
                }
                else if(ListView_MacroSetting.SelectedIndex == -1)
                {
                    // If the selection comes back as -1, the new last step is selected; when no
                    // step remains, nothing is focused.
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        ((ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1)) as ListViewItem)?.Focus();
                    }
                }
            }
        }

        #region Hook


        /// <summary>
        /// Hook callback used while recording. Each handled button message sets the pending step in
        /// HookHandle: the press or release text, the direction and the HID code (176 left, 177
        /// right, 178 middle, and the side buttons through SetXButtonStep). ShowMacroList is then
        /// called on every invocation, and the method returns 0.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                // Left-button events are ignored while the pointer is over CheckBox_MacroRecord,
                // so clicking the record toggle itself does not become a step.
                case 513:
                    if (CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM31_GM31WHIDCode = 176;
                    }
                    break;
                // Right and middle button events have no pointer check and are recorded wherever
                // the pointer is.
                case 516:
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM31_GM31WHIDCode = 177;
                    break;
                case 519:
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM31_GM31WHIDCode = 178;
                    break;
                case 514:
                    if (CheckBox_MacroRecord.IsMouseOver == false)
                    {
                        HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                        HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.GM31_GM31WHIDCode = 176;
                    }
                    break;
                case 517:
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM31_GM31WHIDCode = 177;
                    break;
                case 520:
                    HookHandle.Mouse_keyString = this.TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += this.TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.GM31_GM31WHIDCode = 178;
                    break;
                // Side buttons are decoded from the hook data, so they are recorded wherever the
                // pointer is.
                case 523:
                    SetXButtonStep(lParam, true);
                    break;
                case 524:
                    SetXButtonStep(lParam, false);
                    break;
            }

            // For a handled event, the press or release counter is saved into its temp copy. When
            // Mouse_PressCount is 0, all four counters are reset instead.
            if (HookHandle.Mouse_showString)
            {
                // MaxMacroNumber is refreshed from the device object only when an event was
                // handled; otherwise the earlier value goes to ShowMacroList.
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_GM31_GM31W.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }

                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0;
                    HookHandle.Mouse_tempKeyRelease = 0;
                    HookHandle.Mouse_KeyPress = 0;
                    HookHandle.Mouse_KeyRelease = 0;
                }
            }

            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }

        /// <summary>
        /// Passes this mouse's side-button codes 179 and 180, the ones ShowMacro names X1 and X2,
        /// to the shared side-button recorder, which sets GM31_GM31WHIDCode through the ref
        /// argument.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.GM31_GM31WHIDCode, 179, 180);
        }

        #endregion
    }
}
