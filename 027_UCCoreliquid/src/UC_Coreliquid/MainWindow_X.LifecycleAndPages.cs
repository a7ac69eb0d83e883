/*
 * Drives the control's page-level behaviour: refreshing localized texts and brushes from
 * resources, starting and stopping a background monitor thread around Loaded and Unloaded, asking
 * the device through C_Client which optional sensor checkboxes to show, picking fixed-size BMP
 * files, deleting image and banner entries from their wrap panels and from disk, and switching
 * between the LCD and fan views and between LCD pages. UI_Refresh and the view and page handlers
 * do nothing until bInitial is set. Page switches record the chosen page with SetRegKey_LCD, blank
 * the previews and GIF canvases, and re-fire the remembered selection by toggling IsChecked off
 * and on. On new enough SDK versions they also send a feature ID placed after the first eight
 * bytes of the shared DataCenter.CMD_ActionData buffer.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media;
using CS_CommonAPI;
using CS_CommonAPI.ExtensionMethod;
using CS_CommonAPI.Manager;
using System.Text;
using System.Security.Policy;
using System.Linq;
using System.Runtime.Remoting.Activation;
using System.Windows;
using UserControlExam;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.IO.Ports;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow_X.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_X : UserControl
    {
      
        /// <summary>
        /// Reapplies localized strings and the shared foreground brush to each labelled element,
        /// and does nothing while bInitial is false. TryFindResource returns null for a missing
        /// key, and each as cast turns a resource of the wrong type into null, so a missing string
        /// leaves Text null instead of throwing.
        /// </summary>
        private void UI_Refresh()
        {
            //update language
            if (bInitial) 
            {
                // The empty catch means any exception stops the remaining assignments silently,
                // and the elements after it keep their previous text and brush.
                try
                {
                    this.Coreliquid_Title.Text = this.TryFindResource("CoreliquidStringTitle") as string;
                    this.LCD_Switch.Text = this.TryFindResource("CoreliquidStringLCDDisplay") as string;
                    this.LCD_Preview.Text = this.TryFindResource("CoreliquidStringPreview") as string;
                    this.LCD_HW_Choose.Text = this.TryFindResource("CoreliquidStringChoose3Items") as string;

                    this.LCD_HardwareMonitor_Display.Text = this.TryFindResource("CoreliquidStringDisplay") as string;
                    // The one resource key Coreliquid_Main_NewButton_Foreground colours the
                    // section headings, hardware monitor items and weather lines below, so
                    // changing that resource restyles all of them together.
                    this.LCD_HardwareMonitor_Display.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;

                    this.LCD_HardwareMonitor_ChooseUp5.Text = this.TryFindResource("CoreliquidStringChoose5Items") as string;

                    this.LCD_HardwareMonitor_LuckyMode.Text = this.TryFindResource("CoreliquidStringLuckyMode") as string;
                    this.LCD_HardwareMonitor_LuckyMode.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;

                    this.LCD_HardwareMonitor_Design.Text = this.TryFindResource("CoreliquidStringDesign") as string;
                    this.LCD_HardwareMonitor_Design.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;

                    this.HWMitem_CPU.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.HWMitem_GPU.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.HWMitem_More.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.HWMitem_FanSpeed.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.HWMitem_PSU.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;

                    // The Image and Banner sections each have separate vertical and horizontal
                    // format hints, taken from the V and H resource keys.
                    this.LCD_Image_Display.Text = this.TryFindResource("CoreliquidStringDisplay") as string;
                    this.LCD_Image_Display.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Image_FormatV.Text = this.TryFindResource("CoreliquidStringImageSupportFileV") as string;
                    this.LCD_Image_FormatH.Text = this.TryFindResource("CoreliquidStringImageSupportFileH") as string;

                    this.LCD_Banner_Step1.Text = this.TryFindResource("CoreliquidStringChooseBackground") as string;
                    this.LCD_Banner_Step1.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Banner_Step2.Text = this.TryFindResource("CoreliquidStringTypeText") as string;
                    this.LCD_Banner_Step2.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Banner_FormatV.Text = this.TryFindResource("CoreliquidStringBannerSupportFileV") as string;
                    this.LCD_Banner_FormatH.Text = this.TryFindResource("CoreliquidStringBannerSupportFileH") as string;

                    this.LCD_Clock_Choose.Text = this.TryFindResource("CoreliquidStringChooseClock") as string;
                    this.LCD_Clock_Choose.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;

                    this.LCD_Weather.Text = this.TryFindResource("CoreliquidStringWeather") as string;
                    this.LCD_Weather.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;

                    this.LCD_Weather_Location.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_Info1.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_Info2.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_Info3.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_Info4.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOn_Info5.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_LastUpdateTime.Foreground = this.TryFindResource("Coreliquid_Main_NewButton_Foreground") as SolidColorBrush;
                    this.LCD_Weather_WeatherOff_Info.Text = this.TryFindResource("CoreliquidStringWeatherOffInfo") as string;

                    // Fan tab labels; note that the water block fan string goes to tb_CPUFan.
                    this.tb_RadiatorFan.Text = this.TryFindResource("CoreliquidStringRadiatorFan") as string;
                    this.tb_PumpFan.Text = this.TryFindResource("CoreliquidStringPUMPFan") as string;
                    this.tb_CPUFan.Text = this.TryFindResource("CoreliquidStringWaterBlockFan") as string;
                    this.tb_CustomizeFan.Text = this.TryFindResource("CoreliquidStringCustomizeFan") as string;
                    this.tb_FanWarning.Text = this.TryFindResource("CoreliquidStringFanWarning") as string;
                }
                catch { }
            }
        }
        /// <summary>
        /// Runs each time the control enters the tree. It clears bUnLoad, selects the LCD tab
        /// (which raises RadioButton_LCD_Checked), builds the brightness label, refreshes texts,
        /// makes sure the monitor thread is running and asks the device which extra sensors it
        /// supports.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // All steps share one empty catch, so a failure, for instance from SendData, skips
            // everything after it, including setting the checkbox visibility.
            try
            {
                DataCenter.Print("Coreliquid X Loaded");
                bUnLoad = false;
                RadioButton_LCD.IsChecked = true;
                // The slider value is scaled by ten for display, so a value of 7 gives the
                // brightness text followed by "70%".
                Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";

                this.UI_Refresh();

                // A thread is started only when none exists, so repeated Loaded events without an
                // Unloaded between them do not start a second ShowMonitorImg loop. IsBackground
                // lets the process exit without waiting for it.
                if (Thread_MonitorShow == null)
                {
                    ThreadStart_MonitorShow = new ThreadStart(this.ShowMonitorImg);
                    Thread_MonitorShow = new Thread(ThreadStart_MonitorShow);
                    Thread_MonitorShow.IsBackground = true;
                    Thread_MonitorShow.Start();
                }

                // The ASCII command is sent to the component identified by DataCenter.ComponentID,
                // and the reply bytes are decoded as UTF-8 text.
                byte[] data = Encoding.ASCII.GetBytes("CheckFWver");
                byte[] buffer1 = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, data);
                string result = Encoding.UTF8.GetString(buffer1);
                
                // Only an exact reply of "1" shows the CPU usage and GPU temperature checkboxes.
                // Any other reply, including an empty one, collapses them so they take no layout
                // space.
                if (result == "1")
                {
                    DataCenter.Print("Support (13)(14) >> " + result);
                    this.ckbCPU_Usage.Visibility = Visibility.Visible;
                    this.ckbGPU_Temperature.Visibility = Visibility.Visible;
                }
                else
                {
                    DataCenter.Print("Not support (13)(14) >> " + result);
                    this.ckbCPU_Usage.Visibility = Visibility.Collapsed;
                    this.ckbGPU_Temperature.Visibility = Visibility.Collapsed;
                }
            }
            catch { }
        }
        /// <summary>
        /// Sets bUnLoad and tears down the monitor thread. Nulling both thread fields is what lets
        /// the next Loaded create a fresh thread, since Loaded only starts one when
        /// Thread_MonitorShow is null.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            DataCenter.Print("Coreliquid X UnLoaded");
            bUnLoad = true;

            if (Thread_MonitorShow != null)
            {
                // Abort raises ThreadAbortException inside ShowMonitorImg at whatever point it is
                // running.
                Thread_MonitorShow.Abort();
                ThreadStart_MonitorShow = null;
                Thread_MonitorShow = null;
            }
        }

        /// <summary>
        /// Shows a BMP-only open dialog and returns the chosen path if the file is at most 1 MB and
        /// has the exact pixel size for type: 0 needs 240 wide by 320 high, 1 needs 320 by 240. It
        /// returns an empty string on cancel, on a rejected file, or for any other type value, so
        /// callers must test for "" rather than null.
        /// </summary>
        private string GetOpenFile(int type)
        {
            string filePath = "";
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".bmp";
            dlg.Filter = "BMP Files (*.bmp)|*.bmp";

            Nullable<bool> result = dlg.ShowDialog();
            if (result == true)
            {
                FileInfo file = new FileInfo(dlg.FileName);

                // A file of 1,048,577 bytes fails this check, skips the size test and falls
                // through to the message below.
                if (file.Length <= 1048576) //maximum size:1MB=1024KB=1048576byte
                {
                    // The file is opened as a System.Drawing.Bitmap only to read its dimensions; a
                    // file that is not a valid image throws here, and this method does not catch
                    // it.
                    System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(dlg.FileName);
                    int width = bitmap.Width;
                    int height = bitmap.Height;

                    switch (type)
                    {
                        //for GIF
                        case 0:
                            // For type 0 a 240 x 320 image passes, while a 320 x 240 image leaves
                            // filePath empty.
                            if (width == 240 && height == 320)
                            {
                                filePath = dlg.FileName;
                                break;
                            }
                            break;
                        //for Banner
                        case 1:
                            if (width == 320 && height == 240)
                            {
                                filePath = dlg.FileName;
                                break;
                            }
                            break;

                    }
                }

                // Reached only after the user confirmed a file, so cancelling shows no message.
                // Type values other than 0 and 1 return "" without any message.
                if (filePath == "")
                {
                    switch (type)
                    {
                        case 0:
                            System.Windows.MessageBox.Show("Supported file: 240 x 320px BMP Only");
                            break;
                        case 1:
                            System.Windows.MessageBox.Show("Supported file: 320 x 240px BMP Only");
                            break;
                    }
                }
            }

            return filePath;
        }

        public void DeleteUpload_Close()
        {
        }

        private void RdbProfile_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            RadioButton rbProfile = sender as RadioButton;
            if (rbProfile.Tag.ToString() == "1")
            {
            }
        }

        
        /// <summary>
        /// Reads the Canvas.Left and Canvas.Top attached values of the child at _listindex in the
        /// panel chosen by _functionmode ("Image" or "Banner") and _direction ("H" or "V").
        /// Matching here uses exact strings, unlike Button_ProfileDelete_Click, which uses IndexOf.
        /// If no pair matches, both values stay 0; an index outside the panel throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Button_DeleteInitial(string _functionmode, string _direction, int _listindex, string _filename)
        {
            double lft = 0; 
            double top = 0;
            if (_functionmode == "Image")
            {
                if (_direction == "H")
                {
                    if (_listindex % 6 == 5)
                    {
                        lft = Canvas.GetLeft(WrapPanelImgH.Children[_listindex]);

                    }
                    else
                    {
                        lft = Canvas.GetLeft(WrapPanelImgH.Children[_listindex]);

                    }
                    // Canvas.GetTop returns NaN when the attached property was never set on the
                    // child.
                    top = Canvas.GetTop(WrapPanelImgH.Children[_listindex]);
                }
                else if (_direction == "V")
                {
                    if (_listindex % 6 == 5)
                    {
                        lft = Canvas.GetLeft(WrapPanelImgV.Children[_listindex]);

                    }
                    else
                    {
                        lft = Canvas.GetLeft(WrapPanelImgV.Children[_listindex]);

                    }
                    top = Canvas.GetTop(WrapPanelImgV.Children[_listindex]);
                }
            }
            else if (_functionmode == "Banner")
            {
                if (_direction == "H")
                {
                    if (_listindex % 6 == 5)
                    {
                        lft = Canvas.GetLeft(WrapPanelBannerH.Children[_listindex]);

                    }
                    else
                    {
                        lft = Canvas.GetLeft(WrapPanelBannerH.Children[_listindex]);

                    }
                    top = Canvas.GetTop(WrapPanelBannerH.Children[_listindex]);
                }
                else if (_direction == "V")
                {
                    if (_listindex % 6 == 5)
                    {
                        lft = Canvas.GetLeft(WrapPanelBannerV.Children[_listindex]);

                    }
                    else
                    {
                        lft = Canvas.GetLeft(WrapPanelBannerV.Children[_listindex]);

                    }
                    top = Canvas.GetTop(WrapPanelBannerV.Children[_listindex]);
                }
            }
        }

        /// <summary>
        /// Removes one entry from the image or banner list and deletes its file. It first stops
        /// both GIF parsers, clears their canvases and the still previews, and closes the video, so
        /// no preview keeps showing the entry. _functionmode and _direction are matched with
        /// IndexOf, so any string containing "Image" or "V" selects that branch, and "Image" is
        /// tested before "Banner".
        /// </summary>
        public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
        {
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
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
                        var dox = WrapPanelImgV.Children[_listindex] as UserControl_ImageVideoV;
                        dox.btnDelete.UnHook();
                        // Later siblings have their Index decremented before the removal so each
                        // ends up equal to its new position: deleting index 2 of five items turns
                        // the items at 3 and 4 into 2 and 3.
                        for (int i = _listindex + 1; i < WrapPanelImgV.Children.Count; i++)
                        {
                            (WrapPanelImgV.Children[i] as UserControl_ImageVideoV).Index--;
                        }
                        // The try also catches a bad index or a child of another type, where the
                        // as cast gives null. In that case nothing is removed, but the file
                        // deletion below still runs.
                        this.WrapPanelImgV.Children.RemoveAt(_listindex);
                    }
                    catch { }
                }
                else if (_direction.IndexOf("H") > -1)
                {
                    try
                    {
                        var dox = WrapPanelImgH.Children[_listindex] as UserControl_ImageVideoH;
                        dox.btnDelete.UnHook();
                        for (int i = _listindex + 1; i < WrapPanelImgH.Children.Count; i++)
                        {
                            (WrapPanelImgH.Children[i] as UserControl_ImageVideoH).Index--;
                        }
                        this.WrapPanelImgH.Children.RemoveAt(_listindex);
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
                        var dox = WrapPanelBannerV.Children[_listindex] as UserControl_ImageVideoV;
                        dox.btnDelete.UnHook();
                        for (int i = _listindex + 1; i < WrapPanelBannerV.Children.Count; i++)
                        {
                            (WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).Index--;
                        }
                        this.WrapPanelBannerV.Children.RemoveAt(_listindex);

                        // After removal, margins are reapplied from the removed position onward so
                        // each row of six starts flush: items whose index is a multiple of 6 get a
                        // left margin of 0, and all others get 38. Deleting index 4 from eight
                        // items moves the old index 6 to 5 (margin 38) and the old index 7 to 6
                        // (margin 0).
                        for (int i = _listindex; i < WrapPanelBannerV.Children.Count; i++)
                        {

                            if (i % 6 == 0)
                            {
                                (WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).Margin = new Thickness(0, 00, 0, 0);
                            }
                            else
                            {
                                (WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).Margin = new Thickness(38, 0, 0, 0);
                            }
                        }
                    }
                    catch { }
                }
                else if (_direction.IndexOf("H") > -1)
                {
                    try
                    {
                        var dox = WrapPanelBannerH.Children[_listindex] as UserControl_ImageVideoH;
                        dox.btnDelete.UnHook();
                        for (int i = _listindex + 1; i < WrapPanelBannerH.Children.Count; i++)
                        {
                            (WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).Index--;
                        }
                        this.WrapPanelBannerH.Children.RemoveAt(_listindex);
                        // The horizontal banner panel uses the same rule with a 15 px left gap.
                        for (int i = _listindex; i < WrapPanelBannerH.Children.Count; i++)
                        {

                            if (i % 6 == 0)
                            {
                                (WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).Margin = new Thickness(0, 00, 0, 0);
                            }
                            else
                            {
                                (WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).Margin = new Thickness(15, 0, 0, 0);
                            }
                        }
                    }
                    catch { }
                }
            }

            // The last 18 characters of _filename split into a 15-character ID that keeps its
            // trailing dot, followed by a 3-character extension. For a file ending in
            // "12345678901234.bmp", sTmpID is "12345678901234." and the companion video is looked
            // up as "Video\12345678901234.mp4" in the same folder. A path shorter than 18
            // characters throws here, outside any try.
            if (File.Exists(_filename))
            {
                string sTmp = _filename.Substring(0, _filename.Length - 18);
                string sTmpID = _filename.Substring(_filename.Length - 18, 15);
                string _videoPath = sTmp + "Video\\" + sTmpID + "mp4";

                // The companion video is deleted first, and only if it exists; the main file is
                // then deleted whether or not a video existed.
                if (File.Exists(_videoPath))
                {
                    File.Delete(_videoPath);
                }
                File.Delete(_filename);
            }
            
        }

        /// <summary>
        /// Shows the LCD grid and moves the LCD switch border and checkbox to their LCD-tab
        /// positions. RadioButton_Fan_Checked places both 671 px further right.
        /// </summary>
        private void RadioButton_LCD_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                this.gridFan.Visibility = Visibility.Hidden;//Visibility.Hidden對不在乎相對位置(1930)
                this.gridLCD.Visibility = Visibility.Visible;
                this.LCD_Switch_Border.Margin = new Thickness(1421, 130, 0, 0);
                this.ckbLCD.Margin = new Thickness(1961, 110, 0, 0);
            }
        }

        /// <summary>
        /// Shows the fan grid and, when MainData.main_window_x is set, refreshes the ball colour of
        /// views 0 to 2 in each of the three fan view arrays. Each array must therefore hold at
        /// least three views.
        /// </summary>
        private void RadioButton_Fan_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                this.gridFan.Visibility = Visibility.Visible;
                this.gridLCD.Visibility = Visibility.Hidden;
                this.LCD_Switch_Border.Margin = new Thickness(2092, 130, 0, 0);
                this.ckbLCD.Margin = new Thickness(2632, 110, 0, 0);
                for (int i = 0; i < 3; i++)
                {
                    if(MainData.main_window_x != null)
                    {
                        this._View_SamrtFAN[i].UpdateBallColor();
                        this._View_SamrtFAN_Customize[i].UpdateBallColor();
                        this._View_SamrtFAN_Silent[i].UpdateBallColor();
                    }
                }        
            }
        }

        /// <summary>
        /// Switches the LCD panel to the hardware monitor page. It stores the page name through
        /// SetRegKey_LCD, hides the other page grids and the video, stops the banner text preview
        /// and both GIF parsers, and blanks every hardware monitor rectangle and image before
        /// CheckHMlist runs.
        /// </summary>
        private void RdbHardwareMonitor_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.HW_Monitor;
                MainData.SetRegKey_LCD("CurrentLCDPage", CurrentLCDPage.ToString());
                this.gridHardwareMonitor.Visibility = Visibility.Visible;
                this.gridGifImg.Visibility = Visibility.Collapsed;
                this.gridBanner.Visibility = Visibility.Collapsed;
                this.gridClock.Visibility = Visibility.Collapsed;
                this.gridWeather.Visibility = Visibility.Collapsed;
                this.LCD_Video.Visibility = Visibility.Collapsed;

                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;

                this.HardwareMonitor_RectV.Fill = Brushes.Transparent;
                this.HardwareMonitor_RectH.Fill = Brushes.Transparent;
                this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
                this.HardwareMonitor_title.Source = null;
                this.HardwareMonitor_1.Source = null;
                this.HardwareMonitor_2.Source = null;
                this.HardwareMonitor_3.Source = null;
                this.HardwareMonitor_4.Source = null;
                this.HardwareMonitor_unit.Source = null;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;

                CheckHMlist();

                // Setting IsChecked to false and then true makes each design radio button raise
                // Checked again even when it was already selected, so the saved design is
                // reapplied to both orientations. Values outside 1 to 4 leave the design buttons
                // untouched.
                switch (CurrentHWDesignIndex)
                {
                    case 1:
                        this.rdbDefaultHardwareMonitorV1.IsChecked = false;
                        this.rdbDefaultHardwareMonitorV1.IsChecked = true;
                        this.rdbDefaultHardwareMonitorH1.IsChecked = false;
                        this.rdbDefaultHardwareMonitorH1.IsChecked = true;
                        break;
                    case 2:
                        this.rdbDefaultHardwareMonitorV2.IsChecked = false;
                        this.rdbDefaultHardwareMonitorV2.IsChecked = true;
                        this.rdbDefaultHardwareMonitorH2.IsChecked = false;
                        this.rdbDefaultHardwareMonitorH2.IsChecked = true;
                        break;
                    case 3:
                        this.rdbDefaultHardwareMonitorV3.IsChecked = false;
                        this.rdbDefaultHardwareMonitorV3.IsChecked = true;
                        this.rdbDefaultHardwareMonitorH3.IsChecked = false;
                        this.rdbDefaultHardwareMonitorH3.IsChecked = true;
                        break;
                    case 4:
                        this.rdbDefaultHardwareMonitorV4.IsChecked = false;
                        this.rdbDefaultHardwareMonitorV4.IsChecked = true;
                        this.rdbDefaultHardwareMonitorH4.IsChecked = false;
                        this.rdbDefaultHardwareMonitorH4.IsChecked = true;
                        break;
                }
                
                // The saved frame colour is applied to the vertical and horizontal rectangles only
                // when this background file exists; otherwise they stay transparent from the reset
                // above. Each colour component is cast to byte before use.
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\MSI\PELRAVEL Center\Coreliquid\LCD\HWMonitor\background\M0-S0-V-R0.png"))
                {
                    this.HardwareMonitor_RectV.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                    this.HardwareMonitor_RectH.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                }

                // SDK version gate: any minor above 2021 passes, and minor 2021 passes from build
                // 502 on, so 2021.501 sends nothing while 2021.502 sends.
                if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
                {
                    // The feature ID, FeatureName[0] joined to "HardwareMonitor" by an underscore,
                    // is written after the first 8 bytes of the shared CMD_ActionData buffer.
                    // Array.Resize keeps those 8 bytes and sizes the buffer to fit exactly, so a
                    // 20-byte ID gives a 28-byte buffer. The reply is kept in ByteBuffer.
                    byte[] FeatureID = Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "HardwareMonitor"));
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + FeatureID.Length);
                    Array.Copy(FeatureID, 0, DataCenter.CMD_ActionData, 8, FeatureID.Length);
                    ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    if (ByteBuffer.Length == 1)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the GIF and image page with the same record-and-reset steps as the hardware
        /// monitor page, except that the vertical and horizontal frame rectangles are not cleared.
        /// It then reselects the current GIF entry in the panel that matches the current direction.
        /// </summary>
        private void RdbGifImage_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.GifImg;
                MainData.SetRegKey_LCD("CurrentLCDPage", CurrentLCDPage.ToString());
                this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
                this.gridGifImg.Visibility = Visibility.Visible;
                this.gridBanner.Visibility = Visibility.Collapsed;
                this.gridClock.Visibility = Visibility.Collapsed;
                this.gridWeather.Visibility = Visibility.Collapsed;
                this.LCD_Video.Visibility = Visibility.Collapsed;

                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;

                this.HardwareMonitor_Rect.Fill = Brushes.Transparent;
                this.HardwareMonitor_title.Source = null;
                this.HardwareMonitor_1.Source = null;
                this.HardwareMonitor_2.Source = null;
                this.HardwareMonitor_3.Source = null;
                this.HardwareMonitor_4.Source = null;
                this.HardwareMonitor_unit.Source = null;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;

                // Directions 0 and 2, and any unlisted value, use the vertical panel; 1 and 3 use
                // the horizontal one.
                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    case 0://V
                    case 2://R
                    default:
                        // CurrentGifIndex is kept only if it lies from 1 to the panel's child
                        // count minus 1, so index 0 is never chosen here. Otherwise it is reset to
                        // 1, which needs at least two children or the lookup throws. Toggling
                        // rdbFrame off and on forces its Checked handler to run again.
                        if(this.CurrentGifIndex > 0 && this.CurrentGifIndex < WrapPanelImgV.Children.Count)
                        {
                            (WrapPanelImgV.Children[this.CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                            (WrapPanelImgV.Children[this.CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                        }
                        else
                        {
                            this.CurrentGifIndex = 1;
                            (WrapPanelImgV.Children[this.CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                            (WrapPanelImgV.Children[this.CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                        }
                        break;
                    case 1://H
                    case 3://S
                        if (this.CurrentGifIndex > 0 && this.CurrentGifIndex < WrapPanelImgH.Children.Count)
                        {
                            (WrapPanelImgH.Children[this.CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                            (WrapPanelImgH.Children[this.CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                        }
                        else
                        {
                            this.CurrentGifIndex = 1;
                            (WrapPanelImgH.Children[this.CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                            (WrapPanelImgH.Children[this.CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                        }
                        break;
                }

                // Same SDK gate and buffer layout as the hardware monitor page, with "GifImage" as
                // the feature suffix.
                if (DataCenter.sSDK_Version.Minor > 2021 || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
                {
                    byte[] FeatureID = Encoding.UTF8.GetBytes(string.Format("{0}_{1}", DataCenter.FeatureName[0], "GifImage"));
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + FeatureID.Length);
                    Array.Copy(FeatureID, 0, DataCenter.CMD_ActionData, 8, FeatureID.Length);
                    ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                    if (ByteBuffer.Length == 1)
                    {
                    }
                }
            }
         }
    }
    
}
