/*
 * Drives the settings page for a small LCD panel, where radio buttons switch between five display
 * pages: hardware monitor, image/GIF, banner, clock and music. Each page handler shows its own
 * grid and collapses the others. It then stops video playback and the GIF animation and clears the
 * preview images, and finally re-selects the remembered item so that item's own Checked handler
 * redraws the preview. Localized texts and the page background come from resources through
 * UI_Refresh, which does nothing until bInitial is true. One background thread runs
 * ShowMonitorImg; it is started on load or when titles are set only while Thread_MonitorShow is
 * null, and it is aborted and nulled on unload or Back. Deleting a profile removes its list tile,
 * renumbers the tiles after it and deletes its image file along with any matching video files.
 */
using MediaController;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using System.Windows.Threading;
using Img = System.Windows.Controls.Image;
using UC_DYNAMIC_DASHBOARD;
using System.IO.Pipes;

namespace UC_DYNAMIC_DASHBOARD
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Updates each sensor group's checkbox label with how many of its items are checked,
        /// refreshes the brightness text and localized strings, and makes sure the monitor thread
        /// is running. A group whose count is zero keeps whatever label text it already had.
        /// </summary>
        public void HWMonitorSetTitle()
        {
            // BeginInvoke queues the work on the application dispatcher and returns at once, so
            // this can be called from a non-UI thread, but the labels change only after the call
            // has returned.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                try
                {
                    int index;
                    index = CkbTemperature_GetCheckedCount();
                    if (index > 0)
                    {
                        // The label is looked up by name inside the checkbox's control template.
                        // If the template has not been applied, FindName returns null and the
                        // assignment throws; the catch then skips every later step, including the
                        // thread start. Example: three checked temperature items give "Temperature
                        // (3)".
                        Label label = (Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature);
                        label.Content = "Temperature (" + index + ")";
                    }
                    index = CkbFanSpeed_GetCheckedCount();
                    if (index > 0)
                    {
                        Label label = (Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed);
                        label.Content = "Fan Speed (" + index + ")";
                    }
                    index = CkbVoltage_GetCheckedCount();
                    if (index > 0)
                    {
                        Label label = (Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage);
                        label.Content = "Voltage (" + index + ")";
                    }
                    index = CkbPerformance_GetCheckedCount();
                    if (index > 0)
                    {
                        Label label = (Label)ckbHWM_Performance.Template.FindName("_Label", ckbHWM_Performance);
                        label.Content = "Performance (" + index + ")";
                    }
                    index = CkbStatus_GetCheckedCount();
                    if (index > 0)
                    {
                        Label label = (Label)ckbHWM_HMStatus.Template.FindName("_Label", ckbHWM_HMStatus);
                        label.Content = "Hardware Status (" + index + ")";
                    }

                    // The slider value is multiplied by 10 for display: a value of 7 gives the
                    // localized prefix followed by "70%". A missing resource makes the prefix
                    // null, which concatenates as an empty string, so the text is just "70%".
                    Button_Brightness.Content = TryFindResource("DD_StringBrightness") as string + (Slider_Brightness._slider.Value * 10).ToString() + "%";

                    // Runs after the labels are set; it has no effect until bInitial is true.
                    UI_Refresh();

                    // This shares the null-check guard with UserControl_Loaded, so whichever runs
                    // first creates the thread and the other leaves it alone. Only one
                    // ShowMonitorImg loop is started until Unloaded or Back nulls the field again.
                    if (Thread_MonitorShow == null)
                    {
                        ThreadStart_MonitorShow = ShowMonitorImg;
                        Thread_MonitorShow = new Thread(ThreadStart_MonitorShow);
                        // A background thread does not keep the process alive after the windows
                        // close.
                        Thread_MonitorShow.IsBackground = true;
                        Thread_MonitorShow.Start();
                    }
                }
                catch (Exception ex)
                {
                    // Failures are only written to the console, and the remaining steps of this
                    // dispatcher callback are skipped.
                    Console.WriteLine(ex.Message);
                }
            }));
        }
        /// <summary>
        /// Applies the platform-specific background and all localized texts and colours, only when
        /// bInitial is true. The background and the texts are in separate try blocks, so a failed
        /// background lookup does not stop the texts from being set.
        /// </summary>
        public void UI_Refresh()
        {
            if (bInitial)
            {
                try
                {
                    // UI_Platform is a uint, so the comparison uses uint literals. Platforms 5 and
                    // 6 both get the pink background, and every other value gets the default one.
                    if (DataCenter.PlatformInfo.UI_Platform.Equals(5u))
                    {
                        CanvasMain.Background = new ImageBrush((System.Windows.Application.Current.TryFindResource("PNG_DCv2_bg_pink") as BitmapImage));
                    }
                    else if (DataCenter.PlatformInfo.UI_Platform.Equals(6u))
                    {
                        CanvasMain.Background = new ImageBrush((System.Windows.Application.Current.TryFindResource("PNG_DCv2_bg_pink") as BitmapImage));
                    }
                    else
                    {
                        CanvasMain.Background = new ImageBrush((System.Windows.Application.Current.TryFindResource("MVISION2_Main_NewButton_Background_default") as BitmapImage));
                    }
                }
                catch { }

                try
                {
                    // A resource key that is not found makes "as string" yield null, which leaves
                    // the text element empty rather than throwing.
                    LCD_Switch.Text = TryFindResource("DD_StringLCDDisplay") as string;
                    LCD_Preview.Text = TryFindResource("DD_StringPreview") as string;

                    LCD_HW_Choose.Text = TryFindResource("DD_StringChoose3Items") as string;
                    LCD_HardwareMonitor_Display.Text = TryFindResource("DD_StringDisplay") as string;
                    LCD_HardwareMonitor_Display.Foreground = TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_HardwareMonitor_ChooseUp5.Text = TryFindResource("DD_StringChoose5Items") as string;
                    LCD_HardwareMonitor_LuckyMode.Text = TryFindResource("DD_StringLuckyMode") as string;
                    LCD_HardwareMonitor_LuckyMode.Foreground = TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_HardwareMonitor_Design.Text = TryFindResource("DD_StringDesign") as string;
                    LCD_HardwareMonitor_Design.Foreground = TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;

                    LCD_Image_Display.Text = TryFindResource("DD_StringDisplay") as string;
                    LCD_Image_Display.Foreground = TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Image_FormatV.Text = TryFindResource("DD_StringImageSupportFileV") as string;

                    LCD_Banner_Step1.Text = TryFindResource("DD_StringChooseBackground") as string;
                    LCD_Banner_Step1.Foreground = TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Banner_Step2.Text = TryFindResource("DD_StringTypeText") as string;
                    LCD_Banner_Step2.Foreground = TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Banner_FormatV.Text = TryFindResource("DD_StringBannerSupportFileV") as string;

                    LCD_Clock_Choose.Text = TryFindResource("DD_StringChooseClock") as string;
                    LCD_Clock_Choose.Foreground = TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Music.Text = TryFindResource("DYNAMICDASHBOARD_StringMusicDisplay") as string;
                    LCD_Music_Info.Text = TryFindResource("DYNAMICDASHBOARD_StringMusicInfo") as string;
                    LCD_Music.Foreground = TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;
                    LCD_Music_Info.Foreground = TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush;

                    // Same formula as in HWMonitorSetTitle: the slider value times 10, followed by
                    // "%".
                    Button_Brightness.Content = TryFindResource("DD_StringBrightness") as string + (Slider_Brightness._slider.Value * 10).ToString() + "%";
                }
                catch { }
            }
        }

        /// <summary>
        /// Chooses the title layout by platform before the first refresh. On platforms 13 and 14
        /// the icon is shown, the image stack moves up 15 units and the title sits 119 units from
        /// the top. On all other platforms the icon is collapsed and the title is placed at 90 left
        /// and 103 top.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            uint uiPlatform = DataCenter.PlatformInfo.UI_Platform;
            // The range is inclusive: 13 and 14 match, while 12 and 15 take the else branch.
            if (13 <= uiPlatform && uiPlatform <= 14)
            {
                Image_icon.Visibility = Visibility.Visible;
                ImageStack.Margin = new Thickness(0, -15, 0, 0);
                _Title.Margin = new Thickness(0, 119, 0, 0);
            }
            else
            {
                Image_icon.Visibility = Visibility.Collapsed;
                ImageStack.Margin = new Thickness(0, 0, 0, 0);
                _Title.Margin = new Thickness(90, 103, 0, 0);
            }

            try
            {
                // The texts are refreshed before the title is set. While bInitial is false this
                // call changes nothing, but the title is still assigned.
                UI_Refresh();

                _Title.Content = TryFindResource("DYNAMICLabelTitle") as string;

                // Loaded can fire again when the control re-enters the visual tree. The null check
                // keeps a second monitor thread from starting while one is still held.
                if (Thread_MonitorShow == null)
                {
                    ThreadStart_MonitorShow = ShowMonitorImg;
                    Thread_MonitorShow = new Thread(ThreadStart_MonitorShow);
                    Thread_MonitorShow.IsBackground = true;
                    Thread_MonitorShow.Start();
                }
            }
            catch {; }
        }

        /// <summary>
        /// Stops the monitor thread when the control leaves the visual tree. Clearing both fields
        /// lets the next Loaded or HWMonitorSetTitle call create a fresh thread.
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
        /// Does the same thread teardown as Unloaded and also stops and closes the video player
        /// used for previews.
        /// </summary>
        public void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            if (Thread_MonitorShow != null)
            {
                Thread_MonitorShow.Abort();
                ThreadStart_MonitorShow = null;
                Thread_MonitorShow = null;
            }

            // Stop halts playback, and Close releases the media the element has open.
            LCD_Video.Stop();
            LCD_Video.Close();
        }

        /// <summary>
        /// Removes one tile from the image or banner list and deletes its files. The GIF animation,
        /// the preview image and the video player are all released first, before any file is
        /// deleted.
        /// </summary>
        public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
        {
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            LCD_previewV.Source = null;
            LCD_Video.Close();
            LCD_Video.Source = null;

            // The mode is matched by substring: any mode containing "Image" uses the image panel.
            // "Banner" is tested only when "Image" is absent. Any other mode skips straight to the
            // file deletion.
            if (_functionmode.IndexOf("Image") > -1)
            {
                try
                {
                    (WrapPanelImgV.Children[_listindex] as UserControl_ImageVideoV).btnDelete.UnHook();

                    // Tiles after the removed one shift down by one so their Index matches their
                    // new position. For example, deleting index 2 of 5 children changes the Index
                    // values of the tiles at 3 and 4 to 2 and 3. The deleted tile's button is
                    // unhooked before the tile is removed.
                    for (int i = _listindex + 1; i < WrapPanelImgV.Children.Count; i++)
                        (WrapPanelImgV.Children[i] as UserControl_ImageVideoV).Index--;

                    // An out-of-range index or a child of another type throws inside the try; the
                    // catch skips the rest of the list update, but the file deletion below still
                    // runs.
                    WrapPanelImgV.Children.RemoveAt(_listindex);
                }
                catch { }
            }
            else if (_functionmode.IndexOf("Banner") > -1)
            {
                try
                {
                    (WrapPanelBannerV.Children[_listindex] as UserControl_ImageVideoV).btnDelete.UnHook();

                    for (int i = _listindex + 1; i < WrapPanelBannerV.Children.Count; i++)
                        (WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).Index--;

                    WrapPanelBannerV.Children.RemoveAt(_listindex);
                }
                catch { }
            }

            // The last 18 characters of the path are treated as a 15-character name part followed
            // by a 3-character extension. For "C:\Lib\abcdefghijklmn.png", source is "C:\Lib\" and
            // searchName is "abcdefghijklmn.", so the video paths become
            // "C:\Lib\Video\abcdefghijklmn.avi" and the same name ending in "mp4".
            if (File.Exists(_filename))
            {
                // A path shorter than 18 characters makes Substring throw, and this part is
                // outside any try block.
                string source = _filename.Substring(0, _filename.Length - 18); //png
                string searchName = _filename.Substring(_filename.Length - 18, 15);
                string video_avi = source + "Video\\" + searchName + "avi";
                string video_mp4 = source + "Video\\" + searchName + "mp4";
                // Either video file is deleted only if it exists. The image file is deleted last.
                if (File.Exists(video_avi)) File.Delete(video_avi);
                if (File.Exists(video_mp4)) File.Delete(video_mp4);
                File.Delete(_filename);
            }
        }

        /// <summary>
        /// Shows the hardware monitor page, but only after initialization. It makes the
        /// customization rectangles visible but transparent and clears every digit and unit image.
        /// After rebuilding the item list with CheckHMlist, it re-selects the stored design so that
        /// design's handler repaints the preview.
        /// </summary>
        private void RdbHardwareMonitor_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == true)
            {
                CheckMultiInfoWarning();
                CurrentLCDPage = LCDPage.HW_Monitor;
                gridHardwareMonitor.Visibility = Visibility.Visible;
                gridGifImg.Visibility = Visibility.Collapsed;
                gridBanner.Visibility = Visibility.Collapsed;
                gridClock.Visibility = Visibility.Collapsed;
                gridMusic.Visibility = Visibility.Collapsed;
                Grid_HW_font.Visibility = Visibility.Visible;
                Grid_HW_bg.Visibility = Visibility.Visible;

                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Collapsed;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewValue_single.Source = null;
                LCD_previewValue_multi.Source = null;
                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                
                HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_bg.Visibility = Visibility.Visible;
                HardwareMonitor_Customize_single_font.Visibility = Visibility.Visible;
                HardwareMonitor_Customize_multi_font.Visibility = Visibility.Visible;
                HardwareMonitor_Rect.Visibility = Visibility.Visible;

                HardwareMonitor_RectV.Fill = Brushes.Transparent;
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

                CheckHMlist();
                // Setting IsChecked to false and then true forces a Checked event even when the
                // button was already checked, because the event fires only on a change to true. A
                // CurrentHWDesignIndex outside 1 to 4 selects no design.
                switch (CurrentHWDesignIndex)
                {
                    case 1:
                        rdbDefaultHardwareMonitorV1.IsChecked = false;
                        rdbDefaultHardwareMonitorV1.IsChecked = true;
                        break;
                    case 2:
                        rdbDefaultHardwareMonitorV2.IsChecked = false;
                        rdbDefaultHardwareMonitorV2.IsChecked = true;
                        break;
                    case 3:
                        rdbDefaultHardwareMonitorV3.IsChecked = false;
                        rdbDefaultHardwareMonitorV3.IsChecked = true;
                        break;
                    case 4:
                        rdbDefaultHardwareMonitorV4.IsChecked = false;
                        rdbDefaultHardwareMonitorV4.IsChecked = true;
                        break;
                }

                // The frame colour is applied only when this particular background file exists.
                // The int colour fields are cast to byte, which keeps the low 8 bits by default,
                // so 300 becomes 44.
                if (File.Exists(BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png"))
                    HardwareMonitor_RectV.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
            }
        }

        /// <summary>
        /// Enables Apply whether or not initialization is done, then, once initialized, shows the
        /// image page with all hardware-monitor visuals collapsed and cleared.
        /// </summary>
        private void RdbGifImage_Checked(object sender, RoutedEventArgs e)
        {
            Button_LCDApply.IsEnabled = true;
            if (bInitial == true)
            {
                CurrentLCDPage = LCDPage.GifImg;
                gridHardwareMonitor.Visibility = Visibility.Collapsed;
                gridGifImg.Visibility = Visibility.Visible;
                gridBanner.Visibility = Visibility.Collapsed;
                gridClock.Visibility = Visibility.Collapsed;
                gridMusic.Visibility = Visibility.Collapsed;
                Grid_HW_bg.Visibility = Visibility.Collapsed;
                Grid_HW_font.Visibility = Visibility.Collapsed;

                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Collapsed;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewValue_single.Source = null;
                LCD_previewValue_multi.Source = null;
                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_bg.Visibility = Visibility.Collapsed;
                HardwareMonitor_Customize_single_font.Visibility = Visibility.Collapsed;
                HardwareMonitor_Customize_multi_font.Visibility = Visibility.Collapsed;
                HardwareMonitor_Rect.Visibility = Visibility.Collapsed;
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

                // Index 0 is never re-selected: only 1 to Count-1 count as valid. With four
                // children, a stored index of 3 is re-selected, while 0 or 4 falls back to slot 1.
                if ((CurrentGifIndex > 0) && (CurrentGifIndex < WrapPanelImgV.Children.Count))
                {
                    (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                    (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                }
                else
                {
                    // The fallback slot is checked only when the panel has at least two children.
                    CurrentGifIndex = 1;
                    if (WrapPanelImgV.Children.Count > 1)
                    {
                        (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same page switch for banners. Unlike the other page handlers, this one does not call
        /// BannerTextStopPreview, so any running banner text preview is left running.
        /// </summary>
        private void RdbBanner_Checked(object sender, RoutedEventArgs e)
        {
            Button_LCDApply.IsEnabled = true;
            if (bInitial == true)
            {
                CurrentLCDPage = LCDPage.Banner;
                gridHardwareMonitor.Visibility = Visibility.Collapsed;
                gridGifImg.Visibility = Visibility.Collapsed;
                gridBanner.Visibility = Visibility.Visible;
                gridClock.Visibility = Visibility.Collapsed;
                gridMusic.Visibility = Visibility.Collapsed;
                Grid_HW_bg.Visibility = Visibility.Collapsed;
                Grid_HW_font.Visibility = Visibility.Collapsed;

                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Collapsed;
                LCD_previewV.Source = null;
                LCD_previewValue_single.Source = null;
                LCD_previewValue_multi.Source = null;
                HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_bg.Visibility = Visibility.Collapsed;
                HardwareMonitor_Customize_single_font.Visibility = Visibility.Collapsed;
                HardwareMonitor_Customize_multi_font.Visibility = Visibility.Collapsed;
                HardwareMonitor_Rect.Visibility = Visibility.Collapsed;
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

                // Uses the same validity rule as the image page: only indexes from 1 to Count-1
                // are re-selected, and anything else falls back to slot 1.
                if ((CurrentBannerIndex > 0) && (CurrentBannerIndex < WrapPanelBannerV.Children.Count))
                {
                    (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                    (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                }
                else
                {
                    // The fallback slot is checked only when the panel has at least two children.
                    CurrentBannerIndex = 1;
                    if (WrapPanelBannerV.Children.Count > 1)
                    {
                        (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the clock page and re-selects the stored clock style so its Checked handler draws
        /// the preview.
        /// </summary>
        private void RdbClock_Checked(object sender, RoutedEventArgs e)
        {
            Button_LCDApply.IsEnabled = true;
            if (bInitial == true)
            {
                CurrentLCDPage = LCDPage.Clock;
                gridHardwareMonitor.Visibility = Visibility.Collapsed;
                gridGifImg.Visibility = Visibility.Collapsed;
                gridBanner.Visibility = Visibility.Collapsed;
                gridClock.Visibility = Visibility.Visible;
                gridMusic.Visibility = Visibility.Collapsed;
                Grid_HW_bg.Visibility = Visibility.Collapsed;
                Grid_HW_font.Visibility = Visibility.Collapsed;

                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Collapsed;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewValue_single.Source = null;
                LCD_previewValue_multi.Source = null;
                HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_bg.Visibility = Visibility.Collapsed;
                HardwareMonitor_Customize_single_font.Visibility = Visibility.Collapsed;
                HardwareMonitor_Customize_multi_font.Visibility = Visibility.Collapsed;
                HardwareMonitor_Rect.Visibility = Visibility.Collapsed;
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


                // Each case toggles the button false and then true so Checked fires again. A
                // CurrentClockType outside 1 to 10 leaves every clock button unchanged.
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

                    case 6:
                        rdbDefaultClockV6.IsChecked = false;
                        rdbDefaultClockV6.IsChecked = true;
                        break;

                    case 7:
                        rdbDefaultClockV7.IsChecked = false;
                        rdbDefaultClockV7.IsChecked = true;
                        break;

                    case 8:
                        rdbDefaultClockV8.IsChecked = false;
                        rdbDefaultClockV8.IsChecked = true;
                        break;

                    case 9:
                        rdbDefaultClockV9.IsChecked = false;
                        rdbDefaultClockV9.IsChecked = true;
                        break;

                    case 10:
                        rdbDefaultClockV10.IsChecked = false;
                        rdbDefaultClockV10.IsChecked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Shows the music page and, after the shared teardown, starts a looping preview animation
        /// on the same canvas that the other pages clear.
        /// </summary>
        private void RdbMusic_Checked(object sender, RoutedEventArgs e)
        {
            Button_LCDApply.IsEnabled = true;
            if (bInitial == true)
            {
                CurrentLCDPage = LCDPage.Music;
                gridHardwareMonitor.Visibility = Visibility.Collapsed;
                gridGifImg.Visibility = Visibility.Collapsed;
                gridBanner.Visibility = Visibility.Collapsed;
                gridClock.Visibility = Visibility.Collapsed;
                gridMusic.Visibility = Visibility.Visible;
                Grid_HW_bg.Visibility = Visibility.Collapsed;
                Grid_HW_font.Visibility = Visibility.Collapsed;

                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Collapsed;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewValue_single.Source = null;
                LCD_previewValue_multi.Source = null;
                HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_Customize_bg.Visibility = Visibility.Collapsed;
                HardwareMonitor_Customize_single_font.Visibility = Visibility.Collapsed;
                HardwareMonitor_Customize_multi_font.Visibility = Visibility.Collapsed;
                HardwareMonitor_Rect.Visibility = Visibility.Collapsed;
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

                // A new parser replaces the one just stopped. Because every page handler and
                // profile delete calls Stop on the current instance, this animation is stopped
                // when another page is chosen.
                _CGIFParseV = new CGIFParse();
                // The GIF path is built under the 32-bit Program Files special folder, with the
                // Images subfolder joined to the file name.
                _CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD\\Images", "music_player.gif"), Canvas_CGIFParseV, false, true, 10);
                _CGIFParseV.Start();
            }
        }

        /// <summary>
        /// Stores value times 10 in TempBright, but the button text is computed from the slider's
        /// current value, not from the parameter. The two agree only when the slider already holds
        /// value; for example, value 5 gives TempBright 50 while the text shows the slider value
        /// times 10.
        /// </summary>
        public void SetButtonBrightness(int value)
        {
            TempBright = value * 10;
            Button_Brightness.Content = TryFindResource("DD_StringBrightness") as string + (Slider_Brightness._slider.Value * 10).ToString() + "%";
        }
    }
}
