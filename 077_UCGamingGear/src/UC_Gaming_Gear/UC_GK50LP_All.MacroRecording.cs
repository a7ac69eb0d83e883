/*
 * Handles the macro-recording part of the keyboard settings panel. Recording is turned on and off
 * by the record check box: checking it with the mouse loads a scan-code-to-HID table, resets the
 * shared HookHandle counters and step lists, and installs a global low-level keyboard hook that
 * runs KeyboardHookProc; unchecking it removes that hook. The clear button empties the device
 * macro and both shared lists, and clears the key highlights for the current layout and keyboard
 * model. HookHandle.Keyboard_MacroAllStepList holds the steps and Keyboard_myStringLists holds
 * four strings per step, so every change must touch both. A caret border follows the delay text
 * box, and clipboard commands and right-clicks are blocked there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Newtonsoft.Json;
using Microsoft.Win32;

using static UC_Gaming_Gear.DataCenter;


namespace UC_Gaming_Gear
{
    public partial class UC_GK50LP_All : UserControl
    {
        /// <summary>
        /// Marks the macro as saved before deleting it on the device, then empties both step lists
        /// together so they stay in step with each other.
        /// </summary>
        private void Button_MacroClear_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = true;
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.DeleteMacro();
            HookHandle.Keyboard_MacroAllStepList.Clear();
            HookHandle.Keyboard_myStringLists.Clear();
            //分配macro的button變成0
            DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK50LP_All.MacroNumber] = 0;
            // 255 is larger than any key count the loops below cover (at most 108), so it matches
            // no key.
            selectedKeyIndex = 255;

            //分配按鍵變回黑色
            switch (DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language)
            {
                // US and KR layouts share the US shape list; only the model decides how many
                // entries are reset.
                case Class_Keyboard_GK50LP_All.EnumLanguage.US:
                case Class_Keyboard_GK50LP_All.EnumLanguage.KR:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK41:
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            // Full-size models reset shapes 0 to 102, so the US list must hold at
                            // least 103 entries or this loop throws.
                            for (int TmpI = 0; TmpI < 103; TmpI++)
                            {
                                // Alpha 0 makes both brushes fully transparent, so the
                                // assigned-key highlight disappears rather than turning into
                                // another colour.
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[TmpI].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[TmpI].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                        // Tenkeyless models reset only the first 86 shapes of the same US list.
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            for (int TmpI = 0; TmpI < 86; TmpI++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[TmpI].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_US[TmpI].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                    }
                    break;
                // EU counts are one higher than the US ones (104 and 87), so the EU list is
                // indexed by its own range; a model not listed here gets no reset.
                case Class_Keyboard_GK50LP_All.EnumLanguage.EU:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                        case MainWindow.EnumKeyboardType.GK41:
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            for (int TmpI = 0; TmpI < 104; TmpI++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[TmpI].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[TmpI].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            for (int TmpI = 0; TmpI < 87; TmpI++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[TmpI].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_EU[TmpI].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                    }
                    break;
                // JP has four separate counts: 108, 91 for GK50_LPTKL, 90 for GK50_EliteTKL, and
                // 107 for the remaining listed models.
                case Class_Keyboard_GK50LP_All.EnumLanguage.JP:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.GK50_LP:
                        case MainWindow.EnumKeyboardType.GK41:
                        case MainWindow.EnumKeyboardType.GK41_Lite:
                        case MainWindow.EnumKeyboardType.GK41_STALKER2:
                            for (int TmpI = 0; TmpI < 108; TmpI++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[TmpI].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[TmpI].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;

                        case MainWindow.EnumKeyboardType.GK50_LPTKL:
                            for (int TmpI = 0; TmpI < 91; TmpI++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[TmpI].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[TmpI].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;

                        case MainWindow.EnumKeyboardType.GK50_EliteTKL:
                            for (int TmpI = 0; TmpI < 90; TmpI++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[TmpI].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[TmpI].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;

                        case MainWindow.EnumKeyboardType.GK71_Sonic:
                        case MainWindow.EnumKeyboardType.GK50_Elite:
                        case MainWindow.EnumKeyboardType.STRIKE600:
                            for (int TmpI = 0; TmpI < 107; TmpI++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[TmpI].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_GK50LP_All.GK50_RadioButtonList_JP[TmpI].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                    }
                    break;
            }

            SetBorder(true);

            // After clearing there is nothing to save or clear, so these controls and the record
            // box are turned off together.
            Button_MacroSettingSave.IsEnabled = false;
            Button_MacroSettingClear.IsEnabled = false;
            CheckBox_MacroRecord.IsEnabled = false;
        }

        /// <summary>
        /// Keeps the custom caret border in line with the real caret of the delay text box each
        /// time the selection or caret moves.
        /// </summary>
        private void extBox_AssignDelayTime_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // 只有在Border_Caret正常产生时才执行
            if (Border_Caret != null)
            {
                // The border is shown again here after LostFocus has hidden it.
                Border_Caret.Visibility = Visibility.Visible;
                // 取得目前游标位置的座标
                Point Tmp_Point = TextBox_AssignDelayTime.GetRectFromCharacterIndex(TextBox_AssignDelayTime.CaretIndex).Location;
                // 调整Border_Caret的Left
                if (double.IsInfinity(Tmp_Point.X) == false)
                {
                    // GetRectFromCharacterIndex returns Rect.Empty, whose coordinates are
                    // infinite, when layout is not ready, so each axis is moved only when finite;
                    // 813 and 1191 are fixed canvas offsets added to the position inside the box.
                    Canvas.SetLeft(Border_Caret, 813 + Tmp_Point.X);
                }
                // 调整Border_Caret的Top
                if (double.IsInfinity(Tmp_Point.Y) == false)
                {
                    Canvas.SetTop(Border_Caret, 1191 + Tmp_Point.Y);
                }
            }
        }

        // 取消焦点时隐藏Caret
        private void TextBox_AssignDelayTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // The border stays hidden until the next selection change shows and moves it again.
            Border_Caret.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Runs in the preview phase, so setting Handled stops paste, copy and cut before the text
        /// box acts on them.
        /// </summary>
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // 判断外来执行的命令是否是粘贴、复制或剪切命令
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-button release handled keeps it from reaching the text box, so its
            // context menu does not open.
            e.Handled = true;
        }

        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            // Nothing is started when the check came from the keyboard; the box then shows as
            // checked with no hook installed.
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice)
            {
            }
            else
            {
                // EU layouts pick a German or UK key table from the current input language; other
                // layouts use the default table.
                if ((DataCenter._MainWindow.Device_Keyboard_GK50LP_All.Language == Class_Keyboard_GK50LP_All.EnumLanguage.EU))
                {
                    if (Inputcheck.IsGermanInputLanguage())
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                    }
                    else
                    {
                        DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                    }
                }
                else
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
                // Counters and flags are reset before the list is bound and cleared, so a new
                // recording never continues an earlier one.
                HookHandle.Keyboard_MacroStop = false;
                HookHandle.Keyboard_MacroCount = 0;
                HookHandle.Keyboard_bSaved = false;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                // Moves focus to the next element so the delay text box does not hold keyboard
                // focus while keys are being recorded.
                TextBox_AssignDelayTime.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));

                HookHandle.Keyboard_bFirstKeyRecord = true;

                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();

                // The using blocks dispose the process and module objects once the module name has
                // been passed to GetModuleHandle.
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegate is kept in a static field so the garbage collector cannot
                    // collect it while native code still calls it.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    // WH_KEYBOARD_LL with thread id 0 installs a global low-level hook that sees
                    // keys meant for every application.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                }
                SetOthers(true);
            }
        }

        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking from the keyboard while Keyboard_MacroStop is false re-checks the box and
            // returns, so a key press such as Space cannot end the recording or remove the hook.
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice)
            {
                if (HookHandle.Keyboard_MacroStop == false)
                {
                    CheckBox_MacroRecord.IsChecked = true;
                    return;
                }
            }

            // Counters are reset and the list rebound before unhooking, so the list view shows the
            // final recorded steps.
            _Border.Visibility = Visibility.Hidden;
            HookHandle.Keyboard_MacroCount = 0;
            ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
            TextBox_AssignDelayTime.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));

            // The handle is zeroed after unhooking to mark that no hook is installed.
            HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
            HookHandle.m_KbdHookHandle = 0;

            if (ListView_MacroSetting.Items.Count >= 0)
            {
                SetOthers(false);
            }
        }

        //第一次录制动作后，松开按键动作，如果没有松开，自动加一个松开的动作
        void CheckMarcoAllbuttonRelease()
        {
            // Holds the HID codes pressed but not yet released; steps are told apart by the
            // localized Press and Release strings found in their instruction text.
            List<Byte> tmpByte = new List<byte>();
            // At the end of the loop this equals the step count, so appended steps continue the
            // numbering; Press A, Press B, Release A leaves [B] and a count of 3, and Release B is
            // added as step 4.
            int tmpIndex = 0;

            for (int i = 0; i < HookHandle.Keyboard_MacroAllStepList.Count(); i++)
            {
                HookHandle.MacroOneStep step = HookHandle.Keyboard_MacroAllStepList[i];
                if (step.instruction.Contains(TryFindResource("T_String_Press") as string))
                {
                    tmpByte.Add(step.KeyboardHIDCode);
                }
                else if (step.instruction.Contains(TryFindResource("T_String_Release") as string))
                {
                    // Remove drops only the first match, so a key pressed twice and released once
                    // still counts as held.
                    if (tmpByte.Contains(step.KeyboardHIDCode))
                    {
                        tmpByte.Remove(step.KeyboardHIDCode);
                    }
                }
                tmpIndex++;
            }

            // Codes are handled in the order they were pressed, so the added releases come in
            // press order.
            if (tmpByte.Count() > 0)
            {
                foreach (byte hidCode in tmpByte)
                {
                    tmpIndex++;

                    // Each added release is a new step object with zero delay, so the keys are
                    // released right after the recorded steps.
                    HookHandle.MacroOneStep_Keyboard = new HookHandle.MacroOneStep(0);
                    HookHandle.MacroOneStep_Keyboard._delaytime = 0;

                    // Builds the same "Release" plus key-name text that the loop above matches
                    // against.
                    HookHandle.Keyboard_KeyString = TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(hidCode);

                    HookHandle.MacroOneStep_Keyboard.instruction = HookHandle.Keyboard_KeyString;
                    HookHandle.MacroOneStep_Keyboard.index = tmpIndex;
                    HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode = hidCode;
                    HookHandle.Keyboard_MacroAllStepList.Add(HookHandle.MacroOneStep_Keyboard);
                    // Adds the four strings for the step (index, instruction, the literal "0" and
                    // the HID code), keeping the string list aligned with the step list.
                    HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.index.ToString());
                    HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.instruction);
                    HookHandle.Keyboard_myStringLists.Add("0");
                    HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode.ToString());
                }
            }
        }
    }
}
