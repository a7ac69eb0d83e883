/*
 * Implements part of a mouse-settings user control. It applies a recorded macro to the selected
 * button, builds each button's label from its stored code byte, and steps combo boxes one item per
 * wheel notch. It also switches profiles on a worker thread: that thread sends the new profile to
 * the device, loads the low-battery OSD settings from the registry, reads the device data the
 * first time a profile is shown, and then refreshes the sensor, gear-mode and button pages. All
 * methods share the device object held by DataCenter._MainWindow and its per-profile MouseData,
 * indexed by device.Profile. Worker-thread code touches controls only inside Dispatcher.Invoke,
 * and the flags bSelf, Profilechange and ReadFeedbackData pass state between the handlers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using System.Windows.Media;
using System.Threading;
using Encoder = System.Drawing.Imaging.Encoder;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSAPRO.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSAPRO : UserControl
    {
        #region Macro
        /// <summary>
        /// Runs off the UI thread: it blocks with Thread.Sleep and reaches controls only through
        /// Dispatcher. When CheckButtonL() passes, it clears any macro already bound to the
        /// selected button. It then binds the macro picked in ComboBox_MacroSwitch, sends the step
        /// data, saves, and refreshes the labels. Either branch ends by hiding the macro panel and
        /// re-enabling the popup content and Apply button. The catch block re-enables them too, so
        /// a failure never leaves them disabled.
        /// </summary>
        private void ApplyMacro()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply");

                if (CheckButtonL())
                {
                    byte Button = 0;
                    // The button number is reduced modulo 176 to get the array slot, so 178
                    // becomes 2 and 3 stays 3. Later device calls still pass the raw ButtonNumber.
                    Button = (byte)((DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber) % 176);
                    Dispatcher.Invoke(() =>
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[Button] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData_Temp[Button];
                    });

                    // Snapshot of the profile's 13 button bytes. Clearing the old macro below ends
                    // by writing these back, so the button array holds the same values after the
                    // clear as before it.
                    byte[] temp_Initializeff = new byte[13];

                    for (int i = 0; i < 13; i++)
                    {
                        temp_Initializeff[i] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData[i];
                    }

                    byte Button_Temp = DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber;

                    // 0xff marks a slot with no macro. Any other value means a macro is already
                    // bound. It is first unbound on the device (index 0) and marked 0xff, then a
                    // 50 ms pause follows before the new binding is sent.
                    if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[Button] != 0xff)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetMacroIndex(Button_Temp, 0);
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[Button] = 0xff;
                        Thread.Sleep(50);

                        for (int i = 0; i < 13; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData[i] = temp_Initializeff[i];
                        }
                    }

                    Dispatcher.Invoke(() =>
                    {
                        // The macro number is the combo box index plus one, so the first entry
                        // becomes macro 1 and 0xff stays free as the "none" value.
                        // VERSAPRO_MacroData must run here, before SetMacroData, because it fills
                        // MacroData and DeviceMacroLength, which that call sends.
                        DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[Button] = (byte)(ComboBox_MacroSwitch.SelectedIndex + 1);
                        VERSAPRO_MacroData();
                    });

                    // Order matters: bind the macro number to the button, upload its steps with
                    // the length just computed, then Save so the device keeps the change.
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_VERSAPROW.ButtonNumber, DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[Button]);
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.SetMacroData(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[Button], DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceMacroLength);

                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.Save();

                    // The macro number is written into both the button array and its pending copy.
                    // ButtonSetting_ChangeButtonString then finds the button code equal to
                    // CurrentMacro and shows the macro's name instead of a key name.
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData[Button] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[Button];
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData_Temp[Button] = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[Button];
                    Dispatcher.Invoke(() =>
                    {
                        UIButtonStringChange();
                        CheckBox_RenameMacro.Visibility = Visibility.Visible;

                        Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                        MacroSettingBorder.Visibility = Visibility.Collapsed;
                        Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                        CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                        Macro_Apply.Visibility = Visibility.Collapsed;
                        Button_Apply.Visibility = Visibility.Visible;
                    });
                }
                else
                {
                    // Taken when CheckButtonL() fails. Nothing is sent to the device; the macro
                    // panel is only closed and the loading popup hidden.
                    Dispatcher.Invoke(() =>
                    {
                        Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                        MacroSettingBorder.Visibility = Visibility.Collapsed;
                        Panel.SetZIndex(StackPanel_Rename, Zindex_temp);
                        CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                        Macro_Apply.Visibility = Visibility.Collapsed;
                        Button_Apply.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    });
                }

                // The 100 ms wait comes before re-enabling the controls. InvokeAsync queues that
                // work without blocking this thread.
                Thread.Sleep(100);
                Dispatcher.InvokeAsync(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    Macro_Apply.IsEnabled = true;
                });
                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply Finish");
            }
            catch (Exception E)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                    "\n\n\t[ ERROR ]" +
                    "\n\tFunction : ApplyMacro" +
                    "\n\tInnerException : " + E.InnerException?.ToString() +
                    "\n\tSource : " + E.Source +
                    "\n\tMessage : " + E.Message + "\n");
                Dispatcher.InvokeAsync(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    Macro_Apply.IsEnabled = true;
                });
            }
        }

        /// <summary>
        /// Turns HookHandle.Mouse_MacroAllStepList into 4-byte device records: [0] the step's HID
        /// code, [1] 1 for a press and 2 otherwise, [2] delay high byte, [3] delay low byte. The
        /// first four bytes of all 200 records are zeroed first, so records past the step count
        /// never keep old data. DeviceMacroLength is the step count cast to byte, so only its low 8
        /// bits are kept.
        /// </summary>
        private void VERSAPRO_MacroData()
        {
            for (int i = 0; i < 200; i++)
            {
                Array.Clear(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[i], 0, 4);
            }

            //Data calculation
            DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceMacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;

            int dataIndex = 0;

            foreach (HookHandle.MacroOneStep item in HookHandle.Mouse_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[dataIndex][0] = item.MouseHIDCode;

                // Press versus release is decided by looking for the current language's "Press"
                // resource text inside the step's instruction string. Changing that resource text
                // changes how steps are classified.
                string s_Press = TryFindResource("T_String_Press") as string;

                if (item.instruction.IndexOf(s_Press) > -1)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[dataIndex][1] = 1;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[dataIndex][1] = 2;
                }

                // The delay is rebuilt from its two bytes and clamped to 1..16000. For example,
                // high 0x3F and low 0x80 give 63*256+128 = 16256, which is clamped to 16000 and
                // stored as 62 and 128. A delay of 0 is stored as 1.
                int delay = item.delayHighByte * 256 + item.delayLowByte;

                if (delay == 0)
                {
                    delay = 1;
                }

                if (delay >= 16000)
                {
                    delay = 16000;
                }

                // Delay bytes are written only for steps whose index is above 1. Earlier steps
                // keep the zero delay left by the clearing loop.
                if (item.index > 1)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[dataIndex][3] = (byte)(delay % 256);
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData[dataIndex][2] = (byte)(delay / 256);
                }
                dataIndex++;
            }
        }
        /// <summary>
        /// Rebuilds the labels of all 13 buttons from the current profile's data, for example after
        /// a macro is bound or a profile is loaded.
        /// </summary>
        private void UIButtonStringChange()
        {
            for (int i = 0; i < 13; i++)
            {
                ButtonSetting_ChangeButtonString(i);
            }
        }

        /// <summary>
        /// Chooses the label text for one button from its code byte. Codes 0x04–0x65 and 0xa0–0xa7
        /// show the matching ComboBox_1_KeyboardButton entry. Fixed mouse, media and DPI codes use
        /// localized resources, and macro numbers show the macro's name. Anything unmatched gets an
        /// empty string.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            byte HIDcode = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData[ButtonNumber];
            string s;

            int index = ButtonNumber;
            bool hasCurrentMacro = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[index] != 255;
            // Macro numbers share the range 0x01–0x1E with keyboard codes. A code from 0x04 to
            // 0x1E counts as a macro only when CurrentMacro for this button holds the same value;
            // otherwise it is read as a key.
            bool isEditable = HIDcode >= 0x01 && HIDcode <= 0x1E;

            bool isKeyboardLimited = false;

            if ((HIDcode >= 0x04 && HIDcode <= 0x65) || (HIDcode >= 0xa0 && HIDcode <= 0xa7))
            {
                if (isEditable)
                {
                    if (hasCurrentMacro && DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[index] == HIDcode)
                    {
                        isKeyboardLimited = false;
                    }
                    else
                    {
                        isKeyboardLimited = true;
                    }
                }
                else
                {
                    isKeyboardLimited = true;
                }
            }

            // Example: code 0x05 with CurrentMacro 0xff is treated as a key and shows combo item
            // 1. The same code with CurrentMacro 0x05 skips this block and shows MacroName[4]
            // below.
            if (isKeyboardLimited)
            {
                int comboBoxIndex = 0;
                if (HIDcode >= 0x04 && HIDcode <= 0x65)
                {
                    // Maps both key ranges onto a single combo list: 0x04–0x65 become items 0–97
                    // and 0xa0–0xa7 become items 98–105. An index beyond the list, or an item that
                    // is not a ComboBoxItem, yields an empty label.
                    comboBoxIndex = HIDcode - 4;
                }
                else if (HIDcode >= 0xa0 && HIDcode <= 0xa7)
                {
                    comboBoxIndex = HIDcode - 0xa0 + 98;
                }

                if (comboBoxIndex >= 0 && comboBoxIndex < ComboBox_1_KeyboardButton.Items.Count)
                {
                    ComboBoxItem item = ComboBox_1_KeyboardButton.Items[comboBoxIndex] as ComboBoxItem;
                    if (item != null)
                    {
                        s = item.Content as string;
                    }
                    else
                    {
                        s = "";
                    }
                }
                else
                {
                    s = "";
                }
            }
            else
            {
                // Reached for codes outside the key ranges and for macro numbers. Some codes share
                // a label: 0xb7 and 0xea both show DPI plus, 0xb8 and 0xf4 both show mute, and
                // 0xbb/0xe8 and 0xbc/0xe9 show scroll up and scroll down.
                switch (HIDcode)
                {
                    case 0x0b0:
                        s = TryFindResource("T_String_ButtonL") as string;
                        break;
                    case 0x0b1:
                        s = TryFindResource("T_String_ButtonR") as string;
                        break;
                    case 0x0b2:
                        s = TryFindResource("T_String_ButtonM") as string;
                        break;
                    case 0x0b3:
                        s = TryFindResource("T_String_Backward") as string;
                        break;
                    case 0x0b4:
                        s = TryFindResource("T_String_Forward") as string;
                        break;
                    case 0x0b5:
                        s = TryFindResource("T_String_ScrollLeft") as string;
                        break;
                    case 0x0b6:
                        s = TryFindResource("T_String_ScrollRight") as string;
                        break;
                    case 0x0b7:
                        s = TryFindResource("T_String_CycleDPIlevelPlus") as string;
                        break;
                    case 0x0b8:
                        s = TryFindResource("T_String_Mute") as string;
                        break;
                    case 0x0b9:
                        s = "SNIPER KEY";
                        break;
                    case 0x0ba:
                        s = "LED LOOP";
                        break;
                    case 0xff:
                        s = TryFindResource("T_String_Disable") as string;
                        break;

                    //Multimedia
                    case 0xf0:
                        s = TryFindResource("T_String_PlayPause") as string;
                        break;
                    case 0xf1:
                        s = TryFindResource("T_String_Stop") as string;
                        break;
                    case 0xf2:
                        s = TryFindResource("T_String_PreTrack") as string;
                        break;
                    case 0xf3:
                        s = TryFindResource("T_String_NextTrack") as string;
                        break;
                    case 0xf4:
                        s = TryFindResource("T_String_Mute") as string;
                        break;
                    case 0xf5:
                        s = TryFindResource("T_String_VolumeDown") as string;
                        break;
                    case 0xf6:
                        s = TryFindResource("T_String_VolumeUp") as string;
                        break;

                    case 0x0bb:
                    case 0xe8:
                        s = TryFindResource("T_String_ScrollUp") as string;
                        break;
                    case 0x0bc:
                    case 0xe9:
                        s = TryFindResource("T_String_ScrollDown") as string;
                        break;

                    case 0xea:
                        s = TryFindResource("T_String_CycleDPIlevelPlus") as string;
                        break;
                    case 0xeb:
                        s = TryFindResource("T_String_CycleDPIlevelMinus") as string;
                        break;

                    case 0x01:
                    case 0x02:
                    case 0x03:
                    case 0x04:
                    case 0x05:
                    case 0x06:
                    case 0x07:
                    case 0x08:
                    case 0x09:
                    case 0x0a:
                    case 0x0b:
                    case 0x0c:
                    case 0x0d:
                    case 0x0e:
                    case 0x0f:
                    case 0x10:
                    case 0x11:
                    case 0x12:
                    case 0x13:
                    case 0x14:
                    case 0x15:
                    case 0x16:
                    case 0x17:
                    case 0x18:
                    case 0x19:
                    case 0x1A:
                    case 0x1B:
                    case 0x1C:
                    case 0x1D:
                    case 0x1E:

                        // Codes 0x04–0x1E only arrive here when they equal CurrentMacro; otherwise
                        // they went to the key branch. Codes 0x01–0x03 always arrive here, and
                        // show a macro name only when CurrentMacro matches, else nothing.
                        if (isEditable)
                        {
                            if (hasCurrentMacro && DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[index] == HIDcode)
                            {
                                // Macro names are stored from index 0, so macro number n is
                                // MacroName[n - 1]; for example, code 0x01 reads MacroName[0].
                                s = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData[ButtonNumber] - 1];
                            }
                            else if (HIDcode >= 0x01 && HIDcode <= 0x03)
                            {
                                s = "";
                            }
                            else
                            {
                                if (hasCurrentMacro && DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].ButtonData_CurrentMacro[index] == HIDcode)
                                {
                                    s = DataCenter._MainWindow.Device_Mouse_VERSAPROW.DeviceNameData_Show.MacroName[DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PELRAVELProtocol_ButtonData[ButtonNumber] - 1];
                                }
                                else
                                {
                                    s = "";
                                }
                            }
                        }
                        else
                        {
                            s = "";
                        }
                        break;

                    default:
                        s = "";
                        break;
                }
            }

            // The label belongs to the ButtonNumber-th key of Dict_RadioToNorCanvas, so the
            // dictionary's enumeration order must match button numbers 0–12.
            Dict_RadioToNorCanvas.ElementAt(ButtonNumber).Key.Content = s;
        }
        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Moves the selection one item per wheel event, whatever the size of Delta. Scrolling up
        /// at index 0 or down at the last index leaves the selection unchanged.
        /// </summary>
        private void ComboBox_PollingRateSwitch_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentIndex = comboBox.SelectedIndex;
            int maxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                // Scroll up
                if (currentIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                // Scroll down
                if (currentIndex < maxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }

            // Marking the event handled keeps the default wheel handling from also acting on it.
            e.Handled = true;
        }

        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Same one-step wheel behaviour as the polling-rate combo box, applied to the
        /// lift-distance combo box.
        /// </summary>
        private void ComboBox_LiftSwitch_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            int currentIndex = comboBox.SelectedIndex;
            int maxIndex = comboBox.Items.Count - 1;

            if (e.Delta > 0)
            {
                // Scroll up
                if (currentIndex > 0)
                {
                    comboBox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                // Scroll down
                if (currentIndex < maxIndex)
                {
                    comboBox.SelectedIndex++;
                }
            }

            e.Handled = true;
        }

        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// bSelf is set while UILoadDataFromProfile writes IsChecked from device data, so only a
        /// user's click shows the LED sleep message.
        /// </summary>
        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
                return;

            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
                return;

            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }
        #endregion
        #region Profile
        /// <summary>
        /// Any selection of 0 or above starts ComboBox_Profile_Change on a new highest-priority
        /// thread. The loading popup is shown at once if that profile has not yet been read from
        /// the device. A change still in progress is aborted first, which lands in its
        /// ThreadAbortException catch and still runs its finally block.
        /// </summary>
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_Profile.SelectedIndex >= 0)
            {
                if (!DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[ComboBox_Profile.SelectedIndex].Data_Init)
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                }

                if (Thread_Profile == null)
                {
                    Thread_Profile = new Thread(ComboBox_Profile_Change);
                    Thread_Profile.Priority = ThreadPriority.Highest;
                    Thread_Profile.Start();
                }
                else
                {
                    if (Thread_Profile.IsAlive)
                    {
                        Thread_Profile.Abort();

                    }


                    Thread_Profile = null;
                    Thread_Profile = new Thread(ComboBox_Profile_Change);
                    Thread_Profile.Priority = ThreadPriority.Highest;
                    Thread_Profile.Start();
                }
            }
        }
        /// <summary>
        /// Worker-thread body of a profile switch. Control reads the selection on the UI thread and
        /// sends SetProfile only when the profile actually changes. It then loads the OSD registry
        /// values, reads device data once per profile unless bReset is set, and refreshes the
        /// sensor, gear-mode and button pages in that order. Profilechange and ReadFeedbackData are
        /// held at true and false for the length of the work.
        /// </summary>
        private void ComboBox_Profile_Change()
        {
            var temp = DataCenter._MainWindow;
            var device = temp.Device_Mouse_VERSAPROW;

            try
            {
                temp.ProgramLogMessagePrint("--------------------------------------------------------");
                // device.Profile still holds the previous profile at this point; it is updated
                // further down.
                temp.ProgramLogMessagePrint("Change Profile " + device.Profile);

                int i = -1;
                Dispatcher.Invoke(() =>
                {
                    temp.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    // The 1-based value keeps "nothing selected" (-1) at 0, which the range check
                    // below rejects. Only selections 1–3 proceed.
                    i = ComboBox_Profile.SelectedIndex + 1;
                });

                if (i > 0 && i <= 3)
                {
                    Profilechange = true;
                    ReadFeedbackData = false;

                    Dispatcher.Invoke(() =>
                    {
                        CheckBox_MacroRecord.IsChecked = false;
                        Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                        CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    });

                    // device.Profile is 0-based but SetProfile takes a 1-based number. Selecting
                    // the third item gives i = 3, Profile = 2, and SetProfile(3).
                    if (device.Profile != i - 1)
                    {
                        temp.ProgramLogMessagePrint("Profile change，send Profile command");
                        device.Profile = (byte)(i - 1);
                        device.SetProfile((byte)(device.Profile + 1));
                    }
                    else
                    {
                        temp.ProgramLogMessagePrint("Profile not change or first check");
                    }

                    int j = -1;
                    Dispatcher.Invoke(() =>
                    {
                        j = ComboBox_Profile.SelectedIndex + 1;
                    });

                    temp.ProgramLogMessagePrint("Read Low Battery OSD setting");

                    // The key is opened in the 64-bit view of HKLM. If the key is missing, or j is
                    // outside 1–3, only the OSD checkbox is changed, to unchecked. The value names
                    // end in the 1-based profile number, such as OSDOnOff_2.
                    string RegPath = "SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\Gaming Gear\\Data\\0x1FC6";

                    using (RegistryKey OSDLBOnOff = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(RegPath))
                    {
                        if (OSDLBOnOff != null && j >= 1 && j <= 3)
                        {
                            string osd_OnOff = OSDLBOnOff.GetValue($"OSDOnOff_{j}")?.ToString();
                            string showtime10 = OSDLBOnOff.GetValue($"Time_10_{j}")?.ToString();
                            string showtime20 = OSDLBOnOff.GetValue($"Time_20_{j}")?.ToString();
                            string showtime30 = OSDLBOnOff.GetValue($"Time_30_{j}")?.ToString();
                            int osd_Opacity;
                            // A missing or non-numeric Alpha value leaves the opacity at 0. The
                            // stored 0–255 value is scaled to a rounded percentage, so 128 gives
                            // 50 and 255 gives 100.
                            int.TryParse(OSDLBOnOff.GetValue($"Alpha_{j}")?.ToString(), out osd_Opacity);
                            double opacityValue = Math.Round((osd_Opacity / 255.0) * 100);

                            Dispatcher.Invoke(() =>
                            {
                                Timebox_10.Text = showtime10;
                                Timebox_20.Text = showtime20;
                                Timebox_30.Text = showtime30;

                                Slider_OSD_Opacity.Value = opacityValue;

                                // The OSD checkbox is ticked only when the stored text is exactly
                                // "True", the form bool.ToString produces.
                                CheckBox_LowbatteryOSD.IsChecked = osd_OnOff == "True";
                            });
                        }
                        else
                        {
                            Dispatcher.Invoke(() =>
                            {
                                CheckBox_LowbatteryOSD.IsChecked = false;
                            });
                        }
                    }

                    temp.ProgramLogMessagePrint("Finish");

                    // Runs after the text boxes, slider and checkbox have been filled from the
                    // registry.
                    SaveLowBatteryOSD();

                    // Data_Init is set after LoadDataFromDevice returns, so the next switch to
                    // this profile skips the device read. LoadDataFromDevice logs its own errors
                    // without rethrowing, so the flag is set even when a read fails part way.
                    if (!bReset)
                    {
                        if (!device.MouseData[device.Profile].Data_Init)
                        {
                            temp.ProgramLogMessagePrint("Current Profile is not initialized, read data from the device");
                            LoadDataFromDevice();
                            temp.ProgramLogMessagePrint("Init Finish");
                            device.MouseData[device.Profile].Data_Init = true;
                        }
                        else
                        {
                            temp.ProgramLogMessagePrint("Current Profile has been initialized");
                        }
                    }

                    temp.ProgramLogMessagePrint("Set the Sensor page UI...");
                    Dispatcher.Invoke(() =>
                    {
                        UILoadDataFromProfile();
                    });
                    temp.ProgramLogMessagePrint("Finish");

                    temp.ProgramLogMessagePrint("Set the Gear Mode page UI...");
                    // GearMode is read on the worker thread. Inside Invoke, 1 and 2 pick the first
                    // and second mode buttons and any other value picks the third.
                    int GearMode = device.MouseData[device.Profile].GearMode;
                    Dispatcher.Invoke(() =>
                    {
                        ToggleButton GearMode_Button = GearMode == 1 ? UI_GearMode_Mode1_Button : GearMode == 2 ? UI_GearMode_Mode2_Button : UI_GearMode_Mode3_Button;
                        Border GearMode_Border = GearMode == 1 ? UI_GearMode_Mode1_Line : GearMode == 2 ? UI_GearMode_Mode2_Line : UI_GearMode_Mode3_Line;

                        // Setting IsChecked to true on a button that is already checked raises no
                        // change. In that case the focus colour is painted onto the line and
                        // button directly.
                        if (GearMode_Button.IsChecked == false)
                        {
                            GearMode_Button.IsChecked = true;
                        }
                        else
                        {
                            var color = (SolidColorBrush)TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus");
                            GearMode_Border.Background = color;
                            GearMode_Button.Foreground = color;
                        }

                        // Modes 1 and 2 give the angle-snap label the normal style and enable its
                        // checkbox. Any other mode uses the disabled style and disables the
                        // checkbox.
                        bool bDisable_AngleSnap = GearMode == 1 || GearMode == 2;

                        Textbolck_AngleSnap.Style = TryFindResource(bDisable_AngleSnap ? "Gaming_Style_Sensor" : "Gaming_Style_Sensor_Disable") as Style;
                        CheckBox_AngleSnap.IsEnabled = bDisable_AngleSnap;
                    });
                    temp.ProgramLogMessagePrint("Finish");

                    temp.ProgramLogMessagePrint("Set the Button page UI...");
                    Dispatcher.Invoke(() =>
                    {
                        RadioButton_ButtonSetting1.IsChecked = true;
                        // Selects the first button tab and passes 176, the same value ApplyMacro
                        // uses as its modulus for button numbers.
                        UILoadDataFromProfile_Button(176);
                    });
                    temp.ProgramLogMessagePrint("Finish");

                    ReadFeedbackData = true;
                    Profilechange = false;
                }
            }
            catch (ThreadAbortException)
            {
                temp.ProgramLogMessagePrint("ComboBox_Profile_Change Thread Abort");
            }
            catch (Exception E)
            {
                temp.ErrorLogMessagePrint(
                    $"\n\n\t[ ERROR ]" +
                    $"\n\tFunction : ComboBox_Profile_Change" +
                    $"\n\tInnerException : {E.InnerException}" +
                    $"\n\tSource : {E.Source}" +
                    $"\n\tMessage : {E.Message}\n");
            }
            finally
            {
                Dispatcher.Invoke(() =>
                {
                    // The popup stays visible while Thread_Reset is alive, so the reset work
                    // decides when it disappears.
                    if (Thread_Reset == null || !Thread_Reset.IsAlive)
                    {
                        temp.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                    }
                });

                temp.ProgramLogMessagePrint("--------------------------------------------------------");
            }
        }

        /// <summary>
        /// Reads the current profile's settings from the device in a fixed order, starting with
        /// EnableRemoteControl. The order is buttons, macros, DPI level, the five DPI values,
        /// polling rate, lift, angle snap, motion sync, gear mode, LED sleep mode. Any exception
        /// stops the remaining reads and is only logged.
        /// </summary>
        public void LoadDataFromDevice()
        {
            try
            {
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.EnableRemoteControl();

                // Button
                //-----------------------------------------------------------------------------------------------------------------
                DataCenter._MainWindow.ProgramLogMessagePrint("Get Button Data ...");
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetPELRAVELProtocol_ButtonData();


                // Macro
                //-----------------------------------------------------------------------------------------------------------------
                DataCenter._MainWindow.ProgramLogMessagePrint("Get Macro Data ...");
                // The macro list is built only while MacroData is empty. It is not per profile, so
                // later profile loads reuse it.
                if (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroData.Count == 0)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.MacroDataToList();
                }





                // DPI Level
                //-----------------------------------------------------------------------------------------------------------------
                DataCenter._MainWindow.ProgramLogMessagePrint("Get DPI Level ...");
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetDPILevel();


                // DPI Value
                //-----------------------------------------------------------------------------------------------------------------
                DataCenter._MainWindow.ProgramLogMessagePrint("Get DPI Value ...");
                for (byte i = 1; i <= 5; i++)
                    DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetDPIValue(i);



                // Seeds the working copies from the values just read. The chained assignment sets
                // DPILevel and DPILevel_temp to DPILevel_cur.
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int_temp = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPIData_Int;
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_temp = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_cur;


                // Polling Rate
                //-----------------------------------------------------------------------------------------------------------------
                DataCenter._MainWindow.ProgramLogMessagePrint("Get Polling Rate ...");
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetPollingRate(false);


                // Lift
                //-----------------------------------------------------------------------------------------------------------------
                DataCenter._MainWindow.ProgramLogMessagePrint("Get Lift ...");
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetLift(false);


                // Angle Snap
                //-----------------------------------------------------------------------------------------------------------------
                DataCenter._MainWindow.ProgramLogMessagePrint("Get Angle Snap ...");
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetAngleSnap(false);


                // Motion Sync
                //-----------------------------------------------------------------------------------------------------------------
                DataCenter._MainWindow.ProgramLogMessagePrint("Get Motion Sync ...");
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetMotionsync(false);


                // Gear Mode
                //-----------------------------------------------------------------------------------------------------------------
                DataCenter._MainWindow.ProgramLogMessagePrint("Get Gear Mode ...");
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetGearMode();

                // LED Sleep Mode
                //-----------------------------------------------------------------------------------------------------------------
                DataCenter._MainWindow.ProgramLogMessagePrint("Get LED Sleep Mode ...");
                DataCenter._MainWindow.Device_Mouse_VERSAPROW.GetLEDSleepMode();
            }
            catch (Exception E)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                   "\n\n\t[ ERROR ]" +
                   "\n\tFunction : LoadDataFromDevice" +
                   "\n\tInnerException : " + E.InnerException?.ToString() +
                   "\n\tSource : " + E.Source +
                   "\n\tMessage : " + E.Message + "\n");
            }
        }

        /// <summary>
        /// Copies the current profile's stored values into the sensor-page controls and button
        /// labels. It must run on the UI thread, as ComboBox_Profile_Change does through
        /// Dispatcher.Invoke.
        /// </summary>
        public void UILoadDataFromProfile()
        {
            try
            {
                UIButtonStringChange();

                // The polling-rate list runs opposite to the stored value: PollingRate 3 selects
                // item 0 and PollingRate 0 selects item 3. Because of the byte cast, a result
                // below zero wraps to 255 rather than -1.
                ComboBox_PollingRateSwitch.SelectedIndex = (byte)(3 - DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].PollingRate);

                // The stored lift value is 1-based: Lift 1 selects item 0. A stored 0 wraps to 255
                // through the byte cast.
                ComboBox_LiftSwitch.SelectedIndex = (byte)(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].Lift - 1);

                CheckBox_AngleSnap.IsChecked = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].AngleSnap == 1;

                CheckBox_MotionSync.IsChecked = (DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].MotionSync == 1);

                if (DataCenter._MainWindow.MouseType == UC_Gaming_Gear.MainWindow.EnumMouseType.VERSAPRO_WIRELESS_Dongle)
                {
                    // Only the dongle mouse type loads LED sleep mode. bSelf is raised around the
                    // assignment so the Checked/Unchecked handlers skip their popup message.
                    bSelf = true;
                    CheckBox_LEDSleepMode.IsChecked = DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].LEDSleepMode == 1;
                    bSelf = false;
                }


                // The DPI stage is set from DPILevel_cur before UILoadDataFromProfile_DPI fills
                // the DPI values.
                SetDPIStageUI(DataCenter._MainWindow.Device_Mouse_VERSAPROW.MouseData[DataCenter._MainWindow.Device_Mouse_VERSAPROW.Profile].DPILevel_cur);

                UILoadDataFromProfile_DPI();
            }
            catch (Exception E)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint(
                   "\n\n\t[ ERROR ]" +
                   "\n\tFunction : UILoadDataFromProfile" +
                   "\n\tInnerException : " + E.InnerException?.ToString() +
                   "\n\tSource : " + E.Source +
                   "\n\tMessage : " + E.Message + "\n");
            }
        }

        #endregion
    }
}
