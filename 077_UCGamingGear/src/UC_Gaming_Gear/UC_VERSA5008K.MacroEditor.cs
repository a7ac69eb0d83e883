/*
 * Converts VERSA5008K macros between the device's packet form and editable step lists, and records
 * new steps from global hooks. ShowMacro joins the payloads of the four MacroData packets and
 * decodes 3-byte steps into HookHandle's shared step and string lists. Import and export move the
 * same payload bytes through an encrypted comma-separated text file, and import splits them into
 * four packets with MakePacket. MouseHookProc and KeyboardHookProc turn input events into a label
 * and an HID code in HookHandle's static fields, then redraw through ShowMacroList. A third
 * keyboard hook reads reserved key codes as device notices for DPI sync, reset, device changes and
 * charging.
 */
using System;
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Xml.XPath;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using System.Windows.Markup;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using HidSharp;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;
using RawInput_dll;
using System.Collections.Generic;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA5008K.xaml
    /// </summary>
    public partial class UC_VERSA5008K : System.Windows.Controls.UserControl
    {
        #region Event Handlers

        /// <summary>
        /// Leaves the macro setting view. It hides the canvas and border, puts the rename panel
        /// back at the z-index saved in Zindex_temp, and swaps the macro-only controls for the
        /// normal Apply and rename controls. The F19 reset path below calls it with null arguments,
        /// so the body must not use sender or e.
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            StackPanel_Rename.SetValue(Panel.ZIndexProperty, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;
            CheckBox_RenameMacro.Visibility = Visibility.Visible;

            // Temp_ButtonNumber picks which of the five temporary buffers gets a copy of
            // MacroData, filled with up to 21 rows of 40 bytes. Any other value copies nothing.
            var device = DataCenter._MainWindow.Device_Mouse_VERSA5008K;
            var temp = device.Temp_ButtonNumber == 0xD0 ? device.MacroData_temp1
                     : device.Temp_ButtonNumber == 0xD1 ? device.MacroData_temp2
                     : device.Temp_ButtonNumber == 0xD2 ? device.MacroData_temp3
                     : device.Temp_ButtonNumber == 0xD3 ? device.MacroData_temp4
                     : device.Temp_ButtonNumber == 0xD4 ? device.MacroData_temp5
                     : null;
            // Rows are copied into the existing arrays in place, so each target row must already
            // hold at least 40 bytes, and the buffer must have as many rows as are copied.
            if (temp != null)
                for (int i = 0; i < 21 && i < device.MacroData.Count; i++)
                    for (int j = 0; j < 40; j++)
                        temp[i][j] = device.MacroData[i][j];
        }

        /// <summary>
        /// Builds one 61-byte packet: a fixed 5-byte prefix, the 0x06 macro marker, the packet
        /// index, then up to 54 payload bytes taken from offset pkt*54. A 184-byte payload fills
        /// packets 0–2 with 54 bytes each and packet 3 with 22 (start 162, len = Min(54, 22)). This
        /// matches the 54/54/54/22 split that ShowMacro reads back.
        /// </summary>
        public byte[] MakePacket(byte[] payload, int pkt)
        {
            const int PayloadMax = 54;

            byte[] buf = new byte[61];
            buf[0] = 0x2B;
            buf[1] = 0xAA;
            buf[2] = 0x55;
            buf[3] = 0xCC;
            buf[4] = 0x33;

            // Macro header
            buf[5] = 0x06;  // D0
            buf[6] = (byte)pkt; // D1 (0..3)

            // Payload
            int start = pkt * PayloadMax;
            // When the payload ends before this packet's start, len is zero or negative and the
            // payload area stays zero-filled. For example, a 100-byte payload gives packet 1 46
            // bytes and packets 2 and 3 none.
            int len = Math.Min(PayloadMax, payload.Length - start);
            if (len > 0)
                Buffer.BlockCopy(payload, start, buf, 7, len);

            return buf;
        }

        /// <summary>
        /// Reads a macro file in the decrypted form "type,length,byte,byte,…", as written by
        /// Button_Macro_Export_Click. Nothing happens when the user cancels, when the file has
        /// fewer than three fields, or when the type field differs from the current MouseType.
        /// Decrypt or parse errors are logged and also abort the import.
        /// </summary>
        private void Button_Macro_Import_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() != true) return;

            byte[] data;
            try
            {
                string enc = File.ReadAllText(openFileDialog.FileName);
                string[] arr = CryptorEngine.Decrypt(enc, true).Split(',');

                if (arr.Length < 3) return;
                if (arr[0] != DataCenter._MainWindow.MouseType.ToString()) return;

                int len = int.Parse(arr[1]);
                data = new byte[len];

                // If the file lists fewer bytes than the declared length, the rest of data stays
                // zero. The empty field after export's trailing comma sits at index len+2 and is
                // never parsed.
                for (int i = 0; i < len && (i + 2) < arr.Length; i++)
                    data[i] = byte.Parse(arr[i + 2]);
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_Import_Click", ex);
                return;
            }

            // All four packets are built even for a short payload and are passed together to
            // FillMacroStepsFromPackets.
            Class_Mouse_VERSA5008K.FillMacroStepsFromPackets(
                MakePacket(data, 0), MakePacket(data, 1),
                MakePacket(data, 2), MakePacket(data, 3)
            );
        }

        /// <summary>
        /// Builds the step label "&lt;Press|Release&gt; &lt;name&gt;". Codes 0xD0–0xD4 are the
        /// mouse-button codes the hooks below assign (left, right, middle, X1, X2), and any other
        /// value is looked up as a keyboard HID code in Scan2Hid. A missing resource gives null
        /// from the as-cast, which string concatenation treats as empty text.
        /// </summary>
        private string BuildMouseInstruction(byte hidCode, bool isPress)
        {
            string pressOrReleaseStr = (TryFindResource(isPress ? "T_String_Press" : "T_String_Release") as string) + " ";

            switch (hidCode)
            {
                case 0xD0:
                    return pressOrReleaseStr + (TryFindResource("T_String_ButtonL") as string);
                case 0xD1:
                    return pressOrReleaseStr + (TryFindResource("T_String_ButtonR") as string);
                case 0xD2:
                    return pressOrReleaseStr + (TryFindResource("T_String_ButtonM") as string);
                case 0xD3:
                    return pressOrReleaseStr + (TryFindResource("T_String_ButtonX1") as string);
                case 0xD4:
                    return pressOrReleaseStr + (TryFindResource("T_String_ButtonX2") as string);
                default:
                    return pressOrReleaseStr + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(hidCode);
            }
        }

        /// <summary>
        /// Rebuilds the displayed step list from the four device packets in MacroData. It first
        /// loads the Scan2Hid key table that matches the system input language (German, UK or
        /// default), so key names in the labels follow that layout. A load failure is only logged,
        /// and decoding still goes ahead.
        /// </summary>
        public void ShowMacro()
		{
            try
			{
                if (Inputcheck.IsGermanInputLanguage()) // check system default Input language
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_German();
                }
                else if (Inputcheck.IsUKInputLanguage()) // check system default Input language
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML_UK();
                }
                else
                {
                    DataCenter._MainWindow.Scan2Hid.LoadXML();
                }
			}
			catch (Exception Exc)
			{
				DataCenter._MainWindow.ErrorLogMessagePrint("CheckInputLanguage", Exc);
			}

            var dataList = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MacroData;
            // Fewer than four packets, or a step count of zero in byte 3 of the first packet,
            // leaves the current lists as they are.
            if (dataList == null || dataList.Count < 4) return;

            int remain = dataList[0][3];
            if (remain == 0) return;

            // 184 = 54 + 54 + 54 + 22, the payload sizes in maxPayload, and each packet's payload
            // starts after its 7-byte header. A packet that is null or shorter than its share adds
            // fewer bytes, and the later payloads move forward to close the gap.
            byte[] b = new byte[184];

            // payload merge
            int[] maxPayload = { 54, 54, 54, 22 };
            int offset = 0;

            for (int i = 0; i < 4; i++)
            {
                if (dataList[i] != null && dataList[i].Length >= 7)
                {
                    int copyLen = Math.Min(maxPayload[i], dataList[i].Length - 7);
                    if (copyLen > 0)
                    {
                        Buffer.BlockCopy(dataList[i], 7, b, offset, copyLen);
                        offset += copyLen;
                    }
                }
            }

			var tempSteps = new List<HookHandle.MacroOneStep>();
            var tempStrings = new List<string>();

            int prevDelaytime = 0x02;
            int j = 0;

            // Each step is three bytes: the HID code, then a big-endian 15-bit delay whose top bit
            // marks a release. For example, 0xD1, 0x81, 0x2C decodes as a right-button release
            // with delay 0x012C = 300, and delays under 2 are raised to 2. The bounds check stops
            // at 61 steps, the most that fit in 184 bytes, whatever byte 3 says.
            for (int i = 0; i < remain; i++)
            {
                if (j + 2 >= b.Length)
                    break;

                byte hid = b[j];
                byte hi = b[j + 1];
                byte lo = b[j + 2];

                bool isPress = ((hi & 0x80) == 0);
                int rawDelay = ((hi & 0x7F) << 8) | lo;
                int delay = Math.Max(2, rawDelay);

                // Each step shows the delay decoded from the step before it. The first step gets
                // the starting value 2, and the delay in the last triple is not kept.
                var step = new HookHandle.MacroOneStep(0)
                {
                    index = i + 1,
                    MouseHIDCode = hid,
                    _delaytime = prevDelaytime,
                    instruction = BuildMouseInstruction(hid, isPress)
                };
                tempSteps.Add(step);

                // Mouse_myStringLists holds four strings per step, in the order index, label,
                // delay, HID code, so its length is four times the step count.
                tempStrings.Add(step.index.ToString());
                tempStrings.Add(step.instruction);
                tempStrings.Add(step._delaytime.ToString());
                tempStrings.Add(step.MouseHIDCode.ToString());

                prevDelaytime = delay;
                j += 3;
            }

            if (tempSteps.Count > 0 &&
                tempSteps[tempSteps.Count - 1]._delaytime < 0x02)
            {
                tempSteps[tempSteps.Count - 1]._delaytime = 0x02;
            }

			// The steps are fully built before this point, and the shared HookHandle lists are
			// then cleared and refilled in one call on the application's UI dispatcher.
			System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {

                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                foreach (var s in tempSteps)
                    HookHandle.Mouse_MacroAllStepList.Add(s);

                foreach (var txt in tempStrings)
                    HookHandle.Mouse_myStringLists.Add(txt);

                // MacroData is replaced by a new list that holds only the first four packets, so
                // any further entries are dropped.
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.MacroData = new List<byte[]>()
            {
                dataList[0], dataList[1], dataList[2], dataList[3]
            };
            });
        }

        /// <summary>
        /// Writes the current macro as encrypted text in the format import reads: MouseType, the
        /// byte count, then each byte in decimal, with every value followed by a comma. The bytes
        /// come from VERSA5008K_MacroData for the current MacroIndex, with the arguments 0x01 and
        /// RepeatByCount. Cancelling the dialog writes nothing.
        /// </summary>
        private void Button_Macro_Export_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                FileName = "Macro",
                Filter = "Text (*.txt)|*.txt"
            };
            
            if (saveFileDialog.ShowDialog() != true)
                return;

            byte[] data = VERSA5008K_MacroData(
                DataCenter._MainWindow.Device_Mouse_VERSA5008K.MacroIndex,
                0x01, MacroTriggerType.RepeatByCount);
            
            StringBuilder sb = new StringBuilder();
            sb.Append(DataCenter._MainWindow.MouseType).Append(',');
            sb.Append(data.Length).Append(',');

            for (int i = 0; i < data.Length; i++)
                sb.Append(data[i]).Append(',');

            string encryptedText = CryptorEngine.Encrypt(sb.ToString(), true);
            File.WriteAllText(saveFileDialog.FileName, encryptedText);
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // GetTextBoxFocus records whether a delay text box has keyboard focus. Losing focus
            // also hides the custom caret drawn by Border_Caret.
            GetTextBoxFocus = true;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the delay box selects the assign-delay option, so typing a value there also
            // picks that choice.
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // bPressShift is set in TextBox_PreviewKeyDown, and clearing it here lets digits
            // through again once Shift is released.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = false;
        }

        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocking the clipboard commands means text can only enter the box as typed keys,
            // which PreviewKeyDown and PreviewTextInput then filter.
            if (e.Command == ApplicationCommands.Paste ||
                e.Command == ApplicationCommands.Copy ||
                e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-button release as handled stops the text box's default right-click
            // handling from running.
            e.Handled = true;
        }

        /// <summary>
        /// Keeps the delay text an integer from 0 to 16000: empty text becomes "0" and "20000"
        /// becomes "16000". Each assignment raises TextChanged again, and the nested call sees an
        /// in-range value and changes nothing. Text that Convert.ToInt32 cannot parse, or that
        /// overflows Int32, throws, is logged and is reset to "0".
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text == "")
                {
                    TextBox_AssignDelayTime.Text = "0";
                }
                else
                {
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                        TextBox_AssignDelayTime.Text = "16000";
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) < 0)
                        TextBox_AssignDelayTime.Text = "0";
                }
            }
            catch (Exception exp)
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("AssignDelayTime_TextChanged Error" + exp.Message);
                DataCenter._MainWindow.ProgramLogMessagePrint("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }

        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Moves the custom caret to follow the box's selection. ChangeCaretPos receives null
            // if the sender is not a TextBox.
            ChangeCaretPos(sender as TextBox);
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
                bPressShift = true;

            // Only digits and editing keys are allowed, and nothing while Shift is held
            if (bPressShift ||
                ((e.Key < Key.D0 || e.Key > Key.D9) &&
                 (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) &&
                 (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9) &&
                 (e.Key != Key.Back && e.Key != Key.Delete &&
                  e.Key != Key.Left && e.Key != Key.Right)))
            {
                // Handling the event drops the key before it reaches the box. Numpad digits that
                // come through an input method are reported as ImeProcessedKey and are let
                // through.
                e.Handled = true;
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A second filter for text that bypasses key handling: any input containing a
            // non-digit character is rejected whole.
            Regex re = new Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }

        /// <summary>
        /// Records mouse buttons while the editor hooks input. Each recognised button message sets
        /// a label, the press or release state, the show flag and a code from 0xD0 (left) to 0xD4
        /// (X2) in HookHandle. Messages outside the switch, such as moves, leave those fields as
        /// the previous event set them, and the list is still redrawn.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            switch (wParam)
            {
                case 0x201: // WM_LBUTTONDOWN
                    // Left clicks over the record checkbox are skipped, so starting or stopping
                    // recording is not captured as a step.
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = true;
                        HookHandle.Mouse_showString = true;
                        HookHandle.VERSA500W8KHIDCode = 0xD0;
                    }
                    break;
                
                case 0x204: // WM_RBUTTONDOWN
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA500W8KHIDCode = 0xD1;
                    break;
                
                case 0x207: // WM_MBUTTONDOWN
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA500W8KHIDCode = 0xD2;
                    break;
                
                case 0x202: // WM_LBUTTONUP
                    if (!CheckBox_MacroRecord.IsMouseOver)
                    {
                        HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                        HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonL") as string;
                        HookHandle.Mouse_isdown = false;
                        HookHandle.Mouse_showString = true;
                        HookHandle.VERSA500W8KHIDCode = 0xD0;
                    }
                    break;
                
                case 0x205: // WM_RBUTTONUP
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonR") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA500W8KHIDCode = 0xD1;
                    break;
                
                case 0x208: // WM_MBUTTONUP
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_keyString += TryFindResource("T_String_ButtonM") as string;
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_showString = true;
                    HookHandle.VERSA500W8KHIDCode = 0xD2;
                    break;
                
                // Side buttons are decoded from the hook data, so they are recorded wherever the
                // pointer is.
                case 0x20B: // WM_XBUTTONDOWN
                    SetXButtonStep(lParam, true);
                    break;
                
                case 0x20C: // WM_XBUTTONUP
                    SetXButtonStep(lParam, false);
                    break;
            }
            
            // Copies the last keyboard codes into the temp fields that KeyboardHookProc's repeat
            // check compares against. Once no keys are held (Mouse_PressCount is 0), all four key
            // fields are reset to 0.
            if (HookHandle.Mouse_showString)
            {
                HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MaxMacroNumber;
                if (HookHandle.Mouse_isdown)
                {
                    HookHandle.Mouse_tempKeyPress = HookHandle.Mouse_KeyPress;
                }
                else
                {
                    HookHandle.Mouse_tempKeyRelease = HookHandle.Mouse_KeyRelease;
                }
                if (HookHandle.Mouse_PressCount == 0)
                {
                    HookHandle.Mouse_tempKeyPress = 0x00;
                    HookHandle.Mouse_tempKeyRelease = 0x00;
                    HookHandle.Mouse_KeyPress = 0x00;
                    HookHandle.Mouse_KeyRelease = 0x00;
                }
            }
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }

        /// <summary>
        /// HookHandle.RecordXButtonStep chooses between the two side-button codes, 0xD3 and 0xD4,
        /// and stores the choice in VERSA500W8KHIDCode through the ref argument.
        /// </summary>
        private void SetXButtonStep(IntPtr lParam, bool isDown)
        {
            HookHandle.RecordXButtonStep(this, lParam, isDown, ref HookHandle.VERSA500W8KHIDCode, 0xD3, 0xD4);
        }

        /// <summary>
        /// Records keyboard events for the macro, and a negative nCode returns at once. A key-down
        /// sets the press label and counts a held key, but a repeat of the key already in
        /// Mouse_tempKeyPress is not shown again, so holding a key gives one press step. A key-up
        /// decrements Mouse_PressCount and clears the repeat guard for that key.
        /// </summary>
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            if (nCode < 0)
                return 0;

            HookHandle.KeyboardHookStruct st = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));
            // Bit 0 of the flags field, at byte offset 8 of the low-level keyboard structure,
            // marks an extended key. It separates the arrow and editing keys from numpad keys that
            // share their scan codes.
            bool bIsExtendKey = ((Marshal.ReadInt32(lParam, 8) & 0x1) == 1);
            
            int scanCode = st.scanCode;
            int vkCode = st.vkCode;

            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
            {
                HookHandle.Mouse_KeyPress = vkCode;
                // Virtual-key 0xFF is stored as the last press or release code but sets no label,
                // state or count.
                if (vkCode != 0xFF)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Mouse_isdown = true;
                    HookHandle.Mouse_Buttondown = true;
                    if (HookHandle.Mouse_tempKeyPress != vkCode)
                    {
                        HookHandle.Mouse_showString = true;
                        HookHandle.Mouse_PressCount++;
                        HookHandle.Mouse_tempKeyPress = vkCode;
                    }
                    else
                    {
                        HookHandle.Mouse_showString = false;
                    }
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)
            {
                HookHandle.Mouse_KeyRelease = vkCode;
                if (vkCode != 0xFF)
                {
                    HookHandle.Mouse_keyString = (TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Mouse_isdown = false;
                    HookHandle.Mouse_Buttondown = false;
                    HookHandle.Mouse_PressCount--;
                    HookHandle.Mouse_showString = true;
                    if (HookHandle.Mouse_tempKeyPress == vkCode)
                    {
                        HookHandle.Mouse_tempKeyPress = 0x00;
                    }
                }
            }

            if (HookHandle.Mouse_showString)
            {
                bool keySet = false;
                
                // Handle special keys
                if (vkCode == 0x13)
                {
                    SetKeyMacro("Pause", 0x48);
                    keySet = true;
                }
                else if (vkCode == 0x90)
                {
                    SetKeyMacro("Num Lock", 0x53);
                    keySet = true;
                }
                else if (vkCode == 0x91)
                {
                    SetKeyMacro("Scroll Lock", 0x47);
                    keySet = true;
                }
                else
                {
                    // The same scan code can mean two keys: scan 0x48 with the extended flag is Up
                    // (HID 0x52), and without it Num 8 (HID 0x60).
                    if (bIsExtendKey)
                    {
                        switch (scanCode)
                        {
                            case 0x48: SetKeyMacro("Up", 0x52); keySet = true; break;
                            case 0x50: SetKeyMacro("Down", 0x51); keySet = true; break;
                            case 0x4B: SetKeyMacro("Left", 0x50); keySet = true; break;
                            case 0x4D: SetKeyMacro("Right", 0x4F); keySet = true; break;
                            case 0x52: SetKeyMacro("Insert", 0x49); keySet = true; break;
                            case 0x47: SetKeyMacro("Home", 0x4A); keySet = true; break;
                            case 0x49: SetKeyMacro("PgUp", 0x4B); keySet = true; break;
                            case 0x53: SetKeyMacro("Delete", 0x4C); keySet = true; break;
                            case 0x4F: SetKeyMacro("End", 0x4D); keySet = true; break;
                            case 0x51: SetKeyMacro("PgDn", 0x4E); keySet = true; break;
                            case 0x37: SetKeyMacro("PrtSc", 0x46); keySet = true; break;
                            case 0x35: SetKeyMacro("Num /", 0x54); keySet = true; break;
                            case 0x1C: SetKeyMacro("Num Enter", 0x58); keySet = true; break;
                            case 0x1D: SetKeyMacro("Right Ctrl", 0xE4); keySet = true; break;
                            case 0x38: SetKeyMacro("Right Alt", 0xE6); keySet = true; break;
                        }
                    }
                    else
                    {
                        if (scanCode == 0x01) { SetKeyMacro("Esc", 0x29); keySet = true; }
                        else if (scanCode == 0x53) { SetKeyMacro("Num .", 0x63); keySet = true; }
                        else if (scanCode == 0x37) { SetKeyMacro("Num *", 0x55); keySet = true; }
                        else if (scanCode == 0x4A) { SetKeyMacro("Num -", 0x56); keySet = true; }
                        else if (scanCode == 0x4E) { SetKeyMacro("Num +", 0x57); keySet = true; }
                        else if (scanCode == 0x52) { SetKeyMacro("Num 0", 0x62); keySet = true; }
                        else if (scanCode == 0x4F) { SetKeyMacro("Num 1", 0x59); keySet = true; }
                        else if (scanCode == 0x50) { SetKeyMacro("Num 2", 0x5A); keySet = true; }
                        else if (scanCode == 0x51) { SetKeyMacro("Num 3", 0x5B); keySet = true; }
                        else if (scanCode == 0x4B) { SetKeyMacro("Num 4", 0x5C); keySet = true; }
                        else if (scanCode == 0x4C) { SetKeyMacro("Num 5", 0x5D); keySet = true; }
                        else if (scanCode == 0x4D) { SetKeyMacro("Num 6", 0x5E); keySet = true; }
                        else if (scanCode == 0x47) { SetKeyMacro("Num 7", 0x5F); keySet = true; }
                        else if (scanCode == 0x48) { SetKeyMacro("Num 8", 0x60); keySet = true; }
                        else if (scanCode == 0x49) { SetKeyMacro("Num 9", 0x61); keySet = true; }
                    }
                }

                // Keys that are not in the tables take their name and HID code from Scan2Hid's
                // PS/2 table, which ShowMacro loads for the input language.
                if (!keySet)
                {
                    HookHandle.Mouse_keyString += DataCenter._MainWindow.Scan2Hid.GetKeyNameFromPS2(scanCode);
                    HookHandle.VERSA500W8KHIDCode = (byte)DataCenter._MainWindow.Scan2Hid.TransfromHID_PS2(scanCode);
                }
            }
            
            // Runs on every event, shown or not, so the list is redrawn after each key message.
            HookHandle.MaxMacroNumber = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MaxMacroNumber;
            ShowMacroList(HookHandle.MaxMacroNumber);
            return 0;
        }

        /// <summary>
        /// Appends the key name to the Press/Release prefix already in Mouse_keyString and sets the
        /// HID code the step will record.
        /// </summary>
        private void SetKeyMacro(string name, byte hidCode)
        {
            HookHandle.Mouse_keyString += name;
            HookHandle.VERSA500W8KHIDCode = hidCode;
        }

		/// <summary>
		/// A keyboard hook that treats the reserved virtual-key codes 0x81–0x87 as notices from the
		/// device. Every path returns through CallNextHookEx, so other hooks still receive each
		/// key. Only key-down messages are examined, and key-ups pass straight through.
		/// </summary>
		private int RefreshUIKeyboardHookProc_500(int nCode, int wParam, IntPtr lParam)
		{
			// Check if user is clicking DPI radio button - if so, ignore all HID commands completely
			bool isClickingDPI = false;
			// Invoke runs on the UI thread and waits, so the flag is read on the thread that
			// writes it before the hook decides anything.
			this.Dispatcher.Invoke(new Action(() => {
				isClickingDPI = bClickingDPIRadioButton;
			}));
			
			if (isClickingDPI)
			{
				// User is clicking DPI, ignore all HID commands completely and return immediately
				return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam);
			}
			
			if (nCode >= 0)
			{
				HookHandle.KeyboardHookStruct st = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

				if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN)
				{
					int vkCode = st.vkCode;
					
					// Handle DPI change notification (0x81) - F18
					if (vkCode == 0x81 && (byte)DataCenter._MainWindow.grid_pop_window.Visibility == 0)
					{
						if (DataCenter._MainWindow == null || (DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA5008K_Mouse &&
							DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA5008K_Dongle))
						{
							return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam);
						}
						
						// Set sync flag to prevent DPI writes while updating UI
						this.Dispatcher.BeginInvoke(new Action(() => {
							bSyncingDPIFromFW = true;
						}), System.Windows.Threading.DispatcherPriority.Render);
						
						// The DPI read runs on a pool thread, so the hook returns without waiting
						// on the device, and the results are posted back to the UI thread.
						System.Threading.Tasks.Task.Run(() => {
							try
							{
								// Read DPI only
								DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetDPIValue();
								
								byte dpiLevel_cur = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPILevel_cur;
								
								// Update UI
								this.Dispatcher.BeginInvoke(new Action(() => {
									try
									{
										// Levels 1 to 5 select the matching radio button, and any
										// other value selects none. Level 0 makes the DPIData_Int
										// index -1, which throws and is caught below.
										switch (dpiLevel_cur)
										{
											case 1:
												RadioButton_DPI_1.IsChecked = true;
												break;
											case 2:
												RadioButton_DPI_2.IsChecked = true;
												break;
											case 3:
												RadioButton_DPI_3.IsChecked = true;
												break;
											case 4:
												RadioButton_DPI_4.IsChecked = true;
												break;
											case 5:
												RadioButton_DPI_5.IsChecked = true;
												break;
										}
										// Set slider value
										Slider_DPI_All_NEW.Value = DataCenter._MainWindow.Device_Mouse_VERSA5008K.MouseData[(int)DataCenter._MainWindow.Device_Mouse_VERSA5008K.Profile].DPIData_Int[dpiLevel_cur - 1]/100;
										// Clear sync flag - DPI writes allowed again
										bSyncingDPIFromFW = false;
									}
									catch (Exception radioEx)
									{
										bSyncingDPIFromFW = false; // Reset on error
										DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : RefreshUIKeyboardHookProc_500 - F18 Update UI\n\tInnerException : " + radioEx.InnerException?.ToString() + "\n\tSource : " + radioEx.Source + "\n\tMessage : " + radioEx.Message + "\n");
									}
								}), System.Windows.Threading.DispatcherPriority.Render);
							}
							catch (Exception readEx)
							{
								DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : RefreshUIKeyboardHookProc_500 - F18 GetDPIValue\n\tInnerException : " + readEx.InnerException?.ToString() + "\n\tSource : " + readEx.Source + "\n\tMessage : " + readEx.Message + "\n");
								this.Dispatcher.BeginInvoke(new Action(() => {
									bSyncingDPIFromFW = false;
								}), System.Windows.Threading.DispatcherPriority.Render);
							}
						});
					}
					// Handle "F19 Reset From Software" notification (0x82) - F19
					else if (vkCode == 0x82 && (byte)DataCenter._MainWindow.grid_pop_window.Visibility == 0)
					{
						if (DataCenter._MainWindow == null || (DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA5008K_Mouse &&
							DataCenter._MainWindow.MouseType != MainWindow.EnumMouseType.VERSA5008K_Dongle))
						{
							return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam);
						}

						// Prevent processing multiple times (e.g., key held down generating multiple key-down events)
						bool isProcessing = false;
						// Reading bProcessingF19Reset synchronously means a held key's repeated
						// key-downs start only one reset. The flag stays set until the reset
						// thread finishes.
						this.Dispatcher.Invoke(new Action(() => {
							isProcessing = bProcessingF19Reset;
						}));

						if (isProcessing)
						{
							return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam);
						}

						this.Dispatcher.BeginInvoke(new Action(() => {
							try
							{
								// Mark as processing to prevent duplicate processing
								bProcessingF19Reset = true;
								
								// Show popup and return to main UI
								DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;

								// Close nested view if open
								if ((byte)Canvas_MacroSetting.Visibility == 0)
								{
									Button_Back_Click(null, null);
								}
								
								ReadFeedbackData = false; // Stop reading thread

								// Abort any running reset thread
								if (Thread_Reset != null && Thread_Reset.IsAlive)
								{
									Thread_Reset.Abort();
									Thread_Reset.Join(1000);
								}

								// Start reset
								Thread_Reset = new System.Threading.Thread(() => {
									try
									{
										ResetClick();
									}
									finally
									{
										// Reset the flag after processing completes
										this.Dispatcher.BeginInvoke(new Action(() => {
											bProcessingF19Reset = false;
										}), System.Windows.Threading.DispatcherPriority.Render);
									}
								});
								Thread_Reset.Priority = System.Threading.ThreadPriority.Highest;
								Thread_Reset.Start();
							}
							catch (Exception readEx)
							{
								// Reset flag on error
								bProcessingF19Reset = false;
								DataCenter._MainWindow.ErrorLogMessagePrint("\n\n\t[ ERROR ]\n\tFunction : RefreshUIKeyboardHookProc_500 - F19\n\tInnerException : " + readEx.InnerException?.ToString() + "\n\tSource : " + readEx.Source + "\n\tMessage : " + readEx.Message + "\n");
							}
						}), System.Windows.Threading.DispatcherPriority.Render);
					}
					// Handle F20 - device removed
					else if (vkCode == 0x83)
					{
						// Clears the main canvas and popup, sends the LED DPI sync command with
						// empty data, sets both type fields to Error, stops and drops the mouse
						// thread, then rebuilds the device cards. Unlike F18 and F19, this runs
						// directly in the hook callback, without the popup check.
						DataCenter._MainWindow.Canvas_Main.Children.Clear();
						DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
						DataCenter._MainWindow.SetMysticLightSync(DataCenter.CMD_SetLED_DPISync, "");
						
						DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
						DataCenter._MainWindow.MouseType = MainWindow.EnumMouseType.Error;

						if (DataCenter._MainWindow.Thread_Mouse != null)
						{
							if (DataCenter._MainWindow.Thread_Mouse.IsAlive)
							{
								DataCenter._MainWindow.Thread_Mouse.Abort();
							}
							DataCenter._MainWindow.Thread_Mouse = null;
						}
						
						DataCenter._MainWindow.NewDeviceCards_Multiple();
					}
					// Handle F21 - new device
					else if (vkCode == 0x84)
					{
						// The 250 ms pause before redetecting runs on the hook thread and delays
						// the hook's return by that long.
						System.Threading.Thread.Sleep(250);
						DataCenter._MainWindow.Detect_MultipleDevice(false);
					}
					// Handle F22 - redetect devices
					else if (vkCode == 0x85)
					{
						DataCenter._MainWindow.Detect_MultipleDevice(false);
					}
					// Handle F23 - Charging
					else if (vkCode == 0x86)
					{
						this.Dispatcher.BeginInvoke(new Action(() => {
							UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Visible;
							UI_Button_Battery_Icon.Visibility = Visibility.Collapsed;
						}), System.Windows.Threading.DispatcherPriority.Render);
						// IsCharging is set before the forced battery read, and the cards are
						// rebuilt after it. F24 does the same with the icons swapped and a 250 ms
						// pause first.
						DataCenter._MainWindow.Device_Mouse_VERSA5008K.IsCharging = true;
						DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true); // force update
						DataCenter._MainWindow.NewDeviceCards_Multiple();
					}
					// Handle F24 - Not charging
					else if (vkCode == 0x87)
					{
						System.Threading.Thread.Sleep(250);
						this.Dispatcher.BeginInvoke(new Action(() => {
							UI_Button_Battery_Chargeing_Icon.Visibility = Visibility.Collapsed;
							UI_Button_Battery_Icon.Visibility = Visibility.Visible;
						}), System.Windows.Threading.DispatcherPriority.Render);
						DataCenter._MainWindow.Device_Mouse_VERSA5008K.IsCharging = false;
						DataCenter._MainWindow.Device_Mouse_VERSA5008K.GetBatteryandFWVersion(true); // force update
						DataCenter._MainWindow.NewDeviceCards_Multiple();
					}
				}
			}
			return HookHandle.CallNextHookEx(m_RefreshKbdHookHandle, nCode, new IntPtr(wParam), lParam);
		}
        #endregion
    }
}
