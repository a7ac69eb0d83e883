/*
 * Runs the VERSA3008K mouse settings panel: it edits the recorded macro list, assigns functions to
 * the mouse's eight button slots, and picks polling rate, lift and debounce options. The macro
 * editor keeps each step as four consecutive strings in HookHandle.Mouse_myStringLists (index,
 * instruction, delay, HID code), and after every move or delete it rebuilds
 * HookHandle.Mouse_MacroAllStepList from those strings. The apply buttons lock the panel behind a
 * loading image and hand the work to a worker thread. That thread reads the profile choice and
 * runs CheckButtonL on the UI thread through Dispatcher.Invoke, then sends button codes or a
 * 184-byte macro packet through Device_Mouse_VERSA3008K. When it finishes, and also when an
 * exception is logged, the panel is unlocked again. The option combo boxes only write pending
 * *_Temp/_temp fields of the current profile's MouseData.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA3008K.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VERSA3008K : UserControl
    {
        void ListView_MacroSetting_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Adds MyMouseWheelH to the sss scroll viewer with handledEventsToo set to true. This lets
        /// wheel turns still scroll the outer viewer after the ListView or its items have marked
        /// the event handled.
        /// </summary>
        void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            sss.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
        }

        //選取項目改變時會觸發
        void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Blocks the UI thread for 200 ms on every selection change.
            Thread.Sleep(200);
        }

        /// <summary>
        /// Moves the selected step one row up by swapping its instruction, delay and HID code
        /// strings with those of the row above. The index string (slot 0 of each group of four)
        /// stays in place, so row numbers remain in order. Example: with row 2 selected, strings
        /// 9–11 trade places with strings 5–7, the step list is rebuilt, and row 1 becomes
        /// selected.
        /// </summary>
        private void Button_UpLine_Click(Object sender, RoutedEventArgs e)
        {
            int i = ListView_MacroSetting.SelectedIndex;
            // Row 0 has nothing above it, so only rows 1 and later are moved.
            if (i >= 1)
            {
                // temp holds the upper row's values while the selected row's values are copied
                // over them.
                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(i - 1) * 4 + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(i - 1) * 4 + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[(i - 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(i - 1) * 4 + 2] = HookHandle.Mouse_myStringLists[i * 4 + 2];
                HookHandle.Mouse_myStringLists[(i - 1) * 4 + 3] = HookHandle.Mouse_myStringLists[i * 4 + 3];
                HookHandle.Mouse_myStringLists[(i - 1) * 4 + 1] = HookHandle.Mouse_myStringLists[i * 4 + 1];

                HookHandle.Mouse_myStringLists[i * 4 + 2] = temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[i * 4 + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[i * 4 + 1] = temp.instruction;

                // Rebuilds the whole step list from the strings in groups of four: index at count,
                // instruction at count+1, delay at count+2 and HID code at count+3. int.Parse and
                // byte.Parse throw if a string is not a number in range.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int count = 0; count < HookHandle.Mouse_myStringLists.Count; count += 4)
                {
                    HookHandle.MacroOneStep newObj = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(newObj);
                    newObj._delaytime = int.Parse(HookHandle.Mouse_myStringLists[count + 2]);
                    newObj.index = int.Parse(HookHandle.Mouse_myStringLists[count]);
                    newObj.instruction = HookHandle.Mouse_myStringLists[count + 1];
                    newObj.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[count + 3]);
                    ListView_MacroSetting.ScrollIntoView(newObj);
                }
                // The selection follows the moved step. UpdateLayout makes the ListView generate
                // its item containers, so ContainerFromIndex can return the ListViewItem that gets
                // focus.
                ListView_MacroSetting.SelectedIndex = i - 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // When the top row is selected, nothing moves and the first item only gets
                // keyboard focus back.
                if (ListView_MacroSetting.SelectedIndex == 0)
                {
                    ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0)).Focus();
                }
            }
        }

        /// <summary>
        /// 鼠標 -設定-分配宏鍵-向下
        /// </summary>
        private void Button_DownLine_Click(Object sender, RoutedEventArgs e)
        {
            int i = ListView_MacroSetting.SelectedIndex;
            // A row can move down only if there is a row below it. With 5 steps (20 strings), 20 /
            // 4 - 1 = 4, so selections 0 to 3 are accepted.
            if (i >= 0 && i < HookHandle.Mouse_myStringLists.Count / 4 - 1)
            {
                // Performs the same swap as Button_UpLine_Click, but with the row below; the index
                // strings again stay in place.
                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                temp._delaytime = int.Parse(HookHandle.Mouse_myStringLists[(i + 1) * 4 + 2]);
                temp.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[(i + 1) * 4 + 3]);
                temp.instruction = HookHandle.Mouse_myStringLists[(i + 1) * 4 + 1];

                HookHandle.Mouse_myStringLists[(i + 1) * 4 + 2] = HookHandle.Mouse_myStringLists[i * 4 + 2];
                HookHandle.Mouse_myStringLists[(i + 1) * 4 + 3] = HookHandle.Mouse_myStringLists[i * 4 + 3];
                HookHandle.Mouse_myStringLists[(i + 1) * 4 + 1] = HookHandle.Mouse_myStringLists[i * 4 + 1];

                HookHandle.Mouse_myStringLists[i * 4 + 2] = temp._delaytime.ToString();
                HookHandle.Mouse_myStringLists[i * 4 + 3] = temp.MouseHIDCode.ToString();
                HookHandle.Mouse_myStringLists[i * 4 + 1] = temp.instruction;

                // Rebuilds the step list from the strings, using the same four-string layout as
                // Button_UpLine_Click.
                HookHandle.Mouse_MacroAllStepList.Clear();
                for (int count = 0; count < HookHandle.Mouse_myStringLists.Count; count += 4)
                {
                    HookHandle.MacroOneStep newObj = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(newObj);
                    
                    newObj._delaytime = int.Parse(HookHandle.Mouse_myStringLists[count + 2]);
                    newObj.index = int.Parse(HookHandle.Mouse_myStringLists[count]);
                    newObj.instruction = HookHandle.Mouse_myStringLists[count + 1];
                    newObj.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[count + 3]);
                    ListView_MacroSetting.ScrollIntoView(newObj);
                }
                // The selection follows the step to its new row, and its container is generated
                // and focused.
                ListView_MacroSetting.SelectedIndex = i + 1;
                ListView_MacroSetting.UpdateLayout();
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else
            {
                // With the last row selected, nothing moves and that row just regains focus. The
                // bound comes from Mouse_MacroAllStepList, whose count equals the string count
                // divided by four after each rebuild.
                if (ListView_MacroSetting.SelectedIndex >= 0 && ListView_MacroSetting.SelectedIndex == HookHandle.Mouse_MacroAllStepList.Count - 1)
                {
                    ((ListViewItem)ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count - 1)).Focus();
                }
            }
        }

        /// <summary>
        /// 鼠標 -設定-分配宏鍵-delet一行資料
        /// </summary>
        private void Button_DeleteLine_Click(Object sender, RoutedEventArgs e)
        {
            // Deletes the selected step by shifting every later row's instruction, delay and HID
            // code up one group, then dropping the last four strings. The index strings of the
            // first n-1 groups are kept, so the numbering stays continuous.
            int i = ListView_MacroSetting.SelectedIndex;
            if (i >= 0)
            {
                HookHandle.Mouse_MacroAllStepList.Clear();
                int count = HookHandle.Mouse_myStringLists.Count;
                int j = 0, j2 = 0;

                // j is the source group and i2 the destination; when i2 reaches the deleted row, j
                // jumps one group ahead. Example with 3 rows, deleting row 1: i2=0 copies from
                // j=0, i2=4 copies from j=8, and the loop stops before i2=8, the group removed
                // next.
                for (int i2 = 0; i2 < HookHandle.Mouse_myStringLists.Count - 4; i2 += 4)
                {
                    if (i2 == i * 4)
                    {
                        j += 4;
                    }
                    HookHandle.Mouse_myStringLists[i2 + 1] = HookHandle.Mouse_myStringLists[j + 1];
                    HookHandle.Mouse_myStringLists[i2 + 2] = HookHandle.Mouse_myStringLists[j + 2];
                    HookHandle.Mouse_myStringLists[i2 + 3] = HookHandle.Mouse_myStringLists[j + 3];
                    j += 4;
                    j2++;
                }
                // count was taken before the loop, so these are the four strings of the former
                // last group. Removing them from the highest position down keeps each lower
                // position valid.
                HookHandle.Mouse_myStringLists.RemoveAt(count - 1);
                HookHandle.Mouse_myStringLists.RemoveAt(count - 2);
                HookHandle.Mouse_myStringLists.RemoveAt(count - 3);
                HookHandle.Mouse_myStringLists.RemoveAt(count - 4);
                
                //讀取macro資料二次寫入可以校正最後一行index非0,以及顯示問題
                for (int count2 = 0; count2 < HookHandle.Mouse_myStringLists.Count; count2 += 4)
                {
                    HookHandle.MacroOneStep newObj = new HookHandle.MacroOneStep(0);
                    HookHandle.Mouse_MacroAllStepList.Add(newObj);
                    newObj._delaytime = int.Parse(HookHandle.Mouse_myStringLists[count2 + 2]);
                    newObj.index = int.Parse(HookHandle.Mouse_myStringLists[count2]);
                    newObj.instruction = HookHandle.Mouse_myStringLists[count2 + 1];
                    newObj.MouseHIDCode = byte.Parse(HookHandle.Mouse_myStringLists[count2 + 3]);
                    ListView_MacroSetting.ScrollIntoView(newObj);
                }
                // Reselects the same position, which now holds the step that followed the deleted
                // one.
                ListView_MacroSetting.SelectedIndex = i;
                if (ListView_MacroSetting.SelectedIndex >= 0)
                {
                    ListView_MacroSetting.UpdateLayout();
                    (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
                }
                else if (ListView_MacroSetting.SelectedIndex == -1)
                {
                    // If the deleted row was the last one, that position no longer exists and the
                    // selection reads -1, so the new last row is selected instead. With no rows
                    // left this is -1 again and nothing gets focus.
                    ListView_MacroSetting.SelectedIndex = HookHandle.Mouse_MacroAllStepList.Count - 1;
                    if (ListView_MacroSetting.SelectedIndex >= 0)
                    {
                        ListView_MacroSetting.UpdateLayout();
                        (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(HookHandle.Mouse_MacroAllStepList.Count- 1) as ListViewItem)?.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// 宏設定介面 - 按下Macro Apply
        /// </summary>
        private void Button_MacroApply_Click(Object sender, RoutedEventArgs e)
        {
            // Disables the panel and Macro_Apply so no second apply can be started from the UI
            // while ApplyMacro runs. ApplyMacro re-enables both when it finishes or fails.
            Canvas_PopContent.IsEnabled = false;
            Macro_Apply.IsEnabled = false;

            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // Button_Back_Click is called with null arguments before the worker starts.
            Button_Back_Click(null, null);

            // Only one macro worker is kept in Thread_Macro. A worker that is still running is
            // aborted before a new thread runs ApplyMacro.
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

        private void Button_Apply_Click(Object sender, RoutedEventArgs e)
        {
            // Unlike the macro apply, this neither calls Button_Back_Click nor disables
            // Macro_Apply. ApplyButton re-enables Canvas_PopContent when it is done.
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            Canvas_PopContent.IsEnabled = false;

            // Only one button worker is kept in Thread_Button; one that is still alive is aborted
            // before a new thread starts.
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
        /// Runs on a worker thread: it picks the target profile and asks CheckButtonL whether the
        /// apply may go ahead. If so, it sends all eight button assignments of that profile to the
        /// device.
        /// </summary>
        private void ApplyButton()
        {
            byte targetProfile;
            bool checkL = false;

            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply");

                // The device's current profile is the default, and a valid selection in
                // ProfileModule.ComboBox_Profile overrides it. Both that read and CheckButtonL
                // touch UI controls, so they run inside Dispatcher.Invoke, which blocks until they
                // return.
                targetProfile = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile;

                this.Dispatcher.Invoke(() =>
                {
                    if (ProfileModule.ComboBox_Profile != null &&
                        ProfileModule.ComboBox_Profile.SelectedIndex >= 0)
                    {
                        targetProfile = (byte)ProfileModule.ComboBox_Profile.SelectedIndex;
                    }
                    checkL = CheckButtonL(targetProfile);
                });

                if (checkL)
                {
                    // On the dongle connection, GetBatteryandFWVersion(true) is called before the
                    // button writes, followed by a 100 ms pause.
                    if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);
                    }

                    Thread.Sleep(100);

                    // Holds the device button code for each of the eight slots, by slot number.
                    // 214 is not in the table, so slot 5 sends 213, slot 6 sends 215 and slot 7
                    // sends 216.
                    byte[] mouseButton = {
                        208,
                        209,
                        210,
                        211,
                        212,
                        213,
                        215,
                        216
                    };

                    for (int j = 0; j < 8; j++)
                    {
                        byte targetButton = (j < mouseButton.Length) ? mouseButton[j] : (byte)255;
                        
                        // The assigned value decides how it is sent. Values 208–216, 232–239 and
                        // 255 go through SetButton as a direct function, and 0–29 are macro
                        // numbers sent through SetMacroIndex. Any other value, such as 30 or 100,
                        // matches no case, and that slot is not written.
                        bool classic = (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[j] >= 208 &&
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[j] <= 216);
                        bool media =(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[j] >= 232 &&
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[j] <= 239);
                        bool macro = (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[j] >= 0 &&
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[j] <= 29);
                        bool disable = (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[j] == 255);

                        // Every slot's ButtonData_CurrentMacro entry is reset to 255 and set again
                        // only when the slot holds a macro. After the loop, it therefore marks
                        // exactly the macro-assigned slots.
                        if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData_CurrentMacro[j] != 255)
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData_CurrentMacro[j] = 255;
                        }

                        if (classic || media || disable)
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetButton(targetButton, DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[j]);
                        }
                        else if(macro)
                        {
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData_CurrentMacro[j] =
                                DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[j];

                            // MacroIndex is set to the slot's macro number only for the
                            // SetMacroIndex call and is then restored, so the macro editor's own
                            // index is unchanged. Example: slot 2 holding 5 sets MacroIndex to 5,
                            // sends it for button code 210, then puts the earlier value back.
                            byte macroSave = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroIndex;
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroIndex = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[j];
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetMacroIndex(targetButton);
                            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroIndex = macroSave;
                        }
                    }
                }

                Thread.Sleep(100);
                DataCenter._MainWindow.ProgramLogMessagePrint("Button Apply Finish");

                // InvokeAsync lets the worker finish without waiting for the UI to redraw the
                // eight labels and hide the loading image.
                this.Dispatcher.InvokeAsync(() =>
                {
                    UIButtonStringChange();
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });
            }
            catch (Exception ex)
            {
                // On any exception, the panel is unlocked and the loading image hidden before the
                // error details are logged.
                this.Dispatcher.InvokeAsync(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                });

                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyButton\n\tInnerException : "
                   + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Scrolls sss by the wheel delta. A positive Delta (wheel turned away from the user,
        /// usually 120 per notch) lowers the offset; for example, offset 300 becomes 180.
        /// </summary>
        void MyMouseWheelH(Object sender, RoutedEventArgs e)
        {
            double i = ((MouseWheelEventArgs)e).Delta;
            double dbOffset = this.sss.VerticalOffset;
            sss.ScrollToVerticalOffset(dbOffset - i);
        }

        private void RadioButton_AssignDelayTime_Checked(Object sender, RoutedEventArgs e)
        {
            // TryFindResource yields null when the key is missing, which clears the style instead
            // of throwing.
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_selected");
        }

        private void RadioButton_AssignDelayTime_Unchecked(Object sender, RoutedEventArgs e)
        {
            Text_ms.Style = (Style)TryFindResource("Gaming_Style_TextBlock_32_Radiobutton_nor");
        }

        /// <summary>
        /// Button係有修改字串涵義觸發功能.
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        private bool CheckButtonL(byte profile)
        {
            // Decides whether an apply for the given profile may proceed, returning true to go
            // ahead. It returns false when device data is missing, the profile is out of range, or
            // fewer than eight slots exist. Otherwise the result depends on state flags and on
            // whether ButtonData_Temp contains 208, the value labelled with T_String_ButtonL.
            MainWindow mw = DataCenter._MainWindow;
            if (mw == null || mw.Device_Mouse_VERSA3008K == null)
                return false;

            var dev = mw.Device_Mouse_VERSA3008K;
            if (dev.MouseData == null || profile >= dev.MouseData.Length)
                return false;

            GM51W_Strust data = dev.MouseData[profile];
            if (data.ButtonData == null || data.ButtonData_Temp == null ||
                data.ButtonData.Length < 8 || data.ButtonData_Temp.Length < 8)
                return false;

            // Right after a first load, reset or profile change, or before feedback data has been
            // read, the current assignments are copied into ButtonData_Temp as the new snapshot
            // and the apply is allowed.
            if (firstload || bReset || IsReset || Profilechange || ReadFeedbackData == false)
            {
                for (int i = 0; i < 8; i++)
                    data.ButtonData_Temp[i] = data.ButtonData[i];
                return true;
            }

            // If the snapshot contains 208 in any slot, the snapshot is copied back over
            // ButtonData and the apply goes ahead with those values.
            if (data.ButtonData_Temp.Contains((byte)208))
            {
                for (int i = 0; i < 8; i++)
                    data.ButtonData[i] = data.ButtonData_Temp[i];
                return true;
            }

            // Otherwise the snapshot is refreshed from ButtonData and the apply is refused.
            for (int i = 0; i < 8; i++)
                data.ButtonData_Temp[i] = data.ButtonData[i];

            // When the popup window is open for either VERSA3008K connection, the
            // T_String_NeedbuttonL message is shown. ComboBox_1_ActionsSelector and
            // ComboBox_1_MouseButton are set to index 1 and 0. Callers already run this on the UI
            // thread, where this Invoke executes its lambda directly.
            if (mw.grid_pop_window.Visibility == Visibility.Visible)
            {
                if (mw.MouseType == MainWindow.EnumMouseType.VERSA3008K_Mouse ||
                    mw.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        mw.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        radioButton_Checked.IsChecked = true;
                        mw._content.Text = TryFindResource("T_String_NeedbuttonL") as string;
                        mw.grid_PopMessage.Visibility = Visibility.Visible;
                        ComboBox_1_ActionsSelector.SelectedIndex = 1;
                        ComboBox_1_MouseButton.SelectedIndex = 0;
                    });
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// Works as the ApplyButton counterpart for the macro editor, also on a worker thread.
        /// After the same profile choice and CheckButtonL check, it encodes the edited steps, binds
        /// the macro to the button being edited and writes the macro data.
        /// </summary>
        private void ApplyMacro()
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("========================================================");
                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply");

                // Uses the same profile selection as ApplyButton: the device profile, overridden
                // by a valid ComboBox_Profile selection.
                byte targetProfile = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile;

                bool checkL = false;
                this.Dispatcher.Invoke(() =>
                {
                    if (ProfileModule.ComboBox_Profile != null &&
                        ProfileModule.ComboBox_Profile.SelectedIndex >= 0)
                    {
                        targetProfile = (byte)ProfileModule.ComboBox_Profile.SelectedIndex;
                    }
                    checkL = CheckButtonL(targetProfile);
                });

                if (checkL)
                {
                    // GetButtonIndex turns the device's ButtonNumber into the slot used to index
                    // ButtonData and ButtonData_CurrentMacro.
                    byte macroButton = GetButtonIndex(DataCenter._MainWindow.Device_Mouse_VERSA3008K.ButtonNumber);

                    if (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData_CurrentMacro[macroButton] != 255)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData_CurrentMacro[macroButton] = 255;
                    }

                    if (DataCenter._MainWindow.MouseType == MainWindow.EnumMouseType.VERSA3008K_Dongle)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetBatteryandFWVersion(true);
                    }

                    byte[] macroData = new byte[184];

                    // The packet carries the device's current MacroIndex, a repeat count of 1 and
                    // the RepeatByCount mode.
                    macroData = VERSA3008K_MacroData(DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroIndex, 1, MacroTriggerType.RepeatByCount);

                    // The slot's CurrentMacro entry is set to whatever ButtonData holds for that
                    // slot.
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData_CurrentMacro[macroButton] =
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[targetProfile].ButtonData[macroButton];

                    // The macro index is sent for ButtonNumber, then the packet. GetButtonData is
                    // then called so the button data is read again before the labels are redrawn.
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetMacroIndex(DataCenter._MainWindow.Device_Mouse_VERSA3008K.ButtonNumber);

                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.SetMacroData(macroData);
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.GetButtonData();

                    this.Dispatcher.Invoke(() =>
                    {
                        UIButtonStringChange();

                        // The macro editor closes, ProfileModule gets back the Z-order saved in
                        // Zindex_temp, and the button apply controls replace the macro ones.
                        MacroModule.Visibility = Visibility.Visible;
                        Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        MacroSettingBorder.Visibility = Visibility.Hidden;
                        Panel.SetZIndex(ProfileModule, Zindex_temp);

                        CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                        Macro_Apply.Visibility = Visibility.Hidden;
                        Button_Apply.Visibility = Visibility.Visible;
                    });
                }
                else
                {
                    // When CheckButtonL refuses, the editor closes the same way but nothing is
                    // written to the device.
                    this.Dispatcher.Invoke(() =>
                    {
                        Canvas_MacroSetting.Visibility = Visibility.Hidden;
                        MacroSettingBorder.Visibility = Visibility.Hidden;
                        Panel.SetZIndex(ProfileModule, Zindex_temp);
                        
                        CheckBox_MacroRecord.Visibility = Visibility.Hidden;
                        Macro_Apply.Visibility = Visibility.Hidden;
                        Button_Apply.Visibility = Visibility.Visible;
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    });
                }

                Thread.Sleep(100);

                // Re-enables the panel and Macro_Apply, which Button_MacroApply_Click disabled.
                this.Dispatcher.InvokeAsync(() =>
                {
                    Canvas_PopContent.IsEnabled = true;

                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;

                    Macro_Apply.IsEnabled = true;
                });

                DataCenter._MainWindow.ProgramLogMessagePrint("Marco Apply Finish");
            }
            catch (Exception ex)
            {
                this.Dispatcher.InvokeAsync(() =>
                {
                    Canvas_PopContent.IsEnabled = true;
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                    Macro_Apply.IsEnabled = true;
                });

                DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : ApplyMacro\n\tInnerException : " + ex.InnerException +
                    "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Packs up to 60 steps of HookHandle.Mouse_MacroAllStepList into a 184-byte packet. A
        /// 4-byte header (mode, macroIndex, repeatTime, step count) is followed by 3 bytes per
        /// step, and 4 + 60 * 3 = 184 exactly fills it. Each step is a key code, then a byte whose
        /// bit 7 marks a release and whose low 7 bits hold a delay's high part, then the delay's
        /// low byte.
        /// </summary>
        public byte[] VERSA3008K_MacroData(byte macroIndex, byte repeatTime, MacroTriggerType trigger = MacroTriggerType.RepeatByCount)
        {
            ObservableCollection<HookHandle.MacroOneStep> macroSteps = HookHandle.Mouse_MacroAllStepList;
            // A null list gives a header with count 0 and no steps; steps past the 60th are
            // dropped.
            int count = macroSteps?.Count ?? 0;
            if (count > 60) count = 60;

            byte[] data = new byte[184];

            // Each trigger type has its own mode byte, and values outside the enum fall back to
            // the RepeatByCount byte.
            switch (trigger)
            {
                case MacroTriggerType.RepeatByCount:
                    data[0] = 0x01;
                    break;
                case MacroTriggerType.RepeatUntilAnyKey:
                    data[0] = 0x21;
                    break;
                case MacroTriggerType.RepeatUntilRelease:
                    data[0] = 0x11;
                    break;
                default:
                    data[0] = 0x01;
                    break;
            }

            data[1] = macroIndex;
            data[2] = repeatTime;
            data[3] = (byte)count;

            int index = 4;

            // The localized press text is read on the UI thread because this method is called from
            // the ApplyMacro worker.
            string pressText = Dispatcher.Invoke(new Func<string>(() => TryFindResource("T_String_Press") as string));

            for (int i = 0; i < count; i++)
            {
                var step = macroSteps[i];
                // A null step still takes its 3 bytes (key 0, press, delay 2), so later steps keep
                // their positions.
                if (step == null)
                {
                    data[index] = 0x00;
                    data[index + 1] = 0x00;
                    data[index + 2] = 0x02;
                    index += 3;
                    continue;
                }

                byte keyCode = step.MouseHIDCode;
                // A step counts as a press when its instruction contains the press text, ignoring
                // case. A null instruction makes the comparison null >= 0, which is false, so it
                // is encoded as a release.
                bool isKeyDown =  step.instruction?.IndexOf(pressText, StringComparison.OrdinalIgnoreCase) >= 0;
                int delay = step._delaytime;

                // Delays are clamped to 2..32767 because only 15 bits are stored: 7 in the flag
                // byte and 8 in the low byte.
                if (delay < 2) delay = 2;
                if (delay > 0x7FFF) delay = 0x7FFF;

                // A step's delay is written into the previous step's slot, so it is the wait
                // between that step and this one; the first step's own delay is not stored.
                // Example: step 1 with 300 ms (0x12C) puts 0x01, ORed with step 0's release bit,
                // in byte 5 and 0x2C in byte 6.
                if (i > 0)
                {
                    int prev = 4 + (i - 1) * 3;
                    if (prev + 2 < data.Length)
                    {
                        byte type = (byte)(data[prev + 1] & 0x80);
                        byte high = (byte)((delay >> 8) & 0x7F);
                        data[prev + 1] = (byte)(type | high);
                        data[prev + 2] = (byte)(delay & 0xFF);
                    }
                }

                // The step's own slot starts with delay 0; the next step or the closing block
                // below fills it in.
                data[index] = keyCode;
                data[index + 1] = isKeyDown ? (byte)0x00 : (byte)0x80;
                data[index + 2] = 0x00;
                index += 3;
            }

            // The last step gets a fixed 2 ms delay. Example: with 3 steps it sits at offset 4 + 2
            // * 3 = 10, and bytes 11 and 12 are written.
            if (count > 0)
            {
                int last = 4 + (count - 1) * 3;
                if (last + 2 < data.Length)
                {
                    int delay = 2;
                    byte type = (byte)(data[last + 1] & 0x80);
                    byte high = (byte)((delay >> 8) & 0x7F);
                    data[last + 1] = (byte)(type | high);
                    data[last + 2] = (byte)(delay & 0xFF);
                }
            }

            return data;
        }

        private void UIButtonStringChange()
        {
            // Refreshes the labels of all eight button slots.
            for (int i = 0; i < 8; i++)
            {
                ButtonSetting_ChangeButtonString(i);
            }
        }

        private void ButtonSetting_ChangeButtonString(int ButtonNumber)
        {
            string buttonLabel;
            // Reads the assigned value of slot ButtonNumber from the device's current Profile, not
            // from the profile chosen in ProfileModule, and turns it into a label.
            switch (DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(byte)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].ButtonData[ButtonNumber])
            {
                case 208: buttonLabel = TryFindResource("T_String_ButtonL") as string; break;
                case 209: buttonLabel = TryFindResource("T_String_ButtonR") as string; break;
                case 210: buttonLabel = TryFindResource("T_String_ButtonM") as string; break;
                case 211: buttonLabel = TryFindResource("T_String_Forward") as string; break;
                case 212: buttonLabel = TryFindResource("T_String_Backward") as string; break;
                case 213: buttonLabel = TryFindResource("T_String_DPIlevelPlus") as string; break;
                case 214: buttonLabel = TryFindResource("T_String_DPIlevelMinus") as string; break;
                case 215: buttonLabel = TryFindResource("T_String_ScrollUp") as string; break;
                case 216: buttonLabel = TryFindResource("T_String_ScrollDown") as string; break;

                case 238: buttonLabel = TryFindResource("T_String_PlayPause") as string; break;
                case 236: buttonLabel = TryFindResource("T_String_Stop") as string; break;
                case 237: buttonLabel = TryFindResource("T_String_PreTrack") as string; break;
                case 239: buttonLabel = TryFindResource("T_String_NextTrack") as string; break;
                case 235: buttonLabel = TryFindResource("T_String_Mute") as string; break;
                case 233: buttonLabel = TryFindResource("T_String_VolumeDown") as string; break;
                case 234: buttonLabel = TryFindResource("T_String_VolumeUp") as string; break;

                // For 255, the literal text Disable is used when the resource is missing or empty.
                case 255:
                    buttonLabel = TryFindResource("T_String_Disable") as string;
                    if (string.IsNullOrEmpty(buttonLabel))
                        buttonLabel = "Disable";
                    break;

                // Any other value is treated as a macro. 0 and 1 both map to MacroName[0], and
                // 2–30 map to MacroName[value - 1] when the array is long enough. Everything else
                // gets the T_String_Macro_ text plus (value - 1) % 7 + 1; for example, 40 gives 39
                // % 7 + 1 = 5. Unlisted codes such as 232 also end up here.
                default:
                    byte buttonValue = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(byte)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].ButtonData[ButtonNumber];
                    byte macroIndex;

                    if (buttonValue == 0)
                    {
                        macroIndex = 0;
                        buttonLabel = DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[macroIndex];
                    }
                    else if (buttonValue >= 1 && buttonValue <= 30)
                    {
                        macroIndex = (byte)(buttonValue - 1);
                        if (macroIndex >= 0 && macroIndex < DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName.Length)
                        {
                            buttonLabel = DataCenter._MainWindow.Device_Mouse_VERSA3008K.DeviceNameData_Show.MacroName[macroIndex];
                        }
                        else
                        {
                            buttonLabel = TryFindResource("T_String_Macro_") as string + " " + ((buttonValue - 1) % 7 + 1);
                        }
                    }
                    else
                    {
                        buttonLabel = TryFindResource("T_String_Macro_") as string + " " + ((buttonValue - 1) % 7 + 1);
                    }
                    break;
            }

            // The label goes into the Content of the key at position ButtonNumber in
            // Dict_RadioToPath's enumeration.
            Dict_RadioToPath.ElementAt(ButtonNumber).Key.Content = buttonLabel;
        }

        private void ComboBox_PollingRateSwitch_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // Stores the selected index as the profile's pending PollingRate_Temp. Angle snap can
            // be toggled only for index 3 and above.
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(byte)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].PollingRate_Temp = Convert.ToByte(cb.SelectedIndex);

            if (cb.SelectedIndex < 3)
            {
                CheckBox_AngleSnap.IsEnabled = false;
            }
            else
            {
                CheckBox_AngleSnap.IsEnabled = true;
            }
        }

        private void ComboBox_PollingRateSwitch_PreviewMouseWheel(Object sender, MouseWheelEventArgs e)
        {
            // Moves the selection one step per wheel event: up for a positive Delta, down for a
            // negative one, stopping at the first and last items. Marking the event handled stops
            // the default wheel handling. Example: with 4 items at index 3, turning down keeps
            // index 3.
            ComboBox cb = sender as ComboBox;
            int current = cb.SelectedIndex;
            int maxIndex = cb.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (current > 0)
                    cb.SelectedIndex--;
            }
            else if (e.Delta < 0)
            {
                if (current < maxIndex)
                    cb.SelectedIndex++;
            }
            e.Handled = true;
        }

        private void ComboBox_LiftSwitch_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Index 0 stores Lift_temp 1 and index 1 stores 2. Other indices, including -1 when
            // nothing is selected, leave it unchanged.
            int num = (sender as ComboBox).SelectedIndex;

            switch (num)
            {
                case 0:
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(byte)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].Lift_temp = 1;

                    break;
                case 1:
                    DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(byte)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].Lift_temp = 2;

                    break;
                default:
                    break;
            }
        }

        private void ComboBox_DebouncingTime_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // The index itself is stored as the pending DebouncingTime_Temp.
            DataCenter._MainWindow.Device_Mouse_VERSA3008K.MouseData[(byte)DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile].DebouncingTime_Temp = Convert.ToByte(cb.SelectedIndex);
        }

        private void ComboBox_LiftSwitch_PreviewMouseWheel(Object sender, MouseWheelEventArgs e)
        {
            // Uses the same clamped one-step wheel behavior as the polling rate combo box.
            ComboBox cb = sender as ComboBox;
            int current = cb.SelectedIndex;
            int maxIndex = cb.Items.Count - 1;

            if (e.Delta > 0)
            {
                if (current > 0)
                    cb.SelectedIndex--;
            }
            else if (e.Delta < 0)
            {
                if (current < maxIndex)
                    cb.SelectedIndex++;
            }
            e.Handled = true;
        }

        private void CheckBox_AngleSnap_Checked(Object sender, RoutedEventArgs e)
        {
        }

        private void CheckBox_AngleSnap_Unchecked(Object sender, RoutedEventArgs e)
        {
        }
    }
}
