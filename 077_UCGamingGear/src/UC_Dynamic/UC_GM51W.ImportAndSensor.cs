/*
 * Handles the GM51W mouse page's macro renaming, button picking on the mouse diagram, macro import
 * and export, digit-only delay input, and applying sensor settings. Macro bytes live in MacroData
 * on the shared Device_Mouse_GM51W object. MacroData is 30 rows of 40 bytes, with four bytes per
 * step. Import fills MacroData from an encrypted comma-separated file, ShowMacro turns it into the
 * HookHandle step lists, and export writes it out again in the same layout. Picking a button sets
 * Temp_ButtonNumber (0xB0–0xB4), and Button_Back_Click uses that to choose which per-button buffer
 * gets a copy of MacroData. Sensor apply reads controls on the UI thread, sends device commands
 * from a worker thread, and re-enables the popup through the dispatcher.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using DsonFile;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM51W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51W : UserControl
    {
        #region Mouse Setting

        //宏名稱編輯-Start---------------------------------------------------------------------------
        private void CheckBox_RenameMacro_Unchecked(object sender, RoutedEventArgs e)
        {
            // Commits a rename when the edit toggle is cleared, either by the user or by
            // Return/Tab in the text box. It restores the non-editing UI, stores the name in the
            // selected slot and rewrites the whole name file.
            IsEdit = false;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM51W_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Hidden;
            Border_Caret.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Hidden;
            TextBox_RenameMacro.Visibility = Visibility.Hidden;
            // The slot index is read once and reused after ItemsSource is reset, because clearing
            // ItemsSource also clears the selection.
            int s = ComboBox_MacroSwitch.SelectedIndex;
            // An empty name falls back to the resource prefix plus the one-based slot number. For
            // example, slot index 2 becomes the prefix followed by "3".
            if (TextBox_RenameMacro.Text == "") TextBox_RenameMacro.Text = (TryFindResource("T_String_Macro_") as string) + (s + 1).ToString();
            // Detaching the source before editing and reattaching it after makes the combo box
            // rebuild its items and show the new name.
            ComboBox_MacroSwitch.ItemsSource = null;
            List_MacroName[s].Value = TextBox_RenameMacro.Text;
            DirectoryDetect();
            // FileMode.Create truncates any existing file, so the file always holds exactly one
            // line per slot, in slot order, after this write.
            using (System.IO.FileStream D = new System.IO.FileStream(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType + "\\" + DataCenter._MainWindow.MouseType + "_Macro", System.IO.FileMode.Create))
            {
                using (System.IO.StreamWriter T = new System.IO.StreamWriter(D))
                {
                    for (int x = 0; x < List_MacroName.Count; x++) T.WriteLine(List_MacroName[x].Value);
                }
                D.Close();
            }
            ComboBox_MacroSwitch.ItemsSource = List_MacroName;
            // Restores the slot that was selected before ItemsSource was swapped.
            ComboBox_MacroSwitch.SelectedIndex = s;
            TextBox_RenameMacro.Text = "";
            // The box is already unchecked here, so this assignment raises no second Unchecked
            // event.
            CheckBox_RenameMacro.IsChecked = false;
            UIButtonStringChange();
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Restores the same non-editing UI as the Unchecked handler but does not save the name or
        /// clear the toggle. Leaving the box drops the typed text unless Return, Tab or the toggle
        /// commits it first.
        /// </summary>
        private void TextBox_RenameMacro_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            CheckBox_RenameMacro.Style = (Style)TryFindResource("Gaming_Style_Button_Profile_Edit");
            GM51W_Button_Macro_Editor.Visibility = Visibility.Visible;
            Border_Disable_Rename.Visibility = Visibility.Hidden;
            Border_Caret.Visibility = Visibility.Hidden;
            BottomLine.Visibility = Visibility.Hidden;
            Button_Rename.IsEnabled = true;
            CheckBox_MacroRecord.IsEnabled = true;
            Border_Caret.Visibility = Visibility.Hidden;
            TextBox_RenameMacro.Visibility = Visibility.Hidden;
        }

        private void TextBox_RenameMacro_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marks the right-click as handled so the text box's context menu does not open.
            e.Handled = true;
        }

        private void TextBox_RenameMacro_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocks clipboard commands, so a name can only be typed key by key and passes through
            // the PreviewKeyDown filter.
            if ((e.Command == ApplicationCommands.Paste) || (e.Command == ApplicationCommands.Copy) || (e.Command == ApplicationCommands.Cut)) e.Handled = true;
        }

        private void TextBox_RenameMacro_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space and IME-composed keys are swallowed, so names cannot contain spaces or IME
            // input.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed) e.Handled = true;
            // Return and Tab commit the rename by unchecking the toggle, which runs
            // CheckBox_RenameMacro_Unchecked.
            if (e.Key == Key.Return || e.Key == Key.Tab) CheckBox_RenameMacro.IsChecked = false;
        }

        private void TextBox_RenameMacro_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
            // Loads the current slot's name and selects all of it, so typing replaces the old
            // name.
            TextBox_RenameMacro.Text = List_MacroName[ComboBox_MacroSwitch.SelectedIndex].Value;
            TextBox_RenameMacro.Select(0, TextBox_RenameMacro.Text.Length);
        }

        private void TextBox_RenameMacro_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Keeps the custom caret border in step with the selection; the same helper serves the
            // delay text boxes.
            ChangeCaretPos(sender as TextBox);
        }
        //宏名稱編輯--End----------------------------------------------------------------------------

        //滑鼠按鍵板------Start-------------------------------------------------------------------
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            // When CheckButtonL() fails, the highlighted path keeps its pressed style and the
            // pending button number falls back to the committed one, so the selection does not
            // move.
            if (CheckButtonL())
            {
                // Switching buttons while the macro editor is open first runs Button_Back_Click.
                // That saves the editor's data into the buffer of the button still in
                // Temp_ButtonNumber, before the number changes below.
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    Button_Back_Click(null, null);
                    Canvas_MacroSetting.Visibility = Visibility.Hidden;
                    CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                }
                path.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                // radioButton is the button last hovered, set by MouseEnter. Its position among
                // the first five dictionary entries gives the code 176+i. For example, the third
                // entry gives 178 (0xB2), which ShowMacro labels as the middle button.
                for (int i = 0; i < 5; i++) if (radioButton == Dict_RadioToPath.ElementAt(i).Key) DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber = (byte)(176 + i);
                // Remembers the checked button and its path, so Unchecked and the failure branch
                // can restyle them later.
                radioButton_Checked = radioButton;
                path_Checked = path;
                // Commits the pending number and loads the chosen button's settings from the
                // profile.
                DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber);
            }
            else
            {
                path_Checked.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber;
            }
        }

        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            // path_Checked is still the previously checked button's path, because the new button's
            // Checked handler updates it only afterwards.
            path_Checked.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
        }

        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover records the button and its path in shared fields, which the Checked handler
            // then reads.
            radioButton = sender as RadioButton;
            path = Dict_RadioToPath[radioButton];
            // Only unchecked buttons get the hover highlight; a checked button keeps its pressed
            // style.
            if (radioButton.IsChecked == false) path.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
        }

        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            if (radioButton.IsChecked == false) path.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_default");
            // After the pointer leaves, the shared fields point back at
            // RadioButton_ButtonSetting1. A Checked event raised without a hover therefore acts on
            // that first button.
            radioButton = RadioButton_ButtonSetting1; path = Dict_RadioToPath[radioButton];
        }
        //滑鼠按鍵板-End----------------------------------------------------------------
        #endregion

        //修改DPI數值
        private void ComboBox_DPISwitch_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Makes the same ModifyDpiIndex_temp call that ApplySensor makes before sending
            // settings.
            ModifyDpiIndex_temp();
        }
        #region 巨集設定 Macro Setting
        /// <summary>
        /// Closes the macro editor, restores the rename panel's saved Z-order and swaps the apply
        /// buttons. It then copies all 1200 MacroData bytes into the buffer of the button in
        /// Temp_ButtonNumber.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Hidden;
            MacroSettingBorder.Visibility = Visibility.Hidden;
            Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
            Macro_Apply.Visibility = Visibility.Hidden;
            Button_Apply.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.Visibility = Visibility.Visible;
            GM51W_MacroData();
            // Codes 0xB0–0xB4 match the 176+i values set when a button is checked. Any other value
            // copies nothing.
            if (DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber == 0x00B0)
            {
                for (int i1 = 0; i1 < 30; i1++) for (int i2 = 0; i2 < 40; i2++) DataCenter._MainWindow.Device_Mouse_GM51W.MacroData_temp1[i1][i2] = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2];
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber == 0x00B1)
            {
                for (int i1 = 0; i1 < 30; i1++) for (int i2 = 0; i2 < 40; i2++) DataCenter._MainWindow.Device_Mouse_GM51W.MacroData_temp2[i1][i2] = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2];
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber == 0x00B2)
            {
                for (int i1 = 0; i1 < 30; i1++) for (int i2 = 0; i2 < 40; i2++) DataCenter._MainWindow.Device_Mouse_GM51W.MacroData_temp3[i1][i2] = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2];
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber == 0x00B3)
            {
                for (int i1 = 0; i1 < 30; i1++) for (int i2 = 0; i2 < 40; i2++) DataCenter._MainWindow.Device_Mouse_GM51W.MacroData_temp4[i1][i2] = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2];
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber == 0x00B4)
            {
                for (int i1 = 0; i1 < 30; i1++) for (int i2 = 0; i2 < 40; i2++) DataCenter._MainWindow.Device_Mouse_GM51W.MacroData_temp5[i1][i2] = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2];
            }
        }
        /*********巨集匯入匯出*********/
        private void Button_Macro_Import_Click(object sender, RoutedEventArgs e)
        {
            // Opens any chosen file. The contents must decrypt to "type,length,byte,byte,…", which
            // is the layout export writes.
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == true)
            {
                using (System.IO.FileStream fs = System.IO.File.OpenRead(ofd.FileName))
                {
                    Byte[] btArray = new Byte[fs.Length];
                    fs.Read(btArray, 0, btArray.Length);
                    try
                    {
                    // CryptorEngine.Decrypt receives the whole file decoded as UTF-8. Any
                    // exception it or a later step throws is caught below and shows the data-error
                    // popup.
                    string js1 = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(btArray, 0, btArray.Length), true);
                    string[] js2 = js1.Split(',');
                    // The first field must equal the current mouse type's string form, so a file
                    // exported for another mouse type is refused before anything is cleared.
                    if (js2[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }
                    byte gMacroLength;
                    // The second field must parse as a byte L. The loop below reads (L+1)*4
                    // values, capped at 1200, so at least that many must follow the two header
                    // fields. For example, L=2 needs 12 more values.
                    if (js2.Length < 2 || !byte.TryParse(js2[1], out gMacroLength) || js2.Length < 2 + Math.Min((gMacroLength + 1) * 4, 1200))
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        return;
                    }
                    // The step lists and all MacroData rows are emptied before parsing. A value
                    // that later fails Convert.ToByte leaves the lists empty and MacroData written
                    // only up to that value.
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    // Bytes past the copied count stay zero after this clear.
                    for (int i = 0; i < 30; i++) Array.Clear(DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i], 0, 40);
                    int i1; i1 = 0;
                    for (int i2 = 0; i2 < 30; i2++)
                    {
                        for (int i3 = 0; i3 < 40; i3++)
                        {
                            // i1 counts bytes copied so far, so i1/4 is the step number. Copying
                            // stops after step L, which means L is the last step's index rather
                            // than the step count. The break leaves only the inner loop, but each
                            // later row breaks at once.
                            if (i1/4 > gMacroLength)
                            {
                                break;
                            }
                            // The first two fields are the mouse type and the length, so macro
                            // bytes start at index 2. A file holding fewer values than the
                            // length calls for was turned away above.
                            DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i2][i3] = Convert.ToByte(js2[2+i1]);
                            i1++;
                        }
                    }                 
                    // Rebuilds the step lists from the freshly loaded bytes.
                    ShowMacro();
                    }
                    catch (Exception)
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        //*** read macro data and mapping macro list to hid code ***/
        private void ShowMacro()
        {
            {
                // Walks MacroData in four-byte records: key code, action (0x3C press, 0x5C
                // release), then delay low byte and high byte. Each accepted record becomes one
                // step in Mouse_MacroAllStepList, plus four strings in Mouse_myStringLists.
                bool jMacroPraseEnd; jMacroPraseEnd = false;
                int iM; iM = 0; int Delay; Delay = 0;
                for (int i1 = 0; i1 < 30; i1++)
                {
                    for (int i2 = 0; i2 < 40; i2 += 4)
                    {
                        // Any action byte other than press or release ends parsing for both loops.
                        // An all-zero record therefore marks the end of the macro.
                        if (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2 + 1] != 0x3C && DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2 + 1] != 0x5C)
                        {
                            jMacroPraseEnd = true; break;
                        }
                        else if (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2] != 0x00 && DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2] != 0xFF)
                        {
                            HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);
                            HookHandle.GM51WHIDCode = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2];
                            if (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2 + 1] == 0x5C) { HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " "; HookHandle.Mouse_isdown = false; }
                            else if (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2 + 1] == 0x3C) { HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " "; HookHandle.Mouse_isdown = true; }
                            // A step is given the delay parsed from the previous accepted record,
                            // so the first step always gets 0.
                            HookHandle.MacroOneStep_Mouse._delaytime = Delay;
                            iM++;
                            // Codes 0xB0–0xB4 are shown as the five mouse buttons. Every other
                            // code is looked up as a HID key name.
                            switch (HookHandle.GM51WHIDCode)
                            {
                                case 0x00B0: HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string; break;
                                case 0x00B1: HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string; break;
                                case 0x00B2: HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string; break;
                                case 0x00B3: HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX1") as string; break;
                                case 0x00B4: HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX2") as string; break;
                                default: HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.GM51WHIDCode); break;
                            }
                            HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                            HookHandle.MacroOneStep_Mouse.index = iM;
                            HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.GM51WHIDCode;
                            // The lists are filled on the UI thread, presumably because they feed
                            // bound views. Delay is captured by reference, and Invoke runs
                            // synchronously, so the value read here is still the current step's
                            // delay before the Delay assignment below overwrites it.
                            Dispatcher.Invoke((Action)(() =>
                            {
                                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);
                                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                                HookHandle.Mouse_myStringLists.Add(Delay.ToString());
                                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                            }));
                            // The stored 16-bit little-endian value is halved to get the delay for
                            // the next step. For example, bytes 0xC8,0x00 give 200/2 = 100.
                            Delay = (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2 + 2] + DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i1][i2 + 3] * 256) / 2;
                            // Each step gets a fresh MacroOneStep on the next match, so the object
                            // already added to the list is not reused.
                            HookHandle.MacroOneStep_Mouse = null;
                        }
                    }
                    if (jMacroPraseEnd) break;
                }
            }
        }

        /// <summary>
        /// Builds "type,length," followed by all 1200 MacroData bytes, each with a trailing comma,
        /// then encrypts the result and writes it. Import reads this same layout.
        /// </summary>
        private void Button_Macro_Export_Click(object sender, RoutedEventArgs e)
        {
            String GMString;
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = "Macro";
            DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
            // Runs between writing the type and the length field, and the length is read from
            // GM51WMacroLength right after.
            GM51W_MacroData();
            DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData = DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData + DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroLength.ToString() + ",";
            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 40; j++)
                    DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData = DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData + DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i][j] + ",";
            }
            GMString = DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroData;			
            sfd.DefaultExt = ".txt"; sfd.Filter = "Text documents (.txt)|*.txt";
            if (sfd.ShowDialog() == true)
            {
                // Clearing the attributes first lets a read-only target be deleted and replaced.
                if (System.IO.File.Exists(sfd.FileName))
                {
                    System.IO.File.SetAttributes(sfd.FileName, System.IO.FileAttributes.Normal);
                    System.IO.File.Delete(sfd.FileName);
                }
                // WriteAllText stores the encrypted string as UTF-8, which is the encoding import
                // uses to turn the bytes back into text.
                System.IO.File.WriteAllText(sfd.FileName, CryptorEngine.Encrypt(GMString, true));
            }
        }

        /********** 数据处理 **********/
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // GetTextBoxFocus is a shared flag that these numeric text boxes set on focus and
            // clear on blur, as the rename box does.
            GetTextBoxFocus = true;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            // Hides the custom caret once the box loses focus.
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the delay box selects the assign-delay option, so the typed value is the
            // one that applies.
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Shift clears the flag that blocks all keys in TextBox_PreviewKeyDown.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) bPressShift = false;
        }

        /********** 输入控制-禁止复制/剪切/粘贴 PreviewExecute **********/
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocks paste, copy and cut, so text can only arrive through the filtered key
            // handler.
            if ((e.Command == ApplicationCommands.Paste) || (e.Command == ApplicationCommands.Copy) || (e.Command == ApplicationCommands.Cut)) e.Handled = true;
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Suppresses the context menu, which would otherwise offer paste.
            e.Handled = true;
        }

        //延遲時間不可為空且不超過16000
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Setting Text here raises TextChanged again. The second pass sees "0", which parses,
            // so no loop follows.
            if (TextBox_AssignDelayTime.Text == "") TextBox_AssignDelayTime.Text = "0";
            else
            {
                // Values above 16000, also a digit string beyond int range, are clamped to 16000.
                // Other text that is not a number is reset to "0".
                if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue)) TextBox_AssignDelayTime.Text = Array.TrueForAll(TextBox_AssignDelayTime.Text.ToCharArray(), char.IsDigit) ? "16000" : "0";
                else if (delayValue > 16000) TextBox_AssignDelayTime.Text = "16000";
            }
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }

        /********** 输入控制-只能输入数字和BackSpace/Delete/方向键 PreviewKeyDown **********/
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) bPressShift = true;
            // While Shift is held every key is dropped, which keeps shifted digit keys from
            // entering symbols. Otherwise only top-row and numpad digits, numpad keys seen through
            // an IME, Backspace, Delete and Left/Right pass.
            if (bPressShift || !((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right)) e.Handled = true;
        }
        #endregion
        #region 附屬功能
        #region Sensor設定APPLY按鈕事件

        //AngleSnap_temp:0->角度矯正關閉；1->角度矯正開啟
        //MotionSync_Temp:0->運動同步開啟；1->運動同步關閉
        private void Sensor_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Shows the loading image, pauses feedback reading and disables the popup content
            // until ApplySensor's final dispatcher call undoes all three.
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            ReadFeedbackData = false;
            Canvas_PopContent.IsEnabled = false;
            // Only one apply worker runs at a time. A previous worker that is still running is
            // aborted before a new one starts.
            if (Thread_Sensor == null)
            {
                Thread_Sensor = new System.Threading.Thread(ApplySensor);
                Thread_Sensor.Start();
            }
            else
            {
                if (Thread_Sensor.IsAlive)
                {
                    Thread_Sensor.Abort();
                }
                Thread_Sensor = new System.Threading.Thread(ApplySensor);
                Thread_Sensor.Start();
            }
        }
        
        /// <summary>
        /// Runs on the worker thread. Control values are read synchronously through the dispatcher,
        /// device commands go out from this thread, and UI state is restored asynchronously at the
        /// end.
        /// </summary>
        private void ApplySensor()
        {
            Dispatcher.Invoke((Action)(() =>
            {
                // A checkbox in the indeterminate state leaves the existing value unchanged,
                // because only true and false are handled.
                if (CheckBox_AngleSnap.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp = 1;
                }
                else if (CheckBox_AngleSnap.IsChecked == false)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp = 0;
                }
                // MotionSync_Temp uses the reverse sense from AngleSnap_temp: 0 means on.
                if (CheckBox_MotionSync.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync_Temp = 0;
                }
                else if (CheckBox_MotionSync.IsChecked == false)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync_Temp = 1;
                }
                // Index 0 is stored as 0x02 and any other index as 0x04. The SDK switch below
                // reports these as Low and High.
                if (ComboBox_LiftSwitch.SelectedIndex == 0) DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift_temp = 0x02; else DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift_temp = 0x04;
                // The polling byte is 2^index. For example, index 3 gives 0x08, and the switch below
                // reports that as 1000. Indexes 3–6 map to 1000/500/250/125. Index 8 or above
                // overflows the byte cast.
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate = (byte)Math.Pow(2, ComboBox_PollingRateSwitch.SelectedIndex);
                if (CheckBox_LEDSleepMode.IsChecked == true)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].LEDSleepMode = 0x01;
                }
                else if (CheckBox_LEDSleepMode.IsChecked == false)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].LEDSleepMode = 0x00;
                }
                // Runs inside the same dispatcher block, so it sees the UI as it was when apply
                // began.
                ModifyDpiIndex_temp();
            }));
            // Device writes are wrapped in EnableRemoteControl/DisableRemoteControl, with Save
            // called before control is released.
            DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM51W.SetSensor();
            DataCenter._MainWindow.Device_Mouse_GM51W.SetLEDSleepMode(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].LEDSleepMode);
            // On the dongle, the link is disconnected and the polling rate is sent twice, with the
            // flag true and then false. A wired connection sends only the false call.
            if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.SetDongleDisConnect();
                DataCenter._MainWindow.Device_Mouse_GM51W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate, true);
                DataCenter._MainWindow.Device_Mouse_GM51W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate, false);
            }
            else DataCenter._MainWindow.Device_Mouse_GM51W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate, false);
            
            DataCenter._MainWindow.Device_Mouse_GM51W.Save();
            DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();
            // The committed AngleSnap, MotionSync and Lift fields are updated from their temp
            // copies only after the device calls return.
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp;
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync_Temp;
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift_temp;
            SaveLowBatteryOSD();
            // Only the four rates from indexes 3–6 send an SDK action; any other byte sends none.
            switch (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].PollingRate)
            {
                case 0x08: DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51W_1000"); break;
                case 0x10: DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51W_500"); break;
                case 0x20: DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51W_250"); break;
                case 0x40: DataCenter._MainWindow.SendActionToSDK("Mouse_PollingRate_GM51W_125"); break;
            }
            switch (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].Lift)
            {
                case 0x02: DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM51W_Low"); break;
                case 0x04: DataCenter._MainWindow.SendActionToSDK("Mouse_LiftDistance_GM51W_High"); break;
            }
            // The SDK reports use the temp values, which equal the just-committed fields.
            if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].AngleSnap_temp == 1) DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM51W_On"); else DataCenter._MainWindow.SendActionToSDK("Mouse_AngleSnapping_GM51W_Off");
            if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)DataCenter._MainWindow.Device_Mouse_GM51W.Profile].MotionSync_Temp == 0) DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM51W_On"); else DataCenter._MainWindow.SendActionToSDK("Mouse_MotionSync_GM51W_Off");

            // InvokeAsync lets the worker finish without waiting for the UI. The DPI text is read
            // on the UI thread here, after all device writes are done.
            Dispatcher.InvokeAsync((Action)(() =>
            {
                DataCenter._MainWindow.SendActionToSDK("Mouse_DPI_GM51_" + Slider_DPI_All.TextBox_DPI.Text);
                Canvas_PopContent.IsEnabled = true;
                ReadFeedbackData = true;
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }));

        }

        #endregion
        
        #endregion
    }
}
