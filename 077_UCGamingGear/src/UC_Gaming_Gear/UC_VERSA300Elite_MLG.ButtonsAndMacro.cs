/*
 * Drives the button-assignment and macro screens of the VERSA300Elite_MLG control. Hover handlers
 * point the shared fields radioButton, path and Line at one button's radio, outline shape and
 * connector line. The Checked handler reads those fields to choose a button code, commits it to
 * ButtonNumber and loads that button's profile data. Macros live on the device object as a 30 by
 * 40 byte table, four bytes per step. Back copies that table into a per-button buffer, export
 * writes it as encrypted comma-separated text, and import parses the same text and calls ShowMacro
 * to rebuild the step lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Shapes;
using System.Windows.Threading;
using RawInput_dll;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// VERSA300EliteMLG.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA300Elite_MLG : UserControl
    {
        #region Button set

        #region Event
        /// <summary>
        /// Works from the fields radioButton, path and Line that the MouseEnter handlers set, not
        /// from sender. So the radio that is checked is whichever one was hovered last.
        /// </summary>
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            // When CheckButtonL returns false, the button is only highlighted and its earlier code
            // is restored in the else branch.
            if (CheckButtonL()) //check for MOTION SYNC
            {
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    // This runs before Temp_ButtonNumber changes below, so the open macro is
                    // copied into the buffer of the button that was selected before this one.
                    Button_Back_Click(null, null);
                    Canvas_MacroSetting.Visibility = Visibility.Hidden;
                    CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                }

                // The code comes from radioButton's position in the enumeration order of
                // Dict_RadioToPath, so reordering its entries changes which code each radio sends.
                // If no key matches, Temp_ButtonNumber keeps its old value.
                for (int i = 0; i < 8; i++)
                {
                    // Positions 0 to 4 get 176 to 180; for example, position 2 gives 176 + 2 =
                    // 178. Positions 5, 6 and 7 get the fixed codes below.
                    if (radioButton == Dict_RadioToPath.ElementAt(i).Key && i < 5)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber = (byte)(176 + i);
                    }
                    else if (radioButton == Dict_RadioToPath.ElementAt(i).Key && i == 5)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber = 234; //CPI+
                    }
                    else if (radioButton == Dict_RadioToPath.ElementAt(i).Key && i == 6)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber = 232; //CPI-
                    }
                    else if (radioButton == Dict_RadioToPath.ElementAt(i).Key && i == 7)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber = 233; //Profile
                    }
                }

                //===# 新增此段是為了避免Unchecked & Checked連續發生而抓取最後填色位置錯誤問題 #===
                radioButton_Checked = radioButton;
                // Unchecked clears these saved shapes rather than path and Line, because
                // MouseEnter and MouseLeave keep replacing those.
                path_Checked = path;
                Line_Check = Line;
                //==============================
                if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.CM310 || DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.CM310_Wireless)
                {
                    // The fill is the stroke colour at low alpha (30 of 255 here, 77 for the other
                    // themes). The shape is tinted while its outline and line stay solid.
                    path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.Mars)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.BigBang)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.Leica)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                }
                else
                {
                    // Any other platform gets a translucent white fill, a nearly opaque white
                    // stroke (alpha 238) and a red connector line.
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 255, 255, 255));
                    path.Stroke = new SolidColorBrush(Color.FromArgb(238, 255, 255, 255));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                }

                // ButtonNumber is committed only on this path. The profile data shown is then
                // loaded for that code.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber);
            }
            else
            {
                // Same highlight as above, but path_Checked, Line_Check and ButtonNumber stay as
                // they were.
                if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.CM310 || DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.CM310_Wireless)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.Mars)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.BigBang)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.Leica)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 255, 255, 255));
                    path.Stroke = new SolidColorBrush(Color.FromArgb(238, 255, 255, 255));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                }
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber; //Motion Sync 無法設定按鍵，還原按下時按鍵值
            }
        }

        /// <summary>
        /// Clears the shapes saved by the last successful Checked call to a fully transparent fill
        /// and stroke, and sets the line back to grey.
        /// </summary>
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            //===# 新增此段是為了避免Unchecked & Checked連續發生而抓取最後填色位置錯誤問題 #===
            path_Checked.Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            path_Checked.Stroke = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            Line_Check.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
        }

        /// <summary>
        /// Called when the pointer enters a radio. It retargets the shared fields at that radio's
        /// shape and line and highlights them with the platform colours.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            radioButton = sender as RadioButton;
            // The sender must be a key of both dictionaries; the indexer throws for any other
            // control.
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
            if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.CM310 || DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.CM310_Wireless)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.Mars)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.BigBang)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.Leica)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 255, 255, 255));
                path.Stroke = new SolidColorBrush(Color.FromArgb(238, 255, 255, 255));
                Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
            }

        }

        /// <summary>
        /// Same idea as the radio hover, but entered from the outline shape. The radio is found by
        /// searching for the dictionary entry whose value is this path.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter_Path(object sender, MouseEventArgs e)
        {
            path = sender as System.Windows.Shapes.Path;

            // The search does not stop at a match, so the last matching radio wins. If none
            // matches, radioButton and Line keep their earlier values.
            foreach (RadioButton radio in Dict_RadioToPath.Keys)
            {
                if (Dict_RadioToPath[radio] == path)
                {
                    radioButton = radio;
                    Line = Dict_RadioToLine[radioButton];
                }
            }
            {

                // There is no Leica branch here, so on that platform hovering the shape uses the
                // default white fill and red line.
                if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.CM310 || DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.CM310_Wireless)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(30, 126, 87, 197));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(126, 87, 197));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.Mars)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)em_PlatformStyle.BigBang)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 255, 255, 255));
                    path.Stroke = new SolidColorBrush(Color.FromArgb(238, 255, 255, 255));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                }
            }

        }

        /// <summary>
        /// Removes the hover highlight unless the radio is checked, then points the shared fields
        /// back at the first button.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            // IsChecked is nullable, and only an explicit false clears. A checked radio keeps its
            // highlight.
            if (radioButton.IsChecked == false)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                Line.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
            }
            // Checked reads these fields, so after a leave they describe
            // RadioButton_ButtonSetting1 until another hover changes them.
            radioButton = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
        }
        #endregion
        #endregion

        /// <summary>
        /// Leaves the macro editor: it hides the macro canvas and controls, restores
        /// ProfileModule's saved z-order and shows the normal apply and default buttons again.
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
            // Runs before the copy below reads MacroData.
            VERSA300Elite_MacroData();

            // Each mouse code has its own buffer: 176 goes to MacroData_temp1, up to 180, which
            // goes to MacroData_temp5. Codes 232 to 234 copy nothing.
            if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber == 176)
            {
                // Copies byte by byte into the existing rows, so every buffer row must already
                // hold at least 40 bytes.
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData_temp1[i][j] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber == 177)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData_temp2[i][j] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber == 178)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData_temp3[i][j] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber == 179)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData_temp4[i][j] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Temp_ButtonNumber == 180)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData_temp5[i][j] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j];
                    }
                }
            }


        }

        #region Macro share Event
        /// <summary>
        /// Loads a macro file written by Button_Macro_Export_Click. Its text is encrypted with
        /// "type,length,byte0,...,byte1199,".
        /// </summary>
        private void Button_Macro_Import_Click(object sender, RoutedEventArgs e)
        {
            var _openFileDialog = new OpenFileDialog();
            if (_openFileDialog.ShowDialog().GetValueOrDefault())
            {
                // Opening and reading the file sit outside the try, so only decryption and parsing
                // failures reach the catch below.
                using (FileStream fileStream = File.OpenRead(_openFileDialog.FileName))
                {
                    byte[] buffer = new byte[fileStream.Length]; //declare arrary size
                    fileStream.Read(buffer, 0, buffer.Length); //read file
                    try
                    {
                        // A trailing comma from export leaves an empty last element, which the
                        // parse below never reaches.
                        string[] wordtest = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length), true).Split(',');//read file and split every ','

                        // The file is accepted only when its first field equals the current
                        // MouseType written as a string.
                        if (wordtest[0] != Convert.ToString(DataCenter._MainWindow.MouseType))
                        {
                            DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // The second field is the step count written by export from
                            // GM51WMacroLength; Convert.ToByte throws if it is above 255 or not
                            // numeric. The values are parsed before anything is cleared, so a bad
                            // file leaves the current macro as it was.
                            int length = Convert.ToByte(wordtest[1]);
                            byte[] importData = new byte[1200];
                            // For length 3 the loop reads wordtest[2] to wordtest[17]. A file with
                            // fewer fields throws here and goes to the catch before anything is
                            // cleared.
                            for (int k = 0; k < 1200 && k / 4 <= length; k++)
                            {
                                importData[k] = Convert.ToByte(wordtest[2 + k]);
                            }

                            // The step lists are cleared and all 30 rows of 40 bytes are overwritten
                            // from importData, which holds (length + 1) * 4 values (with length 3 that
                            // is 16, and a length above 299 fills all 1200 bytes) and zeros after them.
                            // Bytes past the imported length so read as zero and the rebuilt list
                            // holds only the imported steps.
                            HookHandle.Mouse_MacroAllStepList.Clear();
                            HookHandle.Mouse_myStringLists.Clear();
                            // Every row is replaced with its 40-byte slice, for example row 2 with
                            // importData[80] to importData[119].
                            for (int i = 0; i < 30; i++)
                            {
                                Array.Copy(importData, i * 40, DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i], 0, 40);
                            }

                            // Rebuilds the step lists from the new MacroData.
                            ShowMacro();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any decryption, conversion or index error is logged and shown with the
                        // same data-error message as a type mismatch.
                        DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_Import_Click", ex);
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }

        }

        /// <summary>
        /// Turns MacroData back into the step lists. Each 4-byte step is a key or button code, a
        /// press or release marker, and a two-byte delay with the low byte first. The scan stops at
        /// the first step whose marker is neither 0x3c nor 0x5c.
        /// </summary>
        private void ShowMacro()
        {
            bool isEnd = false;
            int index = 0;
            try
            {
                // Chooses the code-to-name table for the current input language before any names
                // are looked up. A failure is only logged and the scan still runs.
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
                DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage",ex);
            }
            // Holds the delay read from the previous step. The first step added gets 0.
            int Delay = 0;

            for (int i = 0; i < 30; i++)
            {
                // Steps advance by 4 bytes, so each row holds 10 steps and the table holds at most
                // 300.
                for (int j = 0; j < 40; j += 4)
                {
                    // An unknown marker ends both loops, so any steps after it are ignored.
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j + 1] != 0x3c && DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j + 1] != 0x5c)
                    {
                        isEnd = true;
                        break;
                    }
                    else
                    {
                        // Codes 0x00 and 0xff are skipped without ending the scan, and they do not
                        // advance index.
                        if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j] != 0x00 && DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j] != 0xff)
                        {
                            HookHandle.MacroOneStep_Mouse = new HookHandle.MacroOneStep(0);

                            HookHandle.VERSA300EliteHIDCode = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j];
                            if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j + 1] == 0x5c)
                            {
                                HookHandle.Mouse_keyString = TryFindResource("T_String_Release") as string + " ";
                                HookHandle.Mouse_isdown = false;
                            }
                            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j + 1] == 0x3c)
                            {
                                HookHandle.Mouse_keyString = TryFindResource("T_String_Press") as string + " ";
                                HookHandle.Mouse_isdown = true;
                            }


                            // The delay attached here comes from the bytes of the step before this
                            // one.
                            HookHandle.MacroOneStep_Mouse._delaytime = Delay;
                            // Numbering starts at 1 and counts only the steps that are added.
                            index = index + 1;
                            // 176 to 180 are the mouse buttons also used for button assignment.
                            // Every other code is named through the language table.
                            switch (HookHandle.VERSA300EliteHIDCode)
                            {
                                case 176:
                                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                                    break;
                                case 177:
                                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;

                                    break;
                                case 178:
                                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;

                                    break;
                                case 179:
                                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX1") as string;

                                    break;
                                case 180:
                                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonX2") as string;

                                    break;
                                default:                               
                                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.VERSA300EliteHIDCode); //show HIDToKeyName

                                    break;

                            }
                            HookHandle.MacroOneStep_Mouse.instruction = HookHandle.Mouse_keyString;
                            HookHandle.MacroOneStep_Mouse.index = index;
                            HookHandle.MacroOneStep_Mouse.MouseHIDCode = HookHandle.VERSA300EliteHIDCode;
                            // Dispatcher.Invoke runs synchronously, so Delay is still this step's
                            // value when captured. Mouse_myStringLists gets four entries per step:
                            // index, text, delay and code.
                            Dispatcher.Invoke(new Action(() =>
                            {
                                HookHandle.Mouse_MacroAllStepList.Add(HookHandle.MacroOneStep_Mouse);

                                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.index.ToString());
                                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.instruction);
                                HookHandle.Mouse_myStringLists.Add(Delay.ToString());
                                HookHandle.Mouse_myStringLists.Add(HookHandle.MacroOneStep_Mouse.MouseHIDCode.ToString());
                            }));
                            // Little-endian 16-bit value halved with integer division. For
                            // example, bytes 0x2C and 0x01 give 44 + 1 × 256 = 300, and 300 / 2 =
                            // 150, which becomes the next step's delay.
                            Delay = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j + 2] + DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j + 3] * 256) / 2;
                            // The next step builds a new object rather than reusing this one,
                            // which is already in the list.
                            HookHandle.MacroOneStep_Mouse = null;
                        }
                    }

                }
                // Carries the inner break out of the row loop.
                if (isEnd == true)
                    break;
            }
        }


        /// <summary>
        /// Writes the current macro as encrypted text: mouse type, GM51WMacroLength, then all 1200
        /// table bytes, each followed by a comma. The text is built before the dialog opens, so it
        /// is built even when the save is cancelled.
        /// </summary>
        private void Button_Macro_Export_Click(object sender, RoutedEventArgs e)
        {
            string str;
            var _saveFileDialog = new SaveFileDialog();
            _saveFileDialog.FileName = "Macro";
            // GM51WMacroData on the device object is reset here and used as the accumulator for
            // the whole text.
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GM51WMacroData = Convert.ToString(DataCenter._MainWindow.MouseType) + ",";
            // Runs before GM51WMacroLength is read on the next line.
            VERSA300Elite_MacroData();
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GM51WMacroData = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GM51WMacroData + DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GM51WMacroLength.ToString() + ",";

            // All 1200 bytes are written whatever the length is, for example
            // "type,3,b0,...,b1199,". Import reads only the first (length + 1) × 4 of them.
            for (int i = 0; i < 30; i++)
            {
                for (int j = 0; j < 40; j++)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GM51WMacroData = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GM51WMacroData + DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MacroData[i][j].ToString() + ",";
                }
            }


            str = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GM51WMacroData;

            _saveFileDialog.DefaultExt = ".txt";
            _saveFileDialog.Filter = "Text documents (.txt)|*.txt";

            if (_saveFileDialog.ShowDialog().GetValueOrDefault())
            {
                // Clearing the attributes first lets a read-only file be deleted and replaced.
                if (File.Exists(_saveFileDialog.FileName))
                {
                    File.SetAttributes(_saveFileDialog.FileName, FileAttributes.Normal);
                    File.Delete(_saveFileDialog.FileName);
                }
                // Import reverses this with CryptorEngine.Decrypt(..., true) over the UTF-8 text
                // of the file.
                File.WriteAllText(_saveFileDialog.FileName, CryptorEngine.Encrypt(str, true));
            }
        }

        /// <summary>
        /// Records that a macro text box has keyboard focus in GetTextBoxFocus.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Clears the focus flag and hides the custom caret border.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Clicking into the delay box selects the assign-delay option as well.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Clears bPressShift when either Shift key is released.
        /// </summary>
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                bPressShift = false;
            }
        }

        /// <summary>
        /// Marking these commands handled stops paste, copy and cut, so the box keeps only typed
        /// input.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // disable text pasting, copying and cutting
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Marking right-button-up handled keeps the text box's own right-click handling from
        /// running.
        /// </summary>
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        #endregion
    }
}
