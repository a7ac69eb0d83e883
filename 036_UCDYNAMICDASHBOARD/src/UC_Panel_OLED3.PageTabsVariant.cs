/*
 * Drives the page switching and preview area of a WPF dashboard panel that sends content to an
 * LCD. It switches among five content pages (hardware monitor, GIF/image, banner, clock and
 * music), refreshes localized texts and brushes from resources, runs a background thread on
 * ShowMonitorImg, and deletes saved image or banner entries together with their companion video
 * files. Every page handler except Banner runs the same teardown before showing its page: it stops
 * and closes the video, clears the preview images, makes the hardware monitor layers transparent,
 * and stops the GIF parser. After that teardown, each handler reselects the stored choice by
 * setting a radio button to false and then true, so that button's Checked handler runs again even
 * if it was already checked. Most work is gated on bInitial. The monitor thread is created only
 * while its field is null, and Unloaded or Back aborts it and resets the field.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Windows.Resources;
using Microsoft.Win32;
using CommonAPI;
using DataAccess;
using System.Threading;

namespace UC_DYNAMIC_DASHBOARD
{
public partial class UC_Panel_OLED3
{
    /// <summary>
    /// Updates the category headers with their checked counts, refreshes the brightness text, and
    /// makes sure the monitor thread is running. It can be called from any thread because the work
    /// is queued to the UI dispatcher.
    /// </summary>
    public void HWMonitorSetTitle()
    {
        // BeginInvoke returns at once and the body runs later on the UI thread, so the labels are
        // not yet updated when this method returns.
        Application.Current.Dispatcher.BeginInvoke(new System.Action(delegate()
        {
            try
            {
                // Each header label is found by the name "_Label" inside its checkbox's control
                // template. A count of zero leaves that label's current text as it is, so the
                // number shown stays whatever was last written.
                int num = this.CkbTemperature_GetCheckedCount();
                if (num > 0)
                {
                    ((Label)this.ckbHWM_Temperature.Template.FindName("_Label", this.ckbHWM_Temperature)).Content = "Temperature (" + num.ToString() + ")";
                }
                // Fan speed, voltage, performance and hardware status follow the same pattern,
                // each with its own count helper and checkbox.
                num = this.CkbFanSpeed_GetCheckedCount();
                if (num > 0)
                {
                    ((Label)this.ckbHWM_FanSpeed.Template.FindName("_Label", this.ckbHWM_FanSpeed)).Content = "Fan Speed (" + num.ToString() + ")";
                }
                num = this.CkbVoltage_GetCheckedCount();
                if (num > 0)
                {
                    ((Label)this.ckbHWM_Voltage.Template.FindName("_Label", this.ckbHWM_Voltage)).Content = "Voltage (" + num.ToString() + ")";
                }
                num = this.CkbPerformance_GetCheckedCount();
                if (num > 0)
                {
                    ((Label)this.ckbHWM_Performance.Template.FindName("_Label", this.ckbHWM_Performance)).Content = "Performance (" + num.ToString() + ")";
                }
                num = this.CkbStatus_GetCheckedCount();
                if (num > 0)
                {
                    ((Label)this.ckbHWM_HMStatus.Template.FindName("_Label", this.ckbHWM_HMStatus)).Content = "Hardware Status (" + num.ToString() + ")";
                }
                // The slider value is multiplied by 10 to get a percentage, so a slider at 7 shows
                // the prefix followed by "70%". If the resource is missing, the as-cast yields
                // null, which string concatenation treats as empty.
                this.Button_Brightness.Content = (base.TryFindResource("DD_StringBrightness") as string) + (this.Slider_Brightness._slider.Value * 10.0).ToString() + "%";
                // UI_Refresh does nothing until bInitial is set, so this call may have no effect
                // during early setup.
                this.UI_Refresh();
                // The null check means repeated calls never start a second thread.
                // UserControl_Loaded uses the same check, so whichever of the two runs first
                // creates the thread.
                if (this.Thread_MonitorShow == null)
                {
                    this.ThreadStart_MonitorShow = new ThreadStart(this.ShowMonitorImg);
                    this.Thread_MonitorShow = new Thread(this.ThreadStart_MonitorShow);
                    // A background thread does not keep the process alive after the last
                    // foreground thread ends.
                    this.Thread_MonitorShow.IsBackground = true;
                    this.Thread_MonitorShow.Start();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the queued work, such as a template part that cannot be found, is
                // only written to the console and the rest of the body is skipped.
                Console.WriteLine(ex.Message);
            }
        }), new object[0]);
    }

    /// <summary>
    /// Reapplies the panel background and every localized text and foreground brush from resources,
    /// but only after bInitial is set. The background and the texts sit in separate try blocks, so
    /// a failure in one does not skip the other.
    /// </summary>
    public void UI_Refresh()
    {
        if (this.bInitial)
        {
            try
            {
                // Platform values 5 and 6 both get the same pink background image; every other
                // value gets the default button background. If the resource is not a BitmapImage,
                // the as-cast passes null to the ImageBrush.
                if (DataCenter.PlatformInfo.UI_Platform.Equals(5U))
                {
                    this.CanvasMain.Background = new ImageBrush(Application.Current.TryFindResource("PNG_DCv2_bg_pink") as BitmapImage);
                }
                else if (DataCenter.PlatformInfo.UI_Platform.Equals(6U))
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
            try
            {
                // TryFindResource returns null for a missing key, and the as-cast also yields null
                // when the resource is not a string, so a label can end up empty instead of
                // raising an error.
                this.LCD_Switch.Text = (base.TryFindResource("DD_StringLCDDisplay") as string);
                this.LCD_Preview.Text = (base.TryFindResource("DD_StringPreview") as string);
                this.LCD_HW_Choose.Text = (base.TryFindResource("DD_StringChoose3Items") as string);
                this.LCD_HardwareMonitor_Display.Text = (base.TryFindResource("DD_StringDisplay") as string);
                // Every Foreground here uses the same brush resource. If that resource is not a
                // SolidColorBrush, the cast yields null and the assignment clears the brush.
                this.LCD_HardwareMonitor_Display.Foreground = (base.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush);
                this.LCD_HardwareMonitor_ChooseUp5.Text = (base.TryFindResource("DD_StringChoose5Items") as string);
                this.LCD_HardwareMonitor_LuckyMode.Text = (base.TryFindResource("DD_StringLuckyMode") as string);
                this.LCD_HardwareMonitor_LuckyMode.Foreground = (base.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush);
                this.LCD_HardwareMonitor_Design.Text = (base.TryFindResource("DD_StringDesign") as string);
                this.LCD_HardwareMonitor_Design.Foreground = (base.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush);
                this.LCD_Image_Display.Text = (base.TryFindResource("DD_StringDisplay") as string);
                this.LCD_Image_Display.Foreground = (base.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush);
                this.LCD_Image_FormatV.Text = (base.TryFindResource("DD_StringImageSupportFileV") as string);
                this.LCD_Banner_Step1.Text = (base.TryFindResource("DD_StringChooseBackground") as string);
                this.LCD_Banner_Step1.Foreground = (base.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush);
                this.LCD_Banner_Step2.Text = (base.TryFindResource("DD_StringTypeText") as string);
                this.LCD_Banner_Step2.Foreground = (base.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush);
                this.LCD_Banner_FormatV.Text = (base.TryFindResource("DD_StringBannerSupportFileV") as string);
                this.LCD_Clock_Choose.Text = (base.TryFindResource("DD_StringChooseClock") as string);
                this.LCD_Clock_Choose.Foreground = (base.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush);
                // The two music texts use keys with a different prefix from the other labels;
                // their foregrounds are set just after them.
                this.LCD_Music.Text = (base.TryFindResource("DYNAMICDASHBOARD_StringMusicDisplay") as string);
                this.LCD_Music_Info.Text = (base.TryFindResource("DYNAMICDASHBOARD_StringMusicInfo") as string);
                this.LCD_Music.Foreground = (base.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush);
                this.LCD_Music_Info.Foreground = (base.TryFindResource("MVISION2_Main_NewButton_Foreground") as SolidColorBrush);
                // Same brightness text as in HWMonitorSetTitle. Both read the slider, not
                // TempBright.
                this.Button_Brightness.Content = (base.TryFindResource("DD_StringBrightness") as string) + (this.Slider_Brightness._slider.Value * 10.0).ToString() + "%";
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Chooses the header layout by platform, refreshes the texts, sets the title, and starts the
    /// monitor thread if none is running.
    /// </summary>
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        switch (DataCenter.PlatformInfo.UI_Platform)
        {
            // Platforms 13 and 14 show the icon, lift the image stack by 15 units and place the
            // title at the left edge. All other platforms hide the icon and indent the title by 90
            // units instead.
            case 13U:
            case 14U:
                this.Image_icon.Visibility = Visibility.Visible;
                this.ImageStack.Margin = new Thickness(0.0, -15.0, 0.0, 0.0);
                this._Title.Margin = new Thickness(0.0, 113.0, 0.0, 0.0);
                break;
            default:
                this.Image_icon.Visibility = Visibility.Hidden;
                this.ImageStack.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
                this._Title.Margin = new Thickness(90.0, 113.0, 0.0, 0.0);
                break;
        }
        // Any error from the refresh, the title lookup or the thread start is swallowed, so the
        // panel still loads.
        try
        {
            this.UI_Refresh();
            this._Title.Content = (base.TryFindResource("DYNAMICLabelTitle") as string);
            // Same null check as in HWMonitorSetTitle, so loading again after Unloaded starts a
            // fresh thread.
            if (this.Thread_MonitorShow == null)
            {
                this.ThreadStart_MonitorShow = new ThreadStart(this.ShowMonitorImg);
                this.Thread_MonitorShow = new Thread(this.ThreadStart_MonitorShow);
                this.Thread_MonitorShow.IsBackground = true;
                this.Thread_MonitorShow.Start();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Aborts the monitor thread and clears both fields. Clearing them is what lets the next Loaded
    /// or HWMonitorSetTitle call start a new thread.
    /// </summary>
    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
        if (this.Thread_MonitorShow != null)
        {
            this.Thread_MonitorShow.Abort();
            this.ThreadStart_MonitorShow = null;
            this.Thread_MonitorShow = null;
        }
    }

    /// <summary>
    /// Performs the same thread teardown as Unloaded, then also stops and closes the LCD video.
    /// </summary>
    public void Button_Back_Click(object sender, RoutedEventArgs e)
    {
        if (this.Thread_MonitorShow != null)
        {
            this.Thread_MonitorShow.Abort();
            this.ThreadStart_MonitorShow = null;
            this.Thread_MonitorShow = null;
        }
        this.LCD_Video.Stop();
        this.LCD_Video.Close();
    }

    /// <summary>
    /// Removes one entry from the image or banner list, renumbers the later entries, and deletes
    /// the saved file and any matching AVI or MP4. The GIF animation and video preview are stopped
    /// and their sources dropped first, before the list or any file is touched.
    /// </summary>
    public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
    {
        this._CGIFParseV.Stop();
        this.Canvas_CGIFParseV.Children.Clear();
        this.Canvas_CGIFParseV.Background = Brushes.Transparent;
        this.LCD_previewV.Source = null;
        this.LCD_Video.Close();
        this.LCD_Video.Source = null;
        // The mode is matched by substring. Text containing "Image" targets the image list,
        // otherwise text containing "Banner" targets the banner list. If it contains neither, no
        // list changes, but the file deletion below still runs.
        if (_functionmode.IndexOf("Image") > -1)
        {
            try
            {
                ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[_listindex]).btnDelete.UnHook();
                // Each later tile's Index is reduced by one so it keeps matching its position
                // after the removal. For example, removing index 2 from five tiles turns indices 3
                // and 4 into 2 and 3.
                for (int i = _listindex + 1; i < this.WrapPanelImgV.Children.Count; i++)
                {
                    ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[i]).Index--;
                }
                // An out-of-range index, or a child that is not a UserControl_ImageVideoV, throws
                // inside the try and is swallowed, leaving the list as it was up to that point.
                this.WrapPanelImgV.Children.RemoveAt(_listindex);
            }
            catch
            {
            }
        }
        else if (_functionmode.IndexOf("Banner") > -1)
        {
            // Same unhook, renumber and remove sequence as the image branch, applied to the banner
            // panel.
            try
            {
                ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[_listindex]).btnDelete.UnHook();
                for (int j = _listindex + 1; j < this.WrapPanelBannerV.Children.Count; j++)
                {
                    ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[j]).Index--;
                }
                this.WrapPanelBannerV.Children.RemoveAt(_listindex);
            }
            catch
            {
            }
        }
        // File work happens only if the given file exists. If it does not, the companion videos
        // are not looked for either.
        if (File.Exists(_filename))
        {
            // The name is assumed to be the last 18 characters: a 14-character stem, a dot and a
            // 3-character extension. For "...\abcdefghijklmn.png", text is the folder up to the
            // separator and str is "abcdefghijklmn." including the dot.
            string text = _filename.Substring(0, _filename.Length - 18);
            string str = _filename.Substring(_filename.Length - 18, 15);
            // The companion videos sit in a "Video" subfolder with the same stem. The example
            // gives "...\Video\abcdefghijklmn.avi" and the matching ".mp4".
            string text2 = text + "Video\\" + str + "avi";
            string text3 = text + "Video\\" + str + "mp4";
            if (File.Exists(text2))
            {
                File.Delete(text2);
            }
            if (File.Exists(text3))
            {
                File.Delete(text3);
            }
            // The image file itself is deleted last, after any companion videos.
            File.Delete(_filename);
        }
    }

    /// <summary>
    /// Shows the hardware monitor page, clears the other previews, and reselects the stored design.
    /// Nothing happens until bInitial is set, and CheckMultiInfoWarning runs before the page is
    /// switched.
    /// </summary>
    private void RdbHardwareMonitor_Checked(object sender, RoutedEventArgs e)
    {
        if (this.bInitial)
        {
            this.CheckMultiInfoWarning();
            this.CurrentLCDPage = UC_Panel_OLED3.LCDPage.HW_Monitor;
            this.gridHardwareMonitor.Visibility = Visibility.Visible;
            this.gridGifImg.Visibility = Visibility.Hidden;
            this.gridBanner.Visibility = Visibility.Hidden;
            this.gridClock.Visibility = Visibility.Hidden;
            this.gridMusic.Visibility = Visibility.Hidden;
            // This is the only page that shows the hardware monitor font and background grids;
            // every other page handler hides them.
            this.Grid_HW_font.Visibility = Visibility.Visible;
            this.Grid_HW_bg.Visibility = Visibility.Visible;
            this.LCD_Video.Stop();
            this.LCD_Video.Close();
            this.LCD_Video.Visibility = Visibility.Hidden;
            // Stops the banner text preview. The Banner handler is the one page handler that does
            // not call this.
            this.BannerTextStopPreview();
            this.LCD_previewV.Source = null;
            this.LCD_previewValue_single.Source = null;
            this.LCD_previewValue_multi.Source = null;
            this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
            // Unlike the other pages, the customize layers and the frame rectangle stay visible
            // here, only with transparent fills, so the design selection can repaint them.
            this.HardwareMonitor_Customize_bg.Visibility = Visibility.Visible;
            this.HardwareMonitor_Customize_single_font.Visibility = Visibility.Visible;
            this.HardwareMonitor_Customize_multi_font.Visibility = Visibility.Visible;
            this.HardwareMonitor_Rect.Visibility = Visibility.Visible;
            // Only this handler clears HardwareMonitor_RectV; it is filled again below only when
            // the frame background file exists.
            this.HardwareMonitor_RectV.Fill = Brushes.Transparent;
            this.HardwareMonitor_title.Source = null;
            this.HardwareMonitor_1.Source = null;
            this.HardwareMonitor_point.Source = null;
            this.HardwareMonitor_2.Source = null;
            this.HardwareMonitor_3.Source = null;
            this.HardwareMonitor_4.Source = null;
            this.HardwareMonitor_unit.Source = null;
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this.Canvas_CGIFParseV.Background = Brushes.Transparent;
            // The hardware list is checked before the design is reselected, so the design's
            // handler sees the updated list.
            this.CheckHMlist();
            // Setting the design's radio button false and then true makes its Checked handler run
            // even if it was already selected. An index outside 1 to 4 reselects nothing and
            // leaves the preview cleared.
            switch (this.CurrentHWDesignIndex)
            {
                case 1:
                    this.rdbDefaultHardwareMonitorV1.IsChecked = false;
                    this.rdbDefaultHardwareMonitorV1.IsChecked = true;
                    break;
                case 2:
                    this.rdbDefaultHardwareMonitorV2.IsChecked = false;
                    this.rdbDefaultHardwareMonitorV2.IsChecked = true;
                    break;
                case 3:
                    this.rdbDefaultHardwareMonitorV3.IsChecked = false;
                    this.rdbDefaultHardwareMonitorV3.IsChecked = true;
                    break;
                case 4:
                    this.rdbDefaultHardwareMonitorV4.IsChecked = false;
                    this.rdbDefaultHardwareMonitorV4.IsChecked = true;
                    break;
            }
            // When the frame background image exists, the frame is painted with the stored RGB
            // components. Each cast to byte keeps only the low 8 bits, so a value of 256 becomes
            // 0.
            if (File.Exists(this.BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png"))
            {
                this.HardwareMonitor_RectV.Fill = new SolidColorBrush(Color.FromRgb((byte)this.CurrentHWFrameColorR, (byte)this.CurrentHWFrameColorG, (byte)this.CurrentHWFrameColorB));
            }
        }
    }

    /// <summary>
    /// Enables Apply even before bInitial is set, then shows the GIF/image page and reselects the
    /// stored entry from the image panel.
    /// </summary>
    private void RdbGifImage_Checked(object sender, RoutedEventArgs e)
    {
        // This line runs before the bInitial check, so Apply is enabled even when the rest of the
        // handler is skipped. The banner, clock and music handlers do the same.
        this.Button_LCDApply.IsEnabled = true;
        if (this.bInitial)
        {
            this.CurrentLCDPage = UC_Panel_OLED3.LCDPage.GifImg;
            this.gridHardwareMonitor.Visibility = Visibility.Hidden;
            this.gridGifImg.Visibility = Visibility.Visible;
            this.gridBanner.Visibility = Visibility.Hidden;
            this.gridClock.Visibility = Visibility.Hidden;
            this.gridMusic.Visibility = Visibility.Hidden;
            this.Grid_HW_bg.Visibility = Visibility.Hidden;
            this.Grid_HW_font.Visibility = Visibility.Hidden;
            this.LCD_Video.Stop();
            this.LCD_Video.Close();
            this.LCD_Video.Visibility = Visibility.Hidden;
            this.BannerTextStopPreview();
            this.LCD_previewV.Source = null;
            this.LCD_previewValue_single.Source = null;
            this.LCD_previewValue_multi.Source = null;
            this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_bg.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Customize_single_font.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Customize_multi_font.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Rect.Visibility = Visibility.Hidden;
            this.HardwareMonitor_title.Source = null;
            this.HardwareMonitor_1.Source = null;
            this.HardwareMonitor_point.Source = null;
            this.HardwareMonitor_2.Source = null;
            this.HardwareMonitor_3.Source = null;
            this.HardwareMonitor_4.Source = null;
            this.HardwareMonitor_unit.Source = null;
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this.Canvas_CGIFParseV.Background = Brushes.Transparent;
            // The stored index is reused only if it lies from 1 up to one less than the child
            // count. Slot 0 is never picked. Otherwise the choice falls back to slot 1, which
            // is checked only when the panel has at least two children.
            if (this.CurrentGifIndex > 0 && this.CurrentGifIndex < this.WrapPanelImgV.Children.Count)
            {
                ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[this.CurrentGifIndex]).rdbFrame.IsChecked = false;
                ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[this.CurrentGifIndex]).rdbFrame.IsChecked = true;
                return;
            }
            // The stored index is overwritten with 1 even when the panel has fewer than two
            // children, so the next visit starts from slot 1.
            this.CurrentGifIndex = 1;
            if (this.WrapPanelImgV.Children.Count > 1)
            {
                ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[this.CurrentGifIndex]).rdbFrame.IsChecked = false;
                ((UserControl_ImageVideoV)this.WrapPanelImgV.Children[this.CurrentGifIndex]).rdbFrame.IsChecked = true;
            }
        }
    }

    /// <summary>
    /// Shows the banner page and reselects the stored banner entry, using the same index rule as
    /// the GIF page but with CurrentBannerIndex and WrapPanelBannerV. It does not stop the banner
    /// text preview.
    /// </summary>
    private void RdbBanner_Checked(object sender, RoutedEventArgs e)
    {
        this.Button_LCDApply.IsEnabled = true;
        if (this.bInitial)
        {
            this.CurrentLCDPage = UC_Panel_OLED3.LCDPage.Banner;
            this.gridHardwareMonitor.Visibility = Visibility.Hidden;
            this.gridGifImg.Visibility = Visibility.Hidden;
            this.gridBanner.Visibility = Visibility.Visible;
            this.gridClock.Visibility = Visibility.Hidden;
            this.gridMusic.Visibility = Visibility.Hidden;
            this.Grid_HW_bg.Visibility = Visibility.Hidden;
            this.Grid_HW_font.Visibility = Visibility.Hidden;
            this.LCD_Video.Stop();
            this.LCD_Video.Close();
            this.LCD_Video.Visibility = Visibility.Hidden;
            this.LCD_previewV.Source = null;
            this.LCD_previewValue_single.Source = null;
            this.LCD_previewValue_multi.Source = null;
            this.HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
            this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_bg.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Customize_single_font.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Customize_multi_font.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Rect.Visibility = Visibility.Hidden;
            this.HardwareMonitor_title.Source = null;
            this.HardwareMonitor_1.Source = null;
            this.HardwareMonitor_point.Source = null;
            this.HardwareMonitor_2.Source = null;
            this.HardwareMonitor_3.Source = null;
            this.HardwareMonitor_4.Source = null;
            this.HardwareMonitor_unit.Source = null;
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this.Canvas_CGIFParseV.Background = Brushes.Transparent;
            // For example, with three children a stored index of 2 is reused, while 5 or 0 resets
            // it to 1 and checks child 1.
            if (this.CurrentBannerIndex > 0 && this.CurrentBannerIndex < this.WrapPanelBannerV.Children.Count)
            {
                ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[this.CurrentBannerIndex]).rdbFrame.IsChecked = false;
                ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[this.CurrentBannerIndex]).rdbFrame.IsChecked = true;
                return;
            }
            this.CurrentBannerIndex = 1;
            if (this.WrapPanelBannerV.Children.Count > 1)
            {
                ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[this.CurrentBannerIndex]).rdbFrame.IsChecked = false;
                ((UserControl_ImageVideoV)this.WrapPanelBannerV.Children[this.CurrentBannerIndex]).rdbFrame.IsChecked = true;
            }
        }
    }

    /// <summary>
    /// Shows the clock page and reselects the stored clock style. CurrentClockType values 1 to 10
    /// map to rdbDefaultClockV1 to rdbDefaultClockV10.
    /// </summary>
    private void RdbClock_Checked(object sender, RoutedEventArgs e)
    {
        this.Button_LCDApply.IsEnabled = true;
        if (this.bInitial)
        {
            this.CurrentLCDPage = UC_Panel_OLED3.LCDPage.Clock;
            this.gridHardwareMonitor.Visibility = Visibility.Hidden;
            this.gridGifImg.Visibility = Visibility.Hidden;
            this.gridBanner.Visibility = Visibility.Hidden;
            this.gridClock.Visibility = Visibility.Visible;
            this.gridMusic.Visibility = Visibility.Hidden;
            this.Grid_HW_bg.Visibility = Visibility.Hidden;
            this.Grid_HW_font.Visibility = Visibility.Hidden;
            this.LCD_Video.Stop();
            this.LCD_Video.Close();
            this.LCD_Video.Visibility = Visibility.Hidden;
            this.BannerTextStopPreview();
            this.LCD_previewV.Source = null;
            this.LCD_previewValue_single.Source = null;
            this.LCD_previewValue_multi.Source = null;
            this.HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
            this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_bg.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Customize_single_font.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Customize_multi_font.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Rect.Visibility = Visibility.Hidden;
            this.HardwareMonitor_title.Source = null;
            this.HardwareMonitor_1.Source = null;
            this.HardwareMonitor_point.Source = null;
            this.HardwareMonitor_2.Source = null;
            this.HardwareMonitor_3.Source = null;
            this.HardwareMonitor_4.Source = null;
            this.HardwareMonitor_unit.Source = null;
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this.Canvas_CGIFParseV.Background = Brushes.Transparent;
            // Each case toggles false and then true so the style's Checked handler rebuilds the
            // preview. Any other value leaves no clock style selected and the preview stays
            // cleared.
            switch (this.CurrentClockType)
            {
                case 1:
                    this.rdbDefaultClockV1.IsChecked = false;
                    this.rdbDefaultClockV1.IsChecked = true;
                    break;
                case 2:
                    this.rdbDefaultClockV2.IsChecked = false;
                    this.rdbDefaultClockV2.IsChecked = true;
                    break;
                case 3:
                    this.rdbDefaultClockV3.IsChecked = false;
                    this.rdbDefaultClockV3.IsChecked = true;
                    break;
                case 4:
                    this.rdbDefaultClockV4.IsChecked = false;
                    this.rdbDefaultClockV4.IsChecked = true;
                    break;
                case 5:
                    this.rdbDefaultClockV5.IsChecked = false;
                    this.rdbDefaultClockV5.IsChecked = true;
                    break;
                case 6:
                    this.rdbDefaultClockV6.IsChecked = false;
                    this.rdbDefaultClockV6.IsChecked = true;
                    break;
                case 7:
                    this.rdbDefaultClockV7.IsChecked = false;
                    this.rdbDefaultClockV7.IsChecked = true;
                    break;
                case 8:
                    this.rdbDefaultClockV8.IsChecked = false;
                    this.rdbDefaultClockV8.IsChecked = true;
                    break;
                case 9:
                    this.rdbDefaultClockV9.IsChecked = false;
                    this.rdbDefaultClockV9.IsChecked = true;
                    break;
                case 10:
                    this.rdbDefaultClockV10.IsChecked = false;
                    this.rdbDefaultClockV10.IsChecked = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the music page and, after the common teardown, plays a fixed GIF on the preview canvas
    /// instead of restoring a stored choice.
    /// </summary>
    private void RdbMusic_Checked(object sender, RoutedEventArgs e)
    {
        this.Button_LCDApply.IsEnabled = true;
        if (this.bInitial)
        {
            this.CurrentLCDPage = UC_Panel_OLED3.LCDPage.Music;
            this.gridHardwareMonitor.Visibility = Visibility.Hidden;
            this.gridGifImg.Visibility = Visibility.Hidden;
            this.gridBanner.Visibility = Visibility.Hidden;
            this.gridClock.Visibility = Visibility.Hidden;
            this.gridMusic.Visibility = Visibility.Visible;
            this.Grid_HW_bg.Visibility = Visibility.Hidden;
            this.Grid_HW_font.Visibility = Visibility.Hidden;
            this.LCD_Video.Stop();
            this.LCD_Video.Close();
            this.LCD_Video.Visibility = Visibility.Hidden;
            this.BannerTextStopPreview();
            this.LCD_previewV.Source = null;
            this.LCD_previewValue_single.Source = null;
            this.LCD_previewValue_multi.Source = null;
            this.HardwareMonitor_Customize_bg.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_single_font.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_multi_font.Fill = Brushes.Transparent;
            this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
            this.HardwareMonitor_Customize_bg.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Customize_single_font.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Customize_multi_font.Visibility = Visibility.Hidden;
            this.HardwareMonitor_Rect.Visibility = Visibility.Hidden;
            this.HardwareMonitor_title.Source = null;
            this.HardwareMonitor_1.Source = null;
            this.HardwareMonitor_point.Source = null;
            this.HardwareMonitor_2.Source = null;
            this.HardwareMonitor_3.Source = null;
            this.HardwareMonitor_4.Source = null;
            this.HardwareMonitor_unit.Source = null;
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this.Canvas_CGIFParseV.Background = Brushes.Transparent;
            // A new parser replaces the one just stopped, so later page handlers that call Stop
            // act on this new instance.
            this._CGIFParseV = new CGIFParse();
            // The GIF path is built from the 32-bit Program Files folder plus a fixed subfolder.
            // If the file is not there, whatever the parser does with a missing file applies.
            string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD\\Images", "music_player.gif");
            // The flags and the number after the canvas are passed to the parser unchanged. Start
            // is called only after the animation has been set up.
            this._CGIFParseV.SetGIFAnimation(path, this.Canvas_CGIFParseV, false, true, 10);
            this._CGIFParseV.Start();
        }
    }

    /// <summary>
    /// Stores the brightness as ten times the given value, so 7 is stored as 70. The button text is
    /// built from the slider's current value, not from this argument, so it shows whatever the
    /// slider holds.
    /// </summary>
    public void SetButtonBrightness(int value)
    {
        this.TempBright = value * 10;
        this.Button_Brightness.Content = (base.TryFindResource("DD_StringBrightness") as string) + (this.Slider_Brightness._slider.Value * 10.0).ToString() + "%";
    }
}
}
