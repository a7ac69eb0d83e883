/*
 * Handles the editing of an LCD preview and its settings pages (hardware monitor, clock, weather,
 * images), plus a five-slot popup of application shortcuts. Choices are written with SetRegString
 * and SetRegInt under MEG_HMI_Path. Button_Apply_Click then sets an "Apply" value to 1 and polls
 * until it leaves 1 before it unlocks the UI. bEditCheck is raised by the editing handlers and
 * cleared by CheckHMlist and Button_Apply_Click. bInitial makes the clock and weather handlers
 * ignore early events. MacroKey_Init must fill List_MacroKey before the shortcut handlers index it
 * by a button's Uid minus one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CS_CommonAPI.ExtensionMethod;

using CS_CommonAPI;
using Newtonsoft.Json;
using System.Windows.Media.Animation;
using System.Media;
using CS_CommonAPI.UIElementKit;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MEG_HMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MEG_HMI : UserControl
    {
        /// <summary>
        /// Clears every preview layer first so nothing from the previous style stays visible, then
        /// loads the images for the style picked by the sender. Indexes 1, 2 and 3 load the style3,
        /// style1 and style2 previews, in that order. Every other index takes the default branch.
        /// </summary>
        private void RadioButton_HardwareMonitorV_Checked(object sender, RoutedEventArgs e)
        {
            bEditCheck = true;
            // The index is the digits left after the prefix is removed, e.g.
            // "RadioButton_HardwareMonitorV2" gives 2. The suffix must be an integer or
            // Convert.ToInt32 throws.
            CurrentHWDesignIndex = Convert.ToInt32((sender as RadioButton).Name.Replace("RadioButton_HardwareMonitorV", ""));
            FileStream stream = null;
            BitmapImage bitmapImage = new BitmapImage();
            LCD_previewV.Source = null;
            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_point.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;
            switch (CurrentHWDesignIndex)
            {
                case 1:
                    stream = new FileStream(ImagePath + "\\Hardware Monitor\\style3\\mb_hwmonitor_style3_1.png", FileMode.Open, FileAccess.Read);
                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    // With OnLoad the image is fully decoded inside EndInit. That is why the
                    // stream can be closed right after the Source is set without blanking the
                    // image. Every branch below repeats this pattern.
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = stream;
                    bitmapImage.EndInit();
                    LCD_previewV.Source = bitmapImage;
                    stream.Close();
                    break;
                case 2:
                    stream = new FileStream(ImagePath + "\\Hardware Monitor\\style1\\mb_hwmonitor_style1_1.png", FileMode.Open, FileAccess.Read);
                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = stream;
                    bitmapImage.EndInit();
                    LCD_previewV.Source = bitmapImage;
                    stream.Close();
                    break;
                case 3:
                    stream = new FileStream(ImagePath + "\\Hardware Monitor\\style2\\mb_hwmonitor_style2_1.png", FileMode.Open, FileAccess.Read);
                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.StreamSource = stream;
                    bitmapImage.EndInit();
                    LCD_previewV.Source = bitmapImage;
                    stream.Close();
                    break;
                default:
                    // The custom style is built from layers only when this background exists under
                    // BasePath: background, then title, number and unit images, each in its own
                    // Image element. Only the background's existence is checked before the four
                    // files are opened.
                    if (File.Exists(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png"))
                    {
                        stream = new FileStream(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png", FileMode.Open, FileAccess.Read);
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.StreamSource = stream;
                        bitmapImage.EndInit();
                        LCD_previewV.Source = bitmapImage;
                        stream.Close();

                        stream = new FileStream(BasePath + "\\LCD\\HWMonitor\\title\\0\\M0-S1-O-R011.png", FileMode.Open, FileAccess.Read);
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.StreamSource = stream;
                        bitmapImage.EndInit();
                        HardwareMonitor_title.Source = bitmapImage;
                        stream.Close();

                        stream = new FileStream(BasePath + "\\LCD\\HWMonitor\\number\\0\\M0-S1-O-R000.png", FileMode.Open, FileAccess.Read);
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.StreamSource = stream;
                        bitmapImage.EndInit();
                        HardwareMonitor_1.Source = bitmapImage;
                        stream.Close();

                        stream = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R045.png", FileMode.Open, FileAccess.Read);
                        bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.StreamSource = stream;
                        bitmapImage.EndInit();
                        HardwareMonitor_unit.Source = bitmapImage;
                        stream.Close();
                    }
                    else
                        LCD_previewV.Source = new BitmapImage(new Uri(Path.Combine(ImagePath + "\\Hardware Monitor\\style4_customize\\BG", "mb_hwmonitor_customize_s_01.png")));
                    break;
            }
        }

        private void Button_HWCustomize_Click(object sender, RoutedEventArgs e)
        {
            // Each click builds a new panel seeded with the current direction, the frame RGB, the
            // font RGB and the font type.
            UC_Panel_HWCustomize ucPanel = new UC_Panel_HWCustomize();
            ucPanel.SetPara(Panel_DirectionSetting.CurrentDirection, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, 
                CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);
            // Clearing the children first keeps exactly one customize panel on the canvas.
            Canvas_HWCustomize.Children.Clear();
            Canvas_HWCustomize.Children.Add(ucPanel);
            ucPanel.Visibility = Visibility.Visible;
            Canvas_HWCustomize.Visibility = Visibility.Visible;
        }

        public void Close_HWCustomize(bool bOK)
        {
            // The canvas is hidden in both cases. Only an OK result writes the seven font and
            // frame values.
            Canvas_HWCustomize.Visibility = Visibility.Collapsed;
            if (bOK)
            {
                SetRegString(MEG_HMI_Path, "CurrentHWFontType", CurrentHWFontType);
                SetRegString(MEG_HMI_Path, "CurrentHWFrameColorR", CurrentHWFrameColorR);
                SetRegString(MEG_HMI_Path, "CurrentHWFrameColorG", CurrentHWFrameColorG);
                SetRegString(MEG_HMI_Path, "CurrentHWFrameColorB", CurrentHWFrameColorB);
                SetRegString(MEG_HMI_Path, "CurrentHWFontColorR", CurrentHWFontColorR);
                SetRegString(MEG_HMI_Path, "CurrentHWFontColorG", CurrentHWFontColorG);
                SetRegString(MEG_HMI_Path, "CurrentHWFontColorB", CurrentHWFontColorB);
                // Setting V4 to false and then true forces its Checked handler to run again even
                // if it was already checked, so the default branch rebuilds the custom preview.
                RadioButton_HardwareMonitorV4.IsChecked = false;
                RadioButton_HardwareMonitorV4.IsChecked = true;
            }
        }

        private void CheckHMlist()
        {
            // Builds a pipe-separated flag string with one "1" or "0" per option. The fixed order
            // fixes which position stands for which option: CPU frequency, CPU usage, CPU
            // temperature, CPU fan, pump fan, GPU clock, GPU usage, GPU temperature, GPU fan,
            // memory frequency, FPS. Example: everything checked except FPS gives
            // "1|1|1|1|1|1|1|1|1|1|0".
            temp_check_list = "";
            if (CheckBox_HardwareMonitor_CPU_Frequency.IsChecked == true)
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            if (CheckBox_HardwareMonitor_CPU_Usage.IsChecked == true)
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            if (CheckBox_HardwareMonitor_CPU_Temperature.IsChecked == true)
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            if (CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked == true)
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            if (CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked == true)
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            if (CheckBox_HardwareMonitor_GPU_Clock.IsChecked == true)
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            if (CheckBox_HardwareMonitor_GPU_Usage.IsChecked == true)
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            if (CheckBox_HardwareMonitor_GPU_Temerature.IsChecked == true)
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            if (CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked == true)
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            if (WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked == true) // WrapPanel_HardwareMonitor_More_SystemMemoryFrequency
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            if (WrapPanel_HardwareMonitor_More_FPS.IsChecked == true)
                temp_check_list += "1|";
            else
                temp_check_list += "0|";

            // Drops the trailing separator. Eleven entries always give 22 characters, so the
            // condition always holds here and the result is 21 characters long.
            if (temp_check_list.Length > 1)
                temp_check_list = temp_check_list.Substring(0, temp_check_list.Length - 1);
            // Building the list counts as the end of editing, so the pending-edit flag is cleared.
            bEditCheck = false;
        }
        private void RadioButton_ClockV_Checked(object sender, RoutedEventArgs e)
        {
            // Checked events that arrive while bInitial is false are ignored.
            if (!bInitial)
                return;
            bEditCheck = true;
            // The clock type comes from the name suffix, e.g. "RadioButton_ClockV3" gives 3.
            CurrentClockType = Convert.ToInt32((sender as RadioButton).Name.Replace("RadioButton_ClockV", ""));
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();

            // Only the first checked radio button in the panel is handled, then the loop breaks.
            foreach (RadioButton rdoitem in WrapPanel_SystemClock_RadioButtons.Children.OfType<RadioButton>())
            {
                if (rdoitem.IsChecked == true)
                {
                    // The GIF reload is deferred: a pool thread sleeps 100 ms, then posts the work
                    // to the UI thread. The posted action reads CurrentClockType when it runs, and
                    // it stops and clears the canvas before starting a new CGIFParse, so the last
                    // queued reload wins. Example: type 3 loads "clock_s_03.gif".
                    Task.Factory.StartNew(
                        () =>
                        {
                            Thread.Sleep(100);
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                _CGIFParseV.Stop();
                                Canvas_CGIFParseV.Children.Clear();
                                _CGIFParseV = new CGIFParse();
                                _CGIFParseV.SetGIFAnimation(Path.Combine(ImagePath + "\\System Clock", "clock_s_" + string.Format("{0:00}", CurrentClockType) + ".gif"), Canvas_CGIFParseV, false, true, 10);
                                _CGIFParseV.Start();
                            }));
                        });

                    // Toggling IsChecked raises Checked again once. During that nested call
                    // bClockEvent is true, so it does not toggle again, which stops endless
                    // recursion. The nested call queues its own reload, and that reload also ends
                    // up showing the current type.
                    if (!bClockEvent)
                    {
                        bClockEvent = true;
                        rdoitem.IsChecked = false;
                        rdoitem.IsChecked = true;
                        bClockEvent = false;
                    }
                    break;
                }
            }
        }
        private void ToggleButton_Weather_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;
            // The body runs only while bToggle is true, and then it clears bToggle. Further
            // Checked events do nothing until the Unchecked handler sets bToggle back to true.
            if (bToggle) // 進來一次 state 改變 需要進來兩次才能啟動需要再進一次關閉
            {
                bEditCheck = true;
                TextBlock_Weather_Location.Text = "";
                bUpdateWeather = true;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                LCD_previewV.Source = null;
                Canvas_POPWindow_WeatherAlarm.Visibility = Visibility.Visible;
                // The network result chooses which pair of controls the popup shows: the Yes
                // button and privacy text, or the confirm-network text and reconnect button.
                // Exactly one pair is visible.
                bGetNetworkStatus = GetNetworkStatus();
                if (bGetNetworkStatus)
                {
                    Button_Yes.Visibility = Visibility.Visible;
                    Weather_Privacy.Visibility = Visibility.Visible;
                    Weather_ConfirmTheNetwork.Visibility = Visibility.Collapsed;
                    Button_Weather_Reconnect.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Button_Yes.Visibility = Visibility.Collapsed;
                    Weather_Privacy.Visibility = Visibility.Collapsed;
                    Weather_ConfirmTheNetwork.Visibility = Visibility.Visible;
                    Button_Weather_Reconnect.Visibility = Visibility.Visible;
                }
                bToggle = false;
            }
        }

        private void ToggleButton_Weather_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;
            // Re-arms bToggle so the next Checked event opens the weather popup again.
            if (!bToggle) bToggle = true;
            bEditCheck = true;
            TextBlock_Weather_Location.Text = "";
            // Apply reads this flag to decide whether to show the "Getting infomations" state.
            bUpdateWeather = false;
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            LCD_previewV.Source = null;
            Image_Weather_Location.Visibility = Visibility.Collapsed;
            Grid_WeatherOn.Visibility = Visibility.Collapsed;
            Grid_WeatherOff.Visibility = Visibility.Visible;
            // The disabled-weather image is set after a 100 ms delay on the UI thread. It arrives
            // after the clears above have emptied the preview.
            Task.Factory.StartNew(
                () =>
                {
                    Thread.Sleep(100);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LCD_previewV.Source = new BitmapImage(new Uri(Path.Combine(ImagePath + "\\Live Weather", "weather_s_disable.png"), UriKind.RelativeOrAbsolute));
                        LCD_previewV.Visibility = Visibility.Visible;
                    }));
                });
        }
        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled, with the loading animation running, until the polling
            // task below ends.
            Button_Apply.IsEnabled = false;
            Canvas_Loading.Visibility = Visibility.Visible;
            story.Begin();
            // The enum is stored by its member name through ToString.
            SetRegString(MEG_HMI_Path, "CurrentLCDPage", CurrentLCDPage.ToString());
            switch (CurrentLCDPage)
            {
                case LCDPage.HW_Monitor:
                    // CheckHMlist must run first because it rebuilds temp_check_list from the
                    // current checkboxes.
                    CheckHMlist();
                    check_list = temp_check_list;
                    SetRegString(MEG_HMI_Path, "HM_list", check_list);
                    SetRegInt(MEG_HMI_Path, "CurrentHWDesignIndex", CurrentHWDesignIndex);
                    break;
                case LCDPage.GifImg:
                    string FilePath = "";
                    SetRegInt(MEG_HMI_Path, "CurrentGifIndex", CurrentGifIndex);
                    // Indexes 0 to 6 store only the index. A higher index reads FilePath from the
                    // child at that index in WrapPanelImgV, so the index must be inside that
                    // panel's children.
                    switch (CurrentGifIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            break;
                        default:
                            FilePath = (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).FilePath;
                            if (FilePath != "") // 0:None 存檔時清除
                            {
                                if (FilePath.Substring(FilePath.Length - 3).ToLowerInvariant() == "gif")
                                {
                                    // The last 18 characters hold a 15-character name that ends in
                                    // a dot, followed by "gif". Example:
                                    // "D:\img\abcdefghijklmn.gif" gives the folder "D:\img\" and
                                    // the name "abcdefghijklmn.", so the candidate is
                                    // "D:\img\Video\abcdefghijklmn.avi". That candidate replaces
                                    // the path only if the file exists.
                                    string sCg_s_FilePath = FilePath.Substring(0, FilePath.Length - 18), sMacroName = FilePath.Substring(FilePath.Length - 18, 15);
                                    if (File.Exists(sCg_s_FilePath + "Video\\" + sMacroName + "avi"))
                                        FilePath = sCg_s_FilePath + "Video\\" + sMacroName + "avi";
                                }
                            }
                            break;
                    }
                    break;
                case LCDPage.Clock:
                    SetRegInt(MEG_HMI_Path, "ClockType", CurrentClockType);
                    break;
                case LCDPage.Weather:
                    // Stores the nullable bool as "True" or "False", or an empty string when it is
                    // null.
                    SetRegString(MEG_HMI_Path, "WeatherSwitch", ToggleButton_Weather.IsChecked.ToString());
                    SetRegString(MEG_HMI_Path, "Location", "");
                    if (bUpdateWeather)
                    {
                        LCD_Weather_LastUpdateTime.Text = "";
                        TextBlock_Weather_Location.Text = "Getting infomations";
                    }
                    break;
                default:
                    break;
            }
            // Writing 0 before 1 makes the value change to 1 even when a previous apply left it at
            // 1.
            SetRegInt(MEG_HMI_Path, "Apply", 0);
            SetRegInt(MEG_HMI_Path, "Apply", 1);
            // A pool thread checks every 50 ms until something else changes "Apply" away from 1.
            // There is no timeout, so the overlay stays until that happens. On the UI thread the
            // value is then reset to 0 and the controls are restored.
            Task.Factory.StartNew(
                () =>
                {
                    while (GetRegInt(MEG_HMI_Path, "Apply") == 1)
                        Thread.Sleep(50);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        SetRegInt(MEG_HMI_Path, "Apply", 0);
                        story.Stop();
                        Canvas_Loading.Visibility = Visibility.Collapsed;
                        Button_Apply.IsEnabled = true;
                    }));
                });
            // Cleared at once, before the apply has finished.
            bEditCheck = false;
        }
        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Rewinding to zero and playing again makes the video loop.
            LCD_Video.Position = new TimeSpan(0, 0, 0, 0, 0);
            LCD_Video.Play();
        }

        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }
        private void MacroKey_Init()
        {
            // Fills five slots in a fixed order, so index 0 to 4 maps to controls numbered 1 to 5
            // and to button Uids "1" to "5". Clearing first keeps repeated calls from adding
            // duplicates.
            List_MacroKey.Clear();
            MacroKey setMacrokey = new MacroKey();
            setMacrokey.MacroKey_Image = Image_Icon_SelectFile1;
            setMacrokey.MacroKey_TextBlock = TextBlock_FilePath1;
            setMacrokey.MacroKey_SelectButton = Button_SelectFile1;
            List_MacroKey.Add(setMacrokey);
            setMacrokey = new MacroKey();
            setMacrokey.MacroKey_Image = Image_Icon_SelectFile2;
            setMacrokey.MacroKey_TextBlock = TextBlock_FilePath2;
            setMacrokey.MacroKey_SelectButton = Button_SelectFile2;
            List_MacroKey.Add(setMacrokey);
            setMacrokey = new MacroKey();
            setMacrokey.MacroKey_Image = Image_Icon_SelectFile3;
            setMacrokey.MacroKey_TextBlock = TextBlock_FilePath3;
            setMacrokey.MacroKey_SelectButton = Button_SelectFile3;
            List_MacroKey.Add(setMacrokey);
            setMacrokey = new MacroKey();
            setMacrokey.MacroKey_Image = Image_Icon_SelectFile4;
            setMacrokey.MacroKey_TextBlock = TextBlock_FilePath4;
            setMacrokey.MacroKey_SelectButton = Button_SelectFile4;
            List_MacroKey.Add(setMacrokey);
            setMacrokey = new MacroKey();
            setMacrokey.MacroKey_Image = Image_Icon_SelectFile5;
            setMacrokey.MacroKey_TextBlock = TextBlock_FilePath5;
            setMacrokey.MacroKey_SelectButton = Button_SelectFile5;
            List_MacroKey.Add(setMacrokey);
        }
        /// <summary>
        /// Reads the stored target path from a .lnk file's binary layout. Any exception returns an
        /// empty string, including the one thrown for a file without the .lnk extension.
        /// </summary>
        public static string GetShortcutTarget(string file)
        {
            try
            {
                if (Path.GetExtension(file).ToLower() != ".lnk")
                {
                    throw new Exception("Supplied file must be a .LNK file");
                }

                FileStream fileStream = File.Open(file, FileMode.Open, FileAccess.Read);
                // Disposing the BinaryReader at the end of the using block also closes fileStream.
                using (BinaryReader fileReader = new BinaryReader(fileStream))
                {
                    fileStream.Seek(0x14, SeekOrigin.Begin);     // Seek to flags
                    uint flags = fileReader.ReadUInt32();        // Read flags
                    // The lowest flag bit means an ID list comes after the header. Its 16-bit
                    // length is read, then the stream seeks past the list relative to the current
                    // position.
                    if ((flags & 1) == 1)
                    {                      // Bit 1 set means we have to
                                           // skip the shell item ID list
                        fileStream.Seek(0x4c, SeekOrigin.Begin); // Seek to the end of the header
                        uint offset = fileReader.ReadUInt16();   // Read the length of the Shell item ID list
                        fileStream.Seek(offset, SeekOrigin.Current); // Seek past it (to the file locfileion block)
                    }

                    long fileLocfileionBlockStart = fileStream.Position; // Store the offset where the file locfileion block starts
                    uint fileLocfileionInfoSize = fileReader.ReadUInt32(); // Read the size
                    fileStream.Seek(0x0c, SeekOrigin.Current); // Seek past unused fields (reserved)
                    uint localPathOffset = fileReader.ReadUInt32();  // Read the offset of the local path string
                    fileStream.Seek(fileLocfileionBlockStart + localPathOffset, SeekOrigin.Begin); // Seek to it
                    // Example: the block starts at 256 with size 96 and local path offset 44. The
                    // stream seeks to 300, so 96 + 256 - 300 - 2 = 50 bytes are read.
                    long bytesToRead = fileLocfileionInfoSize + fileLocfileionBlockStart - fileStream.Position - 2; // Calculate the number of bytes to read (the string is unicode so it's 2 bytes per char + 1 null terminator)
                    char[] localPath = fileReader.ReadChars((int)bytesToRead); // Read the path
                    string path = new string(localPath);                       // Convert it to a string
                    // When a double null exists, the text before it is taken as the network part.
                    // The code then moves past the next "\\" after it and past the following '\0',
                    // and appends the remaining text.
                    int nullIndex = path.IndexOf("\0\0");                      // Find the (double) null terminator
                    if (nullIndex > -1)
                    // If there is a null terminator:
                    {
                        int nextPart = path.IndexOf(@"\\", nullIndex + 2) + 2;      // get beginning of next part, which is the local path
                        nextPart = path.IndexOf('\0', nextPart) + 1;                // We need to remove more strange chars
                        string networkPath = path.Substring(0, nullIndex);          // Remove all chars after the null terminator
                        string localPath2 = path.Substring(nextPart);               // remove strange chars
                        return networkPath + localPath2;                            // concat local and network path
                    }
                    else
                        return path;                                                                            // sometimes there is no network, only local drive like HDD, SSD, or CD-ROM
                }
            }
            catch
            {
            }
            return "";
        }
        private void Button_AppShortcut_Click(object sender, RoutedEventArgs e)
        {
            // Refreshes each slot's name, icon and add button from the stored paths. List_MacroKey
            // must already be filled by MacroKey_Init.
            for (int i = 0; i < List_MacroKey.Count; i++)
            {
                MacroKey_Path_Init(List_MacroKey[i].MacroKey_TextBlock, List_MacroKey[i].MacroKey_Image);
            }
            // Gaming mode counts as present only when its "Version" value is a non-empty string.
            bool bGamingModeDataExist = GetRegString(PELRAVEL_Project_Path + "\\Component\\Gaming Mode", "Version") != "";

            if (!bGamingModeDataExist)
            {
                // Without gaming mode, all five add buttons are disabled and show an install hint
                // as their tooltip.
                Button_AddtoGameMode1.IsEnabled = false;
                Button_AddtoGameMode2.IsEnabled = false;
                Button_AddtoGameMode3.IsEnabled = false;
                Button_AddtoGameMode4.IsEnabled = false;
                Button_AddtoGameMode5.IsEnabled = false;
                Button_AddtoGameMode1.ToolTip = TryFindResource("T_String_KC013_GamingModeInstallHint") as string;
                Button_AddtoGameMode2.ToolTip = TryFindResource("T_String_KC013_GamingModeInstallHint") as string;
                Button_AddtoGameMode3.ToolTip = TryFindResource("T_String_KC013_GamingModeInstallHint") as string;
                Button_AddtoGameMode4.ToolTip = TryFindResource("T_String_KC013_GamingModeInstallHint") as string;
                Button_AddtoGameMode5.ToolTip = TryFindResource("T_String_KC013_GamingModeInstallHint") as string;
            }
            else
            {
                Button_AddtoGameMode1.IsEnabled = true;
                Button_AddtoGameMode2.IsEnabled = true;
                Button_AddtoGameMode3.IsEnabled = true;
                Button_AddtoGameMode4.IsEnabled = true;
                Button_AddtoGameMode5.IsEnabled = true;
                Button_AddtoGameMode1.ToolTip = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                Button_AddtoGameMode2.ToolTip = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                Button_AddtoGameMode3.ToolTip = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                Button_AddtoGameMode4.ToolTip = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                Button_AddtoGameMode5.ToolTip = TryFindResource("T_String_KC013_AddtoGamingMode") as string;
                // The go-to buttons are hidden first. The matching below shows them only for slots
                // found in the game list.
                Button_GotoGameModePath1.Visibility = Visibility.Collapsed;
                Button_GotoGameModePath2.Visibility = Visibility.Collapsed;
                Button_GotoGameModePath3.Visibility = Visibility.Collapsed;
                Button_GotoGameModePath4.Visibility = Visibility.Collapsed;
                Button_GotoGameModePath5.Visibility = Visibility.Collapsed;

                int iModuleID = 0;//gaming mode的模塊ID
                // Because the loop does not break, the last module whose Component contains
                // "Gaming Mode" gives the ID. If none matches, the ID stays 0.
                for (int i = 0; i < DataCenter.PlatformInfo.ModuleInfo.Count; i++)
                {
                    if (DataCenter.PlatformInfo.ModuleInfo[i].Component.Contains("Gaming Mode"))
                    {
                        iModuleID = DataCenter.PlatformInfo.ModuleInfo[i].ID;
                    }
                }
                byte[] rece = CS_CommonAPI.C_Client.SendData(iModuleID, CMD_GetGameAllData);
                // A null reply or one of one byte or less is treated as no game data.
                if (rece != null && rece.Length > 1)
                {
                    // The reply bytes are decoded as UTF-8 and deserialized from JSON.
                    GameData = CS_CommonAPI.EX_JSON.JSONDeSerializer<Online_GameDataV2>(Encoding.UTF8.GetString(rece));
                    if (GameData != null)
                    {
                        if (GameData.List_GameData != null)
                        {
                            for (int i = 0; i < GameData.List_GameData.Count; i++)
                            {
                                // A slot matches when its Tag has an ".exe" extension, compared
                                // case-insensitively, and equals a game's FullPath exactly, with
                                // case. A match swaps that slot's add button for its go-to button.
                                if (Path.GetExtension(TextBlock_FilePath1.Tag.ToString()).ToLowerInvariant() == ".exe")
                                {
                                    if (TextBlock_FilePath1.Tag.ToString() == GameData.List_GameData[i].FullPath)
                                    {
                                        Button_AddtoGameMode1.Visibility = Visibility.Collapsed;
                                        Button_GotoGameModePath1.Visibility = Visibility.Visible;
                                    }
                                }
                                if (Path.GetExtension(TextBlock_FilePath2.Tag.ToString()).ToLowerInvariant() == ".exe")
                                {
                                    if (TextBlock_FilePath2.Tag.ToString() == GameData.List_GameData[i].FullPath)
                                    {
                                        Button_AddtoGameMode2.Visibility = Visibility.Collapsed;
                                        Button_GotoGameModePath2.Visibility = Visibility.Visible;
                                    }
                                }
                                if (Path.GetExtension(TextBlock_FilePath3.Tag.ToString()).ToLowerInvariant() == ".exe")
                                {
                                    if (TextBlock_FilePath3.Tag.ToString() == GameData.List_GameData[i].FullPath)
                                    {
                                        Button_AddtoGameMode3.Visibility = Visibility.Collapsed;
                                        Button_GotoGameModePath3.Visibility = Visibility.Visible;
                                    }
                                }
                                if (Path.GetExtension(TextBlock_FilePath4.Tag.ToString()).ToLowerInvariant() == ".exe")
                                {
                                    if (TextBlock_FilePath4.Tag.ToString() == GameData.List_GameData[i].FullPath)
                                    {
                                        Button_AddtoGameMode4.Visibility = Visibility.Collapsed;
                                        Button_GotoGameModePath4.Visibility = Visibility.Visible;
                                    }
                                }
                                if (Path.GetExtension(TextBlock_FilePath5.Tag.ToString()).ToLowerInvariant() == ".exe")
                                {
                                    if (TextBlock_FilePath5.Tag.ToString() == GameData.List_GameData[i].FullPath)
                                    {
                                        Button_AddtoGameMode5.Visibility = Visibility.Collapsed;
                                        Button_GotoGameModePath5.Visibility = Visibility.Visible;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The popup opens on every path through this method, whether or not game data was
            // found.
            Canvas_POPWindow_Shortcut_Setting.Visibility = Visibility.Visible;
        }
        private void MacroKey_Path_Init(TextBlock textBlock, Image image)
        {
            // The stored path is keyed by the slot's Uid, e.g. Uid "3" reads "ShortcutPath3".
            textBlock.Tag = GetRegString(MEG_HMI_Path, "ShortcutPath" + textBlock.Uid);
            try
            {
                // For steam: and uplay: links, the display name and icon come from a per-game
                // folder under BasePath, not from the link itself.
                if (textBlock.Tag.ToString().Contains("steam:") || textBlock.Tag.ToString().Contains("uplay:"))
                {
                    DirectoryInfo dirInfo = null;
                    FileInfo[] fileInfo = null;
                    string fileName = "";
                    // Takes the text after the last '/' and removes its last four characters, e.g.
                    // "folder/Name.ext" becomes "Name". That gives the folder name under
                    // BasePath\LCD\UserApp\Games.
                    fileName = textBlock.Tag.ToString().Substring(textBlock.Tag.ToString().LastIndexOf("/") + 1);
                    fileName = fileName.Remove(fileName.Length - 4, 4);
                    dirInfo = new DirectoryInfo(BasePath + "\\LCD\\UserApp\\Games\\" + fileName);
                    fileInfo = dirInfo.GetFiles();
                    // The first file in that folder gives the display name, minus its last four
                    // characters. An empty folder throws, and the catch below handles it.
                    textBlock.Text = fileInfo[0].Name.Remove(fileInfo[0].Name.Length - 4, 4); // 取遊戲名稱
                    System.Drawing.Icon ico = System.Drawing.Icon.ExtractAssociatedIcon(BasePath + "\\LCD\\UserApp\\Games\\" + fileName + "\\" + fileInfo[0].Name);
                    // The associated icon is copied into a BitmapSource, so the Icon can be
                    // disposed right after.
                    image.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(ico.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    ico.Dispose();
                }
                else if (textBlock.Tag.ToString().Contains("epicgame"))
                {
                    // Tag is switched to the "ShortcutPathGame" value for the display name and
                    // Get_File_Icon. It is then restored, so Tag keeps the "ShortcutPath" value.
                    textBlock.Tag = GetRegString(MEG_HMI_Path, "ShortcutPathGame" + textBlock.Uid);
                    textBlock.Text = textBlock.Tag.ToString().Substring(textBlock.Tag.ToString().LastIndexOf("\\") + 1);
                    Get_File_Icon(textBlock, image);
                    textBlock.Tag = GetRegString(MEG_HMI_Path, "ShortcutPath" + textBlock.Uid);
                }
                else
                {
                    textBlock.Text = textBlock.Tag.ToString().Substring(textBlock.Tag.ToString().LastIndexOf("\\") + 1);
                    Get_File_Icon(textBlock, image);
                }
            }
            catch
            {
                // Failures are logged and not rethrown, so the add-button visibility below is
                // still set.
                DataCenter._MainWindow.WriteLog("MEG-HMI MacroKey_Path_Init Fail");
            }
            // The add button is made Visible for an ".exe" name or a steam:/uplay: link, and
            // Hidden otherwise. Hidden keeps its layout space. A Uid outside "1" to "5" changes
            // nothing.
            if ((Path.GetExtension(textBlock.Text).ToLowerInvariant() == ".exe") || (textBlock.Tag.ToString().Contains("steam:") || textBlock.Tag.ToString().Contains("uplay:")))
            {
                switch (textBlock.Uid)
                {
                    case "1":
                        Button_AddtoGameMode1.Visibility = Visibility.Visible;
                        break;
                    case "2":
                        Button_AddtoGameMode2.Visibility = Visibility.Visible;
                        break;
                    case "3":
                        Button_AddtoGameMode3.Visibility = Visibility.Visible;
                        break;
                    case "4":
                        Button_AddtoGameMode4.Visibility = Visibility.Visible;
                        break;
                    case "5":
                        Button_AddtoGameMode5.Visibility = Visibility.Visible;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (textBlock.Uid)
                {
                    case "1":
                        Button_AddtoGameMode1.Visibility = Visibility.Hidden;
                        break;
                    case "2":
                        Button_AddtoGameMode2.Visibility = Visibility.Hidden;
                        break;
                    case "3":
                        Button_AddtoGameMode3.Visibility = Visibility.Hidden;
                        break;
                    case "4":
                        Button_AddtoGameMode4.Visibility = Visibility.Hidden;
                        break;
                    case "5":
                        Button_AddtoGameMode5.Visibility = Visibility.Hidden;
                        break;
                    default:
                        break;
                }
            }
        }
        
        private void Button_SelectFile_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button is kept in tmpTextBox, and its slot is looked up by Uid minus
            // one, e.g. Uid "1" selects List_MacroKey[0].
            tmpTextBox = sender as Button;
            ChosenMacroKey = List_MacroKey[Convert.ToInt32((sender as Button).Uid) - 1];
            SetAddGameRadioButtonIsChecked();
            Canvas_AddGame_Main.Visibility = Visibility;
        }
    }
}
