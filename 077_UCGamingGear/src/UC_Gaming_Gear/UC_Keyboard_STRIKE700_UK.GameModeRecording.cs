/*
 * Covers three jobs for the STRIKE700 keyboard control: overwriting the current profile slot with
 * the FPS or rhythm-game preset, recording keyboard macros, and pushing a few slider and checkbox
 * settings to the device. ApplyGameProfile runs on a worker task. It reads three JSON profiles and
 * sends a paced sequence of device commands: profile select, mapping, snap keys, the magnetic
 * tables built by ApplyImportedMagneticSettings, and polling rate. It then saves the preset over
 * the user's file and refreshes the UI through the dispatcher. Checking the record box by mouse
 * installs a low-level keyboard hook; KeyboardHookProc fills shared HookHandle fields and queues
 * ShowMacroList, which turns each new press or release into a timed step. Unchecking removes the
 * hooks, ValidateMacroSteps allows saving only when presses and releases pair up, and
 * ConvertToHexString encodes steps as hex byte strings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Text.RegularExpressions;
using CommonAPI;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    public partial class UC_Keyboard_STRIKE700_UK : System.Windows.Controls.UserControl
    {
        // 新增模式PROFILE
        private async void ApplyGameProfile(string mode)
        {
            // The preset goes into whichever slot is selected now, and the same index is cast to a
            // byte for the device's SetProfile command.
            int targetIndex = _currentProfileIndex; // 寫入到當前 Profile (0-3)
            byte pId = (byte)targetIndex;

            // 顯示 Loading 圖片
            if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Visible;

            // Exceptions thrown inside the worker task, such as a hex field that fails to convert,
            // surface at the await and land in the catch below. The finally hides the loading
            // image whether the task finished, returned early or threw.
            try
            {
                // [異步執行] 開啟 Task
                await Task.Run(() =>
                {
                    //紀錄開始時間
                    Stopwatch sw = new Stopwatch();
                    sw.Start();

                    // --- A. 路徑檢查 ---
                    string userProfilePath = GetProfileJsonPath(targetIndex);
                    string defaultPath = Path.Combine(ProfileFolder, "Default_Profile.json");
                    // Any mode string other than "FPS" selects "Rhythm Game.json", and the same
                    // test later picks the saved profile name.
                    string gameFileName = (mode == "FPS") ? "FPS.json" : "Rhythm Game.json";
                    string gamePath = Path.Combine(ProfileFolder, gameFileName);

                    // 檢查檔案是否存在，若沒有則直接跳出，不顯示錯誤訊息。
                    if (!File.Exists(userProfilePath) || !File.Exists(defaultPath) || !File.Exists(gamePath))
                    {
                        // Returning from the lambda only ends the task normally, so a missing file
                        // produces neither the success log nor the failure log; only the loading
                        // image is hidden.
                        return;
                    }

                    // --- B. 讀取 JSON  ---
                    KeyboardProfile currentProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(userProfilePath));
                    KeyboardProfile defaultProfile = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(defaultPath));
                    // currentProfile and defaultProfile go to RestoreSnapToDefault, currentProfile
                    // and gameRaw go to MappingToProfile, and gameRaw alone drives the snap-key,
                    // magnetic and save steps below.
                    KeyboardProfile gameRaw = JsonConvert.DeserializeObject<KeyboardProfile>(File.ReadAllText(gamePath));

                    if (currentProfile == null || defaultProfile == null || gameRaw == null)
                    {
                        return; // 這裡直接結束，外層 finally 會把 Loading 關掉
                    }

                    // --- C. 硬體指令發送 ---
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetProfile(pId);
                    // The device commands run in a fixed order with Thread.Sleep gaps between
                    // them. The pauses run on the worker thread, so they lengthen the sequence
                    // without freezing the window.
                    Thread.Sleep(50);

                    RestoreSnapToDefault(currentProfile, defaultProfile);
                    MappingToProfile(pId, currentProfile, gameRaw);

                    Thread.Sleep(250);
                    // Snap keys are taken from the game preset, not from the current profile, and
                    // each one is sent as its own command.
                    List<KeyUnit> snapKeys = gameRaw.Keys.Where(k => k.KeyStatus == "SnapKey").ToList();
                    if (snapKeys.Count > 0)
                    {
                        for (int i = 0; i < snapKeys.Count; i++)
                        {
                            var key = snapKeys[i];
                            byte keyID = Convert.ToByte(key.HardwareID, 16);
                            byte funcCode = 0xFF; //xFF表示無變更
                            // DataGroups index 13 holds the snap function as hex text. Only the
                            // first converted byte is sent, and keys with 13 or fewer groups keep
                            // 0xFF.
                            if (key.DataGroups.Count > 13)
                                funcCode = HexStringToByteArray(key.DataGroups[13])[0];
                            // The last key in the list carries 1 and every earlier key carries 0;
                            // for three snap keys the flags run 0, 0, 1.
                            byte isLast = (byte)(i == snapKeys.Count - 1 ? 1 : 0);
                            DataCenter._MainWindow.Device_Keyboard_Strike700.SetSnapKey(keyID, funcCode, isLast);
                            Thread.Sleep(30);
                        }
                        Thread.Sleep(250);
                    }
                    // 強制執行全鍵盤 磁軸設定寫入 (Mode 0, 1, 2)
                    // 確保所有鍵位的行程、觸發點平滑一致
                    ApplyImportedMagneticSettings(gameRaw);

                    DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate = 0;
                    // Polling rate index 0 is set both in the cached property and on the device,
                    // and the dispatcher block below moves PollingRate_Combobox to index 0 to
                    // match.
                    DataCenter._MainWindow.Device_Keyboard_Strike700.SetPollingRate(0);
                    string newName = mode == "FPS" ? "FPS" : "Rhythm Game";

                    // --- D. 更新 UI 與 檔案 ---
                    gameRaw.ProfileID = targetIndex;
                    // The preset object is stamped with the target slot and a fixed name, then
                    // serialized over the user's profile file, so that slot's previous contents
                    // are replaced by the preset.
                    gameRaw.ProfileName = newName;

                    string json = JsonConvert.SerializeObject(gameRaw, Formatting.Indented);
                    File.WriteAllText(userProfilePath, json);

                    // #關閉StopWatch
                    sw.Stop();

                    // --- E. 切換到 UI Thread ---
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Invoke is synchronous, so the worker waits here until the comboboxes and
                        // profile list are updated, and only then queues the background refresh.
                        PollingRate_Combobox.SelectedIndex = 0;
                        // 1. 更新資料層 (修正 Title)
                        if (targetIndex >= 0 && targetIndex < ProfileList.Count)
                        {
                            // The bounds check keeps a slot index with no list entry from throwing
                            // on the UI thread. In that case neither the name nor the combobox
                            // selection changes.
                            ProfileList[targetIndex].Name = newName;

                            // 2. [關鍵] 刷新 ComboBox 顯示 (UI)
                            Profile_Combobox.Items.Refresh();

                            // 3. 先暫時移除事件綁定，切換索引時不觸發 ComboBox_ProfileSelectionChanged
                            Profile_Combobox.SelectionChanged -= ComboBox_ProfileSelectionChanged;

                            Profile_Combobox.SelectedIndex = targetIndex;

                            // 恢復事件綁定
                            Profile_Combobox.SelectionChanged += ComboBox_ProfileSelectionChanged;
                        }
                    });

                    // 異步背景任務
                    // 先刷新背景、再顯示log訊息
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // 前置背景刷新。
                        InitAllKeysBackground();
                        // Key backgrounds are rebuilt first and then restored from the device's
                        // MappingLocation, and only after that is the success message logged.
                        RestoreKeyStatusUI(DataCenter._MainWindow.Device_Keyboard_Strike700.MappingLocation);
                        DataCenter._MainWindow.ProgramLogMessagePrint("成功以" + mode + "覆蓋檔案");

                    }));
                });
            }
            catch (Exception)
            {
                // 捕捉非預期的崩潰
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Only exceptions reach this message; the early returns for missing or
                    // null-parsing files end silently.
                    DataCenter._MainWindow.ErrorLogMessagePrint(mode + "檔案覆蓋失敗");
                });
            }
            finally
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (DataCenter._MainWindow.UI_Popup_LoadImage != null)
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = System.Windows.Visibility.Collapsed;
                });
            }
        }

        // -------------------------------------------------------------
        //  :載入設定檔磁軸參數。
        // -------------------------------------------------------------
        private void ApplyImportedMagneticSettings(KeyboardProfile importedProfile)
        {
            // Builds a 300-byte table for one DataGroups index, with two bytes per key at offset
            // HardwareID*2. For example, HardwareID "1A" (26) with the text "01 F4" writes 0x01 at
            // byte 52 and 0xF4 at byte 53. IDs above 149 fall outside the table and are skipped.
            // Keys with too few groups, or with fewer than two space-separated parts, are also
            // skipped and leave zeros.
            Func<int, byte[]> Get2ByteBatch = (dataGroupIndex) =>
            {
                byte[] buffer = new byte[300]; // 2 * 150 Keys

                foreach (var key in importedProfile.Keys)
                {
                    int keyID = Convert.ToInt32(key.HardwareID, 16);
                    int offset = keyID * 2;

                    if (key.DataGroups.Count > dataGroupIndex && offset + 1 < buffer.Length)
                    {
                        string[] parts = key.DataGroups[dataGroupIndex].Split(' ');
                        if (parts.Length >= 2)
                        {
                            buffer[offset] = Convert.ToByte(parts[0], 16);
                            buffer[offset + 1] = Convert.ToByte(parts[1], 16);
                        }
                    }
                }
                return buffer;
            };

            // --------------------------------------------------------
            // [Step 1] 發送 Mode 指令 (Chunks 0-2)
            // DataGroup[4] 是 hex 字串，轉成 byte 值
            // --------------------------------------------------------
            byte[] modeBuffer = new byte[168];
            // Each key's mode byte lands at its HardwareID in a 168-byte table. IDs of 168 or
            // more, and keys with no group at index 4, leave zeros. A HardwareID or mode text that
            // is not valid hex throws here.
            foreach (var key in importedProfile.Keys)
            {
                int keyID = Convert.ToInt32(key.HardwareID, 16);
                if (key.DataGroups.Count > 4 && keyID < modeBuffer.Length)
                {
                    modeBuffer[keyID] = Convert.ToByte(key.DataGroups[4], 16);
                }
            }

            // The table goes out as three 56-byte chunks covering bytes 0-55, 56-111 and 112-167.
            // Each carries its chunk number and a last flag that is 1 only for chunk 2. Because 3
            // × 56 equals the table size, every chunk is copied in full.
            for (int chunk = 0; chunk < 3; chunk++)
            {
                byte[] chunkData = new byte[56];
                int srcOffset = chunk * 56;
                if (srcOffset < modeBuffer.Length)
                    Array.Copy(modeBuffer, srcOffset, chunkData, 0, Math.Min(56, modeBuffer.Length - srcOffset));

                byte isLast = (byte)(chunk == 2 ? 1 : 0);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_Mode((byte)chunk, isLast, chunkData);
                Thread.Sleep(20);
            }
            Thread.Sleep(250);

            // --------------------------------------------------------
            // [Step 2] 發送 2-byte 參數 Batch (DataGroup 5-9)
            // 來源：DataGroups[5]=PressTrigger, [6]=ReleaseTrigger,
            //       [7]=RTPressTrigger, [8]=RTReleaseTrigger, [9]=ButtonDeadzone
            // 每筆為 "高位 低位" 的 hex 字串 → 轉換為 2 bytes
            // --------------------------------------------------------
            
            ExecuteBatchSend_Sequence(Get2ByteBatch(5), DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_PressTrigger, 0); //按壓觸發
            // The five batches are sent in the order press, release, RT release, deadzone, then RT
            // press. The first four pass 0 as the last argument and the RT press batch passes 1.
            ExecuteBatchSend_Sequence(Get2ByteBatch(6), DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ReleaseTrigger, 0); //放開觸發
            ExecuteBatchSend_Sequence(Get2ByteBatch(8), DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTReleaseTrigger, 0); //快放觸發
            ExecuteBatchSend_Sequence(Get2ByteBatch(9), DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_ButtonDeadzone, 0); //死區
            ExecuteBatchSend_Sequence(Get2ByteBatch(7), DataCenter._MainWindow.Device_Keyboard_Strike700.SetAllMagnetic_RTPressTrigger, 1); //快按觸發
            Thread.Sleep(250);

            // --------------------------------------------------------
            // [Step 3] 逐鍵發送特殊模式參數 (DKS, MT)
            // --------------------------------------------------------
            var specialKeys = importedProfile.Keys
                .Where(k => k.KeyStatus == "DKS" || k.KeyStatus == "MT")
                .ToList();

            // Special keys are handled after the whole-keyboard batches. A DKS key takes up to
            // three commands and an MT key up to two, each followed by a pause.
            if (specialKeys.Count > 0)
            {
                foreach (var key in specialKeys)
                {
                    byte keyID = Convert.ToByte(key.HardwareID, 16);

                    if (key.KeyStatus == "DKS")
                    {
                        // 1. DKS1: RTToggle
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS1(keyID, key.RTToggle);
                        Thread.Sleep(20);

                        // 2. DKS2: DataGroups[11]=clickOffset (2 bytes, hex)
                        if (key.DataGroups.Count > 11)
                        {
                            // For DKS keys the first command is always sent. The second and third
                            // are skipped when their group is missing or converts to fewer bytes
                            // than needed: 2 for DKS2 and 4 for DKS3.
                            byte[] dks2Data = HexStringToByteArray(key.DataGroups[11]);
                            if (dks2Data.Length >= 2)
                            {
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS2(keyID, dks2Data[0], dks2Data[1]);
                                Thread.Sleep(20);
                            }
                        }

                        // 3. DKS3: DataGroups[14]=pressIndex (4 bytes, hex)
                        if (key.DataGroups.Count > 14)
                        {
                            byte[] dks3Data = HexStringToByteArray(key.DataGroups[14]);
                            if (dks3Data.Length >= 4)
                            {
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetDKS3(keyID, dks3Data);
                                Thread.Sleep(100);
                            }
                        }
                    }
                    else if (key.KeyStatus == "MT")
                    {
                        // 1. MT1: RTToggle
                        DataCenter._MainWindow.Device_Keyboard_Strike700.SetMT1(keyID, key.RTToggle);
                        Thread.Sleep(20);

                        // 2. MT2: DataGroups[12]=速度索引
                        if (key.DataGroups.Count > 12)
                        {
                            byte[] mt2Data = HexStringToByteArray(key.DataGroups[12]);
                            if (mt2Data.Length >= 1)
                            {
                                // Only the first converted byte of DataGroups index 12 is sent,
                                // followed by a 100 ms pause instead of the 20 ms used after MT1.
                                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMT2(keyID, mt2Data[0]);
                                Thread.Sleep(100);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recording is refused once 32 steps exist: the popup shows the limit and the box is
        /// unchecked again, which runs CheckBox_MacroRecord_Unchecked.
        /// </summary>
        private void CheckBox_MacroRecord_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Change Image to pause
            if (_strike700Images.ContainsKey("img_pause"))
                img_Record.Source = _strike700Images["img_pause"];

            if (HookHandle.Keyboard_MacroAllStepList.Count >= 32)
            {
                DataCenter._MainWindow._content.Text = (TryFindResource("T_String_MaxMacro") as String) + " 32";
                DataCenter._MainWindow.grid_PopMessage.Visibility = System.Windows.Visibility.Visible;
                CheckBox_MacroRecord.IsChecked = false;
                return;
            }
            else if (!(System.Windows.Input.InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice))
            {
                // The hook is installed only when the box was toggled by something other than the
                // keyboard, such as a mouse click. bFirstKeyRecord marks the next captured step as
                // the first of this session for ShowMacroList's interval rules.
                HookHandle.Keyboard_bFirstKeyRecord = true;
                // ShowMacroList numbers each step by its position in ListView_MacroSetting.Items,
                // so the list must be bound to this same collection.
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
                using (Process curProcess = Process.GetCurrentProcess())
                using (ProcessModule curModule = curProcess.MainModule)
                {
                    // The delegate is kept in a HookHandle field so it stays referenced while
                    // Windows still calls it; a delegate with no reference could be
                    // garbage-collected while the hook is live.
                    HookHandle.m_KbdHookProc = new HookHandle.HookProc(KeyboardHookProc);
                    // WH_KEYBOARD_LL with thread id 0 hooks keyboard input for the whole desktop.
                    // The returned handle is kept for CallNextHookEx and UnhookWindowsHookEx.
                    HookHandle.m_KbdHookHandle = HookHandle.SetWindowsHookEx(
                        HookHandle.WH_KEYBOARD_LL,
                        HookHandle.m_KbdHookProc,
                        HookHandle.GetModuleHandle(curModule.ModuleName),
                        0);
                }
            }
            // Saving stays off while recording; CheckBox_MacroRecord_Unchecked turns it back on
            // only if ValidateMacroSteps passes.
            Button_MacroData_Save.IsEnabled = false;
        }

        /// <summary>
        /// Depth-first search of the visual tree. It returns depObj itself if it is a ScrollViewer,
        /// otherwise the first ScrollViewer found among its descendants in child order, or null if
        /// there is none.
        /// </summary>
        private ScrollViewer GetScrollViewer(DependencyObject depObj)
        {
            if (depObj is ScrollViewer)
            {
                return depObj as ScrollViewer;
            }
            else
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    var child = VisualTreeHelper.GetChild(depObj, i);
                    var result = GetScrollViewer(child);
                    if (result != null)
                    {
                        return result;
                    }
                }
                return null;
            }
        }

        private void ListView_MacroSetting_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Find ScrollViewer.
            ScrollViewer scroll = GetScrollViewer(ListView_MacroSetting);
            if (scroll != null)
            {
                // Wheel delta is positive when the wheel rolls forward, so subtracting it moves
                // the view up, and the delta is applied directly as the offset change. Marking the
                // event handled keeps the ListView from running its own wheel scrolling.
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset - e.Delta);
                e.Handled = true;
            }

        }
        private void ListView_MacroSetting_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ScrollViewer scroll = GetScrollViewer(ListView_MacroSetting);
            if (scroll != null)
            {
                // Passing true for handledEventsToo makes MyMouseWheelH run even for wheel events
                // that another handler has already marked handled.
                scroll.AddHandler(MouseWheelEvent, new RoutedEventHandler(MyMouseWheelH), true);
            }
        }
        private void MyMouseWheelH(object sender, RoutedEventArgs e)
        {
            // The cast holds because this handler is registered only for MouseWheelEvent in
            // ListView_MacroSetting_Loaded.
            MouseWheelEventArgs exx = (MouseWheelEventArgs)e;
            ScrollViewer scroll = GetScrollViewer(ListView_MacroSetting);
            if (scroll != null)
            {
                double d = exx.Delta;
                double offset = scroll.VerticalOffset;
                scroll.ScrollToVerticalOffset(offset - d);
            }
        }

        private void ListView_MacroSetting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Blocks the UI thread for 200 ms on every selection change in the macro list.
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// Windows calls this for every keyboard event while the hook is installed. It updates
        /// shared HookHandle fields and queues UI work, and every path passes the event on through
        /// CallNextHookEx, so other programs still receive the keys.
        /// </summary>
        private int KeyboardHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            HookHandle.KeyboardHookStruct MyKeyboardHookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            // A negative nCode must be passed straight on without processing, as the low-level
            // hook contract requires.
            if (nCode < 0)
            {
                return HookHandle.CallNextHookEx(HookHandle.m_KbdHookHandle, nCode, (IntPtr)wParam, lParam);
            }

            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Keyboard_KeyPress = MyKeyboardHookStruct.vkCode;
                // A virtual-key code of 255 is replaced by 0x100, 0x101 or 0x102 depending on the
                // scan code. The new code is written back into the local struct so the text and
                // HID lookups below use it. Any other scan code leaves 255, which the filter below
                // drops.
                if (HookHandle.Keyboard_KeyPress == 255)
                {
                    if (MyKeyboardHookStruct.scanCode == 112)
                    {
                        HookHandle.Keyboard_KeyPress = 0x0100;
                    }
                    else if (MyKeyboardHookStruct.scanCode == 121)
                    {
                        HookHandle.Keyboard_KeyPress = 0X101;
                    }
                    else if (MyKeyboardHookStruct.scanCode == 125)
                    {
                        HookHandle.Keyboard_KeyPress = 0x0102;
                    }
                    MyKeyboardHookStruct.vkCode = HookHandle.Keyboard_KeyPress;
                }
                // Key-downs with these codes set no press text and produce no new step.
                if (HookHandle.Keyboard_KeyPress != 93 &&
                    HookHandle.Keyboard_KeyPress != 0xEC &&
                    HookHandle.Keyboard_KeyPress != 0xED &&
                    HookHandle.Keyboard_KeyPress != 0xEE &&
                    HookHandle.Keyboard_KeyPress != 255
                    )
                {
                    HookHandle.Keyboard_KeyString = "Press ";
                    HookHandle.Keyboard_IsDown = true;
                    HookHandle.Keyboard_ButtonDown = true;

                    // tempKeyPress holds the last distinct pressed key. Auto-repeated key-downs of
                    // a held key therefore set ShowString false and add no step, and only a change
                    // of key counts as a new press and raises PressCount.
                    if (HookHandle.Keyboard_tempKeyPress != HookHandle.Keyboard_KeyPress)
                    {
                        HookHandle.Keyboard_ShowString = true;
                        HookHandle.Keyboard_PressCount += 1;
                        HookHandle.Keyboard_tempKeyPress = HookHandle.Keyboard_KeyPress;
                    }
                    else
                    {
                        HookHandle.Keyboard_ShowString = false;

                    }
                }
            }
            // Key up
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Keyboard_KeyRelease = MyKeyboardHookStruct.vkCode;
                if (HookHandle.Keyboard_KeyRelease == 255)
                {
                    if (MyKeyboardHookStruct.scanCode == 112)
                    {
                        HookHandle.Keyboard_KeyRelease = 0x0100;
                    }
                    else if (MyKeyboardHookStruct.scanCode == 121)
                    {
                        HookHandle.Keyboard_KeyRelease = 0X101;
                    }
                    else if (MyKeyboardHookStruct.scanCode == 125)
                    {
                        HookHandle.Keyboard_KeyRelease = 0x0102;
                    }
                    MyKeyboardHookStruct.vkCode = HookHandle.Keyboard_KeyRelease;
                }
                // The filter checks the last pressed code, not the released one, so whether a
                // release is recorded depends on the most recent press.
                if (HookHandle.Keyboard_KeyPress != 93 && 
                    HookHandle.Keyboard_KeyPress != 0XEC &&
                    HookHandle.Keyboard_KeyPress != 0XED &&
                    HookHandle.Keyboard_KeyPress != 0XEE &&
                    HookHandle.Keyboard_KeyPress != 255
                    )
                {
                    HookHandle.Keyboard_KeyString = "Release ";
                    HookHandle.Keyboard_IsDown = false;
                    HookHandle.Keyboard_ButtonDown = false;
                    HookHandle.Keyboard_PressCount -= 1;
                    HookHandle.Keyboard_ShowString = true;

                    // Clearing tempKeyPress lets the next press of the same key count again once
                    // it has been released.
                    if (HookHandle.Keyboard_tempKeyPress == HookHandle.Keyboard_KeyRelease)
                    {
                        HookHandle.Keyboard_tempKeyPress = 0;
                    }
                }
            }

            // The layout XML is reloaded for each recorded event so the text and HID code follow
            // the current input language: German, UK or the default mapping. A load failure is
            // logged, and the lookups below still run with whatever mapping is loaded.
            if (HookHandle.Keyboard_ShowString)
            {
                try
                {
                    //Determine current runtime locale to load the correct keyboard mapping XML.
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

                HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string((int)MyKeyboardHookStruct.vkCode);
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Keyboard_Strike700.MaxMacroNumber;
                // The HID code is cut to a byte and kept in a shared field, which ShowMacroList
                // copies into the new step.
                HookHandle.GM31_GM31WHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.Transfrom((int)MyKeyboardHookStruct.vkCode);
            }
            // The key string, down state and ShowString are copied before queuing because the next
            // hook call can overwrite the shared fields before the dispatcher runs the lambda.
            // ShowMacroList still reads and clears the live ShowString field.
            string snapKeyString = HookHandle.Keyboard_KeyString;
            bool snapIsDown = HookHandle.Keyboard_IsDown;
            bool snapShowString = HookHandle.Keyboard_ShowString; // **快照 ShowString**
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Testing_tab.Visibility == Visibility.Visible)
                {
                    UpdateKeyTestDisplay(snapKeyString, snapIsDown, snapShowString);
                }

                // This runs for every hook event, but ShowMacroList adds a step only if the
                // ShowString flag is set when it runs.
                ShowMacroList(HookHandle.MaxMacroNumber);

            }));
            return HookHandle.CallNextHookEx(HookHandle.m_KbdHookHandle, nCode, (IntPtr)wParam, lParam);
        }

        /// <summary>
        /// Turns the pending key text into one macro step with a delay and appends it to the shared
        /// step list and the flat string list. Recording stops once MaxMacroCount steps exist; a
        /// count of 0 sets no limit.
        /// </summary>
        private void ShowMacroList(int MaxMacroCount)
        {
            if (HookHandle.Keyboard_ShowString)
            {
                HookHandle.Keyboard_ShowString = false;
                double interval_time = 0;
                endTime = System.DateTime.Now;
                bool isFirstRecord = HookHandle.Keyboard_bFirstKeyRecord;

                // The first step of a session gets 0 if the list is empty; otherwise it gets the
                // fixed interval with a floor of 10, or 10 when the fixed toggle is off. Later
                // steps use the fixed interval or the measured time since the previous step. For
                // example, fixed text "5" gives 10 for a first step, but a later step gets 5,
                // which rounds to 0 and is then raised to 10.
                if (isFirstRecord)
                {
                    if (HookHandle.Keyboard_MacroAllStepList.Count == 0)
                    {
                        interval_time = 0;
                    }
                    else if (Toggle_FixedInterval != null && Toggle_FixedInterval.IsChecked == true)
                    {
                        if (int.TryParse(System.Text.RegularExpressions.Regex.Replace(TextBox_FixedInterval.Text, @"[^\d]", ""), out int val))
                            interval_time = val > 10 ? val : 10;
                        else
                            interval_time = 10;
                    }
                    else
                    {
                        interval_time = 10;
                    }
                    HookHandle.Keyboard_bFirstKeyRecord = false;
                }
                else
                {
                    if (Toggle_FixedInterval != null && Toggle_FixedInterval.IsChecked == true)
                    {
                        if (int.TryParse(System.Text.RegularExpressions.Regex.Replace(TextBox_FixedInterval.Text, @"[^\d]", ""), out int val))
                            interval_time = val;
                        else
                            interval_time = 10;
                    }
                    else
                    {
                        // The measured time runs from the beginTime set by the previous step; for
                        // example, 137.6 ms floors to 137 and is rounded down to 130 below.
                        interval_time = Math.Floor((endTime - beginTime).TotalMilliseconds);
                    }
                }

                beginTime = System.DateTime.Now;
                HookHandle.MacroOneStep_Keyboard = new HookHandle.MacroOneStep(0);
                HookHandle.Keyboard_MacroAllStepList.Add(HookHandle.MacroOneStep_Keyboard);
                // IndexOf finds the step only if the ListView is showing this same list; if it is
                // not there, IndexOf returns -1 and the index becomes 0.
                HookHandle.MacroOneStep_Keyboard.index = ListView_MacroSetting.Items.IndexOf(HookHandle.MacroOneStep_Keyboard) + 1;
                HookHandle.MacroOneStep_Keyboard.instruction = HookHandle.Keyboard_KeyString;
                int finalInterval = Convert.ToInt32(interval_time);
                // The delay is rounded down to a multiple of 10 and capped at 65530. Only
                // non-first steps are raised to at least 10, so the first step of an empty session
                // keeps 0.
                finalInterval -= finalInterval % 10;

                if (finalInterval >= 65530)
                {
                    finalInterval = 65530;
                }

                if (!isFirstRecord && finalInterval < 10)
                {
                    finalInterval = 10;
                }

                HookHandle.MacroOneStep_Keyboard._delaytime = finalInterval;
                HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode = HookHandle.GM31_GM31WHIDCode;
                ListView_MacroSetting.ScrollIntoView(HookHandle.MacroOneStep_Keyboard);
                // Keyboard_myStringLists grows by four strings per step, in the order index,
                // instruction, delay, HID code.
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.index.ToString());
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.instruction);
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard._delaytime.ToString());
                HookHandle.Keyboard_myStringLists.Add(HookHandle.MacroOneStep_Keyboard.KeyboardHIDCode.ToString());
                HookHandle.Keyboard_MacroCount++;
                HookHandle.MacroOneStep_Keyboard = null;
                
                if (MaxMacroCount > 0 && HookHandle.Keyboard_MacroAllStepList.Count >= MaxMacroCount)
                {
                    // Setting MacroStop lets CheckBox_MacroRecord_Unchecked remove the hooks even
                    // though the last input came from the keyboard; otherwise that handler would
                    // check the box again.
                    HookHandle.Keyboard_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Counts presses minus releases per key name, where the name is the instruction text after
        /// the prefix, trimmed. A release with no earlier press pushes the count below zero and
        /// fails at once, and any count not back at zero at the end also fails. For example, Press
        /// A, Press B, Release A, Release B passes, while Release A, Press A fails.
        /// </summary>
        private void ValidateMacroSteps()
        {
            string PRESS_PREFIX = "Press";
            string RELEASE_PREFIX = "Release";
            if (Button_MacroData_Save == null)
                return;
            Dictionary<string, int> keyStatusMap = new Dictionary<string, int>();
            bool isValid = true;
            foreach (HookHandle.MacroOneStep step in HookHandle.Keyboard_MacroAllStepList)
            {
                string instruction = step.instruction; // 映射到 instruction 欄位

                if (string.IsNullOrEmpty(instruction)) continue;

                if (instruction.StartsWith(PRESS_PREFIX))
                {
                    if (instruction.Length >= PRESS_PREFIX.Length)
                    {
                        string key = instruction.Substring(PRESS_PREFIX.Length).Trim();
                        if (!keyStatusMap.ContainsKey(key))
                        {
                            keyStatusMap[key] = 0;
                        }
                        keyStatusMap[key]++;
                    }
                }
                else if (instruction.StartsWith(RELEASE_PREFIX))
                {
                    if (instruction.Length >= RELEASE_PREFIX.Length)
                    {
                        string key = instruction.Substring(RELEASE_PREFIX.Length).Trim();
                        if (!keyStatusMap.ContainsKey(key))
                        {
                            keyStatusMap[key] = 0;
                        }
                        keyStatusMap[key]--;

                        if (keyStatusMap[key] < 0)
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
            }
            if (isValid)
            {
                foreach (int count in keyStatusMap.Values)
                {
                    if (count != 0)
                    {
                        isValid = false;
                        break;
                    }
                }
            }

            // Only the Save button is set on failure. Hiding the hint and restoring the list
            // height happen only on success, and showing the hint is left to the caller.
            Button_MacroData_Save.IsEnabled = isValid;
            if (isValid)
            {
                Macro_error_Hint.Visibility = Visibility.Collapsed;
                ListView_MacroSetting.Height = 580;
                ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
            }
        }
        private void TextBox_FixedInterval_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Rejects typed text that contains any non-digit; text that arrives by other routes is
            // stripped of non-digits again in LostFocus.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }
        private void TextBox_FixedInterval_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null) return;

            string txt = System.Text.RegularExpressions.Regex.Replace(tb.Text, @"[^\d]", "");
            // An empty or digit-free box becomes 0, which the clamp raises to 10. A digit string
            // too long for an int fails TryParse and falls back to 65530.
            if (string.IsNullOrEmpty(txt)) txt = "0";

            if (int.TryParse(txt, out int val))
            {
                // 1. 基礎範圍檢查 (10ms ~ 65530ms)
                if (val < 10) val = 10;
                else if (val > 65530) val = 65530;

                // 2. 強制轉成 10ms 整數倍 (無條件捨去)
                // 範例: 25ms -> 20ms, 8ms -> 10ms, 123ms -> 120ms
                val = val - (val % 10);

                tb.Text = val.ToString();
            }
            else
            {
                // 輸入非數字或無法解析時的保底數值
                tb.Text = "65530";
            }
        }

        private void CheckBox_MacroRecord_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            //Change image to play
            if (_strike700Images.ContainsKey("img_start"))
                img_Record.Source = _strike700Images["img_start"];


            // If the uncheck came from the keyboard and the step limit has not stopped recording,
            // the box is checked again and recording goes on. The Checked handler installs no new
            // hook for keyboard input, so the existing hook stays in place.
            if ((System.Windows.Input.InputManager.Current.MostRecentInputDevice is System.Windows.Input.KeyboardDevice) && !HookHandle.Keyboard_MacroStop)
            {
                CheckBox_MacroRecord.IsChecked = true;
            }
            else
            {
                // The keyboard and mouse hooks are each removed only if their handle is non-zero,
                // and both handles are reset to 0 afterwards.
                if (HookHandle.m_KbdHookHandle != 0)
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_KbdHookHandle);

                HookHandle.m_KbdHookHandle = 0;

                if (HookHandle.m_MsHookHandle != 0)
                    HookHandle.UnhookWindowsHookEx(HookHandle.m_MsHookHandle);

                HookHandle.m_MsHookHandle = 0;
            }

            // Save is enabled first and ValidateMacroSteps may turn it off again; when it does,
            // the error hint is shown and the list is shortened to make room for it.
            Button_MacroData_Save.IsEnabled = true; ; //有檢查。
            ValidateMacroSteps();
            if (!Button_MacroData_Save.IsEnabled)
            {
                Macro_error_Hint.Visibility = Visibility.Visible;
                ListView_MacroSetting.Height = 480;
            }

        }

        /// <summary>
        /// Each step emits its HID code and then a delay read from the next step's delaytime text.
        /// Under 128 ms the delay is one byte, with bit 7 set for a press: a press followed by a 50
        /// ms step gives "04", "b2". Otherwise a marker of 80 (press) or 00 (release) is followed
        /// by the low byte and then the high byte: a release before 300 ms gives "04", "00", "2c",
        /// "01". The last step emits its code and "01".
        /// </summary>
        private List<string> ConvertToHexString(IList<HookHandle.MacroOneStep> steps)
        {
            List<string> result = new List<string>();
            for (int i = 0; i < steps.Count; i++)
            {
                byte keyCode = steps[i].KeyboardHIDCode;
                if (i == steps.Count - 1)
                {
                    result.Add(keyCode.ToString("x2"));
                    result.Add("01");
                    break;
                }
                string rawTime = steps[i + 1].delaytime.Replace("ms", "").Trim();
                ushort delayMs = 0;
                // Delay text that does not parse as an unsigned 16-bit number leaves delayMs at 0,
                // which is then written in the one-byte form.
                ushort.TryParse(rawTime, out delayMs);
                string PRESS_PREFIX = "Press ";
                // A press is recognised by a case-insensitive "Press " prefix; every other
                // instruction is encoded as a release.
                bool isPress = steps[i].instruction.StartsWith(PRESS_PREFIX, StringComparison.OrdinalIgnoreCase);
                if (delayMs < 128)
                {
                    result.Add(keyCode.ToString("x2"));
                    if (isPress)
                    {
                        byte pressCode = (byte)(delayMs + 128); 
                        result.Add(pressCode.ToString("x2"));
                    }
                    else
                    {
                        byte releaseCode = (byte)delayMs; 
                        result.Add(releaseCode.ToString("x2"));
                    }
                }
                else
                {
                    result.Add(keyCode.ToString("x2"));
                    byte L_Byte = (byte)(delayMs & 0xFF);
                    byte H_Byte = (byte)((delayMs >> 8) & 0xFF);
                    if (isPress)
                    {
                        result.Add("80"); 
                        result.Add(L_Byte.ToString("x2"));
                        result.Add(H_Byte.ToString("x2"));
                    }
                    else
                    {
                        result.Add("00"); 
                        result.Add(L_Byte.ToString("x2"));
                        result.Add(H_Byte.ToString("x2"));
                    }
                }
            }
            return result;
        }

        private void DKS_Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The raw slider value goes to the device as a low and a high byte, while the labels
            // show it rounded down to 10 and divided by 1000 as mm. For example, 1234 gives
            // PressDeep_L 0xD2, PressDeep_H 0x04 and the label 1.23mm.
            int num = (int)DKS_Slider.Value;
            float numm = (float)(DKS_Slider.Value - (DKS_Slider.Value % 10)) / 1000;
            DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_L = (byte)(num & 255);
            DataCenter._MainWindow.Device_Keyboard_Strike700.PressDeep_H = (byte)((num >> 8) & 255);

            // Label updates are skipped while DKS_Slider_TextBlock is null, but the device bytes
            // above are set either way.
            if (DKS_Slider_TextBlock != null)
            {
                DKS_Slider_TextBlock.Text = String.Format("{0}mm", numm);
                DKS_Slider_press_1.Content = String.Format("{0}mm", (float)(DKS_Slider.Value - (DKS_Slider.Value % 10)) / 1000);
                DKS_Slider_press_2.Content = String.Format("{0}mm", (float)(DKS_Slider.Value - (DKS_Slider.Value % 10)) / 1000);
            }
        }

        private void MT_Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int num = (int)MT_Slider.Value;

            // The label and the device value both drop the last digit: 157 shows 150 ms and sets
            // PressTime to 15. A value of 2560 or more would wrap when cast to a byte.
            if (MT_Slider_TextBlock != null) MT_Slider_TextBlock.Text = string.Format("{0} ms", (int)((num / 10) * 10));

            int num2 = (int)((double)MT_Slider.Value / 10.0);
            DataCenter._MainWindow.Device_Keyboard_Strike700.PressTime = (byte)num2;
        }

        private void CheckBox_RadioButton_AATrigger_Click(object sender, RoutedEventArgs e)
        {
            // Returns at once while _isUpdatingUI is set, so changes made to these controls in
            // code send nothing to the device.
            if (_isUpdatingUI) return;
            if (CheckBox_AATrigger.IsChecked == true)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode = 1;
            }
            else
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode = 0;
            }

            // AATriggerMode and RTStab are always sent together in one command. If no RT radio
            // button is checked, RTStab keeps its previous value.
            if (RaddioButton_RT_0.IsChecked == true) DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab = 0;
            else if (RaddioButton_RT_1.IsChecked == true) DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab = 1;
            else if (RaddioButton_RT_2.IsChecked == true) DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab = 2;
            else if (RaddioButton_RT_3.IsChecked == true) DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab = 3;
            else if (RaddioButton_RT_4.IsChecked == true) DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab = 4;
            
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetAATriggerMode((byte)DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode, (byte)DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab);
            DataCenter._MainWindow.ProgramLogMessagePrint($"設定已更新: 防誤觸={DataCenter._MainWindow.Device_Keyboard_Strike700.AATriggerMode == 1}, RT={DataCenter._MainWindow.Device_Keyboard_Strike700.RTStab}");
        }

        private void CheckBox_Click_Test_icon_Toggle(object sender, RoutedEventArgs e)
        {
            // Only repaints the key backgrounds; no device command is sent.
            InitAllKeysBackground();
        }

    }
}
