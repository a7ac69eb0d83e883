/*
 * Handles page switching, brightness and profile deletion for the LCD panel control. Each page
 * handler (hardware monitor, GIF/image, banner, clock, weather) records CurrentLCDPage, shows only
 * its own grid, stops and hides LCD_Video, blanks the preview and hardware-monitor images and
 * stops both CGIF players. It then re-selects that page's saved choice by setting a radio button
 * to false and back to true so its Checked handler fires again. HWMonitorSetTitle refreshes the
 * category labels and localized text and starts the ShowMonitorImg background thread once;
 * unloading or Back aborts the thread and clears its fields so it can be started again. Brightness
 * edits are held in TempBright until OK commits them to CurrentBright, the registry and the device
 * setter, while Cancel puts the slider back to CurrentBright.
 */
#define UI_REFRESH_ENGLISH
#define WIPE
#define SELECT
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using CoolDynamic.MLgif;
using System.Timers;
using Microsoft.Win32;

using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using CM_vdk;
using MahApps.Metro.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_OLED3.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_OLED3 : UserControl
    {

       

        /// <summary>
        /// Queues all work on the UI dispatcher, so it can be called from any thread; it returns
        /// before the labels change. Any exception stops the remaining steps and is only written to
        /// the console.
        /// </summary>
        public void HWMonitorSetTitle()
        {

            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                try
                {
                    // A category label is rewritten only when its count is above zero, so when the
                    // count falls to zero the label keeps its previous text.
                    int itemtotal = CkbTemperature_GetCheckedCount();

                    if (itemtotal > 0)
                    {
                        // FindName looks up the part named "_Label" inside the checkbox's applied
                        // template; if the template is not applied yet the result is null, the
                        // assignment throws, and the catch below skips every later step, including
                        // the thread start.
                        Label TempC = ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature) as Label;
                        TempC.Content = "Temperature (" + itemtotal.ToString() + ")";
                    }

                    itemtotal = CkbFanSpeed_GetCheckedCount();

                    if (itemtotal > 0)
                    {
                        Label Fan = ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed) as Label;
                        Fan.Content = "Fan Speed (" + itemtotal.ToString() + ")";
                    }

                    itemtotal = CkbVoltage_GetCheckedCount();

                    if (itemtotal > 0)
                    {
                        Label Volt = ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage) as Label;
                        Volt.Content = "Voltage (" + itemtotal.ToString() + ")";
                    }

                    itemtotal = CkbStatus_GetCheckedCount();

                    if (itemtotal > 0)
                    {
                        Label Status = ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus) as Label;
                        Status.Content = "Hardware Status (" + itemtotal.ToString() + ")";
                    }

                    // The slider value is scaled by 10 to a percentage, e.g. a slider value of 7
                    // shows as the brightness text followed by "70%"; a missing resource string
                    // turns into an empty prefix, because concatenating null gives empty text.
                    Button_Brightness.Content = TryFindResource("MLOLED3StringBrightness") as string + (Slider_Brightness._slider.Value * 10).ToString() + "%"; // Brightness ==> LCD 明亮度

                    UI_Refresh();

                    // Starts the monitor-image thread only while the field is null;
                    // UserControl_Unloaded and Button_Back_Click abort it and reset both fields,
                    // which lets a later call start a fresh thread.
                    if (Thread_MonitorShow == null)
                    {
                        ThreadStart_MonitorShow = new ThreadStart(ShowMonitorImg);
                        Thread_MonitorShow      = new Thread(ThreadStart_MonitorShow);
                        // A background thread does not keep the process alive when the application
                        // exits.
                        Thread_MonitorShow.IsBackground = true;
                        Thread_MonitorShow.Start();
                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }));
        }

        /// <summary>
        /// Runs only when the GIF/image page is current. Setting the radio button to false and back
        /// to true raises Checked again, so RdbGifImage_Checked runs and re-selects the current GIF
        /// item.
        /// </summary>
        public void ResumeVideo()
        {
            if (CurrentLCDPage == LCDPage.GifImg)
            {
                rdbGifImage.IsChecked = false;
                rdbGifImage.IsChecked = true;
            }
        }

        /// <summary>
        /// Reloads the localized texts and theme brushes for every page from resources, and does
        /// nothing until bInitial is set. All lookups sit in one try block, so the first failure
        /// silently skips every assignment after it.
        /// </summary>
        public void UI_Refresh()
        {
            if (bInitial)
            {
                try
                {
                    // LCD顯示器
                    LCD_Switch.Text = TryFindResource("MLOLED3StringLCDDisplay") as string;
                    LCD_Preview.Text = TryFindResource("MLOLED3StringPreview") as string;




                    // 硬體監控
                    LCD_HW_Choose.Text = TryFindResource("MLOLED3StringChoose3Items") as string;
                    LCD_HardwareMonitor_Display.Text = TryFindResource("MLOLED3StringDisplay") as string;
                    LCD_HardwareMonitor_Display.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_HardwareMonitor_ChooseUp5.Text = TryFindResource("MLOLED3StringChoose5Items") as string;



                    LCD_HardwareMonitor_LuckyMode.Text = TryFindResource("MLOLED3StringLuckyMode") as string;
                    LCD_HardwareMonitor_LuckyMode.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_HardwareMonitor_Design.Text = TryFindResource("MLOLED3StringDesign") as string;
                    LCD_HardwareMonitor_Design.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;

                    // GIF 圖片
                    LCD_Image_Display.Text = TryFindResource("MLOLED3StringDisplay") as string;
                    LCD_Image_Display.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Image_FormatV.Text = TryFindResource("MLOLED3StringImageSupportFileV") as string;
                    LCD_Image_FormatH.Text = TryFindResource("MLOLED3StringImageSupportFileH") as string;

                    // 彩帶
                    LCD_Banner_Step1.Text = TryFindResource("MLOLED3StringChooseBackground") as string;
                    LCD_Banner_Step1.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Banner_Step2.Text = TryFindResource("MLOLED3StringTypeText") as string;
                    LCD_Banner_Step2.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Banner_FormatV.Text = TryFindResource("MLOLED3StringBannerSupportFileV") as string;
                    LCD_Banner_FormatH.Text = TryFindResource("MLOLED3StringBannerSupportFileH") as string;



                    // 時鐘
                    LCD_Clock_Choose.Text = TryFindResource("MLOLED3StringChooseClock") as string;
                    LCD_Clock_Choose.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;

                    // 天氣
                    LCD_Weather.Text = TryFindResource("MLOLED3StringWeather") as string;
                    LCD_Weather.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Weather_Location.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Weather_WeatherOn_Info1.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Weather_WeatherOn_Info2.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Weather_WeatherOn_Info3.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Weather_WeatherOn_Info4.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Weather_WeatherOn_Info5.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Weather_WeatherOn_UV_Index.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Weather_LastUpdateTime.Foreground = TryFindResource("ML_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Weather_WeatherOff_Info.Text    = TryFindResource("MLOLED3StringWeatherOffInfo") as string;


                    // The Uri constructor throws when the resource is missing and the string is
                    // null; the exception is swallowed, and because this is the last step, the
                    // earlier assignments stay in place.
                    LCD_Banner_Text_Info.Source     = new BitmapImage(new Uri(TryFindResource(("MLOLED3_PNG_TabLCD_Banner_img_Info")) as string));

                }
                catch
                {

                }
            }
        }




        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Aborts the monitor thread when the control leaves the visual tree and clears both
        /// fields, so HWMonitorSetTitle can start a new one later.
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
        /// Besides stopping the monitor thread the same way as unloading, this stops and closes the
        /// video and hides the OLED grid on the main window.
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

        /// <summary>
        /// Before removing anything, every preview (both CGIF canvases, both preview images and the
        /// video) is stopped and cleared. The item is then removed from the list picked by
        /// _functionmode and _direction, and the file and its same-named videos are deleted.
        /// </summary>
        public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
        {
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;

            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

            LCD_previewV.Source = null;
            LCD_previewH.Source = null;
            LCD_Video.Close();
            LCD_Video.Source    = null;

            // Mode and direction are matched by substring; "Image" is tested before "Banner" and
            // "V" before "H", so a direction string containing both letters is treated as
            // vertical.
            if (_functionmode.IndexOf("Image")>-1)
            {
                if (_direction.IndexOf("V") > -1)
                {
                    // An out-of-range _listindex or a child of another type throws inside this try
                    // and is ignored; the file deletion further down still runs.
                    try
                    {
                        (WrapPanelImgV.Children[_listindex] as UserControl_ImageVideoV).btnDelete.UnHook();

                        // Every item after the removed one moves down one place, e.g. deleting
                        // index 2 from five children turns the Index values 3 and 4 into 2 and 3,
                        // so each Index matches its position after RemoveAt.
                        for (int i = _listindex + 1; i < WrapPanelImgV.Children.Count; i++)
                        {
                            (WrapPanelImgV.Children[i] as UserControl_ImageVideoV).Index--;
                        }

                        // The item's delete button is unhooked above before the item leaves the
                        // panel.
                        WrapPanelImgV.Children.RemoveAt(_listindex);
                    }
                    catch
                    {

                    }
                }
                else if (_direction.IndexOf("H") > -1)
                {
                    try
                    {
                        (WrapPanelImgH.Children[_listindex] as UserControl_ImageVideoH).btnDelete.UnHook();
                    
                        // Same shift of later indices as in the vertical list, applied to the
                        // horizontal thumbnails.
                        for (int i = _listindex + 1; i < WrapPanelImgH.Children.Count; i++)
                        {
                            (WrapPanelImgH.Children[i] as UserControl_ImageVideoH).Index--;
                        }

                        WrapPanelImgH.Children.RemoveAt(_listindex);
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
                        (WrapPanelBannerV.Children[_listindex] as UserControl_ImageVideoV).btnDelete.UnHook();

                        // Banner thumbnails are reindexed the same way as image thumbnails.
                        for (int i = _listindex + 1; i < WrapPanelBannerV.Children.Count; i++)
                        {
                            (WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).Index--;
                        }

                        WrapPanelBannerV.Children.RemoveAt(_listindex);
                    }
                    catch
                    {

                    }
                }
                else if (_direction.IndexOf("H") > -1)
                {
                    try
                    {
                        (WrapPanelBannerH.Children[_listindex] as UserControl_ImageVideoH).btnDelete.UnHook();

                        // Same reindexing for the horizontal banner list.
                        for (int i = _listindex + 1; i < WrapPanelBannerH.Children.Count; i++)
                        {
                            (WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).Index--;
                        }

                        WrapPanelBannerH.Children.RemoveAt(_listindex);
                    }
                    catch
                    {

                    }
                }
            }

            // The path is split at fixed widths: the last 18 characters are taken as a
            // 15-character stem including its dot, plus a 3-character extension, and everything
            // before them is the folder. E.g. a folder ending in a backslash, then a 14-character
            // name and ".gif", gives the folder and "name." for the video lookups. A path shorter
            // than 18 characters throws here, and nothing in this method catches it.
            if (File.Exists(_filename))
            {
                string _newPath_GIF   = _filename.Substring(0, _filename.Length - 18);
                // Clear 檔名
                string _filename_new = _filename.Substring(_filename.Length - 18, 15);

                //刪除_filename -> gif 文件夾下的GIF，GIF 文件夾路徑 _newPath_GIF ---> LCD/gif ;刪掉同名稱avi,mp4
                string _f = _newPath_GIF + "Video\\" + _filename_new + "avi";
                // Each matching .avi and .mp4 in the Video subfolder is deleted only if it exists.
                string _f2 = _newPath_GIF + "Video\\" + _filename_new + "mp4";
                if (File.Exists(_f))
                {
                    File.Delete(_f);
                }
                if (File.Exists(_f2))
                {
                    File.Delete(_f2);
                }
                // The listed file itself is deleted last, after its videos.
                File.Delete(_filename);
            }
        }

        /// <summary>
        /// Like every page handler, this ignores Checked events raised before bInitial is set, such
        /// as those fired while the XAML is still loading.
        /// </summary>
        private void RdbHardwareMonitor_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                // 當按下"硬體監控"
                CurrentLCDPage = LCDPage.HW_Monitor;
                gridHardwareMonitor.Visibility      = Visibility.Visible;
                gridGifImg.Visibility               = Visibility.Hidden;
                gridBanner.Visibility               = Visibility.Hidden;
                gridClock.Visibility                = Visibility.Hidden;
                gridWeather.Visibility              = Visibility.Hidden;

                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Hidden;

                BannerTextStopPreview();

                LCD_previewV.Source                 = null; 
                LCD_previewH.Source                 = null;

                // The frame rectangles are cleared here and refilled at the end only when the
                // background image exists.
                HardwareMonitor_RectV.Fill          = Brushes.Transparent;
                HardwareMonitor_RectH.Fill          = Brushes.Transparent;

                HardwareMonitor_Rect.Fill           = Brushes.Transparent;
                HardwareMonitor_title.Source        = null;
                HardwareMonitor_1.Source            = null;
                HardwareMonitor_point.Source        = null;
                HardwareMonitor_2.Source            = null;
                HardwareMonitor_3.Source            = null;
                HardwareMonitor_4.Source            = null;
                HardwareMonitor_unit.Source         = null;


                // 如果CGIF在播放，就先關掉
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;

                // 如果CGIF在播放，就先關掉
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                // 上方是垂直，下方是水平方向






                // 讀取硬體監控清單的csv，並存起來
                CheckHMlist();

                // 依照設定，將  "預設硬體監控" 更新
                switch (CurrentHWDesignIndex)
                {
                    // Setting false and then true forces Checked to fire even if the button was
                    // already checked, so the saved design is re-applied to both the vertical and
                    // horizontal preview. A CurrentHWDesignIndex outside 1–4 leaves every design
                    // button untouched.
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

                // 如果背景圖存在才改色
                if (File.Exists(BasePath + @"\LCD\HWMonitor\background\M0-S0-V-R6.png"))
                {
                    // Each colour component is cast to byte; in the default unchecked context an
                    // out-of-range value wraps, e.g. 256 becomes 0 and 300 becomes 44.
                    HardwareMonitor_RectV.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                    HardwareMonitor_RectH.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                }
            }
        }

        /// <summary>
        /// Switches to the GIF/image page and re-selects the current GIF thumbnail in the list that
        /// matches the panel's orientation.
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

                LCD_previewV.Source                 = null;
                LCD_previewH.Source                 = null;

                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_point.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;





                // 如果CGIF在播放，就先關掉
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;

                // 如果CGIF在播放，就先關掉
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                // 上方是垂直，下方是水平方向




                if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
                {

                    // Only indices from 1 to Count−1 are kept, so child 0 is never selected here;
                    // false-then-true re-raises the frame's Checked event so the chosen GIF loads
                    // again.
                    if (CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgH.Children.Count)
                    {
                        (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                        (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // An out-of-range index falls back to 1, which requires the list to hold
                        // at least two children.
                        CurrentGifIndex = 1;

                        (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                        (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                    }
                }
                else
                {

                    if (CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgV.Children.Count)
                    {
                        (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // Same fallback to the first selectable thumbnail as in the horizontal
                        // branch.
                        CurrentGifIndex = 1;

                        (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                }

            }
        }

        /// <summary>
        /// Switches to the banner page and re-selects CurrentBannerIndex in the banner list that
        /// matches the orientation, using the same range check and fallback to 1 as the GIF page.
        /// </summary>
        private void RdbBanner_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                // 當按下"彩帶"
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

                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_point.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;




                // 如果CGIF在播放，就先關掉
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;

                // 如果CGIF在播放，就先關掉
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                // 上方是垂直，下方是水平方向




                if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
                {
                    // Valid banner indices run from 1 to Count−1; the toggle re-raises Checked so
                    // the banner preview reloads.
                    if (CurrentBannerIndex > 0 && CurrentBannerIndex < WrapPanelBannerH.Children.Count)
                    {
                        (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                        (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // Out-of-range indices fall back to 1, which needs at least two children
                        // in the list.
                        CurrentBannerIndex = 1;

                        (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                        (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                    }
                }
                else
                {
                    if (CurrentBannerIndex > 0 && CurrentBannerIndex < WrapPanelBannerV.Children.Count)
                    {
                        (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // Same fallback for the vertical banner list.
                        CurrentBannerIndex = 1;

                        (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the clock page and re-applies the saved clock style.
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

                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_point.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;




                // 如果CGIF在播放，就先關掉
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;

                // 如果CGIF在播放，就先關掉
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                // 上方是垂直，下方是水平方向






                // 依照設定，將 Radio button 更新
                switch (CurrentClockType)
                {
                    // CurrentClockType values 1–5 map to the five clock buttons; only the vertical
                    // buttons are toggled, and any other value selects nothing.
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
                }
            }
        }

        /// <summary>
        /// Switches to the weather page and replays the weather checkbox state.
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

                HardwareMonitor_Rect.Fill = Brushes.Transparent;
  
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_point.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;




                // 如果CGIF在播放，就先關掉
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;

                // 如果CGIF在播放，就先關掉
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                // 上方是垂直，下方是水平方向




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



        /// <summary>
        /// TempBright holds the pending value until Button_Brightness_OK_Click commits it. The
        /// button label is built from the slider's current value, scaled by 10 to a percentage,
        /// rather than from the argument.
        /// </summary>
        public void SetButtonBrightness(int value)
        {
            TempBright = value;

            Button_Brightness.Content = TryFindResource("MLOLED3StringBrightness") as string + (Slider_Brightness._slider.Value * 10).ToString() + "%"; // Brightness ==> LCD 明亮度

        }

        /// <summary>
        /// Cancel pushes the last committed CurrentBright back into the slider and does not touch
        /// the registry or the device.
        /// </summary>
        private void Button_Brightness_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Slider_Brightness.SetFeedBackValue(CurrentBright);
        }
 
        /// <summary>
        /// Commits the pending brightness: it is stored in the registry as a string under
        /// "LCD"/"Brightness" and then sent through SetSBrightness. Clicks before bInitial is set
        /// are ignored.
        /// </summary>
        private void Button_Brightness_OK_Click(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
            {
                return;
            }
            // The OK button is disabled while the value is written, which blocks repeat clicks in
            // quick succession.
            Button_Brightness_OK.IsEnabled = false;

            CurrentBright = TempBright;

            MainData.SetRegKey("LCD", "Brightness", CurrentBright, RegistryValueKind.String);

            MainData.SetSBrightness(CurrentBright.ToString());

            // The button is re-enabled after about 100 ms. The wait runs on a pool thread so the
            // UI stays responsive, and the re-enable goes back through the dispatcher because WPF
            // controls may only be changed on the UI thread.
            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(100);

                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    Button_Brightness_OK.IsEnabled = true;
                }));
            });
        }


        /// <summary>
        /// Toggles the brightness slider panel: a visible panel is hidden, and any other state
        /// (Hidden or Collapsed) becomes visible.
        /// </summary>
        private void Button_Brightness_Click(object sender, RoutedEventArgs e)
        {
            if (gridSlider_Brightness.Visibility == Visibility.Visible)
            {
                gridSlider_Brightness.Visibility = Visibility.Hidden;
            }
            else
            {
                gridSlider_Brightness.Visibility = Visibility.Visible;
            }
        }
    }
}
