/*
 * Handles the macro and sensor side of the GM51 panel. It renames the selected macro, imports and
 * exports the 30×40 MacroData byte table, and turns that table into HookHandle's step lists. It
 * also filters typing in numeric text boxes and applies sensor settings to the device. Renaming
 * runs through CheckBox_RenameMacro: checking it opens TextBox_RenameMacro, and unchecking it
 * (also triggered by Return or Tab) stores and saves the name. Import decrypts a comma-separated
 * file, refills MacroData and calls ShowMacro, and export writes the same format encrypted. Sensor
 * apply copies UI choices into the current profile's *_temp fields on the UI thread, then
 * ApplySensor sends the device commands on Thread_Sensor and re-enables the UI through the
 * Dispatcher.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using Microsoft.Win32;
using System.IO;
using System.Text.RegularExpressions;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM51_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51_New : UserControl
    {
        /// <summary>
        /// Enters rename mode: IsEdit is set, the button switches to the save style, and
        /// Border_Disable_Rename and the bottom line appear. Button_Rename and macro recording are
        /// disabled, so the macro list can't change while a name is edited. Focusing the text box
        /// runs TextBox_RenameMacro_GotFocus, which loads the current name.
        /// </summary>
        private void CheckBox_RenameMacro_Checked(object sender, RoutedEventArgs e)
        {
            IsEdit = true;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit_save");
            GM51_Button_Macro_Editor.Visibility = Visibility.Collapsed;
            Border_Disable_Rename.Visibility = Visibility.Visible;
            BottomLine.Visibility = Visibility.Visible;
            Button_Rename.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
            TextBox_RenameMacro.Visibility = Visibility.Visible;
            TextBox_RenameMacro.Focus();
        }

        /// <summary>
        /// Commits the rename. The layout is restored first, then the typed name is written to
        /// DeviceNameData_Show (what the combo box shows) and to DeviceNameData (what is saved). A
        /// name equal to the localized default "T_String_Macro_ N" is saved as "", so only custom
        /// names are persisted. Example: index 2 with a blank box becomes the default label plus "
        /// 3", and that is stored as "".
        /// </summary>
        private void CheckBox_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            IsEdit = false;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM51_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Border_Caret.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;
            int index = ComboBox_MacroSwitch.SelectedIndex;
            // A null, empty or whitespace-only box is replaced by the default label for this slot,
            // using the 1-based slot number.
            if (string.IsNullOrEmpty(TextBox_RenameMacro.Text) || string.IsNullOrWhiteSpace(TextBox_RenameMacro.Text))
            { 
                TextBox_RenameMacro.Text = TryFindResource("T_String_Macro_") as string + " " + (index + 1).ToString();

            }
            ComboBox_MacroSwitch.ItemsSource = null;
            if (TextBox_RenameMacro.Text != TryFindResource("T_String_Macro_") as string + " " + (index + 1).ToString())
            {



                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.MacroName[index] = TextBox_RenameMacro.Text;
            }
            else
            {
                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.MacroName[index] = "";
            }

            DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[index] = TextBox_RenameMacro.Text;

            // Only DeviceNameData is saved, keyed by the MouseType text, so default names are
            // persisted as empty strings.
            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData);

            ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName;
            ComboBox_MacroSwitch.SelectedIndex = index;

            TextBox_RenameMacro.Text = "";

            CheckBox_RenameMacro.IsChecked = false;

            UIButtonStringChange();

            Border_Caret.Visibility = Visibility.Collapsed;
            

        }

        /// <summary>
        /// Restores the same layout as the Unchecked handler when focus leaves the box. It does not
        /// clear IsEdit, uncheck CheckBox_RenameMacro or store the name, because only the Unchecked
        /// handler commits a rename.
        /// </summary>
        private void TextBox_RenameMacro_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM51_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Collapsed;
            Border_Caret.Visibility = Visibility.Collapsed;
            BottomLine.Visibility = Visibility.Collapsed;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Collapsed;
            TextBox_RenameMacro.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Marking the right-button release handled keeps the TextBox's default context menu from
        /// opening, so clipboard actions can't be reached by mouse.
        /// </summary>
        private void TextBox_RenameMacro_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Cancels paste, copy and cut, including their keyboard shortcuts, so a name can only be
        /// typed.
        /// </summary>
        private void TextBox_RenameMacro_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Return or Tab unchecks the rename box, which runs CheckBox_RenameMacro_Unchecked and
        /// saves the name.
        /// </summary>
        private void TextBox_RenameMacro_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                CheckBox_RenameMacro.IsChecked = false;
            }
        }

        /// <summary>
        /// Loads the displayed name of the selected macro and selects all of it, so typing replaces
        /// the whole name. ComboBox_MacroSwitch.SelectedIndex must be a valid MacroName index here;
        /// -1 would throw.
        /// </summary>
        private void TextBox_RenameMacro_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            // 這些程式碼在 TextBox 獲取焦點之後執行  
            TextBox_RenameMacro.Text =  DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[ComboBox_MacroSwitch.SelectedIndex];
            TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
        }

        private void TextBox_RenameMacro_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Leaves the macro editor. It hides the setting canvas, restores StackPanel_Rename's
        /// Z-index from Zindex_temp, swaps Macro_Apply back to Button_Apply, then calls
        /// GM51_MacroData. Afterwards the full 30×40 MacroData table is copied into the backup
        /// buffer for the button being edited: Temp_ButtonNumber 176 to 180 picks MacroData_temp1
        /// to temp5, and any other value copies nothing.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.Visibility = Visibility.Visible;

            GM51_MacroData();

            // The copy runs after GM51_MacroData, so the backup holds the table as it stands once
            // that call returns.
            if (DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber == 176)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.MacroData_temp1[i][j] = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber == 177)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.MacroData_temp2[i][j] = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber == 178)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.MacroData_temp3[i][j] = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber == 179)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.MacroData_temp4[i][j] = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51.Temp_ButtonNumber == 180)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51.MacroData_temp5[i][j] = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Imports a macro file. The whole file is read, decoded as UTF-8, decrypted with
        /// CryptorEngine and split on commas. Token 0 must match the current MouseType text, token
        /// 1 is a length, and tokens from 2 on fill MacroData row by row, 40 bytes per row. A
        /// decrypt or parse failure, or a file with too few tokens, is logged and shows the
        /// StringDataError popup.
        /// </summary>
        private void Button_Macro_Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            if (openFileDialog.ShowDialog() == true)
            {
                using (FileStream SourceStream = File.OpenRead(openFileDialog.FileName))
                {
                    byte[] bytes = new byte[SourceStream.Length];

                    SourceStream.Read(bytes, 0, bytes.Length);

                    try
                    {
                    string dectyptedText = CryptorEngine.Decrypt(UTF8Encoding.UTF8.GetString(bytes, 0, bytes.Length), true);

                    string[] tokens = dectyptedText.Split(',');
                    
                    // The type check runs before anything is cleared, so a file for another mouse
                    // leaves the current macro lists and MacroData untouched.
                    if(tokens[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }

                    // The step lists and every MacroData row are emptied first, so bytes past the
                    // imported length stay zero. ShowMacro then stops at the first zero action
                    // byte.
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    for (int i = 0; i < 30; i++)
                    {
                        Array.Clear(DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i], 0, 40);
                    }

                    // Convert.ToByte limits the length to 0–255; a larger value throws into the
                    // catch. Copying stops once tokens_count / 4 exceeds length. Example: length 2
                    // copies tokens 0 to 11 (three 4-byte records) and stops at tokens_count 12.
                    // The break leaves only the inner loop, but tokens_count no longer grows, so
                    // every later row breaks at once.
                    int length = Convert.ToByte(tokens[1]);
                    int tokens_count = 0;

                    for (int i = 0; i < 30; i++)
                    {
                        for (int j = 0; j < 40; j++)
                        {
                            if (tokens_count / 4 > length)
                                break;
                            DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j] = Convert.ToByte(tokens[(2 + tokens_count)]);
                            tokens_count++;
                        }
                    }
                    // Rebuilds the visible step list from the freshly imported table.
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
        /// Decodes MacroData into HookHandle's step lists. It first loads the key-name table for
        /// the current input language (German, UK or default), so GetKeyNameFromHid names keys for
        /// the user's layout; a load failure is only logged. Each row is then read as ten 4-byte
        /// records: byte 0 is the code, byte 1 the action (0x5C release, 0x3C press), and bytes 2–3
        /// a little-endian delay.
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

            bool Last = false;
            int index = 0;
            int Delay = 0;
            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 40; j += 4)
                {
                    // The first record whose action byte is neither press nor release ends the
                    // scan. Last breaks this row, and the check after the inner loop breaks the
                    // outer loop. Example: an all-zero table stops at row 0, record 0, leaving the
                    // lists empty.
                    if (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 1] != 0x3C && DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 1] != 0x5C)
                    {
                        Last = true;
                        break;
                    }
                    // Records with code 0 or 0xFF add no step and do not update Delay, but they
                    // don't end the scan.
                    if (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j] != 0 && DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j] != 0xFF)
                    {
                        // Create OnetStep
                        HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                        HookHandle.GM51WHIDCode = DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j];



                        if (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 1] == 0x5C)
                        {
                            HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                            HookHandle.Mouse_isdown = false;
                        }
                        else if (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 1] == 0x3C)
                        {
                            HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                            HookHandle.Mouse_isdown = true;
                        }

                        // Each step takes the delay read from the previous step's record, so the
                        // first step always gets 0. A record's own delay is shown on the step
                        // after it.
                        HookHandle.MacroOneStep_Mouse._delaytime = Delay;
                        // Step indexes start at 1 and count only records that produced a step.
                        index++;


                        // Codes 176 to 180 are mouse buttons with localized names; every other
                        // code is looked up as a key HID code in the loaded table.
                        switch (HookHandle.GM51WHIDCode)
                        {
                            case 176: HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string; break;
                            case 177: HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string; break;
                            case 178: HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string; break;
                            case 179: HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX1") as string; break;
                            case 180: HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX2") as string; break;
                            default: HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM51WHIDCode); break;
                        }


                        HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                        HookHandle.MacroOneStep_Mouse.index = index;
                        HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM51WHIDCode;
                        //Adding to MacroAllStep
                        Dispatcher.Invoke(() =>
                        {
                            HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                            HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                            HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                            HookHandle.Mouse_myStringLists.Add(Delay.ToString());
                            HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                        });
                        //Calculte Delay
                        Delay = (DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 2] + DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j + 3] * 256) / 2;
                        HookHandle.MacroOneStep_Mouse = null;
                    }
                }
                if (Last)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Exports the macro in the format the import handler reads: MouseType, GM51MacroLength,
        /// then all 1200 MacroData bytes, each followed by a comma. The text is built in the shared
        /// GM51MacroData field, encrypted with CryptorEngine and written as a .txt file.
        /// </summary>
        private void Button_Macro_Export_Click(object sender, RoutedEventArgs e)
        {

            string excuteSQLstring = string.Empty ;

            DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
            GM51_MacroData();
            // The length is read after GM51_MacroData has run, so it reflects the table as that
            // call leaves it.
            DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroData += DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroLength.ToString() + ",";


            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 40; j++)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroData += DataCenter._MainWindow.Device_Mouse_GM51.MacroData[i][j] + ",";
                }
            }

            excuteSQLstring = DataCenter._MainWindow.Device_Mouse_GM51.GM51MacroData;

            
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ".txt";
            dlg.Filter = "Text documents (.txt)|*.txt";
            dlg.FileName = "Macro";

            if (dlg.ShowDialog() == true)
            {
                // An existing target is set to Normal attributes and deleted first, because
                // WriteAllText fails on a hidden or read-only file.
                if (System.IO.File.Exists(dlg.FileName))
                {
                    System.IO.File.SetAttributes(dlg.FileName, System.IO.FileAttributes.Normal);
                    System.IO.File.Delete(dlg.FileName);
                }

                System.IO.File.WriteAllText(dlg.FileName, CryptorEngine.Encrypt(excuteSQLstring, true));
            }
        }
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }
        /// <summary>
        /// Hides the custom caret border once the box loses focus, so it isn't left drawn over an
        /// inactive field.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Clicking the delay box also selects its radio button, so entering a delay picks the
        /// assigned-delay option.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Clears the Shift flag set in TextBox_PreviewKeyDown. While the flag is set, every key is
        /// rejected, so Shift can't produce the symbols on the digit row.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = false;
        }

        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Keeps the delay between 0 and 16000: a blank box becomes "0" and anything above 16000
        /// becomes "16000". Setting Text raises this event again, and the second pass finds an
        /// in-range value and stops. Text that Convert.ToInt32 can't parse, such as a value beyond
        /// int range, is logged and reset to "0".
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text == "")
                    TextBox_AssignDelayTime.Text = "0";
                else if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                    TextBox_AssignDelayTime.Text = "16000";

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + ex.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /// <summary>
        /// Allows only digit-row keys, numpad digits, IME-processed numpad keys, Backspace, Delete,
        /// Left and Right. Every other key, including Tab and Enter, and any key while Shift is
        /// held, is marked handled.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = true;
            if (!bPressShift)
            {
                if (!((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                    || ((int)e.ImeProcessedKey >= (int)Key.NumPad0 && (int)e.ImeProcessedKey <= (int)Key.NumPad9)
                    || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))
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
        /// Second filter on composed text: any non-digit character cancels the input, which also
        /// covers text that doesn't arrive as a plain key press.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        /// <summary>
        /// Starts a sensor apply. On the UI thread it shows the loading popup, disables
        /// Canvas_PopContent and clears ReadFeedbackData. It then reads the UI into the current
        /// profile: AngleSnap_temp is 1 when checked, and MotionSync_Temp is inverted (checked
        /// gives 0). Lift_temp is 0 for the first option and 2 for any other. A check box in the
        /// null state leaves its temp value unchanged.
        /// </summary>
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            ReadFeedbackData = false;

            Canvas_PopContent.IsEnabled = false;

            DataCenter._MainWindow.WriteLog("========================================================");

            DataCenter._MainWindow.WriteLog("Sensor Apply");

            DataCenter._MainWindow.WriteLog("Get the current UI settings");
            if (CheckBox_AngleSnap.IsChecked == true)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap_temp = 1;
            }
            else if (CheckBox_AngleSnap.IsChecked == false)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap_temp = 0;
            }

            if (CheckBox_MotionSync.IsChecked == true)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].MotionSync_Temp = 0;
            }
            else if (CheckBox_MotionSync.IsChecked == false)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].MotionSync_Temp = 1;

            }

            if (ComboBox_LiftSwitch.SelectedIndex == 0)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].Lift_temp = 0;
            }
            else
            {
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].Lift_temp = 2;
            }

            // Stores 2 raised to the selected index. Example: index 3 gives 8, which ApplySensor
            // reports as 1000. Index -1 gives 0.5, which the byte cast turns into 0.
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate =
                (byte)(Math.Pow(2, (double)ComboBox_PollingRateSwitch.SelectedIndex));

            ModifyDpiIndex_temp();

            // Only one apply runs at a time: a still-running previous thread is aborted before a
            // new one starts. ApplySensor's catch skips the UI restore on ThreadAbortException and
            // leaves that to the new run.
            if (Thread_Sensor == null)
            {
                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
            else
            {
                if (Thread_Sensor.IsAlive)
                    Thread_Sensor.Abort();

                Thread_Sensor = new Thread(ApplySensor);
                Thread_Sensor.Start();
            }
        }
        /// <summary>
        /// Runs on Thread_Sensor and sends the commands in this order: EnableRemoteControl,
        /// SetSensor_New, SetDPIValue, SetPollingRate, Save, DisableRemoteControl. The temp values
        /// are copied to the live AngleSnap, MotionSync and Lift fields only after Save and
        /// DisableRemoteControl return, so an exception in the sequence leaves the live fields as
        /// they were. UI controls are touched only through the Dispatcher.
        /// </summary>
        private void ApplySensor()
        {
            try
            {
                DataCenter._MainWindow.WriteLog("Finish");

                DataCenter._MainWindow.WriteLog("Command the device");

                DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();

                DataCenter._MainWindow.WriteLog("Set Sensor");

                DataCenter._MainWindow.Device_Mouse_GM51.SetSensor_New();

                DataCenter._MainWindow.WriteLog("Sensor Finish");

                DataCenter._MainWindow.WriteLog("Set DPI Value");

                DataCenter._MainWindow.Device_Mouse_GM51.SetDPIValue();

                DataCenter._MainWindow.WriteLog("DPI Value Finish");

                DataCenter._MainWindow.WriteLog("Set Polling Rate");

                DataCenter._MainWindow.Device_Mouse_GM51.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate);

                DataCenter._MainWindow.WriteLog("Polling Rate Finish");

                DataCenter._MainWindow.WriteLog("Save current settings");

                DataCenter._MainWindow.Device_Mouse_GM51.Save();

                DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();

                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap_temp;
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].MotionSync = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].MotionSync_Temp;
                DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].Lift = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].Lift_temp;

                DataCenter._MainWindow.WriteLog("Finish");


                // Maps the stored power of two to an SDK polling-rate action: 1 gives 8000 and 64
                // gives 125, halving at each step. Any other value sends no action.
                switch (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].PollingRate)
                {
                    case 1:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_8000");
                        break;
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_4000");
                        break;
                    case 4:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_2000");
                        break;
                    case 8:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_1000");
                        break;
                    case 16:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_500");
                        break;
                    case 32:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_250");
                        break;
                    case 64:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51_125");
                        break;

                }
                // Only Lift values 2 and 4 send an action, so the 0 stored for the first lift
                // option reports nothing.
                switch (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].Lift)
                {
                    case 2:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM51_Low");
                        break;
                    case 4:
                        DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM51_High");
                        break;
                }


                if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].AngleSnap_temp == 1)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM51_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM51_Off");
                }

                if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51.Profile].MotionSync_Temp == 0)
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM51_On");
                }
                else
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM51_Off");
                }

                // InvokeAsync queues the UI work without waiting, so "Sensor Apply Finish" may be
                // logged before it runs. The DPI action uses DPI_All_SliderValue.Text read on the
                // UI thread. Afterwards the panel is re-enabled, ReadFeedbackData restored, and
                // SetDeviceSync is given a code chosen by mouse type. Other mouse types get no
                // sync call.
                Dispatcher.InvokeAsync(() =>
                {
                    DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM51_" + DPI_All_SliderValue.Text);
                    Canvas_PopContent.IsEnabled = true;
                    ReadFeedbackData = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;

                    switch (DataCenter._MainWindow.MouseType)
                    {
                        case MainWindow.EnumMouseType.GM51W_Mouse:
                            DataCenter._MainWindow.SetDeviceSync("0D5B");
                            break;
                        case MainWindow.EnumMouseType.GM51W_Dongle:
                            DataCenter._MainWindow.SetDeviceSync("0D5C");
                            break;
                    }
                });

                DataCenter._MainWindow.WriteLog("Sensor Apply Finish");
            }
            catch (Exception ex)
            {
                // On failure, unless a newer apply aborted this one, the loading popup is hidden
                // and Canvas_PopContent and ReadFeedbackData are restored.
                if (!(ex is ThreadAbortException))
                {
                    Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Canvas_PopContent.IsEnabled = true;
                        ReadFeedbackData = true;
                    });
                }
                // Logs the inner exception, source and message for every failure, aborts included.
                DataCenter._MainWindow.WriteLog("\n\n\t[ ERROR ]\n\tFunction : ApplySensor" +
                    "\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source +
                    "\n\tMessage : " + ex.Message + "\n");
            }
        }
    }
}
