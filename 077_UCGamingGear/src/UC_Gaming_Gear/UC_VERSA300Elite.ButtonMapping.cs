/*
 * Code-behind for a WPF control that edits how each button of the VERSA300Elite mouse object in
 * DataCenter._MainWindow is assigned, resets the device and the control, and edits macro steps.
 * Combo-box handlers turn a choice into a one-byte code and pass it to ModifyButtonData_New, which
 * picks a slot of the current profile's ButtonData_Temp from ButtonNumber; none of these handlers
 * sends data to the device. The flags IsReset, bReset and firstload are shared with other parts of
 * the class and make some selection handlers skip writing while a reset or first load changes the
 * boxes. Macro editing reads a macro on a worker thread into HookHandle lists, and the up, down
 * and delete buttons rearrange a flat string list of four entries per step and rebuild the
 * displayed step list from it. Work running on worker threads reaches the controls only through
 * Dispatcher.Invoke.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Threading;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA300Elite.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA300Elite : UserControl
    {
        

        /// <summary>
        /// Sends a reset to the device, saves, and ends remote control, logging each step. IsReset
        /// stays true for the whole sequence, so the Multimedia and DPI-button selection handlers,
        /// which check it, write no button data while it runs. Every step blocks the calling
        /// thread, including the pauses; only the popup and ReadFeedbackData are touched through
        /// the dispatcher.
        /// </summary>
        private void ResetClick()
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset");

            IsReset = true;
            Byte profile = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile;

            DataCenter._MainWindow.ProgramLogMessagePrint("Send Reset command");
            // The argument to Reset is false for VERSA300Elite_Mouse and true for
            // VERSA300Elite_Dongle; for any other MouseType no reset is sent, but the save and
            // DisableRemoteControl below still run.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.VERSA300Elite_Mouse: 
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Reset(false);
                    break;
                case MainWindow.EnumMouseType.VERSA300Elite_Dongle:
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Reset(true);
                    break;
            }
            
            // Waits 400 ms after the reset and 100 ms after the save before the next command; both
            // pauses block the calling thread.
            Thread.Sleep(400);
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

            DataCenter._MainWindow.ProgramLogMessagePrint("Save current setting");
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Save();
            Thread.Sleep(100);
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DisableRemoteControl();            

            // Hides the loading popup (the editor and apply handlers below also show it) and sets
            // ReadFeedbackData on the UI thread, before IsReset is cleared.
            this.Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                ReadFeedbackData = true;
            }));

            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");

            IsReset = false;
        }

        /// <summary>
        /// Puts the device's names and this control back to defaults: low battery OSD entries, DPI
        /// and multimedia boxes, an open macro editor, the profile and macro name lists, and
        /// finally the Buttons page. IsReset is true throughout, so the selection handlers that
        /// check it ignore the changes made here. It waits on Thread_Profile, so it blocks its
        /// caller until that thread ends.
        /// </summary>
        public void ResetUI()
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");

            IsReset = true;

            DataCenter._MainWindow.ProgramLogMessagePrint("Reset Low battery OSD");
            // Calls ResetLowBatteryOSD with 3, then 2, then 1.
            for (int i = 3; i > 0; i--)
            {
                ResetLowBatteryOSD(i);
            }            
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

            DataCenter._MainWindow.ProgramLogMessagePrint("Reset UI");
            this.Dispatcher.Invoke(new Action(() =>
            {
                ComboBox_1_DPIButton.SelectedIndex = 0;
                ComboBox_1_Multimedia.SelectedIndex = 0;

                // An open macro editor is closed, and ProfileModule gets back the z-index that
                // Macro_Editor_Click_Event saved in Zindex_temp before moving it to -1.
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Hidden;
                    Panel.SetZIndex(ProfileModule, Zindex_temp);
                }
            }));

            this.Dispatcher.Invoke(new Action(() =>
            {
                radioButton_Checked.IsChecked = false;
            }));

            this.Dispatcher.Invoke(new Action(() =>
            {
                // The name arrays are rewritten in place below, so their references do not change;
                // the source is set to null here and to the same array again further down so that
                // ProfileModule is handed a changed source.
                ProfileModule.SetItemsSource(null);
            }));

            // Stored profile names become empty strings, while the shown names become the
            // localized T_String_Profile_ text plus a 1-based number, e.g. index 0 gives the
            // resource text followed by " 1". If the resource is not found, TryFindResource gives
            // null and the shown name is just " 1".
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.ProfileName[i] = "";
            }
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName[i] = ((this.TryFindResource("T_String_Profile_")) as string) + " " + (i + 1).ToString();
            }

            // Macro names follow the same rule with the T_String_Macro_ resource.
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData.MacroName[i] = "";
            }
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName[i] = ((this.TryFindResource("T_String_Macro_")) as string) + " " + (i + 1).ToString();
            }

            // Only the stored names, now all empty, are written under devicename; the shown names
            // are not saved here.
            NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData);

            

            this.Dispatcher.Invoke(new Action(() =>
            {
                // bReset stays true while both modules are rebound, so
                // ComboBox_MacroSwitch_SelectionChanged, which checks it, writes no macro code
                // during this step.
                bReset = true;

                ProfileModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.ProfileName);
                // Setting -1 before 0 makes the selected index change even when it was already 0.
                ProfileModule.SetSelectedIndex(-1);
                ProfileModule.SetSelectedIndex(0);

                MacroModule.SetItemsSource(null);
                MacroModule.SetItemsSource(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName);
                MacroModule.SetSelectedIndex(0);

                bReset = false;
            }));

            // Polls every 200 ms until Thread_Profile has finished, before checking
            // RadioButton_Buttons; the caller is blocked for that time.
            while (this.Thread_Profile.IsAlive)
            {
                System.Threading.Thread.Sleep(200);
            }

            
            this.Dispatcher.Invoke(new Action(() =>
            {
                RadioButton_Buttons.IsChecked = true;
            }));

            this.Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                ReadFeedbackData = true;
            }));

            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");

            IsReset = false;
        }

        /// <summary>
        /// Maps the mouse-button box to a code: indexes 0 to 4 give 0xB0 to 0xB4, and 5 or more
        /// give 0xE8 upward, e.g. index 6 gives 0xE9. With no selection the index is -1, which
        /// falls in the first branch and gives 0xAF.
        /// </summary>
        private void ButtonFunction_Buttons()
        {
            byte setButton = 0x00;
            if (ComboBox_1_MouseButton.SelectedIndex < 5)
            {
                setButton = (byte)(0xB0 + ComboBox_1_MouseButton.SelectedIndex);
            }
            else if (ComboBox_1_MouseButton.SelectedIndex >= 5)
            {
                setButton = (byte)(0xE8 + (ComboBox_1_MouseButton.SelectedIndex - 5));
            }

            ModifyButtonData_New(setButton);
        }

        /// <summary>
        /// Writes Data into the current profile's ButtonData_Temp at a slot chosen from
        /// ButtonNumber: 0xEA goes to slot 5, 0xE8 to slot 6, 0xE9 to slot 7, and any other value
        /// to ButtonNumber % 0xB0. Only this temporary array changes here.
        /// </summary>
        private void ModifyButtonData_New(byte Data)
        {
            if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber == 0xEA)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_Temp[5] = Data;
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber == 0xE8)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_Temp[6] = Data;
            }
            else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber == 0xE9)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_Temp[7] = Data;
            }
            else
            {
                // For 0xB0 to 0xB4 the remainder gives slots 0 to 4, e.g. 0xB3 % 0xB0 is 3.
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_Temp[(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber) % 0xB0] = Data;
            }            
        }

        /// <summary>
        /// Takes the DPI value typed in DPI_All_SliderValue, limits the slider, copies the text to
        /// the text block of the checked DPI level and stores a value derived from the slider in
        /// the current profile's DPI arrays.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            // Text that is not an integer is replaced by the slider value times 100, e.g. a slider
            // value of 8 gives "800".
            if (!int.TryParse(DPI_All_SliderValue.Text, out _))
            {
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100.0).ToString();
            }
            else
            {
                // The text value is divided by 100 before it is compared with DPI_Max but not
                // before it is compared with DPI_min. Text that is not a number was refilled from
                // the slider above.
                if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 > DPI_Max)
                {
                    Slider_DPI_All_NEW.Value = DPI_Max;
                }
                if (Convert.ToInt32(DPI_All_SliderValue.Text) < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
            }
            // Each DPI radio button is tested separately, and every checked one receives the text.
            if (RadioButton_DPI_1.IsChecked == true)
            {
                Textblock_DPI_1_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_2.IsChecked == true)
            {
                Textblock_DPI_2_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_3.IsChecked == true)
            {
                Textblock_DPI_3_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_4.IsChecked == true)
            {
                Textblock_DPI_4_ALL.Text = DPI_All_SliderValue.Text;
            }
            if (RadioButton_DPI_5.IsChecked == true)
            {
                Textblock_DPI_5_ALL.Text = DPI_All_SliderValue.Text;
            }

            // DPIData_Int and DPIData_Int_temp at index DPILevel_temp both get the slider value
            // times 2 minus 1, rounded by Convert.ToInt32, e.g. a slider value of 8 stores 15. The
            // slider may have just been clamped above, but the text and text block keep the typed
            // value.
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_temp]
               = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPIData_Int_temp[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].DPILevel_temp] = Convert.ToInt32(Slider_DPI_All_NEW.Value * 2 - 1);
        }

        /// <summary>
        /// Moves the selection one item per wheel event: wheel up (positive Delta) goes to the
        /// previous item and wheel down to the next, stopping at the first and last items; with no
        /// selection, wheel down selects the first item. Setting Handled stops the event from
        /// reaching later handlers that do not ask for handled events. The three other wheel
        /// handlers below repeat this logic.
        /// </summary>
        private void ComboBox_ActionsSelector_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox ComboBoxSender = sender as ComboBox;
            int currentIndex = ComboBoxSender.SelectedIndex;
            int maxIndex = ComboBoxSender.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    ComboBoxSender.SelectedIndex -= 1;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    ComboBoxSender.SelectedIndex += 1;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Index 0 first writes the button's own code as its default; then every action panel is
        /// hidden and only the chosen one shown. Choosing 1 to 4 immediately writes the current
        /// choice of the matching box or macro list, and 5 writes 0xFF; index 0 and any other index
        /// leave every panel hidden.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_1_ActionsSelector.SelectedIndex == 0)
            {
                ButtonFunction_DefaultTemp();
            }

            Canvas_1_MouseButtons.Visibility = System.Windows.Visibility.Hidden;
            Canvas_1_Multimedia.Visibility = System.Windows.Visibility.Hidden;
            Canvas_1_DPIButton.Visibility = System.Windows.Visibility.Hidden;
            Canvas_Macro.Visibility = System.Windows.Visibility.Hidden;
            MacroModule.Visibility = System.Windows.Visibility.Hidden;

            switch (ComboBox_1_ActionsSelector.SelectedIndex)
            {
                default:
                    break;
                case 1:
                    Canvas_1_MouseButtons.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;
                case 2:
                    Canvas_1_Multimedia.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                case 3:
                    Canvas_1_DPIButton.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_DPIButton();
                    break;
                case 4:
                    Canvas_Macro.Visibility = System.Windows.Visibility.Visible;
                    MacroModule.Visibility = System.Windows.Visibility.Visible;
                    ButtonFunction_Macro();
                    break;
                case 5:
                    ModifyButtonData_New(0xFF);
                    break;
            }
        }

        #region -- Macro --
        /// <summary>
        /// Writes the selected macro index as the button's code, unless one of slots 0 to 4 of the
        /// current profile already holds that value, in which case nothing changes. Slots 5 to 7
        /// are not looked at. Example: macro 2 selected while slot 3 holds 2 leaves all slots as
        /// they are.
        /// </summary>
        private void ButtonFunction_Macro()
        {
            bool bFound = false;
            // The cast is unchecked by default, so a selected index of -1 becomes 0xFF, the same
            // code action 5 writes.
            byte MarcoIndexTemp = (byte)MacroModule.GetSelectedIndex();

            for (int i = 0; i < 5; i++)
            {
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_Temp[i] == MarcoIndexTemp)
                {
                    bFound = true;
                }
            }
            if (!bFound)
            {
                ModifyButtonData_New(MarcoIndexTemp);
            }
        }

        /// <summary>
        /// DPI button choices map to 0xEA upward, e.g. index 1 gives 0xEB.
        /// </summary>
        private void ButtonFunction_DPIButton()
        {
            byte setButton = (byte)(0xEA + ComboBox_1_DPIButton.SelectedIndex);
            ModifyButtonData_New(setButton);
        }

        /// <summary>
        /// Writes ButtonNumber itself, so the button is given its own code; e.g. ButtonNumber 0xB2
        /// puts 0xB2 into slot 2.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte setButton = 0x00;
            setButton = (byte)(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber);

            ModifyButtonData_New(setButton);
        }
        #endregion

        /// <summary>
        /// This handler and the next one call ButtonFunction_Buttons with no firstload or IsReset
        /// check, unlike the multimedia and DPI handlers.
        /// </summary>
        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }

        /// <summary>
        /// Multimedia choices map to 0xF0 upward, e.g. index 3 gives 0xF3.
        /// </summary>
        private void ButtonFunction_Multimedia()
        {
            byte setButton = (byte)(0xF0 + ComboBox_1_Multimedia.SelectedIndex);
            ModifyButtonData_New(setButton);
        }

        private void ComboBox_1_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }

        private void ComboBox_1_MouseButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox ComboBoxSender = sender as ComboBox;
            int currentIndex = ComboBoxSender.SelectedIndex;
            int maxIndex = ComboBoxSender.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    ComboBoxSender.SelectedIndex -= 1;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    ComboBoxSender.SelectedIndex += 1;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Skipped during first load and while IsReset is set, so selection changes made in those
        /// phases write nothing.
        /// </summary>
        private void ComboBox_1_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload && !IsReset)
            {
                ButtonFunction_Multimedia();
            }
        }

        private void ComboBox_1_Multimedia_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox ComboBoxSender = sender as ComboBox;
            int currentIndex = ComboBoxSender.SelectedIndex;
            int maxIndex = ComboBoxSender.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    ComboBoxSender.SelectedIndex -= 1;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    ComboBoxSender.SelectedIndex += 1;
                }
            }
            e.Handled = true;
        }

        private void ComboBox_1_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload && !IsReset)
            {
                ButtonFunction_DPIButton();
            }
        }

        private void ComboBox_1_DPIButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox ComboBoxSender = sender as ComboBox;
            int currentIndex = ComboBoxSender.SelectedIndex;
            int maxIndex = ComboBoxSender.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    ComboBoxSender.SelectedIndex -= 1;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    ComboBoxSender.SelectedIndex += 1;
                }
            }
            e.Handled = true;
        }

        #region -- Macro --
        /// <summary>
        /// Skipped while bReset is set, which ResetUI holds while it rebinds the modules.
        /// </summary>
        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bReset)
            {
                ButtonFunction_Macro();
            }
        }
                

        /// <summary>
        /// Shows the loading popup and loads the selected macro on a new thread running
        /// Macro_Editor_Click_Event; a previous thread still running is aborted before the new one
        /// starts. Thread_Marco is a separate field from the Thread_Macro used for applying.
        /// </summary>
        private void GM51_Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            if (Thread_Marco == null)
            {
                Thread_Marco = new System.Threading.Thread(new System.Threading.ThreadStart(Macro_Editor_Click_Event));
                Thread_Marco.Start();
                return;
            }
            else
            {
                if (Thread_Marco.IsAlive)
                {
                    Thread_Marco.Abort();
                }
                Thread_Marco = new System.Threading.Thread(new System.Threading.ThreadStart(Macro_Editor_Click_Event));
                Thread_Marco.Start();
            }
        }

        /// <summary>
        /// Runs on the thread started by GM51_Button_Macro_Editor_Click, so every control access
        /// goes through Dispatcher.Invoke. It opens the editor panel, reads the selected macro from
        /// the device, passes on to ShowMacro and then hides the popup.
        /// </summary>
        private void Macro_Editor_Click_Event()
        {            
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                // With UI_Platform 2 the editor canvas gets a white background.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    Canvas_MacroSetting.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xFF, 0xFF, 0xFF));
                }));
            }

            this.Dispatcher.Invoke(new Action(() =>
            {
                // Both HookHandle lists are emptied before the device macro is read, and the list
                // view is bound to the step list that the line buttons below rebuild.
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                Macro_Apply.Visibility = Visibility.Visible;
                Button_Apply.Visibility = Visibility.Hidden;
                MacroModule.Visibility = Visibility.Hidden;
                Button_Default.Visibility = Visibility.Hidden;
                Button_Clear.Visibility = Visibility.Visible;
            
                Canvas_MacroSetting.Visibility = Visibility.Visible;
                MacroSettingBorder.Visibility = Visibility.Visible;
                // The current z-index of ProfileModule is kept in Zindex_temp, from which ResetUI
                // restores it; -1 places it below siblings with a higher z-index.
                Zindex_temp = Panel.GetZIndex(ProfileModule);
                Panel.SetZIndex(ProfileModule, -1);
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                RadioButton_RecordDelayTime.IsChecked =true;

                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            }));

            Byte MarcoIndexTemp = 0;

            // MacroModule belongs to the UI thread, so its selected index is read inside Invoke.
            this.Dispatcher.Invoke(new Action(() =>
            {
                MarcoIndexTemp = (byte)MacroModule.GetSelectedIndex();
            }));


            // Remote control is enabled only for the GetMacro read and disabled again before
            // ShowMacro runs.
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetMacro(MarcoIndexTemp);
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DisableRemoteControl();

            ShowMacro();

            this.Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }));
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Adds MyMouseWheelH for the MouseWheel event on sss; passing true makes it run even for
        /// wheel events already marked handled.
        /// </summary>
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            sss.AddHandler(UIElement.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        /// <summary>
        /// Blocks the UI thread for 200 ms on every selection change in the macro list.
        /// </summary>
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// Moves the selected step up one place. Mouse_myStringLists holds four strings per step: a
        /// number at offset 0, the instruction at +1, the delay at +2 and the HID code at +3. Only
        /// offsets 1 to 3 are swapped, so the numbers stay in order; e.g. selecting step 2 swaps
        /// entries 5 to 7 with entries 9 to 11.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int select = ListView_MacroSetting.SelectedIndex;
            if (select >= 1)
            {
                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                // The delay and HID code pass through int.Parse and byte.Parse, which throw if an
                // entry is not a number or, for the HID code, lies outside 0 to 255.
                temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(select - 1) * 4 + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(select - 1) * 4 + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[(select - 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(select - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[select * 4 + 2];
                HookHandle.Mouse_myStringLists[(select - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[select * 4 + 3];
                HookHandle.Mouse_myStringLists[(select - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[select * 4 + 1];

                HookHandle.Mouse_myStringLists[select * 4 + 2] = temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[select * 4 + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[select * 4 + 1] = temp.instruction;

                // The displayed list is rebuilt from the strings, one new step per four entries;
                // the last ScrollIntoView call is for the last step.
                HookHandle.Mouse_MacroAllStepList.Clear();

                for (Int32 i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep stepTemp;
                    stepTemp = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(stepTemp);

                    stepTemp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    HookHandle.Mouse_MacroAllStepList[i / 4].index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    HookHandle.Mouse_MacroAllStepList[i / 4].instruction = HookHandle.Mouse_myStringLists[i + 1];
                    HookHandle.Mouse_MacroAllStepList[i / 4].MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]); 

                    ListView_MacroSetting.ScrollIntoView(stepTemp);
                }

                // The selection follows the moved step; UpdateLayout lets the list view create the
                // item container before ContainerFromIndex, and the ?. skips focusing when none
                // exists.
                ListView_MacroSetting.SelectedIndex = select - 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
            }            
        }

        /// <summary>
        /// Moves the selected step down one place, swapping offsets 1 to 3 with the next step as
        /// the up button does. It only acts when a step other than the last is selected: with 5
        /// steps (20 strings) the selection must be 0 to 3; with the last step selected, that item
        /// is only focused again.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int select = ListView_MacroSetting.SelectedIndex;
            if (select >= 0 && select < HookHandle.Mouse_myStringLists.Count / 4 - 1)
            {
                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(select + 1) * 4 + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(select + 1) * 4 + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[(select + 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(select + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[select * 4 + 2];
                HookHandle.Mouse_myStringLists[(select + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[select * 4 + 3];
                HookHandle.Mouse_myStringLists[(select + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[select * 4 + 1];

                HookHandle.Mouse_myStringLists[select * 4 + 2] = temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[select * 4 + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[select * 4 + 1] = temp.instruction;

                HookHandle.Mouse_MacroAllStepList.Clear();

                for (Int32 i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep stepTemp;
                    stepTemp = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(stepTemp);

                    stepTemp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    HookHandle.Mouse_MacroAllStepList[i / 4].index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    HookHandle.Mouse_MacroAllStepList[i / 4].instruction = HookHandle.Mouse_myStringLists[i + 1];
                    HookHandle.Mouse_MacroAllStepList[i / 4].MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);

                    ListView_MacroSetting.ScrollIntoView(stepTemp);
                }

                ListView_MacroSetting.SelectedIndex = select + 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
            {
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem).Focus();
            }
        }

        /// <summary>
        /// Removes the selected step by copying each later step's offsets 1 to 3 one step back and
        /// then dropping the last four strings. aa is the read position and i the write position;
        /// when i reaches the selected step, aa jumps ahead by one step. Offset-0 numbers are not
        /// moved, so the remaining numbers stay in order. Example: with 3 steps and step 1
        /// selected, step 0 is copied onto itself, step 2 onto step 1, and entries 8 to 11 are
        /// removed.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int select = ListView_MacroSetting.SelectedIndex;            
            if (select >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int countTemp = HookHandle.Mouse_myStringLists.Count;
                int aa = 0;
                int i_temp = 0;

                for (Int32 i = 0; i < HookHandle.Mouse_myStringLists.Count - 4; i += 4)
                {
                    if (i == select * 4)
                    {
                        aa = aa + 4;
                    }

                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[aa + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[aa + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[aa + 3];
                    aa = aa + 4;
                    i_temp++;
                }
                // Removing from the highest index down keeps the lower indexes valid, since
                // countTemp was read before any removal.
                HookHandle.Mouse_myStringLists.RemoveAt(countTemp - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(countTemp - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(countTemp - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(countTemp - 4);

                for (Int32 i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep stepTemp;
                    stepTemp = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(stepTemp);

                    stepTemp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    HookHandle.Mouse_MacroAllStepList[i / 4].index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    HookHandle.Mouse_MacroAllStepList[i / 4].instruction = HookHandle.Mouse_myStringLists[i + 1];
                    HookHandle.Mouse_MacroAllStepList[i / 4].MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);

                    ListView_MacroSetting.ScrollIntoView(stepTemp);
                }

                // Keeps the same position selected, which now holds the step after the deleted
                // one; if the list view reads back -1, the new last step is selected instead, and
                // nothing is selected when the list is empty.
                ListView_MacroSetting.SelectedIndex = select;

                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Disables the popup content and the macro apply button, shows the popup and calls
        /// Button_Back_Click directly with null arguments, then runs ApplyMacro on Thread_Macro. A
        /// previous ApplyMacro thread still running is aborted and replaced.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Macro_Apply.IsEnabled = false;

            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Button_Back_Click(null, null);

            if (Thread_Macro == null)
            {
                Thread_Macro = new System.Threading.Thread(new System.Threading.ThreadStart(ApplyMacro));
                Thread_Macro.Start();
                return;
            }
            else
            {
                if (Thread_Macro.IsAlive)
                {
                    Thread_Macro.Abort();
                }
                Thread_Macro = null;
                Thread_Macro = new System.Threading.Thread(new System.Threading.ThreadStart(ApplyMacro));
                Thread_Macro.Start();
            }
        }

        /// <summary>
        /// Same pattern for button assignments: shows the popup, disables Canvas_PopContent and
        /// runs ApplyButton on Thread_Button, aborting a previous one still running.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;

            if (Thread_Button == null)
            {
                Thread_Button = new System.Threading.Thread(new System.Threading.ThreadStart(ApplyButton));
                Thread_Button.Start();
                return;
            }
            else
            {
                if (Thread_Button.IsAlive)
                {
                    Thread_Button.Abort();
                }
                Thread_Button = new System.Threading.Thread(new System.Threading.ThreadStart(ApplyButton));
                Thread_Button.Start();
            }
        }

        #endregion

    }
}
