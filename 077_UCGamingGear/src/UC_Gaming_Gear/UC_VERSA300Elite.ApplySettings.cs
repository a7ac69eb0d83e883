/*
 * Pushes the button assignments and recorded macro edited in this control onto the VERSA 300
 * Elite, and handles a few small UI events. ApplyButton and ApplyMacro share one sequence. They
 * first check the dongle connection, then call CheckButtonL to require a left-button assignment.
 * They then wrap the device writes in EnableRemoteControl and DisableRemoteControl, with Save
 * called in between. Both read and write the current profile's MouseData arrays: ButtonData_Temp
 * holds pending edits, ButtonData holds committed codes, and ButtonData_CurrentMacro tracks which
 * slot has a macro bound. They reach controls only through the Dispatcher, while device calls and
 * Thread.Sleep run on the calling thread.
 */
using HidSharp;
using Microsoft.Win32;
using RawInput_dll;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace UC_Gaming_Gear
{
    public partial class UC_VERSA300Elite : UserControl
    {
        /// <summary>
        /// Commits the eight pending slot codes and writes each one to the device. Function codes
        /// go through SetButton and macro codes through SetMacroIndex, then the device is saved. If
        /// any step throws, the catch below unlocks the popup and logs the exception's message,
        /// source and inner exception.
        /// </summary>
        private void ApplyButton()  //Apply按鈕指派設定
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply");
                
                // Only the dongle model gets a connection check. On disconnect, nothing is sent:
                // the main canvas is cleared, DeviceType becomes Error and a replug prompt is
                // shown in place of the firmware-update buttons.
                if((DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle) && !DataCenter._MainWindow.Device_Mouse_VERSA300Elite.checkDeviceConnect()) //Check Device Connect --Dongle--
                {
                    DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow._content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                        DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.ProgramLogMessagePrint("VERSA 300 ELITE DisConnect");
                    }));
                }
                else
                {
                    bool checkL = false;
                    // CheckButtonL touches controls, so it runs through the Dispatcher. Invoke is
                    // synchronous, so checkL holds the real result before the test below.
                    this.Dispatcher.Invoke(new Action(() => { checkL = CheckButtonL(); }));
                    // When the left-button rule fails, no device write happens, but the labels are
                    // still refreshed below from the unchanged ButtonData.
                    if (checkL)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();
                        // Gives the device 100 ms after entering remote control before the first
                        // write.
                        Thread.Sleep(100);
                        for (int i = 0; i < 8; i++)
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_Temp[i];

                            // Code classes: 0xB0–0xB5 mouse buttons, 0xF0–0xF6 media keys,
                            // 0xE8/0xE9 wheel up/down, 0xEA/0xEB DPI cycle, 0xFF disabled,
                            // 0x00–0x1D one of 30 macro slots (matching the 30 rows of MacroData).
                            // A code in none of these classes gets no write for that slot.
                            bool isMouseButton = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] >= 0xB0 &&
                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] <= 0xB5);
                            bool isMediaButton = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] >= 0xF0 &&
                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] <= 0xF6);
                            bool isWheelUpDown = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] == 0xE8 ||
                                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] == 0xE9);
                            bool isPrecisionPointerSpeed = ((DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] == 0xEA) ||
                                            (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] == 0xEb));
                            bool isMacro = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] >= 0x00 && DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] <= 0x1D);
                            bool isDisable = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] == 0xFF);

                            // ButtonData_CurrentMacro[i] is 0xFF when no macro is bound to slot i.
                            // Any bound macro is disabled before the slot is rewritten, even if
                            // the new code is the same macro, so a slot never keeps a stale macro
                            // after its code changes. ButtonRealCode[i] is the device-side code
                            // addressed for slot i.
                            if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_CurrentMacro[i] != 0xFF)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DisableMacro(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonRealCode[i]);
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_CurrentMacro[i] = 0xFF;
                            }

                            // Function codes are tested before the macro range, so one write per
                            // slot is chosen. A plain function replaces the macro that was just
                            // disabled above.
                            if (isMouseButton || isWheelUpDown || isPrecisionPointerSpeed || isDisable || isMediaButton)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetButton(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i]);
                            }
                            else if (isMacro)
                            {
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonRealCode[i]);
                                // Records the macro now bound, so the next apply knows to disable
                                // it first.
                                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i];
                            }
                        }
                        // Save is called while remote control is still on; DisableRemoteControl
                        // comes last.
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Save();
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DisableRemoteControl();
                    }

                    // Runs whether or not the left-button check passed, so the loading image is
                    // always hidden on this path.
                    Thread.Sleep(100);
                    DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply Finish");
                    // InvokeAsync does not wait for the UI refresh. UIButtonStringChange reads
                    // ButtonData, so the labels show either the committed codes or, after a
                    // rejection, the restored ones.
                    this.Dispatcher.InvokeAsync(new Action(() =>
                    {
                        UIButtonStringChange();
                        Canvas_PopContent.IsEnabled = true;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }

            }
            catch (Exception ex)
            {
                // Unlocks the popup content and hides the loading image, so a device or UI
                // exception does not leave the control disabled.
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }));
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyButton" +
                "\n\tInnerException : " + ex.InnerException +
                "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }//ApplyButton

        /// <summary>
        /// Subtracts the wheel delta from the current vertical offset. For example, offset 300 with
        /// Delta 120 (wheel up) scrolls to 180, and Delta −120 scrolls to 420.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e) //ScrollViewer Wheel
        {
            double val = ((MouseWheelEventArgs)e).Delta;
            var hoffset = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(hoffset - val);
        }

        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            // Highlights the "ms" text while the delay-time option is selected; the Unchecked
            // handler below restores the normal style.
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_Unchecked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        /// <summary>
        /// Requires some slot to be left button (0xB0) anywhere in ButtonData_Temp. The rejection
        /// message is T_String_NeedbuttonL. On the first load the check is skipped and true is
        /// returned without copying anything.
        /// </summary>
        private bool CheckButtonL()
        {
            // The first else binds to the inner if (no left button), and the second else binds to
            // the firstload test.
            if (!firstload)
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_Temp.Contains((byte)0xB0))
                {
                    // On success, ButtonData is updated from the pending codes right away, so
                    // callers see the committed values.
                    for (int i = 0; i < 8; i++)
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_Temp[i];
                    return true;
                }
                else
                {
                    // On failure, shows the message and resets the slot-1 editor to its second
                    // action option with the first mouse button selected.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        radioButton_Checked.IsChecked = true;
                        DataCenter._MainWindow._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 0;
                    }));

                    // Throws away the pending edits by copying the committed codes back. A
                    // rejected apply therefore reverts all eight slots, not only the offending
                    // one.
                    for (int i = 0; i < 8; i++)
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[i];
                    return false;
                }
            else
                return true;
        }

        /// <summary>
        /// Writes the recorded macro to the button chosen by ButtonNumber. It uses the same
        /// connection check, left-button rule and remote-control bracket as ApplyButton. After the
        /// write it closes the macro editor and restores the button view.
        /// </summary>
        private void ApplyMacro() //Macro Apply
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply");

                if ((DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_Dongle) && !DataCenter._MainWindow.Device_Mouse_VERSA300Elite.checkDeviceConnect()) //Check Device Connect
                {
                    DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow._content_FWUpdate.Text = TryFindResource("T_String_CheckDeviceStatus") as string;
                        DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.ProgramLogMessagePrint("VERSA 300 ELITE DisConnect");
                    }));
                    // The early return skips the trailing sleep, unlock block and finish log. The
                    // disconnect block above hides the loading image itself.
                    return;
                }
                else
                {
                    if (CheckButtonL())
                    {
                        // Maps ButtonNumber to a slot index: 0xEA→5, 0xE8→6, 0xE9→7, and otherwise
                        // ButtonNumber % 0xB0. For example, 0xB3 gives 3 and 0xB0 gives 0.
                        byte index = 0;
                        if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber == 0xEA)
                            index = 0x05;
                        else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber == 0xE8)
                            index = 0x06;
                        else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber == 0xE9)
                            index = 0x07;
                        else
                            index = (byte)(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber % 0xB0);

                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.EnableRemoteControl();

                        // Same rule as ApplyButton: a macro already bound to this slot is disabled
                        // before the new one is written. Here DisableMacro is passed ButtonNumber
                        // rather than ButtonRealCode.
                        if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_CurrentMacro[index] != 0xFF)
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DisableMacro(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber);
                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_CurrentMacro[index] = 0xFF;
                        }

                        // Builds the macro buffers on the UI thread, because
                        // VERSA300Elite_MacroData looks up a localized string through
                        // TryFindResource.
                        this.Dispatcher.Invoke(new Action(() => { VERSA300Elite_MacroData(); }));

                        // Order matters: the target button is set as a macro first, then the step
                        // data is sent, then everything is saved.
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.ButtonNumber);
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.SetMacroData();
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Save();
                        // Records the slot's ButtonData code as its bound macro. GetButtonData is
                        // then called before remote control is turned off.
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData_CurrentMacro[index] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[index];
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GetButtonData();

                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DisableRemoteControl();

                        // Closes the macro editor: it restores ProfileModule's z-index from
                        // Zindex_temp and swaps Macro_Apply back to Button_Apply. It also shows
                        // MacroModule and refreshes the labels.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            UIButtonStringChange();
                            MacroModule.Visibility = Visibility.Visible;
                            Canvas_MacroSetting.Visibility = Visibility.Hidden;
                            MacroSettingBorder.Visibility = Visibility.Hidden;
                            ProfileModule.SetValue(Panel.ZIndexProperty, Zindex_temp);
                            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                            Macro_Apply.Visibility = Visibility.Hidden;
                            Button_Apply.Visibility = Visibility.Visible;
                        }));
                    }
                    else
                    {
                        // On rejection, the editor closes the same way, but the labels and
                        // MacroModule are left unchanged and the loading image is hidden here.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            Canvas_MacroSetting.Visibility = Visibility.Hidden;
                            MacroSettingBorder.Visibility = Visibility.Hidden;
                            ProfileModule.SetValue(Panel.ZIndexProperty, Zindex_temp);
                            CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                            Macro_Apply.Visibility = Visibility.Hidden;
                            Button_Apply.Visibility = Visibility.Visible;
                            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        }));
                    }
                }

                // Macro_Apply is re-enabled both here and in the catch, so the button is usable
                // again after success, rejection or an exception.
                Thread.Sleep(100);
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    Macro_Apply.IsEnabled = true;
                }));
                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply Finish");
            }
            catch (Exception ex)
            {
                this.Dispatcher.InvokeAsync(new Action(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    Macro_Apply.IsEnabled = true;
                }));
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyMacro" +
                "\n\tInnerException : " + ex.InnerException +
                "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }//ApplyMacro

        /// <summary>
        /// Packs HookHandle.Mouse_MacroAllStepList into MacroData: 30 rows of 40 bytes, each row
        /// holding 10 steps of 4 bytes laid out as [HID code, press/release flag, delay low, delay
        /// high]. Step numbers are 1-based. Step n lands in row (n−1)/10 at offset (n−1)%10*4, so
        /// step 13 goes to row 1, offset 8.
        /// </summary>
        private void VERSA300Elite_MacroData()
        {
            // Zeroes all 30 rows first, so bytes from a longer earlier macro do not survive.
            for (int i = 0; i < 30; i++)
                Array.Clear(DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[i], 0, 40);

            // The step count is cast to byte and wraps above 255.
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite.GM51WMacroLength = (byte)HookHandle.Mouse_MacroAllStepList.Count;
            foreach (HookHandle.MacroOneStep macrostep in HookHandle.Mouse_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[(macrostep.index - 1) / 10][(macrostep.index - 1) % 10 * 4] = macrostep.MouseHIDCode;
                // The flag byte is 0x3C when the step's instruction text contains the localized
                // "Press" string, and 0x5C otherwise.
                if (macrostep.instruction.IndexOf(TryFindResource("T_String_Press") as string) > -1)
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[(macrostep.index - 1) / 10][1 + (macrostep.index - 1) % 10 * 4] = 0x3C;
                else
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[(macrostep.index - 1) / 10][1 + (macrostep.index - 1) % 10 * 4] = 0x5C;

                // The delay comes from the step's two bytes. Zero is raised to 1, values are
                // capped at 16000, and the result is doubled, giving 2..32000, which fits two
                // bytes. For example, high 0x01 and low 0x2C give 300, then 600, stored as low 88
                // (0x58) and high 2.
                int delay = macrostep.delayHighByte * 256 + macrostep.delayLowByte;
                if (delay == 0)
                    delay = 1;

                if (delay >= 16000)
                    delay = 16000;
                delay = delay * 2;

                // A step's delay is written into the previous step's delay bytes (index−2), so
                // each gap sits after the step it follows. Step 1's delay is dropped, and the last
                // step's delay bytes stay zero.
                if (macrostep.index > 1)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[(macrostep.index - 2) / 10][2 + (macrostep.index - 2) % 10 * 4] = (byte)(delay % 256);
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MacroData[(macrostep.index - 2) / 10][3 + (macrostep.index - 2) % 10 * 4] = (byte)(delay / 256);
                }
            }
        }//VERSA300Elite_MacroData()

        /// <summary>
        /// Refreshes all eight slot labels from the committed ButtonData.
        /// </summary>
        private void UIButtonStringChange()  //UI上Button功能顯示文字
        {
            for (int i = 0; i < 8; i++)
                ButtonSetting_ChangeButtonString(i);
        }//UIButtonStringChange()

        /// <summary>
        /// Turns a slot's code into display text. Known function codes map to localized strings.
        /// Any other code is used as an index into MacroName, so macro codes 0x00–0x1D show their
        /// macro's name. The text goes to the ButtonNumber-th key of Dict_RadioToPath, so that
        /// dictionary's enumeration order must match slot order.
        /// </summary>
        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            string RAWFunctionKey = "";
            byte macro = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[ButtonNumber];
            switch (macro)
            {
                case 0xB0: RAWFunctionKey = TryFindResource("T_String_ButtonL") as string; break;
                case 0xB1: RAWFunctionKey = TryFindResource("T_String_ButtonR") as string; break;
                case 0xB2: RAWFunctionKey = TryFindResource("T_String_ButtonM") as string; break;
                case 0xB3: RAWFunctionKey = TryFindResource("T_String_Backward") as string; break;
                case 0xB4: RAWFunctionKey = TryFindResource("T_String_Forward") as string; break;
                case 0xFF: RAWFunctionKey = TryFindResource("T_String_Disable") as string; break;
                case 0xF0: RAWFunctionKey = TryFindResource("T_String_PlayPause") as string; break;
                case 0xF1: RAWFunctionKey = TryFindResource("T_String_Stop") as string; break;
                case 0xF2: RAWFunctionKey = TryFindResource("T_String_PreTrack") as string; break;
                case 0xF3: RAWFunctionKey = TryFindResource("T_String_NextTrack") as string; break;
                case 0xF4: RAWFunctionKey = TryFindResource("T_String_Mute") as string; break;
                case 0xF5: RAWFunctionKey = TryFindResource("T_String_VolumeDown") as string; break;
                case 0xF6: RAWFunctionKey = TryFindResource("T_String_VolumeUp") as string; break;
                case 0xE8: RAWFunctionKey = TryFindResource("T_String_ScrollUp") as string; break;
                case 0xE9: RAWFunctionKey = TryFindResource("T_String_ScrollDown") as string; break;
                case 0xEA: RAWFunctionKey = TryFindResource("T_String_CycleDPIlevelPlus") as string; break;
                case 0xEB: RAWFunctionKey = TryFindResource("T_String_CycleDPIlevelMinus") as string; break;
                default: RAWFunctionKey = DataCenter._MainWindow.Device_Mouse_VERSA300Elite.DeviceNameData_Show.MacroName[DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA300Elite.Profile].ButtonData[ButtonNumber]]; break;
            }
            Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = RAWFunctionKey;
        }

        private void ComboBox_PollingRateSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e) //Polling Rate
        {
        }//ComboBox_PollingRateSwitch_SelectionChanged

        /// <summary>
        /// Wheel up selects the previous item and wheel down the next, clamped at both ends. For
        /// example, with 4 items, index 3 plus wheel down stays at 3. Setting Handled stops the
        /// wheel event from also reaching the enclosing controls.
        /// </summary>
        private void ComboBox_PollingRateSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox cbx = sender as ComboBox;
            int selectedIndex = cbx.SelectedIndex;
            int itemsCount = cbx.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (selectedIndex > 0)
                {
                    cbx.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (selectedIndex < itemsCount)
                {
                    cbx.SelectedIndex++;
                }
            }
            e.Handled = true;
        }//ComboBox_PollingRateSwitch_PreviewMouseWheel

        private void ComboBox_LiftSwitch_SelectionChanged(object sender, SelectionChangedEventArgs e)   //Lift Switch
        {
        }//ComboBox_LiftSwitch_SelectionChanged

        /// <summary>
        /// Same clamped wheel stepping as the polling-rate combo box; the event is marked handled
        /// so it goes no further.
        /// </summary>
        private void ComboBox_LiftSwitch_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ComboBox cbx = sender as ComboBox;
            int selectedIndex = cbx.SelectedIndex;
            int itemsCount = cbx.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (selectedIndex > 0)
                {
                    cbx.SelectedIndex--;
                }
            }
            else if (e.Delta < 0)
            {
                if (selectedIndex < itemsCount)
                {
                    cbx.SelectedIndex++;
                }
            }
            e.Handled = true;
        }//ComboBox_LiftSwitch_PreviewMouseWheel

        private void CheckBox_AngleSnap_Checked(object sender, RoutedEventArgs e)  //Angle Snap
        {
        }//CheckBox_AngleSnap_Checked

        private void CheckBox_AngleSnap_Unchecked(object sender, RoutedEventArgs e)  //Angle Snap
        {
        }//CheckBox_AngleSnap_Unchecked

        /// <summary>
        /// While bSelf is true the check change shows no popup. Otherwise the LED auto-sleep notice
        /// is shown.
        /// </summary>
        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e) //LED Auto Sleep Mode
        {
            if (bSelf == true)
                return;
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }//CheckBox_LEDSleepMode_Checked

        /// <summary>
        /// Same bSelf guard as the Checked handler, showing the "off" notice instead.
        /// </summary>
        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e) //LED Auto Sleep Mode
        {
            if (bSelf == true)
                return;
            DataCenter._MainWindow._content.Text = TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }//CheckBox_LEDSleepMode_Unchecked

        //---------------------------------------------------------------------------------------

        private void ComboBox_Profile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // GetSelectedIndex below 0 means no profile, and nothing happens. The loading image is
            // shown only when the chosen profile's Data_Init is false.
            if (ProfileModule.GetSelectedIndex() >= 0)
            {
                if (!DataCenter._MainWindow.Device_Mouse_VERSA300Elite.MouseData[ProfileModule.GetSelectedIndex()].Data_Init)
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

                // ComboBox_Profile_Change runs on its own highest-priority thread, so the
                // selection handler returns at once.
                if (Thread_Profile == null)
                {
                    Thread_Profile = new Thread(ComboBox_Profile_Change);
                    Thread_Profile.Priority = ThreadPriority.Highest;
                    Thread_Profile.Start();
                }
                else
                {
                    // A still-running load for an earlier selection is aborted before a new thread
                    // starts, so only the latest selection's load goes on.
                    if (Thread_Profile.IsAlive)
                        Thread_Profile.Abort();
                    Thread_Profile = null;
                    Thread_Profile = new Thread(ComboBox_Profile_Change);
                    Thread_Profile.Priority = ThreadPriority.Highest;
                    Thread_Profile.Start();
                }
            }
        }//ComboBox_Profile_SelectionChanged
    }
}
