/*
 * Pushes the edited button assignments and recorded macros of a GM51W mouse's active profile to
 * the device, and reloads the UI when the user switches profiles. ApplyButton and ApplyMacro both
 * pass through CheckButtonL, which only lets a write go ahead while one of the pending button
 * values is 176. Both wrap their device calls in EnableRemoteControl and DisableRemoteControl and
 * call Save before releasing. Edits live in ButtonData_Temp until they are copied into ButtonData,
 * and ButtonData_CurrentMacro tracks which buttons have a macro bound, with 255 meaning none.
 * ApplyButton and ComboBox_Profile_Change run off the UI thread and reach controls only through
 * Dispatcher calls, and every profile selection restarts the profile worker, aborting one still
 * running.
 */
using static UC_Gaming_Gear.DataCenter;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Threading;
using ScrollViewer = System.Windows.Controls.ScrollViewer;
using TextBox = System.Windows.Controls.TextBox;
using Point = System.Windows.Point;
using Slider = System.Windows.Controls.Slider;
using CheckBox = System.Windows.Controls.CheckBox;
using Microsoft.Win32;

namespace UC_Gaming_Gear {
    public partial class UC_GM51W_New : UserControl {
        /// <summary>
        /// Commits the five pending button assignments of the current profile to the device. Once
        /// CheckButtonL passes, each button is copied from ButtonData_Temp and any macro still
        /// bound to it is disabled first. Codes 176–181, 232–235, 240–246 and 255 then go out
        /// through SetButton with the button's ButtonRealCode, while 0–29 are bound as macro slots
        /// through SetMacroIndex. Values outside those ranges send nothing for that button. The UI
        /// is re-enabled and relabeled whether or not the check passed.
        /// </summary>
        private void ApplyButton()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply");
                bool checkL = false;

                // CheckButtonL reads and writes UI state, so it runs synchronously on the
                // dispatcher, and checkL is only read after Invoke returns.
                Dispatcher.Invoke(new System.Action(() =>
                {
                    checkL = CheckButtonL();
                }));

