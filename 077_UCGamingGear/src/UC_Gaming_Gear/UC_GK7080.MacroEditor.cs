/*
 * Drives the macro page of the UC_GK7080 control. It asks the device over HID which key each of
 * the twelve macro slots is bound to, and maps the hovered on-screen key to a device key index. It
 * then loads a macro's steps, either from the device or from an imported file, into
 * HookHandle.Keyboard_MacroAllStepList, which is the ListView's item source. Each step is also
 * mirrored as four strings (index, instruction, delay, HID code) in
 * HookHandle.Keyboard_myStringLists, which the reorder button edits and rebuilds from. A keyboard
 * hook callback appends steps while recording, and export and import move macro data as an
 * encrypted comma list headed by the keyboard type. ReadMacroKeyIndex has to run before MacroEdit,
 * because the device read only accepts replies tagged with the key index it stores.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// 鍵盤 GK7080
    /// </summary>
    public partial class UC_GK7080 : UserControl
    {
        /// <summary>
        /// Queries the device once per macro slot, for slots 1 to 12, and fills
        /// MacroKeyIndexReal_Array with the key index each slot reports. Array position is slot
        /// minus one.
        /// </summary>
        private void ReadAllMacroKey()
        {
            for (int i = 1; i < 13; i++)
            {
                // Request layout is three fixed command bytes, the active profile, the slot
                // number, a zero byte and a checksum byte, which starts at zero and is filled in
                // by the loop below.
                byte[] Readdata = { 0xEA, 0x05, 0x2B, DataCenter._MainWindow.Device_Keyboard_GK7080.Profile, (byte)i, 0x00, 0x00 };
                // Checksum is the XOR of bytes 0 to 5. For example, with profile 1 and slot 1:
                // 0xEA^0x05 = 0xEF, ^0x2B = 0xC4, ^0x01 = 0xC5, ^0x01 = 0xC4, ^0x00 = 0xC4.
                for (int i2 = 0; i2 < 6; i2++)
                {
                    Readdata[6] = (byte)(Readdata[6] ^ Readdata[i2]);
                }
                byte[] outBufData = new byte[250];
                byte[] readBufData = new byte[250];
                byte senddatalen = 7;
                // The reply lands in outBufData. Only its first two bytes are inspected here.
                Class_Keyboard_GK7080.HY_HidCommunicate(Readdata, senddatalen, outBufData, readBufData);
                // A second reply byte of 0xFF is taken as "nothing stored", and that slot's array
                // entry is left untouched.
                if (outBufData[1] != 0xFF)
                {
                    // MacroKeyIndexReal is overwritten as a side effect, so after the loop it
                    // holds the last slot that replied with data, not the currently selected one.
                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = outBufData[0];
                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[i - 1] = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal;
                }
            }
        }

        /// <summary>
        /// Finds the on-screen key button under the mouse for the active layout and stores that
        /// key's device index (column 1 of the layout table) as MacroKeyIndexReal. It then records
        /// it for the current macro slot.
        /// </summary>
        private void ReadMacroKeyIndex()
        {
            // Each case scans its own button list. If several buttons report IsMouseOver, the last
            // one wins. If none do, or the layout has no case, MacroKeyIndexReal keeps its
            // previous value.
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    for (int i1 = 0; i1 < 102; i1++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i1].IsMouseOver == true)
                        {
                            // From this button position onward, the layout table row is two ahead
                            // of the button index. For example, button 80 reads row 82. Buttons
                            // below the threshold map to the same row number.
                            if (i1 >= 80)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_US[i1 + 2, 1];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_US[i1, 1];
                            }

                        }
                    }
                    break;
                // Same lookup for the EU layout, with 103 buttons and the two-row offset starting
                // at button 81.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    for (int i = 0; i < 103; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].IsMouseOver == true)
                        {
                            if (i >= 81)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_EU[i + 2, 1];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_EU[i, 1];
                            }

                        }
                    }
                    break;
                // JP layout, with 106 buttons and the offset starting at button 84.
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:
                    for (int i = 0; i < 106; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].IsMouseOver == true)
                        {
                            if (i >= 84)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_JP[i + 2, 1];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_JP[i, 1];
                            }

                        }
                    }
                    break;
                // GK70 layouts repeat the pattern with fewer keys. US has 85 buttons with the
                // offset from 80.
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                    for (int i2 = 0; i2 < 85; i2++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i2].IsMouseOver == true)
                        {
                            if (i2 >= 80)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_US[i2 + 2, 1];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_US[i2, 1];
                            }

                        }
                    }
                    break;
                // GK70 EU has 86 buttons with the offset from 81.
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                    for (int i = 0; i < 86; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].IsMouseOver == true)
                        {
                            if (i >= 81)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_EU[i + 2, 1];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_EU[i, 1];
                            }

                        }
                    }
                    break;
                // GK70 JP has 89 buttons with the offset from 84.
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:
                    for (int i = 0; i < 89; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].IsMouseOver == true)
                        {
                            if (i >= 84)
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_JP[i + 2, 1];
                            }
                            else
                            {
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_JP[i, 1];
                            }

                        }
                    }
                    break;
            }
            // MacroNumber is used one-based here, so slot 1 writes array position 0. A MacroNumber
            // of 0 would index -1 and throw.
            DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1] = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal;



        }

        /// <summary>
        /// Rebuilds the step list shown in ListView_MacroSetting, either from the imported byte
        /// buffer (when bImport is set) or by reading the current macro slot from the device chunk
        /// by chunk. Both paths decode four-byte records: a HID key code followed by a 24-bit
        /// little-endian delay.
        /// </summary>
        private void MacroEdit()
        {
            HookHandle.Keyboard_MacroAllStepList.Clear();
            // Binding the ListView to the live list lets IndexOf on Items give each newly added
            // step's zero-based position.
            ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;
            bool bMacroEnd;
            bMacroEnd = false;
            int delaytime;
            delaytime = 0;
            int delaycounter;
            delaycounter = 1;
            int[] delaytime1;
            // delaytime1 keeps every decoded delay by step number, with entry 0 fixed at 0. This
            // lets each step show the delay stored with the record before it.
            delaytime1 = new int[2048];
            delaytime1[0] = 0;
            // The string mirror must be cleared along with the step list, or the
            // four-strings-per-step alignment used by Button_UpLine_Click would break.
            HookHandle.Keyboard_myStringLists.Clear();
            if (DataCenter._MainWindow.Device_Keyboard_GK7080.bImport == true)
            {
                // Imported records start at offset 7 and advance by 4. The bound of Length - 4
                // keeps i + 3 inside the buffer.
                for (int i = 7; i < DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData.Length - 4; i += 4)
                {
                    HookHandle.MacroOneStep OneStepTemp = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_KeyString = DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i]);
                    OneStepTemp.instruction = HookHandle.Keyboard_KeyString;
                    // Delay is byte1 + byte2*256 + byte3*65536. For example, bytes 0x10, 0x27,
                    // 0x00 give 16 + 9984 = 10000.
                    delaytime = Convert.ToInt32(DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i + 1]
                       + DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i + 2] * 256
                       + DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i + 3] * 65536);
                    delaytime1[delaycounter] = delaytime;
                    OneStepTemp.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i];
                    HookHandle.Keyboard_MacroAllStepList.Add(OneStepTemp);
                    OneStepTemp.index = ListView_MacroSetting.Items.IndexOf(OneStepTemp);
                    // The first step always shows 0. Later steps show the delay decoded from the
                    // previous record, so a record's delay is displayed against the step that
                    // follows it.
                    if (OneStepTemp.index == 0)
                    {
                        OneStepTemp._delaytime = 0;
                    }
                    else
                    {
                        OneStepTemp._delaytime = delaytime1[delaycounter - 1];
                    }
                    delaycounter++;
                    // Steps are labelled by position alone: even positions are presses and odd
                    // positions are releases, so the data is expected to alternate.
                    if (OneStepTemp.index % 2 == 0)
                    {
                        OneStepTemp.instruction = TryFindResource("T_String_Press") as string + " " + HookHandle.Keyboard_KeyString;
                    }
                    else
                    {
                        OneStepTemp.instruction = TryFindResource("T_String_Release") as string + " " + HookHandle.Keyboard_KeyString;
                    }
                    // Order matters: index, instruction, delay, HID code. Button_UpLine_Click
                    // addresses these by offset 0 to 3.
                    HookHandle.Keyboard_myStringLists.Add(OneStepTemp.index.ToString());
                    HookHandle.Keyboard_myStringLists.Add(OneStepTemp.instruction);
                    HookHandle.Keyboard_myStringLists.Add(OneStepTemp._delaytime.ToString());
                    HookHandle.Keyboard_myStringLists.Add(OneStepTemp.KeyboardHIDCode.ToString());
                    // In imported data, an 0xFF 0xFF in the first two delay bytes marks the last
                    // record. That record is still added before the loop stops.
                    if (DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i + 1] == 0xFF
                        && DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i + 2] == 0xFF)
                    {
                        bMacroEnd = true;
                        break;
                    }
                }
            }
            else
            {
                // Device path: up to 0x80 chunk requests for the current profile and MacroNumber,
                // stopping early once a terminator or an unusable reply is seen.
                for (int i = 0; i < 0x80; i++)
                {
                    // Same packet layout and XOR checksum as in ReadAllMacroKey, but byte 4 is the
                    // macro slot and byte 5 is the chunk number.
                    byte[] ReadMacrodata = { 0xEA, 0x05, 0x2B, DataCenter._MainWindow.Device_Keyboard_GK7080.Profile, (byte)DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber, (byte)i, 0x00 };
                    for (int i2 = 0; i2 < 6; i2++)
                    {
                        ReadMacrodata[6] = (byte)(ReadMacrodata[6] ^ ReadMacrodata[i2]);
                    }
                    byte[] outBufData = new byte[250];
                    byte[] readBufData = new byte[0x14];
                    byte senddatalen = 7;
                    Class_Keyboard_GK7080.HY_HidCommunicate(ReadMacrodata, senddatalen, outBufData, readBufData);
                    // A chunk is used only if its first reply byte matches the key index set by
                    // ReadMacroKeyIndex and its second byte is not 0xFF. Anything else ends the
                    // read.
                    if (outBufData[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal && outBufData[1] != 0xFF)
                    {
                        // readBufData[0] bounds the records in this chunk. For example, a value of
                        // 17 walks j = 1, 5, 9 and 13, giving four records. Values below 5 give
                        // none.
                        for (int j = 1; j <= readBufData[0] - 4; j += 4)
                        {
                            HookHandle.MacroOneStep OneStepTemp = new HookHandle.MacroOneStep(0);
                            HookHandle.Keyboard_KeyString = DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(outBufData[j]);
                            OneStepTemp.instruction = HookHandle.Keyboard_KeyString;
                            // Same 24-bit little-endian delay decoding as the import path, applied
                            // to the reply buffer.
                            delaytime = Convert.ToInt32(outBufData[j + 1] + outBufData[j + 2] * 256 + outBufData[j + 3] * 65536);
                            delaytime1[delaycounter] = delaytime;
                            OneStepTemp.KeyboardHIDCode = outBufData[j];
                            HookHandle.Keyboard_MacroAllStepList.Add(OneStepTemp);
                            OneStepTemp.index = ListView_MacroSetting.Items.IndexOf(OneStepTemp);
                            if (OneStepTemp.index == 0)
                            {
                                OneStepTemp._delaytime = 0;
                            }
                            else
                            {
                                OneStepTemp._delaytime = delaytime1[delaycounter - 1];
                            }
                            delaycounter++;
                            if (OneStepTemp.index % 2 == 0)
                            {
                                OneStepTemp.instruction = TryFindResource("T_String_Press") as string + " " + HookHandle.Keyboard_KeyString;
                            }
                            else
                            {
                                OneStepTemp.instruction = TryFindResource("T_String_Release") as string + " " + HookHandle.Keyboard_KeyString;
                            }
                            HookHandle.Keyboard_myStringLists.Add(OneStepTemp.index.ToString());
                            HookHandle.Keyboard_myStringLists.Add(OneStepTemp.instruction);
                            HookHandle.Keyboard_myStringLists.Add(OneStepTemp._delaytime.ToString());
                            HookHandle.Keyboard_myStringLists.Add(OneStepTemp.KeyboardHIDCode.ToString());
                            // Device data ends at a record whose three delay bytes are all 0xFF.
                            // The record is kept, and bMacroEnd then stops the outer chunk loop as
                            // well.
                            if (outBufData[j + 1] == 0xFF && outBufData[j + 2] == 0xFF && outBufData[j + 3] == 0xFF)
                            {
                                bMacroEnd = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        bMacroEnd = true;
                    }
                    // This check stops chunk requests both after a terminator record and after a
                    // rejected reply.
                    if (bMacroEnd == true) break;
                }
            }


        }

        /// <summary>
        /// Selecting the macro function resets the record checkbox, then resolves the key index and
        /// loads that macro's steps.
        /// </summary>
        private void RadioButton_Macro_Checked(object sender, RoutedEventArgs e)
        {
            SetBorder(false);
            CheckBox_MacroRecord.IsEnabled = true;
            CheckBox_MacroRecord.IsChecked = false;

          
            // This call must come first, because MacroEdit's device read compares each reply's
            // first byte against the MacroKeyIndexReal set here. bImport is not cleared in this
            // handler, so after an import MacroEdit reads the imported buffer instead.
            ReadMacroKeyIndex();
          
            MacroEdit();
        }

        /// <summary>
        /// Swaps the keyboard background picture to match the chosen sub-layout. Index 0, or any
        /// index without its own branch, falls back to the layout's default image.
        /// </summary>
        private void ComboBox_Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any recording in progress is stopped before the picture changes.
            CheckBox_MacroRecord.IsChecked = false;
            // BitmapImage properties may only be set between BeginInit and EndInit, so the
            // UriSource chosen in the switch takes effect when EndInit runs below.
            BitmapImage bi3 = new BitmapImage();
            bi3.BeginInit();
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    if (GK80_ComboBox_LanguageUS.SelectedIndex == 1)
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_AR.png", UriKind.Relative);
                    }
                    else if (GK80_ComboBox_LanguageUS.SelectedIndex == 2)
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_CH.png", UriKind.Relative);
                    }
                    else if (GK80_ComboBox_LanguageUS.SelectedIndex == 3)
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_KR.png", UriKind.Relative);
                    }
                    else if (GK80_ComboBox_LanguageUS.SelectedIndex == 4)
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_PS.png", UriKind.Relative);
                    }
                    else if (GK80_ComboBox_LanguageUS.SelectedIndex == 5)
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_RU.png", UriKind.Relative);
                    }
                    else
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80.png", UriKind.Relative);
                    }
                    // Each case assigns the bitmap to its own Image element, so only the picture
                    // for the active layout changes.
                    GK80_png.Stretch = Stretch.Fill;
                    GK80_png.Source = bi3;
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    if (GK80_ComboBox_LanguageEU.SelectedIndex == 1)
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_DE.png", UriKind.Relative);
                    }
                    else if (GK80_ComboBox_LanguageEU.SelectedIndex == 2)
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_ES.png", UriKind.Relative);
                    }
                    else if (GK80_ComboBox_LanguageEU.SelectedIndex == 3)
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_FR.png", UriKind.Relative);
                    }
                    else if (GK80_ComboBox_LanguageEU.SelectedIndex == 4)
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_IT.png", UriKind.Relative);
                    }
                    else
                    {
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_EU.png", UriKind.Relative);
                    }
                    GK80_EU.Stretch = Stretch.Fill;
                    GK80_EU.Source = bi3;
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                    if (GK70_ComboBox_LanguageUS.SelectedIndex == 1)
                    {
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_CH.png", UriKind.Relative);
                    }
                    else if (GK70_ComboBox_LanguageUS.SelectedIndex == 2)
                    {
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_KR.png", UriKind.Relative);
                    }
                    else if (GK70_ComboBox_LanguageUS.SelectedIndex == 3)
                    {
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_PS.png", UriKind.Relative);
                    }
                    else if (GK70_ComboBox_LanguageUS.SelectedIndex == 4)
                    {
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_RU.png", UriKind.Relative);
                    }
                    else
                    {
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_US.png", UriKind.Relative);
                    }
                    GK70_png.Stretch = Stretch.Fill;
                    GK70_png.Source = bi3;
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                    if (GK70_ComboBox_LanguageEU.SelectedIndex == 1)
                    {
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_DE.png", UriKind.Relative);
                    }
                    else if (GK70_ComboBox_LanguageEU.SelectedIndex == 2)
                    {
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_ES.png", UriKind.Relative);
                    }
                    else if (GK70_ComboBox_LanguageEU.SelectedIndex == 3)
                    {
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_PT.png", UriKind.Relative);
                    }
                    else
                    {
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_EU.png", UriKind.Relative);
                    }
                    GK70_EU.Stretch = Stretch.Fill;
                    GK70_EU.Source = bi3;
                    break;
            }
            // The image loads here, after Source was assigned, so the displayed Image picks up the
            // finished bitmap.
            bi3.EndInit();
        }

        /// <summary>
        /// Loads a previously exported macro file into SavesentData and redraws the step list from
        /// it. The file must decrypt to a comma list whose first field equals the current keyboard
        /// type.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog1 = new Microsoft.Win32.OpenFileDialog();
            if (openFileDialog1.ShowDialog() == true)
            {
                using (FileStream fs = File.OpenRead(openFileDialog1.FileName))
                {
                    byte[] data = new byte[fs.Length];
                    // The whole file is read into memory and then decoded as UTF-8 text before
                    // decryption.
                    fs.Read(data, 0, data.Length);
                    try
                    {
                    // The decrypt flag matches the one Button_Export_Click passes to Encrypt. A
                    // corrupted file, a bad field, or a value outside 0 to 255 in Convert.ToByte
                    // throws into the catch below.
                    string[] GK7080Data = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(data, 0, data.Length), true).Split(',');
                    // A header mismatch shows the data-error popup and leaves the current steps
                    // unchanged.
                    if (GK7080Data[0] != Convert.ToString(DataCenter._MainWindow.KeyboardType))
                    {
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        HookHandle.Keyboard_MacroAllStepList.Clear();
                        HookHandle.Keyboard_myStringLists.Clear();
                        // SavesentData is sized to the field count, but only fields 1 to Length-2
                        // are copied, one position lower. For example, "T,1,2,3," splits into 5
                        // fields, giving bytes 1, 2, 3 followed by two zeros.
                        DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData = new byte[GK7080Data.Length];
                        for (int i = 1; i < GK7080Data.Length - 1; i++)
                        {
                            DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i - 1] = Convert.ToByte(GK7080Data[i]);
                        }
                        // Setting bImport routes the following MacroEdit call, and later ones, to
                        // the imported buffer instead of the device.
                        DataCenter._MainWindow.Device_Keyboard_GK7080.bImport = true;
                        MacroEdit();
                    }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged and reported with the same popup as a header
                        // mismatch. The step lists were cleared only if the header check had
                        // passed.
                        DataCenter._MainWindow.WriteLog("Button_Import_Click Error" + ex.Message);
                        DataCenter._MainWindow._content.Text = TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }


        }

        /// <summary>
        /// Writes the device's macro data to a text file as an encrypted string, proposing the
        /// macro name selected in ComboBox_Macro as the file name.
        /// </summary>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {
            string GK7080Data = "";
            Microsoft.Win32.SaveFileDialog saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog1.FileName = ComboBox_Macro.Text;
            // The keyboard type and a comma are placed in GK7080MacroData before GK7080_MacroData
            // runs, and the result is read back afterwards. That leading type is what
            // Button_Import_Click checks in field 0.
            DataCenter._MainWindow.Device_Keyboard_GK7080.GK7080MacroData = DataCenter._MainWindow.KeyboardType + ",";
            DataCenter._MainWindow.Device_Keyboard_GK7080.GK7080_MacroData();
            GK7080Data = DataCenter._MainWindow.Device_Keyboard_GK7080.GK7080MacroData;
            saveFileDialog1.DefaultExt = ".txt";
            saveFileDialog1.Filter = "Text documents (.txt)|*.txt";
            if (saveFileDialog1.ShowDialog() == true)
            {
                // Clearing attributes first lets a read-only file be deleted and rewritten instead
                // of making WriteAllText fail.
                if (File.Exists(saveFileDialog1.FileName))
                {
                    File.SetAttributes(saveFileDialog1.FileName, FileAttributes.Normal);
                    File.Delete(saveFileDialog1.FileName);
                }
                File.WriteAllText(saveFileDialog1.FileName, CryptorEngine.Encrypt(GK7080Data, true));
            }
        }

        /// <summary>
        /// Clicking into the delay box switches the recorder to fixed-delay mode, so a typed value
        /// is actually used.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }

        /// <summary>
        /// Limits the delay box to digit keys, numpad digits, Backspace, Delete, Left and Right.
        /// While Shift is held every key is blocked, which stops shifted symbols from getting
        /// through the digit keys.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                // The Shift flag stays set until extBox_AssignDelayTime_PreviewKeyUp sees Shift
                // released.
                HookHandle.Keyboard_bApplyShift = true;
            }
            if (HookHandle.Keyboard_bApplyShift == true || !((e.Key >= Key.D0 && e.Key <= Key.D9)
        || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.ImeProcessedKey >= Key.NumPad0 && e.ImeProcessedKey <= Key.NumPad9) || e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Left || e.Key == Key.Right))
            {
                e.Handled = true;
            }
        }
                
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // A second guard at the text level: any input containing a non-digit character is
            // rejected as a whole.
            e.Handled = new Regex("[^0-9]+").IsMatch(e.Text);
        }
        /// <summary>
        /// Releases the Shift block set in the key-down handler.
        /// </summary>
        private void extBox_AssignDelayTime_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                HookHandle.Keyboard_bApplyShift = false;
            }
        }
        /// <summary>
        /// Caps the delay at 65535. For example, "70000" becomes "65535". A number too large for
        /// Int32 throws, and the box is reset to "0".
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (TextBox_AssignDelayTime.Text != "")
                {
                    if (Convert.ToInt32(TextBox_AssignDelayTime.Text) > 65535)
                    {
                        // Rewriting Text raises TextChanged again, but "65535" passes the check,
                        // so there is no loop.
                        TextBox_AssignDelayTime.Text = "65535";
                    }
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Error" + ex.Message);
                DataCenter._MainWindow.WriteLog("AssignDelayTime_TextChanged Input" + TextBox_AssignDelayTime.Text);
                TextBox_AssignDelayTime.Text = "0";
            }
        }                
        /// <summary>
        /// Keyboard hook callback used while recording. It turns each new key press or release into
        /// a macro step with a delay and a HID code, and stops recording at 256 steps.
        /// </summary>
        public int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // lParam points at the hook's event data and is copied into KeyboardHookStruct to read
            // vkCode.
            HookHandle.KeyboardHookStruct st_Keyboard_HookStruct = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            // Reset on every call, so events that fail the filters below add no step.
            HookHandle.Keyboard_ShowString = false;
            if ((wParam == HookHandle.WM_KEYDOWN) || (wParam == HookHandle.WM_SYSKEYDOWN))//鍵盤按下
            {
                HookHandle.Keyboard_KeyPress = st_Keyboard_HookStruct.vkCode;
                // Key-downs for these listed virtual-key codes are not recorded.
                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 193
                    && HookHandle.Keyboard_KeyPress != 235 && HookHandle.Keyboard_KeyPress != 236
                    && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238
                    && HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = TryFindResource("T_String_Press") as string + " ";
                    HookHandle.Keyboard_IsDown = true;
                    // Auto-repeat of a held key sends the same vkCode again, so only a key-down
                    // that differs from the last recorded press becomes a step and raises
                    // PressCount.
                    if (HookHandle.Keyboard_tempKeyPress != HookHandle.Keyboard_KeyPress)
                    {
                        HookHandle.Keyboard_ShowString = true;
                        HookHandle.Keyboard_PressCount++;
                    }
                    else
                    {
                        HookHandle.Keyboard_ShowString = false;
                    }
                    HookHandle.Keyboard_ButtonDown = true;
                }
            }
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP)//鍵盤彈起
            {
                HookHandle.Keyboard_KeyRelease = st_Keyboard_HookStruct.vkCode;
                // The release filter tests the same code list against Keyboard_KeyPress, the last
                // pressed key, not against the key being released.
                if (HookHandle.Keyboard_KeyPress != 93 && HookHandle.Keyboard_KeyPress != 193
                    && HookHandle.Keyboard_KeyPress != 235 && HookHandle.Keyboard_KeyPress != 236
                    && HookHandle.Keyboard_KeyPress != 237 && HookHandle.Keyboard_KeyPress != 238
                    && HookHandle.Keyboard_KeyPress != 255)
                {
                    HookHandle.Keyboard_KeyString = TryFindResource("T_String_Release") as string + " ";
                    HookHandle.Keyboard_IsDown = false;
                    // A release of the same key as the previous recorded release is suppressed,
                    // but PressCount is still decremented below.
                    if (HookHandle.Keyboard_tempKeyRelease != HookHandle.Keyboard_KeyRelease)
                    {
                        HookHandle.Keyboard_ShowString = true;
                    }
                    else
                    {
                        HookHandle.Keyboard_ShowString = false;
                    }
                    HookHandle.Keyboard_ButtonDown = false;
                    HookHandle.Keyboard_PressCount--;
                }
            }
            
            if (HookHandle.Keyboard_ShowString)//如果要顯示字符串
            {
                double delaytime = 0;
                endTime = DateTime.Now;
                // The first step of a macro always gets delay 0, whatever mode is selected.
                if (HookHandle.Keyboard_MacroAllStepList.Count == 0)//列表為空
                {
                    delaytime = 0;
                }
                else if (RadioButton_RecordDelayTime.IsChecked == true)
                {//判斷是按鍵間時間
                    // Record mode: whole milliseconds since the previous recorded step, because
                    // beginTime is reset after every step.
                    delaytime = Math.Floor((endTime - beginTime).TotalMilliseconds);
                }
                else if (RadioButton_AssignDelayTime.IsChecked == true)
                {
                    // Fixed mode applies the typed delay only to key-down steps, and releases get
                    // 0. An empty box is reset to "0" and that step keeps delay 0. With neither
                    // mode checked, the delay stays 0.
                    if (TextBox_AssignDelayTime.Text == "")
                    {
                        TextBox_AssignDelayTime.Text = "0";
                        Border_Caret.Visibility = Visibility.Collapsed;
                    }
                    else if (HookHandle.Keyboard_IsDown == true)
                    {
                        delaytime = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                    }
                    else
                    {
                        delaytime = 0;
                    }
                }
                beginTime = DateTime.Now;
                // The instruction becomes the press or release label set above, followed by the
                // key's display name.
                HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(st_Keyboard_HookStruct.vkCode);
                HookHandle.MacroOneStep OneStepTemp = new HookHandle.MacroOneStep(0);
                HookHandle.Keyboard_MacroAllStepList.Add(OneStepTemp);
                OneStepTemp.instruction = HookHandle.Keyboard_KeyString;
                OneStepTemp._delaytime = Convert.ToInt32(delaytime);
                // Convert.ToByte throws if the translated code is above 255.
                OneStepTemp.KeyboardHIDCode = Convert.ToByte(DataCenter._MainWindow.Scan2Hid.Transfrom(st_Keyboard_HookStruct.vkCode));
                // Recorded steps are numbered from 1, using the item's position after adding plus
                // one.
                OneStepTemp.index = ListView_MacroSetting.Items.IndexOf(OneStepTemp) + 1;
                ListView_MacroSetting.ScrollIntoView(OneStepTemp);
                // Keeps the four-string mirror in step with the list, in the same order MacroEdit
                // uses.
                HookHandle.Keyboard_myStringLists.Add(OneStepTemp.index.ToString());
                HookHandle.Keyboard_myStringLists.Add(OneStepTemp.instruction);
                HookHandle.Keyboard_myStringLists.Add(OneStepTemp._delaytime.ToString());
                HookHandle.Keyboard_myStringLists.Add(OneStepTemp.KeyboardHIDCode.ToString());
                HookHandle.Temp_Keyboard_ButtonDown = HookHandle.Keyboard_ButtonDown;
                // Remembering the last recorded press or release here is what the repeat checks
                // above compare against.
                if (HookHandle.Keyboard_IsDown == true)
                {
                    HookHandle.Keyboard_tempKeyPress = HookHandle.Keyboard_KeyPress;
                }
                else
                {
                    HookHandle.Keyboard_tempKeyRelease = HookHandle.Keyboard_KeyRelease;
                }
                // Once every pressed key is released, all remembered codes are cleared so the same
                // key can be recorded again. For example, press A, release A brings the count from
                // 1 to 0.
                if (HookHandle.Keyboard_PressCount == 0)
                {
                    HookHandle.Keyboard_tempKeyPress = 0;
                    HookHandle.Keyboard_tempKeyRelease = 0;
                    HookHandle.Keyboard_KeyPress = 0;
                    HookHandle.Keyboard_KeyRelease = 0;
                }
                HookHandle.Keyboard_MacroCount++;
                // At 256 recorded steps recording is stopped, the checkbox is unchecked and a
                // message reports the limit.
                if (HookHandle.Keyboard_MacroCount >= 256)
                {
                    HookHandle.Keyboard_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = TryFindResource("T_String_MaxMacro") as string + " 256";
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
            // The callback returns 0 for every event.
            return 0;
        }
        
        /// <summary>
        /// Moves the selected step one row up by swapping its instruction, delay and HID code with
        /// the row above in the string mirror, then rebuilds the visible list from the mirror.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int itemtemp = ListView_MacroSetting.SelectedIndex;
            // Nothing moves when nothing is selected (-1). Row 0 cannot move up and only gets
            // focus.
            if (itemtemp >= 1)
            {
                
                HookHandle.Keyboard_bSaved = false;
                HookHandle.MacroOneStep temp = new HookHandle.MacroOneStep(0);
                // Row r occupies mirror entries 4r to 4r+3. For example, selecting row 2 swaps
                // entries 5 to 7 with entries 9 to 11.
                temp._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[(itemtemp - 1) * 4 + 2]);
                temp.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[(itemtemp - 1) * 4 + 3]);
                temp.instruction = HookHandle.Keyboard_myStringLists[(itemtemp - 1) * 4 + 1];
                // Offset 0, the step number, is not swapped, so numbering stays in row order while
                // the contents move.
                HookHandle.Keyboard_myStringLists[(itemtemp - 1) * 4 + 2] = HookHandle.Keyboard_myStringLists[(itemtemp - 0) * 4 + 2];
                HookHandle.Keyboard_myStringLists[(itemtemp - 1) * 4 + 3] = HookHandle.Keyboard_myStringLists[(itemtemp - 0) * 4 + 3];
                HookHandle.Keyboard_myStringLists[(itemtemp - 1) * 4 + 1] = HookHandle.Keyboard_myStringLists[(itemtemp - 0) * 4 + 1];
                HookHandle.Keyboard_myStringLists[(itemtemp - 0) * 4 + 2] = temp._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[(itemtemp - 0) * 4 + 3] = temp.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[(itemtemp - 0) * 4 + 1] = temp.instruction;
                // The visible list is regenerated from the mirror so that both stay aligned after
                // the swap.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep OneStepTemp = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(OneStepTemp);
                    OneStepTemp._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    OneStepTemp.index = int.Parse(HookHandle.Keyboard_myStringLists[i]);
                    OneStepTemp.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    OneStepTemp.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(OneStepTemp);
                }
                // Selection follows the moved step. The container can be null if the row is not
                // realized yet, which the null-conditional Focus call tolerates.
                ListView_MacroSetting.SelectedIndex = itemtemp - 1;
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem)?.Focus();
            }
            else if (itemtemp == 0)
            {
                (ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem).Focus();
            }
        }

        

    }
}
