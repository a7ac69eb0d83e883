/*
 * Reads the mouse's settings into the current profile's entry of
 * DataCenter._MainWindow.Device_Mouse_GM51W.MouseData and shows that entry in this control's combo
 * boxes, check boxes, DPI labels and slider. UILoadDataFromProfile shows whatever that entry
 * holds, so it reflects the device only after LoadDataFromDevice has filled it. The mouse-diagram
 * handlers share the fields radioButton, path and Line: MouseEnter sets them, Checked and
 * MouseLeave act on them, and the checked one is kept in path_Checked and Line_Check for
 * Unchecked. Selecting a diagram button sets Temp_ButtonNumber and ButtonNumber to a value from
 * 176 to 180. Button_Back_Click and the macro import use that number to move the 30×40 macro table
 * MacroData to and from its saved buffer.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Path = System.Windows.Shapes.Path;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GM51W_New.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51W_New : UserControl
    {
        /// <summary>
        /// Queries the device for the current profile and mirrors the results into MouseData. Each
        /// step runs in order inside one try, so a failure logs the exception and skips every later
        /// step, leaving the profile partly refreshed.
        /// </summary>
        public void LoadDataFromDevice()
        {
            try
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.GetSensor_New();
                DataCenter._MainWindow.Device_Mouse_GM51W.GetDPILevel();
                DataCenter._MainWindow.Device_Mouse_GM51W.GetDPIValue();
                // The DPI table just read is assigned to the _temp field, which the DPI display
                // reads from, so both start from the device values.
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPIData_Int;
                // Chained assignment: DPILevel and DPILevel_temp both take DPILevel_cur, the stage
                // index just read by GetDPILevel.
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPILevel = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPILevel_cur;
                DataCenter._MainWindow.Device_Mouse_GM51W.GetButtonData();
                // Macros are converted to a list only when MacroData is empty, so a reload does
                // not rebuild a list that already has entries.
                if (DataCenter._MainWindow.Device_Mouse_GM51W.MacroData.Count == 0)
                    DataCenter._MainWindow.Device_Mouse_GM51W.MacroDataToList();
                DataCenter._MainWindow.Device_Mouse_GM51W.GetLEDSleepMode();
                DataCenter._MainWindow.Device_Mouse_GM51W.GetGearMode_New();
                // In dongle mode the polling rate is read first. The dongle is then disconnected,
                // remote control is turned off and re-enabled, and the profile's rate is written
                // back before reconnecting. The 10 ms pause separates the read from the
                // disconnect.
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.GetPollingRate(false);
                    Thread.Sleep(10);
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetDongleDisConnect();
                    DataCenter._MainWindow.Device_Mouse_GM51W.Remotecontrol = false;
                    DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetPollingRate(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(int)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].PollingRate, true);
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetDongleConnect();
                }
                else
                {
                    // Without a dongle only the polling rate is read; the connection is not
                    // touched.
                    DataCenter._MainWindow.Device_Mouse_GM51W.GetPollingRate(false);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n" +
                $"\tFunction : LoadDataFromDevice\n" +
                $"\tInnerException : {ex.InnerException}\n" +
                $"\tSource : {ex.Source}\n" +
                $"\tMessage : {ex.Message}\n");
            }
        }

        /// <summary>
        /// Pushes the current profile's MouseData into the controls. Each control is set from one
        /// field, and any exception is logged rather than thrown, leaving the remaining controls as
        /// they were.
        /// </summary>
        public void UILoadDataFromProfile()
        {
            try
            {
                //設定按鍵UI顯示
                UIButtonStringChange();
                //設定回報率的UI顯示
                ComboBox_PollingRateSwitch.SelectedIndex = (int)(byte)Math.Log(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].PollingRate, 2);
                //設定高度的UI顯示
                if ((DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].Lift) == 0)
                {
                    // A Lift of 0 selects the first entry; every nonzero value selects the second.
                    ComboBox_LiftSwitch.SelectedIndex = 0;
                }
                else
                {
                    ComboBox_LiftSwitch.SelectedIndex = 1;
                }
                //設定角度貼齊的UI顯示
                CheckBox_AngleSnap.IsChecked = (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].AngleSnap == 1);
                //設定動態同步的UI顯示
                CheckBox_MotionSync.IsChecked = (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].MotionSync == 0);
                //設定休眠模式的UI顯示
                if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
                {
                    // bSelf is true only while the sleep-mode box is set from profile data and is
                    // cleared right after, so a handler on that box can tell a programmatic change
                    // from a user click.
                    bSelf = true;
                    CheckBox_LEDSleepMode.IsChecked = (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].LEDSleepMode == 1);
                    bSelf = false;
                }
                // 設定 DPI 階層的 UI 顯示
                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPILevel_cur);
                //設定 DPI 數字的 UI 顯示
                UILoadDataFromProfile_DPI();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n" +
                    $"\tFunction : UILoadDataFromProfile\n" +
                    $"\tInnerException : {ex.InnerException}\n" +
                    $"\tSource : {ex.Source}\n" +
                    $"\tMessage : {ex.Message}\n");
            }
        }

        /// <summary>
        /// Shows the action stored for one mouse button. ButtonNumber % 176 turns the UI numbers
        /// 176–180 into table slots 0–4. The stored byte picks the action category and its sub-item
        /// by range. The ranges do not overlap, so the order of tests does not matter. A byte
        /// outside every range (for example 0x20) changes no control.
        /// </summary>
        private void UILoadDataFromProfile_Button(Int32 ButtonNumber)
        {
            byte cur_ButtonData = 0;
            bool bMacroSelf, bMultimediaSelf, bMouseSelf, bDPISelf;
            bool bNormalSelf;
            try
            {
                // Example: ButtonNumber 178 reads ButtonData[2].
                cur_ButtonData = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].ButtonData[ButtonNumber % 176];
                // Mouse functions 0xB0–0xB5 map to MouseButton entries 0–5, e.g. 0xB2 → index 2.
                bMouseSelf = (cur_ButtonData >= 0xB0 && cur_ButtonData <= 0xB5);
                bMultimediaSelf = (cur_ButtonData >= 0xF0 && cur_ButtonData <= 0xF6);
                // 0xE8–0xE9 also go to the mouse category, shifted past the first five entries:
                // 0xE9 → index 6.
                bMacroSelf = (cur_ButtonData >= 0xE8 && cur_ButtonData <= 0xE9);
                bDPISelf = (cur_ButtonData >= 0xEA && cur_ButtonData <= 0xEB);
                // Keyboard values 0x00–0x1D are used directly as the MacroSwitch index, e.g. 0x1D
                // → 29. The >= 0 test always holds for a byte.
                bNormalSelf = (cur_ButtonData >= 0 && cur_ButtonData <= 0x1D);
                //FF 無設定
                bool noSetting = (cur_ButtonData == 0xFF);
                if (bMouseSelf)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    ComboBox_1_MouseButton.SelectedIndex = (cur_ButtonData - 0xB0);
                }
                else if (bMultimediaSelf)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 2;
                    ComboBox_1_Multimedia.SelectedIndex = (cur_ButtonData - 0xF0);
                }
                else if (bMacroSelf)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 1;
                    ComboBox_1_MouseButton.SelectedIndex = (cur_ButtonData - 0xE8) + 5;
                }
                else if (bDPISelf)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 3;
                    ComboBox_1_DPIButton.SelectedIndex = (cur_ButtonData - 0xEA);
                }
                else if (bNormalSelf == true)//鍵盤
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 4;
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = cur_ButtonData;
                }
                else if (noSetting == true)
                {
                    ComboBox_1_ActionsSelector.SelectedIndex = 5;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n" +
                    $"\tFunction : UILoadDataFromProfile_Button\n" +
                    $"\tInnerException : {ex.InnerException}\n" +
                    $"\tSource : {ex.Source}\n" +
                    $"\tMessage : {ex.Message}\n");
            }
        }

        /// <summary>
        /// Fills the five DPI labels and the slider. bFeedback stays true while they are set, so
        /// value-changed handlers can skip work caused by this refresh.
        /// </summary>
        private void UILoadDataFromProfile_DPI()
        {
            try
            {
                bFeedback = true;
                // Integer arithmetic: a raw value r shows as ((r + 1) / 2) × 100. Example: r = 15
                // → 16 / 2 = 8 → "800"; r = 16 also gives 17 / 2 = 8 → "800".
                Textblock_DPI_1_ALL.Text = (((DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPIData_Int[0] + 1) / 2) * 100).ToString();
                Textblock_DPI_2_ALL.Text = (((DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPIData_Int[1] + 1) / 2) * 100).ToString();
                Textblock_DPI_3_ALL.Text = (((DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPIData_Int[2] + 1) / 2) * 100).ToString();
                Textblock_DPI_4_ALL.Text = (((DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPIData_Int[3] + 1) / 2) * 100).ToString();
                Textblock_DPI_5_ALL.Text = (((DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPIData_Int[4] + 1) / 2) * 100).ToString();
                // The slider follows the working copy at the working stage, not the saved
                // DPILevel_cur, so it tracks unsaved edits.
                Int32 CurrentDPI = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPIData_Int_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[(byte)(DataCenter._MainWindow.Device_Mouse_GM51W.Profile)].DPILevel_temp];
                // Same halving as the labels without the ×100: raw 15 → slider 8.
                Slider_DPI_All_NEW.Value = ((CurrentDPI + 1) / 2);
                bFeedback = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n" +
                    $"\tFunction : UILoadDataFromProfile_DPI\n" +
                    $"\tInnerException : {ex.InnerException}\n" +
                    $"\tSource : {ex.Source}\n" +
                    $"\tMessage : {ex.Message}\n");
            }
        }

        /// <summary>
        /// Places Border_Caret, a drawn caret, over the caret of the given text box, in
        /// Canvas_PopContent coordinates.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);

            // An infinite X or Y, as in Rect.Empty, means there is no usable caret position, so
            // the border is left where it was.
            if (!(Double.IsInfinity(Rect_Caret.X) || Double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus == true)
                {
                    if (Border_Caret.Visibility != Visibility.Visible)
                        Border_Caret.Visibility = Visibility.Visible;
                }

                // The text box origin is translated into the canvas, then the caret offset inside
                // the box is added to it.
                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), DataCenter._GM51W.Canvas_PopContent);
                // The drawn caret is 8 px shorter than the caret rectangle and starts 4 px lower,
                // trimming 4 px at each end. Example: height 24 → 16 px tall, top at Y + 4.
                Border_Caret.Height = (Rect_Caret.Height - 8);
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Runs for the button last hovered (the radioButton field), not for sender. When
        /// CheckButtonL passes, it closes an open macro editor, works out the button number, keeps
        /// the highlight and loads that button's action into the controls. Otherwise it keeps the
        /// highlight but restores Temp_ButtonNumber from ButtonNumber, so the previous selection
        /// stays in effect.
        /// </summary>
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            if (CheckButtonL() == true)
            {
                // Button_Back_Click runs before Temp_ButtonNumber changes, so edits in the open
                // editor are saved into the previous button's macro buffer.
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    Button_Back_Click(null, null);
                    Canvas_MacroSetting.Visibility = Visibility.Hidden;
                    CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                }
                // The hovered button's position among the first five dictionary keys gives its
                // number: the third key → 178. A button not among them leaves Temp_ButtonNumber
                // unchanged.
                for (int i = 0; i < 5; i++)
                {
                    if (radioButton == Dict_RadioToPath.ElementAt(i).Key)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber = (byte)(176 + i);
                    }
                }
                // Saved so Unchecked clears this highlight even after the hover fields move to
                // another button.
                radioButton_Checked = radioButton;
                path_Checked = path;
                Line_Check = Line;
                // The highlight colours match the hover colours for each UI_Platform value, so a
                // checked button looks the same as a hovered one. Unlisted platforms use the last
                // branch.
                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));  
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));  
                    path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67)); //背景
                    path.Stroke = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67)); //外框
                    Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                }
                // ButtonNumber is committed only on this path, after the number has been resolved.
                DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber);
            }
            else
            {
                if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));  
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 10)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 11)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));  
                    path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == 12)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67)); //背景
                    path.Stroke = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67)); //外框
                    Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                }

                // Undoes any pending Temp_ButtonNumber by copying back the committed ButtonNumber.
                DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber;
            }
        }

        /// <summary>
        /// Clears the highlight saved by the last Checked call: both fills become fully transparent
        /// (alpha 0) and the connector line returns to the idle grey used by MouseLeave.
        /// </summary>
        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            path_Checked.Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            path_Checked.Stroke = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
            Line_Check.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
        }

        /// <summary>
        /// Records the hovered radio button and its path and line, then highlights them. sender
        /// must be a key in both Dict_RadioToPath and Dict_RadioToLine, or the lookup throws.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            radioButton = sender as RadioButton;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));  
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));  //背景
                path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59)); //外框
                Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));  //背景
                path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26)); //外框
                Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67)); //背景
                path.Stroke = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67)); //外框
                Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
            }
        }

        /// <summary>
        /// Same as MouseEnter, but entered from the diagram path. The owning radio button is found
        /// by scanning Dict_RadioToPath for this path. If no entry matches, radioButton and Line
        /// keep their previous values while path changes.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseEnter_Path(object sender, MouseEventArgs e)
        {
            path = sender as Path;
            foreach (RadioButton item in Dict_RadioToPath.Keys)
            {
                if (Dict_RadioToPath[item] == path)
                {
                    radioButton = item;
                    Line = Dict_RadioToLine[radioButton];
                }
            }
            if (DataCenter.PlatformInfo.UI_Platform == 3 || DataCenter.PlatformInfo.UI_Platform == 4)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));  
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 10)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 149, 59, 59));
                path.Stroke = new SolidColorBrush(Color.FromRgb(149, 59, 59));
                Line.Fill = new SolidColorBrush(Color.FromRgb(149, 59, 59));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 11)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 238, 153, 26));  
                path.Stroke = new SolidColorBrush(Color.FromRgb(238, 153, 26));
                Line.Fill = new SolidColorBrush(Color.FromRgb(238, 153, 26));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == 12)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 232, 81, 151));
                path.Stroke = new SolidColorBrush(Color.FromRgb(232, 81, 151));
                Line.Fill = new SolidColorBrush(Color.FromRgb(232, 81, 151));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(77, 235, 44, 67)); //背景
                path.Stroke = new SolidColorBrush(Color.FromArgb(255, 235, 44, 67)); //外框
                Line.Fill = new SolidColorBrush(Color.FromRgb(235, 44, 67));
            }
        }

        /// <summary>
        /// Leaving a button removes its highlight unless it is checked. The hover fields are then
        /// reset to RadioButton_ButtonSetting1, so handlers that run before the next MouseEnter act
        /// on that default button instead of a stale one.
        /// </summary>
        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            if (radioButton.IsChecked == false)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                Line.Fill = new SolidColorBrush(Color.FromRgb(85, 94, 107));
            }
            radioButton = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];
        }

        /// <summary>
        /// Closes the macro editor and restores the normal layout, including ProfileModule's saved
        /// z-order. It then copies the 30 rows × 40 values of MacroData into the buffer for
        /// Temp_ButtonNumber (176 → temp1 … 180 → temp5). Any other number copies nothing.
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
            // Runs before the copy, so the buffer receives MacroData as it stands after this call.
            GM51W_MacroData();
            if (DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber == 176)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MacroData_temp1[i][j] = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber == 177)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MacroData_temp2[i][j] = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber == 178)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MacroData_temp3[i][j] = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber == 179)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MacroData_temp4[i][j] = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i][j];
                    }
                }
            }
            else if (DataCenter._MainWindow.Device_Mouse_GM51W.Temp_ButtonNumber == 180)
            {
                for (int i = 0; i < 30; i++)
                {
                    for (int j = 0; j < 40; j++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MacroData_temp5[i][j] = DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Loads a macro from a file the user picks. The whole file is decoded as UTF-8, decrypted
        /// and split on commas into fields: field 0 must equal the current MouseType name, field 1
        /// is the step count, and every later field is one byte value. Any parse or range error is
        /// logged and shown as a data-error message.
        /// </summary>
        private void Button_Macro_Import_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                using (FileStream fs = System.IO.File.OpenRead(openFileDialog.FileName))
                {
                    int fileLength = (int)fs.Length;
                    byte[] dataBuffer = new byte[fileLength];
                    fs.Read(dataBuffer, 0, fileLength);
                    string[] Dectyption = CryptorEngine.Decrypt(Encoding.UTF8.GetString(dataBuffer, 0, dataBuffer.Length), true).Split(',');
                    String mouseTypeName = Convert.ToString(DataCenter._MainWindow.MouseType);
                    // Convert.ToString on the enum yields its member name, so a file saved for
                    // another mouse type is rejected before anything is cleared. The return inside
                    // the using block still disposes the stream.
                    if (Dectyption[0] != mouseTypeName)//檢查額鼠代號
                    {
                        DataCenter._MainWindow._content.Text = (this.TryFindResource("StringDataError") as string);
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible; return;
                    }
                    // The existing macro lists and all 30 rows are cleared first, so values from
                    // the previous macro cannot remain past the imported steps.
                    HookHandle.Mouse_MacroAllStepList.Clear();
                    HookHandle.Mouse_myStringLists.Clear();
                    for (int i = 0; i < 30; i++)
                    {
                        Array.Clear(DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i], 0, 40);
                    }
                    int MacroStep;
                    // The step count must parse as a byte (0..255), or Convert.ToByte throws here.
                    // A malformed file is caught below, which stops the import after the macro
                    // lists and MacroData have already been cleared.
                    MacroStep = Convert.ToByte(Dectyption[1]);
                    // ind counts the values copied. Four values make one step, and copying stops
                    // once ind / 4 exceeds MacroStep, so (MacroStep + 1) × 4 values are read.
                    // Example: MacroStep = 2 reads ind 0–11, 12 values, and stops at ind 12
                    // because 12 / 4 = 3 > 2. Values continue across rows, 40 per row. The break
                    // leaves only the inner loop, and each later row breaks at once.
                    int ind = 0;
                    for (int i = 0; i < 30; i++)
                    {
                        for (int j = 0; j < 40; j++)
                        {
                            if (ind / 4 > MacroStep)
                            {
                                break;
                            }
                            // Values start at field 2. A file with fewer fields than the count
                            // requires throws here, after earlier rows are already filled.
                            DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i][j] = Convert.ToByte(Dectyption[2 + ind]);
                            ind++;
                        }
                    }
                    // Refreshes the macro view from the newly filled MacroData.
                    ShowMacro();
                }
                }
                catch (Exception ex)
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n" +
                        $"\tFunction : Button_Macro_Import_Click\n" +
                        $"\tInnerException : {ex.InnerException}\n" +
                        $"\tSource : {ex.Source}\n" +
                        $"\tMessage : {ex.Message}\n");
                    // The same data-error popup as a type mismatch is shown for any exception in
                    // the import.
                    DataCenter._MainWindow._content.Text = (this.TryFindResource("StringDataError") as string);
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
