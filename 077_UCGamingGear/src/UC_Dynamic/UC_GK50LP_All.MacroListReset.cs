/*
 * Converts keyboard macros between the device's byte buffer and the shared HookHandle step lists,
 * and resets the current profile. MacroData is 20 rows of 40 bytes, each row holding ten 4-byte
 * steps: HID code, press/release flag, then delay low and high bytes. ShowMacro decodes that
 * buffer into Keyboard_MacroAllStepList and Keyboard_myStringLists, and GM30_MacroData encodes the
 * step list back. In both directions the stored delay is twice the shown delay, and it sits in the
 * slot of the step before the one it belongs to. Button_Reset_Click clears the macro state and key
 * highlights, then starts a thread whose whole body runs on the UI dispatcher. That body resets
 * the device, deletes the current profile's files and rebuilds both combo boxes.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Media;
using System.Windows.Threading;

namespace UC_Dynamic
{
    public partial class UC_GK50LP_All : UserControl
    {
        /// <summary>
        /// Appends to the lists without clearing them first, so callers that want only the buffer's
        /// contents must empty Keyboard_MacroAllStepList and Keyboard_myStringLists beforehand.
        /// </summary>
        private void ShowMacro()
        {
            // step counts only the decoded steps, so indexes stay consecutive from 1 even when
            // empty buffer slots lie between steps. delay carries the previous step's delay bytes
            // forward, so the first decoded step always gets 0.
            int step = 0, delay = 0;

            // Row i and offset j address slot i*10 + j/4, so the loops visit all 200 four-byte
            // slots in order.
            for (int i = 0; i < 20; i++)
            {
                for (int j = 0; j < 40; j += 4)
                {
                    // A slot whose HID byte is 0 (left by Array.Clear) or 0xff counts as empty and
                    // is skipped, together with its delay bytes.
                    if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j] != 0 && DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j] != 0xff)
                    {
                        // Each step gets a new object, and the list keeps that reference after the
                        // shared field is set to null below.
                        HookHandle.MacroOneStep_Keyboard = new HookHandle.MacroOneStep(0);

                        HookHandle.GK50LPAllHIDCode = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j];

                        // 0x5c marks a key release and 0x3c a key press; GM30_MacroData writes the
                        // same two values.
                        if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 1] == 0x5c)
                        {
                            // The label starts with the localized press or release word, and the
                            // key name is appended below.
                            HookHandle.Keyboard_KeyString = (TryFindResource("T_String_Release") as string) + " ";
                            HookHandle.Keyboard_IsDown = false;
                        }
                        else if (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 1] == 0x3c)
                        {
                            HookHandle.Keyboard_KeyString = (TryFindResource("T_String_Press") as string) + " ";
                            HookHandle.Keyboard_IsDown = true;
                        }

                        // The delay stored on the step comes from the previous slot's delay bytes,
                        // not this slot's.
                        HookHandle.MacroOneStep_Keyboard._delaytime = delay;
                        step++;

                        // Key names are looked up by HID code, so the label follows the HID table
                        // rather than the layout shown on screen.
                        HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GK50LPAllHIDCode);

                        HookHandle.MacroOneStep_Keyboard.instruction = HookHandle.Keyboard_KeyString;
                        HookHandle.MacroOneStep_Keyboard.index = step;
                        HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode = HookHandle.GK50LPAllHIDCode;
                        HookHandle.Keyboard_MacroAllStepList.Add(HookHandle.MacroOneStep_Keyboard);

                        // Each step adds four strings in a fixed order: index, instruction, delay,
                        // HID code. Consumers of Keyboard_myStringLists read it in groups of four.
                        HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.index.ToString());
                        HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.instruction);
                        HookHandle.Keyboard_myStringLists.Add(delay.ToString());
                        HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode.ToString());
                        // Reads this slot's little-endian delay and halves it for the next decoded
                        // step. Example: bytes 0x20, 0x03 give (32 + 768) / 2 = 400.
                        delay = (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 2] + (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i][j + 3] * 0x100)) / 2;
                        HookHandle.MacroOneStep_Keyboard = null;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds MacroData from Keyboard_MacroAllStepList, placing each step by its 1-based
        /// index. It relies on indexes being consecutive and starting at 1.
        /// </summary>
        private void GM30_MacroData()
        {
            // Clearing all 20 rows first leaves every unused slot at 0, and ShowMacro treats that
            // as empty. The last step's delay bytes also stay 0.
            for (int i = 0; i < 20; i++)
                Array.Clear(DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[i], 0, 40);

            // Convert.ToByte throws OverflowException for counts above 255.
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroLength = Convert.ToByte(HookHandle.Keyboard_MacroAllStepList.Count);

            foreach (HookHandle.MacroOneStep value in HookHandle.Keyboard_MacroAllStepList)
            {
                // Index n maps to row (n-1)/10 and byte offset ((n-1)%10)*4. Example: index 13
                // goes to row 1 at offset 8, with its flag at offset 9.
                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[(value.index - 1) / 10]
                    [(((value.index - 1) % 10) * 4) + 0] = value.KeyboardHIDCode;

                // Release is detected by finding the localized release word in the instruction
                // text. Any other text is written as a press.
                if (value.instruction.IndexOf(TryFindResource("T_String_Release") as string) > -1)
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[(value.index - 1) / 10][1 + (((value.index - 1) % 10) * 4)] = 0x5c;
                else
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[(value.index - 1) / 10][1 + (((value.index - 1) % 10) * 4)] = 0x3c;

                // The delay is rebuilt from its high and low bytes, then kept within 1 to 16000 so
                // that the doubled value fits in the two stored bytes.
                int delay = (value.delayHighByte * 0x100) + value.delayLowByte;
                if (delay == 0)
                    delay = 1;
                if (delay >= 16000)
                    delay = 16000;

                // The buffer holds twice the delay; ShowMacro halves it. Example: 500 becomes
                // 1000, stored as 0xE8 low and 0x03 high.
                delay *= 2;

                // The delay is written into the previous step's slot, so step 1's delay is never
                // stored. Example: index 13 writes row 1, bytes 6 and 7, which is index 12's slot.
                if (value.index > 1)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[(value.index - 2) / 10][2 + (((value.index - 2) % 10) * 4)] = Convert.ToByte(delay % 0x100);
                    DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroData[(value.index - 2) / 10][3 + (((value.index - 2) % 10) * 4)] = Convert.ToByte(delay / 0x100);
                }
            }
        }

        /// <summary>
        /// The synchronous part clears the macro lists, key selection and key highlights. The
        /// device and file reset then runs through Reset_Illumination on a new thread.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            // Marking the state as saved after clearing means the emptied macro is not treated as
            // unsaved work.
            HookHandle.Keyboard_bSaved = true;
            HookHandle.Keyboard_MacroAllStepList.Clear();
            HookHandle.Keyboard_myStringLists.Clear();
            Array.Clear(DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal_Array, 0, DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal_Array.Length);
            selectedKeyIndex = 0xff;

            // Both the layout list and the number of keys cleared depend on the language and the
            // keyboard type. A combination not listed here leaves the highlights unchanged.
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
                            for (int j = 0; j < 103; j++)
                            {
                                // A brush with zero alpha makes each key's fill and outline fully
                                // transparent, which removes its highlight.
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            // The TKL keyboard has fewer keys, so only the first 86 US-layout keys
                            // are cleared.
                            for (int j = 0; j < 86; j++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[j].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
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
                            for (int j = 0; j < 104; j++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            for (int j = 0; j < 87; j++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[j].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                    }
                    break;
                case Class_Keyboard_GK50LP_All.EnumLanguage.JP:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK41:
                            for (int j = 0; j < 108; j++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            for (int j = 0; j < 91; j++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                        // On the JP layout GK71_Sonic and GK50_Elite use 107 keys, one fewer than
                        // GK50_LP and GK41.
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                            for (int j = 0; j < 107; j++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[j].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[j].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                    }
                    break;
            }

            SetBorder(true);
            CheckBox_MacroRecord.IsEnabled = false;
            // The thread itself does almost nothing, because Reset_Illumination sends its whole
            // body to the UI thread with Dispatcher.Invoke.
            Thread_Reset = new Thread(new ThreadStart(Reset_Illumination));
            Thread_Reset.Priority = ThreadPriority.AboveNormal;
            Thread_Reset.Start();
        }

        /// <summary>
        /// Everything below runs on the UI thread, because it changes ComboBox items and selection.
        /// </summary>
        private void Reset_Illumination()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                // Sends the LED pre-sync command with a per-model code string. Any keyboard type
                // not listed sends nothing.
                switch (DataCenter._MainWindow.KeyboardType)
                {
                    case MainWindow.EnumKeyboardType.GK50_LP:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B5A");
                        break;
                    case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B5C");
                        break;
                    case MainWindow.EnumKeyboardType.GK71_Sonic:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B7A");
                        break;
                    case MainWindow.EnumKeyboardType.GK50_Elite:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B5B");
                        break;
                    case MainWindow.EnumKeyboardType.GK41:
                        DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_PreSync, "0B41");
                        break;
                }

                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Reset();
                // bReset stays true from the device reset until the first macro has been selected
                // below, so other code that reads it during these combo box changes sees a reset
                // in progress.
                bReset = true;

                // Profile files are numbered from 1 while Profile counts from 0, hence Profile +
                // 1. Only the current profile's file is deleted.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile + 1).ToString()))
                    File.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile + 1).ToString());

                string mString = "";
                // The profile list is rebuilt from disk for profiles 1 to 3. The first line of a
                // file is used as the profile name, or the localized default plus the number when
                // the file is missing.
                ComboBox_Profile.Items.Clear();

                for (int i = 1; i < 4; i++)
                {
                    mString = "";
                    if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + i.ToString()))
                    {
                        using (StreamReader streamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Profile" + i.ToString()))
                        {
                            mString = streamReader.ReadLine();
                            streamReader.Close();
                        }
                    }
                    if (mString != "")
                        ComboBox_Profile.Items.Add(mString);
                    else
                        ComboBox_Profile.Items.Add((TryFindResource("T_String_Profile_") as string) + i.ToString());
                }

                // The selection is set from the device profile after the rebuild, and the macro
                // switch below uses it as 0, 1 or 2.
                ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile;

                // Deletes only the current profile's macro file, before the three macro files are
                // read back.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile + 1).ToString()))
                    File.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Profile + 1).ToString());

                mString = "";
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + 1))
                {
                    using (StreamReader streamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + 1))
                    {
                        mString = streamReader.ReadLine() ?? "";
                        streamReader.Close();
                    }
                    // The first line of a macro file is a comma-separated list of names, read by
                    // position 0-29 below; a shorter line is padded with empty names.
                    List_MacroName_1 = PadMacroNames(mString.Split(','));
                }
                else
                {
                    // With no file, all 30 macro names are empty strings, matching the 30 entries
                    // added to ComboBox_Macro.
                    List_MacroName_1 = new string[30] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
                }

                mString = "";
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + 2))
                {
                    using (StreamReader streamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + 2))
                    {
                        mString = streamReader.ReadLine() ?? "";
                        streamReader.Close();
                    }
                    List_MacroName_2 = PadMacroNames(mString.Split(','));
                }
                else
                {
                    List_MacroName_2 = new string[30] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
                }

                mString = "";
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + 3))
                {
                    using (StreamReader streamReader = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.KeyboardType.ToString() + "\\" + DataCenter._MainWindow.KeyboardType.ToString() + "_Macro" + 3))
                    {
                        mString = streamReader.ReadLine() ?? "";
                        streamReader.Close();
                    }
                    List_MacroName_3 = PadMacroNames(mString.Split(','));
                }
                else
                {
                    List_MacroName_3 = new string[30] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
                }

                ComboBox_Macro.Items.Clear();
                // Always adds exactly 30 entries, each labelled with the localized macro prefix
                // and a 1-based number.
                for (int j = 0; j < 30; j++)
                {
                    switch (ComboBox_Profile.SelectedIndex)
                    {
                        case 0:
                            mString = List_MacroName_1[j];
                            break;
                        case 1:
                            mString = List_MacroName_2[j];
                            break;
                        case 2:
                            mString = List_MacroName_3[j];
                            break;
                    }

                    ComboBox_Macro.Items.Add((TryFindResource("T_String_Macro_") as string) + (j + 1).ToString());
                }
                // This pause runs inside Dispatcher.Invoke, so it blocks the UI for 100 ms before
                // the first macro is selected.
                Thread.Sleep(100);
                ComboBox_Macro.SelectedIndex = 0;
                bReset = false;

                // DirectoryDetect is called only after bReset has returned to false.
                DirectoryDetect();
            } ));
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs on the UI thread, so every selection change freezes the UI for 200 ms.
            Thread.Sleep(200);
        }

        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            // The cast assumes the handler is attached only to MouseWheelEvent, as in
            // ListView_MacroSetting_Loaded.
            MouseWheelEventArgs mwe = (MouseWheelEventArgs)e;
            double i = mwe.Delta;
            double currentVerticalOffset = sss.VerticalOffset;
            // Delta is positive when the wheel rolls away from the user, so subtracting it scrolls
            // up. Example: offset 300 with Delta 120 gives 180.
            sss.ScrollToVerticalOffset(currentVerticalOffset - i);
        }

        /// <summary>
        /// Passing true as handledEventsToo lets the ScrollViewer still get wheel events that the
        /// ListView has already marked as handled.
        /// </summary>
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            //Below is the event handler that we are adding.   
            //(MouseWheelEvent, the mouse wheel event triggered here)  
            //(MyMouseWheelH , Mouse wheel events will fire specific events )  
            //Here is our particular ScrollViewer wheel pass MyMouseWheelH event.  
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
