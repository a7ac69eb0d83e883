/*
 * Manages the LCD settings control's lifecycle and its list of uploaded image and banner entries.
 * On load it fills localized texts and theme foregrounds, sets the background and title icon for
 * the platform, and asks the device over C_Client for a firmware version and a capability reply.
 * It then starts the monitor-image thread if none is running, redraws the weather preview and
 * stores the temperature unit. On unload it raises bUnLoad and aborts that thread. Two watcher
 * callbacks read values under the LCD registry key and pass UI updates to the dispatcher, while
 * deleting an entry updates the saved indices, the tiles and the files on disk.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Management;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow_S.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_S : UserControl
    {
        /// <summary>
        /// Reapplies localized strings and theme-bound foregrounds to the LCD page controls; called
        /// from UserControl_Loaded after the LCD grid is shown.
        /// </summary>
        private void UI_Refresh()
        {
            // Does nothing until bInitial is set, so calls made before initialization leave every
            // text untouched.
            if (bInitial)
            {
                // A missing resource key makes TryFindResource return null, so that control's Text
                // becomes null rather than throwing; any exception that does occur stops the
                // remaining assignments and is only logged.
                try
                {
                    Coreliquid_Title.Text = DataCenter._MainUI.sTitleSeries;
                    LCD_Switch.Text = this.TryFindResource("CoreliquidStringLCDDisplay") as string;
                    LCD_Preview.Text = this.TryFindResource("CoreliquidStringPreview") as string;
                    LCD_HW_Choose.Text = this.TryFindResource("CoreliquidStringChoose3Items") as string;
                    LCD_HardwareMonitor_Display.Text = this.TryFindResource("CoreliquidStringDisplay") as string;
                    // SetResourceReference binds the foreground as a dynamic resource, so a later
                    // change of the theme dictionary recolors the control without calling this
                    // method again.
                    LCD_HardwareMonitor_Display.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_HardwareMonitor_ChooseUp5.Text = this.TryFindResource("CoreliquidStringChoose5Items") as string;
                    LCD_HardwareMonitor_LuckyMode.Text = this.TryFindResource("CoreliquidStringLuckyMode") as string;
                    LCD_HardwareMonitor_LuckyMode.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_HardwareMonitor_Design.Text = this.TryFindResource("CoreliquidStringDesign") as string;
                    LCD_HardwareMonitor_Design.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    HWMitem_CPU.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    HWMitem_GPU.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    HWMitem_More.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    HWMitem_FanSpeed.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    HWMitem_PSU.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Image_Display.Text = this.TryFindResource("CoreliquidStringDisplay") as string;
                    LCD_Image_Display.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Image_FormatV.Text = this.TryFindResource("CoreliquidStringImageSupportFileV") as string;
                    LCD_Image_FormatH.Text = this.TryFindResource("CoreliquidStringImageSupportFileH") as string;
                    LCD_Banner_Step1.Text = this.TryFindResource("CoreliquidStringChooseBackground") as string;
                    LCD_Banner_Step1.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Banner_Step2.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    // The info icon is bound the same way through Image.SourceProperty, so its
                    // picture also follows the active resource dictionary.
                    LCD_Banner_Text_Info.SetResourceReference(Image.SourceProperty, "Coreliquid_PNG_TabLCD_Banner_img_Info");
                    LCD_HardwareMonitor_Design.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Banner_FormatV.Text = this.TryFindResource("CoreliquidStringBannerSupportFileV") as string;
                    LCD_Banner_FormatH.Text = this.TryFindResource("CoreliquidStringBannerSupportFileH") as string;
                    LCD_Clock_Choose.Text = this.TryFindResource("CoreliquidStringChooseClock") as string;
                    LCD_Clock_Choose.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Weather.Text = this.TryFindResource("CoreliquidStringWeather") as string;
                    LCD_Weather.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Weather_Location.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Weather_WeatherOn_Info1.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Weather_WeatherOn_Info2.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Weather_WeatherOn_Info3.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Weather_WeatherOn_Info4.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Weather_WeatherOn_Info5.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Weather_LastUpdateTime.SetResourceReference(Control.ForegroundProperty, "Coreliquid_Main_NewButton_Foreground");
                    LCD_Weather_WeatherOff_Info.Text = this.TryFindResource("CoreliquidStringWeatherOffInfo") as string;
                }
                catch (Exception ex)
                {
                    MainData.Print("Refresh UI fail. " + ex.Message);
                }
            }
        }

        /// <summary>
        /// UI 顯示完成時
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears bUnLoad at the start of every load so the unload flag set by
                // UserControl_Unloaded does not carry over into a reload.
                DataCenter.Print("Coreliquid S Loaded");
                bUnLoad = false;

                // Shows the LCD grid and positions the switch before any text or background is set
                // below.
                RadioButton_LCD_Checked();

                // The label is the localized prefix plus the slider value times ten, e.g. a slider
                // value of 7 yields the prefix followed by "70%".
                Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";

                UI_Refresh();

                // Platforms 5, 6 and 9 get the pink background image; all others get a transparent
                // brush.
                if (DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    // If building the image brush throws, the background falls back to transparent
                    // instead of aborting the load.
                    try
                    {
                        CanvasMain.Background =
                                  new ImageBrush((this.TryFindResource("PNG_DCv2_bg_pink") as BitmapImage));
                    }
                    catch
                    {
                        CanvasMain.Background = new SolidColorBrush(Colors.Transparent);
                    }
                }
                else
                {
                    CanvasMain.Background = new SolidColorBrush(Colors.Transparent);
                }

                // Sizes and shows the title icon according to the platform number.
                CheckTitleIcon();

                // The first byte of the reply is stored as the firmware version.
                // UpdateWeatherDegree compares it (>= 10 on S series, > 0 on D series) to decide
                // whether the Fahrenheit weather GIF can be used. With no or an empty reply the
                // version is left as it is.
                byte[] ReceiveByte = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, MainData.CMD_GetFWVer);
                // Only a reply with at least one byte updates FWVer; otherwise the value from an
                // earlier load stays.
                if (ReceiveByte != null && ReceiveByte.Length > 0)
                {
                    MainData.FWVer = Convert.ToInt32(ReceiveByte[0]);
                }

                // Starting the thread only when none exists keeps repeated Loaded events from
                // running two ShowMonitorImg loops; UserControl_Unloaded sets the field back to
                // null so the next load starts a fresh one.
                if (Thread_MonitorShow == null)
                {
                    // Update_HWCustomize runs before the thread starts, so the monitor thread
                    // begins with the current hardware item selection.
                    Update_HWCustomize();

                    ThreadStart_MonitorShow = new ThreadStart(ShowMonitorImg);
                    Thread_MonitorShow = new Thread(ThreadStart_MonitorShow);
                    // As a background thread it does not keep the process alive when the
                    // application exits.
                    Thread_MonitorShow.IsBackground = true;
                    Thread_MonitorShow.Start();
                }

                // Runs after FWVer has been read above, because the Fahrenheit GIF choice depends
                // on it.
                UpdateWeatherDegree();

                // A second query sends the ASCII text as the command and expects a text reply.
                byte[] cmd = System.Text.Encoding.ASCII.GetBytes("CheckFWver");
                ReceiveByte = CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, cmd);
                // A null reply is treated as an empty string, which falls into the unsupported
                // branch.
                string temp = ReceiveByte != null ? System.Text.Encoding.UTF8.GetString(ReceiveByte) : "";
                // Only the exact reply "1" shows the CPU usage and GPU temperature options; any
                // other text, including an empty reply, hides them.
                if (temp == "1")
                {
                    DataCenter.Print("Support (13)(14) >> " + temp);
                    ckbCPU_Usage.Visibility = Visibility.Visible;
                    ckbGPU_Temperature.Visibility = Visibility.Visible;
                }
                else
                {
                    DataCenter.Print("Not support (13)(14) >> " + temp);
                    // Hidden rather than Collapsed keeps the space these checkboxes take in the
                    // layout.
                    ckbCPU_Usage.Visibility = Visibility.Hidden;
                    ckbGPU_Temperature.Visibility = Visibility.Hidden;
                }

                // The unit is set only after the weather preview has been drawn by
                // UpdateWeatherDegree above, so that preview uses whatever PELRAVELTempUnit held
                // before this load.
                MainData.PELRAVELTempUnit = DataCenter.PlatformInfo.Degree_Temperature;
                // The unit is applied to MainData and also written to the LCD registry key, so
                // both hold the platform's current setting.
                MainData.SetTempUnit(MainData.PELRAVELTempUnit);
                MainData.SetRegKey_LCD("TemperatureUnit", MainData.PELRAVELTempUnit);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 關閉元件時
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Logs the unload, then marks the control as unloaded before stopping the monitor
            // thread.
            DataCenter.Print("Coreliquid S UnLoaded");

            // Set before the abort so code that checks bUnLoad sees the control as gone from this
            // point on.
            bUnLoad = true;

            if (Thread_MonitorShow != null)
            {
                // Abort raises ThreadAbortException in ShowMonitorImg; both fields are then
                // cleared so UserControl_Loaded's null check can start a new thread.
                Thread_MonitorShow.Abort();

                ThreadStart_MonitorShow = null;
                Thread_MonitorShow = null;
            }
        }

        //Companion端連上或關閉，則讀取登錄檔若是CGIF啟動與否
        private void CompanionWatcher_EventArrived(object sender, EventArgs e)
        {
            // Reads IsRunning under the LCD key whenever the watcher fires; the value 1 disables
            // the apply button, any other value re-enables it and reselects the saved page.
            DataCenter.Print("CompanionWatcher_EventArrived");
            if (CS_CommonAPI.C_Registry.GetKeyIntValue("Component\\Coreliquid\\LCD", "IsRunning") == 1)
            {
                // Dispatcher.Invoke runs the delegate on the control's UI thread and blocks until
                // it finishes, so this handler can be raised from a non-UI thread.
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(DisableApplyBt));
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateLCDPage));
            }
        }

        /// <summary>
        /// Re-enables the apply button and checks the radio button matching the CurrentLCDPage
        /// registry string.
        /// </summary>
        private void UpdateLCDPage()
        {
            Button_LCDApply.IsEnabled = true;
            string temp = CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentLCDPage");
            // Matching is exact and case-sensitive; any other value, including null when the value
            // is absent, selects the hardware monitor page.
            switch (temp)
            {
                case "GifImg":
                    rdbGifImage.IsChecked = true;
                    break;
                case "Banner":
                    rdbBanner.IsChecked = true;
                    break;
                case "Clock":
                    rdbClock.IsChecked = true;
                    break;
                case "Weather":
                    rdbWeather.IsChecked = true;
                    break;
                default:
                    rdbHardwareMonitor.IsChecked = true;
                    break;
            }
        }

        private void DisableApplyBt()
        {
            Button_LCDApply.IsEnabled = false;
        }

        //LCD開機/關機時讀取登錄檔數值並且更新UI
        private void LCDDisplayWatcher_EventArrived(object sender, EventArgs e)
        {
            DataCenter.Print("LCDDisplayWatcher_EventArrived");
            // Only the exact string "True" counts as on; any other value, or none, sets the
            // checkbox to unchecked.
            if (CS_CommonAPI.C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LCD_Switch") == "True")
            {
                // The field is written before Invoke so UpdateLCDSwitchStatus reads the new value
                // on the UI thread.
                bCbLCDSwitch = true;
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateLCDSwitchStatus));
            }
            else
            {
                bCbLCDSwitch = false;
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new UpdateUIDispatcherDelegate(UpdateLCDSwitchStatus));
            }
        }
        /// <summary>
        /// Copies bCbLCDSwitch into the LCD checkbox; must run on the UI thread, which the watcher
        /// ensures through Dispatcher.Invoke.
        /// </summary>
        private void UpdateLCDSwitchStatus()
        {
            ckbLCD.IsChecked = bCbLCDSwitch;
        }

        /// <summary>
        /// Each listed platform gets its own icon size and margin with the same icon resource: 3
        /// and 4 use 50x50, 9 and 10 use 145x145 with top margins 55 and 44, and 13 and 14 use
        /// 200x200 shifted 50 left.
        /// </summary>
        private void CheckTitleIcon()
        {
            switch (DataCenter.PlatformInfo.UI_Platform)
            {
                case 3:
                    {
                        img_Coreliquid_title_icon.Width = 50;
                        img_Coreliquid_title_icon.Height = 50;
                        img_Coreliquid_title_icon.Margin = new System.Windows.Thickness(0, 115, 10, 0);
                        img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                        img_Coreliquid_title_icon.SetResourceReference(Image.SourceProperty, "PNG_DCv2_title_icon");
                    }
                    break;
                case 4:
                    {
                        img_Coreliquid_title_icon.Width = 50;
                        img_Coreliquid_title_icon.Height = 50;
                        img_Coreliquid_title_icon.Margin = new System.Windows.Thickness(0, 115, 10, 0);
                        img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                        img_Coreliquid_title_icon.SetResourceReference(Image.SourceProperty, "PNG_DCv2_title_icon");
                    }
                    break;
                case 9:
                    {
                        img_Coreliquid_title_icon.Width = 145;
                        img_Coreliquid_title_icon.Height = 145;
                        img_Coreliquid_title_icon.Margin = new System.Windows.Thickness(0, 55, 10, 0);
                        img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                        img_Coreliquid_title_icon.SetResourceReference(Image.SourceProperty, "PNG_DCv2_title_icon");
                    }
                    break;
                case 13:
                case 14:
                    {
                        img_Coreliquid_title_icon.Width = 200;
                        img_Coreliquid_title_icon.Height = 200;
                        img_Coreliquid_title_icon.Margin = new System.Windows.Thickness(-50, 6, 10, 0);
                        img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                        img_Coreliquid_title_icon.SetResourceReference(Image.SourceProperty, "PNG_DCv2_title_icon");
                    }
                    break;
                case 10:
                    {
                        img_Coreliquid_title_icon.Width = 145;
                        img_Coreliquid_title_icon.Height = 145;
                        img_Coreliquid_title_icon.Margin = new System.Windows.Thickness(0, 44, 10, 0);
                        img_Coreliquid_title_icon.Visibility = Visibility.Visible;
                        img_Coreliquid_title_icon.SetResourceReference(Image.SourceProperty, "PNG_DCv2_title_icon");
                    }
                    break;
                default:
                    {
                        // Other platforms only hide the icon; size and margin keep whatever values
                        // they already had.
                        img_Coreliquid_title_icon.Visibility = Visibility.Hidden;
                    }
                    break;
            }
        }

        /// <summary>
        /// Redraws the weather preview for the current unit and direction, but only when the
        /// weather page is the current LCD page; otherwise it does nothing.
        /// </summary>
        private void UpdateWeatherDegree()
        {
            try
            {
                // Also selects the weather radio button and shows only the weather grid, so the
                // page state matches even when called outside a page switch.
                if (CurrentLCDPage == LCDPage.Weather)//更新天氣華氏攝氏度數
                {
                    rdbWeather.IsChecked = true;
                    CurrentLCDPage = LCDPage.Weather;
                    gridHardwareMonitor.Visibility = Visibility.Hidden; gridGifImg.Visibility = Visibility.Hidden; gridBanner.Visibility = Visibility.Hidden; gridClock.Visibility = Visibility.Hidden; gridWeather.Visibility = Visibility.Visible;
                    
                    // Static previews are cleared because the weather-on branch draws with
                    // animated GIF canvases, and the off branch sets just one of them again.
                    LCD_previewV.Source = null;
                    LCD_previewH.Source = null;

                    if (ckbWeather.IsChecked == true)
                    {
                        LCD_Weather_imgLocation.Visibility = Visibility.Visible;
                        LCD_Weather_Location.Visibility = Visibility.Visible;
                        gridWeatherOn.Visibility = Visibility.Visible;
                        gridWeatherOff.Visibility = Visibility.Hidden;

                        LCD_Weather_Location.Text = "";

                        // bUpdateWeather is true only while weather is enabled here and is cleared
                        // in the off branch.
                        bUpdateWeather = true;

                        // Both players are stopped and their canvases emptied before a new one is
                        // built, so the previous orientation's animation does not stay on screen.
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();
                        Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
                        _CGIFParseH.Stop();
                        Canvas_CGIFParseH.Children.Clear();
                        Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;

                        // Canvas sizes are fixed before the GIF loads: portrait 186x248 and
                        // landscape 248x186.
                        Canvas_CGIFParseV.Width = 186;
                        Canvas_CGIFParseV.Height = 248;
                        Canvas_CGIFParseH.Width = 248;
                        Canvas_CGIFParseH.Height = 186;

                        int DIR = Panel_DirectionSetting.CurrentDirection;
                        // Directions 1 and 3 use the landscape canvas; every other value,
                        // including 0 and 2, uses the portrait canvas.
                        if (DIR == 1 || DIR == 3)
                        {
                            // A new CGIFParse replaces the field each time, so later Stop calls
                            // act on this instance.
                            _CGIFParseH = new CGIFParse();
                            // The _F GIF is used only when the unit is 1 and the firmware check
                            // passes; e.g. an S-series unit with FWVer 9 and unit 1 still gets the
                            // plain GIF.
                            if (MainData.PELRAVELTempUnit == 1)
                            {
                                if ((DataCenter.bSseries && (MainData.FWVer >= 10)) || (DataCenter.bDseries && (MainData.FWVer > 0)))
                                    _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01_F.gif", Canvas_CGIFParseH, false, true, 10);
                                else
                                    _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                            }
                            else
                                _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                            _CGIFParseH.Start();
                        }
                        else
                        {
                            // Portrait branch with the same unit and firmware rule as the
                            // landscape branch above.
                            _CGIFParseV = new CGIFParse();
                            if (MainData.PELRAVELTempUnit == 1)
                            {
                                if ((DataCenter.bSseries && (MainData.FWVer >= 10)) || (DataCenter.bDseries && (MainData.FWVer > 0)))
                                    _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01_F.gif", Canvas_CGIFParseV, false, true, 10);
                                else
                                    _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                            }
                            else
                                _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                            _CGIFParseV.Start();
                        }
                    }
                    else
                    {
                        // With weather disabled the animations are stopped and a static disabled
                        // image is shown in the preview for the current direction instead.
                        bUpdateWeather = false;
                        LCD_Weather_imgLocation.Visibility = Visibility.Hidden;
                        LCD_Weather_Location.Visibility = Visibility.Hidden;
                        gridWeatherOn.Visibility = Visibility.Hidden;
                        gridWeatherOff.Visibility = Visibility.Visible;

                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();
                        Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
                        _CGIFParseH.Stop();
                        Canvas_CGIFParseH.Children.Clear();
                        Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;

                        int DIR = Panel_DirectionSetting.CurrentDirection;
                        // Same direction rule as above: 1 or 3 fills the landscape preview,
                        // anything else the portrait preview.
                        if (DIR == 1 || DIR == 3)
                            LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_disable_h.png"));
                        else
                            LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_disable_v.png"));

                        LCD_Weather_Location.Text = "";
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void DeleteUpload_Close()
        {
        }

        /// <summary>
        /// Reads the clicked radio button's Tag and tests whether its text is "1".
        /// </summary>
        private void RdbProfile_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            bool bProfileDeleteAvailable = rb.Tag.ToString() == "1" ? true : false;
        }

        /// <summary>
        /// For "Image" or "Banner" with direction "H" or "V", reads the Canvas.Left and Canvas.Top
        /// attached values of the tile at _listindex in the matching panel; other mode or direction
        /// values read nothing.
        /// </summary>
        public void Button_DeleteInitial(string _functionmode, string _direction, int _listindex, string _filename)
        {
            double CanvasPositionL;
            double CanvasPositionT;
            switch (_functionmode)
            {
                case "Image":
                    {
                        if (_direction == "H")
                        {
                            if (_listindex % 6 == 5)
                            {
                                CanvasPositionL = Canvas.GetLeft(this.WrapPanelImgH.Children[_listindex]);
                            }
                            else
                            {
                                CanvasPositionL = Canvas.GetLeft(this.WrapPanelImgH.Children[_listindex]);
                            }
                            CanvasPositionT = Canvas.GetTop(this.WrapPanelImgH.Children[_listindex]);
                        }
                        else if (_direction == "V")
                        {
                            if (_listindex % 6 == 5)
                            {
                                CanvasPositionL = Canvas.GetLeft(this.WrapPanelImgV.Children[_listindex]);
                            }
                            else
                            {
                                CanvasPositionL = Canvas.GetLeft(this.WrapPanelImgV.Children[_listindex]);
                            }
                            CanvasPositionT = Canvas.GetTop(this.WrapPanelImgV.Children[_listindex]);
                        }
                    }
                    break;
                case "Banner":
                    {
                        if (_direction == "H")
                        {
                            if (_listindex % 6 == 5)
                            {
                                CanvasPositionL = Canvas.GetLeft(this.WrapPanelBannerH.Children[_listindex]);
                            }
                            else
                            {
                                CanvasPositionL = Canvas.GetLeft(this.WrapPanelBannerH.Children[_listindex]);
                            }
                            CanvasPositionT = Canvas.GetTop(this.WrapPanelBannerH.Children[_listindex]);
                        }
                        else if (_direction == "V")
                        {
                            if (_listindex % 6 == 5)
                            {
                                CanvasPositionL = Canvas.GetLeft(this.WrapPanelBannerV.Children[_listindex]);
                            }
                            else
                            {
                                CanvasPositionL = Canvas.GetLeft(this.WrapPanelBannerV.Children[_listindex]);
                            }
                            CanvasPositionT = Canvas.GetTop(this.WrapPanelBannerV.Children[_listindex]);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes one uploaded entry: stops the preview if it is the current one, moves the saved
        /// current index, removes the tile and deletes its files from disk.
        /// </summary>
        public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
        {
            // The mode and direction are matched by substring with IndexOf, so any text containing
            // "Image", "V" or "H" selects that branch.
            if (_functionmode.IndexOf("Image") > -1)
            {
                // Deleting the entry that is currently shown stops both GIF players, clears the
                // previews and closes the video so the file is no longer shown while it is deleted
                // below.
                if (DataCenter.main_window_s.CurrentGifIndex == _listindex)
                {
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    LCD_previewV.Source = null;
                    LCD_previewH.Source = null;

                    LCD_Video.Close();
                    LCD_Video.Source = null;
                }
                else if (DataCenter.main_window_s.CurrentGifIndex > _listindex)
                {
                    DataCenter.main_window_s.CurrentGifIndex--;
                    MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
                }

                if (_direction.IndexOf("V") > -1)
                {
                    // The removed tile's delete button is unhooked first, then each later tile's
                    // Index is decremented so it matches its position after RemoveAt; e.g.
                    // deleting 1 of 4 turns Index 2 and 3 into 1 and 2.
                    try
                    {
                        (this.WrapPanelImgV.Children[_listindex] as UserControl_ImageVideoV).btnDelete.UnHook();
                        for (int i = _listindex + 1; i < this.WrapPanelImgV.Children.Count; i++)
                        {
                            (this.WrapPanelImgV.Children[i] as UserControl_ImageVideoV).Index--;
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
                        (this.WrapPanelImgH.Children[_listindex] as UserControl_ImageVideoH).btnDelete.UnHook();
                        for (int i = _listindex + 1; i < this.WrapPanelImgH.Children.Count; i++)
                        {
                            (this.WrapPanelImgH.Children[i] as UserControl_ImageVideoH).Index--;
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
                if (DataCenter.main_window_s.CurrentBannerIndex == _listindex)
                {
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    LCD_previewV.Source = null;
                    LCD_previewH.Source = null;

                    LCD_Video.Close();
                    LCD_Video.Source = null;
                }
                else if (DataCenter.main_window_s.CurrentBannerIndex > _listindex)
                {
                    DataCenter.main_window_s.CurrentBannerIndex--;
                    MainData.SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
                }

                // After removal, banner tiles from _listindex onward get their margins recomputed:
                // positions divisible by 6 start a row flush left, others get a 38-pixel gap, so
                // rows of six stay aligned.
                if (_direction.IndexOf("V") > -1)
                {
                    try
                    {
                        (this.WrapPanelBannerV.Children[_listindex] as UserControl_ImageVideoV).btnDelete.UnHook();
                        for (int i = _listindex + 1; i < this.WrapPanelBannerV.Children.Count; i++)
                        {
                            (this.WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).Index--;
                        }
                        this.WrapPanelBannerV.Children.RemoveAt(_listindex);
                        // Earlier tiles keep their positions, so only the tail is touched; e.g.
                        // deleting 3 of 8 moves the old 6 to 5 (margin 38) and the old 7 to 6
                        // (margin 0).
                        for (int i = _listindex; i < this.WrapPanelBannerV.Children.Count; i++)
                        {
                            if (i % 6 == 0)
                            {
                                (this.WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).Margin = new Thickness(0, 0, 0, 0);
                            }
                            else
                            {
                                (this.WrapPanelBannerV.Children[i] as UserControl_ImageVideoV).Margin = new Thickness(38, 0, 0, 0);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                else if (_direction.IndexOf("H") > -1)
                {
                    try
                    {
                        (this.WrapPanelBannerH.Children[_listindex] as UserControl_ImageVideoH).btnDelete.UnHook();
                        for (int i = _listindex + 1; i < this.WrapPanelBannerH.Children.Count; i++)
                        {
                            (this.WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).Index--;
                        }
                        this.WrapPanelBannerH.Children.RemoveAt(_listindex);
                        for (int i = _listindex; i < this.WrapPanelBannerH.Children.Count; i++)
                        {
                            if (i % 6 == 0)
                            {
                                (this.WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).Margin = new Thickness(0, 0, 0, 0);
                            }
                            else
                            {
                                (this.WrapPanelBannerH.Children[i] as UserControl_ImageVideoH).Margin = new Thickness(15, 0, 0, 0);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }

            // File cleanup runs only if the entry's file exists; its companion video is removed
            // first, then the file itself.
            if (File.Exists(_filename) == true)
            {
                // The last 18 characters are the name: 15 characters kept for the video name and a
                // 3-letter extension dropped. E.g. "C:\x\ABCDEFGHIJKLMN.gif" gives
                // "C:\x\Video\ABCDEFGHIJKLMN.mp4".
                string newname = _filename.Substring(0, _filename.Length - 18);
                string filegif = _filename.Substring(_filename.Length - 18, 15);
                string video = newname + "Video\\" + filegif + "mp4";
                if (File.Exists(video) == true)
                {
                    File.Delete(video);
                }

                File.Delete(_filename);
            }
        }

        #region - LCD -

        /// <summary>
        /// Shows the LCD grid, fixes the switch and checkbox positions, and on platforms 5, 6 and 9
        /// sets the pink background; skipped before bInitial is set.
        /// </summary>
        private void RadioButton_LCD_Checked()
        {
            if (bInitial)
            {
                gridLCD.Visibility = Visibility.Visible;
                LCD_Switch_Border.Margin = new Thickness(1421, 130, 0, 0);
                ckbLCD.Margin = new Thickness(1961, 110, 0, 0);

                // UserControl_Loaded sets the background again right after this call, so on load
                // its assignment is the one that remains.
                if (DataCenter.PlatformInfo.UI_Platform == 5 || DataCenter.PlatformInfo.UI_Platform == 6 || DataCenter.PlatformInfo.UI_Platform == 9)
                {
                    CanvasMain.Background =
                                     new ImageBrush((this.TryFindResource("PNG_DCv2_bg_pink") as BitmapImage));
                }
            }
        }

        #endregion
    }
}
