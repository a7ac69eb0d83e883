/*
 * Handles the button-assignment and macro parts of the VERSA3008K mouse settings control:
 * highlighting and selecting the button radio buttons, importing, exporting and showing macros,
 * and filtering the delay-time text box. The hover handlers set the shared radioButton, path and
 * Line fields, and the Checked handler acts on those fields rather than on its sender, so it
 * relies on a MouseEnter having run first. Checking a button writes a HID code into the device
 * object's Temp_ButtonNumber and ButtonNumber. Button_Back_Click later uses Temp_ButtonNumber to
 * pick the macro temp buffer it copies into. Macros travel as four 61-byte packets, each a 7-byte
 * header plus a slice of payload: import builds them with MakePacket, and ShowMacro joins them
 * back into steps for the shared HookHandle lists. Export and import use one comma-separated,
 * encrypted text format that starts with the mouse type and the byte count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Media;


namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_VERSA3008K 的互動邏輯
    /// </summary>
    public partial class UC_VERSA3008K : UserControl
    {
        private void RadioButton_ButtonSetting_Checked(object sender, RoutedEventArgs e)
        {
            // Starts from the device's current profile; a selected entry in the profile combo box
            // overrides it below.
            byte targetProfile = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Profile;
            bool checkL = false;
            // Runs the profile read and CheckButtonL through the control's Dispatcher. checkL is
            // read only after Invoke returns, so the branch below sees its result.
            Dispatcher.Invoke(new Action(() =>
            {
                // A negative SelectedIndex means nothing is selected and keeps the device profile;
                // index n becomes profile n.
                if (ProfileModule.ComboBox_Profile != null && ProfileModule.ComboBox_Profile.SelectedIndex >= 0)
                {
                    targetProfile = (byte)ProfileModule.ComboBox_Profile.SelectedIndex;
                }
                checkL = CheckButtonL(targetProfile);
            }));

            //----------------ButtonL---------------------
            if (checkL)
            {
                // An open macro editor is closed first. Button_Back_Click copies MacroData into
                // the temp buffer for the old Temp_ButtonNumber, because the new code is not set
                // until the loop below. The macro panels that Back shows again are then collapsed.
                if (Canvas_MacroSetting.Visibility == Visibility.Visible)
                {
                    Button_Back_Click(null, null);
                    Canvas_MacroSetting.Visibility = Visibility.Collapsed;
                    CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
                    MacroModule.Visibility = Visibility.Collapsed;
                    Canvas_Macro.Visibility = Visibility.Collapsed;
                }

                // Maps the hovered radio button's position in Dict_RadioToPath to a HID code.
                // Position 5 gives 0xD5 and position 6 gives 0xD7, because the table has no 0xD6.
                // Only the first eight entries are checked, and a radio button outside them leaves
                // Temp_ButtonNumber unchanged.
                byte[] button_HID = { 0xD0, 0xD1, 0xD2, 0xD3, 0xD4, 0xD5, 0xD7, 0xD8 };
                for (int i = 0; i < 8; i++)
                    if (radioButton == Dict_RadioToPath.ElementAt(i).Key)
                    {
                        DataCenter._MainWindow.Device_Mouse_VERSA3008K.Temp_ButtonNumber = button_HID[i];
                    }

                // Remembers the checked button and its shapes, so Unchecked can clear this
                // highlight even after hovering has moved the shared fields to another button.
                radioButton_Checked = radioButton;
                path_Checked = path;
                Line_Check = Line;
                // Uses the same per-platform brushes as the hover handlers, so a checked button
                // keeps its hover look.
                if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.RK || DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.SAN)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.NARAKA)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x95, 0x3B, 0x3B));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.RESERVE)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEE, 0x99, 0x1A));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.HANA)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xE8, 0x51, 0x97));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEB, 0x2C, 0x43));
                    path.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEB, 0x2C, 0x43));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                }
                // Commits the new code, then loads that button's profile data into the UI. It also
                // hides Forward and Backward when the code is a wheel code (0xD7 or 0xD8).
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.ButtonNumber = DataCenter._MainWindow.Device_Mouse_VERSA3008K.Temp_ButtonNumber;
                UILoadDataFromProfile_Button(DataCenter._MainWindow.Device_Mouse_VERSA3008K.ButtonNumber);
                UpdateMouseButtonComboBoxItems(DataCenter._MainWindow.Device_Mouse_VERSA3008K.ButtonNumber);
            }

            //----------- other button ---------------
            else
            {
                // When checkL is false, the button is still highlighted but no new code is
                // committed.
                if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.RK || DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.SAN)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.NARAKA)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x95, 0x3B, 0x3B));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.RESERVE)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEE, 0x99, 0x1A));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                }
                else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.HANA)
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xE8, 0x51, 0x97));
                    path.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                }
                else
                {
                    path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEB, 0x2C, 0x43));
                    path.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEB, 0x2C, 0x43));
                    Line.Fill = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
                }
                // Keeps Temp_ButtonNumber equal to the committed ButtonNumber, so
                // Button_Back_Click picks the temp buffer of the button actually in use.
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.Temp_ButtonNumber = DataCenter._MainWindow.Device_Mouse_VERSA3008K.ButtonNumber;


            }

        }

        private void RadioButton_ButtonSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears the highlight stored by the Checked handler, not the one currently hovered.
            // Passing 0 below shows Forward and Backward again, because 0 is not a wheel code.
            path_Checked.Fill = new SolidColorBrush(Color.FromArgb(0X00, 0xFF, 0xFF, 0xFF));
            path_Checked.Stroke = new SolidColorBrush(Color.FromArgb(0X00, 0xFF, 0xFF, 0xFF));
            Line_Check.Fill = new SolidColorBrush(Color.FromRgb(0X55, 0X5E, 0x6B));

            // Restore all ComboBox items when deselecting a mouse button
            UpdateMouseButtonComboBoxItems(0);
        }

        /// <summary>
        /// Update mouse button ComboBox items visibility based on selected mouse button number
        /// </summary>
        /// <param name="buttonNumber">The mouse button number (e.g., 0xD7, 0xD8, etc.)</param>
        private void UpdateMouseButtonComboBoxItems(byte buttonNumber)
        {
            // Check if this is a wheel button (0xD7 = WheeUp, 0xD8 = WheeDown)
            bool isWheelButton = (buttonNumber == 0xD7 || buttonNumber == 0xD8);

            // Any code other than the two wheel codes, including 0, makes both items visible.
            Visibility visibility = isWheelButton ? Visibility.Collapsed : Visibility.Visible;

            // Hide/Show Forward and Backward items
            if (ComboBoxItem_Forward != null)
            {
                ComboBoxItem_Forward.Visibility = visibility;
            }
            if (ComboBoxItem_Backward != null)
            {
                ComboBoxItem_Backward.Visibility = visibility;
            }

            // If switching to wheel button and currently Forward or Backward is selected, switch to Middle
            if (isWheelButton)
            {
                // Hiding an item does not change the selection, so a hidden Forward or Backward
                // choice is replaced here. For example, checking 0xD7 while index 4 is selected
                // moves the box to index 0.
                int currentIndex = ComboBox_1_MouseButton.SelectedIndex;
                if (currentIndex == 3 || currentIndex == 4) // Forward (3) or Backward (4)
                {
                    ComboBox_1_MouseButton.SelectedIndex = 0; // Switch to Middle (index 0)
                }
            }
        }

        private void RadioButton_ButtonSetting_MouseEnter(object sender, MouseEventArgs e)
        {
            // Sets the shared fields that the Checked, Unchecked and MouseLeave handlers act on. A
            // sender missing from either dictionary throws KeyNotFoundException.
            radioButton = sender as RadioButton;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];

            // Each listed platform value gets its own fill, stroke and line brush; any other value
            // uses the last branch.
            if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.RK || DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.SAN)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.NARAKA)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x95, 0x3B, 0x3B));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.RESERVE)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEE, 0x99, 0x1A));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.HANA)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xE8, 0x51, 0x97));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xE8, 0x51, 0x97));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEB, 0x2C, 0x43));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEB, 0x2C, 0x43));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
            }

        }

        private void RadioButton_ButtonSetting_MouseEnter_Path(object sender, MouseEventArgs e)
        {

            // Hovering a path does a reverse lookup: it scans every radio button for the one that
            // owns this path and takes that button's line. If none owns it, radioButton and Line
            // keep their previous values while path is the new shape.
            path = sender as System.Windows.Shapes.Path;
            foreach (RadioButton radio in Dict_RadioToPath.Keys)
            {

                if (Dict_RadioToPath[radio] == path)
                {
                    radioButton = radio;
                    Line = Dict_RadioToLine[radioButton];
                }
            }

            if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.RK || DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.SAN)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x1E, 0x7E, 0x57, 0xC5));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x7E, 0x57, 0xC5));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.NARAKA)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0x95, 0x3B, 0x3B));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0x95, 0x3B, 0x3B));
            }
            else if (DataCenter.PlatformInfo.UI_Platform == (uint)DeviceUIPlatform.RESERVE)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEE, 0x99, 0x1A));
                path.Stroke = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xEE, 0x99, 0x1A));
            }
            else
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0x4D, 0xEB, 0x2C, 0x43));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0xFF, 0xEB, 0x2C, 0x43));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0xEB, 0x2C, 0x43));
            }

        }

        private void RadioButton_ButtonSetting_MouseLeave(object sender, MouseEventArgs e)
        {
            // A checked button keeps its highlight, so the selection stays visible after the
            // pointer leaves.
            if (radioButton.IsChecked == false)
            {
                path.Fill = new SolidColorBrush(Color.FromArgb(0X00, 0xFF, 0xFF, 0xFF));
                path.Stroke = new SolidColorBrush(Color.FromArgb(0X00, 0xFF, 0xFF, 0xFF));
                Line.Fill = new SolidColorBrush(Color.FromRgb(0X55, 0X5E, 0x6B));
            }

            // Points the shared fields back at the first radio button until the next MouseEnter
            // overwrites them.
            this.radioButton = RadioButton_ButtonSetting1;
            path = Dict_RadioToPath[radioButton];
            Line = Dict_RadioToLine[radioButton];

        }

        internal void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            Canvas_MacroSetting.Visibility = Visibility.Collapsed;
            MacroSettingBorder.Visibility = Visibility.Collapsed;
            // Puts ProfileModule back to the stacking value held in Zindex_temp.
            Canvas.SetZIndex(ProfileModule, Zindex_temp);
            CheckBox_MacroRecord.Visibility = Visibility.Collapsed;
            Macro_Apply.Visibility = Visibility.Collapsed;
            Button_Apply.Visibility = Visibility.Visible;

            MacroModule.Visibility = Visibility.Visible;
            Canvas_Macro.Visibility = Visibility.Visible;
            Button_Default.Visibility = Visibility.Visible; // Restore Default button visibility
            Button_Clear.Visibility = Visibility.Collapsed;    // Ensure Clear button is hidden

            // Only codes 0xD0 to 0xD4 have temp buffers. For any other code, nothing is copied.
            // ShowMacro can leave MacroData with only four rows, so the copy stops at its end.
            var device = DataCenter._MainWindow.Device_Mouse_VERSA3008K;
            // For example, 0xD2 selects MacroData_temp3 and 0xD7 gives null. At most 21 rows of 40
            // bytes are copied. With only four rows, just those four are copied and the rest of
            // the buffer keeps its old contents.
            var temp = device.Temp_ButtonNumber == 0xD0 ? device.MacroData_temp1
                     : device.Temp_ButtonNumber == 0xD1 ? device.MacroData_temp2
                     : device.Temp_ButtonNumber == 0xD2 ? device.MacroData_temp3
                     : device.Temp_ButtonNumber == 0xD3 ? device.MacroData_temp4
                     : device.Temp_ButtonNumber == 0xD4 ? device.MacroData_temp5
                     : null;
            if (temp != null)
                for (int i = 0; i < 21 && i < device.MacroData.Count; i++)
                    for (int j = 0; j < 40; j++)
                        temp[i][j] = device.MacroData[i][j];
        }

        #region Macro_Import


        /// <summary>
        /// Builds one 61-byte packet: a fixed 7-byte header whose last byte is the packet number,
        /// then up to 54 payload bytes taken from offset pkt * 54. For a 184-byte payload, packet 3
        /// starts at 162 and copies 22 bytes, which matches the last capture count in ShowMacro. If
        /// the payload ends before start, len is zero or negative and the payload area stays all
        /// zero.
        /// </summary>
        public byte[] MakePacket(byte[] payload, int pkt)
        {
            byte[] packet = new byte[61];

            // 固定前面 7 byte（跟你設備格式對齊）
            packet[0] = 0x2b;  // 43
            packet[1] = 0xaa;  // 170
            packet[2] = 0x55;  // 85
            packet[3] = 0xcc;  // 204
            packet[4] = 0x33;  // 51
            packet[5] = 0x06;  // 6 (指令)
            packet[6] = (byte)pkt;   // 封包編號

            int start = pkt * 54;
            int len = Math.Min(54, payload.Length - start);
            if (len > 0)
                Buffer.BlockCopy(payload, start, packet, 7, len);

            return packet;
        }
        /// <summary>
        /// Reads the format written by Button_Macro_Export_Click: the decrypted text is the mouse
        /// type, the byte count, then one field per byte. Cancelling the dialog, a different mouse
        /// type or fewer than three fields returns with nothing changed. Decrypt and parse
        /// exceptions are logged and also abort the import.
        /// </summary>
        private void Button_Macro_Import_Click(object sender, RoutedEventArgs e)
        {
            // 打開檔案對話框
            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() != true)
                return;

            byte[] byte_macro;
            try
            {
                //===================解密==============================
                string decrypted = CryptorEngine.Decrypt(File.ReadAllText(openFileDialog.FileName), true);
                string[] SplitStringArr = decrypted.Split(',');
            
                // 驗證最小長度：裝置類型 + 長度 + 至少1個位元組 = 3
                if (SplitStringArr.Length < 3)
                    return;
            
                //check device type finetune for importing marco
                if (SplitStringArr[0] != DataCenter._MainWindow.MouseType.ToString())
                    return;

                // Example: an export of three bytes reads "type,3,10,20,30,", which splits into
                // six fields with an empty last one. The loop reads fields 2 to 4 and never
                // touches the empty field. A count larger than the fields present leaves the
                // remaining bytes zero, and a negative count throws into the catch.
                int byteCount = int.Parse(SplitStringArr[1]);
                // Only packets 0 to 3 are built below, so bytes past 4 * 54 = 216 never reach the
                // packets.
                byte_macro = new byte[byteCount];
                // 資料從索引2開始（跳過裝置類型和長度）
                for (int i = 0; i < byteCount && (i + 2) < SplitStringArr.Length; i++)
                    byte_macro[i] = byte.Parse(SplitStringArr[i + 2]);
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Button_Macro_Import_Click", ex);
                return;
            }

            //==========================================================
            // 將 macro 拆分成 4 個封包範圍來產生 packet (對應寫入與 ShowMacro)
            Class_Mouse_VERSA3008K.FillMacroStepsFromPackets(MakePacket(byte_macro, 0), MakePacket(byte_macro, 1), MakePacket(byte_macro, 2), MakePacket(byte_macro, 3));
        }

        /// <summary>
        /// 根據 HID code 建構滑鼠巨集指令文字
        /// </summary>
        private string BuildMouseInstruction(byte hidCode, bool isPress)
        {
            // The prefix is the localised press or release word plus a space. Codes 0xD0 to 0xD4
            // use mouse button names from resources, and every other code is named through the
            // Scan2Hid key map, which ShowMacro loads before parsing. A resource that is not found
            // becomes null, and string concatenation treats it as empty.
            string prefix = (TryFindResource(isPress ? "T_String_Press" : "T_String_Release") as string) + " ";
            switch (hidCode)
            {
                case 0xD0: return prefix + (TryFindResource("T_String_ButtonL") as string);
                case 0xD1: return prefix + (TryFindResource("T_String_ButtonR") as string);
                case 0xD2: return prefix + (TryFindResource("T_String_ButtonM") as string);
                case 0xD3: return prefix + (TryFindResource("T_String_ButtonX1") as string);
                case 0xD4: return prefix + (TryFindResource("T_String_ButtonX2") as string);
                default: return prefix + DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(hidCode);
            }
        }

        public void ShowMacro()
        {

            // 初始化按鍵映射表
            try
            {
                // Picks the German, UK or default key map by input language, so key names in the
                // step text follow the layout. If loading throws, the error is logged and parsing
                // still goes ahead.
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

            var packets = DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroData;
            // Needs at least four packets; a null or shorter list leaves the step lists untouched.
            if (packets == null || packets.Count < 4) return;

            // 總步數位元組固定在 packet[0] 的索引 3 (offset 7+3=10)
            int total = packets[0][3];
            // Zero steps also leaves the shared lists and MacroData as they were.
            if (total == 0) return;

            // ===== Step 1 & 2: 重組 raw bytes + 解析步驟 =====

            // 將 4 個 packet 的 payload 接合為連續的 raw byte 陣列
            byte[] raw = new byte[184];
            // Payload starts after each packet's 7-byte header, and 54 + 54 + 54 + 22 = 184 fills
            // raw exactly. A null or short packet is skipped, which shifts the later payload down
            // instead of leaving a gap.
            int[] captureCounts = { 54, 54, 54, 22 };
            int cp = 0;
            for (int pk = 0; pk < 4; pk++)
            {
                if (packets[pk] == null || packets[pk].Length < 7) continue;
                int toCopy = Math.Min(captureCounts[pk], packets[pk].Length - 7);
                if (toCopy > 0)
                {
                    Buffer.BlockCopy(packets[pk], 7, raw, cp, toCopy);
                    cp += toCopy;
                }
            }

            // 解析巨集步驟
            var tempSteps = new List<HookHandle.MacroOneStep>();
            var tempStrings = new List<string>();

            // Each step is three bytes: the HID code, then a flag bit and a 15-bit delay split
            // over two bytes. A step's delay is stored on the step after it, so the first step
            // gets 2 ms and the last step's delay is dropped.
            int accDelayMs = 2;          // 初始延遲 2ms (與原碼一致)
            int rawIdx = 0;
            for (int i = 0; i < total; i++)
            {
                // Stops when a full 3-byte step would run past raw. At most 61 steps are read,
                // with rawIdx 180 as the last start, even if total is larger.
                if (rawIdx + 2 >= raw.Length) break;

                byte hidCode = raw[rawIdx];
                byte b2 = raw[rawIdx + 1];
                byte b3 = raw[rawIdx + 2];

                // Bit 7 clear means press. Example: bytes D0 00 64 then D0 80 0A give a press of
                // ButtonL with delay 2, then a release of ButtonL with delay 100 (0x0064). The
                // second step's 10 ms would go to a third step.
                bool isPress = (b2 & 0x80) == 0;
                int deltaMs = ((b2 & 0x7F) << 8) | b3;
                // A delta of 0 or 1 becomes 2, so every delay carried forward is at least 2.
                deltaMs = Math.Max(2, deltaMs);

                var step = new HookHandle.MacroOneStep(0)
                {
                    index = i + 1,
                    MouseHIDCode = hidCode,
                    _delaytime = accDelayMs,
                    instruction = BuildMouseInstruction(hidCode, isPress)
                };

                tempSteps.Add(step);
                tempStrings.Add(step.index.ToString());
                tempStrings.Add(step.instruction);
                tempStrings.Add(step._delaytime.ToString());
                // Adds four strings per step, in the order index, instruction, delay, HID code, so
                // the string list lines up with the step list in groups of four.
                tempStrings.Add(step.MouseHIDCode.ToString());

                // The delta just read becomes the delay of the next step.
                accDelayMs = deltaMs;
                rawIdx += 3;
            }

            // 最後一筆確保延遲值合法 (原碼邏輯: _delaytime == 0 時重設為 2)
            if (tempSteps.Count > 0 && tempSteps[tempSteps.Count - 1]._delaytime < 2)
                tempSteps[tempSteps.Count - 1]._delaytime = 2;

            // ===== Step 3: 更新共享集合並回寫設備資料 (必須在 UI 執行緒) =====
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                // Both HookHandle lists are cleared and refilled inside the same UI-thread call.
                HookHandle.Mouse_MacroAllStepList.Clear();
                HookHandle.Mouse_myStringLists.Clear();

                foreach (var s in tempSteps)
                    HookHandle.Mouse_MacroAllStepList.Add(s);
                foreach (var str in tempStrings)
                    HookHandle.Mouse_myStringLists.Add(str);

                // Replaces MacroData with a list of just the first four packets; the row bound in
                // Button_Back_Click is there for this shorter list.
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroData = new List<byte[]>()
                {
                    packets[0], packets[1], packets[2], packets[3]
                };
            }));
        }

        #endregion

        #region Macro_Export

        private void Button_Macro_Export_Click(object sender, RoutedEventArgs e)
        {
            // Exports the macro bytes that VERSA3008K_MacroData returns for the current
            // MacroIndex, with a count of 1 and the RepeatByCount trigger.
            var sfd = new SaveFileDialog();
            sfd.FileName = "Macro";
            sfd.Filter = "Text (*.txt)|*.txt";
            if (sfd.ShowDialog() != true) return;

            // 取得 macro bytes（依目前 UI 選擇的 button/profile）
            byte[] macroBytes = VERSA3008K_MacroData(
                DataCenter._MainWindow.Device_Mouse_VERSA3008K.MacroIndex,
                1,
                MacroTriggerType.RepeatByCount
            );

            // 新格式：在資料前面加上裝置類型和長度
            var sb = new StringBuilder();
            // Writes "mouse type,length,b0,...,bn," with a trailing comma, then encrypts it.
            // Button_Macro_Import_Click checks the type against MouseType and reads exactly length
            // bytes, so the trailing empty field is ignored.
            sb.Append(DataCenter._MainWindow.MouseType).Append(",");  // 裝置類型
            sb.Append(macroBytes.Length).Append(",");
            for (int i = 0; i < macroBytes.Length; i++)
                sb.Append(macroBytes[i]).Append(",");
            
            string encrypted = CryptorEngine.Encrypt(sb.ToString(), true);
            File.WriteAllText(sfd.FileName, encrypted);
        }

        #endregion

        #region Macro
        //-------------------------------------------------
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // GetTextBoxFocus marks that a macro text box has keyboard focus; losing focus clears
            // the flag and hides Border_Caret.
            GetTextBoxFocus = true;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Hidden;
        }

        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the delay box also checks RadioButton_AssignDelayTime, so typing a value
            // selects that option.
            RadioButton_AssignDelayTime.IsChecked = true;
        }
        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Clears the flag that TextBox_PreviewKeyDown sets, so keys are accepted again once
            // Shift is released.
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) bPressShift = false;
        }
        private void TextBox_PreviewExecuted_CtrlV(object sender, ExecutedRoutedEventArgs e)
        {
            // Blocks paste, copy and cut, so text can enter only through the filtered key and text
            // handlers.
            if (e.Command == ApplicationCommands.Paste ||
            e.Command == ApplicationCommands.Copy ||
            e.Command == ApplicationCommands.Cut) e.Handled = true;
        }
        private void TextBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marks the right-button release as handled, so it goes no further.
            e.Handled = true;
        }
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Setting Text here raises TextChanged again; the second pass sees an in-range
                // value and changes nothing. Examples: "" becomes "0" and "20000" becomes "16000".
                if (TextBox_AssignDelayTime.Text == "")
                {
                    TextBox_AssignDelayTime.Text = "0";
                }
                else
                {
                    // Text that is not a number, or too large for an int, makes Convert.ToInt32
                    // throw and goes to the catch.
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 16000)
                    {
                        TextBox_AssignDelayTime.Text = "16000";
                    }
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) < 0)
                    {
                        TextBox_AssignDelayTime.Text = "0";
                    }
                }
            }
            catch (Exception Fail)
            {
                // Logs both the error and the rejected text before resetting the box to "0".
                DataCenter._MainWindow.ProgramLogMessagePrint("AssignDelayTime_TextChanged Error" + Fail.Message);
                DataCenter._MainWindow.ProgramLogMessagePrint("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }
        private void TextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Moves Border_Caret through ChangeCaretPos whenever the selection or caret moves.
            ChangeCaretPos(sender as TextBox);
        }
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //shift key
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift) bPressShift = true;
            //空白
            if (bPressShift == true)
            {
                // While Shift is held, every key is swallowed, which keeps the shifted number-row
                // symbols out.
                e.Handled = true;
                return;
            }
            //只能输入数字
            if (((e.Key < Key.D0 || e.Key > Key.D9) &&
                (e.Key < Key.NumPad0 || e.Key > Key.NumPad9) &&
                (e.ImeProcessedKey < Key.NumPad0 || e.ImeProcessedKey > Key.NumPad9)) &&
                (e.Key != Key.Back &&
                e.Key != Key.Delete &&
                e.Key != Key.Left &&
                e.Key != Key.Right))
            {
                // The allowed keys are top-row and numpad digits, numpad digits reported through
                // an IME, Backspace, Delete and the Left and Right arrows. All other keys are
                // swallowed.
                e.Handled = true;
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Checks the composed text as a second guard: any non-digit character rejects the
            // whole input, so "1a" is blocked while "12" passes.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }
        #endregion
    }
}
