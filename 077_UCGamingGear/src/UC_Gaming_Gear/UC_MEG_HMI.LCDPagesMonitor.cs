/*
 * Runs the LCD page tabs of the MEG HMI control: choosing a main radio button shows one of four
 * panels (hardware monitor, GIF/image, clock, weather), stops the video and GIF players and clears
 * the hardware-monitor preview layers, then restores the selections saved in the registry. The
 * hardware-monitor checkbox handlers rebuild the preview from PNG files chosen by the checked item
 * and the current design index. They also keep the Select All box in step with the eleven item
 * boxes. A shared bEditCheck flag marks unsaved edits, so a later tab change opens the edit-check
 * pop-up instead of switching, and a bSelectAll flag lets an item's uncheck clear Select All
 * without clearing every other item.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;

namespace UC_Gaming_Gear
{
    public partial class UC_MEG_HMI : System.Windows.Controls.UserControl
    {
        //-----------20230103,HW Monitor、Clock功能TAB切換-----------

        // HW Monitor、Clock功能TAB切換
        private void RadioButton_Mainfunction_Checked(object sender, RoutedEventArgs e)
        {
            // Switching runs only after bInitial is set and while no edit is pending; with a
            // pending edit the else branch below records the requested tab and shows the
            // confirmation pop-up instead.
            if (bInitial == true && bEditCheck == false)
            {
                // The sender's control Name, not its content or Tag, picks the page, so renaming a
                // radio button in XAML silently makes it fall into the default case.
                string tag = (sender as RadioButton).Name;
                switch (tag)
                {
                    case "RadioButton_HardwareMonitor":
                        // CurrentLCDPage is set first so code reacting to the restored selections
                        // below sees the new page.
                        CurrentLCDPage = LCDPage.HW_Monitor;
                        Grid_HardwareMonitor.Visibility = Visibility.Visible;
                        Grid_GifImg.Visibility = Visibility.Collapsed;
                        Grid_SystemClock.Visibility = Visibility.Collapsed;
                        Grid_Weather.Visibility = Visibility.Collapsed;

                        // Each page first stops and closes the video preview and hides it; without
                        // this a playing video would keep running under the new panel.
                        LCD_Video.Stop();
                        LCD_Video.Close();
                        LCD_Video.Visibility = Visibility.Collapsed;

                        // The GIF player is stopped and its canvas emptied, and every
                        // hardware-monitor image layer is cleared, so no layer from the previous
                        // page shows through.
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

                        //設定上次選擇Design Index
                        int iHWD = GetRegInt(MEG_HMI_Path, "CurrentHWDesignIndex");
                        // Design radio buttons are matched by Uid against the saved index; if none
                        // matches, no design is re-selected.
                        string keyHWD = iHWD.ToString();
                        foreach (RadioButton rdb in Grid_HardwareMonitor_Design.Children.OfType<RadioButton>())
                        {
                            if (rdb.Uid.Equals(keyHWD))
                            {
                                // Setting IsChecked to false then true forces a real change, so
                                // the Checked handler runs and redraws the design even if this
                                // button was already checked.
                                rdb.IsChecked = false;
                                rdb.IsChecked = true;
                                break;
                            }
                        }

                        //還原上次勾選的項目
                        string hmList = GetRegString(MEG_HMI_Path, "HM_list");
                        // bFWver chooses between two checkbox sets: the _new set reads eighteen
                        // '|'-separated fields, the other reads eleven, and each field is checked
                        // only when it is exactly "1".
                        if (bFWver)
                        {
                            try
                            {
                                // A null HM_list or one with too few fields throws inside this
                                // try; the empty catch stops there, so boxes set before the
                                // failure keep their new value and later ones, including the
                                // multi-info toggle, stay as they were. Example: "1|0|1" sets the
                                // first three boxes, then index 3 throws.
                                string[] hmItems = hmList.Split('|');
                                CheckBox_HardwareMonitor_CPU_Frequency_new.IsChecked = hmItems[0] == "1";
                                CheckBox_HardwareMonitor_CPU_Usage_new.IsChecked = hmItems[1] == "1";
                                CheckBox_HardwareMonitor_CPU_Temperature_new.IsChecked = hmItems[2] == "1";
                                CheckBox_HardwareMonitor_CPU_CPUFan_new.IsChecked = hmItems[3] == "1";
                                CheckBox_HardwareMonitor_CPU_CPUFanP_new.IsChecked = hmItems[4] == "1";
                                CheckBox_HardwareMonitor_CPU_PumpFan1_new.IsChecked = hmItems[5] == "1";
                                WrapPanel_HardwareMonitor_MOS_Temerature_new.IsChecked = hmItems[6] == "1";
                                CheckBox_HardwareMonitor_GPU_Clock_new.IsChecked = hmItems[7] == "1";
                                CheckBox_HardwareMonitor_GPU_Usage_new.IsChecked = hmItems[8] == "1";
                                CheckBox_HardwareMonitor_GPU_Temerature_new.IsChecked = hmItems[9] == "1";
                                CheckBox_HardwareMonitor_GPU_GPUFan_new.IsChecked = hmItems[10] == "1";
                                CheckBox_HardwareMonitor_GPU_GPUFanP_new.IsChecked = hmItems[11] == "1";
                                WrapPanel_HardwareMonitor_More_SystemMemoryFrequency_new.IsChecked = hmItems[12] == "1";
                                WrapPanel_HardwareMonitor_More_FPS_new.IsChecked = hmItems[13] == "1";
                                WrapPanel_HardwareMonitor_SystemFan_new.IsChecked = hmItems[14] == "1";
                                WrapPanel_HardwareMonitor_SystemFanP_new.IsChecked = hmItems[15] == "1";
                                WrapPanel_HardwareMonitor_Upload_new.IsChecked = hmItems[16] == "1";
                                WrapPanel_HardwareMonitor_Download_new.IsChecked = hmItems[17] == "1";

                                // Only the exact string "True" turns the multi-info toggle on; any
                                // other value, including an empty one, turns it off.
                                string multiInfo = GetRegString(MEG_HMI_Path, "HM_Multi");
                                if (multiInfo == "True")
                                {
                                    ToggleButton_Multi_info.IsChecked = true;
                                }
                                else
                                {
                                    ToggleButton_Multi_info.IsChecked = false;
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            try
                            {
                                // Legacy layout with eleven fields; the same partial-restore
                                // behaviour on a short or null list applies through the empty
                                // catch.
                                string[] hmItems = hmList.Split('|');
                                CheckBox_HardwareMonitor_CPU_Frequency.IsChecked = hmItems[0] == "1";
                                CheckBox_HardwareMonitor_CPU_Usage.IsChecked = hmItems[1] == "1";
                                CheckBox_HardwareMonitor_CPU_Temperature.IsChecked = hmItems[2] == "1";
                                CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked = hmItems[3] == "1";
                                CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked = hmItems[4] == "1";
                                CheckBox_HardwareMonitor_GPU_Clock.IsChecked = hmItems[5] == "1";
                                CheckBox_HardwareMonitor_GPU_Usage.IsChecked = hmItems[6] == "1";
                                CheckBox_HardwareMonitor_GPU_Temerature.IsChecked = hmItems[7] == "1";
                                CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked = hmItems[8] == "1";
                                WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked = hmItems[9] == "1";
                                WrapPanel_HardwareMonitor_More_FPS.IsChecked = hmItems[10] == "1";
                            }
                            catch
                            {
                            }
                        }
                        // bEditCheck, which the restored checkbox handlers may have set, is
                        // cleared after the switch below.
                        break;
                    case "RadioButton_GifImage":
                        // Apply is enabled straight away on this page, unlike the hardware-monitor
                        // page, where the checkbox handlers decide it.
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

                        //如果沒有上次結果則預設勾選init==1的Material // 設定上次選擇Design Index
                        int iGifIdx = GetRegInt(MEG_HMI_Path, "CurrentGifIndex");
                        // A saved index of -1 is treated as no earlier choice and falls back to
                        // index 1.
                        if (iGifIdx == -1)
                        {
                            CurrentGifIndex = 1;
                        }
                        else
                        {
                            CurrentGifIndex = iGifIdx;
                        }
                        // The grid is shown and the saved item re-selected in a later dispatcher
                        // pass, queued from a worker task, so it runs after this handler returns
                        // and after bEditCheck is cleared below; that is why the deferred code
                        // clears bEditCheck again itself.
                        Task.Factory.StartNew(() =>
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Grid_GifImg.Visibility = Visibility.Visible;
                                // Index 0 of WrapPanelImgV is never selected here, and an index at
                                // or past the child count is replaced by 1. Example: saved index 7
                                // with 5 children falls back to child 1.
                                if (CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgV.Children.Count)
                                {
                                    (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                    (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    bEditCheck = false;
                                }
                                else
                                {
                                    // The fallback assumes WrapPanelImgV has at least two children
                                    // and that each is a UserControl_ImageVideoV; the
                                    // false-then-true toggle forces the frame's Checked handler to
                                    // run.
                                    CurrentGifIndex = 1;
                                    (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                    (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    bEditCheck = false;
                                }
                            }));
                        });
                        break;
                    case "RadioButton_Clock":
                        // The clock page does not stop the GIF player or clear its canvas; only
                        // the video and the hardware-monitor layers are reset.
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

                        //如果沒有上次結果則預設勾選
                        int iClockType = GetRegInt(MEG_HMI_Path, "ClockType");
                        // As with the GIF index, -1 from the registry means no saved clock type
                        // and defaults to type 1.
                        if (iClockType == -1)
                        {
                            CurrentClockType = 1;
                        }
                        else
                        {
                            CurrentClockType = iClockType;
                        }
                        //設定上次選擇Design Index
                        foreach (RadioButton rdb in WrapPanel_SystemClock_RadioButtons.Children.OfType<RadioButton>())
                        {
                            // Clock radio buttons are matched by Uid to the type number, and
                            // toggled false then true so their Checked handler re-applies the
                            // clock style.
                            if (rdb.Uid.Equals(CurrentClockType.ToString()))
                            {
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
                        //重新設定checkbox
                        string LiveWeatherChecked = GetRegString(MEG_HMI_Path, "WeatherSwitch");
                        // The weather toggle is on only when the saved value is present and not
                        // exactly "False"; any other text, such as "True" or "1", counts as on.
                        if (string.IsNullOrEmpty(LiveWeatherChecked) || LiveWeatherChecked == "False")
                        {
                            ToggleButton_Weather.IsChecked = false;
                        }
                        else
                        {
                            ToggleButton_Weather.IsChecked = true;
                        }

                        if (ToggleButton_Weather.IsChecked == true)
                        {
                            Image_Weather_Location.Visibility = Visibility.Visible;
                            Grid_WeatherOn.Visibility = Visibility.Visible;
                            Grid_WeatherOff.Visibility = Visibility.Collapsed;

                            // bUpdateWeather is raised only when the weather display is on; it is
                            // not cleared in this branch.
                            bUpdateWeather = true;

                            // The old GIF player is stopped and its canvas cleared before a new
                            // one is created, so two players never draw onto the same canvas.
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            LCD_previewV.Source = null;

                            // After a 100 ms pause on a worker thread, a fresh CGIFParse is built
                            // and started on the UI thread with the first live-weather GIF from
                            // ImagePath.
                            Task.Factory.StartNew(() =>
                            {
                                Thread.Sleep(100);
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    _CGIFParseV = new CGIFParse();
                                    _CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(ImagePath + "\\Live Weather", "weather_s_01.gif"), this.Canvas_CGIFParseV, false, true, 10);
                                    _CGIFParseV.Start();
                                }));
                            });
                        }
                        else
                        {
                            // With weather off, the toggle's own Unchecked handler is called
                            // directly with null arguments, so that handler must not use sender or
                            // e.
                            ToggleButton_Weather_Unchecked(null, null);
                        }
                        break;
                    default: break;
                }
                // Clears the edit flag that restored checkboxes may have set through their
                // handlers, so the page just loaded does not count as edited.
                bEditCheck = false;
            }
            else
            {
                // A tab press while edits are pending only stores the requested tab name in
                // SelectMenu and opens the confirmation pop-up; the tab is not switched here.
                if (bEditCheck == true)
                {
                    SelectMenu = (sender as RadioButton).Name;
                    Canvas_POPWindow_EditCheckAlarm.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Marks the page edited and checks all eleven legacy item boxes; it does not touch the
        /// _new boxes.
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
        /// Marks the page edited; when bSelectAll was set by an item being unchecked, it only
        /// resets the flag so the other items keep their state, otherwise it clears all eleven
        /// legacy items.
        /// </summary>
        private void CheckBox_HardwareMonitor_SelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            bEditCheck = true;

            // bSelectAll is a one-shot flag: it is consumed here and set again only by
            // HWMonitor_Performance_UnChecked.
            if (bSelectAll)
            {
                bSelectAll = false;
            }
            else
            {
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

        // 載入checkbox後的勾選功能圖
        private void HWMonitor_Performance_Checked(object sender, RoutedEventArgs e)
        {
            // Any item change counts as an edit and enables Apply, since at least one item is now
            // checked.
            bEditCheck = true;
            Button_Apply.IsEnabled = true;
            string tag = "";
            // k is the item number 1 to 11 used in the image file names; a name that matches none
            // of the patterns keeps 1.
            int k = 1;
            tag = (sender as CheckBox).Name;
            {
                // Tests run in order and the first substring found wins, so a name holding two
                // patterns takes the earlier number. Example: a box named with "GPU_Temerature"
                // gives k = 8.
                if (tag.Contains("CPU_Frequency"))
                    k = 1;
                else if (tag.Contains("CPU_Usage"))
                    k = 2;
                else if (tag.Contains("CPU_Temperature"))
                    k = 3;
                else if (tag.Contains("CPU_CPUFan"))
                    k = 4;
                else if (tag.Contains("CPU_PumpFan1"))
                    k = 5;
                else if (tag.Contains("GPU_Clock"))
                    k = 6;
                else if (tag.Contains("GPU_Usage"))
                    k = 7;
                else if (tag.Contains("GPU_Temerature"))
                    k = 8;
                else if (tag.Contains("GPU_GPUFan"))
                    k = 9;
                else if (tag.Contains("More_SystemMemoryFrequency"))
                    k = 10;
                else if (tag.Contains("More_FPS"))
                    k = 11;
                else k = 1;
            }

            //LCD圖片重置
            FileStream fs = null;
            // All preview layers are cleared first, so a layer the chosen design does not load
            // stays empty rather than showing the last item.
            LCD_previewV.Source = null;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_point.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;
            // Each load below uses OnLoad caching, so the whole PNG is decoded at EndInit and the
            // file stream can be closed immediately without breaking the image.
            BitmapImage bitmap = new BitmapImage();

            // Design indexes 1, 2 and 3 each show one ready-made picture per item, from style3,
            // style1 and style2 in that order; any other index builds the preview from separate
            // unit, title, number and background layers.
            switch (CurrentHWDesignIndex)
            {
                // Example: design 1 with k = 3 loads mb_hwmonitor_style3_3.png from the Hardware
                // Monitor\style3 folder of ImagePath into the background layer.
                case 1:
                    //為了輸入樣式(material)
                    fs = new FileStream(ImagePath + "\\Hardware Monitor\\style3\\mb_hwmonitor_style3_" + k.ToString() + ".png", FileMode.Open, FileAccess.Read);
                    bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = fs;
                    bitmap.EndInit();
                    LCD_previewV.Source = bitmap;
                    fs.Close();
                    break;
                case 2:
                    fs = new FileStream(ImagePath + "\\Hardware Monitor\\style1\\mb_hwmonitor_style1_" + k.ToString() + ".png", FileMode.Open, FileAccess.Read);
                    bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = fs;
                    bitmap.EndInit();
                    LCD_previewV.Source = bitmap;
                    fs.Close();
                    break;
                case 3:
                    fs = new FileStream(ImagePath + "\\Hardware Monitor\\style2\\mb_hwmonitor_style2_" + k.ToString() + ".png", FileMode.Open, FileAccess.Read);
                    bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = fs;
                    bitmap.EndInit();
                    LCD_previewV.Source = bitmap;
                    fs.Close();
                    break;
                // Layered preview: files come from BasePath, not ImagePath, and the unit image
                // depends on which group k falls in.
                default:
                    //為了輸入需要顯示的項目(點選checkbox後)
                    switch (k)
                    {
                        // Only k = 1 uses the LM unit image.
                        case 1:
                            fs = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\LM\\M0-S1-O-R045.png", FileMode.Open, FileAccess.Read);
                            bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = fs;
                            bitmap.EndInit();
                            HardwareMonitor_unit.Source = bitmap;
                            fs.Close();
                            break;
                        case 2:
                        // Items sharing a case share a unit image: 2 and 7 use the PERCENT one, 3
                        // and 8 the C one, 4, 5 and 9 the RPM one, 6 and 10 the V one, and 11 the
                        // FPS one.
                        case 7:
                            fs = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\PERCENT\\M0-S1-O-R046.png", FileMode.Open, FileAccess.Read);
                            bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = fs;
                            bitmap.EndInit();
                            HardwareMonitor_unit.Source = bitmap;
                            fs.Close();
                            break;
                        case 3:
                        case 8:
                            fs = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\C\\M0-S1-O-R041.png", FileMode.Open, FileAccess.Read);
                            bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = fs;
                            bitmap.EndInit();
                            HardwareMonitor_unit.Source = bitmap;
                            fs.Close();
                            break;
                        case 4:
                        case 5:
                        case 9:
                            fs = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\RPM\\M0-S1-O-R044.png", FileMode.Open, FileAccess.Read);
                            bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = fs;
                            bitmap.EndInit();
                            HardwareMonitor_unit.Source = bitmap;
                            fs.Close();
                            break;
                        case 6:
                        case 10:
                            fs = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\V\\M0-S1-O-R043.png", FileMode.Open, FileAccess.Read);
                            bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = fs;
                            bitmap.EndInit();
                            HardwareMonitor_unit.Source = bitmap;
                            fs.Close();
                            break;
                        case 11:
                            fs = new FileStream(BasePath + "\\LCD\\HWMonitor\\unit\\FPS\\M0-S1-O-R042.png", FileMode.Open, FileAccess.Read);
                            bitmap = new BitmapImage();
                            bitmap.BeginInit();
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = fs;
                            bitmap.EndInit();
                            HardwareMonitor_unit.Source = bitmap;
                            fs.Close();
                            break;
                    }
                    // The title folder is k - 1 and the file number is k + 10 after "R0". Example:
                    // k = 3 opens title\2\M0-S1-O-R013.png; k = 11 opens
                    // title\10\M0-S1-O-R021.png.
                    fs = new FileStream(BasePath + "\\LCD\\HWMonitor\\title\\" + (k - 1).ToString() + "\\M0-S1-O-R0" + (k + 10).ToString() + ".png", FileMode.Open, FileAccess.Read);
                    bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = fs;
                    bitmap.EndInit();
                    HardwareMonitor_title.Source = bitmap;
                    fs.Close();
                    // The first digit layer always shows the image from number\0; the other digit,
                    // point and unit-less layers stay cleared.
                    fs = new FileStream(BasePath + "\\LCD\\HWMonitor\\number\\0\\M0-S1-O-R000.png", FileMode.Open, FileAccess.Read);
                    bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = fs;
                    bitmap.EndInit();
                    HardwareMonitor_1.Source = bitmap;
                    fs.Close();
                    // The layered background is written to LCD_previewV, the same layer the
                    // single-picture designs use.
                    fs = new FileStream(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png", FileMode.Open, FileAccess.Read);
                    bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.StreamSource = fs;
                    bitmap.EndInit();
                    LCD_previewV.Source = bitmap;
                    fs.Close();
                    break;
            }

            // When all eleven legacy items are checked, Select All is checked as well; its Checked
            // handler then sets the items that are already true.
            if (CheckBox_HardwareMonitor_CPU_Frequency.IsChecked == true && CheckBox_HardwareMonitor_CPU_Usage.IsChecked == true && CheckBox_HardwareMonitor_CPU_Temperature.IsChecked == true
                && CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked == true && CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked == true && CheckBox_HardwareMonitor_GPU_Clock.IsChecked == true
                && CheckBox_HardwareMonitor_GPU_Usage.IsChecked == true && CheckBox_HardwareMonitor_GPU_Temerature.IsChecked == true && CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked == true
                && WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked == true && WrapPanel_HardwareMonitor_More_FPS.IsChecked == true)
            {
                CheckBox_HardwareMonitor_SelectAll.IsChecked = true;
            }
        }

        // 移除checkbox後的勾選功能圖
        private void HWMonitor_Performance_UnChecked(object sender, RoutedEventArgs e)
        {
            // Unchecking an item is an edit, even when it leaves nothing selected.
            bEditCheck = true;
            // With all eleven items unchecked there is nothing to apply, so Apply is disabled and
            // Select All is left as it is.
            if (CheckBox_HardwareMonitor_CPU_Frequency.IsChecked == false && CheckBox_HardwareMonitor_CPU_Usage.IsChecked == false && CheckBox_HardwareMonitor_CPU_Temperature.IsChecked == false
                && CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked == false && CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked == false && CheckBox_HardwareMonitor_GPU_Clock.IsChecked == false
                && CheckBox_HardwareMonitor_GPU_Usage.IsChecked == false && CheckBox_HardwareMonitor_GPU_Temerature.IsChecked == false && CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked == false
                && WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked == false && WrapPanel_HardwareMonitor_More_FPS.IsChecked == false)
            {
                Button_Apply.IsEnabled = false;
                return;
            }

            // bSelectAll is set before Select All is unchecked, so its Unchecked handler consumes
            // the flag and leaves the remaining items checked.
            if (CheckBox_HardwareMonitor_SelectAll.IsChecked == true) //全選時要取消這項
            {
                bSelectAll = true;
                CheckBox_HardwareMonitor_SelectAll.IsChecked = false;
            }
            // At least one item is still checked at this point, so Apply stays available.
            Button_Apply.IsEnabled = true;
        }
    }
}