                if (checkL)
                {
                    // The per-button writes and Save below are only issued between
                    // EnableRemoteControl and DisableRemoteControl, with a 100 ms pause after the
                    // enable before the first write.
                    DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();//Enable遠端控制權限
                    System.Threading.Thread.Sleep(100);
                    for (int i = 0; i < 5; i++)
                    {
                        // CheckButtonL already copies these values when firstload is false; this
                        // copy also covers the firstload case, where CheckButtonL copies nothing.
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp[i];
                        if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[i] != 255)
                        {
                            //如果當前值在巨集範圍內 先關閉巨集
                            DataCenter._MainWindow.Device_Mouse_GM51W.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonRealCode[i]);
                            // Resetting the slot to 255 right after DisableMacro keeps the
                            // bookkeeping in step with the device, so a later apply calls
                            // DisableMacro for this button again only after a new macro has been
                            // bound.
                            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[i] = 255;
                        }
                        // A value in these ranges is sent as is, e.g. 178 leads to
                        // SetButton(ButtonRealCode[i], 178); 181 is accepted here even though
                        // ButtonSetting_ChangeButtonString has no label of its own for it.
                        if ((DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] >= 176 && DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] <= 181) ||
                            (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] >= 232 && DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] <= 233) ||
                            (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] >= 234 && DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] <= 235) ||
                            (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] == 255) ||
                            (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] >= 240 && DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] <= 246))
                        {
                            DataCenter._MainWindow.Device_Mouse_GM51W.SetButton(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i]);
                        }
                        else if ((DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] >= 0 && DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] <= 29))
                        {
                            // Values 0–29 are macro slot numbers, matching the 30 rows of
                            // MacroData. SetMacroIndex receives only the physical button code, and
                            // the slot number is remembered in ButtonData_CurrentMacro so a later
                            // apply can disable it.
                            DataCenter._MainWindow.Device_Mouse_GM51W.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonRealCode[i]);
                            DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i];
                        }
                    }

                    // Save is issued once, after all five buttons have been written, and remote
                    // control is released only after it.
                    DataCenter._MainWindow.Device_Mouse_GM51W.Save();
                    DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();//Disable遠端控制權限
                }

                // This pause and the refresh below also run when CheckButtonL failed, so the
                // labels then show the rolled-back committed values.
                System.Threading.Thread.Sleep(100);
                DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply Finish");
                // InvokeAsync queues the refresh without blocking this thread;
                // UIButtonStringChange reads ButtonData, so the labels reflect what was just
                // committed.
                Dispatcher.InvokeAsync(new System.Action(() =>
                {
                    UIButtonStringChange();
                    this.Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }));
            }
            catch (Exception err)
            {
                // This runs on the worker thread, so UI elements are touched through the
                // Dispatcher, unless a newer apply aborted this one.
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyButton" + "\n\tInnerException : " + err.InnerException + "\n\tSource : " + err.Source + "\n\tMessage : " + err.Message + "\n");
                if (!(err is ThreadAbortException))
                {
                    Dispatcher.InvokeAsync(new System.Action(() =>
                    {
                        this.Canvas_PopContent.IsEnabled = true;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }
            }
        }
        /**雖然寫型width高但實際上寬度沒有足夠到影響高度，指引轉為scroll Viewer 使之滑鼠滾輪可用**/
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            // Delta is positive when the wheel turns away from the user, so subtracting it scrolls
            // sss upward; one notch of 120 moves the offset by 120 units. The cast expects the
            // handler to be attached to a mouse-wheel event.
            double _delta = (e as MouseWheelEventArgs).Delta;
            double originalV = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(originalV - _delta);

        }

        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // TryFindResource returns null for a missing key, and assigning that null clears the
            // style of Text_ms instead of throwing.
            this.Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_Unchecked(object sender, RoutedEventArgs e)
        {
            this.Text_ms.Style = (Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }
        /// <summary>
        /// Gate used by both apply paths. When firstload is false it returns true only if
        /// ButtonData_Temp contains 176, the value labelled T_String_ButtonL, and on success
        /// commits ButtonData_Temp into ButtonData. On failure it shows the T_String_NeedbuttonL
        /// message, resets the first selectors and rolls ButtonData_Temp back to ButtonData, so the
        /// edits are discarded. When firstload is true it returns true without checking or copying.
        /// </summary>
        private bool CheckButtonL()
        {
            if (!firstload)
            {
                // Contains scans the whole array, so 176 may sit on any button: pending
                // {177,176,178,179,180} passes, while {177,177,178,179,180} fails.
                if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp.Contains((byte)176))
                {
                    for (int i = 0; i < 5; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp[i];
                    }
                    return true;
                }
                else
                {
                    // Invoke runs inline when called on the UI thread, as ApplyButton does, and
                    // blocks when called from a worker, so the popup is set up before the rollback
                    // below.
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        this.radioButton_Checked.IsChecked = true;
                        DataCenter._MainWindow._content.Text = (string)this.TryFindResource("T_String_NeedbuttonL");
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        this.ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        this.ComboBox_1_MouseButton.SelectedIndex = 0;
                    }));

                    // The rejected edits are lost here; the caller's later label refresh shows the
                    // committed values again.
                    for (int i = 0; i < 5; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[i];
                    }
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Uploads the macro held in HookHandle.Mouse_MacroAllStepList to the button selected by
        /// ButtonNumber. It first disables a macro already on that button, packs the steps into
        /// MacroData on the UI thread, and then calls SetMacroIndex, SetMacroData and Save. It
        /// records the binding and reads the buttons back with GetButtonData before releasing
        /// remote control. Both branches close the macro editor and re-enable Macro_Apply, and an
        /// exception is only logged.
        /// </summary>
        private void ApplyMacro()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply");
                if (CheckButtonL())
                {
                    // The remainder turns a button code into a 0-based position in the per-profile
                    // arrays, e.g. 178 % 176 = 2.
                    byte index = (byte)(DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber % 176);
                    DataCenter._MainWindow.Device_Mouse_GM51W.EnableRemoteControl();//Enable遠端控制權限
                    if (DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[index] != 255)
                    {
                        //如果當前值在巨集範圍內 先關閉巨集
                        DataCenter._MainWindow.Device_Mouse_GM51W.DisableMacro(DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber);
                        DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[index] = 255;
                    }
                    // GM51W_MacroData looks up the T_String_Press resource, so it runs on the
                    // dispatcher, and MacroData is filled before SetMacroData sends it.
                    this.Dispatcher.Invoke(new System.Action(() =>
                    {
                        GM51W_MacroData();
                    }));
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_GM51W.ButtonNumber);
                    DataCenter._MainWindow.Device_Mouse_GM51W.SetMacroData();
                    DataCenter._MainWindow.Device_Mouse_GM51W.Save();
                    // ButtonData_CurrentMacro takes the committed ButtonData value for this
                    // position, so a later ApplyButton disables this macro before reassigning the
                    // button.
                    DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData_CurrentMacro[index] = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[index];

                    DataCenter._MainWindow.Device_Mouse_GM51W.GetButtonData();
                    DataCenter._MainWindow.Device_Mouse_GM51W.DisableRemoteControl();//Disable遠端控制權限

                    // Closes the macro editor, restores ProfileModule's z-order from Zindex_temp
                    // and swaps Macro_Apply back for Button_Apply.
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        UIButtonStringChange();
                        this.MacroModule.Visibility = Visibility.Visible;
                        this.Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        this.MacroSettingBorder.Visibility = Visibility.Hidden;
                        Panel.SetZIndex(this.ProfileModule, this.Zindex_temp);
                        this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                        this.Macro_Apply.Visibility = Visibility.Hidden;
                        this.Button_Apply.Visibility = Visibility.Visible;
                    }));
                }
                else
                {
                    // When the check fails, the same editor panels close without any device write,
                    // and CheckButtonL has already shown its message.
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        this.Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        this.MacroSettingBorder.Visibility = Visibility.Hidden;
                        Panel.SetZIndex(this.ProfileModule, this.Zindex_temp);
                        this.CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                        this.Macro_Apply.Visibility = Visibility.Hidden;
                        this.Button_Apply.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }
                System.Threading.Thread.Sleep(100);
                // Re-enables the popup canvas and Macro_Apply on both branches; the catch block
                // below only logs, so it does not reach this step.
                Dispatcher.InvokeAsync(new System.Action(() =>
                {
                    this.Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    this.Macro_Apply.IsEnabled = true;
                }));
                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply Finish");
            }
            catch (Exception err)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyMacro" + "\n\tInnerException : " + err.InnerException + "\n\tSource : " + err.Source + "\n\tMessage : " + err.Message + "\n");
            }
        }
        /// <summary>
        /// Packs the recorded steps into MacroData, 30 rows of 40 bytes holding 10 steps of 4 bytes
        /// each. Step n (1-based) goes to row (n-1)/10 at offset ((n-1)%10)*4. Byte 0 is
        /// MouseHIDCode, byte 1 is 60 when the instruction contains the T_String_Press text and 92
        /// otherwise, and bytes 2–3 hold the delay stored with step n+1, low byte first. For
        /// example, step 12 lands in row 1 at offset 4.
        /// </summary>
        private void GM51W_MacroData()
        {
            // All 30 rows are zeroed first, so bytes from a longer earlier recording do not
            // survive.
            for (int i = 0; i < 30; i++)
            {
                Array.Clear(DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[i], 0, 40);
            }
            // The count is stored as a byte, and step indices 1 to 300 fit the 30 rows of 10.
            DataCenter._MainWindow.Device_Mouse_GM51W.GM51WMacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;
            foreach (HookHandle.MacroOneStep step in HookHandle.Mouse_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[(step.index - 1) / 10][((step.index - 1) % 10) * 4 + 0] = step.MouseHIDCode;
                // IndexOf matches the localized press text anywhere in the instruction, and every
                // other instruction gets 92.
                if (step.instruction.IndexOf((string)this.TryFindResource("T_String_Press")) > -1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[(step.index - 1) / 10][1 + ((step.index - 1) % 10) * 4 + 0] = 60;
                }
                else
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[(step.index - 1) / 10][1 + ((step.index - 1) % 10) * 4 + 0] = 92;
                }
                // The delay is rebuilt from its two bytes, clamped to 1..16000 and doubled. For
                // example, high 1 and low 44 give 300, which becomes 600 and is stored as low 88
                // and high 2. A 0 becomes 1 and then 2, and 20000 is capped at 16000 and stored as
                // 32000.
                int delay = (step.delayHighByte * 256 + step.delayLowByte);
                if (delay == 0)
                {
                    delay = 1;
                }
                if (delay >= 16000)
                {
                    delay = 16000;
                }
                delay = delay * 2;
                // Step 1's delay has no earlier slot and is dropped. Every later step writes into
                // the slot before it, e.g. step 11 fills row 0 at offsets 38 and 39.
                if (step.index > 1)
                {
                    DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[(step.index - 2) / 10][((step.index - 2) % 10) * 4 + 2] = (byte)(delay % 256);
                    DataCenter._MainWindow.Device_Mouse_GM51W.MacroData[(step.index - 2) / 10][((step.index - 2) % 10) * 4 + 3] = (byte)(delay / 256);
                }
            }
        }
        /// <summary>
        /// Relabels all five buttons from the committed ButtonData, not from ButtonData_Temp.
        /// </summary>
        private void UIButtonStringChange()
        {
            for (int i = 0; i < 5; i++)
            {
                ButtonSetting_ChangeButtonString(i);
            }
        }
        /// <summary>
        /// Chooses the label for one button from its committed code. Listed codes map to fixed
        /// resource strings. Any other value, including 181 and macro slots 0–29, falls to the
        /// default branch and indexes the macro name list of the profile selected in
        /// ComboBox_Profile. The label goes to the key of the Dict_RadioToPath entry at position
        /// ButtonNumber.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            byte value = DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[ButtonNumber];
            string content;
            switch (value)
            {
                case 176:
                    content = (string)this.TryFindResource("T_String_ButtonL");
                    break;
                case 177:
                    content = (string)this.TryFindResource("T_String_ButtonR");
                    break;
                case 178:
                    content = (string)this.TryFindResource("T_String_ButtonM");
                    break;
                case 179:
                    content = (string)this.TryFindResource("T_String_Backward");
                    break;
                case 180:
                    content = (string)this.TryFindResource("T_String_Forward");
                    break;
                case 255:
                    content = (string)this.TryFindResource("T_String_Disable");
                    break;
                case 240:
                    content = (string)this.TryFindResource("T_String_PlayPause");
                    break;
                case 241:
                    content = (string)this.TryFindResource("T_String_Stop");
                    break;
                case 242:
                    content = (string)this.TryFindResource("T_String_PreTrack");
                    break;
                case 243:
                    content = (string)this.TryFindResource("T_String_NextTrack");
                    break;
                case 244:
                    content = (string)this.TryFindResource("T_String_Mute");
                    break;
                case 245:
                    content = (string)this.TryFindResource("T_String_VolumeDown");
                    break;
                case 246:
                    content = (string)this.TryFindResource("T_String_VolumeUp");
                    break;
                case 232:
                    content = (string)this.TryFindResource("T_String_ScrollUp");
                    break;
                case 233:
                    content = (string)this.TryFindResource("T_String_ScrollDown");
                    break;
                case 234:
                    content = (string)this.TryFindResource("T_String_CycleDPIlevelPlus");
                    break;
                case 235:
                    content = (string)this.TryFindResource("T_String_CycleDPIlevelMinus");
                    break;
                default:
                    // Selection 1 uses MacroName_2, selection 2 uses MacroName_3, and anything
                    // else, 0 or -1 included, uses MacroName, the same lists
                    // ComboBox_Profile_Change binds to ComboBox_MacroSwitch. For example, code 0
                    // with selection 1 shows MacroName_2[0].
                    switch (this.ProfileModule.ComboBox_Profile.SelectedIndex)
                    {
                        case 1:
                            content = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_2[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[ButtonNumber]];
                            break;
                        case 2:
                            content = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName_3[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[ButtonNumber]];
                            break;
                        default:
                            content = DataCenter._MainWindow.Device_Mouse_GM51W.DeviceNameData_Show.MacroName[DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[DataCenter._MainWindow.Device_Mouse_GM51W.Profile].ButtonData[ButtonNumber]];
                            break;
                    }
                    break;
            }
            // ElementAt walks the dictionary's enumeration, so button n is labelled through the
            // key of the n-th entry.
            Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = content;
        }

        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        /// <summary>
        /// Moves the selection one item per wheel event whatever the size of Delta: wheel up steps
        /// toward index 0, wheel down toward the last item, and each end stops it. Marking the
        /// event handled keeps it from reaching later handlers such as an enclosing scroll viewer.
        /// </summary>
        private void ComboBox_PollingRateSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            // With no selection (-1), wheel up does nothing and wheel down selects item 0.
            int index_temp = combobox.SelectedIndex;
            int index_max = combobox.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index_temp > 0)
                {
                    combobox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (index_temp < index_max)
                {
                    combobox.SelectedIndex++;
                }
            }
            e.Handled = true;
        }

        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// Uses the same one-step, end-clamped wheel handling as the polling-rate box.
        /// </summary>
        private void ComboBox_LiftSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            int index_temp = combobox.SelectedIndex;
            int index_max = combobox.Items.Count - 1;
            if (e.Delta > 0)
            {
                if (index_temp > 0)
                {
                    combobox.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (index_temp < index_max)
                {
                    combobox.SelectedIndex++;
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

        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            // While bSelf is set the popup is skipped, so the message appears only for changes
            // made while it is clear.
            if (bSelf)
            {
                return;
            }
            DataCenter._MainWindow._content.Text = (string)this.TryFindResource("T_String_LEDAutoSleepModeOn");
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
            {
                return;
            }
            DataCenter._MainWindow._content.Text = (string)this.TryFindResource("T_String_LEDAutoSleepModeOff");
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        //======= Profile Module ========
        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A SelectedIndex of -1, as after the items are cleared, starts no load.
            if (this.ProfileModule.ComboBox_Profile.SelectedIndex >= 0)
            {
                // The loading image is shown here only for a profile not read yet; the worker
                // shows it again in every case.
                if (!DataCenter._MainWindow.Device_Mouse_GM51W.MouseData[this.ProfileModule.ComboBox_Profile.SelectedIndex].Data_Init)
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                }
                // Each selection change starts a fresh ComboBox_Profile_Change thread at highest
                // priority, aborting a still-running one first, so only the latest selection
                // finishes loading. An aborted worker lands in its ThreadAbortException handler
                // and still runs its finally block.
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
        /// Brings the device and the UI in line with the chosen profile. It sends SetProfile only
        /// when the index differs from Profile, binds the macro list, loads the low-battery OSD
        /// settings from the registry and reads the profile from the device the first time it is
        /// shown. It then refreshes the sensor, gear mode and button pages. Profilechange and
        /// ReadFeedbackData stay true and false for the whole run and are reset only when the try
        /// block completes.
        /// </summary>
        private void ComboBox_Profile_Change()
        {
            var _MainWindow = DataCenter._MainWindow;
            Class_Mouse_GM51W Device_Mouse_GM51W = _MainWindow.Device_Mouse_GM51W;
            try
            {
                _MainWindow.ProgramLogMessagePrint("--------------------------------------------------------");
                _MainWindow.ProgramLogMessagePrint("Change Profile " + Device_Mouse_GM51W.Profile);
                // Controls may only be read on the UI thread, so the index is captured through a
                // blocking Invoke.
                int selectedIndex = -1;
                this.Dispatcher.Invoke(new System.Action(() =>
                {
                    _MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                    selectedIndex = ProfileModule.ComboBox_Profile.SelectedIndex;
                }));

                // Only indices 0 to 2 are loaded, matching the three macro name lists chosen
                // below.
                if (selectedIndex >= 0 && selectedIndex < 3)
                {
                    Profilechange = true;
                    ReadFeedbackData = false;
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        CheckBox_MacroRecord.IsChecked = false;
                        Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                    }));

                    // Profile is updated before SetProfile, so every later MouseData[Profile] read
                    // uses the new profile; reselecting the current one sends nothing.
                    if (Device_Mouse_GM51W.Profile != (byte)selectedIndex)
                    {
                        _MainWindow.ProgramLogMessagePrint("Profile change，send Profile  command");
                        Device_Mouse_GM51W.Profile = (byte)selectedIndex;
                        Device_Mouse_GM51W.SetProfile(Device_Mouse_GM51W.Profile);
                    }
                    else
                    {
                        _MainWindow.ProgramLogMessagePrint("Profile not change or first check");
                    }

                    // currentProfile is 1-based, so selection 0 gives 1; it picks both the macro
                    // list and the registry value suffix.
                    int currentProfile = -1;
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        currentProfile = ProfileModule.ComboBox_Profile.SelectedIndex + 1;
                    }));

                    _MainWindow.ProgramLogMessagePrint("Read Low Battery OSD setting");
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        // Clearing ItemsSource first makes the combo box rebind even when the same
                        // list object is assigned again.
                        MacroModule.ComboBox_MacroSwitch.ItemsSource = null;
                        switch (currentProfile)
                        {
                            case 2:
                                MacroModule.ComboBox_MacroSwitch.ItemsSource = Device_Mouse_GM51W.DeviceNameData_Show.MacroName_2;
                                break;
                            case 3:
                                MacroModule.ComboBox_MacroSwitch.ItemsSource = Device_Mouse_GM51W.DeviceNameData_Show.MacroName_3;
                                break;
                            default:
                                MacroModule.ComboBox_MacroSwitch.ItemsSource = Device_Mouse_GM51W.DeviceNameData_Show.MacroName;
                                break;
                        }
                    }));

                    // The key is opened in the 64-bit registry view under the local machine hive;
                    // a missing key yields null, and the OSD box is then unchecked.
                    string lowBatteryPath = @"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL Center\Component\Gaming Gear\Data\0x0D5C";
                    using (RegistryKey resgistryPath = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(lowBatteryPath))
                    {
                        if (resgistryPath != null && currentProfile >= 1 && currentProfile <= 3)
                        {
                            // Value names carry the profile number, e.g. OSDOnOff_2 and Alpha_2
                            // for profile 2; a missing value gives null, which leaves its time box
                            // empty.
                            string osdOnOff = resgistryPath.GetValue($"OSDOnOff_{currentProfile}")?.ToString();
                            string showtime10 = resgistryPath.GetValue($"Time_10_{currentProfile}")?.ToString();
                            string showtime20 = resgistryPath.GetValue($"Time_20_{currentProfile}")?.ToString();
                            string showtime30 = resgistryPath.GetValue($"Time_30_{currentProfile}")?.ToString();
                            string alphaValueString = resgistryPath.GetValue($"Alpha_{currentProfile}")?.ToString();
                            // Alpha is stored as 0–255 and shown as a percentage: 128 gives
                            // round(50.2) = 50 and 255 gives 100, while a missing or non-numeric
                            // value counts as 0.
                            if (!int.TryParse(alphaValueString, out int alphaValue))
                            {
                                alphaValue = 0;
                            }
                            double opacityValue = Math.Round(alphaValue / 255.0 * 100.0);
                            Dispatcher.Invoke(new System.Action(() =>
                            {
                                Timebox_10.Text = showtime10;
                                Timebox_20.Text = showtime20;
                                Timebox_30.Text = showtime30;
                                Slider_OSD_Opacity.Value = opacityValue;
                                // The box is ticked only when the stored text is exactly "True".
                                CheckBox_LowbatteryOSD.IsChecked = (osdOnOff == "True");
                            }));
                        }
                        else
                        {
                            Dispatcher.Invoke(() => CheckBox_LowbatteryOSD.IsChecked = false);
                        }
                    }

                    _MainWindow.ProgramLogMessagePrint("Finish");
                    // The blocking Invoke above has already put the registry values into the
                    // controls before SaveLowBatteryOSD runs.
                    this.SaveLowBatteryOSD();
                    // While bReset is set, nothing is read from or written to the device here, and
                    // only the UI refresh below runs.
                    if (!this.bReset)
                    {
                        // Data_Init is set only after LoadDataFromDevice returns, so an abort or
                        // error during the read leaves the profile to be read again on the next
                        // selection.
                        if (!Device_Mouse_GM51W.MouseData[Device_Mouse_GM51W.Profile].Data_Init)
                        {
                            _MainWindow.ProgramLogMessagePrint("Current Profile is not initialized, read data from the device");
                            this.LoadDataFromDevice();
                            _MainWindow.ProgramLogMessagePrint("Init Finish");
                            Device_Mouse_GM51W.MouseData[Device_Mouse_GM51W.Profile].Data_Init = true;
                        }
                        else
                        {
                            _MainWindow.ProgramLogMessagePrint("Current Profile has been initialized");
                            // On the dongle connection, an already-read profile still has its
                            // polling rate written. The dongle is disconnected and Remotecontrol
                            // is cleared before EnableRemoteControl. The stored PollingRate is
                            // then sent with the second argument true, and the dongle is
                            // reconnected.
                            if (_MainWindow.MouseType == MainWindow.EnumMouseType.GM51W_Dongle)
                            {
                                _MainWindow.ProgramLogMessagePrint("Read Polling Rate data from the device and write the data to Dongle");
                                Device_Mouse_GM51W.SetDongleDisConnect();
                                Device_Mouse_GM51W.Remotecontrol = false;
                                Device_Mouse_GM51W.EnableRemoteControl();
                                Device_Mouse_GM51W.SetPollingRate(Device_Mouse_GM51W.MouseData[Device_Mouse_GM51W.Profile].PollingRate, true);
                                Device_Mouse_GM51W.SetDongleConnect();
                                _MainWindow.ProgramLogMessagePrint("Finish");
                            }
                        }
                    }

                    _MainWindow.ProgramLogMessagePrint("Set the Sensor page UI...");
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        UILoadDataFromProfile();
                    }));
                    _MainWindow.ProgramLogMessagePrint("Finish");

                    _MainWindow.ProgramLogMessagePrint("Set the Gear Mode page UI...");
                    // GearMode is read on this thread and passed into the UI action; 1 and 2 pick
                    // their own controls, and any other value picks Mode3.
                    int value_GearMode = Device_Mouse_GM51W.MouseData[Device_Mouse_GM51W.Profile].GearMode;
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        System.Windows.Controls.Primitives.ToggleButton button = value_GearMode == 1 ? UI_GearMode_Mode1_Button : value_GearMode == 2 ? UI_GearMode_Mode2_Button : UI_GearMode_Mode3_Button;
                        Border line = value_GearMode == 1 ? UI_GearMode_Mode1_Line : value_GearMode == 2 ? UI_GearMode_Mode2_Line : UI_GearMode_Mode3_Line;
                        // Setting IsChecked to true on a button that is already checked raises no
                        // Checked event, so in that case the focus brush is applied to the line
                        // and the label here.
                        if (button.IsChecked != true)
                        {
                            button.IsChecked = true;
                        }
                        else
                        {
                            SolidColorBrush color_gearmode_active = TryFindResource("Color_GG_GearModeMode_ToggleButton_Foreground_Focus") as SolidColorBrush;
                            line.Background = color_gearmode_active;
                            button.Foreground = color_gearmode_active;
                        }
                        // Angle snap is enabled only for gear modes 1 and 2, and any other mode
                        // greys it out.
                        bool isModeEnabled = (value_GearMode == 1 || value_GearMode == 2);
                        this.Textbolck_AngleSnap.Style = (Style)this.TryFindResource(isModeEnabled ? "Gaming_Style_Sensor" : "Gaming_Style_Sensor_Disable");
                        this.CheckBox_AngleSnap.IsEnabled = isModeEnabled;
                    }));
                    _MainWindow.ProgramLogMessagePrint("Finish");


                    _MainWindow.ProgramLogMessagePrint("Set the Button page UI...");
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        // The button page always reopens on the first button, and its data is
                        // loaded for code 176.
                        RadioButton_ButtonSetting1.IsChecked = true;
                        UILoadDataFromProfile_Button(176);
                    }));
                    _MainWindow.ProgramLogMessagePrint("Finish");
                    // These flags are restored only on this path, after every page has been
                    // refreshed.
                    ReadFeedbackData = true;
                    Profilechange = false;
                }
            }
            catch (ThreadAbortException)
            {
                // An abort caused by a newer selection is only logged here, and the finally block
                // still runs.
                _MainWindow.ProgramLogMessagePrint("ComboBox_Profile_Change Thread Abort");
            }
            catch (Exception err)
            {
                _MainWindow.ErrorLogMessagePrint($"\n\n\t[ ERROR ]\n\tFunction : ComboBox_Profile_Change\n\tInnerException : {err.InnerException}\n\tSource : {err.Source}\n\tMessage : {err.Message}\n");
            }
            finally
            {
                Dispatcher.Invoke(new System.Action(() =>
                {
                    // The loading image stays up while Thread_Reset is alive; otherwise it is
                    // hidden, even after an error or abort.
                    if (Thread_Reset is null || !Thread_Reset.IsAlive)
                    {
                        _MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }
                }));
                _MainWindow.ProgramLogMessagePrint("--------------------------------------------------------");
            }
        }
    }
}
