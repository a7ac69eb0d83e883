/*
 * Handles part of a keyboard settings control: it paints per-key backgrounds, applies the LED
 * sleep timeout and reset, encodes profile text, shows a key-press history, and edits, saves and
 * deletes macros. Macros are held in a JSON file per slot, named from the slot ID and
 * GetComputerUID(), under ProfileFolder, and in `_macroList` for the list view. The steps being
 * edited live in `HookHandle.Keyboard_MacroAllStepList`. BtnEdit_Click fills that list and sets
 * `_currentEditingFileID`, and Button_Click_MacroData_Save reads both back. Device writes go
 * through `DataCenter._MainWindow.Device_Keyboard_Strike700`, whose byte fields are filled by
 * ConvertTimeToBytes or ConvertLoopimeToBytes before each Set call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using static UC_Gaming_Gear.DataCenter;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Keyboard_STRIKE700.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Keyboard_STRIKE700 : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Paints the key whose RawId matches rawId with a gradient-plus-icon brush chosen by mode.
        /// It applies the brush in the mapping list, the magnetic list and, when the test toggle is
        /// on, the test list. An unknown mode, or an icon missing from `_strike700Images`, yields a
        /// transparent brush, which clears the key instead. dg0 is read only for "FunctionKey", to
        /// pick the icon.
        /// </summary>
        private void UpdateKeyBackground(byte rawId, string mode, string dg0 = "")
        {
            Color innerColor = Colors.Transparent;
            Color outColor = Colors.Transparent;
            BitmapImage iconImg = null;


            switch (mode)
            {
                case "ComboKey":
                    innerColor = (Color)ColorConverter.ConvertFromString("#202170");
                    outColor = (Color)ColorConverter.ConvertFromString("#3D40D6");
                    _strike700Images.TryGetValue("ic_Combo_Key", out iconImg);
                    break;
                case "Macro":
                    innerColor = (Color)ColorConverter.ConvertFromString("#204795");
                    outColor = (Color)ColorConverter.ConvertFromString("#2B72FF");
                    _strike700Images.TryGetValue("ic_Macro", out iconImg);
                    break;
                case "FunctionKey":
                    innerColor = (Color)ColorConverter.ConvertFromString("#1877B0");
                    outColor = (Color)ColorConverter.ConvertFromString("#18BBF4");
                    string specificKey = GetFunctionIconName(dg0);
                    _strike700Images.TryGetValue(specificKey, out iconImg);
                    break;
                case "Disable":
                    innerColor = (Color)ColorConverter.ConvertFromString("#54586A");
                    outColor = (Color)ColorConverter.ConvertFromString("#A9AFC3");
                    _strike700Images.TryGetValue("ic_Disable", out iconImg);
                    break;
                case "SnapKey":
                    innerColor = (Color)ColorConverter.ConvertFromString("#37167E");
                    outColor = (Color)ColorConverter.ConvertFromString("#8957F4");
                    _strike700Images.TryGetValue("ic_Snap_Key", out iconImg);
                    break;
                case "DKS":
                    innerColor = (Color)ColorConverter.ConvertFromString("#BA55A1");
                    outColor = (Color)ColorConverter.ConvertFromString("#EF4688");
                    _strike700Images.TryGetValue("ic_DKS", out iconImg);
                    break;
                case "MT":
                    innerColor = (Color)ColorConverter.ConvertFromString("#E66E44");
                    outColor = (Color)ColorConverter.ConvertFromString("#F8AC14");
                    _strike700Images.TryGetValue("ic_MT", out iconImg);
                    break;
                case "TGL":
                    innerColor = (Color)ColorConverter.ConvertFromString("#3B914F");
                    outColor = (Color)ColorConverter.ConvertFromString("#67AF78");
                    _strike700Images.TryGetValue("ic_TGL", out iconImg);
                    break;
            }

            // Only the first item with a matching RawId is painted, because the loop returns after
            // it. A key with no item here changes nothing.
            foreach (var item in Group_Button_KeyMapping.Items)
            {
                if (!(item is KeyItemData keyItem) || keyItem.RawId != rawId)
                    continue;

                Brush brushToApply = (innerColor == Colors.Transparent || iconImg == null) ? Brushes.Transparent : CreateGradiantIconBrush(iconImg, innerColor, outColor, keyItem.Width, keyItem.Height);

                // ContainerFromItem gives null when no container has been generated for the item,
                // so the pattern test fails and that list is skipped. ApplyTemplate builds the
                // presenter's visual child so that GetChild(…, 0) can find the button.
                if (Group_Button_KeyMapping.ItemContainerGenerator.ContainerFromItem(item) is ContentPresenter presenter)
                {
                    presenter.ApplyTemplate();
                    if (VisualTreeHelper.GetChildrenCount(presenter) > 0 &&
                        VisualTreeHelper.GetChild(presenter, 0) is RadioButton targetRb)
                    {
                        targetRb.Background = brushToApply;
                    }
                }

                if (Group_Button_Magnetic.ItemContainerGenerator.ContainerFromItem(item) is ContentPresenter rcPresenter)
                {
                    rcPresenter.ApplyTemplate();
                    if (VisualTreeHelper.GetChildrenCount(rcPresenter) > 0 &&
                        VisualTreeHelper.GetChild(rcPresenter, 0) is CheckBox targetCb)
                    {
                        targetCb.Background = brushToApply;
                    }
                }

                // Group_Button_Test is checked for null, unlike the other two lists. The test view
                // shows the brush only while Test_icon_Toggle is checked and otherwise resets the
                // key to transparent.
                if (Group_Button_Test != null && Group_Button_Test.ItemContainerGenerator.ContainerFromItem(item) is ContentPresenter tsPresenter)
                {
                    tsPresenter.ApplyTemplate();
                    if (VisualTreeHelper.GetChildrenCount(tsPresenter) > 0 &&
                        VisualTreeHelper.GetChild(tsPresenter, 0) is RadioButton targetTs)
                    {
                        bool isToggleOn = Test_icon_Toggle.IsChecked == true;
                        targetTs.Background = isToggleOn ? brushToApply : Brushes.Transparent;
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Turns four space-separated hex tokens into a tag and looks up its white icon name.
        /// RawTags and IconNames_white are read as parallel arrays sharing one index. For example,
        /// "AA bb CC dd" becomes "0xAA,0xbb,0xCC,0xdd", which is compared with each tag ignoring
        /// case. Null, empty, or any count of tokens other than four, or no match, returns the
        /// default name.
        /// </summary>
        private string GetFunctionIconName(string dg0)
        {
            const string default_ = "ic_function.png";
            if (string.IsNullOrEmpty(dg0)) return default_;

            var data = dg0.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (data.Length != 4) return default_;

            var combinedHex = "0x" + data[0] + ",0x" + data[1] + ",0x" + data[2] + ",0x" + data[3];

            for (int i = 0; i < FunctionKeyMapping.RawTags.Length; i++)
            {
                if (string.Equals(FunctionKeyMapping.RawTags[i], combinedHex, StringComparison.OrdinalIgnoreCase))
                    return FunctionKeyMapping.IconNames_white[i];
            }
            return default_;
        }

        /// <summary>
        /// Builds a w×h visual: a rectangle filled with a vertical gradient from top (at 0) to
        /// bottom (at 1), with a 40×40 icon centred over it. It returns a VisualBrush with
        /// Stretch.None so the tile is not rescaled to the key. A null icon returns just the
        /// gradient brush.
        /// </summary>
        private Brush CreateGradiantIconBrush(
        BitmapImage iconImage,
        Color top,
        Color bottom,
        double w,
        double h)
        {
            LinearGradientBrush gradientBrush = new LinearGradientBrush();
            gradientBrush.StartPoint = new System.Windows.Point(0, 0);
            gradientBrush.EndPoint = new System.Windows.Point(0, 1);
            gradientBrush.GradientStops.Add(new GradientStop(top, 0.0));
            gradientBrush.GradientStops.Add(new GradientStop(bottom, 1.0));

            if (iconImage == null)
                return gradientBrush;

            Grid grid = new Grid
            {
                Width = w,
                Height = h
            };

            System.Windows.Shapes.Rectangle rect = new System.Windows.Shapes.Rectangle
            {
                Fill = gradientBrush
            };

            grid.Children.Add(rect);

            // If creating or adding the icon throws, the exception is swallowed and the brush
            // shows only the gradient.
            try
            {
                Image iconImageControl = new Image
                {
                    Source = iconImage,
                    Width = 40,
                    Height = 40,
                    Stretch = Stretch.Uniform,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new System.Windows.Thickness(0)
                };

                RenderOptions.SetBitmapScalingMode(iconImageControl, BitmapScalingMode.HighQuality);

                grid.Children.Add(iconImageControl);
            }
            catch
            {

            }

            return new VisualBrush(grid)
            {
                Stretch = Stretch.None,
                AlignmentX = AlignmentX.Center,
                AlignmentY = AlignmentY.Center
            };
        }
        /// <summary>
        /// Reads the two bytes as a little-endian count of seconds and returns whole minutes by
        /// integer division. For example, low 0x2C and high 0x01 give 44 + 256 = 300 s, which is 5
        /// minutes; 59 s gives 0.
        /// </summary>
        public int ConvertByteToMinutes(byte lowByte, byte highByte)
        {
            return ((lowByte + (highByte * 256)) / 60);
        }

        /// <summary>
        /// SelectAll is queued at Input priority instead of run at once, so it runs after the
        /// current focus and input handling is done. That handling could otherwise put the caret
        /// back and drop the selection.
        /// </summary>
        private void SleepTime_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (sender is System.Windows.Controls.TextBox tb)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => tb.SelectAll()), System.Windows.Threading.DispatcherPriority.Input);
            }
        }

        /// <summary>
        /// Leaving the box applies the value just as Enter does, so a typed value is sent to the
        /// device even without pressing Enter.
        /// </summary>
        private void SleepTime_LostFocus(object sender, RoutedEventArgs e)
        {
            ApplySleepTimeSettings();
        }

        private void SleepTime_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ApplySleepTimeSettings();
                Keyboard.ClearFocus();
            }
        }

        /// <summary>
        /// Turns the LEDOFFTime text into minutes, capped at 60, and stores it on the device
        /// object. It converts the minutes to two second-count bytes and sends them with the
        /// deep-sleep bytes already held, so only the LED-off part changes. For example, 45 becomes
        /// 2700 s = 0x0A8C, sent as low 0x8C and high 0x0A. Text that is not a number is replaced
        /// by the last stored CurrentLEDOffTime.
        /// </summary>
        private void ApplySleepTimeSettings()
        {
            if (!int.TryParse(LEDOFFTime.Text, out int totalMinutes))
            {
                totalMinutes = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime;
                LEDOFFTime.Text = totalMinutes.ToString();
            }

            // Only the upper bound is enforced here; a negative value reaches ConvertTimeToBytes,
            // which clamps its seconds to 0.
            if (totalMinutes > 60)
            {
                totalMinutes = 60;
            }

            LEDOFFTime.Text = totalMinutes.ToString();
            DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime = totalMinutes;

            ConvertTimeToBytes(totalMinutes, out DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_1, out DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_2);
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetLEDSleepMode(
           DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_1,
           DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_2,
           DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentDeepSleepTime_1,
           DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentDeepSleepTime_2);

            DataCenter._MainWindow.ProgramLogMessagePrint($"已自動儲存睡眠設定：{totalMinutes}分");
        }

        /// <summary>
        /// Converts minutes to seconds, clamps them to 0..65530 and splits them into low and high
        /// bytes. For example, 60 minutes gives 3600 = 0x0E10, so low 0x10 and high 0x0E.
        /// </summary>
        public void ConvertTimeToBytes(int minute, out byte lowByte, out byte highByte)
        {
            int totalSeconds = minute * 60;
            if (totalSeconds > 65530)
                totalSeconds = 65530;
            if (totalSeconds < 0)
                totalSeconds = 0;

            lowByte = (byte)(totalSeconds & 0xFF);
            highByte = (byte)((totalSeconds >> 8) & 0xFF);
        }

        /// <summary>
        /// Same clamping and byte split as ConvertTimeToBytes, but without scaling by 60. A loop
        /// count of 65535 allowed by the text box is therefore sent as 65530 (0xFFFA: low 0xFA,
        /// high 0xFF).
        /// </summary>
        public void ConvertLoopimeToBytes(int time, out byte lowByte, out byte highByte)
        {
            if (time > 65530)
                time = 65530;
            if (time < 0)
                time = 0;

            lowByte = (byte)(time & 0xFF);
            highByte = (byte)((time >> 8) & 0xFF);
        }
        /// <summary>
        /// Encodes the text as UTF-8, then Base64, behind a fixed prefix that DecodeProfile checks.
        /// It returns null for null or empty input.
        /// </summary>
        public static string EncodeProfile(string jsonContent)
        {
            if (string.IsNullOrEmpty(jsonContent)) return null;

            var rawBytes = Encoding.UTF8.GetBytes(jsonContent);
            return "!!PELRAVEL!!" + Convert.ToBase64String(rawBytes);
        }

        /// <summary>
        /// Reverses EncodeProfile. It returns null when the prefix is absent or when the rest is
        /// not valid Base64, since FormatException is caught. A round trip gives back the original
        /// string.
        /// </summary>
        public static string DecodeProfile(string encodedContent)
        {
            if (string.IsNullOrEmpty(encodedContent) || !encodedContent.StartsWith("!!PELRAVEL!!")) return null;

            try
            {
                string base64 = encodedContent.Substring("!!PELRAVEL!!".Length);
                var rawBytes = Convert.FromBase64String(base64);
                return Encoding.UTF8.GetString(rawBytes);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Writes default sleep and polling values, then reads them back from the device and fills
        /// the UI from the fields the Get calls update. The reads come after the writes so the
        /// screen shows what the device reports. If the device echoes 180 and 0,
        /// ConvertByteToMinutes gives 180 / 60 = 3 minutes.
        /// </summary>
        private void Setting_Reset_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetLEDSleepMode(180, 0, 180, 0);
            DataCenter._MainWindow.Device_Keyboard_Strike700.SetPollingRate(3);

            DataCenter._MainWindow.Device_Keyboard_Strike700.GetLEDSleepMode();
            DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime = ConvertByteToMinutes(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_1, DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime_2);
            LEDOFFTime.Text = DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLEDOffTime.ToString();
            DataCenter._MainWindow.Device_Keyboard_Strike700.GetPollingRate();
            // PollingRate is cast straight to an index, so the combo box items must be in the same
            // order as the device's rate values.
            PollingRate_Combobox.SelectedIndex = (int)DataCenter._MainWindow.Device_Keyboard_Strike700.PollingRate;
        }
        /// <summary>
        /// Slices dataSize bytes for one key out of a flat buffer that holds one fixed-size record
        /// per hardware ID. For example, base 8, id 3 and size 4 read bytes 20..23 and return text
        /// such as "0A 1B 2C 3D". A slice that would run past the buffer end returns "ERR".
        /// </summary>
        string GetHexFromBuffer(byte[] buffer, int baseOffset, int hardwareId, int dataSize)
        {
            int actualPos = baseOffset + (hardwareId * dataSize);
            if (actualPos + dataSize > buffer.Length)
            {
                return "ERR";
            }
            byte[] result = new byte[dataSize];
            Array.Copy(buffer, actualPos, result, 0, dataSize);
            return BitConverter.ToString(result).Replace("-", " ");
        }


        /// <summary>
        /// Adds a key name to the history log on the UI thread. Dispatcher.Invoke blocks the caller
        /// until this is done. The "Press " and "Release " prefixes are stripped, and empty names
        /// or names with control characters are dropped. An entry is added only on key-down with
        /// showString set, and the log then scrolls to the end.
        /// </summary>
        private void UpdateKeyTestDisplay(string currentKeyStr, bool isDown, bool showString)
        {
            string presstxt = "Press";
            string releasetxt = "Release";
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // The log is bound to `_historyKeys` the first time something is shown, so
                // Button_ClearLog_Click clearing that collection also empties the view.
                if (ic_HistoryLog.ItemsSource == null)
                {
                    ic_HistoryLog.ItemsSource = _historyKeys;
                }
                string displayName = currentKeyStr.Replace(presstxt + " ", "").Replace(releasetxt + " ", "").Trim();

                if (string.IsNullOrEmpty(displayName) || displayName.Any(char.IsControl))
                {
                    return;
                }
                if (isDown && showString)
                {
                    _historyKeys.Add(displayName);
                    scroll_HistoryLog.ScrollToEnd();
                }

            });
        }

        private void Button_ClearLog_Click(object sender, RoutedEventArgs e)
        {
            _historyKeys.Clear();
        }
        private void Combobox_MarcoMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TextBox_LoopTime == null) return;

        }
        /// <summary>
        /// Finds the ComboBox's template popup by its part name and opens the drop-down above the
        /// box instead of below it.
        /// </summary>
        private void Button_ComboBox_MarcoMode_DropDownOpened(object sender, EventArgs e)
        {
            if (sender is System.Windows.Controls.ComboBox cb)
            {
                if (cb.Template.FindName("PART_Popup", cb) is System.Windows.Controls.Primitives.Popup popup)
                {
                    popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                }
            }
        }
        /// <summary>
        /// Saves the macro being edited both to its JSON file and to the device. Recording is
        /// turned off first so no step is added while saving. `_currentEditingFileID` of -1 means
        /// no macro is open, so nothing is saved.
        /// </summary>
        private void Button_Click_MacroData_Save(object sender, RoutedEventArgs e)
        {
            if (CheckBox_MacroRecord.IsChecked == true)
                CheckBox_MacroRecord.IsChecked = false;

            if (_currentEditingFileID == -1) return;

            // An unchanged default name is stored as " ", as Add does, so the loaders keep
            // building it in the current language and from the slot it is loaded into.
            string baseName = System.Windows.Application.Current.TryFindResource("T_String_Macro") as string;
            if (string.IsNullOrEmpty(baseName)) baseName = "Macro";
            // LoopTime drops every non-digit before parsing and falls back to 1 when nothing is
            // left or the number overflows int. UiSteps keeps each step's code, delay and
            // instruction, which BtnEdit_Click rebuilds the editor from. HardwareHex keeps the
            // device byte form as text.
            var saveData = new MacroProfileData
            {
                FileID = this._currentEditingFileID,
                ProfileName = TextBox_MacroName.Text == string.Format("{0} {1}", baseName, _currentEditingFileID + 1) ? " " : TextBox_MacroName.Text,
                MacroMode = Button_ComboBox_MarcoMode.SelectedIndex,
                LoopTime = int.TryParse(System.Text.RegularExpressions.Regex.Replace(TextBox_LoopTime.Text, @"[^\d]", ""), out int lT) ? lT : 1,
                HardwareHex = string.Join(" ", ConvertToHexString(HookHandle.Keyboard_MacroAllStepList)),
                UiSteps = new List<SavedStep>()
            };

            foreach (var s in HookHandle.Keyboard_MacroAllStepList)
            {
                saveData.UiSteps.Add(new SavedStep
                {
                    Code = s.KeyboardHIDCode,
                    Delay = s._delaytime,
                    Instr = s.instruction
                });
            }

            // A failed file write is only logged; the device write below still runs.
            try
            {
                string uid = GetComputerUID();
                string fileName = string.Format("Macro_{0}_{1}.json", _currentEditingFileID, uid);
                string filePath = Path.Combine(ProfileFolder, fileName);
                string json = JsonConvert.SerializeObject(saveData, Formatting.Indented);
                File.WriteAllText(filePath, json);
            }
            catch (Exception ex)
            {
                _MainWindow.ErrorLogMessagePrint("JSON 存檔失敗: " + ex.Message);
            }
            #region 設備端
            DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLoopTime = saveData.LoopTime;
            ConvertLoopimeToBytes(DataCenter._MainWindow.Device_Keyboard_Strike700.CurrentLoopTime, out DataCenter._MainWindow.Device_Keyboard_Strike700.looptime_L, out DataCenter._MainWindow.Device_Keyboard_Strike700.looptime_H);

            var allStepsHex = ConvertToHexString(HookHandle.Keyboard_MacroAllStepList);

            // The device payload is a fixed 128-byte array. Hex entries past 128 are dropped, and
            // unused bytes stay zero.
            byte[] fullMacroBytes = new byte[128];
            for (int i = 0; i < allStepsHex.Count && i < 128; i++)
            {
                fullMacroBytes[i] = Convert.ToByte(allStepsHex[i], 16);
            }

            DataCenter._MainWindow.Device_Keyboard_Strike700.MacroData = fullMacroBytes;

            // stepCount counts hex bytes, not recorded steps, and picks how many packets are sent.
            // Under 55 bytes, one SetMacroData1 call is made. Under 111, SetMacroData1 and
            // SetMacroData2 are sent. Otherwise all three are sent. The trailing 1 is passed only
            // on the last call made in each branch, and 0 on the earlier ones. The 200 ms sleeps
            // between packets block the UI thread.
            int stepCount = allStepsHex.Count;

            if (stepCount < 55)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData1((byte)_currentEditingFileID, DataCenter._MainWindow.Device_Keyboard_Strike700.looptime_L, DataCenter._MainWindow.Device_Keyboard_Strike700.looptime_H, DataCenter._MainWindow.Device_Keyboard_Strike700.MacroData, 1);
            }
            else if (stepCount < 111)
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData1((byte)_currentEditingFileID, DataCenter._MainWindow.Device_Keyboard_Strike700.looptime_L, DataCenter._MainWindow.Device_Keyboard_Strike700.looptime_H, DataCenter._MainWindow.Device_Keyboard_Strike700.MacroData, 0);
                Thread.Sleep(200);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData2((byte)_currentEditingFileID, DataCenter._MainWindow.Device_Keyboard_Strike700.MacroData, 1);
            }
            else
            {
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData1((byte)_currentEditingFileID, DataCenter._MainWindow.Device_Keyboard_Strike700.looptime_L, DataCenter._MainWindow.Device_Keyboard_Strike700.looptime_H, DataCenter._MainWindow.Device_Keyboard_Strike700.MacroData, 0);
                Thread.Sleep(200);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData2((byte)_currentEditingFileID, DataCenter._MainWindow.Device_Keyboard_Strike700.MacroData, 0);
                Thread.Sleep(200);
                DataCenter._MainWindow.Device_Keyboard_Strike700.SetMacroData3((byte)_currentEditingFileID, DataCenter._MainWindow.Device_Keyboard_Strike700.MacroData);
            }
            #endregion
            // The list shows the typed name even when the file stores " " for a default name.
            var target = _macroList.FirstOrDefault(x => x.FileID == _currentEditingFileID);
            if (target != null)
            {
                target.Name = TextBox_MacroName.Text;
                List_MacroDataProfile.Items.Refresh();
            }
            // Switches the view from the editor back to the macro list and key-mapping controls,
            // the reverse of BtnEdit_Click.
            MacroEdit.Visibility = Visibility.Hidden;
            Macro_Profile_Rename.Visibility = Visibility.Hidden;
            MacroProfile.Visibility = Visibility.Visible;
            BackKeyMapping.Visibility = Visibility.Visible;
            SetKeyMapping.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Empties the step list and resets the hook's recording counters and flags, so the next
        /// recording starts fresh. The ListView is then rebound, and ValidateMacroSteps runs on the
        /// empty list.
        /// </summary>
        private void Button_Click_MacroData_Clean(object sender, RoutedEventArgs e)
        {
            if (CheckBox_MacroRecord.IsChecked == true)
                CheckBox_MacroRecord.IsChecked = false;

            HookHandle.Keyboard_MacroAllStepList.Clear();
            HookHandle.Keyboard_myStringLists.Clear();
            HookHandle.Keyboard_MacroCount = 0;
            HookHandle.Keyboard_bFirstKeyRecord = true;
            HookHandle.Keyboard_MacroStop = false;
            ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;

            ValidateMacroSteps();
        }
        /// <summary>
        /// Picks the lowest slot ID not used by `_macroList` and not already on disk for this
        /// machine. For example, with IDs 0, 1 and 3 in the list and a file for 2, it settles on 4.
        /// It writes an empty profile file for that slot, adds the list entry and opens it in the
        /// editor.
        /// </summary>
        private void Button_Click_Macro_Add(object sender, RoutedEventArgs e)
        {
            string uid = GetComputerUID();
            int newID = 0;
            while (true)
            {
                bool exists = false;
                foreach (var m in _macroList)
                {
                    if (m.FileID == newID) { exists = true; break; }
                }
                if (!exists)
                {
                    string checkPath = Path.Combine(ProfileFolder, string.Format("Macro_{0}_{1}.json", newID, uid));
                    if (File.Exists(checkPath)) exists = true;

                    if (!exists) break;
                }
                newID++;
            }
            // ProfileName " " marks the default name, which BtnEdit_Click replaces with the
            // localized base name plus the slot number shown from 1.
            var emptyData = new MacroProfileData
            {
                ProfileName = " ",
                MacroMode = 0,
                LoopTime = 1,
                UiSteps = new List<SavedStep>()
            };
            string json = JsonConvert.SerializeObject(emptyData, Formatting.Indented);
            File.WriteAllText(Path.Combine(ProfileFolder, "Macro_" + newID + "_" + uid + ".json"), json);

            string baseDefaultName = System.Windows.Application.Current.TryFindResource("T_String_Macro") as string;
            if (string.IsNullOrEmpty(baseDefaultName)) baseDefaultName = "Macro";
            MacroItem newItem = new MacroItem
            {
                Name = string.Format("{0} {1}", baseDefaultName, (newID + 1)),
                FileID = newID
            };
            _macroList.Add(newItem);
            // The limit of 30 macros is enforced by disabling the add and import buttons;
            // BtnDelete_Click turns them back on below 30.
            if (_macroList.Count >= 30)
            {
                if (Macro_Add_Button != null) Macro_Add_Button.IsEnabled = false;
                if (BtnImportMacro != null) BtnImportMacro.IsEnabled = false;
            }

            // BtnEdit_Click reads the item from its sender's DataContext, so a throwaway Button
            // carries the new item to it.
            Button fakeBtn = new Button();
            fakeBtn.DataContext = newItem;
            BtnEdit_Click(fakeBtn, null);
        }
        /// <summary>
        /// Loads a macro file into the editor. It sets `_currentEditingFileID`, rebuilds the hook's
        /// step list from UiSteps with 1-based indexes, and shows the edit panels. A missing file,
        /// or a null UiSteps, leaves the step list empty. A blank or whitespace ProfileName is
        /// shown as the localized default name for the slot.
        /// </summary>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            MacroItem item = (sender as Button).DataContext as MacroItem;
            string uid = GetComputerUID();
            if (item == null) return;
            _currentEditingFileID = item.FileID;
            HookHandle.Keyboard_MacroAllStepList.Clear();
            string filePath = Path.Combine(ProfileFolder, string.Format("Macro_{0}_{1}.json", item.FileID, uid));
            if (File.Exists(filePath))
            {
                string json = File.ReadAllText(filePath);
                var loadedData = JsonConvert.DeserializeObject<MacroProfileData>(json);

                if (loadedData != null)
                {

                    if (string.IsNullOrWhiteSpace(loadedData.ProfileName))
                    {
                        string baseName = System.Windows.Application.Current.TryFindResource("T_String_Macro") as string;
                        if (string.IsNullOrEmpty(baseName)) baseName = "Macro";
                        TextBox_MacroName.Text = string.Format("{0} {1}", baseName, (item.FileID + 1));
                    }
                    else
                    {
                        TextBox_MacroName.Text = loadedData.ProfileName;
                    }

                    Button_ComboBox_MarcoMode.SelectedIndex = loadedData.MacroMode;
                    TextBox_LoopTime.Text = loadedData.LoopTime.ToString();
                    if (loadedData.UiSteps != null)
                    {
                        foreach (var saved in loadedData.UiSteps)
                        {
                            var step = new HookHandle.MacroOneStep(saved.Delay);
                            step.KeyboardHIDCode = (byte)saved.Code;
                            step.instruction = saved.Instr;
                            step._delaytime = saved.Delay;
                            step.index = HookHandle.Keyboard_MacroAllStepList.Count + 1;
                            HookHandle.Keyboard_MacroAllStepList.Add(step);
                        }
                    }
                }
            }
            ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
            MacroEdit.Visibility = Visibility.Visible;
            Macro_Profile_Rename.Visibility = Visibility.Visible;
            MacroProfile.Visibility = Visibility.Hidden;
            BackKeyMapping.Visibility = Visibility.Hidden;
            SetKeyMapping.Visibility = Visibility.Hidden;
            // The fixed-interval box is reset to 10 every time a macro is opened.
            TextBox_FixedInterval.Text = "10";
        }
        /// <summary>
        /// Deletes a macro slot. It removes the file and the list entry, clears the slot on the
        /// device, and then waits for the device to report progress. The loading popup covers the
        /// whole operation. A failed file delete returns early, but the finally block still hides
        /// the popup.
        /// </summary>
        private async void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            MacroItem item = (sender as Button).DataContext as MacroItem;
            string uid = GetComputerUID();
            if (item == null) return;
            int targetFileID = item.FileID;
            string fileName = string.Format("Macro_{0}_{1}.json", targetFileID, uid);
            string filePath = Path.Combine(ProfileFolder, fileName);
            if (_MainWindow.UI_Popup_LoadImage != null)
            {
                _MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            }
            try
            {
                var currentProfileAffected = false;

                if (File.Exists(filePath))
                {
                    try
                    {
                        File.Delete(filePath);
                        _MainWindow.ProgramLogMessagePrint($"已刪除檔案：Macro_{targetFileID}.json");
                    }
                    catch (Exception deleteEx)
                    {
                        _MainWindow.ErrorLogMessagePrint("刪除檔案失敗：" + deleteEx.Message);
                        return;
                    }
                }

                _macroList.Remove(item);
                // The slot is cleared on the device by sending zero loop bytes and a zeroed
                // 55-byte buffer in a single call flagged 1.
                _MainWindow.Device_Keyboard_Strike700.SetMacroData1((byte)targetFileID, 0, 0, new byte[55], 1);

                // Polls GetMacroProgress up to 100 times, 100 ms apart, for about 10 s on a worker
                // thread so the UI stays responsive. A true result sets currentProfileAffected.
                // Otherwise the wait just ends.
                await Task.Run(() =>
                {
                    for (int i = 0; i < 100; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_Strike700.GetMacroProgress())
                        {
                            currentProfileAffected = true;
                            break;
                        }
                        Thread.Sleep(100);
                    }
                });

                // When the device reports the change, key backgrounds are reset and the current
                // JSON profile is sent again so keys that used this macro are redrawn.
                if (currentProfileAffected)
                {
                    this.InitAllKeysBackground();
                    SyncJsonProfileToDevice(_currentProfileIndex);
                }

                // If the deleted slot was open in the editor, the editor state is cleared and
                // `_currentEditingFileID` goes back to -1, so a later save does nothing.
                if (_currentEditingFileID == targetFileID)
                {
                    _currentEditingFileID = -1;
                    HookHandle.Keyboard_MacroAllStepList.Clear();
                    HookHandle.Keyboard_MacroCount = 0;
                    ListView_MacroSetting.ItemsSource = null;
                    TextBox_MacroName.Text = "";
                    MacroEdit.Visibility = Visibility.Hidden;
                    Macro_Profile_Rename.Visibility = Visibility.Hidden;
                }
                Macro_Add_Button.IsEnabled = _macroList.Count < 30;
                BtnImportMacro.IsEnabled = _macroList.Count < 30;
            }
            catch (Exception ex)
            {
                _MainWindow.ErrorLogMessagePrint("刪除巨集時發生未知錯誤：" + ex.Message);
            }
            finally
            {
                if (_MainWindow.UI_Popup_LoadImage != null)
                {
                    _MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Keeps the loop count within 1..65535 as the user types. Text that does not parse, such
        /// as a value too large for int, is replaced by 65535. Setting Text raises this handler
        /// again, but the new value is in range, so it stops there. The caret is moved to the end
        /// after each correction.
        /// </summary>
        private void TextBox_LoopTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(TextBox_LoopTime.Text)) return;
            try
            {
                if (int.TryParse(TextBox_LoopTime.Text, out int val))
                {
                    if (val > 65535)
                    {
                        TextBox_LoopTime.Text = "65535";
                        TextBox_LoopTime.Select(TextBox_LoopTime.Text.Length, 0);
                    }
                    else if (val < 1)
                    {
                        TextBox_LoopTime.Text = "1";
                        TextBox_LoopTime.Select(TextBox_LoopTime.Text.Length, 0);
                    }
                }
                else
                {
                    TextBox_LoopTime.Text = "65535";
                    TextBox_LoopTime.Select(TextBox_LoopTime.Text.Length, 0);
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("TextBox_LoopTime_TextChanged Error: " + ex.Message);
                TextBox_LoopTime.Text = "1";
            }
        }

        /// <summary>
        /// Rejects any typed text that holds a non-digit. This also covers characters that
        /// PreviewKeyDown lets through.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }

        /// <summary>
        /// Allows only digits, keypad digits, Backspace, Delete, Left and Right; any other key,
        /// such as Tab or Home, is marked handled. Once a Shift key sets bPressShift, this handler
        /// blocks every key until the flag is cleared.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = true;

            if (bPressShift)
            {
                e.Handled = true;
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) ||
                     (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                     (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) ||
                     e.Key == Key.Back || e.Key == Key.Delete ||
                     e.Key == Key.Left || e.Key == Key.Right)
            {
            }
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// The key-mapping button is enabled only while a macro is selected. The null check covers
        /// events raised before SetKeyMapping exists.
        /// </summary>
        private void MacroDataProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = List_MacroDataProfile.SelectedIndex;
            if (SetKeyMapping != null)
            {
                SetKeyMapping.IsEnabled = (index != -1);
            }
        }
    }
}
