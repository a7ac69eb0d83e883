using CS_CommonAPI;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    public partial class UC_MEG_HMI : UserControl
    {
        /// <summary>
        /// Guards the weather polling loop. It is set to true just before the loop is started and
        /// never reset, so each instance of this control starts at most one loop however often
        /// initial_UserControl runs.
        /// </summary>
        private bool bWeatherPollStarted = false;

        /// <summary>
        /// Sets up the page in a fixed order: clear the Apply flag, rebuild the media tiles if
        /// needed, copy each stored setting into both its Current* field and its Temp* field, then
        /// restore the saved page. bInitial is cleared after the tile rebuild and set again on the
        /// last line.
        /// </summary>
        private void initial_UserControl()
        {
            // Apply is written as 0 on every entry into set-up, before any setting is read.
            SetRegInt(MEG_HMI_Path, "Apply", 0);
            // When bLanguage_Update is set, WrapPanelImgV is rebuilt from scratch: seven built-in
            // tiles with indices 0 to 6, then one tile per file in the ImageV folder. The flag is
            // cleared inside this block, so later calls skip the rebuild until something sets it
            // again.
            if (bLanguage_Update)
            {
                WrapPanelImgV.Children.Clear();
                // Slot 0 is the only tile created with the third argument true and with empty type
                // and path strings. Slots 1 to 6 pass false and a preview picture from the
                // Video_GIF_Image folder under ImagePath.
                UserControl_ImageVideoV temp = new UserControl_ImageVideoV(0, "Image", true , true, "", "");
                WrapPanelImgV.Children.Add(temp);
                temp = new UserControl_ImageVideoV(1, "Image", false, true, "JPG", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_img_s_01.png"));
                WrapPanelImgV.Children.Add(temp);
                temp = new UserControl_ImageVideoV(2, "Image", false, true, "JPG", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_img_s_02.png"));
                WrapPanelImgV.Children.Add(temp);
                temp = new UserControl_ImageVideoV(3, "Image", false, true, "MP4", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_video_s_01.png"));
                WrapPanelImgV.Children.Add(temp);
                temp = new UserControl_ImageVideoV(4, "Image", false, true, "MP4", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_video_s_02.png"));
                WrapPanelImgV.Children.Add(temp);
                temp = new UserControl_ImageVideoV(5, "Image", false, true, "MP4", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_gif_s_01.png"));
                WrapPanelImgV.Children.Add(temp);
                temp = new UserControl_ImageVideoV(6, "Image", false, true, "MP4", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_gif_s_02.png"));
                WrapPanelImgV.Children.Add(temp);
                // A UC_Panel_HWCustomize instance is given the direction, the Current* frame and
                // font colors and the font type, and then GetHWCustomize is called on it. The
                // instance is not kept once this block ends.
                UC_Panel_HWCustomize HM = new UC_Panel_HWCustomize();
                HM.SetPara(Panel_DirectionSetting.CurrentDirection, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);
                HM.GetHWCustomize();
                bLanguage_Update = false;
                // User files are added after the built-in tiles. Each tile's index is
                // Children.Count read just before the tile is added, so the index equals its
                // position. With the seven built-ins present, the first file gets index 7, the
                // next gets 8, and so on.
                if (Directory.Exists(BasePath + "\\LCD\\ImageV\\"))
                {
                    string[] files = Directory.GetFiles(BasePath + "\\LCD\\ImageV\\");
                    for (int i = 0; i < files.Length; i++)
                    {
                        try
                        {
                            // The extension is lower-cased, so ".GIF" and ".gif" both give a GIF
                            // tile and ".AVI" gives an AVI tile. Every other extension becomes a
                            // BMP tile, including a file with no extension, for which GetExtension
                            // returns an empty string. If building a tile throws, that file is
                            // skipped, and the next file still takes the next free index because
                            // Count did not grow.
                            switch (Path.GetExtension(files[i]).ToLowerInvariant())
                            {
                                case ".gif":
                                    temp = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", files[i]);
                                    break;
                                case ".avi":
                                    temp = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "AVI", files[i]);
                                    break;
                                default:
                                    temp = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", files[i]);
                                    break;
                            }
                            WrapPanelImgV.Children.Add(temp);
                        }
                        catch { }
                    }
                }
            }
            // binit lets this block run only on the first call that reaches it. On a first call
            // with bLanguage_Update set, both this block and the rebuild block create a customize
            // panel and call GetHWCustomize.
            if (!binit)
            {
                UC_Panel_HWCustomize HM = new UC_Panel_HWCustomize();
                HM.SetPara(Panel_DirectionSetting.CurrentDirection, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);
                GetRegString(MEG_HMI_Path, "CurrentHWFontColorB");
                HM.GetHWCustomize();
                binit = true;
            }
            // From here until the last line, bInitial stays false. The LCD toggle handlers test
            // it, so the IsChecked assignments below neither write registry values nor start their
            // one-second lockout.
            bInitial = false;
            Canvas_POPWindow_ImageDownloadTip.Visibility = Visibility.Hidden;
            
            string sTmp = "";
            int iTmp = -1;

            // The list is cleared before it is filled, so repeated set-up leaves exactly these
            // eleven names in this order instead of appending duplicates.
            List_FeatureApp.Clear();
            List_FeatureApp.Add("Obnenex");
            List_FeatureApp.Add("Volume Adjustment");
            List_FeatureApp.Add("User Scenario");
            List_FeatureApp.Add("Music Switch");
            List_FeatureApp.Add("Free Up Memory");
            List_FeatureApp.Add("Countdown Timer");
            List_FeatureApp.Add("Mystic Light");
            List_FeatureApp.Add("Gaming Mode");
            List_FeatureApp.Add("OSD Control");
            List_FeatureApp.Add("Hardware Monitor");
            List_FeatureApp.Add("Power");
            
            MacroKey_Init();

            // The slider is limited to 0 to 10 and shown at 0 first. A stored Brightness of 0 or
            // more then replaces that value and is copied into both CurrentBright and TempBright,
            // so the two start equal. A negative result such as -1 leaves the slider at 0 and both
            // fields unchanged.
            Slider_Brightness._slider.Maximum = 10;
            Slider_Brightness._slider.Minimum = 0;
            Slider_Brightness.Set_FeedBack_CurValue(0);
            iTmp = GetRegInt(MEG_HMI_Path, "Brightness");
            if (iTmp > -1)
            {
                try
                {
                    Slider_Brightness.SetFeedBackValue(iTmp);
                    CurrentBright = iTmp;
                    TempBright = iTmp;
                }
                catch { }
            }
            // Both "True" and an empty string check this toggle, so an unset value counts as on;
            // any other text turns it off. The S3Display handlers do not test bInitial. When this
            // assignment changes the toggle's state, the value is therefore written straight back
            // through SetRegString.
            sTmp = GetRegString(MEG_HMI_Path, "S3Display");
            if (sTmp == "True" || sTmp == "")
                ToggleButton_S3Display.IsChecked = true;
            else
                ToggleButton_S3Display.IsChecked = false;

            // LCD_Switch uses the opposite test: anything except the exact text "False", empty
            // included, switches the screen on. Only the off case touches Button_Brightness; the
            // on case leaves the button's enabled state as it was.
            sTmp = GetRegString(MEG_HMI_Path, "LCD_Switch");
            if (sTmp != "False")
            {
                ToggleButton_LCD.IsChecked = true;
            }
            else
            {
                ToggleButton_LCD.IsChecked = false;
                Button_Brightness.IsEnabled = false;
            }
            // The reads that follow share one pattern. A stored integer of 0 or more is copied
            // into both the Current* field and its Temp* partner, and a negative result leaves
            // both unchanged. After loading, each pair therefore holds the same value.
            iTmp = GetRegInt(MEG_HMI_Path, "CurrentHWDesignIndex");
            if (iTmp > -1)
            {
                try
                {
                    CurrentHWDesignIndex = iTmp;
                    TempHWDesignIndex = iTmp;
                }
                catch { }
            }
            iTmp = GetRegInt(MEG_HMI_Path, "CurrentHWFontType");
            if (iTmp > -1)
            {
                try
                {
                    CurrentHWFontType = iTmp;
                    TempHWFontType = iTmp;
                }
                catch { }
            }
            iTmp = GetRegInt(MEG_HMI_Path, "CurrentHWFrameColorR");
            if (iTmp > -1)
            {
                try
                {
                    CurrentHWFrameColorR = iTmp;
                    TempHWFrameColorR = iTmp;
                }
                catch { }
            }
            iTmp = GetRegInt(MEG_HMI_Path, "CurrentHWFrameColorG");
            if (iTmp > -1)
            {
                try
                {
                    CurrentHWFrameColorG = iTmp;
                    TempHWFrameColorG = iTmp;
                }
                catch { }
            }
            iTmp = GetRegInt(MEG_HMI_Path, "CurrentHWFrameColorB");
            if (iTmp > -1)
            {
                try
                {
                    CurrentHWFrameColorB = iTmp;
                    TempHWFrameColorB = iTmp;
                }
                catch { }
            }
            iTmp = GetRegInt(MEG_HMI_Path, "CurrentHWFontColorR");
            if (iTmp > -1)
            {
                try
                {
                    CurrentHWFontColorR = iTmp;
                    TempHWFontColorR = iTmp;
                }
                catch { }
            }
            iTmp = GetRegInt(MEG_HMI_Path, "CurrentHWFontColorG");
            if (iTmp > -1)
            {
                try
                {
                    CurrentHWFontColorG = iTmp;
                    TempHWFontColorG = iTmp;
                }
                catch { }
            }
            iTmp = GetRegInt(MEG_HMI_Path, "CurrentHWFontColorB");
            if (iTmp > -1)
            {
                try
                {
                    CurrentHWFontColorB = iTmp;
                    TempHWFontColorB = iTmp;
                }
                catch { }
            }
            // HM_list is a '|'-separated string of "1"/"0" flags, one per hardware-monitor item,
            // read by position. Which checkboxes the positions map to depends on bFWver: the true
            // branch reads 18 positions into the *_new checkboxes, and the false branch reads 11
            // positions into the other set.
            sTmp = GetRegString(MEG_HMI_Path, "HM_list");
            if (bFWver)
            {
                if (!string.IsNullOrEmpty(sTmp))
                {
                    // The raw string is stored in check_list and temp_check_list before parsing,
                    // so both fields hold it even if parsing stops part-way.
                    check_list = sTmp;
                    temp_check_list = sTmp;

                    try
                    {
                        // Each position is compared with "1"; any other text unchecks the box. If
                        // the list has fewer than 18 entries, the first missing index throws and
                        // the catch ends parsing there. Boxes already set keep their new values
                        // and the later boxes are left unchanged. Example: "1|0|1" checks CPU
                        // frequency and temperature, unchecks CPU usage, and stops at index 3.
                        string[] HM_list = sTmp.Split('|');
                        CheckBox_HardwareMonitor_CPU_Frequency_new.IsChecked = HM_list[0] == "1";
                        CheckBox_HardwareMonitor_CPU_Usage_new.IsChecked = HM_list[1] == "1";
                        CheckBox_HardwareMonitor_CPU_Temperature_new.IsChecked = HM_list[2] == "1";
                        CheckBox_HardwareMonitor_CPU_CPUFan_new.IsChecked = HM_list[3] == "1";
                        CheckBox_HardwareMonitor_CPU_CPUFanP_new.IsChecked = HM_list[4] == "1";
                        CheckBox_HardwareMonitor_CPU_PumpFan1_new.IsChecked = HM_list[5] == "1";
                        WrapPanel_HardwareMonitor_MOS_Temerature_new.IsChecked = HM_list[6] == "1";
                        CheckBox_HardwareMonitor_GPU_Clock_new.IsChecked = HM_list[7] == "1";
                        CheckBox_HardwareMonitor_GPU_Usage_new.IsChecked = HM_list[8] == "1";
                        CheckBox_HardwareMonitor_GPU_Temerature_new.IsChecked = HM_list[9] == "1";
                        CheckBox_HardwareMonitor_GPU_GPUFan_new.IsChecked = HM_list[10] == "1";
                        CheckBox_HardwareMonitor_GPU_GPUFanP_new.IsChecked = HM_list[11] == "1";
                        WrapPanel_HardwareMonitor_More_SystemMemoryFrequency_new.IsChecked = HM_list[12] == "1";
                        WrapPanel_HardwareMonitor_More_FPS_new.IsChecked = HM_list[13] == "1";
                        WrapPanel_HardwareMonitor_SystemFan_new.IsChecked = HM_list[14] == "1";
                        WrapPanel_HardwareMonitor_SystemFanP_new.IsChecked = HM_list[15] == "1";
                        WrapPanel_HardwareMonitor_Upload_new.IsChecked = HM_list[16] == "1";
                        WrapPanel_HardwareMonitor_Download_new.IsChecked = HM_list[17] == "1";
                    }
                    catch { }
                }
                else
                {
                    // With no stored list, an 18-entry default is saved and copied into both list
                    // fields. Every position is "1" except index 6, the MOS temperature entry, so
                    // that item starts off. The individual checkboxes are not set here; only
                    // SelectAll is checked.
                    string defaultList = "1|1|1|1|1|1|0|1|1|1|1|1|1|1|1|1|1|1";
                    SetRegString(MEG_HMI_Path, "HM_list", defaultList);
                    check_list = defaultList;
                    temp_check_list = defaultList;
                    CheckBox_HardwareMonitor_SelectAll.IsChecked = true;
                }
                // HM_Multi is read only in this branch, and only the exact text "True" turns the
                // multi-info toggle on.
                sTmp = GetRegString(MEG_HMI_Path, "HM_Multi");
                if (sTmp == "True")
                    ToggleButton_Multi_info.IsChecked = true;
                else
                    ToggleButton_Multi_info.IsChecked = false;
            }
            else
            {
                // The 11-position layout: positions 0 to 4 are CPU items, 5 to 8 are GPU items, 9
                // is memory frequency and 10 is FPS.
                if (!string.IsNullOrEmpty(sTmp))
                {
                    check_list = sTmp;
                    temp_check_list = sTmp;

                    try
                    {
                        string[] HM_list = sTmp.Split('|');
                        CheckBox_HardwareMonitor_CPU_Frequency.IsChecked = HM_list[0] == "1";
                        CheckBox_HardwareMonitor_CPU_Usage.IsChecked = HM_list[1] == "1";
                        CheckBox_HardwareMonitor_CPU_Temperature.IsChecked = HM_list[2] == "1";
                        CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked = HM_list[3] == "1";
                        CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked = HM_list[4] == "1";
                        CheckBox_HardwareMonitor_GPU_Clock.IsChecked = HM_list[5] == "1";
                        CheckBox_HardwareMonitor_GPU_Usage.IsChecked = HM_list[6] == "1";
                        CheckBox_HardwareMonitor_GPU_Temerature.IsChecked = HM_list[7] == "1";
                        CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked = HM_list[8] == "1";
                        WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked = HM_list[9] == "1";
                        WrapPanel_HardwareMonitor_More_FPS.IsChecked = HM_list[10] == "1";
                    }
                    catch { }
                }
                else
                {
                    // This layout's default is eleven "1" entries, so every item starts on. It is
                    // saved and copied into both list fields in the same way as the 18-entry
                    // default.
                    string defaultList = "1|1|1|1|1|1|1|1|1|1|1";
                    SetRegString(MEG_HMI_Path, "HM_list", defaultList);
                    check_list = defaultList;
                    temp_check_list = defaultList;
                    CheckBox_HardwareMonitor_SelectAll.IsChecked = true;
                }   
            }
            // CheckHMlist is called once both list fields hold either the stored string or the
            // default one, whichever branch ran.
            CheckHMlist();
            // CurrentGifIndex is a child index into WrapPanelImgV that the GifImg page selects
            // later. An index past the last tile is handled by that branch's fallback to index 1.
            iTmp = GetRegInt(MEG_HMI_Path, "CurrentGifIndex");
            if (iTmp > -1)
            {
                try
                {
                    CurrentGifIndex = iTmp;
                    TempGifIndex = iTmp;
                }
                catch { }
            }

            // The clock type becomes part of a file name in the Clock branch, formatted with two
            // digits.
            iTmp = GetRegInt(MEG_HMI_Path, "ClockType");
            if (iTmp > -1)
            {
                try
                {
                    CurrentClockType = iTmp;
                    TempClockType = iTmp;
                }
                catch { }
            }
            // Only the exact text "True" switches weather on. The same test sets bUpdateWeather,
            // the flag the background loop reads, so the toggle and the loop start out in
            // agreement.
            sTmp = GetRegString(MEG_HMI_Path, "WeatherSwitch");
            if (sTmp == "True")
                ToggleButton_Weather.IsChecked = true;
            else
                ToggleButton_Weather.IsChecked = false;

            bUpdateWeather = (sTmp == "True");

            // An empty or missing stored value shows as blank text. Once a Location is stored, the
            // loop below overwrites both labels.
            sTmp = GetRegString(MEG_HMI_Path, "Location");
            if (!string.IsNullOrEmpty(sTmp))
                TextBlock_Weather_Location.Text = sTmp;
            else
                TextBlock_Weather_Location.Text = "";

            sTmp = GetRegString(MEG_HMI_Path, "LastUpdateTime");
            if (!string.IsNullOrEmpty(sTmp))
                LCD_Weather_LastUpdateTime.Text = sTmp;
            else
                LCD_Weather_LastUpdateTime.Text = "";

            // The background loop runs for as long as the process lives. While bUpdateWeather is
            // set it checks every 100 ms until a Location is stored, then refreshes the labels
            // every 3000 ms. While weather is off it only wakes every 3000 ms. It is started on
            // the first load only, so reopening the page does not add another loop.
            if (!bWeatherPollStarted)
            {
            bWeatherPollStarted = true;
            // The loop runs as a task, so label updates are queued on the application Dispatcher
            // with BeginInvoke. The queued action reads the registry again, so the labels show the
            // values current when it runs, not when it was queued.
            Task.Factory.StartNew(() =>
            {
                int iDelay = 100;
                while (true)
                {
                    if (bUpdateWeather)
                    {
                        iDelay = 100;
                        // iDelay is reset to 100 at the start of every weather-on pass. If a
                        // stored Location later becomes empty, the loop goes back to 100 ms checks
                        // instead of staying at 3000 ms.
                        if (GetRegString(MEG_HMI_Path, "Location") != "")
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                TextBlock_Weather_Location.Text = GetRegString(MEG_HMI_Path, "Location");
                                LCD_Weather_LastUpdateTime.Text = GetRegString(MEG_HMI_Path, "LastUpdateTime");
                            }));
                            iDelay = 3000;
                        }
                    }
                    else
                    {
                        iDelay = 3000;
                    }
                    Thread.Sleep(iDelay);
                }
            });
            }
            // The stored page name picks which preview is restored. Each known name sets its radio
            // button and CurrentLCDPage, hides the other grids, stops and closes LCD_Video and
            // clears LCD_previewV. A non-empty name that matches no case changes nothing. An
            // exception inside a case is swallowed, and the rest of that case is skipped.
            sTmp = GetRegString(MEG_HMI_Path, "CurrentLCDPage");
            if (!string.IsNullOrEmpty(sTmp))
            {
                try
                {
                    switch (sTmp)
                    {
                        case "HW_Monitor":
                            RadioButton_HardwareMonitor.IsChecked = true;
                            CurrentLCDPage = LCDPage.HW_Monitor;

                            Grid_HardwareMonitor.Visibility = Visibility.Visible;
                            Grid_GifImg.Visibility = System.Windows.Visibility.Hidden;
                            Grid_SystemClock.Visibility = System.Windows.Visibility.Hidden;
                            Grid_Weather.Visibility = System.Windows.Visibility.Hidden;
                            LCD_Video.Stop();
                            LCD_Video.Close();
                            LCD_Video.Visibility = Visibility.Hidden;
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            LCD_previewV.Source = null;

                            // The design button is found by comparing its Uid with
                            // CurrentHWDesignIndex as text, so index 2 matches Uid "2". Setting
                            // IsChecked to false and then true makes WPF raise Checked even when
                            // that button was already checked, so its handler runs again. If no
                            // Uid matches, no button is selected.
                            foreach (RadioButton child in (Grid_HardwareMonitor_Design.Children).OfType<RadioButton>())
                            {
                                if (child.Uid.Equals(CurrentHWDesignIndex.ToString()))
                                {
                                    child.IsChecked = false;
                                    child.IsChecked = true;
                                    break;
                                }
                            }
                            break;
                        case "GifImg":
                            RadioButton_GifImage.IsChecked = true;
                            CurrentLCDPage = LCDPage.GifImg;

                            // Leaving the hardware-monitor page clears its rectangle fill and
                            // every title, digit, point and unit image, so no old readout stays
                            // visible. The Clock and Weather branches repeat the same clearing.
                            HardwareMonitor_Rect.Fill = Brushes.Transparent;
                            HardwareMonitor_title.Source = null;
                            HardwareMonitor_1.Source = null;
                            HardwareMonitor_point.Source = null;
                            HardwareMonitor_2.Source = null;
                            HardwareMonitor_3.Source = null;
                            HardwareMonitor_4.Source = null;
                            HardwareMonitor_unit.Source = null;

                            Grid_HardwareMonitor.Visibility = System.Windows.Visibility.Hidden;
                            // Grid_GifImg is hidden here too. It becomes visible only inside the
                            // queued action below.
                            Grid_GifImg.Visibility = System.Windows.Visibility.Hidden;
                            Grid_SystemClock.Visibility = System.Windows.Visibility.Hidden;
                            Grid_Weather.Visibility = System.Windows.Visibility.Hidden;
                            LCD_Video.Stop();
                            LCD_Video.Close();
                            LCD_Video.Visibility = Visibility.Hidden;
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            LCD_previewV.Source = null;
                            // The tile selection is queued to the Dispatcher from a task, so it
                            // runs after the current set-up code has finished on the UI thread.
                            // The tile is unchecked and then checked to force its Checked event.
                            // If CurrentGifIndex is past the end of WrapPanelImgV, or the child is
                            // not a UserControl_ImageVideoV, the catch stores 1 in CurrentGifIndex
                            // and selects that tile, the first built-in image tile.
                            Task.Factory.StartNew(() =>
                            {
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Grid_GifImg.Visibility = Visibility.Visible;
                                    try
                                    {
                                        (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                        (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                        bEditCheck = false;
                                    }
                                    catch
                                    {
                                        CurrentGifIndex = 1;
                                        (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                        (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                        bEditCheck = false;
                                    }
                                }));
                            });
                            // bEditCheck is cleared here at once, and cleared again inside the
                            // queued action, which runs later, after the tile's Checked handling.
                            bEditCheck = false;
                            break;
                        case "Clock":
                            RadioButton_Clock.IsChecked = true;
                            CurrentLCDPage = LCDPage.Clock;

                            HardwareMonitor_Rect.Fill = Brushes.Transparent;
                            HardwareMonitor_title.Source = null;
                            HardwareMonitor_1.Source = null;
                            HardwareMonitor_point.Source = null;
                            HardwareMonitor_2.Source = null;
                            HardwareMonitor_3.Source = null;
                            HardwareMonitor_4.Source = null;
                            HardwareMonitor_unit.Source = null;

                            Grid_HardwareMonitor.Visibility = System.Windows.Visibility.Hidden;
                            Grid_GifImg.Visibility = System.Windows.Visibility.Hidden;
                            Grid_SystemClock.Visibility = Visibility.Visible;
                            Grid_Weather.Visibility = System.Windows.Visibility.Hidden;
                            LCD_Video.Stop();
                            LCD_Video.Close();
                            LCD_Video.Visibility = Visibility.Hidden;
                            LCD_previewV.Source = null;
                            // The first clock button whose Uid matches CurrentClockType is
                            // checked, the running animation is stopped and its canvas cleared.
                            // After a 100 ms pause on a pool thread, a new CGIFParse is built on
                            // the UI thread for the clock GIF. The name uses two digits, so
                            // CurrentClockType 3 gives clock_s_03.gif and 12 gives clock_s_12.gif.
                            if (CurrentClockType > -1)
                            {
                                foreach (RadioButton child in (WrapPanel_SystemClock_RadioButtons.Children).OfType<RadioButton>())
                                {
                                    if (child.Uid == CurrentClockType.ToString())
                                    {
                                        child.IsChecked = true;
                                        _CGIFParseV.Stop();
                                        Canvas_CGIFParseV.Children.Clear();
                                        Task.Factory.StartNew(() =>
                                        {
                                            Thread.Sleep(100);
                                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                _CGIFParseV = new CGIFParse();
                                                _CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(ImagePath + "\\System Clock", "clock_s_" + (string.Format("{0:00}", CurrentClockType)) + ".gif"), Canvas_CGIFParseV, false, true, 10);
                                                _CGIFParseV.Start();
                                            }));
                                        });
                                        break;
                                    }
                                }
                            }
                            bEditCheck = false;
                            break;
                        case "Weather":
                            RadioButton_Weather.IsChecked = true;
                            CurrentLCDPage = LCDPage.Weather;

                            HardwareMonitor_Rect.Fill = Brushes.Transparent;
                            HardwareMonitor_title.Source = null;
                            HardwareMonitor_1.Source = null;
                            HardwareMonitor_point.Source = null;
                            HardwareMonitor_2.Source = null;
                            HardwareMonitor_3.Source = null;
                            HardwareMonitor_4.Source = null;
                            HardwareMonitor_unit.Source = null;

                            Grid_HardwareMonitor.Visibility = System.Windows.Visibility.Hidden;
                            Grid_GifImg.Visibility = System.Windows.Visibility.Hidden;
                            Grid_SystemClock.Visibility = System.Windows.Visibility.Hidden;
                            Grid_Weather.Visibility = Visibility.Visible;
                            LCD_Video.Stop();
                            LCD_Video.Close();
                            LCD_Video.Visibility = Visibility.Hidden;
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            LCD_previewV.Source = null;
                            // The location label is blanked here. When weather is on, the
                            // background loop fills it again from the stored Location.
                            TextBlock_Weather_Location.Text = "";
                            // With weather on, the loop flag is set, the on view is shown, and
                            // weather_s_01.gif is started on the UI thread after a 100 ms delay,
                            // in the same way as the clock animation.
                            if (ToggleButton_Weather.IsChecked == true)
                            {
                                bUpdateWeather = true;
                                Image_Weather_Location.Visibility = Visibility.Visible;
                                Grid_WeatherOn.Visibility = Visibility.Visible;
                                Grid_WeatherOff.Visibility = Visibility.Hidden;
                                Task.Factory.StartNew(() =>
                                {
                                    Thread.Sleep(100);
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        _CGIFParseV = new CGIFParse();
                                        _CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(ImagePath + "\\Live Weather", "weather_s_01.gif"), Canvas_CGIFParseV, false, true, 10);
                                        _CGIFParseV.Start();
                                    }));
                                });
                            }
                            else
                            {
                                bUpdateWeather = false;
                                Image_Weather_Location.Visibility = Visibility.Hidden;
                                Grid_WeatherOn.Visibility = Visibility.Hidden;
                                Grid_WeatherOff.Visibility = Visibility.Visible;
                                // With weather off, a fixed disabled image is shown instead. With
                                // BitmapCacheOption.OnLoad, EndInit reads the whole image into
                                // memory, so the FileStream can be closed right after Source is
                                // set without blanking the picture.
                                FileStream fs = null;
                                BitmapImage bi = new BitmapImage();
                                fs = new FileStream(ImagePath + "\\Live Weather\\weather_s_disable.png", FileMode.Open, FileAccess.Read);
                                bi = new BitmapImage();
                                bi.BeginInit();
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.StreamSource = fs;
                                bi.EndInit();
                                LCD_previewV.Source = bi;
                                fs.Close();
                            }
                            bEditCheck = false;
                            break;
                    }
                }
                catch { }
            }
            else
            {
                // With no stored page, set-up repeats the steps of the HW_Monitor case, including
                // the false-then-true toggle of the design button. It also clears bEditCheck,
                // which the stored HW_Monitor case does not do.
                try
                {
                    //預設開啟HW_Monitor
                    RadioButton_HardwareMonitor.IsChecked = true;
                    CurrentLCDPage = LCDPage.HW_Monitor;
                    Grid_HardwareMonitor.Visibility = Visibility.Visible;
                    Grid_GifImg.Visibility = System.Windows.Visibility.Hidden;
                    Grid_SystemClock.Visibility = System.Windows.Visibility.Hidden;
                    Grid_Weather.Visibility = System.Windows.Visibility.Hidden;
                    LCD_Video.Stop();
                    LCD_Video.Close();
                    LCD_Video.Visibility = Visibility.Hidden;
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    LCD_previewV.Source = null;
                    foreach (RadioButton child in (Grid_HardwareMonitor_Design.Children).OfType<RadioButton>())
                    {
                        if (child.Uid.Equals(CurrentHWDesignIndex.ToString()))
                        {
                            child.IsChecked = false;
                            child.IsChecked = true;
                            break;
                        }
                    }
                    bEditCheck = false;
                }
                catch (Exception) { }
            }
            // bInitial becomes true only here. Handlers that test it ignore the events raised
            // synchronously by the assignments above, but they do handle the actions queued to the
            // Dispatcher, which run after this point, and later user clicks.
            bInitial = true;
        }

        /// <summary>
        /// Closing returns the main window to its no-device state. The gear description grid is
        /// shown again only when its Tag reads "1"; the content canvas is emptied, the pop-up grid
        /// is hidden and DeviceType is set to Error.
        /// </summary>
        private void Button_Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Hidden;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            // TouchPELRAVELCenter is cleared to 0 when the page is closed.
            SetRegInt(MEG_HMI_Path, "TouchPELRAVELCenter", 0);
        }

        #region OLED Setting

        /// <summary>
        /// This button only switches the slider panel between Visible and Hidden. The LCD off
        /// handler also hides the panel and disables this button.
        /// </summary>
        private void Button_Brightness_Click(object sender, RoutedEventArgs e)
        {
            if (Grid_Slider_Brightness.Visibility == Visibility.Visible)
            {
                Grid_Slider_Brightness.Visibility = Visibility.Hidden;
            }
            else
            {
                Grid_Slider_Brightness.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Runs only after set-up, when bInitial is true. Turning the screen on enables the
        /// brightness button and stores "True". Brightness_Apply is then written as 0 and then 1,
        /// so each click changes the value from 0 to 1 rather than leaving an existing 1 as it was.
        /// The toggle is disabled and re-enabled one second later through a task and the
        /// Dispatcher, so it cannot be flipped again within that second.
        /// </summary>
        private void ToggleButton_LCD_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ToggleButton_LCD.IsEnabled = false;
                Button_Brightness.IsEnabled = true;
                SetRegString(MEG_HMI_Path, "LCD_Switch", "True");
                SetRegInt(MEG_HMI_Path, "Brightness_Apply", 0);
                SetRegInt(MEG_HMI_Path, "Brightness_Apply", 1);
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(1000);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ToggleButton_LCD.IsEnabled = true;
                    }));
                });
            }
        }

        /// <summary>
        /// Mirrors the on handler: it stores "False" and writes Brightness_Apply as 0 and then 1 in
        /// the same way. It also hides the slider panel and disables the brightness button, which
        /// stays disabled until the on handler enables it again.
        /// </summary>
        private void ToggleButton_LCD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ToggleButton_LCD.IsEnabled = false;
                Grid_Slider_Brightness.Visibility = Visibility.Hidden;
                Button_Brightness.IsEnabled = false;
                SetRegString(MEG_HMI_Path, "LCD_Switch", "False");
                SetRegInt(MEG_HMI_Path, "Brightness_Apply", 0);
                SetRegInt(MEG_HMI_Path, "Brightness_Apply", 1);
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(1000);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ToggleButton_LCD.IsEnabled = true;
                    }));
                });
            }
        }

        /// <summary>
        /// Writes on every Checked event with no bInitial test, so it also runs for a state change
        /// made during set-up.
        /// </summary>
        private void ToggleButton_S3Display_Checked(object sender, RoutedEventArgs e)
        {
            SetRegString(MEG_HMI_Path, "S3Display", "True");
        }

        /// <summary>
        /// The Unchecked counterpart stores "False". Set-up treats only "True" or an empty value as
        /// on.
        /// </summary>
        private void ToggleButton_S3Display_Unchecked(object sender, RoutedEventArgs e)
        {
            SetRegString(MEG_HMI_Path, "S3Display", "False");
        }
        #endregion
    }
}
