/*
 * Drives the page-selection side of this LCD settings control: it switches among the
 * hardware-monitor, GIF/image and banner pages, refreshes localized texts and backgrounds, deletes
 * image or banner entries along with their files, and starts or stops the background thread that
 * runs ShowMonitorImg. Each page handler first stops the video, the two GIF parsers and the
 * previews, then re-selects the stored item (CurrentHWDesignIndex, CurrentGifIndex or
 * CurrentBannerIndex). It re-selects by unchecking and then rechecking that item's radio button.
 * Most work is gated on bInitial. Thread_MonitorShow being null is the only signal used to decide
 * whether the monitor thread must be started.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;

namespace UC_M_VISION_DASHBOARD
{
    public partial class UC_Panel_OLED3: UserControl
    {
        #region //--Initialize--
        /// <summary>
        /// Shows how many items are checked in each hardware-monitor category in its checkbox
        /// caption, refreshes the UI and makes sure the monitor thread is running. Any caller may
        /// call it, because all of the work is queued to the UI thread.
        /// </summary>
        public void HWMonitorSetTitle()
        {
            // BeginInvoke queues the work and returns at once, so callers on any thread can use
            // this method. The caption labels live inside control templates and must only be
            // touched on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                try
                {
                    int checkedCount = 0;

                    checkedCount = (int)(CkbTemperature_GetCheckedCount());
                    // A caption is only rewritten when its count is above zero. With a count of
                    // zero the label keeps whatever text it had before. For example, three checked
                    // temperature items give "Temperature (3)".
                    if (checkedCount > 0)
                    {
                        // The label is looked up by name inside the checkbox template. The
                        // template must already be applied, or FindName has nothing to search.
                        Label labelTemp = (Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature);
                        labelTemp.Content = "Temperature (" + checkedCount.ToString() + ")";
                    }

                    checkedCount = (int)(CkbFanSpeed_GetCheckedCount());
                    if (checkedCount > 0)
                    {
                        Label labelFan = (Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed);
                        labelFan.Content = "Fan Speed (" + checkedCount.ToString() + ")";
                    }

                    checkedCount = (int)(CkbVoltage_GetCheckedCount());
                    if (checkedCount > 0)
                    {
                        Label labelVoltage = (Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage);
                        labelVoltage.Content = "Voltage (" + checkedCount.ToString() + ")";
                    }

                    checkedCount = (int)(CkbPerformance_GetCheckedCount());
                    if (checkedCount > 0)
                    {
                        Label labelPerformance = (Label)ckbHWM_Performance.Template.FindName("_Label", ckbHWM_Performance);
                        labelPerformance.Content = "Performance (" + checkedCount.ToString() + ")";
                    }

                    checkedCount = (int)(CkbStatus_GetCheckedCount());
                    if (checkedCount > 0)
                    {
                        Label labelHMStatus = (Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus);
                        labelHMStatus.Content = "Hardware Status (" + checkedCount.ToString() + ")";
                    }

                    // The slider value is scaled by 10 for display: a value of 5 produces the
                    // brightness string followed by "50%". If the resource is missing, the as-cast
                    // yields null, which concatenates as empty text.
                    Button_Brightness.Content = (this.TryFindResource("MVISION2StringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";

                    // UI_Refresh does nothing until bInitial is set, so calling it early is
                    // harmless.
                    UI_Refresh();

                    // The null check keeps this method and UserControl_Loaded from starting a
                    // second monitor thread. Only the unload and back handlers reset the field to
                    // null, which allows a new thread on the next call.
                    if (Thread_MonitorShow == null)
                    {
                        ThreadStart_MonitorShow = new ThreadStart(ShowMonitorImg);
                        Thread_MonitorShow = new Thread(ThreadStart_MonitorShow);
                        // As a background thread it will not keep the process alive when the
                        // application exits.
                        Thread_MonitorShow.IsBackground = true;
                        Thread_MonitorShow.Start();
                    }
                }
                catch (Exception ex)
                {
                    // An exception here is only printed. Any steps after the failing one,
                    // including the thread start, are skipped for this call.
                    Console.WriteLine(ex.Message);
                }
            }));
        }
        /// <summary>
        /// Replays the GIF/image page only when it is the current page.
        /// </summary>
        public void ResumeVideo()
        {
            if (this.CurrentLCDPage == LCDPage.GifImg)
            {
                // Setting the button to false and then true makes its Checked event fire again
                // even if it was already checked. This reloads the page and its selected item.
                this.rdbGifImage.IsChecked = false;
                this.rdbGifImage.IsChecked = true;
            }
        }

        /// <summary>
        /// Reapplies the background and every localized text and brush on the page. Nothing happens
        /// before bInitial is set.
        /// </summary>
        public void UI_Refresh()
        {
            if (bInitial)
            {
                try
                {
                    // Platform values 5, 6 and 12 all select the same pink background. Any other
                    // value uses the default background resource.
                    if (DataCenter.PlatformInfo.UI_Platform.Equals(5u))
                    {
                        this.CanvasMain.Background = new ImageBrush(Application.Current.TryFindResource("PNG_DCv2_bg_pink") as BitmapImage);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform.Equals(6u))
                    {
                        this.CanvasMain.Background = new ImageBrush(Application.Current.TryFindResource("PNG_DCv2_bg_pink") as BitmapImage);
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform.Equals(12u))
                    {
                        this.CanvasMain.Background = new ImageBrush(Application.Current.TryFindResource("PNG_DCv2_bg_pink") as BitmapImage);
                    }
                    else
                    {
                        this.CanvasMain.Background = new ImageBrush(Application.Current.TryFindResource("MVISION2_Main_NewButton_Background_default") as BitmapImage);
                    }
                }
                catch
                {
                }

                // Every text and foreground is pulled from resources each time. This picks up a
                // language or theme change on a later call.
                try
                {
                    LCD_Switch.Text = this.TryFindResource("MVISION2StringLCDDisplay") as string;
                    LCD_Preview.Text = this.TryFindResource("MVISION2StringPreview") as string;

                    LCD_HW_Choose.Text = this.TryFindResource("MVISION2StringChoose3Items") as string;
                    LCD_HardwareMonitor_Display.Text = this.TryFindResource("MVISION2StringDisplay") as string;
                    LCD_HardwareMonitor_Display.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_HardwareMonitor_ChooseUp5.Text = this.TryFindResource("MVISION2StringChoose5Items") as string;
                    LCD_HardwareMonitor_LuckyMode.Text = this.TryFindResource("MVISION2StringLuckyMode") as string;
                    LCD_HardwareMonitor_LuckyMode.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_HardwareMonitor_Design.Text = this.TryFindResource("MVISION2StringDesign") as string;
                    LCD_HardwareMonitor_Design.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;

                    LCD_Image_Display.Text = this.TryFindResource("MVISION2StringDisplay") as string;
                    LCD_Image_Display.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Image_FormatV.Text = this.TryFindResource("MVISION2StringImageSupportFileV") as string;
                    LCD_Image_FormatH.Text = this.TryFindResource("MVISION2StringImageSupportFileH") as string;

                    LCD_Banner_Step1.Text = this.TryFindResource("MVISION2StringChooseBackground") as string;
                    LCD_Banner_Step1.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Banner_Step2.Text = this.TryFindResource("MVISION2StringTypeText") as string;
                    LCD_Banner_Step2.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Banner_FormatV.Text = this.TryFindResource("MVISION2StringBannerSupportFileV") as string;
                    LCD_Banner_FormatH.Text = this.TryFindResource("MVISION2StringBannerSupportFileH") as string;

                    LCD_Clock_Choose.Text = this.TryFindResource("MVISION2StringChooseClock") as string;
                    LCD_Clock_Choose.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;

                    LCD_Weather.Text = this.TryFindResource("MVISION2StringWeather") as string;
                    LCD_Weather.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Weather_Location.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush; ;
                    LCD_Weather_WeatherOn_Info1.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush; ;
                    LCD_Weather_WeatherOn_Info2.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush; ;
                    LCD_Weather_WeatherOn_Info3.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush; ;
                    LCD_Weather_WeatherOn_Info4.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush; ;
                    LCD_Weather_WeatherOn_Info5.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush; ;
                    LCD_Weather_WeatherOn_UV_Index.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush; ;
                    LCD_Weather_LastUpdateTime.Foreground = this.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush; ;
                    LCD_Weather_WeatherOff_Info.Text = this.TryFindResource("MVISION2StringWeatherOffInfo") as string;

                    // This is the same brightness caption logic as in HWMonitorSetTitle, kept in
                    // step with the slider.
                    Button_Brightness.Content = (this.TryFindResource("MVISION2StringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";
                }
                catch
                {
                    // The first exception ends the refresh. Any assignments after the failing one
                    // keep their old values.
                    return;
                }
            }
        }

        /// <summary>
        /// On load the control refreshes its texts and starts the monitor thread if none is
        /// running. Any failure is swallowed, so loading never throws from here.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                UI_Refresh();

                if (Thread_MonitorShow == null)
                {
                    ThreadStart_MonitorShow = new ThreadStart(ShowMonitorImg);
                    Thread_MonitorShow = new Thread(ThreadStart_MonitorShow);
                    Thread_MonitorShow.IsBackground = true;

                    Thread_MonitorShow.Start();
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Tears down the monitor thread when the control leaves the tree. Setting the fields to
        /// null lets the next load or HWMonitorSetTitle start a fresh thread.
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
        /// Leaving the page stops the monitor thread in the same way as unloading does. It also
        /// stops and closes the video player.
        /// </summary>
        public void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            if (Thread_MonitorShow != null)
            {
                Thread_MonitorShow.Abort();
                ThreadStart_MonitorShow = null;
                Thread_MonitorShow = null;
            }

            // Close is called after Stop so the player releases its media, not just pauses it.
            this.LCD_Video.Stop();
            this.LCD_Video.Close();
        }

        /// <summary>
        /// Removes one image or banner entry from its list and deletes its file and any matching
        /// video. _listindex must be the entry's position among the panel's children. _filename
        /// must be at least 18 characters long for the name handling below.
        /// </summary>
        public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
        {
            // All playback and previews are cleared before removal. This ensures nothing still
            // displays the entry or file that is about to go.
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

            // The mode is matched by substring, and "Image" is tested before "Banner". For
            // direction, "V" is tested before "H", so a string containing both is treated as V.
            if (_functionmode.IndexOf("Image") > -1)
            {
                if (_direction.IndexOf("V") > -1)
                {
                    try
                    {
                        ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[_listindex]).btnDelete.UnHook();
                        // Each later item's Index is reduced by one so that it again matches its
                        // position after the removal. For example, deleting index 2 from five
                        // items turns items 3 and 4 into 2 and 3.
                        for (int i = _listindex + 1; i < this.WrapPanelImgV.Children.Count; i++)
                        {
                            ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[i]).Index--;
                        }
                        this.WrapPanelImgV.Children.RemoveAt(_listindex);
                    }
                    catch
                    {

                    }
                }
                else if (_direction.IndexOf("H") > -1)
                {
                    try
                    {
                        ((UserControl_ImageVideoH)this.WrapPanelImgH.Children[_listindex]).btnDelete.UnHook();
                        for (int i = _listindex + 1; i < this.WrapPanelImgH.Children.Count; i++)
                        {
                            ((UserControl_ImageVideoH)this.WrapPanelImgH.Children[i]).Index--;
                        }
                        this.WrapPanelImgH.Children.RemoveAt(_listindex);
                    }
                    catch
                    {

                    }
                }
            }
            else if (_functionmode.IndexOf("Banner") > -1)
            {
                if (_direction.IndexOf("V") > -1)
                {
                    try
                    {
                        ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[_listindex]).btnDelete.UnHook();
                        for (int i = _listindex + 1; i < this.WrapPanelBannerV.Children.Count; i++)
                        {
                            ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[i]).Index--;
                        }
                        this.WrapPanelBannerV.Children.RemoveAt(_listindex);
                    }
                    catch
                    {

                    }
                }
                else if (_direction.IndexOf("H") > -1)
                {
                    try
                    {
                        ((UserControl_ImageVideoH)this.WrapPanelBannerH.Children[_listindex]).btnDelete.UnHook();
                        for (int i = _listindex + 1; i < this.WrapPanelBannerH.Children.Count; i++)
                        {
                            ((UserControl_ImageVideoH)this.WrapPanelBannerH.Children[i]).Index--;
                        }
                        this.WrapPanelBannerH.Children.RemoveAt(_listindex);
                    }
                    catch
                    {

                    }
                }
            }

            // File cleanup runs even when the list update failed or no mode matched.
            if (File.Exists(_filename))
            {
                // The folder part is everything except the last 18 characters. The stem keeps the
                // first 15 of those 18. The extensions are then appended straight onto that stem.
                string ini = _filename.Substring(0, _filename.Length - 18);
                string filenum = _filename.Substring(_filename.Length - 18, 15);
                // The video names are therefore the stem inside a "Video\" subfolder of the same
                // folder, ending in "avi" or "mp4".
                string avi = ini + "Video\\" + filenum + "avi";
                string mp4 = ini + "Video\\" + filenum + "mp4";

                if (File.Exists(avi))
                    File.Delete(avi);

                if (File.Exists(mp4))
                    File.Delete(mp4);

                // The entry's own file is deleted last, after the videos.
                File.Delete(_filename);
            }

        }

        /// <summary>
        /// Shows the hardware-monitor page and reloads the stored design and frame color.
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

                // The video, the banner text preview and the image previews are stopped first, so
                // no other page's content stays visible on the preview.
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Hidden;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;

                // This is the only page handler that also clears the V and H frame rectangles.
                // Below, they are filled again only when the background file exists.
                HardwareMonitor_RectV.Fill = Brushes.Transparent;
                HardwareMonitor_RectH.Fill = Brushes.Transparent;
                HardwareMonitor_Rect.Fill = Brushes.Transparent;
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
                
                // CheckHMlist runs before the design is re-selected, so the checked-item state is
                // ready when the design's Checked handlers fire.
                CheckHMlist();

                #region

                // Designs 1 to 4 each re-fire both their V and H radio buttons. Any other
                // CurrentHWDesignIndex selects nothing.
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
                }

                if (File.Exists(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png"))
                {
                    // Each color component is cast to byte. Under C#'s default unchecked
                    // conversion, a value above 255 wraps around, so 300 becomes 44.
                    HardwareMonitor_RectV.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                    HardwareMonitor_RectH.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                }
                #endregion
            }
        }

        /// <summary>
        /// Shows the GIF/image page and re-selects the stored GIF entry in the panel that matches
        /// the current direction.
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
                // This page stops the banner text preview, which the banner page handler does not
                // do.
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;

                HardwareMonitor_Rect.Fill = Brushes.Transparent;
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


                // Direction values 1 and 3 use the H panel. Every other direction uses the V
                // panel.
                int checkdirection = Panel_DirectionSetting.CurrentDirection;
                if (checkdirection == 1 || checkdirection == 3)
                {
                    // Only index 0 is never selected: the valid range is 1 up to Count-1. Any
                    // other value falls back to item 1, which is selected only when the panel
                    // holds at least two children.
                    if (CurrentGifIndex > 0 && CurrentGifIndex < this.WrapPanelImgH.Children.Count)
                    {
                        ((UserControl_ImageVideoH)this.WrapPanelImgH.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
                        ((UserControl_ImageVideoH)this.WrapPanelImgH.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        CurrentGifIndex = 1;
                        if (CurrentGifIndex < this.WrapPanelImgH.Children.Count)
                        {
                            ((UserControl_ImageVideoH)this.WrapPanelImgH.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
                            ((UserControl_ImageVideoH)this.WrapPanelImgH.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
                        }
                    }
                }
                else
                {
                    if (CurrentGifIndex > 0 && CurrentGifIndex < this.WrapPanelImgV.Children.Count)
                    {
                        ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
                        ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        CurrentGifIndex = 1;
                        if (CurrentGifIndex < this.WrapPanelImgV.Children.Count)
                        {
                            ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = false;
                            ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[CurrentGifIndex]).rdbFrame.IsChecked = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the banner page and re-selects the stored banner entry in the panel for the
        /// current direction.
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

                // Unlike the other two page handlers, this one leaves the banner text preview
                // running.
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Hidden;
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;

                HardwareMonitor_Rect.Fill = Brushes.Transparent;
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


                // The direction rule is the same as on the GIF page: 1 or 3 selects the H panel,
                // anything else selects the V panel.
                int checkdirection = Panel_DirectionSetting.CurrentDirection;
                if (checkdirection == 1 || checkdirection == 3)
                {
                    // Index 0 is never selected, and an in-range index is re-fired through the
                    // uncheck-then-check pattern.
                    if (CurrentBannerIndex > 0 && CurrentBannerIndex < this.WrapPanelBannerH.Children.Count)
                    {
                        ((UserControl_ImageVideoH)this.WrapPanelBannerH.Children[CurrentBannerIndex]).rdbFrame.IsChecked = false;
                        ((UserControl_ImageVideoH)this.WrapPanelBannerH.Children[CurrentBannerIndex]).rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // Out-of-range indexes fall back to entry 1. Unlike on the GIF page, there
                        // is no child-count check before the cast, so the panel is expected to
                        // hold at least two children here.
                        CurrentBannerIndex = 1;
                        ((UserControl_ImageVideoH)this.WrapPanelBannerH.Children[CurrentBannerIndex]).rdbFrame.IsChecked = false;
                        ((UserControl_ImageVideoH)this.WrapPanelBannerH.Children[CurrentBannerIndex]).rdbFrame.IsChecked = true;
                    }
                }
                else
                {
                    if (CurrentBannerIndex > 0 && CurrentBannerIndex < this.WrapPanelBannerV.Children.Count)
                    {
                        ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[CurrentBannerIndex]).rdbFrame.IsChecked = false;
                        ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[CurrentBannerIndex]).rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // This is the same fallback to entry 1 for the V panel, again with no
                        // child-count check.
                        CurrentBannerIndex = 1;
                        ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[CurrentBannerIndex]).rdbFrame.IsChecked = false;
                        ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[CurrentBannerIndex]).rdbFrame.IsChecked = true;
                    }
                }
            }
        }
        #endregion
    }
}
