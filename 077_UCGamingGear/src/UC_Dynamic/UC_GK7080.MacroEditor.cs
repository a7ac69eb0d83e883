/*
 * Loads, records, reorders, imports and exports the steps of one keyboard macro and shows them in
 * ListView_MacroSetting. Steps come either from the device, through 7-byte requests sent with
 * Class_Keyboard_GK7080.HY_HidCommunicate, or from SavesentData after an import. Each 4-byte
 * record (HID code plus a 24-bit little-endian delay) becomes a HookHandle.MacroOneStep. Every
 * step is kept twice in HookHandle state: as an object in Keyboard_MacroAllStepList, the list
 * bound to the view, and as four strings (index, instruction, delay, HID code) in
 * Keyboard_myStringLists, which the reorder button edits and rebuilds from. KeyboardHookProc
 * appends steps while keys are recorded, and ReadMacroKeyIndex has to run before MacroEdit because
 * the device read accepts only replies whose first byte equals MacroKeyIndexReal.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
namespace UC_Dynamic
{
    public partial class UC_GK7080 : UserControl
    {
        /// <summary>
        /// Queries slots 1 to 12 of the current Profile, one request per slot. For each reply whose
        /// second byte is not 0xff, the reply's first byte is stored both in MacroKeyIndexReal and
        /// in MacroKeyIndexReal_Array[i - 1]. Slots answered with 0xff keep whatever the array held
        /// before. After the loop, MacroKeyIndexReal holds the value of the last slot that
        /// answered.
        /// </summary>
        private void ReadAllMacroKey()
        {
            for (int i = 1; i < 13; i++)
            {
                // Byte 3 is the active profile and byte 4 the slot number i. Byte 6 starts at zero
                // so the loop below can fill it.
                byte[] buffer = new byte[] { 0xea, 0x05, 0x2b, DataCenter._MainWindow.Device_Keyboard_GK7080.Profile, (byte)(i), 0x00, 0x00 };
                // Byte 6 becomes the XOR of bytes 0 to 5. For profile 1 and slot 1: 0xea ^ 0x05 =
                // 0xef, ^ 0x2b = 0xc4, ^ 0x01 = 0xc5, ^ 0x01 = 0xc4, ^ 0x00 = 0xc4.
                for (int j = 0; j < 6; j++)
                    buffer[6] = (byte)(buffer[6] ^ buffer[j]);
                byte[] retbuffer = new byte[250];
                byte[] ret_Speed = new byte[250];
                byte len = 0x07;
                Class_Keyboard_GK7080.HY_HidCommunicate(buffer, len, retbuffer, ret_Speed);
                if (retbuffer[1] != 0xff)
                {
                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = retbuffer[0];
                    DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[i - 1] = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal;
                }
            }
        }
        /// <summary>
        /// Works out which key the pointer is over and stores the matching table value as the key
        /// of the current macro slot. Each layout has its own radio-button list and table, and the
        /// button index is looked up in column 1 of the table. From a layout-specific position
        /// onward, the table row is two further on: for GK80_US, button 79 reads row 79 but button
        /// 80 reads row 82. If no button reports IsMouseOver, or the layout matches no case,
        /// MacroKeyIndexReal keeps its earlier value, and that value is still written to the slot
        /// at the end.
        /// </summary>
        private void ReadMacroKeyIndex()
        {
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:

                    // The loop does not stop at the first match, so if several buttons reported
                    // IsMouseOver the last one would win.
                    for (int i = 0; i < 102; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_US[i].IsMouseOver)
                        {
                            if (i >= 80)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_US[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_US[i, 1];
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:

                    for (int i = 0; i < 103; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_EU[i].IsMouseOver)
                        {
                            if (i >= 81)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_EU[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_EU[i, 1];
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_JP:


                    for (int i = 0; i < 106; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_RadioButtonList_JP[i].IsMouseOver)
                        {
                            if (i >= 84)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_JP[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK80_JP[i, 1];
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:

                    for (int i = 0; i < 85; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_US[i].IsMouseOver)
                        {
                            if (i >= 80)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_US[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_US[i, 1];
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:

                    for (int i = 0; i < 86; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_EU[i].IsMouseOver)
                        {
                            if (i >= 81)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_EU[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_EU[i, 1];
                        }
                    }
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_JP:

                    for (int i = 0; i < 89; i++)
                    {
                        if (DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_RadioButtonList_JP[i].IsMouseOver)
                        {
                            if (i >= 84)
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_JP[i + 2, 1];
                            else
                                DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal = DataCenter._MainWindow.Device_Keyboard_GK7080.GK70_JP[i, 1];
                        }
                    }
                    break;
                default:
                    break;
            }
            // MacroNumber is one-based, so macro 1 writes element 0 of the array.
            DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal_Array[DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber - 1] = DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal;
        }
        /// <summary>
        /// Rebuilds the step list for the current macro, clearing Keyboard_MacroAllStepList and
        /// Keyboard_myStringLists first. With bImport set it decodes SavesentData; otherwise it
        /// asks the device for up to 128 replies. Both branches decode the same record layout. Each
        /// step gets the delay read from the record before it, so the first step always shows 0 and
        /// a delay stored after one key appears on the next step.
        /// </summary>
        private void MacroEdit()
        {
            HookHandle.Keyboard_MacroAllStepList.Clear();
            // Binding the view to the list before anything is added lets each new step's position
            // be read back with Items.IndexOf right after Add.
            ListView_MacroSetting.ItemsSource = HookHandle.Keyboard_MacroAllStepList;

            bool stop = false;
            int num = 0, i_count = 1, c_count;
            // delay holds each record's raw delay by record number, starting at 1, so
            // delay[i_count - 1] is always the previous record's value.
            int[] delay = new int[2048];
            delay[0] = 0;


            HookHandle.Keyboard_myStringLists.Clear();

            // bImport chooses where the records come from; Button_Import_Click sets it before
            // calling this method.
            if (DataCenter._MainWindow.Device_Keyboard_GK7080.bImport)
            {
                // Records start at byte 7 of SavesentData and are 4 bytes apart. The bound Length
                // - 4 keeps i + 3 inside the array.
                for (int i = 7; i < ((DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData.Length) - 4); i += 4)
                {
                    HookHandle.MacroOneStep step = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_KeyString = DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i]);

                    step.instruction = HookHandle.Keyboard_KeyString;
                    // The three bytes after the HID code form a little-endian delay: 0xE8, 0x03,
                    // 0x00 gives 232 + 3 * 256 = 1000.
                    num = Convert.ToInt32(DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i + 1] + (DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i + 2] * 256) + (DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i + 3] * 65536));
                    delay[i_count] = num;
                    step.KeyboardHIDCode = DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i];
                    HookHandle.Keyboard_MacroAllStepList.Add(step);
                    // IndexOf returns the zero-based position of the step just added, so indices
                    // in this method start at 0.
                    step.index = ListView_MacroSetting.Items.IndexOf(step);
                    // Step 0 shows no delay. Every later step shows the value from the record
                    // before it; for example, the third record is shown with the delay of the
                    // second.
                    if (step.index == 0)
                        step._delaytime = 0;
                    else
                        step._delaytime = delay[i_count - 1];
                    i_count++;
                    // Steps are labelled as alternating presses and releases: even positions get
                    // the T_String_Press resource text and odd ones T_String_Release. The label
                    // replaces the bare key name set earlier.
                    if (step.index % 2 == 0)
                        step.instruction = (this.TryFindResource("T_String_Press") as string) + " " + HookHandle.Keyboard_KeyString;
                    else
                        step.instruction = (this.TryFindResource("T_String_Release") as string) + " " + HookHandle.Keyboard_KeyString;

                    // These four strings, in this order, form the per-step record that
                    // Button_UpLine_Click addresses as n * 4 + 0 to 3.
                    HookHandle.Keyboard_myStringLists.Add(step.index.ToString());
                    HookHandle.Keyboard_myStringLists.Add(step.instruction);
                    HookHandle.Keyboard_myStringLists.Add(step._delaytime.ToString());
                    HookHandle.Keyboard_myStringLists.Add(step.KeyboardHIDCode.ToString());
                    // Two 0xff delay bytes end the import. The step holding them has already been
                    // added and listed, so it appears as the last row.
                    if ((DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i + 1] == 0xff) && (DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i + 2] == 0xff))
                    {
                        stop = true;
                        break;
                    }
                }
            }
            else
            {
                // Sends up to 128 requests for the macro in MacroNumber. The requests differ only
                // in byte 5, which carries j, and in the XOR byte. The loop ends early when a
                // reply is rejected or a terminating record is found.
                for (int j = 0; j < 128; j++)
                {
                    byte[] buffer = new byte[] { 0xea, 0x05, 0x2b, DataCenter._MainWindow.Device_Keyboard_GK7080.Profile, DataCenter._MainWindow.Device_Keyboard_GK7080.MacroNumber, (byte)(j), 0x00 };
                    for (int i = 0; i < 6; i++)
                        buffer[6] = (byte)(buffer[6] ^ buffer[i]);
                    byte[] retbuffer = new byte[250];
                    byte[] ret_Speed = new byte[20];
                    byte len = 0x07;

                    c_count = Class_Keyboard_GK7080.HY_HidCommunicate(buffer, len, retbuffer, ret_Speed);
                    // A reply counts only when its first byte equals MacroKeyIndexReal and its
                    // second byte is not 255. Any other reply sets stop and ends the requests.
                    if (retbuffer[0] == DataCenter._MainWindow.Device_Keyboard_GK7080.MacroKeyIndexReal && retbuffer[1] != 255)
                    {
                        // ret_Speed[0] bounds the records in the reply, which start at offset 1.
                        // With ret_Speed[0] = 13, i takes 1, 5 and 9, so three records (bytes 1-4,
                        // 5-8 and 9-12) are read. A value below 5 reads none.
                        for (int i = 1; i <= (ret_Speed[0] - 4); i += 4)
                        {
                            // Each record becomes a step as in the import branch, using
                            // retbuffer[i] as the HID code and the next three bytes as the delay.
                            HookHandle.MacroOneStep step = new HookHandle.MacroOneStep(0);
                            HookHandle.Keyboard_KeyString = DataCenter._MainWindow.Scan2Hid.GetKeyNameFromHid(retbuffer[i]);
                            step.instruction = HookHandle.Keyboard_KeyString;
                            num = Convert.ToInt32(retbuffer[i + 1] + (retbuffer[i + 2] * 256) + (retbuffer[i + 3] * 65536));
                            delay[i_count] = num;
                            step.KeyboardHIDCode = retbuffer[i];
                            HookHandle.Keyboard_MacroAllStepList.Add(step);
                            step.index = ListView_MacroSetting.Items.IndexOf(step);
                            if (step.index == 0)
                                step._delaytime = 0;
                            else
                                step._delaytime = delay[i_count - 1];
                            i_count++;
                            if (step.index % 2 == 0)
                                step.instruction = (this.TryFindResource("T_String_Press") as string) + " " + HookHandle.Keyboard_KeyString;
                            else
                                step.instruction = (this.TryFindResource("T_String_Release") as string) + " " + HookHandle.Keyboard_KeyString;

                            HookHandle.Keyboard_myStringLists.Add(step.index.ToString());
                            HookHandle.Keyboard_myStringLists.Add(step.instruction);
                            HookHandle.Keyboard_myStringLists.Add(step._delaytime.ToString());
                            HookHandle.Keyboard_myStringLists.Add(step.KeyboardHIDCode.ToString());
                            // All three delay bytes at 255 end the macro, after the terminating
                            // step has been listed. The break leaves the record loop, and stop
                            // then ends the request loop too.
                            if ((retbuffer[i + 1] == 255) && (retbuffer[i + 2] == 255) && (retbuffer[i + 3] == 255))
                            {
                                stop = true;
                                break;
                            }
                        }
                    }
                    else
                        stop = true;

                    if (stop)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Leaves CheckBox_MacroRecord enabled and unchecked, then reloads the selected slot's key
        /// and its steps.
        /// </summary>
        private void RadioButton_Macro_Checked(object sender, RoutedEventArgs e)
        {
            SetBorder(false);
            CheckBox_MacroRecord.IsEnabled = true;
            CheckBox_MacroRecord.IsChecked = false;
            // Must run before MacroEdit so that device replies are matched against this slot's
            // key.
            ReadMacroKeyIndex();            
            MacroEdit();
        }

        /// <summary>
        /// Switches the keyboard picture to match the layout variant chosen in the combo box for
        /// the current Language. Index 0, and any index without its own branch, falls back to the
        /// layout's default picture. Only the GK80_US, GK80_EU, GK70_US and GK70_EU layouts have a
        /// case here.
        /// </summary>
        private void ComboBox_Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CheckBox_MacroRecord.IsChecked = false;

            System.Windows.Media.Imaging.BitmapImage bi3 = new System.Windows.Media.Imaging.BitmapImage();
            // BitmapImage.UriSource must be in a BeginInit/EndInit block.
            bi3.BeginInit();
            switch (DataCenter._MainWindow.Device_Keyboard_GK7080.Language)
            {
                case Class_Keyboard_GK7080.EnumLanguage.GK80_US:
                    if (GK80_ComboBox_LanguageUS.SelectedIndex == 1)
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_AR.png", UriKind.Relative);
                    else if (GK80_ComboBox_LanguageUS.SelectedIndex == 2)
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_CH.png", UriKind.Relative);
                    else if (GK80_ComboBox_LanguageUS.SelectedIndex == 3)
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_KR.png", UriKind.Relative);
                    else if (GK80_ComboBox_LanguageUS.SelectedIndex == 4)
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_PS.png", UriKind.Relative);
                    else if (GK80_ComboBox_LanguageUS.SelectedIndex == 5)
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_RU.png", UriKind.Relative);
                    else
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80.png", UriKind.Relative);
                    // The bitmap is assigned to the image inside the BeginInit block; it is
                    // finalized by EndInit after the switch.
                    GK80_png.Stretch = System.Windows.Media.Stretch.Fill;
                    GK80_png.Source = bi3;
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK80_EU:
                    if (GK80_ComboBox_LanguageEU.SelectedIndex == 1)
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_DE.png", UriKind.Relative);
                    else if (GK80_ComboBox_LanguageEU.SelectedIndex == 2)
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_ES.png", UriKind.Relative);
                    else if (GK80_ComboBox_LanguageEU.SelectedIndex == 3)
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_FR.png", UriKind.Relative);
                    else if (GK80_ComboBox_LanguageEU.SelectedIndex == 4)
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_IT.png", UriKind.Relative);
                    else
                        bi3.UriSource = new Uri("Images/GK80/bg_gk80_EU.png", UriKind.Relative);
                    GK80_EU.Stretch = System.Windows.Media.Stretch.Fill;
                    GK80_EU.Source = bi3;
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_US:
                    if (GK70_ComboBox_LanguageUS.SelectedIndex == 1)
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_CH.png", UriKind.Relative);
                    else if (GK70_ComboBox_LanguageUS.SelectedIndex == 2)
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_KR.png", UriKind.Relative);
                    else if (GK70_ComboBox_LanguageUS.SelectedIndex == 3)
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_PS.png", UriKind.Relative);
                    else if (GK70_ComboBox_LanguageUS.SelectedIndex == 4)
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_RU.png", UriKind.Relative);
                    else
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_US.png", UriKind.Relative);
                    GK70_png.Stretch = System.Windows.Media.Stretch.Fill;
                    GK70_png.Source = bi3;
                    break;
                case Class_Keyboard_GK7080.EnumLanguage.GK70_EU:
                    if (GK70_ComboBox_LanguageEU.SelectedIndex == 1)
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_DE.png", UriKind.Relative);
                    else if (GK70_ComboBox_LanguageEU.SelectedIndex == 2)
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_ES.png", UriKind.Relative);
                    else if (GK70_ComboBox_LanguageEU.SelectedIndex == 3)
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_PT.png", UriKind.Relative);
                    else
                        bi3.UriSource = new Uri("Images/GK70/bg_gk70_EU.png", UriKind.Relative);
                    GK70_EU.Stretch = System.Windows.Media.Stretch.Fill;
                    GK70_EU.Source = bi3;
                    break;
            }
            bi3.EndInit();
        }
        /// <summary>
        /// Loads a macro saved by Button_Export_Click. The whole file is read, decoded as UTF-8,
        /// decrypted with CryptorEngine and split on commas. Field 0 must equal the current
        /// KeyboardType. The remaining fields become bytes in SavesentData, and MacroEdit is run on
        /// them with bImport set.
        /// </summary>
        private void Button_Import_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            if (dlg.ShowDialog() == true)
            {
                using (System.IO.FileStream fs = System.IO.File.OpenRead(dlg.FileName))
                {
                    byte[] ByteData = new byte[fs.Length];
                    fs.Read(ByteData, 0, ByteData.Length);
                    try
                    {
                    // A failure in decryption, or in any Convert.ToByte below, lands in the catch
                    // and shows the same StringDataError message as a type mismatch.
                    string savedData = CryptorEngine.Decrypt(System.Text.Encoding.UTF8.GetString(ByteData, 0, ByteData.Length), true);//解譯字串
                    string[] s = savedData.Split(',');
                    if (s[0] != Convert.ToString(DataCenter._MainWindow.KeyboardType))
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        HookHandle.Keyboard_MacroAllStepList.Clear();
                        HookHandle.Keyboard_myStringLists.Clear();
                        // The array has as many bytes as there are fields. Fields 1 to Length - 2
                        // go to bytes 0 to Length - 3, so field 0 and the final field are not
                        // converted and the last two bytes stay zero. For example, 10 fields fill
                        // bytes 0-7 of a 10-byte array.
                        DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData = new byte[s.Length];
                        //取得檔案裡面的資料 '開始'
                        for (int i = 1; i < s.Length - 1; i++)
                            DataCenter._MainWindow.Device_Keyboard_GK7080.SavesentData[i - 1] = Convert.ToByte(s[i]);

                        // bImport makes MacroEdit read SavesentData instead of querying the
                        // device.
                        DataCenter._MainWindow.Device_Keyboard_GK7080.bImport = true;
                        MacroEdit();
                    }
                    }
                    catch (Exception)
                    {
                        DataCenter._MainWindow._content.Text = this.TryFindResource("StringDataError") as string;
                        DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Export Data to txt file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Export_Click(object sender, RoutedEventArgs e)
        {

            // The export text is built by seeding GK7080MacroData with the keyboard type and a
            // comma and then calling GK7080_MacroData. The resulting string is encrypted and
            // saved. Button_Import_Click rejects the file unless that first field matches the
            // keyboard type in use.
            string mystr = "";
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            // The suggested file name is the macro name shown in ComboBox_Macro.
            dlg.FileName = ComboBox_Macro.Text;
            DataCenter._MainWindow.Device_Keyboard_GK7080.GK7080MacroData = DataCenter._MainWindow.KeyboardType.ToString() + ",";
            DataCenter._MainWindow.Device_Keyboard_GK7080.GK7080_MacroData();
            mystr = DataCenter._MainWindow.Device_Keyboard_GK7080.GK7080MacroData;
            dlg.DefaultExt = ".txt"; // Default file extension 
            dlg.Filter = "Text documents (.txt)|*.txt"; // Filter files by extension 
            if (dlg.ShowDialog() == true)
            {
                // An existing file is set to Normal attributes and deleted first, so a read-only
                // file does not make the write fail.
                if (System.IO.File.Exists(dlg.FileName))
                {
                    System.IO.File.SetAttributes(dlg.FileName, System.IO.FileAttributes.Normal);
                    System.IO.File.Delete(dlg.FileName);
                }

                System.IO.File.WriteAllText(dlg.FileName, CryptorEngine.Encrypt(mystr, true));
            }
        }
        /// <summary>
        /// Clicking into the delay box selects the fixed-delay option, so KeyboardHookProc uses the
        /// typed value.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RadioButton_AssignDelayTime.IsChecked = true;
        }
      
        /// <summary>
        /// Filters keys typed into the delay box. Only top-row digits, numpad digits (also when
        /// IME-processed), Backspace, Delete and the left and right arrows get through; every other
        /// key is marked handled and dropped. While either Shift key is down, every key is dropped,
        /// which stops shifted digit keys from typing their symbols. Keyboard_bApplyShift is set
        /// here and cleared in extBox_AssignDelayTime_PreviewKeyUp.
        /// </summary>
        private void TextBox_AssignDelayTime_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.LeftShift || e.Key == System.Windows.Input.Key.RightShift)
            {
                HookHandle.Keyboard_bApplyShift = true;
            }

            if (HookHandle.Keyboard_bApplyShift ||
                !(
                (e.Key >= System.Windows.Input.Key.D0 && e.Key <= System.Windows.Input.Key.D9) ||  //Num_0~9
                (e.Key >= System.Windows.Input.Key.NumPad0 && e.Key <= System.Windows.Input.Key.NumPad9) ||   //Numpad0~9                                                
                (e.ImeProcessedKey >= System.Windows.Input.Key.NumPad0 &&
                    e.ImeProcessedKey <= System.Windows.Input.Key.NumPad9)  //原生數字鍵
                ||
                (e.Key == System.Windows.Input.Key.Back || e.Key == System.Windows.Input.Key.Delete ||
                e.Key == System.Windows.Input.Key.Left || e.Key == System.Windows.Input.Key.Right)))
                e.Handled = true;

        }
        /// <summary>
        /// Clears the Shift flag when either Shift key is released, so digit keys are accepted
        /// again.
        /// </summary>
        private void extBox_AssignDelayTime_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.LeftShift || e.Key == System.Windows.Input.Key.RightShift)
            {
                HookHandle.Keyboard_bApplyShift = false;
            }
        }
        /// <summary>
        /// Clamps the typed delay to 65535. Text that is not a number, such as pasted text, is
        /// reset to "0".
        /// </summary>
        private void TextBox_AssignDelayTime_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TextBox_AssignDelayTime.Text != "")
            {
                // Text that fails to parse but consists only of digit characters, such as an
                // overlong number like 99999999999, is set to 65535. Text such as 70000 parses and
                // is clamped by the next branch. Setting Text raises this handler again, which
                // then finds an in-range value and leaves it.
                if (!int.TryParse(TextBox_AssignDelayTime.Text, out int delayValue)) TextBox_AssignDelayTime.Text = Array.TrueForAll(TextBox_AssignDelayTime.Text.ToCharArray(), char.IsDigit) ? "65535" : "0";
                else if (delayValue > 65535)
                    TextBox_AssignDelayTime.Text = "65535";
            }
        }

        /// <summary>
        /// Low-level keyboard hook callback used while recording. It turns each new key press or
        /// release into a step and appends it to both step lists. The step is timed either by the
        /// measured gap since the previous step or by the fixed value in TextBox_AssignDelayTime.
        /// Key codes in the excluded set are not recorded, recording stops itself after 256 steps,
        /// and the return value is always 0.
        /// </summary>
        public int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // lParam points at the hook's key data, which is copied into a KeyboardHookStruct to
            // get vkCode.
            HookHandle.KeyboardHookStruct hookKeyboard = (HookHandle.KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(HookHandle.KeyboardHookStruct));

            HookHandle.Keyboard_ShowString = false;
            if (wParam == HookHandle.WM_KEYDOWN || wParam == HookHandle.WM_SYSKEYDOWN) {

                HookHandle.Keyboard_KeyPress = hookKeyboard.vkCode;
                // Presses of the listed virtual-key codes are ignored and produce no step.
                if (HookHandle.Keyboard_KeyPress != 0x5d && HookHandle.Keyboard_KeyPress != 0xc1 && 
                    HookHandle.Keyboard_KeyPress != 0xeb && HookHandle.Keyboard_KeyPress != 0xec &&
                    HookHandle.Keyboard_KeyPress != 0xed && HookHandle.Keyboard_KeyPress != 0xee && 
                    HookHandle.Keyboard_KeyPress != 0xFF)
                {
                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Press") as string) + " ";
                    HookHandle.Keyboard_IsDown = true;
                    // A press is recorded only if it differs from the last recorded press, so the
                    // auto-repeat of a held key yields one step. PressCount counts the recorded
                    // presses not yet released.
                    if ((HookHandle.Keyboard_tempKeyPress != HookHandle.Keyboard_KeyPress))
                    {
                        HookHandle.Keyboard_ShowString = true;
                        HookHandle.Keyboard_PressCount++;
                    }
                    else
                        HookHandle.Keyboard_ShowString = false;

                    HookHandle.Keyboard_ButtonDown = true;
                }
            }
          
            else if (wParam == HookHandle.WM_KEYUP || wParam == HookHandle.WM_SYSKEYUP) {

                HookHandle.Keyboard_KeyRelease = hookKeyboard.vkCode;
                if (HookHandle.Keyboard_KeyPress != 0x5d && HookHandle.Keyboard_KeyPress != 0xc1 && 
                    HookHandle.Keyboard_KeyPress != 0xeb && HookHandle.Keyboard_KeyPress != 0xec &&
                    HookHandle.Keyboard_KeyPress != 0xed && HookHandle.Keyboard_KeyPress != 0xee && 
                    HookHandle.Keyboard_KeyPress != 0xFF)
                {
                    HookHandle.Keyboard_KeyString = (this.TryFindResource("T_String_Release") as string) + " ";
                    HookHandle.Keyboard_IsDown = false;
                    // A release is recorded when it differs from the last recorded release.
                    // PressCount is decremented for every release that passes the key test, shown
                    // or not.
                    if ((HookHandle.Keyboard_tempKeyRelease != HookHandle.Keyboard_KeyRelease))
                            HookHandle.Keyboard_ShowString = true;
                    else
                        HookHandle.Keyboard_ShowString = false;
                    HookHandle.Keyboard_ButtonDown = false;
                    HookHandle.Keyboard_PressCount--;
                }

            }


            // Only a press or release accepted above produces a step, because ShowString is reset
            // to false at the start of each call.
            if (HookHandle.Keyboard_ShowString)
            {
                double delay_Time = 0;
                endTime = System.DateTime.Now;
                // The first step of a recording always gets a delay of 0.
                if (HookHandle.Keyboard_MacroAllStepList.Count == 0)
                    delay_Time = 0;
                else
                {
                    // In record mode the gap since beginTime is floored to whole milliseconds, so
                    // 250.7 ms gives 250.
                    if (RadioButton_RecordDelayTime.IsChecked == true)
                        delay_Time = System.Math.Floor((endTime - beginTime).TotalMilliseconds);
                    else if (RadioButton_AssignDelayTime.IsChecked == true)
                    {
                        // An empty box is refilled with "0" and this step keeps a delay of 0.
                        // Otherwise only press steps take the typed value and release steps get 0.
                        if (TextBox_AssignDelayTime.Text == "")
                        {
                            TextBox_AssignDelayTime.Text = "0";
                            Border_Caret.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            if (HookHandle.Keyboard_IsDown)
                                delay_Time = Convert.ToDouble(TextBox_AssignDelayTime.Text);
                            else
                                delay_Time = 0;
                        }
                    }

                }

                // beginTime is reset after every shown step, so the next measured gap starts here.
                beginTime = System.DateTime.Now;

                HookHandle.Keyboard_KeyString += DataCenter._MainWindow.Scan2Hid.Transfrom_string(hookKeyboard.vkCode);
                HookHandle.MacroOneStep step = new HookHandle.MacroOneStep(0);
                HookHandle.Keyboard_MacroAllStepList.Add(step);
                step.instruction = HookHandle.Keyboard_KeyString;
                step._delaytime = Convert.ToInt32(delay_Time);
                step.KeyboardHIDCode = Convert.ToByte(DataCenter._MainWindow.Scan2Hid.Transfrom(hookKeyboard.vkCode));
                // IndexOf is zero-based, so the +1 numbers recorded steps from 1.
                step.index = ListView_MacroSetting.Items.IndexOf(step) + 1;
                ListView_MacroSetting.ScrollIntoView(step);


                HookHandle.Keyboard_myStringLists.Add(step.index.ToString());
                HookHandle.Keyboard_myStringLists.Add(step.instruction);
                HookHandle.Keyboard_myStringLists.Add(step._delaytime.ToString());
                HookHandle.Keyboard_myStringLists.Add(step.KeyboardHIDCode.ToString());

                // The key just shown becomes the comparison value for the next press or release
                // test.
                HookHandle.Temp_Keyboard_ButtonDown = HookHandle.Keyboard_ButtonDown;
                if (HookHandle.Keyboard_IsDown)
                    HookHandle.Keyboard_tempKeyPress = HookHandle.Keyboard_KeyPress;
                else
                    HookHandle.Keyboard_tempKeyRelease = HookHandle.Keyboard_KeyRelease;

                // Once no recorded keys are held, the remembered keys are cleared so the same key
                // pressed again starts a new press and release pair.
                if (HookHandle.Keyboard_PressCount == 0) {
                    HookHandle.Keyboard_tempKeyPress = 0;
                    HookHandle.Keyboard_tempKeyRelease = 0;
                    HookHandle.Keyboard_KeyPress = 0;
                    HookHandle.Keyboard_KeyRelease = 0;
                }

                HookHandle.Keyboard_MacroCount++;

                // At 256 steps recording ends: Keyboard_MacroStop is set, the record checkbox is
                // unchecked, and a message with the limit is shown.
                if (HookHandle.Keyboard_MacroCount >= 256)
                {
                    HookHandle.Keyboard_MacroStop = true;
                    CheckBox_MacroRecord.IsChecked = false;
                    DataCenter._MainWindow._content.Text = (this.TryFindResource("T_String_MaxMacro") as string) +" 256";
                    DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
                }
            }
            return 0;
        }
        /// <summary>
        /// Moves the selected step up one row by swapping its instruction, delay and HID code
        /// strings with those of the row above in Keyboard_myStringLists. The index strings stay
        /// with their positions. Keyboard_MacroAllStepList is then rebuilt from the strings, and
        /// the row above is selected and focused. With no selection (index -1) nothing moves.
        /// </summary>
        private void Button_UpLine_Click(object sender, RoutedEventArgs e)
        {
            HookHandle.Keyboard_bSaved = false;
            int num = ListView_MacroSetting.SelectedIndex;
            ListViewItem item;
            if (num > 0) //第二筆含以後的資料
            {
                HookHandle.Keyboard_bSaved = false;
                HookHandle.MacroOneStep step = new HookHandle.MacroOneStep(0);
                // Record n starts at n * 4. For num = 3, fields 9-11 (row 2) and 13-15 (row 3) are
                // exchanged, with row 2 saved in step first.
                step._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 2]);
                step.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 3]);
                step.instruction = HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 1];

                HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 2] = HookHandle.Keyboard_myStringLists[num * 4 + 2];
                HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 3] = HookHandle.Keyboard_myStringLists[num * 4 + 3];
                HookHandle.Keyboard_myStringLists[(num - 1) * 4 + 1] = HookHandle.Keyboard_myStringLists[num * 4 + 1];

                HookHandle.Keyboard_myStringLists[num * 4 + 2] = step._delaytime.ToString();
                HookHandle.Keyboard_myStringLists[num * 4 + 3] = step.KeyboardHIDCode.ToString();
                HookHandle.Keyboard_myStringLists[num * 4 + 1] = step.instruction;

                // The bound list is rebuilt from the strings so that the view shows the new order.
                HookHandle.Keyboard_MacroAllStepList.Clear();
                for (int i = 0; i < HookHandle.Keyboard_myStringLists.Count; i += 4)
                {
                    HookHandle.MacroOneStep s = new HookHandle.MacroOneStep(0);
                    HookHandle.Keyboard_MacroAllStepList.Add(s);
                    s._delaytime = int.Parse(HookHandle.Keyboard_myStringLists[i + 2]);
                    s.index = int.Parse(HookHandle.Keyboard_myStringLists[i]);
                    s.instruction = HookHandle.Keyboard_myStringLists[i + 1];
                    s.KeyboardHIDCode = byte.Parse(HookHandle.Keyboard_myStringLists[i + 3]);
                    ListView_MacroSetting.ScrollIntoView(s);
                }

                ListView_MacroSetting.SelectedIndex = num - 1;
                ListView_MacroSetting.ScrollIntoView(ListView_MacroSetting.SelectedItem);
                // UpdateLayout makes the view create the container for the new selection, so
                // ContainerFromIndex can return it for focusing.
                ListView_MacroSetting.UpdateLayout();
                item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(ListView_MacroSetting.SelectedIndex) as ListViewItem;
                if (item != null)
                    item.Focus();
            }
            else if (num == 0)
            {
                // The first row cannot move up; it only gets focus again.
                item = ListView_MacroSetting.ItemContainerGenerator.ContainerFromIndex(0) as ListViewItem;
                item.Focus();
            }
        }
    }
}
