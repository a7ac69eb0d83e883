/*
 * Drives part of the GM51W settings page: showing the gear mode, resetting the device, remapping
 * buttons, entering DPI, and editing macro steps. UI events write codes into the current profile's
 * entry of Device_Mouse_GM51W.MouseData, chosen by its Profile value, in arrays such as
 * ButtonData_Temp, DPIData_temp and DPIData_Zoom_temp. Reset and macro loading run on worker
 * threads. These marshal control updates through Dispatcher.Invoke and keep the loading popup
 * visible until they finish. The shared flags ReadFeedbackData, bReset, firstload and IsReset let
 * one step hold back writes or feedback reads while another rebuilds lists. Zindex_temp carries
 * the rename panel's z-order from the macro editor over to reset.
 */
using CommonAPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using System.Threading;
using System.Windows.Threading;
using Newtonsoft.Json;
using UCV6;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GM51W.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GM51W : UserControl
    {
        /// <summary>
        /// Reflects the stored GearMode of the active profile in the mode buttons and the
        /// angle-snap option, then switches the page to the gear-mode canvas. Modes 1 and 2 enable
        /// angle snap. Mode 3 disables it and gives its label the disabled style. Any other value
        /// falls to the mode 3 button, keeps the normal label style and leaves the checkbox
        /// disabled.
        /// </summary>
        private void RadioButton_GearMode_Checked(object sender, RoutedEventArgs e)
        {
            // The value is read from the profile currently selected on the device object, not from
            // whichever button raised the event.
            switch (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].GearMode)
            {
                case 1:                    
                    Dispatcher.Invoke(new Action(delegate
                    {
                        // If the button is already checked, setting IsChecked to true again
                        // changes nothing, so the focus brush is painted onto its line and text
                        // directly.
                        if (UI_GearMode_Mode1_Button.IsChecked != true)
                            UI_GearMode_Mode1_Button.IsChecked = true;
                        else
                        {
                            UI_GearMode_Mode1_Line.Background = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            UI_GearMode_Mode1_Button.Foreground = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                        }
                        Textbolck_AngleSnap.Style = TryFindResource("Gaming_Style_Sensor") as Style;
                        CheckBox_AngleSnap.IsEnabled = true;
                    }));

                    break;
                case 2:                    
                    Dispatcher.Invoke(new Action(delegate
                    {
                        if (UI_GearMode_Mode2_Button.IsChecked != true)
                            UI_GearMode_Mode2_Button.IsChecked = true;
                        else
                        {
                            UI_GearMode_Mode2_Line.Background = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            UI_GearMode_Mode2_Button.Foreground = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                        }
                        Textbolck_AngleSnap.Style = TryFindResource("Gaming_Style_Sensor") as Style;
                        CheckBox_AngleSnap.IsEnabled = true;
                    }));
                    
                    break;
                case 3:
                    Dispatcher.Invoke(new Action(delegate
                    {
                        if (UI_GearMode_Mode3_Button.IsChecked != true)
                            UI_GearMode_Mode3_Button.IsChecked = true;
                        else
                        {
                            UI_GearMode_Mode3_Line.Background = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            UI_GearMode_Mode3_Button.Foreground = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                        }
                        Textbolck_AngleSnap.Style = TryFindResource("Gaming_Style_Sensor_Disable") as Style;
                        CheckBox_AngleSnap.IsEnabled = false;
                    }));
                    
                    break;
                default:
                    Dispatcher.Invoke(new Action(delegate
                    {
                        if (UI_GearMode_Mode3_Button.IsChecked != true)
                            UI_GearMode_Mode3_Button.IsChecked = true;
                        else
                        {
                            UI_GearMode_Mode3_Line.Background = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            UI_GearMode_Mode3_Button.Foreground = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                        }
                        Textbolck_AngleSnap.Style = TryFindResource("Gaming_Style_Sensor") as Style;
                        CheckBox_AngleSnap.IsEnabled = false;
                    }));
                    
                    break;
            }
            // Only the gear-mode canvas and its apply button stay visible; the button, sensor and
            // macro panels and their apply buttons are hidden.
            Canvas_Button.Visibility = System.Windows.Visibility.Hidden;
            Canvas_Sensor.Visibility = System.Windows.Visibility.Hidden;
            Canvas_GearMode.Visibility = System.Windows.Visibility.Visible;
            Button_Apply.Visibility = System.Windows.Visibility.Hidden;
            Sensor_Apply.Visibility = System.Windows.Visibility.Hidden;
            GearMode_Apply.Visibility = System.Windows.Visibility.Visible;
            Macro_Apply.Visibility = System.Windows.Visibility.Hidden;
            CheckBox_RenameMacro.Visibility = System.Windows.Visibility.Hidden;
            CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Hidden;
            Canvas_MacroSetting.Visibility = System.Windows.Visibility.Hidden;
            // Feedback reads resume only once the gear-mode view is in place.
            ReadFeedbackData = true;
        }

        /// <summary>
        /// Closes the page: it restores the gear description when its Tag is "1", removes this
        /// control by clearing Canvas_Main, hides the popup grid, marks the device type as Error
        /// and stops the mouse thread.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }

            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = System.Windows.Visibility.Hidden;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            // The thread is aborted only if it is still running, and the reference is cleared in
            // both cases so a later open starts a fresh one.
            if (DataCenter._MainWindow.Thread_Mouse != null)
            {
                if (DataCenter._MainWindow.Thread_Mouse.IsAlive == true)
                    DataCenter._MainWindow.Thread_Mouse.Abort();
                DataCenter._MainWindow.Thread_Mouse = null;
            }

        }
             

        /// <summary>
        /// Starts a device reset on a worker thread so the UI can keep showing the loading popup
        /// during it.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible;//Loading

            //因為是return redo 方式，操作時如要去讀鍵，會影響紅燈判斷
            if (Canvas_MacroSetting.Visibility == System.Windows.Visibility.Visible)
                Button_Back_Click(sender, e);

            // Feedback reading is paused for the whole reset; ResetClick turns it back on at its
            // end.
            ReadFeedbackData = false;
            // Both branches start a new highest-priority ResetClick thread; the else branch first
            // aborts a reset that is still running, so at most one reset thread is kept.
            if (Thread_Reset == null)
            {
                Thread_Reset = new Thread(ResetClick);
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
            }
            else
            {
                if (Thread_Reset.IsAlive == true)
                {
                    Thread_Reset.Abort();
                }
                Thread_Reset = new Thread(ResetClick);
                Thread_Reset.Priority = ThreadPriority.Highest;
                Thread_Reset.Start();
            }
        }
        /// <summary>
        /// Worker-thread body of a reset. In order, it resets the device, clears the low-battery
        /// OSD levels, closes the rename border, rebuilds the profile and macro lists, deletes the
        /// saved profile folder, waits for the profile thread, and returns to the buttons page.
        /// </summary>
        private void ResetClick()
        {
            // IsReset stays true until the very end so other code can tell a reset is in progress.
            IsReset = true;
            byte backprofile = DataCenter._MainWindow.Device_Mouse_GM51W.Profile;
            // A wired mouse is reset with false and a dongle with true; any other MouseType skips
            // the device reset but still rebuilds the UI state below.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM51W_Mouse:
                    DataCenter._MainWindow.Device_Mouse_GM51W.Reset(false);
                    break;
                case MainWindow.EnumMouseType.GM51W_Dongle:
                    DataCenter._MainWindow.Device_Mouse_GM51W.Reset(true);
                    break;
            }
            // Runs for levels 3, 2 and 1, in that order.
            for (int i = 3; i > 0; i--)
                ResetLowBatteryOSD(i);

            Dispatcher.Invoke(new Action(delegate
            {
                // Closes the rename border if it is open and restores the z-order saved in
                // Zindex_temp when the macro editor lowered StackPanel_Rename.
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
            }));

            Dispatcher.Invoke(new Action(delegate
            {
                radioButton_Checked.IsChecked = false;

            }));

            Dispatcher.Invoke(new Action(delegate
            {
                // The ComboBox is detached from ListData before the worker thread clears and
                // refills it, and is reattached only on the UI thread.
                ComboBox_Profile.ItemsSource = null;

            }));

            ListData.Clear();

            // Deletes the whole saved folder for this mouse type, with its contents, so saved
            // profiles do not survive the reset.
            if (Directory.Exists(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString()))
                    Directory.Delete(DataCenter._MainWindow.GearPath + DataCenter._MainWindow.MouseType.ToString(), true);

            // Builds three entries, from resource prefix plus 1 to 3. If the resource is missing,
            // the "as string" gives null and each entry is just the digit, for example "1".
            for(int i=1; i<4;i++)
            {
                ComboData List = new ComboData();
                List.Value = TryFindResource("T_String_Profile_") as string + i.ToString();
                ListData.Add(List);
            }

            Dispatcher.Invoke(new Action(delegate
            {
                ComboBox_Profile.ItemsSource = ListData;
                // Setting -1 and then 0 makes SelectionChanged fire even when index 0 was already
                // selected.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = 0;
                
                // bReset stops ComboBox_MacroSwitch_SelectionChanged from writing a macro
                // assignment while the macro list is replaced and set to index 0.
                bReset = true;

                ComboBox_MacroSwitch.ItemsSource = null;

                List_MacroName.Clear();

                // Adds thirty macro names, Macro prefix plus 1 to 30, so the list index runs from
                // 0 to 29.
                for (int i = 1; i < 31; i++)
                {
                    ComboData List = new ComboData();
                    List.Value = TryFindResource("T_String_Macro_") as string + i;
                    List_MacroName.Add(List);
                }

                ComboBox_MacroSwitch.ItemsSource = List_MacroName;

                ComboBox_MacroSwitch.DisplayMemberPath = "Value";
                ComboBox_MacroSwitch.SelectedIndex = 0;

                bReset = false;
            }));

            // Polls every 200 ms while Thread_Profile is alive, so the buttons page and feedback
            // reads come back only after that work has ended.
            DirectoryDetect();
            while (Thread_Profile.IsAlive == true)
                Thread.Sleep(200);

            
            Dispatcher.Invoke(new Action(delegate
            {
                RadioButton_Buttons.IsChecked = true;

            }));
            Dispatcher.Invoke(new Action(delegate
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
                ReadFeedbackData = true;

            }));
            IsReset = false;
        }

        #region ButtonSetting
        /// <summary>
        /// Maps the mouse-button list index to a button code. Indices 0 to 4 give 0xB0 to 0xB4, and
        /// index 5 and above continue from 0xE8. For example, index 3 gives 0xB3 and index 6 gives
        /// 0xE9.
        /// </summary>
        private void ButtonFunction_Buttons()
        {
            byte ButtonData = 0;
            if (ComboBox_1_MouseButton.SelectedIndex < 5)
                ButtonData = (byte)(0xB0 + ComboBox_1_MouseButton.SelectedIndex);
            else if (ComboBox_1_MouseButton.SelectedIndex >= 5)
                ButtonData = (byte)(0xE8 + (ComboBox_1_MouseButton.SelectedIndex - 5));

            ModifyButtonData_New(ButtonData);
        }

        /// <summary>
        /// Stores a code in the current profile's ButtonData_Temp, at the slot for the button being
        /// edited. The slot is ButtonNumber modulo 0xB0, so button 0xB2 writes slot 2.
        /// </summary>
        private void ModifyButtonData_New(byte Data)
        {
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
               .ButtonData_Temp[(DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber) % 0xB0] = Data;
        }

        /// <summary>
        /// Clamps the typed DPI to the slider range in steps of 100 and writes the current DPI
        /// level's pair of bytes. Integer division drops the remainder, so typing "1650" gives step
        /// 16, and the box is rewritten as "1600".
        /// </summary>
        private void ModifyDpiIndex_temp_New()
        {
            // Convert.ToInt32 throws FormatException on non-numeric text; nothing here catches it.
            if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 > DPI_Max)
                Slider_DPI_All._slider.Value = DPI_Max;
            else if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100 < DPI_min)
                Slider_DPI_All._slider.Value = DPI_min;
            else
                Slider_DPI_All._slider.Value = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text) / 100;

            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value * 100).ToString();

            // Steps up to 256 store zoom 0x00 and step minus one, so step 16 stores 0x0F. Steps
            // 257 to 260 each store a fixed zoom and data pair. A step above 260 leaves both bytes
            // unchanged.
            if (Slider_DPI_All._slider.Value <= 256)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                        .DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = 0x00;
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                    .DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp]
                    = (byte)(Slider_DPI_All._slider.Value - 1);
            }
            else if (Slider_DPI_All._slider.Value == 257)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                        .DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = 0xFF;
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                    .DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = 0x0F;
            }
            else if (Slider_DPI_All._slider.Value == 258)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                        .DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = 0x11;
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                    .DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = 0x80;
            }
            else if (Slider_DPI_All._slider.Value == 259)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                        .DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = 0x66;
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                    .DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = 0x24;
            }
            else if (Slider_DPI_All._slider.Value == 260)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                        .DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = 0x11;
                DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                    .DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = 0x81;
            }
        }

        /// <summary>
        /// Older form of the DPI write. It uses the same clamping and box rewrite, always stores
        /// zoom 0x00, and stores twice the step below, so step 16 stores (16 - 1) * 2 = 30.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text)/100 > DPI_Max)
                Slider_DPI_All._slider.Value = DPI_Max;
            else if (Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text)/100 < DPI_min)
                Slider_DPI_All._slider.Value = DPI_min;
            else
                Slider_DPI_All._slider.Value = Convert.ToInt32(Slider_DPI_All.TextBox_DPI.Text)/100;

            Slider_DPI_All.TextBox_DPI.Text = (Slider_DPI_All._slider.Value*100).ToString();

            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                    .DPIData_Zoom_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = 0x00;
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile]
                .DPIData_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp]
                = (byte)((Slider_DPI_All._slider.Value - 1) * 2);
        }


        /// <summary>
        /// Moves the selection one item per wheel notch: scrolling up goes toward index 0 and
        /// scrolling down toward the last item, stopping at either end. With no selection (-1),
        /// scrolling down selects index 0.
        /// </summary>
        private void ComboBox_ActionsSelector_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ComboBox _ComboBox = sender as ComboBox;

            // For the DPI level list, the typed DPI is saved to the level being left before the
            // selection moves.
            if (_ComboBox == ComboBox_DPISwitch)
                ModifyDpiIndex_temp_New();

            int nowIndex = _ComboBox.SelectedIndex;
            int sum = _ComboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (nowIndex > 0)
                    _ComboBox.SelectedIndex--;
            }
            else if (e.Delta < 0)
            {
                if (nowIndex < sum)
                    _ComboBox.SelectedIndex++;
            }
            // Marking the event handled keeps the ComboBox from also applying its own wheel
            // handling.
            e.Handled = true;
        }

        /// <summary>
        /// Shows the sub-panel for the chosen action type and writes the matching code. Index 0
        /// restores the button's default code, 1 to 4 take the code from their own list, and 5
        /// writes 0xFF.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 has no panel, so after the default is written all sub-panels stay hidden.
            if (ComboBox_1_ActionsSelector.SelectedIndex == 0)
                ButtonFunction_DefaultTemp();
            Canvas_1_MouseButtons.Visibility = System.Windows.Visibility.Hidden;
            Canvas_1_Multimedia.Visibility = System.Windows.Visibility.Hidden;
            Canvas_1_DPIButton.Visibility = System.Windows.Visibility.Hidden;
            Canvas_Macro.Visibility = System.Windows.Visibility.Hidden;
            CheckBox_RenameMacro.Visibility = System.Windows.Visibility.Hidden;

            switch (ComboBox_1_ActionsSelector.SelectedIndex)
            {
                case 1:   //滑鼠                   
                    Canvas_1_MouseButtons.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;
                case 2:  //多媒體
                    Canvas_1_Multimedia.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                case 3:  //DPI
                    Canvas_1_DPIButton.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_DPIButton();
                    break;
                case 4:  //巨集
                    Canvas_Macro.Visibility = System.Windows.Visibility.Visible;
                    CheckBox_RenameMacro.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_Macro();
                    break;
                case 5:  //禁用
                    ModifyButtonData_New(0xff);
                    break;
            }
        }
                
        /// <summary>
        /// Assigns the selected macro number, 0 to 29, to the edited button. It writes nothing if
        /// any of slots 0 to 4 already holds that same number.
        /// </summary>
        private void ButtonFunction_Macro()
        {
            bool checkTemp = false;
            byte ButtonData = (byte)ComboBox_MacroSwitch.SelectedIndex;

            for (int i = 0; i <= 4; i++)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp[i] == ButtonData)
                    checkTemp = true;
            }
            if (!checkTemp)
                ModifyButtonData_New(ButtonData);
        }

        /// <summary>
        /// DPI button codes start at 0xEA, so list index 2 gives 0xEC.
        /// </summary>
        private void ButtonFunction_DPIButton()
        {
            byte ButtonData = (byte)(0xEA + ComboBox_1_DPIButton.SelectedIndex);

            ModifyButtonData_New(ButtonData);
        }

        /// <summary>
        /// Writes the button's own number back into its slot, so button 0xB2 gets 0xB2 in slot 2.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte def = DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber;
            ModifyButtonData_New(def);
        }

        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }

        /// <summary>
        /// Multimedia codes start at 0xF0, so list index 4 gives 0xF4.
        /// </summary>
        private void ButtonFunction_Multimedia()
        {
            byte ButtonData = (byte)(0xF0 + ComboBox_1_Multimedia.SelectedIndex);

            ModifyButtonData_New(ButtonData);
        }

        #region Layer 3
        private void ComboBox_1_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }

        /// <summary>
        /// Same wheel stepping as ComboBox_ActionsSelector_PreviewMouseWheel, attached to the
        /// mouse-button list.
        /// </summary>
        private void ComboBox_1_MouseButton_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ComboBox _ComboBox = sender as ComboBox;

            if (_ComboBox == ComboBox_DPISwitch)
                ModifyDpiIndex_temp_New();

            int nowIndex = _ComboBox.SelectedIndex;
            int sum = _ComboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (nowIndex > 0)
                    _ComboBox.SelectedIndex--;
            }
            else if (e.Delta < 0)
            {
                if (nowIndex < sum)
                    _ComboBox.SelectedIndex++;
            }
            e.Handled = true;
        }



        private void ComboBox_1_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // firstload suppresses the write while the page is still filling its controls.
            if (firstload == false)
                ButtonFunction_Multimedia();
        }
        /// <summary>
        /// Same wheel stepping as ComboBox_ActionsSelector_PreviewMouseWheel, attached to the
        /// multimedia list.
        /// </summary>
        private void ComboBox_1_Multimedia_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ComboBox _ComboBox = sender as ComboBox;

            if (_ComboBox == ComboBox_DPISwitch)
                ModifyDpiIndex_temp_New();

            int nowIndex = _ComboBox.SelectedIndex;
            int sum = _ComboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (nowIndex > 0)
                    _ComboBox.SelectedIndex--;
            }
            else if (e.Delta < 0)
            {
                if (nowIndex < sum)
                    _ComboBox.SelectedIndex++;
            }
            e.Handled = true;
        }
        private void ComboBox_1_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (firstload == false)
                ButtonFunction_DPIButton();
        }
        /// <summary>
        /// Same wheel stepping as ComboBox_ActionsSelector_PreviewMouseWheel, attached to the DPI
        /// button list.
        /// </summary>
        private void ComboBox_1_DPIButton_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ComboBox _ComboBox = sender as ComboBox;

            if (_ComboBox == ComboBox_DPISwitch)
                ModifyDpiIndex_temp_New();

            int nowIndex = _ComboBox.SelectedIndex;
            int sum = _ComboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (nowIndex > 0)
                    _ComboBox.SelectedIndex--;
            }
            else if (e.Delta < 0)
            {
                if (nowIndex < sum)
                    _ComboBox.SelectedIndex++;
            }
            e.Handled = true;
        }
        /// <summary>
        /// Skipped while ResetClick rebuilds the macro list.
        /// </summary>
        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bReset == false)
                ButtonFunction_Macro();
        }

        #endregion
        #endregion

        #region MacroSetting

        /// <summary>
        /// Loads the selected macro into the editor on a worker thread; a load still running is
        /// aborted before a new one starts.
        /// </summary>
        private void GM51_Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible;//Loading

            if (Thread_Marco == null)
            {
                Thread_Marco = new Thread(Macro_Editor_Click_Event);
                Thread_Marco.Start();

            }
            else
            {
                if (Thread_Marco.IsAlive == true)
                    Thread_Marco.Abort();
                Thread_Marco = new Thread(Macro_Editor_Click_Event);
                Thread_Marco.Start();


            }
        }


        /// <summary>
        /// Prepares the editor view, reads the selected macro from the device and displays it.
        /// Every control is touched only inside Dispatcher.Invoke because this runs off the UI
        /// thread.
        /// </summary>
        private void Macro_Editor_Click_Event()
        {
            if (DataCenter.PlatformInfo.UI_Platform == 2)
                Dispatcher.Invoke(new Action(delegate
                {
                    Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                }));
            Dispatcher.Invoke(new Action(delegate
            {
                // Both step lists are emptied before ListView_MacroSetting is bound to
                // Mouse_MacroAllStepList, so the steps of a previous macro do not remain.
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                Macro_Apply.Visibility = System.Windows.Visibility.Visible;
                Button_Apply.Visibility = System.Windows.Visibility.Hidden;
                CheckBox_RenameMacro.Visibility = System.Windows.Visibility.Hidden;
                Canvas_MacroSetting.Visibility = System.Windows.Visibility.Visible;
                MacroSettingBorder.Visibility = System.Windows.Visibility.Hidden;
                // The rename panel's z-order is saved and then set to -1 so it sits behind the
                // editor; ResetClick restores the saved value.
                Zindex_temp = Panel.GetZIndex(StackPanel_Rename);
                Panel.SetZIndex(StackPanel_Rename, -1);
                CheckBox_MacroRecord.Visibility = System.Windows.Visibility.Visible;
                RadioButton_RecordDelayTime.IsChecked = true;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            }));

            byte index = 0;
            Dispatcher.Invoke(new Action(delegate
            {
                // The macro index is copied on the UI thread so the device calls below can run on
                // the worker thread.
                index = (byte)ComboBox_MacroSwitch.SelectedIndex;
            }));
            // GetMacro is wrapped in EnableRemoteControl and DisableRemoteControl, and the display
            // is refreshed only after all three calls return.
            DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM51W.GetMacro(index);
            DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();
            ShowMacro();


            Dispatcher.Invoke(new Action(delegate
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Hidden;
            }));
        }


        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true makes MyMouseWheelH receive wheel events on sss even after another
            // element marks them handled.
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Blocks the UI thread for 200 ms on every selection change in the step list.
            Thread.Sleep(200);
        }

        /// <summary>
        /// Swaps the selected macro step with the one above it. Mouse_myStringLists holds four
        /// strings per step: number, instruction, delay and HID code. Only the last three are
        /// swapped, so step numbers stay in order. For x = 2, entries 5 to 7 trade places with
        /// entries 9 to 11.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int x = ListView_MacroSetting.SelectedIndex;
            if( x> 0)
            {
                // A blank step object holds the upper step's values during the swap.
                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[((x - 1) * 4) + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[((x - 1) * 4) + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[((x - 1) * 4) + 1];

                HookHandle.Mouse_myStringLists[((x - 1) * 4) + 2] = HookHandle.Mouse_myStringLists[(x * 4) + 2];
                HookHandle.Mouse_myStringLists[((x - 1) * 4) + 3] = HookHandle.Mouse_myStringLists[(x * 4) + 3];
                HookHandle.Mouse_myStringLists[((x - 1) * 4) + 1] = HookHandle.Mouse_myStringLists[(x * 4) + 1];

                HookHandle.Mouse_myStringLists[(x * 4) + 2] = temp._delaytime.ToString(); 
                HookHandle.Mouse_myStringLists[(x * 4) + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(x * 4) + 1] = temp.instruction;

                //UI
                HookHandle.Mouse_MacroAllStepList.Clear();
                // Rebuilds every display row from the flat list, four strings at a time, so the
                // view matches the swapped data.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep one = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(one);
                    one._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    one.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    one.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    one.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(one);
                }
                // The selection follows the moved step to its new row.
                ListView_MacroSetting.SelectedIndex = x - 1;

                // UpdateLayout runs so the row container exists before ContainerFromIndex asks for
                // it.
                ListView_MacroSetting.UpdateLayout();
                ListViewItem _item1 = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                // The container can be null if the row has not been generated yet, and focus is
                // then skipped.
                if (_item1 != null)
                    _item1.Focus();

            }
            else
                if (ListView_MacroSetting.SelectedIndex == 0)
            {
                // The first step cannot move up, so it is only refocused; with no selection (-1)
                // nothing happens.
                ListViewItem _item1 = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                _item1.Focus();
            }
                    

        }

        #endregion
    }
}
