/*
 * Drives the macro and button-setting part of the VERSA300Elite control. It highlights a
 * button-setting radio button, with its path and line, on hover. It imports and exports macros as
 * encrypted comma-separated text and decodes the device macro buffer into HookHandle's step lists.
 * It filters input in the delay text box and records macro steps from low-level mouse and keyboard
 * hook callbacks. Macro data sits in MacroData as 30 rows of 40 bytes, read in 4-byte steps: code,
 * press/release marker, then two delay bytes. The hover handlers store radioButton, path and Line
 * in shared fields that MouseLeave reads and then resets, and both hooks fill HookHandle's shared
 * pending-step fields before calling ShowMacroList.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CS_CommonAPI;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using RawInput_dll;
using System.Net.NetworkInformation;
using Forms = System.Windows.Forms;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA300Elite : UserControl
    {
        #region __Mouse Setting__
        /// <summary>
        /// Resolves the hovered radio button to its path and line through the two dictionaries and
        /// keeps all three in shared fields for MouseLeave; a sender not registered in
        /// Dict_RadioToPath makes the lookup throw. Each theme branch uses one RGB value for the
        /// stroke and line, and the same value at partial alpha for the path fill: 0x1e is 30/255,
        /// about 12% opacity, and 0x4d is 77/255, about 30%.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            radioButton = sender as RadioButton;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
            // The two platforms in this condition share one palette, and any platform not matched
            // by a branch below falls to the final else.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_ThemeType.SelviTec_Original
                || DataCenter.PlatformInfo.UI_Platform == (uint)UI_ThemeType.Ixtelin_Original)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_ThemeType.PELRAVEL_SpaceRedUI)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x95, 0x3B, 0x3B));
                path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_ThemeType.PELRAVEL_MysticOrange)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xee, 0x99, 0x1a));
                path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));

            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_ThemeType.PELRAVEL_SpaceCrimson)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xe8, 0x51, 0x97));
                path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
            }
            else
            {
                {
                    // The default palette for every other platform; the stroke's explicit alpha
                    // 0xff gives the same brush as FromRgb.
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xeb, 0x2c, 0x43));
                    path.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0xeb, 0x2c, 0x43));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                }
            }
        }

        /// <summary>
        /// Path counterpart of the radio-button hover handler. The sender is a Path, so the owning
        /// radio button is found by a linear scan over Dict_RadioToPath, comparing values by
        /// reference. If several keys map to the same path, the last one scanned wins. If none
        /// matches, radioButton and Line keep their current values, which after a MouseLeave are
        /// RadioButton_ButtonSetting1 and its line.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter_Path(object sender, MouseEventArgs e)
        {
            path = sender as System.Windows.Shapes.Path;
            foreach (RadioButton key in Dict_RadioToPath.Keys)
            {
                if (Dict_RadioToPath[key] == path)
                {
                    radioButton = key;
                    Line = Dict_RadioToLine[radioButton];
                }
            }

            // Unlike the radio-button handler, this has no PELRAVEL_SpaceCrimson branch, so that
            // theme gets the red default here.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_ThemeType.SelviTec_Original
                || DataCenter.PlatformInfo.UI_Platform == (uint)UI_ThemeType.Ixtelin_Original)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x1e, 0x7e, 0x57, 0xc5));
                path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_ThemeType.PELRAVEL_SpaceRedUI)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x95, 0x3B, 0x3B));
                path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)UI_ThemeType.PELRAVEL_MysticOrange)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xee, 0x99, 0x1a));
                path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));

            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4d, 0xeb, 0x2c, 0x43));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0xff, 0xeb, 0x2c, 0x43));
                Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
            }
        }

        /// <summary>
        /// Shared by radio buttons and paths, and it acts on the fields set on enter rather than on
        /// the sender. An unchecked button loses its highlight: fill and stroke become fully
        /// transparent (alpha 0x00) and the line returns to RGB 85,94,107. A checked button keeps
        /// its theme colours, and because IsChecked is a bool?, a null state also keeps them.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            if (radioButton.IsChecked == false)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x00, 0xff, 0xff, 0xff));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0x00, 0xff, 0xff, 0xff));
                Line.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));

            }
            // Resetting the fields to RadioButton_ButtonSetting1 after every leave means a later
            // path hover whose scan finds no match colours button 1, not the button just left.
            radioButton = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
        }

        #endregion

        /// <summary>
        /// Closes the macro editor. It hides the macro canvas, border, record checkbox and macro
        /// apply button, restores the profile module's z-order from Zindex_temp, and shows the
        /// normal Apply, Default and macro module controls again. VERSA300Elite_MacroData runs
        /// before the copy loops, so the per-button buffer receives MacroData as that call leaves
        /// it.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            MacroSettingBorder.Visibility = Visibility.Hidden;
            Panel.SetZIndex(ProfileModule, Zindex_temp);

            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
            
            MacroModule.Visibility = Visibility.Visible;
            Button_Default.Visibility = Visibility.Visible;
            Button_Clear.Visibility = Visibility.Hidden;

            VERSA300Elite_MacroData();//2020/12/29 Modify:切換到多頁時，將右方的巨集顯示訊息保存畫面資料存回裝置端資料

            // Temp_ButtonNumber picks which of the five per-button buffers receives the 30×40
            // bytes. The codes 0xB0 to 0xB4 are the same ones ShowMacro names left, right, middle,
            // X1 and X2. Any other value copies nothing and leaves all five buffers as they were.
            if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber == 0xB0)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData_temp1[i][j] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber == 0xB1)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData_temp2[i][j] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber == 0xB2)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData_temp3[i][j] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber == 0xB3)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData_temp4[i][j] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Temp_ButtonNumber == 0xB4)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData_temp5[i][j] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][j];
                    }
                }
            }
        }
        /// <summary>
        /// Reads the whole chosen file, decrypts it with CryptorEngine and splits it on commas into
        /// mouse type, step count and byte values, the layout written by the export handler. A file
        /// from another mouse type shows the data-error popup and returns before anything changes.
        /// Any exception inside the try, including a failed decryption, is logged and shows the
        /// same popup.
        /// </summary>
        private void Button_Macro_Import_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // ShowDialog returns bool?, and only an explicit true continues, so cancelling or
            // closing the dialog ends the handler with nothing read.
            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                using (System.IO.FileStream fs = System.IO.File.OpenRead(dlg.FileName))
                {
                    // The file is read into one buffer sized from its length, then decoded as
                    // UTF-8 text before decryption.
                    byte[] bytes_Data = new byte[fs.Length];
                    fs.Read(bytes_Data, 0, bytes_Data.Length);
                    try
                    {
                        string StrData = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(bytes_Data, 0, bytes_Data.Length), true);



                        string[] proData = StrData.Split(',');

                        // The first field is compared as text with the current MouseType, so a
                        // file exported for a different mouse type is refused here.
                        if(proData[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                        {
                            DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                            return;
                        }

                        // Convert.ToByte throws on text that is not a number from 0 to 255, and a short
                        // file indexes past the array end, so a changed or damaged file fails here,
                        // before the current macro is cleared. proData[0] is the mouse type and
                        // proData[1] the step count, so the macro bytes start at offset 2.
                        int max_number = Convert.ToByte(proData[1]);
                        byte[] ImportData = new byte[30 * 40];
                        // The test k / 4 <= max_number reads max_number + 1 steps of 4 bytes. With
                        // a step count of 2, k runs from 0 to 11 and takes proData[2] through
                        // proData[13]. Because max_number is a byte, at most 1024 of the 1200
                        // slots are filled and the rest stay zero.
                        for (int k = 0; k < ImportData.Length && k / 4 <= max_number; k++)
                            ImportData[k] = Convert.ToByte(proData[k + 2]);

                        // ShowMacro appends to these two lists, so they are emptied first to keep
                        // the old steps from showing alongside the imported ones.
                        HookHandle.Mouse_MacroAllStepList.Clear();
                        HookHandle.Mouse_myStringLists.Clear();

                        // ImportData is zero past the step count, so each row takes its 40 bytes
                        // whole and nothing from the last macro survives.
                        for (int j = 0; j < 30; j++)
                        {
                            Array.Copy(ImportData, j * 40, DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[j], 0, 40);
                        }

                        ShowMacro();
                    }
                    catch (Exception ex)
                    {
                        DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_Import_Click", ex);
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Decodes MacroData into HookHandle's step list and string list. It first loads the
        /// key-name table for the current input language (German, UK or the default), so
        /// GetKeyNameFromHid returns names for that layout. A failure while loading is logged, and
        /// decoding goes on with whatever table is already loaded.
        /// </summary>
        private void ShowMacro()
        {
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

            bool exitMacro = false;
            int count = 0;
            int Delay = 0;
            // Rows are scanned in order and each row in 4-byte groups. The first group whose
            // marker is neither 0x3c (press) nor 0x5c (release) ends the whole scan, so an
            // all-zero buffer yields no steps.
            for (int i = 0; i < 30; i++)
            {
                for (int k = 0; k < 40; k += 4)
                {
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][k + 1] != 0x3c
                        && DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][k + 1] != 0x5c)
                    {
                        exitMacro = true;
                        break;
                    }

                    // A group with a valid marker but code 0x00 or 0xff is skipped without ending
                    // the scan: it adds no step, leaves count unchanged, and its delay bytes are
                    // not read.
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][k] != 0x00 && DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][k] != 0xff)
                    {
                        HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);

                        HookHandle.VERSA300EliteHIDCode = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][k];


                        if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][k + 1] == 0x5c)
                        {
                            HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                            HookHandle.Mouse_isdown = false;
                        }
                        else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][k + 1] == 0x3c)
                        {
                            HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                            HookHandle.Mouse_isdown = true;
                        }


                        // A step's delay is the one read from the previous step's bytes, because
                        // Delay is updated only after the step is added, so the first step always
                        // gets 0.
                        HookHandle.MacroOneStep_Mouse._delaytime = Delay;

                        count++;

                        // The five mouse-button codes get localised names; every other code is
                        // treated as a keyboard HID code and named through Scan2Hid.
                        switch (HookHandle.VERSA300EliteHIDCode)
                        {
                            case 0xB0:
                                HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                                break;
                            case 0xB1:
                                HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                                break;
                            case 0xB2:
                                HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                                break;
                            case 0xB3:
                                HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX1") as string;
                                break;
                            case 0xB4:
                                HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX2") as string;
                                break;
                            default:
                                HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.VERSA300EliteHIDCode);
                                break;
                        }

                        HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                        HookHandle.MacroOneStep_Mouse.index = count;
                        HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.VERSA300EliteHIDCode;

                        // Dispatcher.Invoke is synchronous, so the lambda reads MacroOneStep_Mouse
                        // and Delay before either changes below. Each step adds four strings: its
                        // index, instruction, delay and its HID code as a decimal number.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                            HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                            HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                            HookHandle.Mouse_myStringLists.Add(Delay.ToString());
                            HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                        }));

                        // Low byte plus high byte × 256, halved by integer division: bytes
                        // 0x2c,0x01 give 300 / 2 = 150, and 0x03,0x00 give 1.
                        Delay = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][k + 2] + DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][k + 3] * 256) / 2;

                        // Clearing the field once the list holds the object means the next step
                        // gets a new instance, so a later step never overwrites one already added.
                        HookHandle.MacroOneStep_Mouse = null;
                    }
                }
                if (exitMacro)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Builds comma-separated text of the mouse type, GM51WMacroLength and all 1200 MacroData
        /// bytes in row order, each value followed by a comma. The text is encrypted and written to
        /// a user-chosen .txt file, and cancelling the dialog discards it. The trailing comma only
        /// adds an empty last field, which the import loop never reaches because it reads at most
        /// proData[1025].
        /// </summary>
        private void Button_Macro_Export_Click(object sender, RoutedEventArgs e)
        {
            string StrData;
            Microsoft.Win32.SaveFileDialog save = new Microsoft.Win32.SaveFileDialog();

            save.FileName = "Macro";

            // The string is restarted from the mouse type on every export, so nothing from an
            // earlier export carries over.
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GM51WMacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";


            // This call runs after the type prefix is set and before the length and bytes are
            // appended, so those two are read after it has run.
            VERSA300Elite_MacroData();


            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GM51WMacroData = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GM51WMacroData + DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GM51WMacroLength.ToString() + ",";

            // Each of the 1200 byte values is appended as decimal text with a comma, after the two
            // header fields.
            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 40; j++)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GM51WMacroData = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GM51WMacroData + DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i][j].ToString() + ",";
                }
            }
            StrData = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GM51WMacroData;

            save.DefaultExt = ".txt";
            save.Filter = "Text documents (.txt)|*.txt";
            Nullable<bool> result = save.ShowDialog();
            if (result == true)
            {
                // An existing file is first set to Normal attributes so a read-only flag does not
                // block the delete; WriteAllText then creates the file new.
                if (System.IO.File.Exists(save.FileName))
                {
                    System.IO.File.SetAttributes(save.FileName, System.IO.FileAttributes.Normal);
                    System.IO.File.Delete(save.FileName);
                }
                System.IO.File.WriteAllText(save.FileName, CryptorEngine.Encrypt(StrData, true));
            }
        }

        /// <summary>
        /// GetTextBoxFocus tracks whether one of these text boxes has focus; it is set here and
        /// cleared on lost focus.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Losing focus also hides Border_Caret, the border that ChangeCaretPos moves when the
        /// selection changes.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Clicking into the delay box checks the assign-delay option, so entering a value there
        /// also selects that option.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Clears the Shift flag that PreviewKeyDown sets; together the two handlers block every
        /// key while either Shift key is held.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.LeftShift || e.Key == System.Windows.Input.Key.RightShift)
            {
                bPressShift = false;
            }
        }

        /// <summary>
        /// Copy, cut and paste are marked handled before the text box runs them, so text can only
        /// arrive by typing.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == System.Windows.Input.ApplicationCommands.Paste
                || e.Command == System.Windows.Input.ApplicationCommands.Copy
                || e.Command == System.Windows.Input.ApplicationCommands.Cut
                )
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Marking right-button-up as handled keeps the text box's own right-click handling from
        /// running.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Keeps the delay text within 0..16000: empty text becomes "0", and "20000" becomes
        /// "16000". Assigning Text raises this handler again, which then finds the value in range
        /// and stops. Text that Convert.ToInt32 cannot parse, such as a number too long for Int32,
        /// throws; the error and the input are logged and the text is reset to "0".
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text == "")
                {
                    TextBox_AssignDelayTime.Text = "0";
                }
                else
                {
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                    {
                        TextBox_AssignDelayTime.Text = "16000";
                    }
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) < 0)
                    {
                        TextBox_AssignDelayTime.Text = "0";
                    }
                }
            }
            catch (Exception ee)
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("AssignDelayTime_TextChanged Error" + ee.Message);
                DataCenter._MainWindow.ProgramLogMessagePrint("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Lets through only top-row digits, numpad digits (also when reported through
        /// ImeProcessedKey), Backspace, Delete and the Left/Right arrows. Every other key,
        /// including Tab and Up/Down, is marked handled. While bPressShift is true every key is
        /// blocked, which also stops Shift+digit symbols.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.LeftShift || e.Key == System.Windows.Input.Key.RightShift)
            {
                bPressShift = true;
            }

            if (!bPressShift)
            {
                if ((e.Key >= System.Windows.Input.Key.D0 && e.Key <= System.Windows.Input.Key.D9) ||
                    (e.Key >= System.Windows.Input.Key.NumPad0 && e.Key <= System.Windows.Input.Key.NumPad9) ||
                    (e.ImeProcessedKey >= System.Windows.Input.Key.NumPad0 && e.ImeProcessedKey <= System.Windows.Input.Key.NumPad9) ||
                    (e.Key == System.Windows.Input.Key.Back || e.Key == System.Windows.Input.Key.Delete || e.Key == System.Windows.Input.Key.Left || e.Key == System.Windows.Input.Key.Right))
                {

                }
                else
                {
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rejects any text input that holds a character outside 0-9, a second check after the key
        /// filter in PreviewKeyDown.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9]+");

            e.Handled = re.IsMatch(e.Text);
        }



        /// <summary>
        /// Low-level mouse hook callback that turns button messages into a pending macro step in
        /// HookHandle's shared fields: the press/release string, the press flag, Mouse_showString
        /// and the step code. The codes are 0xB0 for left, 0xB1 for right and 0xB2 for middle, and
        /// X buttons go to RecordXButtonStep with 0xB3 and 0xB4. Messages not in the switch leave
        /// these fields as they are. ShowMacroList runs after every message, and the method always
        /// returns 0.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                case 0x0201: //WM_LBUTTONDOWN
                    // Left-button events while the pointer is over CheckBox_MacroRecord are
                    // ignored, so the click that toggles recording is not recorded as a step.
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.VERSA300EliteHIDCode = 0xB0;
                    }

                    break;
                case 0x0204: //WM_RBUTTONDOWN
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300EliteHIDCode = 0xB1;

                    break;
                case 0x0207: //WM_MBUTTONDOWN
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300EliteHIDCode = 0xB2;

                    break;
                case 0x0202: //WM_LBUTTONUP
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.VERSA300EliteHIDCode = 0xB0;
                    }
                    break;
                case 0x0205: //WM_RBUTTONUP
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300EliteHIDCode = 0xB1;
                    break;
                case 0x0208: //WM_MBUTTONUP
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA300EliteHIDCode = 0xB2;
                    break;
                case 0x020B: //WM_XBUTTONDOWN
                    //判斷滑鼠哪個xbutton鍵被按下
                    SetXButtonStep(lParam, true);
                    break;
                case 0x020C: //WM_XBUTTONUP
                    SetXButtonStep(lParam, false);
                    break;
            }

            // With a step pending, the key-tracking fields are synced: a press copies
            // Mouse_KeyPress into the temp press, and a release copies Mouse_KeyRelease into the
            // temp release. When no keyboard key is held (Mouse_PressCount 0), all four are
            // zeroed, so the keyboard hook's repeat check does not mistake the next key press for
            // a repeat.
            if (HookHandle.Mouse_showString)
            {
                // MaxMacroNumber is copied from the device object on each event, so ShowMacroList
                // receives the device's current value.
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MaxMacroNumber;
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
        /// Passes this control and the two X-button codes to RecordXButtonStep, which writes the
        /// chosen code back into VERSA300EliteHIDCode through the ref parameter.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.VERSA300EliteHIDCode, 0xB3, 0xB4);
        }
        /// <summary>
        /// Low-level keyboard hook callback that fills the same pending-step fields as the mouse
        /// hook, this time for keys. A negative nCode returns 0 at once without reading lParam.
        /// Mouse_PressCount goes up on each newly recorded press and down on each release, and the
        /// mouse hook treats zero as no key held.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            if (nCode < 0)
            {
                return 0;
            }
            // lParam points to the hook's key struct. Its flags are read separately at byte offset
            // 8, after vkCode and scanCode, and bit 0 of the flags is the extended-key flag that
            // later tells navigation keys from numpad keys.
            HookHandle.KeyboardHookStruct kStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            //延伸按鍵旗標
            Boolean capture = ((Marshal.ReadInt32(lParam, 8) & 1) == 1);

            //掃描碼
            int scanCode = kStruct.scanCode;

            //虛擬鍵碼
            int vkCode = kStruct.vkCode;

            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                //最後按下並且發送出訊息的值為vkCode
                HookHandle.Mouse_KeyPress = vkCode;

                // vkCode 255 still updates Mouse_KeyPress but sets no string or flags, so
                // Mouse_showString keeps the value it had before.
                if (vkCode != 255)
                {
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_Buttondown = true;
                    // Holding a key makes Windows repeat key-down with the same vkCode. Comparing
                    // against Mouse_tempKeyPress turns those repeats off for display and keeps
                    // them out of Mouse_PressCount.
                    if (HookHandle.Mouse_tempKeyPress != vkCode)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                        HookHandle.Mouse_tempKeyPress = vkCode;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                }
            }//WM_SYSKEYDOWN被用來取得WM_KEYDOWN所無法取得的訊息，例如:Alt+Tab。以及其他按鍵在Alt被按下的期間被送出的訊息；如果WM_SYSKEYDOWN的DefWindProc沒有進行處理就交給Windows預設的按鍵處理方法去處理
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = vkCode;

                if (vkCode != 255)
                {
                    HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_Buttondown = false;
                    HookHandle.Mouse_PressCount--;
                    HookHandle.Mouse_showString = true;
                    // Clearing the temp press when that same key is released lets its next press
                    // be recorded again instead of being taken for a repeat.
                    if (HookHandle.Mouse_tempKeyPress == vkCode)
                    {
                        HookHandle.Mouse_tempKeyPress = 0;
                    }
                }
            }

            if (HookHandle.Mouse_showString)
            {
                bool pressDone = false;

                //取得按下特殊按鍵時的虛擬鍵碼
                if (vkCode == (byte)(Forms.Keys.Pause))
                {//19
                    SetKeyMacro("Pause", 0x048);
                    pressDone = true;
                }
                else if (vkCode == (byte)(Forms.Keys.NumLock))
                {//144
                    SetKeyMacro("Num Lock", 0x053);
                    pressDone = true;
                   
                }
                else if (vkCode == (byte)(Forms.Keys.Scroll))
                {//145
                    SetKeyMacro("Scroll Lock", 0x047);
                    pressDone = true;
                    
                }
                else
                {
                    // Several scan codes stand for two keys, and the extended flag picks one. Code
                    // 72 is "Up" when extended and "Num 8" when not; 55 is "PrtSc" or "Num *"; 83
                    // is "Delete" or "Num .". An extended code missing from this switch falls
                    // through to the PS/2 tables below.
                    if (capture)//extendKey
                    {
                        switch (scanCode)
                        {
                            case 72:
                                SetKeyMacro("Up", 0x052);
                                pressDone = true;
                                break;
                            case 80:
                                SetKeyMacro("Down", 0x051);
                                pressDone = true;
                                break;
                            case 75:
                                SetKeyMacro("Left", 0x050);
                                pressDone = true;
                                break;
                            case 77:
                                SetKeyMacro("Right", 0x04f);
                                pressDone = true;
                                break;
                            case 82:
                                SetKeyMacro("Insert", 0x049);
                                pressDone = true;
                                break;
                            case 71:
                                SetKeyMacro("Home", 0x04a);
                                pressDone = true;
                                break;
                            case 73:
                                SetKeyMacro("PgUp", 0x04b);
                                pressDone = true;
                                break;
                            case 83:
                                SetKeyMacro("Delete", 0x04c);
                                pressDone = true;
                                break;
                            case 79:
                                SetKeyMacro("End", 0x04d);
                                pressDone = true;
                                break;
                            case 81:
                                SetKeyMacro("PgDn", 0x04e);
                                pressDone = true;
                                break;
                            case 55:
                                SetKeyMacro("PrtSc", 0x046);
                                pressDone = true;
                                break;
                            case 53:
                                SetKeyMacro("Num /", 0x054);
                                pressDone = true;
                                break;
                            case 28:
                                SetKeyMacro("Num Enter", 0x058);
                                pressDone = true;
                                break;
                            case 0x1d:
                                SetKeyMacro("Right Ctrl", 0xe4);
                                pressDone = true;
                                break;
                            case 0x38:
                                SetKeyMacro("Right Alt", 0xe6);
                                pressDone = true;
                                break;
                        }
                    }
                    else
                    {
                        if (scanCode == 1)
                        {
                            SetKeyMacro("Esc", 0x029);
                            pressDone = true;
                        }
                        else if (scanCode == 83)
                        {
                            SetKeyMacro("Num .", 0x063);
                            pressDone = true;
                        }
                        else if (scanCode == 55)
                        {
                            SetKeyMacro("Num *", 0x055);
                            pressDone = true;
                        }
                        else if (scanCode == 74)
                        {
                            SetKeyMacro("Num -", 0x056);
                            pressDone = true;
                        }
                        else if (scanCode == 78)
                        {
                            SetKeyMacro("Num +", 0x057);
                            pressDone = true;
                        }
                        else if (scanCode == 82)
                        {
                            SetKeyMacro("Num 0", 0x062);
                            pressDone = true;
                        }
                        else if (scanCode == 79)
                        {
                            SetKeyMacro("Num 1", 0x059);
                            pressDone = true;
                        }
                        else if (scanCode == 80)
                        {
                            SetKeyMacro("Num 2", 0x05a);
                            pressDone = true;
                        }
                        else if (scanCode == 81)
                        {
                            SetKeyMacro("Num 3", 0x05b);
                            pressDone = true;
                        }
                        else if (scanCode == 75)
                        {
                            SetKeyMacro("Num 4", 0x05c);
                            pressDone = true;
                        }
                        else if (scanCode == 76)
                        {
                            SetKeyMacro("Num 5", 0x05d);
                            pressDone = true;
                        }
                        else if (scanCode == 77)
                        {
                            SetKeyMacro("Num 6", 0x05e);
                            pressDone = true;
                        }
                        else if (scanCode == 71)
                        {
                            SetKeyMacro("Num 7", 0x05f);
                            pressDone = true;
                        }
                        else if (scanCode == 72)
                        {
                            SetKeyMacro("Num 8", 0x060);
                            pressDone = true;
                        }
                        else if (scanCode == 73)
                        {
                            SetKeyMacro("Num 9", 0x061);
                            pressDone = true;
                        }
                    }
                }

                // Any key not matched above gets its name and code from Scan2Hid's PS/2 scan-code
                // tables, and the HID value is cast to byte, keeping only its low 8 bits.
                if (!pressDone)
                {
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(scanCode);
                    HookHandle.VERSA300EliteHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(scanCode);
                }
            }

            // This tail runs on every call past the nCode check, including key repeats and events
            // with Mouse_showString false.
            HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MaxMacroNumber;

            ShowMacroList(HookHandle.MaxMacroNumber);

            return 0;
        }
        /// <summary>
        /// Appends the key name to the pending press/release string and sets the step's HID code,
        /// for keys handled without the PS/2 tables.
        /// </summary>
        private void SetKeyMacro(string name, byte hidCode)
        {
            HookHandle.Mouse_keyString += name;
            HookHandle.VERSA300EliteHIDCode = hidCode;
        }
    }

}
