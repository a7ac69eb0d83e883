/*
 * Switches the LCD editor between its hardware-monitor, GIF image, clock and weather pages. It
 * also keeps the eleven hardware-monitor metric checkboxes, their Select All box and the preview
 * picture in step. Selecting a page first stops the video and GIF preview and empties the preview
 * layers, then restores that page's saved choices from the registry under MEG_HMI_Path by
 * re-checking the matching radio button or checkboxes. The shared flag bEditCheck marks unsaved
 * edits: the metric handlers raise it, a page switch is refused while it is set and a confirmation
 * popup is shown instead, and a completed switch clears it. The metric handlers load preview
 * pictures from image files, either one full picture per metric for design index 1, 2 or 3, or a
 * composite of separate layers for any other index.
 */
using CommonAPI;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using UC;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MEG_HMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_MEG_HMI : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Runs when a main-function radio button is checked. With bInitial set and no pending
        /// edit, it shows the chosen page and reloads its saved settings. With a pending edit it
        /// only records the pressed button in SelectMenu and shows the edit-check popup. When
        /// bInitial is false and no edit is pending it does nothing.
        /// </summary>
        private void RadioButton_Mainfunction_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial && !bEditCheck)
            {
                string sTempPath = "";
                // The page is chosen by the sender's Name. A name not listed here falls to
                // default, which changes nothing but still reaches the bEditCheck reset after the
                // switch.
                switch ((sender as RadioButton).Name)
                {
                    // On this page Apply is left as it is; the metric checkbox handlers enable it
                    // once a box is checked, while the other pages enable it right away.
                    case "RadioButton_HardwareMonitor":
                        CurrentLCDPage = LCDPage.HW_Monitor;
                        Grid_HardwareMonitor.Visibility = Visibility.Visible;
                        Grid_GifImg.Visibility = Visibility.Collapsed;
                        Grid_SystemClock.Visibility = Visibility.Collapsed;
                        Grid_Weather.Visibility = Visibility.Collapsed;
                        
                        // Video playback and the GIF player are stopped and the GIF canvas emptied
                        // before the new page is shown, so nothing from the previous page keeps
                        // playing behind it.
                        LCD_Video.Stop();
                        LCD_Video.Close();
                        LCD_Video.Visibility = Visibility.Collapsed;
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();

                        // Every preview layer is emptied so pieces of an earlier hardware-monitor
                        // composite do not remain on screen; HardwareMonitor_Rect gets a
                        // transparent fill for the same reason.
                        LCD_previewV.Source = null;
                        HardwareMonitor_Rect.Fill = Brushes.Transparent;
                        HardwareMonitor_title.Source = null;
                        HardwareMonitor_1.Source = null;
                        HardwareMonitor_point.Source = null;
                        HardwareMonitor_2.Source = null;
                        HardwareMonitor_3.Source = null;
                        HardwareMonitor_4.Source = null;
                        HardwareMonitor_unit.Source = null;

                        // The stored design index is turned into text because design buttons are
                        // matched by their Uid string; a stored 2 selects the button whose Uid is
                        // "2". If none matches, no design button is re-checked.
                        string sTempHWDesignIndex = GetRegInt(MEG_HMI_Path, "CurrentHWDesignIndex").ToString();
                        foreach (RadioButton rdb in Grid_HardwareMonitor_Design.Children.OfType<RadioButton>())
                        {
                            if (rdb.Uid.Equals(sTempHWDesignIndex))
                            {
                                // Unchecking before checking forces a Checked event even when this
                                // button was already checked, so anything listening to it runs
                                // every time the page is opened.
                                rdb.IsChecked = false;
                                rdb.IsChecked = true;
                                break;
                            }
                        }

                        // HM_list holds eleven '|'-separated flags, "1" meaning checked, in the
                        // order of the assignments below; for example "1|0|1|0|0|0|0|0|0|0|1"
                        // checks CPU frequency, CPU temperature and FPS and unchecks the rest.
                        sTempPath = GetRegString(MEG_HMI_Path, "HM_list");
                        try
                        {
                            // If the stored text has fewer than eleven fields, reading a missing
                            // index throws and the empty catch ends the restore early: boxes
                            // already assigned keep their new state and the remaining ones keep
                            // whatever they had before.
                            string[] result = sTempPath.Split('|');
                            CheckBox_HardwareMonitor_CPU_Frequency.IsChecked = (result[0] == "1");
                            CheckBox_HardwareMonitor_CPU_Usage.IsChecked = (result[1] == "1");
                            CheckBox_HardwareMonitor_CPU_Temperature.IsChecked = (result[2] == "1");
                            CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked = (result[3] == "1");
                            CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked = (result[4] == "1");

                            CheckBox_HardwareMonitor_GPU_Clock.IsChecked = (result[5] == "1");
                            CheckBox_HardwareMonitor_GPU_Usage.IsChecked = (result[6] == "1");
                            CheckBox_HardwareMonitor_GPU_Temerature.IsChecked = (result[7] == "1");
                            CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked = (result[8] == "1");

                            WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked = (result[9] == "1");
                            WrapPanel_HardwareMonitor_More_FPS.IsChecked = (result[10] == "1");
                        }
                        catch
                        {

                        }
                        break;
                    case "RadioButton_GifImage":
                        Button_Apply.IsEnabled = true;
                        CurrentLCDPage = LCDPage.GifImg;
                        Grid_HardwareMonitor.Visibility = Visibility.Collapsed;
                        Grid_SystemClock.Visibility = Visibility.Collapsed;
                        Grid_Weather.Visibility = Visibility.Collapsed;

                        LCD_Video.Stop();
                        LCD_Video.Close();
                        LCD_Video.Visibility = Visibility.Collapsed;
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();

                        LCD_previewV.Source = null;
                        HardwareMonitor_Rect.Fill = Brushes.Transparent;
                        HardwareMonitor_title.Source = null;
                        HardwareMonitor_1.Source = null;
                        HardwareMonitor_point.Source = null;
                        HardwareMonitor_2.Source = null;
                        HardwareMonitor_3.Source = null;
                        HardwareMonitor_4.Source = null;
                        HardwareMonitor_unit.Source = null;
                        // A value of -1 is treated as no saved frame and replaced by 1; any other
                        // value is kept here and checked against the frame list in the queued
                        // callback.
                        int iTempGif = GetRegInt(MEG_HMI_Path, "CurrentGifIndex");
                        if (iTempGif == -1)
                        {
                            CurrentGifIndex = 1;
                        }
                        else
                        {
                            CurrentGifIndex = iTempGif;
                        }
                        // BeginInvoke queues this work, so it runs after this handler returns and
                        // after the reset below the switch has cleared bEditCheck. Both branches
                        // below clear it again once the frame has been re-checked.
                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // The GIF grid is made visible only inside this queued callback,
                                // together with the frame re-check.
                                Grid_GifImg.Visibility = Visibility.Visible;

                                // Index 0 and any index at or past the number of children fall
                                // back to 1; for example with five children a stored 0 or 5 both
                                // select child 1, so child 0 is never selected from here.
                                if (CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgV.Children.Count)
                                {
                                    (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                    (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    bEditCheck = false;
                                }
                                else
                                {
                                    // The fallback is written back to CurrentGifIndex so the field
                                    // matches the frame that is actually re-checked.
                                    CurrentGifIndex = 1;
                                    (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                    (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    bEditCheck = false;
                                }
                            }));

                        });

                        break;
                    case "RadioButton_Clock":
                        CurrentLCDPage = LCDPage.Clock;
                        Button_Apply.IsEnabled = true;
                        Grid_HardwareMonitor.Visibility = Visibility.Collapsed;
                        Grid_GifImg.Visibility = Visibility.Collapsed;
                        Grid_SystemClock.Visibility = Visibility.Visible;
                        Grid_Weather.Visibility = Visibility.Collapsed;

                        LCD_Video.Stop();
                        LCD_Video.Close();
                        LCD_Video.Visibility = Visibility.Collapsed;

                        LCD_previewV.Source = null;
                        HardwareMonitor_Rect.Fill = Brushes.Transparent;
                        HardwareMonitor_title.Source = null;
                        HardwareMonitor_1.Source = null;
                        HardwareMonitor_point.Source = null;
                        HardwareMonitor_2.Source = null;
                        HardwareMonitor_3.Source = null;
                        HardwareMonitor_4.Source = null;
                        HardwareMonitor_unit.Source = null;

                        // Same rule as the GIF index: -1 becomes clock type 1, and the resulting
                        // type is matched as text against each clock radio button's Uid below.
                        int iTempClockType = GetRegInt(MEG_HMI_Path, "ClockType");
                        if (iTempClockType == -1)
                        {
                            CurrentClockType = 1;
                        }
                        else
                        {
                            CurrentClockType = iTempClockType;
                        }
                        foreach (RadioButton rdb in WrapPanel_SystemClock_RadioButtons.Children.OfType<RadioButton>())
                        {
                            if (rdb.Uid.Equals(CurrentClockType.ToString()))
                            {
                                // Toggling off then on raises the Checked event even if this clock
                                // type was already selected. When no Uid matches, no clock button
                                // is touched.
                                rdb.IsChecked = false;
                                rdb.IsChecked = true;
                                break;
                            }
                        }
                        break;
                    case "RadioButton_Weather":
                        CurrentLCDPage = LCDPage.Weather;
                        Button_Apply.IsEnabled = true;
                        Grid_HardwareMonitor.Visibility = Visibility.Collapsed;
                        Grid_GifImg.Visibility = Visibility.Collapsed;
                        Grid_SystemClock.Visibility = Visibility.Collapsed;
                        Grid_Weather.Visibility = Visibility.Visible;

                        LCD_Video.Stop();
                        LCD_Video.Close();
                        LCD_Video.Visibility = Visibility.Collapsed;
                        HardwareMonitor_Rect.Fill = Brushes.Transparent;
                        HardwareMonitor_title.Source = null;
                        HardwareMonitor_1.Source = null;
                        HardwareMonitor_point.Source = null;
                        HardwareMonitor_2.Source = null;
                        HardwareMonitor_3.Source = null;
                        HardwareMonitor_4.Source = null;
                        HardwareMonitor_unit.Source = null;

                        // WeatherSwitch is stored as text. A missing or empty value and the exact
                        // text "False" both turn the weather toggle off; any other text, such as
                        // "True", turns it on. bWeatherSwitch is therefore true when weather is
                        // off.
                        string sWSflag = GetRegString(MEG_HMI_Path, "WeatherSwitch");
                        bool bWeatherSwitch = false;
                        if (string.IsNullOrEmpty(sWSflag))
                        {
                            bWeatherSwitch = true;
                        }
                        else
                        {
                            bWeatherSwitch = sWSflag == "False";
                        }
                        if (bWeatherSwitch)
                            ToggleButton_Weather.IsChecked = false;
                        else
                            ToggleButton_Weather.IsChecked = true;

                        // The on branch shows the weather layout and starts its animation. The off
                        // branch calls ToggleButton_Weather_Unchecked directly, so the off-state
                        // code runs whether or not the assignment above changed the toggle;
                        // assigning false to a toggle that is already unchecked raises no
                        // Unchecked event.
                        if (ToggleButton_Weather.IsChecked == true)
                        {
                            Image_Weather_Location.Visibility = Visibility.Visible;
                            Grid_WeatherOn.Visibility = Visibility.Visible;
                            Grid_WeatherOff.Visibility = Visibility.Collapsed;
                            bUpdateWeather = true;
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            LCD_previewV.Source = null;
                            // After the player is stopped and its canvas cleared, a worker thread
                            // sleeps 100 ms. A new CGIFParse is then created on the UI thread,
                            // pointed at the weather GIF under ImagePath\Live Weather and started,
                            // replacing the stopped instance in _CGIFParseV.
                            Task.Factory.StartNew(() =>
                            {
                                Thread.Sleep(100);
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    _CGIFParseV = new CGIFParse();
                                    _CGIFParseV.SetGIFAnimation(Path.Combine(ImagePath + "\\Live Weather", @"weather_s_01.gif"), Canvas_CGIFParseV, false, true, 10);
                                    _CGIFParseV.Start();
                                }));

                            });
                        }
                        else
                            ToggleButton_Weather_Unchecked(null, null);
                        break;
                    default:
                        break;
                }
                // Restoring controls above can raise change handlers that set bEditCheck, such as
                // the metric checkbox handlers, so it is cleared last to make the freshly loaded
                // settings count as unedited.
                bEditCheck = false;
            }
            else if (bEditCheck)
            {
                // A pending edit blocks the switch: the requested button name is kept in
                // SelectMenu for the popup's handling, and the page shown stays as it was even
                // though the radio button itself is already checked when this event fires.
                SelectMenu = (sender as RadioButton).Name;
                Canvas_POPWindow_EditCheckAlarm.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Checks all eleven metric boxes and marks the settings as edited. Each assignment that
        /// changes a box raises that box's Checked event.
        /// </summary>
        private void CheckBox_HardwareMonitor_SelectAll_Checked(object sender, RoutedEventArgs e)
        {
            bEditCheck = true;
            CheckBox_HardwareMonitor_CPU_Frequency.IsChecked = true;
            CheckBox_HardwareMonitor_CPU_Usage.IsChecked = true;
            CheckBox_HardwareMonitor_CPU_Temperature.IsChecked = true;
            CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked = true;
            CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked = true;

            CheckBox_HardwareMonitor_GPU_Clock.IsChecked = true;
            CheckBox_HardwareMonitor_GPU_Usage.IsChecked = true;
            CheckBox_HardwareMonitor_GPU_Temerature.IsChecked = true;
            CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked = true;

            WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked = true;
            WrapPanel_HardwareMonitor_More_FPS.IsChecked = true;
        }

        /// <summary>
        /// Marks the settings as edited. What happens to the eleven metric boxes depends on whether
        /// the uncheck came from a single metric box, as described below.
        /// </summary>
        private void CheckBox_HardwareMonitor_SelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            bEditCheck = true;
            // bSelectAll is set in HWMonitor_Performance_UnChecked when a single box is unchecked while Select All is on.
            // The flag makes this handler clear only Select All and leave the other boxes checked.
            // It is then reset so a later direct uncheck clears them all.
            if (bSelectAll)
            {
                bSelectAll = false;
            }
            else
            {
                // Each assignment that changes a box raises its Unchecked event. Because Select
                // All is already false at that point, HWMonitor_Performance_UnChecked leaves
                // bSelectAll alone, and when the last box is cleared it finds none checked and
                // disables Apply.
                CheckBox_HardwareMonitor_CPU_Frequency.IsChecked = false;
                CheckBox_HardwareMonitor_CPU_Usage.IsChecked = false;
                CheckBox_HardwareMonitor_CPU_Temperature.IsChecked = false;
                CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked = false;
                CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked = false;

                CheckBox_HardwareMonitor_GPU_Clock.IsChecked = false;
                CheckBox_HardwareMonitor_GPU_Usage.IsChecked = false;
                CheckBox_HardwareMonitor_GPU_Temerature.IsChecked = false;
                CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked = false;

                WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked = false;
                WrapPanel_HardwareMonitor_More_FPS.IsChecked = false;
            }
        }

        /// <summary>
        /// Runs when one metric box is checked. It marks the settings as edited, enables Apply,
        /// works out which metric the box stands for and replaces the preview with that metric's
        /// picture for the current design, then checks Select All once all eleven boxes are on. The
        /// preview shows the box checked most recently, not every checked metric.
        /// </summary>
        private void HWMonitor_Performance_Checked(object sender, RoutedEventArgs e)
        {
            bEditCheck = true;
            Button_Apply.IsEnabled = true;
            string sTempName = "";
            int iType = 1; //1=CPU_Freq,2=CPU_Usage,3=CPU_Temp,4=CPU_Fan,5=CPU_Pump1,6=GPU_Clk,7=GPU_Usage,8=GPU_Temp,9=GPU_Fan,10=System_RAM_Clk,11=Video_FPS

            FileStream fs = null;
            // All preview layers are emptied first, so layers the chosen design does not use stay
            // blank; for design index 1 to 3 only LCD_previewV is filled again.
            LCD_previewV.Source = null;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_point.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;

            BitmapImage bi3 = new BitmapImage();

            sTempName = (sender as CheckBox).Name;
            // The metric number comes from a substring of the box's Name, tested in this order; a
            // name matching none of them is treated as metric 1. The number feeds every file name
            // built below.
            if (sTempName.Contains("CPU_Frequency")) iType = 1;
            else if (sTempName.Contains("CPU_Usage")) iType = 2;
            else if (sTempName.Contains("CPU_Temperature")) iType = 3;
            else if (sTempName.Contains("CPU_CPUFan")) iType = 4;
            else if (sTempName.Contains("CPU_PumpFan1")) iType = 5;
            else if (sTempName.Contains("GPU_Clock")) iType = 6;
            else if (sTempName.Contains("GPU_Usage")) iType = 7;
            else if (sTempName.Contains("GPU_Temerature")) iType = 8;
            else if (sTempName.Contains("GPU_GPUFan")) iType = 9;
            else if (sTempName.Contains("More_SystemMemoryFrequency")) iType = 10;
            else if (sTempName.Contains("More_FPS")) iType = 11;
            else iType = 1;

            // Design index 1, 2 and 3 each load one ready-made picture per metric from their own
            // folder under ImagePath. Any other index builds the preview from separate layers
            // under BasePath.
            switch (CurrentHWDesignIndex)
            {
                case 1: //style3
                    {
                        // Example: design 1 with the CPU usage box (metric 2) loads Hardware
                        // Monitor\style3\mb_hwmonitor_style3_2.png. FileMode.Open throws when the
                        // file is absent, and nothing in this handler catches it.
                        fs = new FileStream(ImagePath + @"\Hardware Monitor\style3\mb_hwmonitor_style3_" + iType + ".png", FileMode.Open, FileAccess.Read);
                        bi3 = new BitmapImage();
                        bi3.BeginInit();
                        // OnLoad makes EndInit read and decode the whole image at once, which is
                        // what lets the stream be closed right after without losing the displayed
                        // bitmap or keeping the file open.
                        bi3.CacheOption = BitmapCacheOption.OnLoad;
                        bi3.StreamSource = fs;
                        bi3.EndInit();
                        LCD_previewV.Source = bi3;
                        fs.Close();

                    }
                    break;
                case 2: //style1
                    {
                        // Design 2 reads from the style1 folder; for example GPU temperature
                        // (metric 8) loads mb_hwmonitor_style1_8.png.
                        fs = new FileStream(ImagePath + @"\Hardware Monitor\style1\mb_hwmonitor_style1_" + iType + ".png", FileMode.Open, FileAccess.Read);
                        bi3 = new BitmapImage();
                        bi3.BeginInit();
                        bi3.CacheOption = BitmapCacheOption.OnLoad;
                        bi3.StreamSource = fs;
                        bi3.EndInit();
                        LCD_previewV.Source = bi3;
                        fs.Close();
                    }
                    break;
                case 3: //style2
                    {

                        // Design 3 reads from the style2 folder with the same metric-number
                        // suffix.
                        fs = new FileStream(ImagePath + @"\Hardware Monitor\style2\mb_hwmonitor_style2_" + iType + ".png", FileMode.Open, FileAccess.Read);
                        bi3 = new BitmapImage();
                        bi3.BeginInit();
                        bi3.CacheOption = BitmapCacheOption.OnLoad;
                        bi3.StreamSource = fs;
                        bi3.EndInit();
                        LCD_previewV.Source = bi3;
                        fs.Close();
                    }
                    break;
                default:
                    {
                        // The composite has four layers: a unit picture chosen by metric group, a
                        // title picture, a number picture from the number\0 folder in
                        // HardwareMonitor_1 and a background in LCD_previewV.
                        // HardwareMonitor_point and HardwareMonitor_2 to _4 stay empty.
                        switch (iType)
                        {
                            //unit
                            case 1:
                                // Metrics share unit pictures by group: 1 uses the LM folder, 2
                                // and 7 PERCENT, 3 and 8 C, 4, 5 and 9 RPM, 6 and 10 V, and 11
                                // FPS.
                                fs = new FileStream(BasePath + @"\LCD\HWMonitor\unit\LM\M0-S1-O-R045.png", FileMode.Open, FileAccess.Read);
                                bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.StreamSource = fs;
                                bi3.EndInit();
                                HardwareMonitor_unit.Source = bi3;
                                fs.Close();
                                break;
                            case 2:
                            case 7:
                                fs = new FileStream(BasePath + @"\LCD\HWMonitor\unit\PERCENT\M0-S1-O-R046.png", FileMode.Open, FileAccess.Read);
                                bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.StreamSource = fs;
                                bi3.EndInit();
                                HardwareMonitor_unit.Source = bi3;
                                fs.Close();
                                break;
                            case 3:
                            case 8:
                                fs = new FileStream(BasePath + @"\LCD\HWMonitor\unit\C\M0-S1-O-R041.png", FileMode.Open, FileAccess.Read);
                                bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.StreamSource = fs;
                                bi3.EndInit();
                                HardwareMonitor_unit.Source = bi3;
                                fs.Close();
                                break;
                            case 4:
                            case 5:
                            case 9:
                                fs = new FileStream(BasePath + @"\LCD\HWMonitor\unit\RPM\M0-S1-O-R044.png", FileMode.Open, FileAccess.Read);
                                bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.StreamSource = fs;
                                bi3.EndInit();
                                HardwareMonitor_unit.Source = bi3;
                                fs.Close();
                                break;
                            case 6:
                            case 10:
                                fs = new FileStream(BasePath + @"\LCD\HWMonitor\unit\V\M0-S1-O-R043.png", FileMode.Open, FileAccess.Read);
                                bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.StreamSource = fs;
                                bi3.EndInit();
                                HardwareMonitor_unit.Source = bi3;
                                fs.Close();
                                break;
                            case 11:
                                fs = new FileStream(BasePath + @"\LCD\HWMonitor\unit\FPS\M0-S1-O-R042.png", FileMode.Open, FileAccess.Read);
                                bi3 = new BitmapImage();
                                bi3.BeginInit();
                                bi3.CacheOption = BitmapCacheOption.OnLoad;
                                bi3.StreamSource = fs;
                                bi3.EndInit();
                                HardwareMonitor_unit.Source = bi3;
                                fs.Close();
                                break;
                        }

                        //title
                        fs = new FileStream(BasePath + @"\LCD\HWMonitor\title\" + (iType - 1).ToString() + "\\M0-S1-O-R0" + (iType + 10).ToString() + ".png", FileMode.Open, FileAccess.Read);
                        // The title path just above comes from the metric number: folder iType - 1
                        // and file M0-S1-O-R0 followed by iType + 10. For example metric 3 gives
                        // title\2\M0-S1-O-R013.png and metric 11 gives title\10\M0-S1-O-R021.png.
                        bi3 = new BitmapImage();
                        bi3.BeginInit();
                        bi3.CacheOption = BitmapCacheOption.OnLoad;
                        bi3.StreamSource = fs;
                        bi3.EndInit();
                        HardwareMonitor_title.Source = bi3;
                        fs.Close();

                        //number
                        fs = new FileStream(BasePath + @"\LCD\HWMonitor\number\0\M0-S1-O-R000.png", FileMode.Open, FileAccess.Read);
                        // The number layer loads the same file for every metric.
                        bi3 = new BitmapImage();
                        bi3.BeginInit();
                        bi3.CacheOption = BitmapCacheOption.OnLoad;
                        bi3.StreamSource = fs;
                        bi3.EndInit();
                        HardwareMonitor_1.Source = bi3;
                        fs.Close();

                        //bg
                        fs = new FileStream(BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R6.png", FileMode.Open, FileAccess.Read);
                        // The background is the same for every metric and goes into LCD_previewV,
                        // the layer that designs 1 to 3 fill with their full picture.
                        bi3 = new BitmapImage();
                        bi3.BeginInit();
                        bi3.CacheOption = BitmapCacheOption.OnLoad;
                        bi3.StreamSource = fs;
                        bi3.EndInit();
                        LCD_previewV.Source = bi3;
                        fs.Close();
                        break;
                    }
            }

            // When this check leaves all eleven boxes on, Select All is checked to match. If it
            // was off, its Checked handler then sets every box to true, which changes nothing
            // because all of them already are.
            if (CheckBox_HardwareMonitor_CPU_Frequency.IsChecked == true &&
                CheckBox_HardwareMonitor_CPU_Usage.IsChecked == true &&
                CheckBox_HardwareMonitor_CPU_Temperature.IsChecked == true &&
                CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked == true &&
                CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked == true &&

                CheckBox_HardwareMonitor_GPU_Clock.IsChecked == true &&
                CheckBox_HardwareMonitor_GPU_Usage.IsChecked == true &&
                CheckBox_HardwareMonitor_GPU_Temerature.IsChecked == true &&
                CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked == true &&
                WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked == true &&
                WrapPanel_HardwareMonitor_More_FPS.IsChecked == true
                )
                CheckBox_HardwareMonitor_SelectAll.IsChecked = true;
        }

        /// <summary>
        /// Runs when one metric box is unchecked and marks the settings as edited. It disables
        /// Apply when no box is left checked. Otherwise it keeps Apply enabled, first turning
        /// Select All off if it was on.
        /// </summary>
        private void HWMonitor_Performance_UnChecked(object sender, RoutedEventArgs e)
        {
            bEditCheck = true;
            // Example: with only FPS checked, unchecking FPS makes all eleven tests true, so Apply
            // is disabled and there is nothing left to apply.
            if (CheckBox_HardwareMonitor_CPU_Frequency.IsChecked == false &&
                CheckBox_HardwareMonitor_CPU_Usage.IsChecked == false &&
                CheckBox_HardwareMonitor_CPU_Temperature.IsChecked == false &&
                CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked == false &&
                CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked == false &&

                CheckBox_HardwareMonitor_GPU_Clock.IsChecked == false &&
                CheckBox_HardwareMonitor_GPU_Usage.IsChecked == false &&
                CheckBox_HardwareMonitor_GPU_Temerature.IsChecked == false &&
                CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked == false &&
                WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked == false &&
                WrapPanel_HardwareMonitor_More_FPS.IsChecked == false
                )
            {
                Button_Apply.IsEnabled = false;
            }
            else
            {
                // bSelectAll is raised before Select All is unchecked so that
                // CheckBox_HardwareMonitor_SelectAll_Unchecked only resets the flag instead of
                // clearing the boxes still checked. Example: all eleven on, the GPU fan box is
                // unchecked; ten stay on and Select All goes off.
                if (CheckBox_HardwareMonitor_SelectAll.IsChecked == true)
                {
                    bSelectAll = true;
                    CheckBox_HardwareMonitor_SelectAll.IsChecked = false;
                }
                Button_Apply.IsEnabled = true;
            }
        }
    }
}
