/*
 * Edits button bindings, the global DPI value and macro step lists for a GM51 mouse, and pushes
 * them to the device or resets it. Selector handlers turn a combo-box choice into a one-byte
 * action code and write it through ModifyButtonData_New into the active profile's ButtonData_Temp;
 * ApplyButton later copies those five slots to ButtonData and sends each one by its code range.
 * Macro steps live in HookHandle.Mouse_myStringLists, a flat list of four strings per step (index,
 * instruction, delay, HID code); every edit rewrites that list and then rebuilds
 * Mouse_MacroAllStepList for the ListView. Device work runs on worker threads, and UI changes go
 * through Dispatcher.Invoke.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace UC_Gaming_Gear
{
    public partial class UC_GM51_New : UserControl
    {	
        #region Button
        /// <summary>
        /// Resets the mouse, blanks all stored profile and macro names, and rebinds the UI to
        /// default names. Each Dispatcher.Invoke blocks until its UI work is done, so device, name
        /// and UI steps stay in this order.
        /// </summary>
        private void ResetClick()
        {
            DataCenter._MainWindow.WriteLog("========================================================");
            DataCenter._MainWindow.WriteLog("Device Reset");
            IsReset = true;  //為了不改到ComboBox_Profile.SelectedIndex時進到ComboBox_Profile_SelectionChanged事件void中						

            // Get Mouse Data Profile
            int Profile = DataCenter._MainWindow.Device_Mouse_GM51.Profile;

            // Reset Device
            DataCenter._MainWindow.WriteLog("Send Reset command");
            // Reset is followed by a fixed 200 ms pause and Save by a 100 ms pause before the next
            // device command is sent.
            DataCenter._MainWindow.Device_Mouse_GM51.Reset();
            Thread.Sleep(200);
            DataCenter._MainWindow.WriteLog("Finish");

            // Save Setting
            DataCenter._MainWindow.WriteLog("Save current setting");
            DataCenter._MainWindow.Device_Mouse_GM51.Save();
            Thread.Sleep(100);
            DataCenter._MainWindow.WriteLog("Finish");
            DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();

            // UI Reset
            DataCenter._MainWindow.WriteLog("Reset UI");
            // Moves the DPI and multimedia combos back to index 0. Their SelectionChanged handlers
            // skip their write while IsReset is true, so this does not overwrite button data. If
            // the macro editor is open, it is closed here.
            Dispatcher.Invoke(new Action(delegate
            {
                #region Button Zone
                // button
                ComboBox_1_DPIButton.SelectedIndex = 0;
                ComboBox_1_Multimedia.SelectedIndex = 0;
                if (MacroSettingBorder.Visibility == Visibility.Visible)
                { //Macro編輯面板
                    MacroSettingBorder.Visibility = Visibility.Collapsed;
                    // Restores the z-index that Macro_Editor_Click_Event saved in Zindex_temp
                    // before it sent StackPanel_Rename to -1.
                    Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                }
                #endregion

            }));
            Dispatcher.Invoke(new Action(delegate
            {
                #region Marco_RenameControl
                // marco
                radioButton_Checked.IsChecked = false;

                #endregion
            }));
            Dispatcher.Invoke(new Action(delegate
            {	//把名称下拉
                // Clearing ItemsSource now makes the later assignment of the same array a real
                // change, so the combo reloads the renamed entries.
                ComboBox_Profile.ItemsSource = null;
            }));

            // Reset All Name to ""
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.ProfileName.Length; i++)
            {
                // Stored names become empty strings, while the Show copies get generated display
                // names. For example, slot 2 shows the T_String_Profile_ resource followed by "
                // 3". If the resource is missing, the 'as string' cast yields null, which
                // concatenates as empty, giving " 3".
                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.ProfileName[i] = "";
            }
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName[i] = ((TryFindResource("T_String_Profile_") as string) + " " + (i + 1).ToString());
            }

            // Reset All Name to ""
            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.MacroName.Length; i++)
            {
                // Same split for macro names: the stored name is cleared and the displayed name is
                // built from the T_String_Macro_ resource plus the 1-based number.
                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData.MacroName[i] = "";
            }

            for (int i = 0; i < DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName.Length; i++)
            {
                DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName[i] = ((TryFindResource("T_String_Macro_") as string) + " " + (i + 1).ToString());
            }


            // Save Name
            NameDataManagement.SaveNameData(DataCenter._MainWindow.MouseType.ToString(), DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData);

            // Reload UI
            Dispatcher.Invoke(new Action(delegate
            {	//下拉内容改变

                // bReset stops ComboBox_MacroSwitch_SelectionChanged from calling
                // ButtonFunction_Macro while the macro combo is rebound below.
                bReset = true;
                ComboBox_Profile.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.ProfileName;
                // Passing through -1 makes the assignment of 0 a real selection change even when
                // index 0 was already selected, so the profile SelectionChanged handler runs.
                ComboBox_Profile.SelectedIndex = -1;
                ComboBox_Profile.SelectedIndex = 0;
                // Setting ItemsSource to null first forces the same MacroName array to be re-read
                // with its new names.
                ComboBox_MacroSwitch.ItemsSource = null;
                ComboBox_MacroSwitch.ItemsSource = DataCenter._MainWindow.Device_Mouse_GM51.DeviceNameData_Show.MacroName;
                ComboBox_MacroSwitch.SelectedIndex = 0;
                bReset = false;

            }));


            // 等待Thread_Profile完成才變更UI
            while (Thread_Profile.IsAlive)
            {
                // Polls every 200 ms until Thread_Profile is no longer alive, so the UI changes
                // below happen only after it has ended.
                Thread.Sleep(200);
            }


            // Switches the view back to the buttons page once the profile work has finished.
            Dispatcher.Invoke(new Action(delegate
            {
                RadioButton_Buttons.IsChecked = true;

            }));

            Dispatcher.Invoke(new Action(delegate
            {
                Canvas_PopContent.IsEnabled = true;

            }));
            Dispatcher.Invoke(new Action(delegate
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                ReadFeedbackData = true;
            }));

            while (Thread_Profile.IsAlive)
            {
                // A second wait on Thread_Profile; IsReset is cleared only after it has ended.
                Thread.Sleep(100);
            }
            DataCenter._MainWindow.WriteLog("Device Reset Finish");
            IsReset = false;  //為了不改到ComboBox_Profile.SelectedIndex時進到ComboBox_Profile_SelectionChanged事件void中

        }


        /// <summary>
        /// Turns the mouse-button combo choice into an action code. Indexes 0–4 give 176–180
        /// (0xb0–0xb4). Index 5 and above give 232 upwards, so index 5 gives 232 (0xe8) and index 6
        /// gives 233 (0xe9). ApplyButton sends both ranges with SetButton.
        /// </summary>
        private void ButtonFunction_Buttons()
        {
            byte temp = 0;
            // A SelectedIndex of -1 also passes this test and yields 175, a code that
            // ApplyButton's ranges do not cover.
            if (ComboBox_1_MouseButton.SelectedIndex < 5)
            {
                temp = (byte)(176 + ComboBox_1_MouseButton.SelectedIndex);
            }
            else if (ComboBox_1_MouseButton.SelectedIndex >= 5)
            {
                temp = (byte)(232 + (ComboBox_1_MouseButton.SelectedIndex - 5));
            }
            ModifyButtonData_New(temp);
        }


        /// <summary>
        /// The single write point for a pending binding; nothing reaches the device until
        /// ApplyButton runs.
        /// </summary>
        private void ModifyButtonData_New(byte Data)
        {
            // The slot is ButtonNumber modulo 176. For example, ButtonNumber 178 writes slot 2 of
            // the current profile's ButtonData_Temp.
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp[DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber % 176] = Data;
        }


        /// <summary>
        /// Checks the DPI text box against the slider, updates the label of whichever DPI level
        /// radio button is checked, and stores the slider value for the current DPI level.
        /// </summary>
        private void ModifyDpiIndex_temp()
        {
            // 檢查Slider和Textbox的上下限
            if (!int.TryParse(DPI_All_SliderValue.Text, out _))
            {
                // Text that is not an integer is replaced with the slider value times 100. For
                // example, slider 16 gives "1600".
                DPI_All_SliderValue.Text = (Slider_DPI_All_NEW.Value * 100).ToString();

            }
            else
            {
                // The text is divided by 100 before comparison with DPI_Max, and out-of-range
                // values move only the slider. The text box keeps what was typed.
                if (Convert.ToInt32(DPI_All_SliderValue.Text) / 100 > DPI_Max)
                {
                    Slider_DPI_All_NEW.Value = DPI_Max;
                }

                if (Convert.ToInt32(DPI_All_SliderValue.Text) < DPI_min)
                {
                    Slider_DPI_All_NEW.Value = DPI_min;
                }


            }


            // 文本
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

            // The stored value is slider × 2 − 1 and goes into DPIData_Int_temp at DPILevel_temp.
            // For example, slider 16 is stored as 31. Convert.ToInt32 rounds to the nearest
            // integer, so a fractional slider value is rounded.
            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPIData_Int_temp[DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].DPILevel_temp] = Convert.ToInt32((Slider_DPI_All_NEW.Value * 2) - 1);
        }


        /// <summary>
        /// Replaces wheel scrolling on a closed combo with a one-step move. Wheel up (positive
        /// Delta) selects the previous item and wheel down the next. The move stops at the first
        /// and last item, and the step is one item whatever the Delta size.
        /// </summary>
        private void ComboBox_ActionsSelector_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            int selectedIndex = cb.SelectedIndex;
            int itemCount = cb.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (selectedIndex > 0)
                {
                    cb.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (selectedIndex < itemCount)
                {
                    cb.SelectedIndex++;
                }
            }
            // Marking the event handled stops the ComboBox's own wheel handling and stops the
            // event from bubbling to a parent scroller.
            e.Handled = true;
        }

        /// <summary>
        /// Index 0 first writes the button's default code. Then all action panels are hidden and
        /// only the chosen one is shown, and the matching ButtonFunction_ writes its current code
        /// into the temp slot.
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
            CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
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
                    CheckBox_RenameMacro.Visibility = Visibility.Visible;
                    ButtonFunction_Macro();
                    break;
                case 5:
                    // Index 5 writes 255 (0xff), which ApplyButton classes as "none" and sends
                    // with SetButton.
                    ModifyButtonData_New(255);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Binds the selected macro number as the action code, unless any of the five temp slots
        /// already holds that number, in which case nothing is written.
        /// </summary>
        private void ButtonFunction_Macro()
        {
            bool isUseOtherButton = false;
            // An unselected combo (-1) casts to 255 here, which is the same value as the "none"
            // code.
            byte temp = (byte)ComboBox_MacroSwitch.SelectedIndex;
            for (int i = 0; i < 5; i++)
            {
                if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp[i] == temp)
                {
                    isUseOtherButton = true;
                }
            }
            if (!isUseOtherButton)
            {
                ModifyButtonData_New(temp);
            }
        }

        /// <summary>
        /// DPI-button codes start at 234: index 0 gives 0xea and index 1 gives 0xeb, the range
        /// ApplyButton marks as DpiButton.
        /// </summary>
        private void ButtonFunction_DPIButton()
        {
            byte temp = (byte)(234 + ComboBox_1_DPIButton.SelectedIndex);
            ModifyButtonData_New(temp);
        }

        /// <summary>
        /// The default action is the button's own ButtonNumber. For example, 177 lands in slot 1
        /// with data 0xb1, and ApplyButton sends that with SetButton.
        /// </summary>
        public void ButtonFunction_DefaultTemp()
        {
            byte temp = DataCenter._MainWindow.Device_Mouse_GM51.ButtonNumber;
            ModifyButtonData_New(temp);
        }

        private void ComboBox_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }

        /// <summary>
        /// Multimedia codes start at 240, so indexes 0–6 give 0xf0–0xf6, the range ApplyButton
        /// sends with SetButton.
        /// </summary>
        private void ButtonFunction_Multimedia()
        {
            byte temp = (byte)(240 + ComboBox_1_Multimedia.SelectedIndex);
            ModifyButtonData_New(temp);
        }

        /// <summary>
        /// Unlike the multimedia and DPI handlers, this one has no firstload/IsReset guard, so
        /// every selection change writes a code.
        /// </summary>
        private void ComboBox_1_MouseButton_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ButtonFunction_Buttons();
        }

        private void ComboBox_1_MouseButton_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            int selectedIndex = cb.SelectedIndex;
            int itemCount = cb.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (selectedIndex > 0)
                {
                    cb.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (selectedIndex < itemCount)
                {
                    cb.SelectedIndex++;
                }
            }
            e.Handled = true;
        }

        private void ComboBox_1_Multimedia_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skipped during the first load and while ResetClick runs, so programmatic index
            // changes do not rewrite the pending binding.
            if (!firstload && !IsReset)
            {
                ButtonFunction_Multimedia();
            }
        }

        private void ComboBox_1_Multimedia_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            int selectedIndex = cb.SelectedIndex;
            int itemCount = cb.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (selectedIndex > 0)
                {
                    cb.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (selectedIndex < itemCount)
                {
                    cb.SelectedIndex++;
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
            ComboBox cb = sender as ComboBox;
            int selectedIndex = cb.SelectedIndex;
            int itemCount = cb.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (selectedIndex > 0)
                {
                    cb.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (selectedIndex < itemCount)
                {
                    cb.SelectedIndex++;
                }
            }
            e.Handled = true;
        }

        private void ComboBox_MacroSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // bReset is set by ResetClick while it rebinds this combo's items.
            if (!(bReset))
            {
                ButtonFunction_Macro();
            }

        }

        /// <summary>
        /// Shows the loading popup and reads the selected macro on a new thread. A still-running
        /// earlier read is aborted first, so only one Thread_Marco is active.
        /// </summary>
        private void GM51_Button_Macro_Editor_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            if (Thread_Marco == null)
            {
                Thread_Marco = new Thread(Macro_Editor_Click_Event);
                Thread_Marco.Start();
                return;
            }

            //若進度條已經在執行
            if (Thread_Marco.IsAlive)
            {
                Thread_Marco.Abort();   //強制關閉
            }

            Thread_Marco = new Thread(Macro_Editor_Click_Event);
            Thread_Marco.Start();
        }

        /// <summary>
        /// Runs on Thread_Marco. It opens the macro editor with cleared step lists, reads the
        /// selected macro from the device inside an EnableRemoteControl/DisableRemoteControl pair,
        /// calls ShowMacro, then hides the loading popup.
        /// </summary>
        private void Macro_Editor_Click_Event()
        {
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                Dispatcher.Invoke(new Action(delegate
                {
                    // On UI_Platform 2 only, the editor canvas gets a white background.
                    Canvas_MacroSetting.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
                }));
            }
            Dispatcher.Invoke(new Action(delegate
            {
                //彈跳視窗清空前一次結果
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();
                Macro_Apply.Visibility = Visibility.Visible;
                Button_Apply.Visibility = Visibility.Collapsed;
                CheckBox_RenameMacro.Visibility = Visibility.Collapsed;
                Canvas_MacroSetting.Visibility = Visibility.Visible;
                MacroSettingBorder.Visibility = Visibility.Visible;
                // Saves StackPanel_Rename's z-index and pushes it to -1. ResetClick restores the
                // saved value when it closes the editor.
                Zindex_temp = Panel.GetZIndex(StackPanel_Rename);
                Panel.SetZIndex(StackPanel_Rename, -1);
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                RadioButton_RecordDelayTime.IsChecked = true;
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            }));
            //製作ListView要放的Step清單完成
            byte index = 0;
            //聚集變數
            Dispatcher.Invoke(new Action(delegate
            {	//這邊獲取index
                // The macro number is read on the UI thread, because the combo belongs to it, and
                // is copied out through the captured variable.
                index = (byte)ComboBox_MacroSwitch.SelectedIndex;
            }));

            // GetMacro is bracketed by EnableRemoteControl and DisableRemoteControl, as the other
            // device writes in this code are.
            DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
            DataCenter._MainWindow.Device_Mouse_GM51.GetMacro(index);
            DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();

            //副程序?彈跳頁面
            ShowMacro();

            //關閉彈跳頁面
            Dispatcher.Invoke(new Action(delegate
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }));

        }


        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            // Registered with handledEventsToo set to true, so MyMouseWheelH still receives wheel
            // events that the list items have already marked handled.
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);

        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Pauses the calling thread for 200 ms on every selection change.
            System.Threading.Thread.Sleep(200);

        }

        /// <summary>
        /// Moves the selected step up one row by swapping fields 1–3 with the step above. Field 0
        /// (the index) stays put, so numbering remains sequential. For example, UpLine 2 swaps
        /// entries 5–7 with 9–11.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            Int32 UpLine = ListView_MacroSetting.SelectedIndex;
            if (UpLine >= 1)
            {
                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                // The upper step's fields are held in a MacroOneStep so they can be parsed back
                // after the overwrite. Delay and HID code round-trip through Int32/byte parsing.
                temp._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 1];
          
                HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[(UpLine 
                    ) * 4 + 2];
                HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[(UpLine
                    ) * 4 + 3];
                HookHandle.Mouse_myStringLists[(UpLine - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[(UpLine
                    ) * 4 + 1];

                HookHandle.Mouse_myStringLists[(UpLine) * 4 + 2] = temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(UpLine) * 4 + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(UpLine) * 4 + 1] = temp.instruction;

                // The ListView rows are rebuilt from the flat list after every edit, four entries
                // per step. Each step must therefore hold a parsable index, delay and HID code, or
                // Parse throws.
                HookHandle.Mouse_MacroAllStepList.Clear();

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep templist = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(templist);
                    templist._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    templist.index = Int32.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    templist.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    templist.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(templist);
                }
                // The selection follows the moved step. ContainerFromIndex may return null if the
                // row has no generated container yet, which the ?. skips.
                ListView_MacroSetting.SelectedIndex = UpLine - 1;
                 ((object)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }

            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                //聚焦上一行
                ((object)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
            }

        }

        /// <summary>
        /// Mirror of Button_UpLine_Click: it swaps fields 1–3 of the selected step with the one
        /// below and keeps the index fields in place.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            Int32 DownLine = ListView_MacroSetting.SelectedIndex;
            // Allowed only when a step is selected and it is not the last one. For example, with 5
            // steps (20 entries) DownLine can be 0–3.
            if (DownLine >= 0 && DownLine < ((HookHandle.Mouse_myStringLists.Count) / 4 - 1))
            {
                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                temp._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 1];
                HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[(DownLine) * 4 + 2];
                HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[(DownLine) * 4 + 3];
                HookHandle.Mouse_myStringLists[(DownLine + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[(DownLine) * 4 + 1];
                HookHandle.Mouse_myStringLists[(DownLine) * 4 + 2] = temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[(DownLine) * 4 + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[(DownLine) * 4 + 1] = temp.instruction;

                HookHandle.Mouse_MacroAllStepList.Clear();

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep templist = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(templist);
                    templist._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    templist.index = Int32.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    templist.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    templist.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);


                    ListView_MacroSetting.ScrollIntoView(templist);
                }
                ListView_MacroSetting.SelectedIndex = DownLine + 1;
                ((object)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
            {
                //聚焦下一行
                ((object)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem).Focus();
            }
        }

        /// <summary>
        /// Deletes the selected step by copying every later step's fields 1–3 one slot up, then
        /// dropping the final four entries. The index fields stay, so numbering remains 0..n-1.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            Int32 line = ListView_MacroSetting.SelectedIndex;
            if (line >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int Count = HookHandle.Mouse_myStringLists.Count;
                int j = 0; int k = 0;
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count - 4; i += 4)
                {
                    if (i == line * 4)
                    {
                        j = j + 4;
                    }
                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[j + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[j + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[j + 3];
                    j = j + 4; k = k + 1;
                }
                // Entries are removed from the highest position down, so each remaining
                // Count-based position is still valid. Deleting the only step leaves the list
                // empty.
                HookHandle.Mouse_myStringLists.RemoveAt(Count - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(Count - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(Count - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(Count - 4);

                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep templist = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(templist);
                    templist._delaytime = Int32.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    templist.index = Int32.Parse(HookHandle.Mouse_myStringLists[i + 0]);
                    templist.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    templist.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(templist);
                }


                // Reselects the same row number, now holding the step that followed. When the list
                // is empty, Count-1 is -1 and the focus guard skips focusing.
                ListView_MacroSetting.SelectedIndex = line;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ((object)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)//刪除時 如果刪除的是最後一行指令 會縮到最上層 所以增加此意外狀況
                {
                    ListView_MacroSetting.SelectedIndex = (HookHandle.Mouse_MacroAllStepList.Count - 1);
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ((object)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Disables the popup content, calls Button_Back_Click with null arguments, then runs
        /// ApplyMacro on Thread_Macro, aborting any still-running earlier apply first.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
            Canvas_PopContent.IsEnabled = false;
            Button_Back_Click(null, null);

            if (Thread_Macro == null)
            {
                Thread_Macro = new Thread(ApplyMacro);
                Thread_Macro.Start();
                return;
            }

            //若進度條已經在執行
            if (Thread_Macro.IsAlive)
            {
                Thread_Macro.Abort();   //強制關閉
            }
            Thread_Macro = null;

            Thread_Macro = new Thread(ApplyMacro);
            Thread_Macro.Start();
        }

        /// <summary>
        /// Starts ApplyButton on Thread_Button behind the loading popup, aborting any apply still
        /// in progress, so the newest temp bindings are the ones sent.
        /// </summary>
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;
            if (Thread_Button == null)
            {
                Thread_Button = new Thread(ApplyButton);
                Thread_Button.Start();
                return;
            }

            //若進度條已經在執行
            if (Thread_Button.IsAlive)
            {
                Thread_Button.Abort();   //強制關閉
            }

            Thread_Button = new Thread(ApplyButton);
            Thread_Button.Start();
        }

        /// <summary>
        /// Runs on Thread_Button. If CheckButtonL passes, it commits the five temp slots of the
        /// current profile to ButtonData and sends them by code range, then saves. In every case it
        /// afterwards refreshes button labels and re-enables the UI.
        /// </summary>
        private void ApplyButton()
        {
            try
            {
                DataCenter._MainWindow.WriteLog("========================================================");
                DataCenter._MainWindow.WriteLog("Marco Apply");
                // CheckButtonL reads UI state, so it is evaluated through Dispatcher.Invoke, and
                // the result comes back through checkL.
                bool checkL = false;
                Dispatcher.Invoke(new Action(delegate
                {
                    checkL = CheckButtonL();
                }));
                if (checkL)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51.EnableRemoteControl();
                    Thread.Sleep(10);
                    for (int i = 0; i < 5; i++)
                    {
                        // The temp value becomes the committed value for slot i before it is
                        // classified and sent.
                        DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i]
                        = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_Temp[i];
                        bool StandardKeyboardFunction = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] >= 0xb0 && DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] <= 0xb5;//左中右滾輪前後
                        bool multimedia = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] >= 0xf0 && DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] <= 0xf6;
                        bool doubleClick = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] >= 0xe8 && DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] <= 0xe9;
                        bool DpiButton = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] >= 0xea && DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] <= 0xeb;
                        bool macro = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] >= 0x00 && DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] <= 0x1d; //巨集目錄
                        bool none = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i] == 0xff;
                        // A slot whose previous binding was a macro has that macro disabled on its
                        // real button code first, and the slot is marked 0xff. A rebinding
                        // therefore starts from a clear macro state.
                        if (DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[i] != 0xff)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM51.DisableMacro((byte)DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonRealCode[i]);
                            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[i] = 0xff;
                        }
                        // Codes in 0xb0–0xb5, 0xe8–0xeb, 0xf0–0xf6 or equal to 0xff go through
                        // SetButton. Macro codes 0x00–0x1d go through SetMacroIndex. Any other
                        // value is stored in ButtonData but not sent.
                        if (StandardKeyboardFunction | doubleClick | DpiButton | none | multimedia)
                        {
                            DataCenter._MainWindow.Device_Mouse_GM51.SetButton((byte)DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i]);
                        }
                        else if (macro)
                        {
                            // The macro number is remembered in ButtonData_CurrentMacro so the
                            // next apply can disable it through the check above.
                            DataCenter._MainWindow.Device_Mouse_GM51.SetMacroIndex((byte)DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonRealCode[i]);
                            DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_GM51.MouseData[DataCenter._MainWindow.Device_Mouse_GM51.Profile].ButtonData[i];
                        }
                    }
                    // Save is issued after all five slots are sent, before remote control is
                    // released.
                    DataCenter._MainWindow.Device_Mouse_GM51.Save();
                    DataCenter._MainWindow.Device_Mouse_GM51.DisableRemoteControl();
                }

                Thread.Sleep(100);
                // InvokeAsync queues the UI refresh without waiting, so the worker thread ends
                // right after queueing it.
                Dispatcher.InvokeAsync(new Action(delegate
                {
                    UIButtonStringChange();
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                }));
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and, unless a newer apply aborted this one,
                // the loading popup is hidden and Canvas_PopContent re-enabled.
                if (!(ex is ThreadAbortException))
                {
                    Dispatcher.Invoke(new Action(delegate
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                        Canvas_PopContent.IsEnabled = true;
                    }));
                }
		        // The error is logged in every case, including an abort by a newer apply.
		        DataCenter._MainWindow.WriteLog(
			        "\n\n\t[ ERROR ]" +
			        "\n\tFunction : ApplyButton" +
			        "\n\tInnerException : " + ex.InnerException +
			        "\n\tSource : " + ex.Source +
			        "\n\tMessage : " + ex.Message +
			        "\n");
            }

        }

        /// <summary>
        /// Scrolls by the raw wheel Delta in the opposite direction: a positive Delta lowers the
        /// vertical offset by that amount.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            double oX = ((MouseWheelEventArgs)e).Delta;
            double go = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(go - oX);
        }
        #endregion
    }
}
