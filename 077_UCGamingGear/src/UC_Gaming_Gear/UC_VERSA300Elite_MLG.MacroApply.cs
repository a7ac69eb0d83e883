/*
 * Drives the macro editor and the button-assignment apply flow for the VERSA 300 Elite MLG
 * control. Opening the editor loads the selected macro from the device into two shared HookHandle
 * lists: a flat string list with four entries per step, and a step list rebuilt from it that the
 * ListView shows. The row buttons edit the flat list and then rebuild the step list. Applying the
 * button layout or a macro runs on a worker thread that brackets device writes between
 * EnableRemoteControl and DisableRemoteControl and sends UI work through the Dispatcher. Apart
 * from the disconnect path, the UI is re-enabled when the work finishes or an exception is caught.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO.Ports;
using System.Windows.Input;
using System.Windows.Threading;
using System.Linq;
using System.Security.Cryptography;
namespace UC_Gaming_Gear
{
    public partial class UC_VERSA300Elite_MLG : System.Windows.Controls.UserControl
    {
        #region Macro Editor
        /// <summary>
        /// Switches the control into macro-edit mode and fills it with the macro stored on the
        /// device for the slot chosen in MacroModule. UI work goes through Dispatcher.Invoke, so
        /// the method can run off the UI thread. The device read comes after the lists are cleared
        /// and bound, and ShowMacro runs only after remote control is released.
        /// </summary>
        private void Macro_Editor_Click_Event()
        {
            // UI platform 2 gets a white editor background; other platforms keep their current
            // background.
            if (DataCenter.PlatformInfo.UI_Platform == 2)
            {
                Dispatcher.Invoke((Action)(() =>
                {
                    this.Canvas_MacroSetting.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                }));
            }

            Dispatcher.Invoke((Action)(() =>
            {
                // Both shared lists are emptied before the device macro is loaded, so steps from a
                // previously edited macro do not carry over.
                HookHandle.Mouse_MacroAllStepList.Clear();//macro list
                HookHandle.Mouse_myStringLists.Clear();
                Macro_Apply.Visibility = Visibility.Visible;
                Button_Apply.Visibility = Visibility.Hidden;
                MacroModule.Visibility = Visibility.Hidden;
                Button_Default.Visibility = Visibility.Hidden;
                Button_Clear.Visibility = Visibility.Visible;
                Canvas_MacroSetting.Visibility = Visibility.Visible;
                MacroSettingBorder.Visibility = Visibility.Visible;
                // The profile panel's Z-order is saved in Zindex_temp and set to -1 so the editor
                // canvas sits above it. ApplyMacro restores it from Zindex_temp when the editor
                // closes, so these two places must stay in step.
                Zindex_temp = Panel.GetZIndex(ProfileModule);
                Panel.SetZIndex(ProfileModule,-1);
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                RadioButton_RecordDelayTime.IsChecked = true;
                // The ListView is bound to the step list itself; the row-edit handlers rebuild
                // that same list instead of rebinding.
                ListView_MacroSetting.ItemsSource = HookHandle.Mouse_MacroAllStepList;
            }));

            byte index = 0;
            // The selected slot is read on the UI thread and cast to a byte before it is passed to
            // GetMacro.
            Dispatcher.Invoke((Action)(() =>
            {
                index = (byte)MacroModule.GetSelectedIndex();
            }));

            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();

            //Get Macro Profile Data
            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetMacro(index);

            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DisableRemoteControl();

            ShowMacro();

            // The loading popup is hidden only after ShowMacro returns, so if it is showing it
            // stays up for the whole device read.
            this.Dispatcher.Invoke((Action)(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
            }));
        }

        private void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// The wheel handler is attached with handledEventsToo set to true, so MyMouseWheelH still
        /// runs when the ListView has already marked the wheel event handled.
        /// </summary>
        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(this.MyMouseWheelH), true);
        }
        #endregion

        #region Universal
        /// <summary>
        /// Blocks the UI thread for 200 ms on every selection change before returning.
        /// </summary>
        private void ListView_MacroSetting_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Thread.Sleep(200);
        }

        /// <summary>
        /// Moves the selected macro step up one row by swapping its instruction, delay and HID code
        /// (offsets 1 to 3 of its four-string block in Mouse_myStringLists) with the row above. The
        /// index string at offset 0 is not swapped, so step numbers stay in order. For example,
        /// with row 2 selected, entries 5–7 swap with 9–11 and the selection moves to row 1. With
        /// no selection (-1) nothing happens; the top row only keeps focus.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            int tIndex = ListView_MacroSetting.SelectedIndex;

            //選擇位置非最上層
            if (tIndex >= 1)
            {
                // A scratch step holds the upper row's values while the lower row overwrites them.
                // int.Parse and byte.Parse throw if the stored strings are not numeric.
                HookHandle.MacroOneStep macroOneStep_temp = new HookHandle.MacroOneStep(0);

                //移動設定值交換
                macroOneStep_temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(tIndex - 1) * 4 + 2]);
                macroOneStep_temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(tIndex - 1) * 4 + 3]);
                macroOneStep_temp.instruction = HookHandle.Mouse_myStringLists[(tIndex - 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(tIndex - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[tIndex * 4 + 2];
                HookHandle.Mouse_myStringLists[(tIndex - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[tIndex * 4 + 3];
                HookHandle.Mouse_myStringLists[(tIndex - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[tIndex * 4 + 1];

                HookHandle.Mouse_myStringLists[tIndex * 4 + 2] = macroOneStep_temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[tIndex * 4 + 3] = macroOneStep_temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[tIndex * 4 + 1] = macroOneStep_temp.instruction;

                //更新Macro Editor 表格
                HookHandle.Mouse_MacroAllStepList.Clear();//macro list
                // The visible step list is rebuilt from scratch with one MacroOneStep per four
                // strings: offset 0 is the index, 1 the instruction, 2 the delay and 3 the HID
                // code. The down and delete handlers repeat the same rebuild, so any change to
                // this layout must be made in all three.
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep macroOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(macroOneStep);
                    macroOneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    macroOneStep.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    macroOneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    macroOneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(macroOneStep);
                }

                // UpdateLayout forces container generation so that ContainerFromIndex can return
                // the new row's ListViewItem before it is focused. The null-conditional call skips
                // the focus if no container exists.
                ListView_MacroSetting.SelectedIndex = tIndex - 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();

            }
            //最上層選擇時保持焦點
            else if (ListView_MacroSetting.SelectedIndex == 0)
            {
                ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0)).Focus();
            }
        }

        /// <summary>
        /// Mirror of Button_UpLine_Click: swaps offsets 1 to 3 of the selected step with the next
        /// step and moves the selection down. The guard allows rows 0 through count-2. With 3 steps
        /// (12 strings), rows 0 and 1 can move, while row 2 falls to the else branch, which only
        /// refocuses the last row.
        /// </summary>
        private void Button_DownLine_Click(object sender, RoutedEventArgs e)
        {
            int tIndex = ListView_MacroSetting.SelectedIndex;

            if (tIndex >= 0 && tIndex < (HookHandle.Mouse_myStringLists.Count / 4) - 1)
            {
                HookHandle.MacroOneStep macroOneStep_temp = new HookHandle.MacroOneStep(0);

                //移動設定值交換
                macroOneStep_temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(tIndex + 1) * 4 + 2]);
                macroOneStep_temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(tIndex + 1) * 4 + 3]);
                macroOneStep_temp.instruction = HookHandle.Mouse_myStringLists[(tIndex + 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(tIndex + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[tIndex * 4 + 2];
                HookHandle.Mouse_myStringLists[(tIndex + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[tIndex * 4 + 3];
                HookHandle.Mouse_myStringLists[(tIndex + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[tIndex * 4 + 1];

                HookHandle.Mouse_myStringLists[tIndex * 4 + 2] = macroOneStep_temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[tIndex * 4 + 3] = macroOneStep_temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[tIndex * 4 + 1] = macroOneStep_temp.instruction;
                //更新Macro Editor 表格
                HookHandle.Mouse_MacroAllStepList.Clear();//macro list
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep macroOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(macroOneStep);
                    macroOneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    macroOneStep.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    macroOneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    macroOneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(macroOneStep);
                }

                ListView_MacroSetting.SelectedIndex = tIndex + 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();


            }
            else if ((ListView_MacroSetting.SelectedIndex >= 0) && (ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1))
            {
                ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1)).Focus();
            }

        }

        /// <summary>
        /// Deletes the selected step by shifting each later step's instruction, delay and HID code
        /// back one block and then removing the last four strings. The offset-0 index strings
        /// therefore keep running 0, 1, 2… without renumbering. RemoveIndex is the source offset;
        /// once the deleted row is passed, it runs one block ahead of i.
        /// </summary>
        private void Button_DeleteLine_Click(object sender, RoutedEventArgs e)
        {
            int tIndex = ListView_MacroSetting.SelectedIndex;

            if (tIndex >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();//macro list

                // _DataCount is taken before any removal. The four RemoveAt calls go from the
                // highest position down, so no removal shifts the next target.
                int _DataCount = HookHandle.Mouse_myStringLists.Count;

                int RemoveIndex = 0;
                int index = 0;

                // Worked example: three steps (12 strings), row 1 selected. At i=0, block 0 is
                // copied onto itself. At i=4, i matches tIndex*4, so RemoveIndex jumps to 8 and
                // block 2 is copied into block 1. The loop stops at i=8. Strings 11 down to 8 are
                // then removed, leaving the old rows 0 and 2 numbered 0 and 1.
                for (int i = 0; i < (HookHandle.Mouse_myStringLists.Count - 4); i += 4)
                {
                    //選擇的Index大於此行Index的偏移量+1
                    if (i == tIndex * 4)
                    {
                        RemoveIndex += 4;
                    }
                    HookHandle.Mouse_myStringLists[i + 1] = HookHandle.Mouse_myStringLists[RemoveIndex + 1];
                    HookHandle.Mouse_myStringLists[i + 2] = HookHandle.Mouse_myStringLists[RemoveIndex + 2];
                    HookHandle.Mouse_myStringLists[i + 3] = HookHandle.Mouse_myStringLists[RemoveIndex + 3];
                    RemoveIndex += 4;
                    index++;
                }

                //刪除最後四設定值
                HookHandle.Mouse_myStringLists.RemoveAt(_DataCount - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(_DataCount - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(_DataCount - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(_DataCount - 4);

                //更新Macro Editor 表格
                for (int i = 0; i < HookHandle.Mouse_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep macroOneStep = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(macroOneStep);
                    macroOneStep._delaytime = int.Parse(HookHandle.Mouse_myStringLists[i + 2]);
                    macroOneStep.index = int.Parse(HookHandle.Mouse_myStringLists[i]);
                    macroOneStep.instruction = HookHandle.Mouse_myStringLists[i + 1];
                    macroOneStep.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(macroOneStep);
                }

                // Reselecting the same position highlights the step that moved into the deleted
                // row's place. When the last row was deleted, that position no longer exists. If
                // the ListView then reports -1, the else branch selects the new last row; with an
                // empty list it stays at -1 and nothing is focused.
                ListView_MacroSetting.SelectedIndex = tIndex;

                //設定選取位置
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
        /// Disables the popup content and the macro Apply button, shows the loading image, runs
        /// Button_Back_Click on the UI thread, then starts ApplyMacro on a new worker thread, which
        /// re-enables them. A previous macro thread that is still alive is aborted before the new
        /// one starts.
        /// </summary>
        private void Button_MacroApply_Click(object sender, RoutedEventArgs e)
        {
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
        /// Same pattern for the button layout: ApplyButton runs on Thread_Button, and an earlier
        /// apply that is still running is aborted first. Canvas_PopContent stays disabled until
        /// ApplyButton re-enables it.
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

        /// <summary>
        /// Writes the pending button assignments of the current profile to the mouse. It runs on a
        /// worker thread, so its UI changes are made through a Dispatcher.
        /// </summary>
        private void ApplyButton()
        {
            try
            {
                // The separator and the "Button Apply" / "Button Apply Finish" lines bracket one
                // apply in the program log.
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply");

                // Only the dongle model is checked for a connection here. When the dongle is gone,
                // the main window is switched to the error state with a replug prompt, and the
                // method returns before any device write.
                if ((DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle) && (!DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.checkDeviceConnect()))
                {
                    DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;

                        DataCenter._MainWindow._content_FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as string;
                        DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = Visibility.Hidden;

                        DataCenter._MainWindow.ProgramLogMessagePrint("VERSA 300 ELITE DisConnect");
                    }));
                    return;
                }

                //固件版本過舊無L功能
                bool checkL = false;
                // CheckButtonL changes UI elements, so it is run synchronously on the UI thread.
                // When it returns false, the device writes are skipped, but the finish log and UI
                // refresh below still run.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    checkL = CheckButtonL();
                }));

                //設定按鈕 & 輪盤(L版本或DPI Lock開啟時，設定無L的按鈕會跳回預設值)
                if (checkL)
                {
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();
                    // A 100 ms pause follows EnableRemoteControl before the first write to the
                    // device.
                    Thread.Sleep(100);
                    

                    // Each of the eight button slots is committed from ButtonData_Temp to
                    // ButtonData and then written according to its code. Codes B0–B5, F0–F6, E8–EB
                    // and FF go to SetButton. Codes 00–1D are macro slots: they go to
                    // SetMacroIndex, and the code is recorded in ButtonData_CurrentMacro. A code
                    // outside these ranges, such as 0x20, triggers neither call.
                    for (int i = 0; i < 8; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_Temp[i];

                        bool condition1 = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] >= 0xB0 && DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] <= 0xB5);//模擬超連結+Launch Application+ Windows Software Launches :B0-B5
                        bool condition5 = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] >= 0xF0 && DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] <= 0xF6);//模擬超連結+Launch Application+ Windows Software Launches :F0-F6
                        bool condition2 = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] >= 0xE8 && DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] <= 0xE9);//E8-E9
                        bool condition3 = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] >= 0xEA && DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] <= 0xEB);//EA-EB
                        bool condition6 = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] == 0xFF);
                        bool condition7 = (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] >= 0x00 && DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] <= 0x1D);

                        //判斷是否包含macro，是的話就拔除
                        if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_CurrentMacro[i] != 0xFF)
                        {
                            // ButtonData_CurrentMacro holds 0xFF for a button without a macro. A
                            // button that currently has one gets it disabled on the device,
                            // addressed by ButtonRealCode, and is marked 0xFF before its new code
                            // is written. A slot moved to another macro is therefore cleared and
                            // then set again.
                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DisableMacro(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonRealCode[i]);
                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_CurrentMacro[i] = 255;
                        }

                        if (condition1 || condition2 || condition3 || condition6 || condition5)
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetButton(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonRealCode[i], DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i]);
                        }
                        else if (condition7) // 0x00~0x1D set macro and data    
                        {
                            // Example: a slot with code 0x03 lands here. SetMacroIndex is called
                            // with the slot's ButtonRealCode, and 0x03 is stored as the slot's
                            // current macro, so the next apply knows to disable it first.
                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonRealCode[i]);
                            DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_CurrentMacro[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i];
                        }
                    }

                    // Save runs once, after all eight slots are written and before remote control
                    // is released.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Save();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DisableRemoteControl();
                }
                Thread.Sleep(100);
                DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply Finish");

                // InvokeAsync queues the UI refresh without waiting, so the worker thread can
                // finish while UIButtonStringChange updates the labels.
                this.Dispatcher.InvokeAsync((Action)(() =>
                {
                    UIButtonStringChange();
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }));


            }
            catch (Exception ex)
            {
                // On an exception, the UI is re-enabled, the loading popup is hidden and the error
                // is written to the error log with its inner exception, source and message.
                this.Dispatcher.InvokeAsync((Action)(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }));
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyButton\n\tInnerException : "+ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Scrolls sss opposite to the wheel delta. One notch of +120 (wheel turned away from the
        /// user) lowers the vertical offset by 120, moving the view toward the top.
        /// </summary>
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            double m_delta = ((MouseWheelEventArgs)e).Delta;
            var offset = sss.VerticalOffset;
            sss.ScrollToVerticalOffset(offset - m_delta);
        }

        /// <summary>
        /// Checking the assign-delay option highlights the ms label. TryFindResource yields null if
        /// the style key is missing.
        /// </summary>
        private void RadioButton_AssignDelayTime_Checked(object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (System.Windows.Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking restores the ms label's normal style.
            Text_ms.Style = (System.Windows.Style)this.TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }
        #endregion

        #region Control-Handle
        /// <summary>
        /// Decides whether the pending button layout may be applied. While firstload is set, no
        /// check is made and it returns true. Otherwise the layout is accepted only if some slot in
        /// ButtonData_Temp holds 0xB0, and it is then copied into ButtonData. If no slot does, a
        /// message is shown, the ComboBox_1 selectors are reset to indices 1 and 0, ButtonData_Temp
        /// is rolled back to ButtonData, and false is returned so the caller writes nothing.
        /// </summary>
        private bool CheckButtonL()
        {
            if (!firstload)
            {
                //判斷是否有L功能
                if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_Temp.Contains((byte)(0xB0)))
                {
                    for (int i = 0; i < 8; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_Temp[i];
                    }
                }
                else
                {
                    // UI elements are changed through Dispatcher.Invoke because ApplyMacro calls
                    // this method from its worker thread.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        radioButton_Checked.IsChecked = true;
                        DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_NeedbuttonL") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 0;
                    }));
                    for (int i = 0; i < 8; i++)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_Temp[i] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[i];
                    }
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Control-Handle-Macro

        /// <summary>
        /// Writes the macro being edited to the mouse button held in ButtonNumber, then closes the
        /// editor. It runs on Thread_Macro. Within one remote-control session the device sees these
        /// steps in order: remove the old macro, set the macro index, send the data, save, then
        /// reread the button data.
        /// </summary>
        private void ApplyMacro()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply");

                // As in ApplyButton, only the dongle connection is checked. A lost dongle puts the
                // main window into the error state with a replug prompt before any remote-control
                // session is opened.
                if((DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA300Elite_MLG_Dongle)&&(!DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.checkDeviceConnect()))
                {
                    DataCenter._MainWindow.Dispatcher.Invoke(new Action(() =>
                    {
                        DataCenter._MainWindow.Canvas_Main.Children.Clear();
                        DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;

                        DataCenter._MainWindow._content_FWUpdate.Text = this.TryFindResource("T_String_CheckDeviceStatus") as string;
                        DataCenter._MainWindow.grid_PopMessageFWUpdate.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_FWUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.Button_Close_FWUpdate.Visibility = Visibility.Hidden;
                        DataCenter._MainWindow.Button_Replug_FWUpdate.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.Button_Install_LiveUpdate.Visibility = Visibility.Hidden;

                        DataCenter._MainWindow.ProgramLogMessagePrint("VERSA 300 ELITE DisConnect");
                    }));
                    return;
                }

                if (CheckButtonL())
                {
                    //判斷按鈕是否為設定的巨集按鈕
                    byte MouseButtonNumber = 0;

                    // ButtonNumber holds a button code, while the per-profile arrays are indexed
                    // by slot. EA, E8 and E9 map to slots 5, 6 and 7. Any other code is taken
                    // modulo 0xB0, so 0xB3 gives slot 3, 0xB0 gives slot 0, and a code below 0xB0
                    // is used unchanged.
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber == 0xEA)
                    {
                        MouseButtonNumber = 5;
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber == 0xE8)
                    {
                        MouseButtonNumber = 6;
                    }
                    else if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber == 0xE9)
                    {
                        MouseButtonNumber = 7;
                    }
                    else
                    {
                        MouseButtonNumber = (byte)(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber % 0xB0);

                    }

                    //開啟設定
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.EnableRemoteControl();

                    //若該按鈕有巨集則刪除
                    if (DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_CurrentMacro[MouseButtonNumber] != 255)
                    {
                        // DisableMacro and SetMacroIndex take the raw ButtonNumber, while the
                        // bookkeeping arrays use the derived slot.
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DisableMacro(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber);
                        DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_CurrentMacro[MouseButtonNumber] = 255;
                    }

                    // VERSA300Elite_MacroData runs on the UI thread after the old macro is removed
                    // and before SetMacroIndex and SetMacroData.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        VERSA300Elite_MacroData();//取巨集的資料
                    }));

                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.ButtonNumber);
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.SetMacroData();
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Save();
                    // The slot's current macro is recorded from ButtonData after Save.
                    // GetButtonData then reads the button data back before remote control is
                    // released.
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData_CurrentMacro[MouseButtonNumber] = DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.MouseData[DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.Profile].ButtonData[MouseButtonNumber];
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.GetButtonData();
                    //關閉設定
                    DataCenter._MainWindow.Device_Mouse_VERSA300Elite_MLG.DisableRemoteControl();

                     this.Dispatcher.Invoke((Action)(() =>
                     {
                         // The editor is closed, and the profile panel's Z-order is restored from
                         // the value saved when the editor opened.
                         UIButtonStringChange();//返回按鈕模式並更新
                         MacroModule.Visibility = Visibility.Visible;
                         Canvas_MacroSetting.Visibility = Visibility.Hidden;//關閉Macro編輯器畫布
                         MacroSettingBorder.Visibility = Visibility.Hidden;
                         Panel.SetZIndex(ProfileModule, this.Zindex_temp);
                         CheckBox_MacroRecord.Visibility = Visibility.Hidden;//關閉記錄按鈕
                         Macro_Apply.Visibility = Visibility.Hidden;
                         Button_Apply.Visibility = Visibility.Visible;
                     }));
                }
                else
                {
                    // When CheckButtonL refuses, nothing is written and the editor is closed the
                    // same way, but UIButtonStringChange is not called and MacroModule is not
                    // shown again.
                    this.Dispatcher.Invoke((Action)(() =>
                    {
                        Canvas_MacroSetting.Visibility = Visibility.Hidden;//關閉Macro編輯器畫布
                        MacroSettingBorder.Visibility = Visibility.Hidden;
                        Panel.SetZIndex(ProfileModule, this.Zindex_temp);
                        CheckBox_MacroRecord.Visibility = Visibility.Hidden;//關閉記錄按鈕
                        Macro_Apply.Visibility = Visibility.Hidden;
                        Button_Apply.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    }));
                }
                //macro施行需要一些timing
                Thread.Sleep(100);

                this.Dispatcher.InvokeAsync((Action)(() =>
                {
                    // Re-enabling Macro_Apply undoes the disable in Button_MacroApply_Click, so
                    // the editor's Apply can be used again.
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    Macro_Apply.IsEnabled = true;//解除Macro編輯巨集按紐異常
                }));

                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply Finish");
            }
            catch (Exception ex)
            {
                // The catch path makes the same re-enabling of the UI as the normal path, so a
                // failed apply does not leave the popup content, the loading image or Macro_Apply
                // stuck.
                this.Dispatcher.InvokeAsync((Action)(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    Macro_Apply.IsEnabled = true;
                }));
                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyMacro\n\tInnerException : "+ex.InnerException?.ToString() + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        #endregion
    }
}
