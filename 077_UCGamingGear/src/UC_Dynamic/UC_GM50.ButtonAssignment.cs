/*
 * Code-behind for the GM50 mouse's button-assignment panel. It moves data between the shared
 * Device_Mouse_GM50 object and the WPF controls. Loading goes from the profile into the radio
 * buttons, combo boxes and DPI slider, and from one button's three-byte record into the action
 * selectors. Picking a button or action goes the other way: ModifyButton_Data writes a three-byte
 * record into that button's temp buffer. Most methods key on Device_Mouse_GM50.ButtonNumber, so
 * the button-selection handler must set it before any action handler runs. Button 5 uses its own
 * selector, ComboBox_ActionsSelector_DPIShort, whose indexes differ from those of
 * ComboBox_ActionsSelector.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json;
using CommonAPI;
using CommonAPI.Vod1;
using UC_Dynamic;
using static CommonAPI.Vod1.CommonData;
using static CommonAPI.HookHandle_Vod1;
using static CommonAPI.CommonData;
using static CommonAPI.DataCenter.MacroInfo;
using NMouse1.UC_Settings;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM50.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM50 : UserControl
    {
        /// <summary>
        /// UI讀取Data
        /// </summary>
        private void UILoadDataFromProfile()
        {
            // Refreshes the caption of each of the six button radio buttons from the profile,
            // passing each control by ref together with its button index 0 to 5.
            ButtonSetting_ChangeButtonString(0, ref RatioButton_ButtonSetting0);
            ButtonSetting_ChangeButtonString(1, ref RatioButton_ButtonSetting1);
            ButtonSetting_ChangeButtonString(2, ref RatioButton_ButtonSetting2);
            ButtonSetting_ChangeButtonString(3, ref RatioButton_ButtonSetting3);
            ButtonSetting_ChangeButtonString(4, ref RatioButton_ButtonSetting4);
            ButtonSetting_ChangeButtonString(5, ref RatioButton_ButtonSetting5);

            // The stored lift-distance and polling-rate values are used directly as combo-box
            // indexes, so stored value 0 selects the first entry, 1 the second, and so on.
            ComboBox_LiftDistanceSwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM50.LiftDistance;
            ComboBox_PollingRateSwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM50.PollingRate;

            #region AngleSnapping
            // Only the values 0 and 1 change the checkbox; any other stored value leaves it in its
            // previous state.
            switch (DataCenter._MainWindow.Device_Mouse_GM50.AngleSnapping)
            {
                case 0:                    
                    CheckBox_AngleSnapping.IsChecked = false;
                    break;

                case 1:
                    CheckBox_AngleSnapping.IsChecked = true;
                    break;
            }
            #endregion AngleSnapping

            // DPI is loaded last, from its own method, so the slider and DPI level selector
            // reflect the profile's active level.
            UILoadDataFromProfile_DPI();
        }

        /// <summary>
        /// UI讀取Data DPI
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            // DPILevel 0 to 4 selects DPI_1 to DPI_5 for the shared slider; any other level leaves
            // the slider value unchanged but still drives the level combo box below.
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
               

            }
            // The level index is written after the slider value, so the slider already holds the
            // chosen level's DPI when the selection changes.
            ComboBox_DPISwitch.SelectedIndex = (int)DataCenter._MainWindow.Device_Mouse_GM50.DPILevel;
            // The slider works in units of 100, so a slider value of 16 is shown as the text
            // "1600".
            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();
        }

        /// <summary>
        /// 讀取Button按鍵功能
        /// </summary>
        private void ButtonUILoadDataFromProfile(int ButtonNumber)
        {
            //滑鼠按鍵
            if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber] == 1 && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber + 1] == 2)
            {
                //1~8，滑鼠原始表為0XFF
                if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber + 2] < 9)
                {
                    //按鍵步驟
                    if (ButtonNumber == 5)
                    {
                        // Each button's record is three bytes starting at Button_Data[7 + 3 *
                        // ButtonNumber], so button 2 uses bytes 13, 14 and 15. Type 1 with
                        // sub-type 2 and a code below 9 is a mouse-button action. For button 5
                        // that is index 1 on its own selector, and the general selector is set to
                        // index 0.
                        ComboBox_ActionsSelector.SelectedIndex = 0;
                        ComboBox_ActionsSelector_DPIShort.SelectedIndex = 1;
                    }
                    else
                    {
                        // For buttons 0 to 4 the mouse-button action is index 1 on the general
                        // selector, and the button-5 selector is set to index 0.
                        ComboBox_ActionsSelector.SelectedIndex = 1;
                        // In the nested branch below, codes 1 to 5 map to selector indexes 0 to 4.
                        // Codes 6 to 8 are shifted by two, so 7 gives index 5 and 8 gives index 6.
                        ComboBox_ActionsSelector_DPIShort.SelectedIndex = 0;
                    }

                    //滑鼠按鍵
                    if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber + 2] < 6)
                        ComboBox_MouseButtonSelector.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber + 2] - 1;
                    else
                        ComboBox_MouseButtonSelector.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber + 2] - 2;
                }
                //DPI切換
                else
                {
                    // A type-1, sub-type-2 record with code 9 or above is a DPI switch, shown only
                    // through the button-5 selector at index 3. Codes 9, 10 and 11 map to DPI
                    // selector indexes 0, 1 and 2, matching the codes written by
                    // ComboBox_DPISelector_SelectionChanged.
                    ComboBox_ActionsSelector_DPIShort.SelectedIndex = 3;
                    //0x1b~0x1d
                    ComboBox_DPISelector.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber + 2] - 9;
                }
            }
            //多媒體
            else if ((DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber] == 3 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber] == 5) && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber + 1] == 12)
            {
                //按鍵步驟
                if (ButtonNumber == 5)
                    ComboBox_ActionsSelector_DPIShort.SelectedIndex = 2;
                else
                    ComboBox_ActionsSelector.SelectedIndex = 2;

                //多媒體
                ComboBox_Multimedia.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber + 2];

                // A multimedia record, type 3 or 5 with sub-type 12, uses its third byte directly
                // as the multimedia combo index. It is then written back into the temp buffer as
                // type 3 and sub-type 12 with that index.
                ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 3, 12, Convert.ToByte(ComboBox_Multimedia.SelectedIndex), true);
            }
            //巨集
            else if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber] == 4 || DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber] == 6)
            {
                //按鍵步驟
                if (ButtonNumber == 5)
                    ComboBox_ActionsSelector_DPIShort.SelectedIndex = 4;
                else
                    ComboBox_ActionsSelector.SelectedIndex = 3;

                //滑鼠熱鍵修改-巨集載入
                if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] == 0)
                    ComboBox_MacroStitch.SelectedIndex = 0;
                else
                    ComboBox_MacroStitch.SelectedIndex = DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1;

                // ButtonMacroList holds macro slots one-based, with 0 meaning none. Slot 0 and
                // slot 1 both select combo index 0, and slot 3 selects index 2. MacroName then
                // stores that combo index as text.
                DataCenter._MainWindow.Device_Mouse_GM50.MacroName = ComboBox_MacroStitch.SelectedIndex.ToString();
            }
            //預設
            else if (DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber] == 1 && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber + 1] == 0 && DataCenter._MainWindow.Device_Mouse_GM50.Button_Data[7 + 3 * ButtonNumber + 2] == 0)
            {
                //按鍵步驟
                if (ButtonNumber == 5)
                    ComboBox_ActionsSelector_DPIShort.SelectedIndex = 5;
                else
                    ComboBox_ActionsSelector.SelectedIndex = 4;
            }
        }

        /// <summary>
        /// 修改要修改的Button後，先緩存到變數中，
        /// 按下Apply在寫入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RatioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            // Runs when one of the six button radio buttons is checked. The code treats ratio
            // buttons 0 to 5 as the highlighted paths _1, _3, _2, _5, _6 and _4 in that order.
            // When CheckButtonL() returns true, the newly checked button becomes the current
            // ButtonNumber, the macro editor is hidden, the matching action selector is shown and
            // that button's record is loaded into the UI.
            if (CheckButtonL())
            {
                //Button按鍵
                if (RatioButton_ButtonSetting0.IsChecked == true)
                {
                    // Applies the pressed style to the path that belongs to button 0; each branch
                    // below pairs one radio button with one path and one button index.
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

                // ButtonNumber is committed from Temp_ButtonNumber before any UI is loaded,
                // because ButtonUILoadDataFromProfile and the selection handlers all read
                // ButtonNumber.
                DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber;
                // The macro editing area is hidden on every button change, so a macro editor
                // opened for the previous button does not stay visible.
                Canvas_MacroSetting.Visibility = Visibility.Hidden;
                CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                MacroSettingBorder.Visibility = Visibility.Hidden;
                
                // Button 5 swaps the general action selector for
                // ComboBox_ActionsSelector_DPIShort, which adds the DPI-switch option and shifts
                // the macro and default options up by one index.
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

                // The record is loaded only after the correct selector is visible, so the
                // selection changes it causes run against the right button.
                ButtonUILoadDataFromProfile(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber);
            }
            else
            {
                // When CheckButtonL() returns false, the radio button and highlight of the button
                // already in ButtonNumber are restored. The selection therefore stays on the
                // current button, and ButtonNumber ends up unchanged.
                if(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 0)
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

                // Re-syncs ButtonNumber with Temp_ButtonNumber. If ButtonNumber is outside 0 to 5,
                // no branch above ran and the previous Temp_ButtonNumber is copied instead.
                DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM50.Temp_ButtonNumber;
            }
        }

       
        /// <summary>
        /// 在UI與Code都會修改，所以要判斷是否已修改過
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 on either selector resets the current button's temp record to its default
            // mouse-button bytes. Because both selectors are tested, index 0 on the hidden one
            // also triggers the reset. All five action panels and the rename button are then
            // hidden, so only the panel for the new action is shown.
            if (ComboBox_ActionsSelector.SelectedIndex == 0 || ComboBox_ActionsSelector_DPIShort.SelectedIndex == 0)
                ButtonFunction_DefaultTemp();
            Canvas_MouseButtons.Visibility = Visibility.Hidden;
            Canvas_Multimedia.Visibility = Visibility.Hidden;
            Canvas_DPI.Visibility = Visibility.Hidden;
            Canvas_Macro.Visibility = Visibility.Hidden;
            Canvas_DPI_Short.Visibility = Visibility.Hidden;
            Button_RenameMacro.Visibility = Visibility.Hidden;

            // Button 5 reads its own selector: 1 mouse button, 2 multimedia, 3 DPI switch, 4
            // macro, 5 the 1, 0, 0 record. Other buttons use 1 mouse button, 2 multimedia, 3
            // macro, 4 the 1, 0, 0 record.
            if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 5)
            {             
                switch (ComboBox_ActionsSelector_DPIShort.SelectedIndex)
                {
                    //滑鼠按鍵
                    case 1:
                        Canvas_MouseButtons.Visibility = Visibility.Visible;
                        // Called with null arguments so the mouse-button selector's handler acts
                        // on its current selection without a real selection event.
                        ComboBox_MouseButtonSelector_SelectionChanged(null, null);
                        break;

                    //多媒體控制
                    case 2:
                        Canvas_Multimedia.Visibility = Visibility.Visible;
                        // Called with null arguments so the multimedia selector's handler acts on
                        // its current selection without a real selection event.
                        ComboBox_Multimedia_SelectionChanged(null, null);
                        break;

                    //DPI切換
                    case 3:
                        // Showing Canvas_DPI before the DPI handler runs matters, because for
                        // button 5 that handler shows the short-DPI box only while Canvas_DPI is
                        // visible.
                        Canvas_DPI.Visibility = Visibility.Visible;

                        // With no DPI entry selected, the first one is chosen, so the handler
                        // below writes code 9 instead of nothing.
                        if (ComboBox_DPISelector.SelectedIndex == -1)
                            ComboBox_DPISelector.SelectedIndex = 0;

                            if (ComboBox_DPISelector.SelectedIndex == 2)
                            Canvas_DPI_Short.Visibility = Visibility.Visible;

                        // Called with null arguments so the current DPI entry is stored in the
                        // temp record even when the selection did not change.
                        ComboBox_DPISelector_SelectionChanged(null, null);
                        break;

                    //巨集
                    case 4:
                        // The rename button is offered only when the Buttons radio button is
                        // checked.
                        if (RadioButton_Buttons.IsChecked == true)
                            Button_RenameMacro.Visibility = Visibility.Visible;

                        Canvas_Macro.Visibility = Visibility.Visible;

                        // An empty macro selection falls back to the first entry, so the slot
                        // stored below is 1 and not 0.
                        if (ComboBox_MacroStitch.SelectedIndex == -1)
                            ComboBox_MacroStitch.SelectedIndex = 0;

                        // Marks the temp record as a macro, type 4, with both data bytes zero; the
                        // macro itself is tied to the button through ButtonMacroList.
                        ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 4, 0, 0, true);

                        // An existing slot is kept. A new one is stored as combo index + 1 so that
                        // 0 still means no macro, and combo index 0 becomes slot 1.
                        if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[(int)DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] == 0)
                            //macroindex
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[(int)DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = (byte)(ComboBox_MacroStitch.SelectedIndex + 1);
                        break;
                    case 5:
                        // Writes the record 1, 0, 0, which the loader reads back as this
                        // selector's last option.
                        ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 1, 0, 0, true);
                        break;
                }
            }
            else
            {
                switch (ComboBox_ActionsSelector.SelectedIndex)
                {
                    #region 鍵盤Page
                    //滑鼠按鍵
                    case 1:
                        // For buttons 0 to 4 the mouse-button option shows the same panel as for
                        // button 5 and reuses the same selector handler.
                        Canvas_MouseButtons.Visibility = Visibility.Visible;
                        ComboBox_MouseButtonSelector_SelectionChanged(null, null);
                        break;
                    //多媒體控制
                    case 2:
                        // The multimedia option writes the temp record directly instead of calling
                        // the multimedia handler.
                        Canvas_Multimedia.Visibility = Visibility.Visible;
                        // For buttons other than 5, picking multimedia uses the current
                        // ComboBox_Multimedia selection, or code 0 when nothing is selected.
                        ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 3, 12, Convert.ToByte(Math.Max(ComboBox_Multimedia.SelectedIndex, 0)), true);
                        break;
                    //巨集
                    case 3:
                        // The macro option for buttons 0 to 4 follows the same steps as option 4
                        // on the button-5 selector.
                        if (RadioButton_Buttons.IsChecked == true)
                            Button_RenameMacro.Visibility = Visibility.Visible;
                        Canvas_Macro.Visibility = Visibility.Visible;

                        if (ComboBox_MacroStitch.SelectedIndex == -1)
                            ComboBox_MacroStitch.SelectedIndex = 0;

                        //按鍵步驜存進去
                        ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 4, 0, 0, true);

                        // As for button 5, a macro slot is assigned only when the button has none,
                        // storing combo index + 1.
                        if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[(int)DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] == 0)

                            //macroindex
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[(int)DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber] = (byte)(ComboBox_MacroStitch.SelectedIndex + 1);
                        break;
                    case 4:
                        // Option 4 here matches option 5 on the button-5 selector; both write the
                        // record 1, 0, 0.
                        ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 1, 0, 0, true);
                        break;
                        #endregion
                }
            }

        }

        /// <summary>
        /// DPI 切換階層
        /// </summary>

        private void ComboBox_DPISelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // For button 5, the short-DPI box appears only while the DPI panel is visible and
            // entry 2 is chosen. For any other button it is always shown. In both cases it shows
            // DPIShort in units of 100, so 8 is shown as "800".
            if (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber == 5)
            {
                if (Canvas_DPI.Visibility == Visibility.Visible)
                {                    
                    if (ComboBox_DPISelector.SelectedIndex == 2)
                    {
                        Canvas_DPI_Short.Visibility = Visibility.Visible;
                        TextBox_DPI_Short.Text = (DataCenter._MainWindow.Device_Mouse_GM50.DPIShort * 100).ToString();
                    }
                    else
                        Canvas_DPI_Short.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                Canvas_DPI_Short.Visibility = Visibility.Visible;
                TextBox_DPI_Short.Text = (DataCenter._MainWindow.Device_Mouse_GM50.DPIShort * 100).ToString();
            }


            // DPI entries 0, 1 and 2 become temp records 1, 2, 9 to 1, 2, 11, the codes the loader
            // maps back to entries 0 to 2. An index of -1 writes nothing.
            switch (ComboBox_DPISelector.SelectedIndex)
            {
                case 0:
                    ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 1, 2, 9, true);
                    break;
                case 1:
                    ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 1, 2, 10, true);
                    break;
                case 2:
                    ModifyButton_Data(DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber, 1, 2, 11, true);
                    break;
            }
        }

        /// <summary>
        /// 修改按鍵Device_Mouse_GM50的值
        /// </summary>
        /// <param name="Data0"></param>
        /// <param name="Data1"></param>
        /// <param name="Data2"></param>
        /// <param name="_ButtonData"></param>
        private void ModifyButton_Data(byte _ButtonData, byte Data0, byte Data1, byte Data2, bool bTemp)
        {
            // Stores a three-byte record for button 0 to 5 in Button_Data_1 to Button_Data_6, or
            // in their _Temp copies when bTemp is true. Any other button value writes nothing. The
            // calls here all pass true, so edits reach only the temp buffers.
            switch (_ButtonData)
            {
                case 0:
                    if (bTemp)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[2] = Data2;
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1[2] = Data2;
                    }
                    break;

                case 1:
                    if (bTemp)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[2] = Data2;
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2[2] = Data2;
                    }
                    break;

                case 2:
                    if (bTemp)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[2] = Data2;
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3[2] = Data2;
                    }
                    break;

                case 3:
                    if (bTemp)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[2] = Data2;
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4[2] = Data2;
                    }
                    break;

                case 4:
                    if (bTemp)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[2] = Data2;
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5[2] = Data2;
                    }
                    break;

                case 5:
                    if (bTemp)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[2] = Data2;
                    }
                    else
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[0] = Data0;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[1] = Data1;
                        DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6[2] = Data2;
                    }
                    break;
            }            
        }

        /// <summary>
        /// 按鍵設定選按鍵時，如果有些按鍵先暫存起來的數值
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            #region 滑鼠按鍵 到1到8按鍵
            // Resets the current button's temp record to type 1, sub-type 2. Buttons 0 to 4 get
            // codes 1 to 5, and button 5 gets code 9, which the loader treats as DPI entry 0. Any
            // other ButtonNumber leaves all buffers untouched.
            switch (DataCenter._MainWindow.Device_Mouse_GM50.ButtonNumber)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[0] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[1] = 0x02;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_1_Temp[2] = 0x01;
                    break;

                case 1:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[0] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[1] = 0x02;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_2_Temp[2] = 0x02;
                    break;

                case 2:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[0] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[1] = 0x02;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_3_Temp[2] = 0x03;
                    break;

                case 3:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[0] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[1] = 0x02;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_4_Temp[2] = 0x04;
                    break;

                case 4:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[0] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[1] = 0x02;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_5_Temp[2] = 0x05;
                    break;

                case 5:
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[0] = 0x01;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[1] = 0x02;
                    DataCenter._MainWindow.Device_Mouse_GM50.Button_Data_6_Temp[2] = 0x09;
                    break;
            }
            #endregion
        }

        /// <summary>
        /// 巨集讀取
        /// </summary>
        /// <param name="ButtonNumber"></param>
        public void ButtonFunction_Macro(byte ButtonNumber)
        {
            // Both hook lists are cleared first, so the list view bound below starts empty before
            // any macro steps from the file are added.
            HookHandle.Mouse_MacroAllStepList.Clear();
            HookHandle.Mouse_myStringLists.Clear();

            // The macro panel is shown only when the radio button for this same ButtonNumber is
            // checked, so loading another button's macro does not open it.
            if ((ButtonNumber == 0 && RatioButton_ButtonSetting0.IsChecked == true) || (ButtonNumber == 1 && RatioButton_ButtonSetting1.IsChecked == true) ||
                (ButtonNumber == 2 && RatioButton_ButtonSetting2.IsChecked == true) || (ButtonNumber == 3 && RatioButton_ButtonSetting3.IsChecked == true) ||
                (ButtonNumber == 4 && RatioButton_ButtonSetting4.IsChecked == true) || (ButtonNumber == 5 && RatioButton_ButtonSetting5.IsChecked == true))
                Canvas_Macro.Visibility = Visibility.Visible;

            RadioButton_RecordDelayTime.IsChecked = true;
            ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            // Receives the comma-separated byte values from the macro file; a line longer than 650
            // values would overflow this buffer.
            byte[] macrolist = new byte[650];

            //hookhandle mouse macrolist
            if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1).ToString()))
            {
                // The file name uses the button's one-based slot minus one: with GearPath,
                // MouseType and slot 3 the path is GearPath + MouseType + "\" + MouseType + "_2".
                // Only the first line is read.
                using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1).ToString()))
                {
                    string savedata = sr.ReadLine();
                    string[] datastr = savedata.Split(',');
                      // The loop stops one short of the last field, so a line ending in a comma
                      // leaves its empty tail unparsed. Convert.ToByte throws on a field that is
                      // not a number from 0 to 255.
                      for (int GetSavedataIndex = 0; GetSavedataIndex < datastr.Length - 1; GetSavedataIndex++)
                        macrolist[GetSavedataIndex] = Convert.ToByte(datastr[GetSavedataIndex]);
              
                    sr.Close();
                }

                // Macro lengths come from a shared file with the fixed suffix "MacroLength" and
                // fill ButtonMacroLengthList by position.
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + "MacroLength"))
                {
                    using (StreamReader sr3 = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + "MacroLength"))
                    {
                        string savedata = sr3.ReadLine();
                        string[] datastr = savedata.Split(',');
                        for (int GetSavedataIndex = 0; GetSavedataIndex < datastr.Length - 1; GetSavedataIndex++)
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroLengthList[GetSavedataIndex] = Convert.ToByte(datastr[GetSavedataIndex]);
                        sr3.Close();
                    }
                }

                // If the key file is missing, this array keeps its 50 null entries and ShowMacro
                // is given 50 as the count.
                string[] str = new string[50]; //暫時
                if (File.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + "MacroKey" + "_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1).ToString()))
                {
                    // The key file uses the same zero-based slot as the macro file, with
                    // "MacroKey" inserted before it.
                    using (StreamReader sr = new StreamReader(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString() + "\\" + DataCenter._MainWindow.MouseType.ToString() + "_" + "MacroKey" + "_" + (DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroList[ButtonNumber] - 1).ToString()))
                    {
                        string savedata = sr.ReadLine();
                        str = savedata.Split(',');
                        for (int GetSavedataIndex = 0; GetSavedataIndex < str.Length - 1; GetSavedataIndex++)
                            DataCenter._MainWindow.Device_Mouse_GM50.ButtonMacroKey[GetSavedataIndex] = Convert.ToByte(str[GetSavedataIndex]);
                        sr.Close();
                    }
                }

                // ShowMacro gets the parsed bytes and the field count of the key line, which
                // includes the trailing empty field; GM50_MacroData runs afterwards.
                ShowMacro(macrolist, str.Length);
                GM50_MacroData();
            }
            else
            {
                #region 清掉
                // With no macro file for this slot, all 10 rows of 65 bytes in MacroData are
                // zeroed, so no earlier macro stays in the buffer.
                for (int i = 0; i < 10; i++)
                {
                    for (int j = 0; j < 65; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][j] = 0;
                    }
                }
                #endregion
            }

            #region 設定Macro格式-Default
            // The first five bytes of each of the 10 rows get a fixed header whether or not a file
            // was found, so each row starts with this header before Set_MacroData runs.
            for (int i = 0; i < 10; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][0] = (byte)0;
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][1] = 0x02;
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][2] = 0x55;
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][3] = 0x01;
                // Packs the profile into the high four bits and the button into the low bits.
                // Profile 1 and button 3 give 1 * 16 + 3 = 19. Convert.ToByte throws
                // OverflowException once the sum passes 255.
                DataCenter._MainWindow.Device_Mouse_GM50.MacroData[i][4] = Convert.ToByte(DataCenter._MainWindow.Device_Mouse_GM50.Profile * 16 + ButtonNumber);
            }
            #endregion

            // Hands the prepared MacroData for this button to the device object, after the header
            // has been written.
            DataCenter._MainWindow.Device_Mouse_GM50.Set_MacroData(ButtonNumber);

        }
    }
}
