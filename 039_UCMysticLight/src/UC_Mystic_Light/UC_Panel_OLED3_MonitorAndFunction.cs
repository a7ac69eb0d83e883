/*
 * Drives the LCD settings panel of the UC_Panel_OLED3 user control: page switching, the hardware
 * monitor header, preview teardown, profile deletion and brightness. Each page radio handler sets
 * CurrentLCDPage, shows its own grid and hides the other four, and stops the video, hardware
 * monitor images and both GIF canvases. It then re-applies that page's stored selection, so the
 * selected item's own handler rebuilds the preview. HWMonitorSetTitle runs on the dispatcher,
 * refreshes localized text through UI_Refresh and starts the background ShowMonitorImg thread if
 * none exists. Unloading the control or pressing Back aborts that thread and clears its fields, so
 * a later HWMonitorSetTitle call can start a new one. Brightness is staged in TempBright and only
 * written to CurrentBright, the registry and the device when OK is pressed.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {
        #region UC_Panel_OLED3_MonitorAndFunction
        /// <summary>
        /// Refreshes the category headers, the brightness caption and the localized texts, and
        /// makes sure the monitor preview thread is running; callable from any thread because the
        /// work is queued to the application dispatcher.
        /// </summary>
        public void HWMonitorSetTitle()
        {
            // BeginInvoke queues the work and returns at once, so the caller never waits for the
            // UI update and never sees its exceptions.
            _ = Application.Current.Dispatcher.BeginInvoke(
                new Action(delegate ()
                {
                    try
                    {
                        // A category header is rewritten only when at least one of its checkboxes
                        // is ticked; with a count of zero the label keeps whatever text it had
                        // before.
                        int iCount = CkbTemperature_GetCheckedCount();
                        if(iCount > 0)
                        {
                            // The label lives inside the checkbox's control template, so it has to
                            // be looked up by the template part name "_Label" rather than
                            // referenced directly.
                            Label labelT = (Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature);
                            labelT.Content = "Temperature (" + iCount.ToString() + ")";
                        }

                        iCount = CkbFanSpeed_GetCheckedCount();
                        if (iCount > 0)
                        {
                            Label labelT = (Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed);
                            labelT.Content = "Fan Speed (" + iCount.ToString() + ")";
                        }

                        iCount = CkbVoltage_GetCheckedCount();
                        if (iCount > 0)
                        {
                            Label labelT = (Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage);
                            labelT.Content = "Voltage (" + iCount.ToString() + ")";
                        }

                        iCount = CkbStatus_GetCheckedCount();
                        if (iCount > 0)
                        {
                            Label labelT = (Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus);
                            labelT.Content = "Hardware Status (" + iCount.ToString() + ")";
                        }

                        // The slider value is multiplied by 10 for display, so a slider value of 7
                        // reads as the brightness string followed by "70%".
                        Button_Brightness.Content = this.TryFindResource("MLOLED3StringBrightness") as string
                            + (Slider_Brightness._slider.Value * 10.0).ToString() + "%";

                        UI_Refresh();
                        // The thread is created only while the field is null, so repeated calls
                        // share one ShowMonitorImg thread; Unloaded and Back reset the field to
                        // null, which lets the next call start a new one.
                        if (Thread_MonitorShow == null)
                        {
                            ThreadStart_MonitorShow = new ThreadStart(ShowMonitorImg);
                            // Marking it a background thread lets the process exit without waiting
                            // for ShowMonitorImg to return.
                            Thread_MonitorShow = new Thread(ThreadStart_MonitorShow)
                            {
                                IsBackground = true
                            };
                            Thread_MonitorShow.Start();
                        }

                    }
                    catch (Exception e1)
                    {

                        // Any failure in the steps above is only written to the console, and every
                        // step after the failing one is skipped.
                        Console.WriteLine(e1.Message);
                    }


                }),
            System.Array.Empty<object>());
        }
        /// <summary>
        /// Toggling the GIF/image radio off and on raises its Checked event again even though it is
        /// already checked. RdbGifImage_Checked then rebuilds the preview and re-selects the
        /// current item; nothing happens unless the image page is the current one.
        /// </summary>
        public void ResumeVideo()
        {
            if (CurrentLCDPage == LCDPage.GifImg)
            {
                this.rdbGifImage.IsChecked = false;
                this.rdbGifImage.IsChecked = true;
            }
        }
        #endregion

        #region general
        /// <summary>
        /// Reapplies the localized strings and theme brushes to every page's captions. Nothing
        /// happens until bInitial is set, so calls made before initialization are ignored.
        /// </summary>
        public void UI_Refresh()
        {
            if (bInitial)
            {
                // A missing string resource only yields null text, but any exception ends the
                // whole refresh silently, leaving the assignments after it unchanged.
                try
                {
                    this.LCD_Switch.Text = this.TryFindResource("MLOLED3StringLCDDisplay") as string;
                    this.LCD_Preview.Text = this.TryFindResource("MLOLED3StringPreview") as string;

                    //ProMode
                    this.LCD_HW_Choose.Text = this.TryFindResource("MLOLED3StringChoose3Items") as string;
                    this.LCD_HardwareMonitor_Display.Text = this.TryFindResource("MLOLED3StringDisplay") as string;
                    this.LCD_HardwareMonitor_Display.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_HardwareMonitor_ChooseUp5.Text = this.TryFindResource("MLOLED3StringChoose5Items") as string;
                    this.LCD_HardwareMonitor_LuckyMode.Text = this.TryFindResource("MLOLED3StringLuckyMode") as string;
                    this.LCD_HardwareMonitor_LuckyMode.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_HardwareMonitor_Design.Text = this.TryFindResource("MLOLED3StringDesign") as string;
                    this.LCD_HardwareMonitor_Design.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;                 

                    //Image
                    this.LCD_Image_Display.Text = this.TryFindResource("MLOLED3StringDisplay") as string;
                    this.LCD_Image_Display.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Image_FormatV.Text = this.TryFindResource("MLOLED3StringImageSupportFileV") as string;                    
                    this.LCD_Image_FormatH.Text = this.TryFindResource("MLOLED3StringImageSupportFileH") as string;

                    //DIY File/Banner
                    this.LCD_Banner_Step1.Text = this.TryFindResource("MLOLED3StringChooseBackground") as string;
                    this.LCD_Banner_Step1.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Banner_Step2.Text = this.TryFindResource("MLOLED3StringTypeText") as string;
                    this.LCD_Banner_Step2.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Banner_FormatV.Text = this.TryFindResource("MLOLED3StringBannerSupportFileV") as string;
                    this.LCD_Banner_FormatH.Text = this.TryFindResource("MLOLED3StringBannerSupportFileH") as string;

                    //Clock
                    this.LCD_Clock_Choose.Text = this.TryFindResource("MLOLED3StringChooseClock") as string;
                    this.LCD_Clock_Choose.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;

                    //Weather
                    this.LCD_Weather.Text = this.TryFindResource("MLOLED3StringWeather") as string;
                    this.LCD_Weather.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_Location.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_Info1.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_Info2.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_Info3.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_Info4.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_Info5.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_UV_Index.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_LastUpdateTime.Foreground = this.TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOff_Info.Text = this.TryFindResource("MLOLED3StringWeatherOffInfo") as string;

                    //Help image 
                    this.LCD_Banner_Text_Info.Source = new BitmapImage(new System.Uri(this.TryFindResource("MLOLED3_PNG_TabLCD_Banner_img_Info") as string));
 
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Picks the special background image on load. One platform value gets the
        /// application-level PNG_DCv2_bg_nothing bitmap and every other platform gets no image.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataCenter.PlatformInfo.UI_Platform == 11)
                    this.bg_special.Source = Application.Current.TryFindResource("PNG_DCv2_bg_nothing") as BitmapImage;
                else
                    this.bg_special.Source = null;
            }
            catch { }
        }

        /// <summary>
        /// Stops the monitor preview thread when the control leaves the visual tree. Nulling both
        /// fields is what allows HWMonitorSetTitle to create a fresh thread when the control is
        /// shown again.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {            
            if (Thread_MonitorShow != null)
            {
                Thread_MonitorShow.Abort();
                ThreadStart_MonitorShow = null;
                Thread_MonitorShow = null;
            }
        }

        /// <summary>
        /// Leaves the LCD panel: stops the monitor thread the same way Unloaded does, stops and
        /// closes the video player, and hides the OLED grid in the main window.
        /// </summary>
        public void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            if (Thread_MonitorShow != null)
            {
                Thread_MonitorShow.Abort();
                ThreadStart_MonitorShow = null;
                Thread_MonitorShow = null;
            }

            LCD_Video.Stop();
            LCD_Video.Close();

            MainData.main_window.grid_oled.Visibility = Visibility.Hidden;
        }
        #endregion

        #region General Func
        /// <summary>
        /// Removes one saved image or banner item, both from its list panel and from disk. The
        /// panel is chosen by substring matches on _functionmode ("Image" is tested before
        /// "Banner") and on _direction ("V" is tested before "H"). Input that matches neither
        /// leaves the lists untouched but still deletes the file.
        /// </summary>
        public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
        {
            // All previews are stopped and cleared first, before the list entry and its files are
            // removed.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;
            LCD_previewV.Source = null;
            LCD_previewH.Source = null;
            LCD_Video.Close();
            LCD_Video.Source = null;
            if (_functionmode.IndexOf("Image") > -1)
            {
                if (_direction.IndexOf("V") > -1)
                {
                    try
                    {
                        // An out-of-range _listindex throws on this first access, so the catch
                        // leaves the panel exactly as it was.
                        UserControl_ImageVideoV _ImageVideo = (UserControl_ImageVideoV)WrapPanelImgV.Children[_listindex];
                        // The delete button is unhooked before its item is dropped from the panel.
                        _ImageVideo.btnDelete.UnHook();
                        // Every item after the removed one has its Index reduced by one so that
                        // Index keeps matching the item's position. For example, removing position
                        // 2 from five items turns the items at 3 and 4 into 2 and 3.
                        for (int i = _listindex + 1; i < WrapPanelImgV.Children.Count; i++)
                        {
                            UserControl_ImageVideoV _ImageVideoAfter = (UserControl_ImageVideoV)WrapPanelImgV.Children[i];
                            _ImageVideoAfter.Index--;
                        }
                        WrapPanelImgV.Children.RemoveAt(_listindex);
                    }
                    catch { }
                }
                else if (_direction.IndexOf("H") > -1)
                {
                    try
                    {
                        UserControl_ImageVideoH _ImageVideo = (UserControl_ImageVideoH)WrapPanelImgH.Children[_listindex];
                        _ImageVideo.btnDelete.UnHook();
                        for (int i = _listindex + 1; i < WrapPanelImgH.Children.Count; i++)
                        {
                            UserControl_ImageVideoH _ImageVideoAfter = (UserControl_ImageVideoH)WrapPanelImgH.Children[i];
                            _ImageVideoAfter.Index--;
                        }
                        WrapPanelImgH.Children.RemoveAt(_listindex);
                    }
                    catch { }
                }
            }
            else if (_functionmode.IndexOf("Banner") > -1)
            {
                if (_direction.IndexOf("V") > -1)
                {
                    try
                    {
                        // The banner lists hold the same UserControl_ImageVideoV/H item types as
                        // the image lists and are renumbered in the same way.
                        UserControl_ImageVideoV _BannerVideo = (UserControl_ImageVideoV)WrapPanelBannerV.Children[_listindex];
                        _BannerVideo.btnDelete.UnHook();
                        for (int i = _listindex + 1; i < WrapPanelBannerV.Children.Count; i++)
                        {
                            UserControl_ImageVideoV _BannerAfter = (UserControl_ImageVideoV)WrapPanelBannerV.Children[i];
                            _BannerAfter.Index--;
                        }
                        WrapPanelBannerV.Children.RemoveAt(_listindex);
                    }
                    catch { }
                }
                else if (_direction.IndexOf("H") > -1)
                {
                    try
                    {
                        UserControl_ImageVideoH _BannerVideo = (UserControl_ImageVideoH)WrapPanelBannerH.Children[_listindex];
                        _BannerVideo.btnDelete.UnHook();
                        for (int i = _listindex + 1; i < WrapPanelBannerH.Children.Count; i++)
                        {
                            UserControl_ImageVideoH _BannerAfter = (UserControl_ImageVideoH)WrapPanelBannerH.Children[i];
                            _BannerAfter.Index--;
                        }
                        WrapPanelBannerH.Children.RemoveAt(_listindex);
                    }
                    catch { }
                }
            }


            // The files are deleted whether or not the list removal above succeeded; only the
            // existence of _filename is checked.
            if (System.IO.File.Exists(_filename))
            {
                // The last 18 characters of the path are split off. The first 15 of them form the
                // item's name stem and the final 3 are dropped. For a 40-character path,
                // characters 0–21 are the folder part and 22–36 the stem. The stem plus "avi" or
                // "mp4" under a "Video\" subfolder names the companion video files.
                string _filePreName = _filename.Substring(0, _filename.Length - 18);
                string _fileIndex = _filename.Substring(_filename.Length - 18, 15);
                string _avi = _filePreName + "Video\\" + _fileIndex + "avi";
                string _mp4 = _filePreName + "Video\\" + _fileIndex + "mp4";
                if (System.IO.File.Exists(_avi))
                {
                    System.IO.File.Delete(_avi);
                }
                if (System.IO.File.Exists(_mp4))
                {
                    System.IO.File.Delete(_mp4);
                }
                // The listed file itself is deleted last, after any companion video next to it.
                System.IO.File.Delete(_filename);
            }
        }

        /// <summary>
        /// Switches to the hardware monitor page. Besides the common teardown, it also clears the
        /// RectV/RectH frame fills before the design preview is rebuilt.
        /// </summary>
        private void RdbHardwareMonitor_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.HW_Monitor;
                gridHardwareMonitor.Visibility = Visibility.Visible;
                gridGifImg.Visibility = Visibility.Hidden;
                gridBanner.Visibility = Visibility.Hidden;
                gridClock.Visibility = Visibility.Hidden;
                gridWeather.Visibility = Visibility.Hidden;
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Hidden;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                HardwareMonitor_RectV.Fill = System.Windows.Media.Brushes.Transparent;
                HardwareMonitor_RectH.Fill = System.Windows.Media.Brushes.Transparent;
                HardwareMonitor_Rect.Fill = System.Windows.Media.Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_point.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                // CheckHMlist runs before the design is re-selected, so the design handlers fired
                // below see the current monitor item list.
                CheckHMlist();
                // Unchecking and rechecking both the vertical and horizontal radios of the stored
                // design forces their Checked handlers to run again. Design indexes outside 1–4
                // select nothing, and the preview stays blank.
                switch (CurrentHWDesignIndex)
                {
                    case 1:
                        rdbDefaultHardwareMonitorV1.IsChecked = false;
                        rdbDefaultHardwareMonitorV1.IsChecked = true;
                        rdbDefaultHardwareMonitorH1.IsChecked = false;
                        rdbDefaultHardwareMonitorH1.IsChecked = true;
                        break;
                    case 2:
                        rdbDefaultHardwareMonitorV2.IsChecked = false;
                        rdbDefaultHardwareMonitorV2.IsChecked = true;
                        rdbDefaultHardwareMonitorH2.IsChecked = false;
                        rdbDefaultHardwareMonitorH2.IsChecked = true;
                        break;
                    case 3:
                        rdbDefaultHardwareMonitorV3.IsChecked = false;
                        rdbDefaultHardwareMonitorV3.IsChecked = true;
                        rdbDefaultHardwareMonitorH3.IsChecked = false;
                        rdbDefaultHardwareMonitorH3.IsChecked = true;
                        break;
                    case 4:
                        rdbDefaultHardwareMonitorV4.IsChecked = false;
                        rdbDefaultHardwareMonitorV4.IsChecked = true;
                        rdbDefaultHardwareMonitorH4.IsChecked = false;
                        rdbDefaultHardwareMonitorH4.IsChecked = true;
                        break;
                    default:
                        break;
                }
                // The frame colour is applied only when this background file exists under
                // BasePath. Each stored component is cast to byte, which keeps only its low 8
                // bits, so 255 stays 255 but 256 becomes 0.
                if (System.IO.File.Exists(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png"))
                {
                    HardwareMonitor_RectV.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                    HardwareMonitor_RectH.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                }
            }
        }
        /// <summary>
        /// Switches to the GIF/image page and re-selects the stored item in whichever list matches
        /// the current screen direction.
        /// </summary>
        private void RdbGifImage_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.GifImg;
                gridHardwareMonitor.Visibility = Visibility.Hidden;
                gridGifImg.Visibility = Visibility.Visible;
                gridBanner.Visibility = Visibility.Hidden;
                gridClock.Visibility = Visibility.Hidden;
                gridWeather.Visibility = Visibility.Hidden;
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Hidden;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                HardwareMonitor_Rect.Fill = System.Windows.Media.Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_point.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                // Direction values 1 and 3 use the horizontal list; every other value uses the
                // vertical list.
                int iDirection = Panel_DirectionSetting.CurrentDirection;
                if (iDirection == 1 || iDirection == 3)
                {
                    // Index 0 is never accepted, so only positions 1 through Count-1 are valid and
                    // anything else falls back to 1, which is selected only when the panel holds
                    // at least two children.
                    if (!(CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgH.Children.Count))
                    {
                        CurrentGifIndex = 1;
                    }
                    // This bound check is what keeps the fallback value of 1 from indexing past
                    // the end of a list that has fewer than two children.
                    if (CurrentGifIndex < WrapPanelImgH.Children.Count)
                    {
                        UserControl_ImageVideoH _ImageVideo = (UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex];
                        // Toggling rdbFrame off and on makes its Checked handler run even when the
                        // item was already selected, which reloads that item into the preview.
                        _ImageVideo.rdbFrame.IsChecked = false;
                        _ImageVideo.rdbFrame.IsChecked = true;
                    }
                }
                else
                {
                    if (!(CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgV.Children.Count))
                    {
                        CurrentGifIndex = 1;
                    }
                    if (CurrentGifIndex < WrapPanelImgV.Children.Count)
                    {
                        UserControl_ImageVideoV _ImageVideo = (UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex];
                        _ImageVideo.rdbFrame.IsChecked = false;
                        _ImageVideo.rdbFrame.IsChecked = true;
                    }
                }
            }
        }
        /// <summary>
        /// Switches to the banner page. Unlike the other page handlers it does not call
        /// BannerTextStopPreview, so a running banner text preview is left as it is.
        /// </summary>
        private void RdbBanner_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.Banner;
                gridHardwareMonitor.Visibility = Visibility.Hidden;
                gridGifImg.Visibility = Visibility.Hidden;
                gridBanner.Visibility = Visibility.Visible;
                gridClock.Visibility = Visibility.Hidden;
                gridWeather.Visibility = Visibility.Hidden;
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Hidden;
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                HardwareMonitor_Rect.Fill = System.Windows.Media.Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_point.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                int iDirection = Panel_DirectionSetting.CurrentDirection;
                if (iDirection == 1 || iDirection == 3)
                {
                    // The same index rule as the image page applies here to CurrentBannerIndex:
                    // position 0 is never accepted and out-of-range values fall back to 1.
                    if (!(CurrentBannerIndex > 0 && CurrentBannerIndex < WrapPanelBannerH.Children.Count))
                    {
                        CurrentBannerIndex = 1;
                    }
                    if (CurrentBannerIndex < WrapPanelBannerH.Children.Count)
                    {
                        UserControl_ImageVideoH _ImageVideo = (UserControl_ImageVideoH)WrapPanelBannerH.Children[CurrentBannerIndex];
                        _ImageVideo.rdbFrame.IsChecked = false;
                        _ImageVideo.rdbFrame.IsChecked = true;
                    }
                }
                else
                {
                    if (!(CurrentBannerIndex > 0 && CurrentBannerIndex < WrapPanelBannerV.Children.Count))
                    {
                        CurrentBannerIndex = 1;
                    }
                    if (CurrentBannerIndex < WrapPanelBannerV.Children.Count)
                    {
                        UserControl_ImageVideoV _ImageVideo = (UserControl_ImageVideoV)WrapPanelBannerV.Children[CurrentBannerIndex];
                        _ImageVideo.rdbFrame.IsChecked = false;
                        _ImageVideo.rdbFrame.IsChecked = true;
                    }
                }
            }
        }
        /// <summary>
        /// Switches to the clock page and re-fires the radio for the stored clock style. Only the
        /// vertical clock radios are touched, and a CurrentClockType outside 1–5 selects none.
        /// </summary>
        private void RdbClock_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.Clock;
                gridHardwareMonitor.Visibility = Visibility.Hidden;
                gridGifImg.Visibility = Visibility.Hidden;
                gridBanner.Visibility = Visibility.Hidden;
                gridClock.Visibility = Visibility.Visible;
                gridWeather.Visibility = Visibility.Hidden;
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Hidden;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                HardwareMonitor_Rect.Fill = System.Windows.Media.Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_point.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                switch (CurrentClockType)
                {
                    case 1:
                        rdbDefaultClockV1.IsChecked = false;
                        rdbDefaultClockV1.IsChecked = true;
                        break;
                    case 2:
                        rdbDefaultClockV2.IsChecked = false;
                        rdbDefaultClockV2.IsChecked = true;
                        break;
                    case 3:
                        rdbDefaultClockV3.IsChecked = false;
                        rdbDefaultClockV3.IsChecked = true;
                        break;
                    case 4:
                        rdbDefaultClockV4.IsChecked = false;
                        rdbDefaultClockV4.IsChecked = true;
                        break;
                    case 5:
                        rdbDefaultClockV5.IsChecked = false;
                        rdbDefaultClockV5.IsChecked = true;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Switches to the weather page. It calls the weather checkbox's own Checked or Unchecked
        /// handler directly, with null arguments, to re-apply the on or off layout that matches the
        /// checkbox's current state.
        /// </summary>
        private void RdbWeather_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.Weather;
                gridHardwareMonitor.Visibility = Visibility.Hidden;
                gridGifImg.Visibility = Visibility.Hidden;
                gridBanner.Visibility = Visibility.Hidden;
                gridClock.Visibility = Visibility.Hidden;
                gridWeather.Visibility = Visibility.Visible;
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Hidden;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                HardwareMonitor_Rect.Fill = System.Windows.Media.Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_point.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                if (ckbWeather.IsChecked == true)
                {
                    CkbWeather_Checked(null, null);
                }
                else
                {
                    CkbWeather_Unchecked(null, null);
                }
               
            }
        }
        #endregion

        #region Brightness
        /// <summary>
        /// Stores the pending brightness in TempBright without applying it to the device. The
        /// caption is built from the slider's own value rather than from the argument.
        /// </summary>
        public void SetButtonBrightness(int value)
        {
            TempBright = value;
            Button_Brightness.Content = this.TryFindResource("MLOLED3StringBrightness") as string
                + (Slider_Brightness._slider.Value * 10.0).ToString() + "%";
        }
        /// <summary>
        /// Cancel discards the pending value by moving the slider back to the committed
        /// CurrentBright.
        /// </summary>
        private void Button_Brightness_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Slider_Brightness.SetFeedBackValue(CurrentBright);
        }
        /// <summary>
        /// Commits the pending brightness: copies TempBright to CurrentBright, saves it under the
        /// LCD registry key as a string and sends it to the device. Before initialization it does
        /// nothing.
        /// </summary>
        private void Button_Brightness_OK_Click(object sender, RoutedEventArgs e)
        {
            if(!bInitial)
                return;

            Button_Brightness_OK.IsEnabled = false; //無回應時，暫時不讓亂按!
            CurrentBright = TempBright;
            MainData.SetRegKey("LCD", "Brightness", CurrentBright, RegistryValueKind.String);
            MainData.SetSBrightness(CurrentBright.ToString());

            // The button is re-enabled about 100 ms later. The sleep runs on a task thread so the
            // UI is not blocked, and the re-enable is marshalled back through the dispatcher
            // because only the UI thread may touch the button.
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(delegate ()
                    {
                        Button_Brightness_OK.IsEnabled = true;
                    }),
                System.Array.Empty<object>());
            });
        }
        #endregion
    }
}
