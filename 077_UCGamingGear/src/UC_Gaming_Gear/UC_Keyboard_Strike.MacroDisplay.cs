/*
 * Shows, stores and resets a keyboard macro for the Strike keyboard editor, using the static state
 * in HookHandle and the device object reached through DataCenter._MainWindow. The device keeps a
 * macro as up to 200 rows of four bytes: a HID code, an action byte (1 press, 2 release), a delay
 * high byte and a delay low byte. ShowMacro reads those rows into MacroOneStep objects and
 * parallel string lists, then binds them to the list view on the UI thread. GM30_MacroData goes
 * the other way and writes the current step list back into the rows. Button_Reset_Click clears the
 * step lists and the key highlighting for the active layout, switches the panel to macro editing
 * and starts Reset_Illumination on a separate thread.
 */
using static UC_Gaming_Gear.Class_Keyboard_PELRAVELProtocol;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using HidSharp;
using System.Windows.Media.Animation;
using System.Threading;
using System.Net.WebSockets;

using Microsoft.Win32;

using System.Windows.Ink;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;

using static HidSharp.DeviceList;

using System.Media;

using Newtonsoft.Json.Linq;
using System.Windows.Interop;
using System.Windows.Forms;
using System.Diagnostics.Eventing.Reader;

using RawInput_dll;
using System.Runtime.Remoting.Messaging;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_Strike.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_Strike : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Releasing either Shift key clears the shared Keyboard_bApplyShift flag. Any other key
        /// leaves the flag as it was.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //通知處理鍵盤時，先放開shift
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                HookHandle.Keyboard_bApplyShift = false;
            }
        }

        /// <summary>
        /// Builds the visible macro list from the device rows. It only appends to
        /// HookHandle.Keyboard_MacroAllStepList and Keyboard_myStringLists; nothing here clears
        /// them, so whatever they already hold stays in front of the new steps.
        /// </summary>
        private void ShowMacro()
        {
            // The key-name table is loaded in its own try, so a failure here is logged and the
            // macro rows are still read below.
            try
            {
                // German is checked before UK. Any other input language falls through to the
                // default LoadXML table.
                if (Inputcheck.IsGermanInputLanguage())
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                }
                else if (Inputcheck.IsUKInputLanguage())
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                }
                else
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", ex);
            }

            try
            {
                // count numbers the shown steps and is a byte; with at most 200 rows it cannot
                // pass 255.
                byte count = 0;
                bool bLimitation = false;
                int i;
                // temp69 holds the delay of the current row for the UI-thread lambda below.
                int temp69 = 0;
                // Walks at most the 200 rows that GM30_MacroData clears and fills.
                for (i = 0; i < 200; i++)
                {
                    // The first row whose action byte is neither 1 nor 2 ends the macro, for
                    // example an all-zero row after the last step. The loop breaks here at once.
                    if ((DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][1] != 1) &&
                                        (DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][1] != 2))
                    {
                        bLimitation = true;
                        break;
                    }
                    // Rows with HID code 0 or 0xFF are skipped without ending the loop and without
                    // using up an index number.
                    if ((DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][0] != 0) &&
                                        (DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][0] != 0xFF))
                    {
                        // A fresh step object goes into the shared static field for each row that
                        // is kept.
                        HookHandle.MacroOneStep_Keyboard = new HookHandle.MacroOneStep(0);

                        HookHandle.STRIKEPROHIDCode = DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][0];
                        // Only actions 1 and 2 get this far, so each kept step gets either the
                        // release text with IsDown false or the press text with IsDown true.
                        if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][1] == 2)
                        {
                            HookHandle.Keyboard_KeyString = (string)this.TryFindResource("T_String_Release") + " ";
                            HookHandle.Keyboard_IsDown = false;
                        }
                        else if (DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][1] == 1)
                        {
                            HookHandle.Keyboard_KeyString = (string)this.TryFindResource("T_String_Press") + " ";
                            HookHandle.Keyboard_IsDown = true;
                        }

                        // count rises before it is stored, so numbering starts at 1. For rows with
                        // codes 5, 0, 7, the steps get indexes 1 and 2, and the zero row gets
                        // none.
                        count++;
                        // Codes 176 to 180 take the ButtonL, ButtonR, ButtonM, ButtonX1 and
                        // ButtonX2 resource strings. Every other code is named through the
                        // Scan2Hid table loaded above.
                        switch (HookHandle.STRIKEPROHIDCode)
                        {
                            case 176:
                                HookHandle.Keyboard_KeyString += (string)this.TryFindResource("T_String_ButtonL");
                                break;
                            case 177:
                                HookHandle.Keyboard_KeyString += (string)this.TryFindResource("T_String_ButtonR");
                                break;
                            case 178:
                                HookHandle.Keyboard_KeyString += (string)this.TryFindResource("T_String_ButtonM");
                                break;
                            case 179:
                                HookHandle.Keyboard_KeyString += (string)this.TryFindResource("T_String_ButtonX1");
                                break;
                            case 180:
                                HookHandle.Keyboard_KeyString += (string)this.TryFindResource("T_String_ButtonX2");
                                break;
                            default:
                                HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(HookHandle.STRIKEPROHIDCode);
                                break;
                        }
                        HookHandle.MacroOneStep_Keyboard.instruction = HookHandle.Keyboard_KeyString;
                        HookHandle.MacroOneStep_Keyboard.index = count;
                        HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode = HookHandle.STRIKEPROHIDCode;
                        // The delay is byte 2 × 256 + byte 3. For example, bytes 3 and 232 give 3
                        // × 256 + 232 = 1000. The result goes both into _delaytime and into
                        // temp69.
                        temp69 = HookHandle.MacroOneStep_Keyboard._delaytime = (DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][3] + (DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][2] * 256));
                        // Dispatcher.Invoke runs synchronously, so the step is added before the
                        // next line nulls the shared field that the lambda reads. Each step adds
                        // four entries to the string list, in this order: index, instruction text,
                        // delay and HID code.
                        Dispatcher.Invoke(new Action(() =>
                        {
                            HookHandle.Keyboard_MacroAllStepList.Add(HookHandle.MacroOneStep_Keyboard);
                            HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.index.ToString());
                            HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.instruction);
                            HookHandle.Keyboard_myStringLists.Add(temp69.ToString());
                            HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode.ToString());
                        }));
                        HookHandle.MacroOneStep_Keyboard = null;
                    }

                    if (bLimitation == true) // 如果DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][1] != 1 && DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i][1] != 2
                    {
                        break;
                    }
                }
                // The empty check covers the whole list, including any entries it held before this
                // call. An empty list shows the no-macro sign and disables saving. Otherwise the
                // list is bound to the view and saving is enabled.
                Dispatcher.Invoke(new Action(() =>
                {
                    if (HookHandle.Keyboard_MacroAllStepList.Count() == 0)
                    {
                        UC_NoMacroSign.Visibility = Visibility.Visible;
                        Button_MacroSettingSave.IsEnabled = false;
                    }
                    else
                    {
                        ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                        UC_NoMacroSign.Visibility = Visibility.Collapsed;
                        Button_MacroSettingSave.IsEnabled = true;
                    }
                }));
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("ShowMacro", ex);
            }
        }
        /// <summary>
        /// Writes Keyboard_MacroAllStepList back into the device rows, in list order from row 0.
        /// All 200 rows are first zeroed, so rows after the last step read as action 0, which is
        /// the end marker ShowMacro stops at. The list must hold no more than 200 steps.
        /// Convert.ToByte throws an OverflowException for counts above 255.
        /// </summary>
        private void GM30_MacroData()
        {
            int J, i;
            int temp;
            for (i = 0; i < 200; i++)
            {
                Array.Clear(DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[i], 0, 4);
            }
            DataCenter._MainWindow.Device_Keyboard_Strike.MacroLength = Convert.ToByte(HookHandle.Keyboard_MacroAllStepList.Count);
            J = 0;
            foreach (HookHandle.MacroOneStep Temp62 in HookHandle.Keyboard_MacroAllStepList)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[J][0] = Temp62.KeyboardHIDCode;
                // The action comes from the step text. If it contains the localized Release
                // string, the action is 2; anything else counts as press (1). So the text must
                // have been built with the same language resources that are loaded now.
                if (Temp62.instruction.IndexOf(((string)this.TryFindResource("T_String_Release")) as string) > -1)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[J][1] = 2;
                }

                else
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[J][1] = 1;
                }
                // The delay is rebuilt from delayHighByte and delayLowByte, not from _delaytime,
                // and then clamped to 1–16000. High 0 and low 0 give 1. High 70 and low 0 give
                // 17920, which becomes 16000.
                temp = ((Temp62.delayHighByte * 256) + Temp62.delayLowByte);
                if (temp == 0)
                { temp = 1; }
                if (temp >= 16000)
                { temp = 16000; }
                // Only steps with an index above 1 get delay bytes. The first step keeps the zero
                // delay left by the clear above.
                if (Temp62.index > 1)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[J][3] = (byte)(temp % 256);

                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroData[J][2] = (byte)(temp / 256);
                }
                // J is the row written for each step, whatever index the step object holds.
                J++;
            }
        }
        /// <summary>
        /// Puts the macro panel back to an empty editing state and resets the illumination in the
        /// background.
        /// </summary>
        private void Button_Reset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The saved flag is set before the Back handler runs, so that handler sees the
                // macro as saved.
                HookHandle.Keyboard_bSaved = true;

                //控制玩按下Back按鈕才跳轉
                Button_M_MacroSetting_Back_Click(sender, e);

                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                // Both shared lists are cleared together. This keeps the four-entries-per-step
                // string list in step with the step list that ShowMacro fills.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                HookHandle.Keyboard_myStringLists.Clear();//當reset時也要清除   
                // All 33 entries of MacroKeyIndexReal_Array are set to 0.
                for (int i = 0; i < 33; i++)
                {
                    DataCenter._MainWindow.Device_Keyboard_Strike.MacroKeyIndexReal_Array[i] = 0;
                }
                // 255 lies outside every key list reset below, the largest of which has 107
                // entries.
                selectedKeyIndex = 255;

                // Highlights are cleared by layout. US and KR share one set of shapes, and EU and
                // JP have their own. In each layout only the Strike_Pro and Strike_KR keyboard
                // types are handled; any other type keeps its highlights. The shapes get fully
                // transparent fill and stroke, and the shortcut and scroll labels go back to grey
                // (85, 94, 107).
                switch (DataCenter._MainWindow.Device_Keyboard_Strike.Language)
                {
                    case EnumLanguage.US:
                    case EnumLanguage.KR:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.Strike_Pro:
                        case MainWindow.EnumKeyboardType.Strike_KR:
                            Strike_Pro_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                            Strike_Pro_RadioButton_M1.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_M1.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_M2.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_M2.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_M3.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_M3.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                            Strike_Pro_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                            Strike_Shortcuts_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Shortcuts_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Shortcuts_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));

                            Strike_Scroll_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));

                            IsShortcuts = false;
                            // The US/KR key list is reset for its 103 entries.
                            for (int i = 0; i < 103; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_US[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                    }
                    break;

                    case EnumLanguage.EU:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.Strike_Pro:
                        case MainWindow.EnumKeyboardType.Strike_KR:
                            Strike_Pro_EU_RadioButton_Scroll.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_EU_RadioButton_Scroll.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                            Strike_Pro_EU_RadioButton_M1.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_EU_RadioButton_M1.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_EU_RadioButton_M2.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_EU_RadioButton_M2.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_EU_RadioButton_M3.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_EU_RadioButton_M3.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                            Strike_Pro_EU_RadioButton_MArea.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_EU_RadioButton_MArea.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                            Strike_Shortcuts_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Shortcuts_EU_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Shortcuts_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));

                            Strike_Scroll_EU_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_EU_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_EU_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));

                            IsShortcuts = false;
                            // The EU key list is reset for its 104 entries.
                            for (int i = 0; i < 104; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_EU[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                    }
                    break;

                    case EnumLanguage.JP:
                    switch (DataCenter._MainWindow.KeyboardType)
                    {
                        case MainWindow.EnumKeyboardType.Strike_Pro:
                        case MainWindow.EnumKeyboardType.Strike_KR:
                            Strike_Pro_RadioButton_JP_Shortcuts.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_JP_Shortcuts.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                            Strike_Pro_RadioButton_JP_M1.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_JP_M1.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_JP_M2.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_JP_M2.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_JP_M3.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_JP_M3.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                            Strike_Pro_RadioButton_JP_ScrollWheelSettings.Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            Strike_Pro_RadioButton_JP_ScrollWheelSettings.Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));

                            Strike_Shortcuts_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Shortcuts_JP_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Shortcuts_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));

                            Strike_Scroll_JP_Name.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_JP_Line.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));
                            Strike_Scroll_JP_Circle.Background = new SolidColorBrush(Color.FromRgb(85, 94, 107));

                            IsShortcuts = false;
                            // The JP key list is reset for its 107 entries.
                            for (int i = 0; i < 107; i++)
                            {
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Fill = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                                DataCenter._MainWindow.Device_Keyboard_Strike.GK50_RadioButtonList_JP[i].Stroke = new SolidColorBrush(Color.FromArgb(0, 0, 0, 0));
                            }
                            break;
                    }
                    break;
                }

                SetBorder(true);

                // Recording stays disabled after a reset, even though the record check box is
                // shown below.
                CheckBox_MacroRecord.IsEnabled = false;

                // Shows the macro step editor and its save button, and hides the M-key and scroll
                // settings canvases and their save and default buttons.
                Button_Default.Visibility = Visibility.Visible;
                Button_M_Scroll_Default.Visibility = Visibility.Collapsed;
                Button_MSettingSave.Visibility = Visibility.Collapsed;
                Button_MacroSettingSave.Visibility = Visibility.Visible;
                Button_ScrollSettingSave.Visibility = Visibility.Collapsed;
                Button_M_MacroSettingSave.Visibility = Visibility.Collapsed;
                CheckBox_MacroRecord.Visibility = Visibility.Visible;
                StackPanel_Disable_MacroRename.Visibility = Visibility.Visible;
                Canvas_Step.Visibility = Visibility.Visible;

                MacroModule.Visibility = Visibility.Visible;

                Canvas_M_Setting.Visibility = Visibility.Collapsed;
                Canvas_Scroll_Setting.Visibility = Visibility.Collapsed;

                // Reset_Illumination runs on its own thread at AboveNormal priority, so this
                // handler returns without waiting for it. Thread_Reset keeps a reference to that
                // thread.
                Thread_Reset = new System.Threading.Thread(new System.Threading.ThreadStart(Reset_Illumination));
                Thread_Reset.Priority = ThreadPriority.AboveNormal;
                Thread_Reset.Start();
            }
            catch (Exception ex)
            {
                // Any exception is logged under "Button_Reset_Click", and the steps after the
                // failing one are skipped.
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Reset_Click", ex);
            }
        }
    }
}
