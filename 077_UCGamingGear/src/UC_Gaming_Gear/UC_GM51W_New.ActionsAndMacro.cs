/*
 * Handles the GM51W actions page: a device reset, turning the action selectors into one-byte
 * button codes, syncing the DPI text with its slider, and editing macro steps. Each selector
 * result goes through ModifyButtonData_New into the current profile's ButtonData_Temp slot,
 * indexed by ButtonNumber. The flags IsReset, bReset, firstload and Profilechange let these
 * handlers skip writes while controls are being changed by code. ResetClick and the macro editor
 * worker reach controls only through Dispatcher.Invoke, so they can run on background threads. The
 * Thread_Marco, Thread_Macro and Thread_Button fields each hold one worker, which is aborted if
 * still running and then replaced on the next click. Macro steps are stored as a flat string list,
 * four entries per step, and the visible step list is rebuilt from it after each edit.
 */
using System;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CommonAPI;

namespace UC_Gaming_Gear
{
    public partial class UC_GM51W_New : UserControl
    {
        /// <summary>
        /// Runs the reset in a fixed order: send the reset command, wait, save, disable remote
        /// control, clear the low battery OSD, restore the UI and default names, rebind the combos,
        /// wait for Thread_Profile, then hide the loading popup. The method blocks on Thread.Sleep
        /// and a polling loop, and it touches controls only through the dispatcher.
        /// </summary>
        private void ResetClick()
        {
            DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset");


            // IsReset stays true until the end, so the Multimedia and DPI-button selection
            // handlers do not write button codes when their combos are set back to index 0 below.
            IsReset = true;
            byte Profile = DataCenter._MainWindow.Device_Mouse_GM51W.Profile;

            DataCenter._MainWindow.ProgramLogMessagePrint("Send Reset command");
            // Only the two GM51W types send a reset, and only the dongle passes true. Any other
            // type skips straight to the pause.
            switch (DataCenter._MainWindow.MouseType)
            {
                case MainWindow.EnumMouseType.GM51W_Mouse:
                    DataCenter._MainWindow.Device_Mouse_GM51W.Reset(false);
                    break;
                case MainWindow.EnumMouseType.GM51W_Dongle:
                    DataCenter._MainWindow.Device_Mouse_GM51W.Reset(true);
                    break;
                default:
                    break;
            }
            // Fixed 400 ms pause after the reset command and before Save is sent, then 100 ms
            // after Save.
            Thread.Sleep(400);
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");


            DataCenter._MainWindow.ProgramLogMessagePrint("Save current setting");
            DataCenter._MainWindow.Device_Mouse_GM51W.Save();
            Thread.Sleep(100);
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

            DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();

            DataCenter._MainWindow.ProgramLogMessagePrint("Reset Low battery OSD");
            // Calls ResetLowBatteryOSD with 3, then 2, then 1.
            for (int i = 3; i > 0; i--)
            {
                ResetLowBatteryOSD(i);
            }
            DataCenter._MainWindow.ProgramLogMessagePrint("Finish");

            DataCenter._MainWindow.ProgramLogMessagePrint("Reset UI");
            // If the macro editor is open it is collapsed here, and ProfileModule gets back the
            // z-index that Macro_Editor_Click_Event saved in Zindex_temp before it pushed the
            // module to -1.
            this.Dispatcher.Invoke(new Action(() =>
            {
                ComboBox_1_DPIButton.SelectedIndex = 0;
                ComboBox_1_Multimedia.SelectedIndex = 0;
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                {
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    Panel.SetZIndex(ProfileModule, Zindex_temp);
                }
            }));

            this.Dispatcher.Invoke(new Action(() =>
            {
                radioButton_Checked.IsChecked = false;
            }));

            // ItemsSource is cleared before the name arrays are rewritten and set again further
            // down, so the profile combo rebinds to the new strings.
            this.Dispatcher.Invoke(new Action(() =>
            {
                ProfileModule.ComboBox_Profile.ItemsSource = null;
            }));


            // Stored profile names are blanked, while the displayed names become the resource text
            // plus a 1-based number, so element 0 shows "<T_String_Profile_> 1". If the resource
            // is not found, `as string` yields null and the entry is just " 1".
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.ProfileName[i] = "";
            }
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName[i] = (this.TryFindResource("T_String_Profile_") as string) + " " + (i + 1).ToString();
            }
            // MacroName_2 and MacroName_3 are indexed with MacroName's length, so they must be at
            // least as long. The next loop makes the same assumption for the _Show arrays.
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName[i] = "";
                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName_2[i] = "";
                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData.MacroName_3[i] = "";
            }
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_2[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
                DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_3[i] = (this.TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString();
            }
            // 名稱檔案存檔
            NameDataManagement.SaveNameData(devicename, DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData);

            // bReset is true only while the combos rebind, so
            // ComboBox_MacroSwitch_SelectionChanged does not call ButtonFunction_Macro. Setting
            // the profile index to -1 and then 0 makes selection 0 raise SelectionChanged even
            // when it was already 0.
            this.Dispatcher.Invoke(new Action(() =>
            {
                bReset = true;
                ProfileModule.ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.ProfileName;
                ProfileModule.ComboBox_Profile.SelectedIndex = -1;
                ProfileModule.ComboBox_Profile.SelectedIndex = 0;

                MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
                MacroModule.ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName;
                MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                bReset = false;
            }));

            // Polls every 200 ms until Thread_Profile ends before selecting the Buttons tab and
            // hiding the popup. Thread_Profile must already be assigned, because reading IsAlive
            // on a null reference throws.
            while (Thread_Profile.IsAlive)
            {
                Thread.Sleep(200);
            }
            this.Dispatcher.Invoke(new Action(() =>
            {
                RadioButton_Buttons.IsChecked = true;
            }));
            this.Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                ReadFeedbackData = true;
            }));
            DataCenter._MainWindow.ProgramLogMessagePrint("Device Reset Finish");
            IsReset = false;
        }
        /// <summary>
        /// Combo indices 0 to 4 map to 0xB0 to 0xB4, and indices from 5 up map to 0xE8 and beyond.
        /// Index 6, for example, gives 0xE8 + 1 = 0xE9. With no selection (-1) the first branch
        /// runs and the byte cast gives 0xAF.
        /// </summary>
        private void ButtonFunction_Buttons()
        {
            byte buttonCode = 0x00;
            if (ComboBox_1_MouseButton.SelectedIndex < 5)
            {
                buttonCode = (byte)(0xB0 + ComboBox_1_MouseButton.SelectedIndex);
            }
            else if (ComboBox_1_MouseButton.SelectedIndex >= 5)
            {
                buttonCode = (byte)(0xE8 + (ComboBox_1_MouseButton.SelectedIndex - 5));
            }
            ModifyButtonData_New(buttonCode);
        }
        /// <summary>
        /// Changes only the temporary button table of the active profile. The slot is ButtonNumber
        /// % 0xB0, so ButtonNumber 0xB2 writes slot 2. Nothing is written while Profilechange is
        /// true.
        /// </summary>
        private void ModifyButtonData_New(byte Data)
        {
            if (Profilechange == true)
                return;
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp[DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber % 0xB0] = Data;
        }
        /// <summary>
        /// Keeps the DPI text box, the slider, the checked level's label and the stored temporary
        /// DPI value in step. The stored value is always taken from the slider, not from the text.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            // For numeric text outside the limits, only the slider is moved to DPI_Max or DPI_min,
            // and the text itself is left as typed here.
            if (int.TryParse(DPI_All_SliderValue.Text, out _))
            {
                if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 > DPI_Max)
                {
                    Slider_DPI_All_NEW.Value = DPI_Max;
                }
                if (Convert.ToInt32(DPI_All_SliderValue.Text) < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }
            }
            else
            {
                // An empty or non-numeric text box is refilled from the slider, so slider 8 shows
                // "800".
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();
            }

            // The current text is copied to the label of each DPI level whose radio button is
            // checked.
            if (RadioButton_DPI_1.IsChecked == true)
                Textblock_DPI_1_ALL.Text = DPI_All_SliderValue.Text;
            if (RadioButton_DPI_2.IsChecked == true)
                Textblock_DPI_2_ALL.Text = DPI_All_SliderValue.Text;
            if (RadioButton_DPI_3.IsChecked == true)
                Textblock_DPI_3_ALL.Text = DPI_All_SliderValue.Text;
            if (RadioButton_DPI_4.IsChecked == true)
                Textblock_DPI_4_ALL.Text = DPI_All_SliderValue.Text;
            if (RadioButton_DPI_5.IsChecked == true)
                Textblock_DPI_5_ALL.Text = DPI_All_SliderValue.Text;

            // Stores slider × 2 − 1 in the slot chosen by DPILevel_temp, so slider 8 stores 15.
            // Convert.ToInt32 rounds a fractional result to the nearest even integer.
            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPIData_Int_temp[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].DPILevel_temp] = Convert.ToInt32(Slider_DPI_All_NEW.Value * 2 - 1);
        }
        /// <summary>
        /// Wheel up (positive Delta) moves the selection toward index 0 and wheel down moves it
        /// toward the last item, stopping at both ends. Setting Handled stops the event from
        /// scrolling a parent, and the three other wheel handlers below work the same way. The
        /// sender must be a ComboBox, otherwise comboBox is null.
        /// </summary>
        private void ComboBox_ActionsSelector_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentIndex = comboBox.SelectedIndex;
            int maxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }

            e.Handled = true;
        }
        /// <summary>
        /// Index 0 first writes the button's own code back, then every action canvas is hidden.
        /// Index 0 shows no canvas, indices 1 to 4 show one page and write that page's current
        /// code, and 5 writes 0xFF.
        /// </summary>
        private void ComboBox_ActionsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_1_ActionsSelector.SelectedIndex == 0)
            {
                ButtonFunction_DefaultTemp();
            }
            Canvas_1_MouseButtons.Visibility = Visibility.Collapsed;
            Canvas_1_Multimedia.Visibility = Visibility.Collapsed;
            Canvas_1_DPIButton.Visibility = Visibility.Collapsed;
            Canvas_Macro.Visibility = Visibility.Collapsed;
            MacroModule.Visibility = Visibility.Collapsed;
            switch (ComboBox_1_ActionsSelector.SelectedIndex)
            {
                case 1:
                    Canvas_1_MouseButtons.Visibility = Visibility.Visible;
                    ButtonFunction_Buttons();
                    break;
                case 2:
                    Canvas_1_Multimedia.Visibility = Visibility.Visible;
                    ButtonFunction_Multimedia();
                    break;
                case 3:
                    Canvas_1_DPIButton.Visibility = Visibility.Visible;
                    ButtonFunction_DPIButton();
                    break;
                case 4:
                    Canvas_Macro.Visibility = Visibility.Visible;
                    MacroModule.Visibility = Visibility.Visible;
                    // Setting the macro selection to 0 can raise
                    // ComboBox_MacroSwitch_SelectionChanged, which may already run
                    // ButtonFunction_Macro before the explicit call below.
                    MacroModule.ComboBox_MacroSwitch.SelectedIndex = 0;
                    ButtonFunction_Macro();
                    break;
                case 5:
                    ModifyButtonData_New(0xFF);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The macro number is the selected combo index. It is written only if none of the first
        /// five slots of the active profile already holds that value: macro 0 is skipped when any
        /// slot is 0. No selection (-1) casts to 255.
        /// </summary>
        private void ButtonFunction_Macro()
        {
            bool b = false;
            byte macroNumber = (byte)MacroModule.ComboBox_MacroSwitch.SelectedIndex;

            for (int i = 0; i < 5; i++)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp[i] == macroNumber)
                {
                    b = true;
                }
            }
            if (!b)
            {
                ModifyButtonData_New(macroNumber);
            }
        }
        /// <summary>
        /// DPI actions start at 0xEA, so index 1 gives 0xEB.
        /// </summary>
        private void ButtonFunction_DPIButton()
        {
            byte buttonCode = (byte)(0xEA + ComboBox_1_DPIButton.SelectedIndex);
            ModifyButtonData_New(buttonCode);
        }
        /// <summary>
        /// Writes the button's own number as its code, so button 0xB2 stores 0xB2 in slot 2. This
        /// is what the selector's index 0 uses to mean the default.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte buttonCode = DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber;
            ModifyButtonData_New(buttonCode);
        }
        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }
        /// <summary>
        /// Multimedia actions start at 0xF0, so index 2 gives 0xF2.
        /// </summary>
        private void ButtonFunction_Multimedia()
        {
            byte buttonCode = (byte)(0xF0 + ComboBox_1_Multimedia.SelectedIndex);
            ModifyButtonData_New(buttonCode);
        }
        private void ComboBox_1_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }
        private void ComboBox_1_MouseButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentIndex = comboBox.SelectedIndex;
            int maxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }
            e.Handled = true;
        }
        private void ComboBox_1_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped during first load and while ResetClick sets the combo back to 0.
            if (!firstload && !IsReset)
                ButtonFunction_Multimedia();
        }
        private void ComboBox_1_Multimedia_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentIndex = comboBox.SelectedIndex;
            int maxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }

            e.Handled = true;
        }
        private void ComboBox_1_DPIButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!firstload && !IsReset)
                ButtonFunction_DPIButton();
        }
        private void ComboBox_1_DPIButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentIndex = comboBox.SelectedIndex;
            int maxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (currentIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (currentIndex < maxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }
            e.Handled = true;
        }
        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped while ResetClick rebinds the macro combo.
            if (!bReset)
                ButtonFunction_Macro();
        }
        /// <summary>
        /// Shows the loading popup, then runs Macro_Editor_Click_Event on a new Thread_Marco,
        /// aborting an earlier one first if it is still alive.
        /// </summary>
        private void GM51_Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Thread_Marco == null)
            {
                Thread_Marco = new Thread(Macro_Editor_Click_Event);
                Thread_Marco.Start();
            }
            else
            {
                if (Thread_Marco.IsAlive)
                {
                    Thread_Marco.Abort();
                }
                Thread_Marco = new Thread(Macro_Editor_Click_Event);
                Thread_Marco.Start();
            }
        }
        /// <summary>
        /// Runs on Thread_Marco. It switches the UI to the macro editor, reads the selected macro
        /// from the device and fills the step list through ShowMacro. The popup shown by the click
        /// handler is hidden at the end.
        /// </summary>
        private void Macro_Editor_Click_Event()
        {

            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    Canvas_MacroSetting.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
                }));
            }

            // Clears both shared step lists before the new macro is loaded. ProfileModule's
            // z-index is saved in Zindex_temp and set to -1, and ResetClick restores it from
            // there. The ListView is bound to Mouse_MacroAllStepList, which the edit buttons
            // rebuild.
            this.Dispatcher.Invoke(new Action(() =>
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                Macro_Apply.Visibility = Visibility.Visible;
                Button_Apply.Visibility = Visibility.Collapsed;
                MacroModule.Visibility = Visibility.Collapsed;
                Canvas_MacroSetting.Visibility = Visibility.Visible;
                MacroSettingBorder.Visibility = Visibility.Visible;
                Zindex_temp = Panel.GetZIndex(ProfileModule);
                Panel.SetZIndex(ProfileModule, -1);
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                RadioButton_RecordDelayTime.IsChecked = true;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;

            }));

            // The index is read through the dispatcher because this method runs off the UI thread,
            // and it is cast to byte before GetMacro uses it.
            byte index = 0;
            this.Dispatcher.Invoke(new Action(() =>
            {
                index = (byte)(MacroModule.ComboBox_MacroSwitch.SelectedIndex);
            }));
            // GetMacro is wrapped by EnableRemoteControl before and DisableRemoteControl after.
            DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM51W.GetMacro(index);
            DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();
            ShowMacro();

            this.Dispatcher.Invoke(new Action(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }));
        }
        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true for handledEventsToo makes MyMouseWheelH run on sss even after another
            // handler has marked the wheel event handled.
            sss.AddHandler(System.Windows.UIElement.MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }
        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);

        }
        /// <summary>
        /// 往上移動一行
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            // Each step uses four strings starting at step × 4: number, instruction, delay and HID
            // code. Moving up swaps fields 1 to 3 of steps index−1 and index and keeps field 0, so
            // the numbers stay in order. Index 2, for example, swaps strings 5 to 7 with strings 9
            // to 11.
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 1)
            {
                HookHandle.MacroOneStep _macro = new HookHandle.MacroOneStep(0);
                _macro._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(index - 1) * 4 + 2]);
                _macro.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(index - 1) * 4 + 3]);
                _macro.instruction = HookHandle.Mouse_myStringLists[(index - 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(index - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[index * 4 + 2];
                HookHandle.Mouse_myStringLists[(index - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[index * 4 + 3];
                HookHandle.Mouse_myStringLists[(index - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[index * 4 + 1];
                HookHandle.Mouse_myStringLists[index * 4 + 2] = _macro._delaytime.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 3] = _macro.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 1] = _macro.instruction;
                // Rebuilds the bound step list from the strings. Each step is added before its
                // fields are set, and int.Parse or byte.Parse throws if a stored field is not
                // numeric.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep _macro1 = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(_macro1);
                    _macro1._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    _macro1.index = int.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    _macro1.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    _macro1.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(_macro1);
                }
                // The selection follows the moved step. The container can be null if WPF has not
                // generated the row yet, so focusing is skipped then.
                ListView_MacroSetting.SelectedIndex = index - 1;
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // On the first row there is nothing to swap, so only row 0 gets focus again.
                if (ListView_MacroSetting.SelectedIndex == 0)
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
            }
        }
        /// <summary>
        /// 往下移動一行
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int index = ListView_MacroSetting.SelectedIndex;

            // Moving down needs a step after the selection. Count/4 − 1 is the last step, so 5
            // steps (20 strings) allow indices 0 to 3.
            if (index >= 0 && index < HookHandle.Mouse_myStringLists.Count / 4 - 1)
            {
                HookHandle.MacroOneStep _macro = new HookHandle.MacroOneStep(0);
                _macro._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(index + 1) * 4 + 2]);
                _macro.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(index + 1) * 4 + 3]);
                _macro.instruction = HookHandle.Mouse_myStringLists[(index + 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(index + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[index * 4 + 2];
                HookHandle.Mouse_myStringLists[(index + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[index * 4 + 3];
                HookHandle.Mouse_myStringLists[(index + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[index * 4 + 1];
                HookHandle.Mouse_myStringLists[index * 4 + 2] = _macro._delaytime.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 3] = _macro.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[index * 4 + 1] = _macro.instruction;
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep _macro1 = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(_macro1);
                    _macro1._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    _macro1.index = int.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    _macro1.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    _macro1.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(_macro1);
                }
                ListView_MacroSetting.SelectedIndex = index + 1;
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // On the last row, only that row gets focus again.
                if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem).Focus();
            }
        }
        /// <summary>
        /// 刪除
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            // Deletes by copying fields 1 to 3 of every later step one place back and then
            // dropping the last four strings. With 3 steps, deleting index 1 copies step 0 onto
            // itself, then skips to step 2 and copies it into step 1. Strings 11, 10, 9 and 8 are
            // then removed, which leaves the numbers 0 and 1.
            int index = ListView_MacroSetting.SelectedIndex;
            if (index >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int liststringcount = HookHandle.Mouse_myStringLists.Count;
                int jumpnum = 0;
                int num = 0;
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count - 4; i += 4)
                {
                    if (i == index * 4)
                        jumpnum += 4;
                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[jumpnum + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[jumpnum + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[jumpnum + 3];
                    jumpnum += 4;
                    num++;
                }

                // liststringcount was read before any removal, and the removals run from the
                // highest position down, so each remaining position is still valid.
                HookHandle.Mouse_myStringLists.RemoveAt(liststringcount - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(liststringcount - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(liststringcount - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(liststringcount - 4);
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep _macro1 = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(_macro1);
                    _macro1._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    _macro1.index = int.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    _macro1.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    _macro1.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(_macro1);
                }

                // The same position stays selected. If that reads back as -1, the last remaining
                // row is selected instead, and with no rows left Count − 1 is −1 again, so nothing
                // gets focus.
                ListView_MacroSetting.SelectedIndex = index;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else
                {
                    if (ListView_MacroSetting.SelectedIndex == -1)
                    {
                        ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                        if (ListView_MacroSetting.SelectedIndex >= 0)
                        {
                            (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 應用
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            // The popup content and the apply button are disabled and the loading popup is shown.
            // Button_Back_Click runs directly with null arguments, then ApplyMacro starts on
            // Thread_Macro, which is a separate field from the editor's Thread_Marco.
            Canvas_PopContent.IsEnabled = false;
            Macro_Apply.IsEnabled = false;
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Button_Back_Click(null, null);
            if (Thread_Macro == null)
            {
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
            }
            else
            {
                if (Thread_Macro.IsAlive)
                {
                    Thread_Macro.Abort();
                }
                Thread_Macro = null;
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
            }
        }
        /// <summary>
        /// Disables the popup content and runs ApplyButton on Thread_Button, aborting a
        /// still-running earlier worker first.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Button == null)
            {
                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
            }
            else
            {
                if (Thread_Button.IsAlive)
                {
                    Thread_Button.Abort();
                }
                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
            }
        }
    }
}
