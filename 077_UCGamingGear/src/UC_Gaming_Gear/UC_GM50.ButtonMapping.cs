/*
 * Moves one mouse profile between the GM50 device object held by DataCenter._MainWindow and the
 * button-mapping page. UILoadDataFromProfile pushes the stored lift distance, polling rate, angle
 * snapping and DPI into the controls. Choosing one of six button radios sets ButtonNumber, and
 * ButtonUILoadDataFromProfile then decodes that button's three bytes in Button_Data into the
 * action combo boxes. The SelectionChanged handlers work the other way, encoding the user's choice
 * through ModifyButton_Data into the matching Button_Data_n_Temp array. Button 5 uses
 * ComboBox_ActionsSelector_DPIShort, which adds a DPI entry at index 3, so its macro and last
 * entries sit one index higher than in ComboBox_ActionsSelector. ButtonFunction_Macro loads a
 * stored macro slot from files and prepares ten macro packets before passing them to
 * Set_MacroData.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using CommonAPI;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM50.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM50 : UserControl
    {
        #region UILoadDataFromProfile
        private void UILoadDataFromProfile()
        {
            // Each radio's label is refreshed first, in button order 0 to 5.
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);

            // These values are cast straight to combo indices, so the combo items must follow the
            // same numbering as the stored values.
            ComboBox_LiftDistanceSwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM50.LiftDistance;
            ComboBox_PollingRateSwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM50.PollingRate;

            // Only 0 and 1 are handled; any other AngleSnapping value leaves the check box as it
            // was.
            switch (DataCenter._MainWindow.Device_Mouse_GM50.AngleSnapping)
            {
                case 0:
                    CheckBox_AngleSnapping.IsChecked = false;
                    break;
                case 1:
                    CheckBox_AngleSnapping.IsChecked = true;
                    break;
                default:
                    break;
            }
            UILoadDataFromProfile_DPI();
        }
        /// <summary>
        /// Shows the DPI of the active stage. DPILevel 0 to 4 picks DPI_1 to DPI_5; any other level
        /// leaves the slider value unchanged but is still written to ComboBox_DPISwitch.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            switch (DataCenter._MainWindow.Device_Mouse_GM50.DPILevel)
            {
                case 0:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM50.DPI_1;
                    break;
                case 1:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM50.DPI_2;
                    break;
                case 2:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM50.DPI_3;
                    break;
                case 3:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM50.DPI_4;
                    break;
                case 4:
                    Slider_DPI_All._slider.Value = DataCenter._MainWindow.Device_Mouse_GM50.DPI_5;
                    break;
                default:
                    break;
            }
            ComboBox_DPISwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM50.DPILevel;
            // The text box shows the slider value times 100, so a slider value of 16 is displayed
            // as 1600.
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
        }
        /// <summary>
        /// Decodes the stored mapping of one button into the action controls. Each button owns
        /// three bytes of Button_Data starting at 7 + ButtonNumber * 3, so button 0 reads bytes 7
        /// to 9 and button 5 reads bytes 22 to 24. The first byte selects the kind of action and
        /// the others give its detail. A triple that matches no branch leaves the controls
        /// untouched.
        /// </summary>
        private void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            // 01 02 with a third byte below 9 is a mouse-button code. Third bytes of 9 and above
            // are the DPI codes written by ComboBox_DPISelector_SelectionChanged.
            if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3] == 0x01
                && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3 + 1] == 0x02)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3 + 2] < 9)
                {
                    // Button 5 shows its action through the DPIShort combo and the other buttons
                    // through ComboBox_ActionsSelector. The combo not in use for this button is
                    // still given a value.
                    if (ButtonNumber == 5)
                    {
                        ComboBox_ActionsSelector.SelectedIndex = 0;
                        ComboBox_ActionsSelector_DPIShort.SelectedIndex = 1;
                    }
                    else
                    {
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        ComboBox_ActionsSelector_DPIShort.SelectedIndex = 0;

                    }
                    // Codes map to MouseButtonSelector items with a step at 6. Codes 1 to 5 give
                    // indices 0 to 4 and codes 6 to 8 give indices 4 to 6, so code 7 selects index
                    // 5.
                    if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3 + 2] < 6)
                        ComboBox_MouseButtonSelector.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3 + 2] - 1;
                    else
                        ComboBox_MouseButtonSelector.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3 + 2] - 2;
                }
                else
                {
                    // DPI codes 9, 10 and 11 become DPISelector indices 0, 1 and 2, the reverse of
                    // the 0x09 + index encoding. This branch sets the DPIShort combo whatever the
                    // button number.
                    ComboBox_ActionsSelector_DPIShort.SelectedIndex = 3;
                    ComboBox_DPISelector.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3 + 2] - 9;
                }
            }
            else if ((DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3] == 0x03 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3] == 0x05)
              && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3 + 1] == 0x0C)
            {
                // A first byte of 03 or 05 together with 0C marks a multimedia action. The third
                // byte is used directly as the ComboBox_Multimedia index.
                if (ButtonNumber == 5) ComboBox_ActionsSelector_DPIShort.SelectedIndex = 2;
                else ComboBox_ActionsSelector.SelectedIndex = 2;
                ComboBox_Multimedia.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3 + 2];
                // The decoded code is written back to the temp array of the current ButtonNumber
                // with first byte 03. As a result, a stored 05 is held as 03 in the temp copy once
                // the button is viewed.
                ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 0x03, 0x0C, Convert.ToByte(ComboBox_Multimedia.SelectedIndex), true);
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3] == 0x04 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3] == 0x06)
            {
                if (ButtonNumber == 5) ComboBox_ActionsSelector_DPIShort.SelectedIndex = 4;
                else ComboBox_ActionsSelector.SelectedIndex = 3;
                // ButtonMacroList stores slot numbers starting at 1, with 0 meaning none. Slot 3
                // selects index 2, and 0 falls back to index 0.
                if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] == 0x00)
                    ComboBox_MacroStitch.SelectedIndex = 0;
                else
                    ComboBox_MacroStitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1;
                // MacroName receives the selected index as text, for example "2".
                DataCenter._MainWindow.Device_Mouse_GM50.MacroName = ComboBox_MacroStitch.SelectedIndex.ToString();
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3] == 0x01
                && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3 + 1] == 0x00
                && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + ButtonNumber * 3 + 2] == 0x00)
            {
                // The 01 00 00 triple is the last entry of each action list. It is exactly what
                // the last-entry cases of ComboBox_ActionsSelector_SelectionChanged write.
                if (ButtonNumber == 5) ComboBox_ActionsSelector_DPIShort.SelectedIndex = 5;
                else ComboBox_ActionsSelector.SelectedIndex = 4;
            }
        }
        #endregion

        #region Button Switch RatioButton Settings
        /// <summary>
        /// Handles a check on any of the six button radios. When CheckButtonL() returns true, the
        /// checked radio becomes ButtonNumber, its shape gets the pressed style and its mapping is
        /// loaded. Otherwise the radio of the current ButtonNumber is checked again, so the
        /// selection stays where it was.
        /// </summary>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckButtonL())
            {
                // Radios map to shapes out of numeric order: 0 to _1, 1 to _3, 2 to _2, 3 to _5, 4
                // to _6 and 5 to _4.
                if (RatioButton_ButtonSetting0.IsChecked == true)
                {
                    _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 0;
                }
                else if (RatioButton_ButtonSetting1.IsChecked == true)
                {
                    _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 1;
                }
                else if (RatioButton_ButtonSetting2.IsChecked == true)
                {
                    _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 2;
                }
                else if (RatioButton_ButtonSetting3.IsChecked == true)
                {
                    _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 3;
                }
                else if (RatioButton_ButtonSetting4.IsChecked == true)
                {
                    _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 4;
                }
                else if (RatioButton_ButtonSetting5.IsChecked == true)
                {
                    _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 5;
                }
                // Temp_ButtonNumber only carries the choice out of the branches. ButtonNumber is
                // the value every other method here reads.
                DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber;
                // Switching buttons hides the macro editing area.
                Canvas_MacroSetting.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                MacroSettingBorder.Visibility = Visibility.Hidden;
                // Only one of the two action combos is visible at a time; button 5 gets the list
                // that has the DPI entry.
                if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 5)
                {
                    ComboBox_ActionsSelector.Visibility = Visibility.Hidden;
                    ComboBox_ActionsSelector_DPIShort.Visibility = Visibility.Visible;
                }
                else
                {
                    ComboBox_ActionsSelector.Visibility = Visibility.Visible;
                    ComboBox_ActionsSelector_DPIShort.Visibility = Visibility.Hidden;
                }
                // This must follow the ButtonNumber update, because the handlers in this file that
                // react to combo changes write into the temp array chosen by ButtonNumber.
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber);
            }
            else
            {
                // Restores the radio check and pressed style that match the unchanged
                // ButtonNumber.
                if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 0)
                {
                    RatioButton_ButtonSetting0.IsChecked = true;
                    _1.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 0;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 1)
                {
                    RatioButton_ButtonSetting1.IsChecked = true;
                    _3.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 1;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 2)
                {
                    RatioButton_ButtonSetting2.IsChecked = true;
                    _2.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 2;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 3)
                {
                    RatioButton_ButtonSetting3.IsChecked = true;
                    _5.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 3;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 4)
                {
                    RatioButton_ButtonSetting4.IsChecked = true;
                    _6.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 4;
                }
                else if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 5)
                {
                    RatioButton_ButtonSetting5.IsChecked = true;
                    _4.Style = (Style)TryFindResource("Gaming_Style_Mouse_Path_btn_pre");
                    DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber = 5;
                }
                // Temp_ButtonNumber was just set from ButtonNumber, so this copy leaves it as it
                // was. A ButtonNumber above 5 matches no branch, and no radio is re-checked.
                DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber;
            }
        }
        #endregion

        /// <summary>
        /// Applies the action chosen for the current button. All action canvases are hidden first,
        /// and then only the canvas for the chosen action is shown and its triple written.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both combos are tested, so a 0 left in the hidden combo also resets the current
            // button to its default triple through ButtonFunction_DefaultTemp.
            if (ComboBox_ActionsSelector.SelectedIndex == 0 || ComboBox_ActionsSelector_DPIShort.SelectedIndex == 0)
            { ButtonFunction_DefaultTemp(); }

            Canvas_MouseButtons.Visibility = Visibility.Hidden;
            Canvas_Multimedia.Visibility = Visibility.Hidden;
            Canvas_DPI.Visibility = Visibility.Hidden;
            Canvas_Macro.Visibility = Visibility.Hidden;
            Canvas_DPI_Short.Visibility = Visibility.Hidden;
            Button_RenameMacro.Visibility = Visibility.Hidden;

            if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 5)
            {
                // Button 5 reads the DPIShort list: 1 shows the mouse buttons, 2 multimedia, 3
                // DPI, 4 macro, and 5 writes the 01 00 00 triple.
                switch (ComboBox_ActionsSelector_DPIShort.SelectedIndex)
                {
                    case 1:
                        Canvas_MouseButtons.Visibility = Visibility.Visible;
                        // The sub-handlers are called directly with null arguments, so they run
                        // for the current sub-selection even though it did not change.
                        ComboBox_MouseButtonSelector_SelectionChanged(null, null);
                        break;
                    case 2:
                        Canvas_Multimedia.Visibility = Visibility.Visible;
                        ComboBox_Multimedia_SelectionChanged(null, null);
                        break;
                    case 3:
                        Canvas_DPI.Visibility = Visibility.Visible;
                        // With no DPI entry chosen yet, index 0 is selected, which the DPI handler
                        // encodes as 01 02 09.
                        if (ComboBox_DPISelector.SelectedIndex == -1)
                            ComboBox_DPISelector.SelectedIndex = 0;
                        // Index 2 also needs the DPIShort value canvas, so it is shown here before
                        // the handler runs.
                        if (ComboBox_DPISelector.SelectedIndex == 2)
                        {
                            Canvas_DPI_Short.Visibility = Visibility.Visible;
                        }
                        ComboBox_DPISelector_SelectionChanged(null, null);
                        break;
                    case 4:
                        // The rename button appears only while RadioButton_Buttons is checked.
                        if (RadioButton_Buttons.IsChecked == true)
                        {
                            Button_RenameMacro.Visibility = Visibility.Visible;
                        }
                        Canvas_Macro.Visibility = Visibility.Visible;
                        if (ComboBox_MacroStitch.SelectedIndex == -1)
                            ComboBox_MacroStitch.SelectedIndex = 0;
                        // The macro action is stored as the triple 04 00 00. The macro itself is
                        // tracked by its slot in ButtonMacroList.
                        ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 0x04, 0x00, 0x00, true);
                        // A button without a slot takes the selected stitch index plus one, so
                        // index 0 becomes slot 1. An existing slot is kept.
                        if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] == 0)
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = (byte)(ComboBox_MacroStitch.SelectedIndex + 1);
                        break;
                    case 5:
                        // This produces the 01 00 00 triple that ButtonUILoadDataFromProfile
                        // decodes back to index 5.
                        ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 1, 0x00, 0x00, true);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Other buttons read ComboBox_ActionsSelector, which has no DPI entry: 1 shows the
                // mouse buttons, 2 multimedia, 3 macro, and 4 writes the 01 00 00 triple.
                switch (ComboBox_ActionsSelector.SelectedIndex)
                {
                    case 1:
                        Canvas_MouseButtons.Visibility = Visibility.Visible;
                        ComboBox_MouseButtonSelector_SelectionChanged(null, null);
                        break;
                    case 2:
                        Canvas_Multimedia.Visibility = Visibility.Visible;
                        // On non-DPI buttons, choosing multimedia writes the current
                        // ComboBox_Multimedia selection, or code 0 when nothing is selected.
                        // Button 5 instead goes through ComboBox_Multimedia_SelectionChanged.
                        ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 0x03, 0x0C, Convert.ToByte(Math.Max(ComboBox_Multimedia.SelectedIndex, 0)), true);
                        break;
                    case 3:
                        if (RadioButton_Buttons.IsChecked == true)
                        {
                            Button_RenameMacro.Visibility = Visibility.Visible;
                        }
                        Canvas_Macro.Visibility = Visibility.Visible;
                        if (ComboBox_MacroStitch.SelectedIndex == -1)
                            ComboBox_MacroStitch.SelectedIndex = 0;
                        ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 0x04, 0x00, 0x00, true);
                        if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] == 0)
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = (byte)(ComboBox_MacroStitch.SelectedIndex + 1);
                        break;
                    case 4:
                        // This produces the 01 00 00 triple that ButtonUILoadDataFromProfile
                        // decodes back to index 4.
                        ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 0x01, 0x00, 0x00, true);
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Encodes the DPI action for the current button as 01 02 followed by 0x09 plus the
        /// selector index, so index 2 writes 01 02 0B. An index of -1 or above 2 writes nothing.
        /// </summary>
        private void ComboBox_DPISelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // For button 5, the DPIShort canvas follows the selector: it is visible only at index
            // 2 and only while Canvas_DPI is shown. For other buttons it is always made visible.
            if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 5)
            {
                if (Canvas_DPI.Visibility == Visibility.Visible)
                {
                    if (ComboBox_DPISelector.SelectedIndex == 2)
                    {
                        Canvas_DPI_Short.Visibility = Visibility.Visible;
                        // DPIShort is displayed times 100, so a stored 4 shows as 400.
                        TextBox_DPI_Short.Text = (DataCenter._MainWindow.Device_Mouse_GM50.DPIShort * 100).ToString();
                    }
                    else
                    {
                        Canvas_DPI_Short.Visibility = Visibility.Hidden;
                    }
                }
            }
            else
            {
                Canvas_DPI_Short.Visibility = Visibility.Visible;
                TextBox_DPI_Short.Text = (DataCenter._MainWindow.Device_Mouse_GM50.DPIShort * 100).ToString();
            }

            switch (ComboBox_DPISelector.SelectedIndex)
            {
                case 0:
                    ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 0x01, 0x02, 0x09, true);
                    break;
                case 1:
                    ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 0x01, 0x02, 0x0A, true);
                    break;
                case 2:
                    ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 0x01, 0x02, 0x0B, true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes one three-byte action triple for button index 0 to 5 into Button_Data_1 to
        /// Button_Data_6, or into their _Temp copies when bTemp is true. Any other index writes
        /// nothing. Every call in this file passes true, so only the temp arrays change here.
        /// </summary>
        private void ModifyButton_Data(byte _ButtonData, byte Data0, byte Data1, byte Data2, bool bTemp)
        {
            switch (_ButtonData)
            {
                case 0x00:
                    if (bTemp)
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[2] = Data2; }
                    else
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2] = Data2; }
                    break;
                case 0x01:
                    if (bTemp)
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[2] = Data2; }
                    else
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2] = Data2; }
                    break;
                case 0x02:
                    if (bTemp)
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[2] = Data2; }
                    else
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2] = Data2; }
                    break;
                case 0x03:
                    if (bTemp)
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[2] = Data2; }
                    else
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2] = Data2; }
                    break;
                case 0x04:
                    if (bTemp)
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[2] = Data2; }
                    else
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2] = Data2; }
                    break;
                case 0x05:
                    if (bTemp)
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[2] = Data2; }
                    else
                    { DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0] = Data0; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1] = Data1; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2] = Data2; }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Writes the default triple of the current ButtonNumber into its temp array: 01 02 with a
        /// third byte of 1 to 5 for buttons 0 to 4, and 01 02 09 for button 5. Decoded by
        /// ButtonUILoadDataFromProfile, buttons 0 to 4 return as MouseButtonSelector indices 0 to
        /// 4, and button 5 returns as DPI selector index 0.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            switch (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber)
            {
                case 0x00:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[0] = 0x01; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[1] = 0x02; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[2] = 0x01;
                    break;
                case 0x01:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[0] = 0x01; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[1] = 0x02; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[2] = 0x02;
                    break;
                case 0x02:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[0] = 0x01; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[1] = 0x02; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[2] = 0x03;
                    break;
                case 0x03:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[0] = 0x01; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[1] = 0x02; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[2] = 0x04;
                    break;
                case 0x04:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[0] = 0x01; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[1] = 0x02; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[2] = 0x05;
                    break;
                case 0x05:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[0] = 0x01; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[1] = 0x02; DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[2] = 0x09;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Loads the macro slot assigned to ButtonNumber and prepares ten macro packets for it.
        /// Slot files sit under GearPath in a folder named after MouseType and are named MouseType_
        /// followed by the slot number minus one, so slot 1 reads suffix 0 and a slot of 0 looks
        /// for suffix -1. When the slot file is missing, all packet data is zeroed before the
        /// headers are written.
        /// </summary>
        public void ButtonFunction_Macro(byte ButtonNumber)
        {
            // The step lists on HookHandle are cleared before loading, and the ListView is rebound
            // to the step list below.
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();
            // The macro canvas is shown only when ButtonNumber is the button whose radio is
            // checked.
            if (((ButtonNumber == 0 && RatioButton_ButtonSetting0.IsChecked == true)
                    || (ButtonNumber == 1 && RatioButton_ButtonSetting1.IsChecked == true)
                    || (ButtonNumber == 2 && RatioButton_ButtonSetting2.IsChecked == true)
                    || (ButtonNumber == 3 && RatioButton_ButtonSetting3.IsChecked == true)
                    || (ButtonNumber == 4 && RatioButton_ButtonSetting4.IsChecked == true)
                    || ((ButtonNumber == 5 && RatioButton_ButtonSetting5.IsChecked == true))))
            {
                Canvas_Macro.Visibility = Visibility.Visible;
            }
            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            byte[] MacroTemp;
            // The slot file's values are copied into this fixed 650-byte buffer, so its line can
            // hold at most 650 values.
            MacroTemp = new byte[650];

            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\"
                + DataCenter._MainWindow.MouseType.ToString() + "_"
                + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1).ToString()))
            {
                using (StreamReader sr1 = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\"
                    + DataCenter._MainWindow.MouseType.ToString() + "_"
                    + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1).ToString()))
                {
                    string str;
                    string[] ss;
                    str = sr1.ReadLine();
                    ss = str.Split(',');
                    // Each file is one comma-separated line ending in a comma. The loop stops
                    // before the last element, so "3,7," yields the bytes 3 and 7. Each value must
                    // parse as 0 to 255 for Convert.ToByte.
                    for (int i = 0; i < ss.Length - 1; i++)
                    {
                        MacroTemp[i] = Convert.ToByte(ss[i]);
                    }
                    sr1.Close();
                }

                // Lengths come from one file shared by all slots and fill ButtonMacroLengthList
                // from index 0.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
                {
                    using (StreamReader sr1 = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_MacroLength"))
                    {
                        string str;
                        string[] ss;
                        str = sr1.ReadLine();
                        ss = str.Split(',');
                        for (int i = 0; i < ss.Length - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[i] = Convert.ToByte(ss[i]);
                        }
                        sr1.Close();
                    }
                }

                // With no key file this array stays at 50 empty entries, so ShowMacro is given 50.
                // Otherwise it gets the count of split entries, including the empty one after the
                // last comma; "4,5," gives 3.
                string[] MacroTempKey = new string[50];
                if (File.Exists(DataCenter._MainWindow.GearPath
                        + DataCenter._MainWindow.MouseType.ToString() + "\\"
                        + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1).ToString()))
                {
                    using (StreamReader sr1 = new StreamReader(DataCenter._MainWindow.GearPath
                        + DataCenter._MainWindow.MouseType.ToString() + "\\"
                        + DataCenter._MainWindow.MouseType.ToString() + "_MacroKey_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1).ToString()))
                    {
                        string str;
                        str = sr1.ReadLine();
                        MacroTempKey = str.Split(',');
                        for (int i = 0; i < MacroTempKey.Length - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[i] = Convert.ToByte(MacroTempKey[i]);
                        }
                        sr1.Close();
                    }
                }

                // ShowMacro receives the raw buffer, and GM50_MacroData runs only after all three
                // files have been read.
                ShowMacro(MacroTemp, MacroTempKey.Length);

                GM50_MacroData();
            }
            else
            {
                // Without a slot file, each of the ten 65-byte packets is zeroed.
                for (int j = 0; j < 10; j++)
                {
                    for (int i = 0; i < 65; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[j][i] = 0;
                    }
                }
            }

            // Both paths then overwrite the first five bytes of every packet. They receive the
            // fixed header 00 02 55 01 and a byte holding Profile in the high four bits and
            // ButtonNumber in the low four, so profile 2 with button 3 gives 0x23. Convert.ToByte
            // throws if Profile * 16 + ButtonNumber exceeds 255.
            for (int j = 0; j < 10; j++)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[j][0] = 0x00;
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[j][1] = 0x02;
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[j][2] = 0x55;
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[j][3] = 0x01;
                
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[j][4] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.Profile * 16 + ButtonNumber);
            }
            // The packets are passed on only after the header loop, for the button given by
            // ButtonNumber.
            DataCenter._MainWindow.Device_Mouse_GM50.Set_MacroData(ButtonNumber);
        }
    }
}
