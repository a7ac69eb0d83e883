/*
 * Applies a stored game profile to the keyboard, records keyboard macros through a low-level
 * Windows hook, and handles several settings controls. ApplyGameProfile runs on a worker thread.
 * It reads three JSON profiles, sends key mapping, SnapKey and magnetic data to the device in
 * timed steps, then overwrites the current profile file. Macro recording shares static HookHandle
 * fields across its steps. The Checked handler installs the hook, KeyboardHookProc fills the
 * fields on each key event, and ShowMacroList turns each new event into a step on the UI thread.
 * The Unchecked handler removes the hook and validates the steps. ConvertToHexString encodes the
 * steps into hex strings.
 */
using CommonAPI;
using HidSharp;
using HidSharp.Reports.Encodings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700 : UserControl
    {
        /// <summary>
        /// Any mode other than "FPS" selects the rhythm game file and name. The work runs inside
        /// Task.Run while the loading popup is shown. If a file is missing or any JSON deserializes
        /// to null, the worker returns quietly: nothing is sent or written, and no log line is
        /// printed, but the finally block still hides the popup.
        /// </summary>
        private async void ApplyGameProfile(string mode)
        {
            // The index is captured once, so the device profile, the file that is overwritten and
            // the combo box selection all refer to the same slot, even if _currentProfileIndex
            // changes while the worker runs.
            int targetIndex = _currentProfileIndex;
            byte pId = (byte)targetIndex;

            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

            try
            {
                await System.Threading.Tasks.Task.Run(() =>
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();
                    string currentFile = GetProfileJsonPath(targetIndex);
                    string defaultBase = System.IO.Path.Combine(ProfileFolder, "Default_Profile.json");
                    string gameFileName = (mode == "FPS") ? "FPS.json" : "Rhythm Game.json";
                    string gameProfilePath = System.IO.Path.Combine(ProfileFolder, gameFileName);

                    if (!File.Exists(currentFile) || !File.Exists(defaultBase) || !File.Exists(gameProfilePath)) return;

                    var currentPayload = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(currentFile));
                    var defaultPayload = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(defaultBase));
                    var targetPayload = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(gameProfilePath));

                    if (currentPayload == null || defaultPayload == null || targetPayload == null) return;

                    // The hardware profile is selected first, so the snap restore and the mapping
                    // that follow go to slot pId. The sleeps between steps give the device time
                    // before the next batch of commands.
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetProfile(pId);
                    Thread.Sleep(50);
                    RestoreSnapToDefault(currentPayload, defaultPayload);
                    MappingToProfile(pId, currentPayload, targetPayload);

                    Thread.Sleep(250);

                    // SnapKey 處理
                    var snapKeys = targetPayload.Keys.Where(k => k.KeyStatus == "SnapKey").ToList();

                    if (snapKeys.Count > 0)
                    {
                        for (int i = 0; i < snapKeys.Count; i++)
                        {
                            var key = snapKeys[i];
                            // HardwareID is parsed as hexadecimal. For example, "1A" becomes 0x1A.
                            // A value above FF throws, and the catch block below then logs the
                            // failure.
                            byte hwid = Convert.ToByte(key.HardwareID, 16);
                            // 0xFF is sent when the key has no DataGroups[13]. Otherwise only the
                            // first byte of that group's hex string is used.
                            byte dps = 0xFF;
                            if (key.DataGroups.Count > 13)
                                dps = HexStringToByteArray(key.DataGroups[13])[0];

                            // 標記：如果是陣列中的最後一個元素，則 isLast = 1
                            byte isLast = (i == snapKeys.Count - 1) ? (byte)1 : (byte)0;
                            DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(hwid, dps, isLast);
                            Thread.Sleep(30);
                        }
                        Thread.Sleep(250);
                    }

                    ApplyImportedMagneticSettings(targetPayload);

                    // The cached rate and the device are both reset to 0, and the combo box is set
                    // to index 0 below, so all three agree after a game profile is applied.
                    DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate = 0;//polling rate的預設值為0
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetPollingRate(0);//polling rate的預設值為0

                    // 更新 UI 與存檔
                    string newName = (mode == "FPS") ? "FPS" : "Rhythm Game";
                    // The game template's ID and name are replaced before saving, so the file in
                    // slot targetIndex holds the template's settings under the game name.
                    targetPayload.ProfileID = targetIndex;
                    targetPayload.ProfileName = newName;
                    string jsonResult = JsonConvert.SerializeObject(targetPayload, Formatting.Indented);
                    File.WriteAllText(currentFile, jsonResult);

                    sw.Stop();

                    // UI 更新與背景渲染
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // 1. 更新回報率 UI
                        if (PollingRate_Combobox != null)
                        {
                            PollingRate_Combobox.SelectedIndex = 0;
                        }

                        // 2. 更新設定檔名稱
                        if (targetIndex >= 0 && targetIndex < ProfileList.Count)
                        {
                            ProfileList[targetIndex].Name = newName;
                            Profile_Combobox.Items.Refresh();
                            // The handler is detached while SelectedIndex is set, so this
                            // programmatic change does not run ComboBox_ProfileSelectionChanged.
                            // It is re-attached right after.
                            Profile_Combobox.SelectionChanged -= ComboBox_ProfileSelectionChanged;
                            Profile_Combobox.SelectedIndex = targetIndex;
                            Profile_Combobox.SelectionChanged += ComboBox_ProfileSelectionChanged;
                        }
                    });

                    // BeginInvoke queues the key repaint without waiting, so the worker finishes
                    // without waiting for the repaint.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        InitAllKeysBackground();
                        RestoreKeyStatusUI(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);

                        DataCenter._MainWindow.ProgramLogMessagePrint($"成功以{mode}覆蓋檔案");
                    }));
                });
            }
            catch (Exception)
            {
                // Exceptions thrown inside Task.Run reach this catch through the await. Examples
                // are a malformed JSON file, a bad hex string or a device error.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DataCenter._MainWindow.ErrorLogMessagePrint(mode + "檔案覆蓋失敗");
                });
            }
            finally
            {
                //無論成功或失敗，都回到主線程關閉遮罩
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
                });
            }
        }

        /// <summary>
        /// Sends the imported magnetic settings in a fixed order: per-key modes in three chunks,
        /// then five two-byte-per-key tables, then the per-key DKS and MT blocks. Each send is
        /// followed by a Thread.Sleep, so this blocks the calling thread. Here that is the worker
        /// thread started by ApplyGameProfile.
        /// </summary>
        private void ApplyImportedMagneticSettings(KeyboardProfile importedProfile)
        {
            
            // 1. 提取數據
            byte[] Get2ByteBatch(int dataGroupIndex)
            {
                // The 300-byte table holds two bytes per hardware ID. The offset is the hex ID
                // times 2. For example, ID "0A" with the group "1F 00" gives batch[20] = 0x1F and
                // batch[21] = 0x00. Keys with ID 150 (0x96) or higher fail the bounds test and are
                // skipped. Entries with fewer than two space-separated tokens leave their bytes at
                // 0.
                byte[] batch = new byte[300];
                foreach (var key in importedProfile.Keys)
                {
                    int offset = Convert.ToInt32(key.HardwareID, 16) * 2;
                    if (key.DataGroups.Count > dataGroupIndex && offset + 1 < batch.Length)
                    {
                        string[] parts = key.DataGroups[dataGroupIndex].Split(' ');
                        if (parts.Length >= 2)
                        {
                            batch[offset] = Convert.ToByte(parts[0], 16);
                            batch[offset + 1] = Convert.ToByte(parts[1], 16);
                        }
                    }
                }
                return batch;
            }

            // The mode table holds one byte per hardware ID, for 3 × 56 = 168 IDs, read from
            // DataGroups[4] as a single hex byte. IDs without data keep mode 0, and IDs of 168 or
            // higher are dropped.
            byte[] modes = new byte[3 * 56];
            foreach (var key in importedProfile.Keys)
            {
                int offset = Convert.ToInt32(key.HardwareID, 16);
                if (key.DataGroups.Count > 4 && offset < modes.Length) modes[offset] = Convert.ToByte(key.DataGroups[4], 16);
            }

            // The mode table goes out as chunks 0, 1 and 2. Chunk m covers IDs m*56 to m*56+55,
            // and only chunk 2 carries the end flag.
            for (int m = 0; m < 3; m++)
            {
                byte[] modeBatch = new byte[56];
                int start = m * 56;
                if (start < modes.Length) Array.Copy(modes, start, modeBatch, 0, Math.Min(56, modes.Length - start));

                //modeBatch 如果這個包包是陣列的「最後一個」，就設定為 1（代表結束），否則為 0
                byte isEnd = (m == 2) ? (byte)1 : (byte)0;
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_Mode((byte)m, isEnd, modeBatch);
                Thread.Sleep(20);
            }
            Thread.Sleep(250);
            // The data group indexes map to the settings as follows: 5 is press trigger, 6 is
            // release trigger, 8 is RT release, 9 is deadzone and 7 is RT press. The RT press send
            // goes last and is the only one of the five that passes 1 as the final argument.
            ExecuteBatchSend_Sequence(Get2ByteBatch(5), DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_PressTrigger, 0);
            ExecuteBatchSend_Sequence(Get2ByteBatch(6), DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ReleaseTrigger, 0);
            ExecuteBatchSend_Sequence(Get2ByteBatch(8), DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTReleaseTrigger, 0);
            ExecuteBatchSend_Sequence(Get2ByteBatch(9), DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ButtonDeadzone, 0);
            ExecuteBatchSend_Sequence(Get2ByteBatch(7), DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTPressTrigger, 1);
            Thread.Sleep(250);

            // DKS and MT keys are sent one key at a time, after all the table sends above have
            // finished.
            var specialKeys = importedProfile.Keys.Where(k => k.KeyStatus == "DKS" || k.KeyStatus == "MT").ToList();

            if (specialKeys.Count > 0)
            {
                // 2. 循序 Blocking 發送
                foreach (var key in specialKeys)
                {
                    byte hwid = Convert.ToByte(key.HardwareID, 16);

                    if (key.KeyStatus == "DKS")
                    {

                        // A. DKS Block 1
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS1(hwid, key.RTToggle);
                        Thread.Sleep(20);

                        // B. DKS Block 2 (DataGroups[11])
                        if (key.DataGroups.Count > 11)
                        {
                            byte[] d2 = HexStringToByteArray(key.DataGroups[11]);
                            if (d2.Length >= 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS2(hwid, d2[0], d2[1]);
                                Thread.Sleep(20);
                            }
                        }

                        // C. DKS Block 3 (DataGroups[14])
                        if (key.DataGroups.Count > 14)
                        {
                            byte[] d3 = HexStringToByteArray(key.DataGroups[14]);
                            if (d3.Length >= 4)
                            {
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS3(hwid, d3);
                                Thread.Sleep(100);
                            }

                        }
                    }
                    else if (key.KeyStatus == "MT")
                    {
                        // MT Block 1
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMT1(hwid, key.RTToggle);
                        Thread.Sleep(20);

                        // MT Block 2 (DataGroups[12])
                        if (key.DataGroups.Count > 12)
                        {
                            byte[] mt2 = HexStringToByteArray(key.DataGroups[12]);
                            if (mt2.Length >= 1)
                            {
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMT2(hwid, mt2[0]);
                                Thread.Sleep(100);
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Recording is refused once 32 steps exist. In that case the box is unchecked again, which
        /// runs the Unchecked handler.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, RoutedEventArgs e)
        {
            // 狀態正確，切換圖片
            if (_strike700Images.ContainsKey("img_pause"))
                img_Record.Source = _strike700Images["img_pause"];
            if (HookHandle.Keyboard_MacroAllStepList.Count >= 32)
            {
                DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_MaxMacro") as string) + " 32";
                DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                CheckBox_MacroRecord.IsChecked = false;
                return;
            }
            // The hook is installed only when the check did not come from the keyboard. A keyboard
            // re-check, like the one the Unchecked handler forces, leaves the earlier hook
            // running, so it is not installed a second time.
            if (!(InputManager.Current.MostRecentInputDevice is KeyboardDevice))
            {
                HookHandle.Keyboard_bFirstKeyRecord = true;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                using (Process curProcess = Process.GetCurrentProcess())
                {
                    using (ProcessModule curModule = curProcess.MainModule)
                    {
                        // The delegate is stored in a static field so it stays referenced while
                        // Windows holds a pointer to it. If the garbage collector freed it, the
                        // hook callback would fail.
                        HookHandle.m_KbdHookProc = KeyboardHookProc;
                        HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(HookHandle.WH_KEYBOARD_LL, HookHandle.m_KbdHookProc, HookHandle.GetModuleHandle(curModule.ModuleName), 0);
                    }
                }
            }
            // Saving stays disabled while recording. The Unchecked handler enables it again and
            // then validates the steps.
            Button_MacroData_Save.IsEnabled = false;
        }

        /// <summary>
        /// Depth-first search of the visual tree. It returns the object itself if it is a
        /// ScrollViewer, otherwise the first ScrollViewer found among its descendants in child
        /// order, or null when there is none.
        /// </summary>
        private ScrollViewer GetScrollViewer(DependencyObject depObj)
        {
            if (depObj is ScrollViewer) return depObj as ScrollViewer;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);
                var result = GetScrollViewer(child);
                if (result != null) return result;
            }
            return null;
        }

        /// <summary>
        /// Wheel up gives a positive Delta, so subtracting it lowers the offset and scrolls the
        /// list up. Marking the event handled stops the ListView's own wheel scrolling.
        /// </summary>
        private void ListView_MacroSetting_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = GetScrollViewer(ListView_MacroSetting);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
                e.Handled = true;
            }
        }

        private void ListView_MacroSetting_Loaded(object sender, RoutedEventArgs e)
        {
            var scrollViewer = GetScrollViewer(ListView_MacroSetting);
            // Passing true as the last argument makes MyMouseWheelH run even for wheel events that
            // were already marked handled.
            if (scrollViewer != null)
                scrollViewer.AddHandler(ScrollViewer.MouseWheelEvent, new RoutedEventHandler(this.MyMouseWheelH), true);
        }

        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            var me = (MouseWheelEventArgs)e;
            var scrollViewer = GetScrollViewer(ListView_MacroSetting);
            if (scrollViewer != null)
            {
                double delta = me.Delta;
                double offset = scrollViewer.VerticalOffset;
                scrollViewer.ScrollToVerticalOffset(offset - delta);
            }
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Blocks the UI thread for 200 ms on every selection change in the macro list.
            Thread.Sleep(200);
        }

        /// <summary>
        /// Runs on each low-level keyboard event while the hook is installed. It writes the key
        /// state into static HookHandle fields, then queues the UI work through the dispatcher. It
        /// always passes the event on to the next hook, so keys still reach other applications.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            var kbd = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            // Under the Windows hook contract, a negative nCode must be passed straight on without
            // processing.
            if (nCode < 0)
                return HookHandle.CallNextHookEx(HookHandle.m_KbdHookHandle, nCode, (IntPtr)wParam, lParam);
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Keyboard_KeyPress = kbd.vkCode;
                // A vkCode of 255 is remapped by scan code to the codes 256, 257 or 258. These
                // values lie outside the byte range of real virtual-key codes, so the table lookup
                // can tell these keys apart.
                if (HookHandle.Keyboard_KeyPress == 255)
                {
                    //右Ctrl鍵
                    if (kbd.scanCode == 112)
                    {
                        HookHandle.Keyboard_KeyPress = 256;
                    }
                    //右Shift鍵
                    else if (kbd.scanCode == 121)
                    {
                        HookHandle.Keyboard_KeyPress = 257;
                    }
                    //右Alt鍵
                    else if (kbd.scanCode == 125)
                    {
                        HookHandle.Keyboard_KeyPress = 258;
                    }
                    kbd.vkCode = HookHandle.Keyboard_KeyPress;
                }
                // Codes 93, 236, 237, 238 and an unremapped 255 are not recorded. For these codes
                // the state fields keep their previous values.
                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 236 && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238 && HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = "Press ";
                    HookHandle.Keyboard_IsDown = true;
                    HookHandle.Keyboard_ButtonDown = true;
                    // A held key repeats key-down events with the same code. Only the first one
                    // sets ShowString, so auto-repeat adds one step rather than many.
                    if (HookHandle.Keyboard_tempKeyPress != HookHandle.Keyboard_KeyPress)
                    {
                        HookHandle.Keyboard_ShowString = true;
                        HookHandle.Keyboard_PressCount++;
                        HookHandle.Keyboard_tempKeyPress = HookHandle.Keyboard_KeyPress;
                    }
                    else
                        HookHandle.Keyboard_ShowString = false;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Keyboard_KeyRelease = kbd.vkCode;
                if (HookHandle.Keyboard_KeyRelease == 255)
                {
                    if (kbd.scanCode == 112)
                    {
                        HookHandle.Keyboard_KeyRelease = 256;
                    }
                    else if (kbd.scanCode == 121)
                    {
                        HookHandle.Keyboard_KeyRelease = 257;
                    }
                    else if (kbd.scanCode == 125)
                    {
                        HookHandle.Keyboard_KeyRelease = 258;
                    }
                    kbd.vkCode = HookHandle.Keyboard_KeyRelease;
                }
                // The filter checks Keyboard_KeyPress, the code of the last key-down, not the
                // released code.
                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 236 && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238 && HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = "Release ";
                    HookHandle.Keyboard_IsDown = false;
                    HookHandle.Keyboard_ButtonDown = false;
                    HookHandle.Keyboard_PressCount--;
                    HookHandle.Keyboard_ShowString = true;
                    // Clearing the remembered code lets a later press of the same key be recorded
                    // again.
                    if (HookHandle.Keyboard_tempKeyPress == HookHandle.Keyboard_KeyRelease)
                        HookHandle.Keyboard_tempKeyPress = 0;
                }
            }
            if (HookHandle.Keyboard_ShowString)
            {
                try
                {
                    // The scan-to-HID table is reloaded for the current input language on every
                    // recorded event, so a language switch during recording takes effect on the
                    // next key.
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
                HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(kbd.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Keyboard_Strike700.MaxMacroNumber;
                HookHandle.GM31_GM31WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom(kbd.vkCode);
            }
            // The state is copied to locals before BeginInvoke because the next hook event may
            // overwrite the static fields before the queued delegate runs.
            string snapKeyString = HookHandle.Keyboard_KeyString;
            bool snapIsDown = HookHandle.Keyboard_IsDown;
            bool snapShowString = HookHandle.Keyboard_ShowString;

            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Testing_tab 顯示時更新按鍵測試畫面
                if (Testing_tab.Visibility == Visibility.Visible)
                {
                    UpdateKeyTestDisplay(snapKeyString, snapIsDown, snapShowString);
                }

                // ShowMacroList reads HookHandle.Keyboard_ShowString directly when it runs rather
                // than the copied value.
                ShowMacroList(HookHandle.MaxMacroNumber);
            }));

            return HookHandle.CallNextHookEx(HookHandle.m_KbdHookHandle, nCode, (IntPtr)wParam, lParam);
        }

        /// <summary>
        /// Adds one macro step per ShowString event and clears the flag at once, so each key event
        /// is consumed only once. The delay stored on a step is the time since the previous step.
        /// It is rounded down to a multiple of 10 ms and capped at 65530.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Keyboard_ShowString)
            {
                HookHandle.Keyboard_ShowString = false;
                double interval = 0.0;
                endTime = DateTime.Now;
                bool isFirstRecord = HookHandle.Keyboard_bFirstKeyRecord;
                // For the first event of a recording session, elapsed time is not used. The delay
                // is 0 for an empty list. For a non-empty list it is 10 ms, or the fixed interval
                // raised to at least 10 when that option is on.
                if (isFirstRecord)
                {
                    if (HookHandle.Keyboard_MacroAllStepList.Count == 0)
                    {
                        interval = 0;
                    }
                    else
                    {
                        if (Toggle_FixedInterval != null && Toggle_FixedInterval.IsChecked == true)
                        {
                            if (int.TryParse(Regex.Replace(TextBox_FixedInterval.Text, "[^\\d]", ""), out int fixedValue))
                                interval = (fixedValue > 10) ? fixedValue : 10;
                            else
                                interval = 10;
                        }
                        else
                        {
                            interval = 10; // 定時關閉時，第一步固定給 10ms
                        }
                    }
                    HookHandle.Keyboard_bFirstKeyRecord = false;
                }
                else
                {
                    if (Toggle_FixedInterval != null && Toggle_FixedInterval.IsChecked == true)
                    {
                        if (int.TryParse(Regex.Replace(TextBox_FixedInterval.Text, "[^\\d]", ""), out int fixedValue))
                            interval = fixedValue;
                        else
                            interval = 10;
                    }
                    else
                    {
                        // Without a fixed interval, the delay is the elapsed time since the
                        // previous step, floored to whole milliseconds. For example, 47.8 ms
                        // becomes 47, and the rounding below turns it into 40.
                        interval = Math.Floor((endTime - beginTime).TotalMilliseconds);
                    }
                }

                beginTime = DateTime.Now;
                HookHandle.MacroOneStep_Keyboard = new HookHandle.MacroOneStep(0);
                HookHandle.Keyboard_MacroAllStepList.Add(HookHandle.MacroOneStep_Keyboard);
                // The index is the step's position in the list view plus 1. The view is bound to
                // Keyboard_MacroAllStepList when recording starts.
                HookHandle.MacroOneStep_Keyboard.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Keyboard) + 1;
                HookHandle.MacroOneStep_Keyboard.instruction = HookHandle.Keyboard_KeyString;

                // 數值處理：捨去到 10ms 的倍數 (例如 41ms -> 40, 45ms -> 40)
                int finalDelay = Convert.ToInt32(interval);
                finalDelay = (finalDelay / 10) * 10;

                // 硬體限制
                if (finalDelay >= 65530) finalDelay = 65530;
                // Every step after the first gets at least 10 ms. For example, a fixed interval of
                // 5 gives 0 after rounding and then becomes 10. The first step of an empty list
                // keeps 0.
                if (!isFirstRecord && finalDelay < 10) finalDelay = 10;

                // 這裡直接寫入處理後的整數
                HookHandle.MacroOneStep_Keyboard._delaytime = finalDelay;
                HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode = HookHandle.GM31_GM31WHIDCode;

                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Keyboard);
                // Each step appends four strings in this order: index, instruction, delay and HID
                // code.
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.index.ToString());
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.instruction);
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard._delaytime.ToString());
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode.ToString());
                HookHandle.Keyboard_MacroCount++;
                HookHandle.MacroOneStep_Keyboard = null;

                // When the device maximum is reached, MacroStop is set before the box is
                // unchecked. Because MacroStop is set, the Unchecked handler removes the hook even
                // if the last input came from the keyboard.
                if (MaxMacroCount > 0 && HookHandle.Keyboard_MacroAllStepList.Count >= MaxMacroCount)
                {
                    HookHandle.Keyboard_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Counts presses minus releases for each key name and enables saving only when no key is
        /// released before it is pressed and every key ends at zero. For example, "Press A, Press
        /// B, Release A, Release B" is valid. "Release A" first, or a lone "Press A", is not.
        /// </summary>
        private void ValidateMacroSteps()
        {
            string pressString = "Press";
            string releaseString = "Release";

            //避免因為UI控制的還沒初始化而出錯
            if (Button_MacroData_Save == null)
                return;

            // 定義一個字典來追蹤 key 的按下和釋放
            Dictionary<string, int> keyPressCount = new Dictionary<string, int>();

            // 用來標記是否符合條件
            bool isValid = true;

            // 遍歷所有步驟
            foreach (var step in HookHandle.Keyboard_MacroAllStepList)
            {
                string instruction = step.instruction;

                // 確保 instruction 不為 null 或空
                if (string.IsNullOrEmpty(instruction))
                    continue;

                // 檢查是否是 "Press" 指令
                if (instruction.StartsWith(pressString))
                {
                    // 檢查 instruction 的長度是否足夠
                    if (instruction.Length >= pressString.Length)
                    {
                        // The key name is whatever follows the prefix, trimmed. For example,
                        // "Press A" gives "A". Release steps are matched by this same text.
                        string key = instruction.Substring(pressString.Length).Trim();  // 提取 "Press" 後面的 key

                        if (!keyPressCount.ContainsKey(key))
                            keyPressCount[key] = 0;

                        keyPressCount[key]++;
                    }
                }
                // 檢查是否是 "Release" 指令
                else if (instruction.StartsWith(releaseString))
                {
                    // 檢查 instruction 的長度是否足夠
                    if (instruction.Length >= releaseString.Length)
                    {
                        string key = instruction.Substring(releaseString.Length).Trim();  // 提取 "Release" 後面的 key

                        if (!keyPressCount.ContainsKey(key))
                            keyPressCount[key] = 0;

                        keyPressCount[key]--;

                        // 如果在某個 "Release" 操作前沒有 "Press"，標記為無效
                        if (keyPressCount[key] < 0)
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
            }

            // 檢查是否所有按鍵的 press 和 release 數量匹配
            if (isValid)
            {
                foreach (var count in keyPressCount.Values)
                {
                    if (count != 0)  // 如果有未配對的按鍵，則設為無效
                    {
                        isValid = false;
                        break;
                    }
                }
            }

            // 如果符合條件，啟用按鈕，否則禁用按鈕
            Button_MacroData_Save.IsEnabled = isValid;
            // Only the valid case restores the layout here. On failure it only disables the
            // button, and the caller shows the hint.
            if (isValid == true)
            {
                Macro_error_Hint.Visibility = Visibility.Collapsed;
                ListView_MacroSetting.Height = 580;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
            }
        }

        private void TextBox_FixedInterval_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks each typed input that contains a non-digit character.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        /// <summary>
        /// Normalizes the fixed interval when focus leaves. Values below 10 become 10, values above
        /// 65530 become 65530, and values in between are rounded down to a multiple of 10. For
        /// example, "123" becomes 120, "7" and an empty box become 10, and "70000" becomes 65530.
        /// </summary>
        private void TextBox_FixedInterval_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null) return;

            string input = Regex.Replace(textBox.Text, "[^\\d]", "");
            if (string.IsNullOrEmpty(input)) input = "0";

            if (int.TryParse(input, out int value))
            {
                if (value < 10)
                    value = 10;
                else if (value > 65530)
                    value = 65530;
                else
                    value = (value / 10) * 10;  // 捨去到10的倍數

                textBox.Text = value.ToString();
            }
            else
            {
                // After stripping non-digits, parsing can fail only when the number is too large
                // for int, so the maximum is used.
                textBox.Text = "65530";
            }
        }

        private void CheckBox_MacroRecord_Unchecked(object sender, RoutedEventArgs e)
        {
            // 狀態正確，切換回開始圖片
            if (_strike700Images.ContainsKey("img_start"))
                img_Record.Source = _strike700Images["img_start"];
            // === 防呆機制：如果是由鍵盤觸發關閉錄製，強迫打開回去 ===
            if (InputManager.Current.MostRecentInputDevice is KeyboardDevice && !HookHandle.Keyboard_MacroStop)
            {
                // 強迫打回 True，這會觸發 Checked 事件
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                // 確實解除鉤子
                if (HookHandle.m_KbdHookHandle != 0)
                {
                    // The handles are set to 0 after unhooking, so a later uncheck does not
                    // release them twice.
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);
                    HookHandle.m_KbdHookHandle = 0;
                }
                if (HookHandle.m_MsHookHandle != 0)
                {
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);
                    HookHandle.m_MsHookHandle = 0;
                }
            }
            // Saving is enabled first so that ValidateMacroSteps can turn it off. A disabled
            // button afterward means the steps are unbalanced, and the hint is then shown with a
            // shorter list.
            Button_MacroData_Save.IsEnabled = true;
            ValidateMacroSteps();
            if (Button_MacroData_Save.IsEnabled == false)
            {
                Macro_error_Hint.Visibility = Visibility.Visible;
                ListView_MacroSetting.Height = 480;
            }
        }

        /// <summary>
        /// Encodes each step as its HID code followed by timing bytes. The delay used for a step is
        /// the delaytime of the next step, meaning how long to wait before that step. A delaytime
        /// that fails to parse, including one above 65535, counts as 0.
        /// </summary>
        private List<string> ConvertToHexString(IList<HookHandle.MacroOneStep> steps)
        {
            List<string> tempList = new List<string>();
            for (int i = 0; i < steps.Count; i++)
            {
                byte key = steps[i].KeyboardHIDCode;
                // The final step has no following delay and is always encoded as key then "01",
                // whatever its own instruction is.
                if (i == steps.Count - 1)
                {
                    // 最後一個鍵必須為強制 Release
                    tempList.Add(key.ToString("x2"));
                    tempList.Add("01"); // VRELEASE
                    break;
                }

                // 正規化 delaytime
                string delayStr = steps[i + 1].delaytime.Replace("ms", "").Trim();
                ushort delay = 0;
                ushort.TryParse(delayStr, out delay);

                // 嚴格匹配按下動作 ("Press " 帶有空白)
                string pPrefix = "Press ";
                bool isPress = steps[i].instruction.StartsWith(pPrefix, System.StringComparison.OrdinalIgnoreCase);

                // 判斷時間長度來動態切換 1-Byte (短) 或 3-Byte (長)
                if (delay < 128)
                {
                    tempList.Add(key.ToString("x2"));
                    if (isPress)
                    {
                        byte p1 = (byte)(delay + 128);
                        tempList.Add(p1.ToString("x2"));
                    }
                    else
                    {
                        byte p1 = (byte)delay;
                        tempList.Add(p1.ToString("x2"));
                    }
                }
                else
                {
                    // Longer delays use a "80" (press) or "00" (release) marker followed by the
                    // delay in little-endian order. For example, a press with 300 ms (0x012C)
                    // gives key, "80", "2c", "01".
                    tempList.Add(key.ToString("x2"));
                    byte p1 = (byte)(delay & 0xFF);
                    byte p2 = (byte)((delay >> 8) & 0xFF);

                    if (isPress)
                    {
                        tempList.Add("80");
                        tempList.Add(p1.ToString("x2"));
                        tempList.Add(p2.ToString("x2"));
                    }
                    else
                    {
                        tempList.Add("00");
                        tempList.Add(p1.ToString("x2"));
                        tempList.Add(p2.ToString("x2"));
                    }
                }
            }
            return tempList;
        }

        private void DKS_Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The device receives the slider value truncated to an int and split into low and high
            // bytes. For example, 1234 gives L = 0xD2 and H = 0x04.
            int sliderValue = (int)this.DKS_Slider.Value;
            // The label shows the value rounded down to 10 and divided by 1000. For example,
            // 1234.5 is shown as 1.23mm, while the device gets the unrounded 1234.
            float num = (float)(this.DKS_Slider.Value - this.DKS_Slider.Value % 10.0) / 1000f;
            DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_L = (byte)(sliderValue & 0xFF);
            DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_H = (byte)((sliderValue >> 8) & 0xFF);
            // The labels are updated only when DKS_Slider_TextBlock exists, so this handler can
            // run before the controls are created.
            if (this.DKS_Slider_TextBlock != null)
            {
                this.DKS_Slider_TextBlock.Text = string.Format("{0}mm", num);
                this.DKS_Slider_press_1.Content = string.Format("{0}mm", num);
                this.DKS_Slider_press_2.Content = string.Format("{0}mm", num);
            }
        }

        private void MT_Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int num = (int)this.MT_Slider.Value;
            if (this.MT_Slider_TextBlock != null)
            {
                // The label shows the slider value rounded down to 10 ms, and the device gets the
                // value in 10 ms units. For example, 257 is shown as "250 ms" and stored as
                // PressTime 25.
                this.MT_Slider_TextBlock.Text = string.Format("{0} ms", num / 10 * 10);
            }
            int pressTime = (int)(MT_Slider.Value / 10);
            DataCenter._MainWindow.Device_Keyboard_Strike700.PressTime = (byte)pressTime;
        }

        private void CheckBox_RadioButton_AATrigger_Click(object sender, RoutedEventArgs e)
        {
            // Skipped while the UI is being updated by code, so setting the checkbox or radio
            // buttons programmatically does not send commands to the device.
            if (_isUpdatingUI)
                return;

            if (CheckBox_AATrigger.IsChecked == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode = 1;
            }
            else
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode = 0;
            }

            // If no RT radio button is checked, RTStab keeps its previous value. The mode and the
            // RT level are then sent together in one call.
            if (RaddioButton_RT_0.IsChecked == true) DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab = 0;
            else if (RaddioButton_RT_1.IsChecked == true) DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab = 1;
            else if (RaddioButton_RT_2.IsChecked == true) DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab = 2;
            else if (RaddioButton_RT_3.IsChecked == true) DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab = 3;
            else if (RaddioButton_RT_4.IsChecked == true) DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab = 4;

            DataCenter._MainWindow.Device_Keyboard_Strike700.SetAATriggerMode(
                DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode,
                DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab
            );

            DataCenter._MainWindow.ProgramLogMessagePrint(
                $"設定已更新: 防誤觸={DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode == 1}, RT={DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab}"
            );
        }

        private void CheckBox_Click_Test_icon_Toggle(object sender, RoutedEventArgs e)
        {
            // Repaints every key background, so the test icon toggle takes effect right away.
            InitAllKeysBackground();
        }
    }
}
