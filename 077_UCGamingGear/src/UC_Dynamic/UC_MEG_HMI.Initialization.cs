/*
 * Restores the HMI panel's controls from values read through GetRegInt and GetRegString under
 * MEG_HMI_Path, and writes toggle changes back through SetRegInt and SetRegString.
 * initial_UserControl runs the restore in a fixed order: it rebuilds the image tiles when needed,
 * then restores brightness, switches, hardware-monitor colors and check list, clock and weather.
 * It then starts a weather polling task once and reopens the last LCD page. While it runs, the
 * shared bInitial flag is false, so the LCD toggle handlers ignore the checked-state changes made
 * during the restore. The remaining handlers close the panel, show or hide the brightness slider
 * and persist the LCD and S3 switches.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_MEG_HMI.xaml 的互動邏輯
    /// </summary>

    public partial class UC_MEG_HMI : UserControl
    {
        /// <summary>
        /// Makes sure the endless weather polling task is started only once per control instance,
        /// even when initial_UserControl is called again.
        /// </summary>
        private bool bWeatherPollStarted = false;

        /// <summary>
        /// Sets every control from stored values and marks the control ready by setting bInitial to
        /// true at the end. Most restored fields are set as Current/Temp pairs with the same value,
        /// so both copies start out equal.
        /// </summary>
        private void initial_UserControl()
        {
            // Writes 0 to "Apply" before any other value is read or restored.
            SetRegInt(MEG_HMI_Path, "Apply", 0);

            // The tiles are rebuilt only while bLanguage_Update is set, and the flag is cleared
            // afterwards, so later calls keep the existing tiles. Each tile's position in
            // WrapPanelImgV.Children equals its first constructor argument, and CurrentGifIndex
            // later indexes this collection directly.
            if (bLanguage_Update)
            {
                WrapPanelImgV.Children.Clear();

                // Tile 0 is the only one built with the third argument true and with an empty type
                // and path. Tiles 1–6 get a type string and a default thumbnail file under
                // ImagePath\Video_GIF_Image.
                UserControl_ImageVideoV ucImg = new UserControl_ImageVideoV(0, "Image", true, true, "", "");
                WrapPanelImgV.Children.Add(ucImg);

                ucImg = new UserControl_ImageVideoV(1, "Image", false, true, "JPG", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_img_s_01.png"));
                WrapPanelImgV.Children.Add(ucImg);

                ucImg = new UserControl_ImageVideoV(2, "Image", false, true, "JPG", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_img_s_02.png"));
                WrapPanelImgV.Children.Add(ucImg);

                // Tiles 3 to 6 are all given the type "MP4", including the two whose thumbnails
                // are the gif images.
                ucImg = new UserControl_ImageVideoV(3, "Image", false, true, "MP4", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_video_s_01.png"));
                WrapPanelImgV.Children.Add(ucImg);


                ucImg = new UserControl_ImageVideoV(4, "Image", false, true, "MP4", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_video_s_02.png"));
                WrapPanelImgV.Children.Add(ucImg);

                ucImg = new UserControl_ImageVideoV(5, "Image", false, true, "MP4", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_gif_s_01.png"));
                WrapPanelImgV.Children.Add(ucImg);


                ucImg = new UserControl_ImageVideoV(6, "Image", false, true, "MP4", System.IO.Path.Combine(ImagePath + "\\Video_GIF_Image", "mb_default_gif_s_02.png"));
                WrapPanelImgV.Children.Add(ucImg);


                bLanguage_Update = false;
            }

            // Cleared here and set again at the end, so the LCD toggle handlers skip their writes
            // while the switches below are set from stored values.
            bInitial = false;
            Canvas_POPWindow_ImageDownloadTip.Visibility = Visibility.Collapsed;
            string strData = "";
            int iIndexTemp = -1;
            MacroKey_Init();

            //Brightness
            Slider_Brightness._slider.Maximum = 10;
            // The slider covers 0 to 10 and starts at 0 before any stored value is applied.
            Slider_Brightness._slider.Minimum = 0;
            Slider_Brightness.Set_FeedBack_CurValue(0);

            iIndexTemp = GetRegInt(MEG_HMI_Path, "Brightness");

            // Only values above -1 are applied; a negative result leaves the slider at 0 and the
            // fields unchanged. For example, a stored 7 moves the slider to 7 and sets both
            // CurrentBright and TempBright to 7. Any exception from the slider is swallowed.
            if (iIndexTemp > -1)
            {
                try
                {
                    Slider_Brightness.SetFeedBackValue(iIndexTemp); ;
                    CurrentBright = iIndexTemp;
                    TempBright = iIndexTemp;
                }
                catch
                {

                }
            }

            // The S3 switch is on when the stored text is "True" or empty, and off for any other
            // text such as "False". Because its handlers have no bInitial check, a change of state
            // made here also writes the value back.
            if (GetRegString(MEG_HMI_Path, "S3Display") == "True" || GetRegString(MEG_HMI_Path, "S3Display") == "")
            {
                ToggleButton_S3Display.IsChecked = true;
            }
            else
                ToggleButton_S3Display.IsChecked = false;


            // The LCD switch is off only for the exact text "False"; an empty or any other value
            // turns it on.
            ToggleButton_LCD.IsChecked = GetRegString(MEG_HMI_Path, "LCD_Switch") == "False" ? false : true;

            // The brightness button stays disabled while the LCD is off, which matches what
            // ToggleButton_LCD_Unchecked does.
            if (ToggleButton_LCD.IsChecked == false)
                Button_Brightness.IsEnabled = false;

            //HWMonitor
            iIndexTemp = GetRegInt(MEG_HMI_Path, "CurrentHWDesignIndex");
            // Same rule as brightness: a value above -1 sets both the current and temp design
            // index, otherwise both keep their earlier values.
            if (iIndexTemp > -1)
            {
                try
                {
                    CurrentHWDesignIndex = iIndexTemp;
                    TempHWDesignIndex = iIndexTemp;
                }
                catch
                {

                }
            }

            //HWMonitor
            iIndexTemp = GetRegInt(MEG_HMI_Path, "CurrentHWFontType");
            if (iIndexTemp > -1)
            {
                try
                {
                    CurrentHWFontType = iIndexTemp;
                    TempHWFontType = iIndexTemp;
                }
                catch
                {

                }
            }

            // The frame and font color components are restored one by one in the same way. Only
            // the > -1 test is applied, so each value is passed on exactly as it is stored.
            iIndexTemp = GetRegInt(MEG_HMI_Path, "CurrentHWFrameColorR");
            if (iIndexTemp > -1)
            {
                try
                {
                    CurrentHWFrameColorR = iIndexTemp;
                    TempHWFrameColorR = iIndexTemp;
                }
                catch
                {

                }
            }

            iIndexTemp = GetRegInt(MEG_HMI_Path, "CurrentHWFrameColorG");
            if (iIndexTemp > -1)
            {
                try
                {
                    CurrentHWFrameColorG = iIndexTemp;
                    TempHWFrameColorG = iIndexTemp;
                }
                catch
                {

                }
            }

            iIndexTemp = GetRegInt(MEG_HMI_Path, "CurrentHWFrameColorB");
            if (iIndexTemp > -1)
            {
                try
                {
                    CurrentHWFrameColorB = iIndexTemp;
                    TempHWFrameColorB = iIndexTemp;
                }
                catch
                {

                }
            }

            iIndexTemp = GetRegInt(MEG_HMI_Path, "CurrentHWFontColorR");
            if (iIndexTemp > -1)
            {
                try
                {
                    CurrentHWFontColorR = iIndexTemp;
                    TempHWFontColorR = iIndexTemp;
                }
                catch
                {

                }
            }

            iIndexTemp = GetRegInt(MEG_HMI_Path, "CurrentHWFontColorG");
            if (iIndexTemp > -1)
            {
                try
                {
                    CurrentHWFontColorG = iIndexTemp;
                    TempHWFontColorG = iIndexTemp;
                }
                catch
                {

                }
            }

            iIndexTemp = GetRegInt(MEG_HMI_Path, "CurrentHWFontColorB");
            if (iIndexTemp > -1)
            {
                try
                {
                    CurrentHWFontColorB = iIndexTemp;
                    TempHWFontColorB = iIndexTemp;
                }
                catch
                {

                }
            }

            //檔案是否存在
            string fileName = BasePath + "\\LCD\\HWMonitor\\background\\M0-S0-V-R6.png";
            if (System.IO.File.Exists(fileName))
            {
                try
                {
                }
                catch
                {
                }
            }

            // 硬體監控
            strData = GetRegString(MEG_HMI_Path, "HM_list");

            // HM_list holds eleven '|'-separated flags in a fixed order: CPU frequency, usage,
            // temperature, CPU fan, pump fan 1, then GPU clock, usage, temperature, fan, then
            // memory frequency and FPS. Only "1" checks a box; any other text unchecks it.
            if (!string.IsNullOrEmpty(strData))
            {
                // Both check list copies take the raw string before it is split, so they keep it
                // even when parsing fails partway through.
                check_list = strData;
                temp_check_list = strData;
                try
                {
                    // If there are fewer than eleven fields, indexing throws at the first missing
                    // one and the catch ends the parse. For example, "1|0|1" sets the first three
                    // boxes and leaves the rest unchanged.
                    string[] temp = strData.Split('|');
                    CheckBox_HardwareMonitor_CPU_Frequency.IsChecked = temp[0] == "1" ? true : false;
                    CheckBox_HardwareMonitor_CPU_Usage.IsChecked = temp[1] == "1" ? true : false;
                    CheckBox_HardwareMonitor_CPU_Temperature.IsChecked = temp[2] == "1" ? true : false;
                    CheckBox_HardwareMonitor_CPU_CPUFan.IsChecked = temp[3] == "1" ? true : false;
                    CheckBox_HardwareMonitor_CPU_PumpFan1.IsChecked = temp[4] == "1" ? true : false;
                    CheckBox_HardwareMonitor_GPU_Clock.IsChecked = temp[5] == "1" ? true : false;
                    CheckBox_HardwareMonitor_GPU_Usage.IsChecked = temp[6] == "1" ? true : false;
                    CheckBox_HardwareMonitor_GPU_Temerature.IsChecked = temp[7] == "1" ? true : false;
                    CheckBox_HardwareMonitor_GPU_GPUFan.IsChecked = temp[8] == "1" ? true : false;

                    WrapPanel_HardwareMonitor_More_SystemMemoryFrequency.IsChecked = temp[9] == "1" ? true : false;
                    WrapPanel_HardwareMonitor_More_FPS.IsChecked = temp[10] == "1" ? true : false;
                }
                catch
                {

                }
            }
            else
            {
                // With no stored list, all eleven flags are stored as "1" and Select All is
                // checked, so every item starts selected.
                SetRegString(MEG_HMI_Path, "HM_list", "1|1|1|1|1|1|1|1|1|1|1");
                check_list = "1|1|1|1|1|1|1|1|1|1|1";
                temp_check_list = "1|1|1|1|1|1|1|1|1|1|1";
                CheckBox_HardwareMonitor_SelectAll.IsChecked = true;
            }

            //HWMonitor
            CheckHMlist();

            // A fresh customize panel gets the direction, the frame RGB, the font RGB and then the
            // font type, in that argument order. The colors and font type therefore have to be
            // restored above this point.
            UC_Panel_HWCustomize ucFM = new UC_Panel_HWCustomize();
            ucFM.SetPara(Panel_DirectionSetting.CurrentDirection, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);
            ucFM.GetHWCustomize();

            //Clock
            iIndexTemp = GetRegInt(MEG_HMI_Path, "CurrentGifIndex");
            if (iIndexTemp > -1)
            {
                try
                {
                    CurrentGifIndex = iIndexTemp;
                    TempGifIndex = iIndexTemp;
                }
                catch
                {

                }
            }

            iIndexTemp = GetRegInt(MEG_HMI_Path, "ClockType");
            if (iIndexTemp > -1)
            {
                try
                {
                    CurrentClockType = iIndexTemp;
                    TempClockType = iIndexTemp;
                }
                catch
                {

                }
            }

            //Weather
            strData = GetRegString(MEG_HMI_Path, "WeatherSwitch");
            // Both the switch and bUpdateWeather are on only for the exact text "True".
            ToggleButton_Weather.IsChecked = strData == "True" ? true : false;
            if (strData == "True")
                bUpdateWeather = true;
            else
                bUpdateWeather = false;

            strData = GetRegString(MEG_HMI_Path, "Location");
            // The ternary turns a null or empty result into "".
            TextBlock_Weather_Location.Text = !string.IsNullOrEmpty(strData) ? strData : "";

            strData = GetRegString(MEG_HMI_Path, "LastUpdateTime");
            LCD_Weather_LastUpdateTime.Text = !string.IsNullOrEmpty(strData) ? strData : "";

            if (!bWeatherPollStarted)
            {
            bWeatherPollStarted = true;
            // Runs on a pool thread for the life of the process, since the loop has no exit. It
            // reads the stored values directly but changes the text blocks only through the
            // dispatcher, because WPF controls may be touched only on their own thread.
            Task.Factory.StartNew(new Action(() =>
            {
                int timer = 100;
                while (true)
                {
                    // When updates are on and Location is still empty, the loop checks again every
                    // 100 ms. Once Location has text, it copies Location and LastUpdateTime to the
                    // screen and waits 3000 ms. When updates are off, it only waits 3000 ms.
                    if (bUpdateWeather)
                    {
                        //更新
                        timer = 100;
                        if (GetRegString(MEG_HMI_Path, "Location") != "")
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                TextBlock_Weather_Location.Text = GetRegString(MEG_HMI_Path, "Location");
                                LCD_Weather_LastUpdateTime.Text = GetRegString(MEG_HMI_Path, "LastUpdateTime");
                            }));
                            timer = 3000;
                        }
                    }
                    else
                        timer = 3000;

                    Thread.Sleep(timer);
                }
            }));
            }

            //Display all pages, initial the last page setting
            strData = GetRegString(MEG_HMI_Path, "CurrentLCDPage");
            // A stored page name selects one of four cases. An empty value falls through to the
            // else branch, which opens the hardware monitor page. An unknown name matches no case,
            // so no page is selected here. Any exception inside the switch is swallowed, and the
            // controls keep whatever state was reached.
            if (!string.IsNullOrEmpty(strData))
            {
                try
                {
                    switch (strData)
                    {
                        // Each case checks its radio button, records CurrentLCDPage, collapses the
                        // other grids, stops and closes LCD_Video, clears the preview source and,
                        // for the most part, stops the gif parser and clears its canvas.
                        case "HW_Monitor":
                            RadioButton_HardwareMonitor.IsChecked = true;
                            CurrentLCDPage = LCDPage.HW_Monitor;
                            Grid_HardwareMonitor.Visibility = Visibility.Visible;
                            Grid_GifImg.Visibility = Visibility.Collapsed;
                            Grid_SystemClock.Visibility = Visibility.Collapsed;
                            Grid_Weather.Visibility = Visibility.Collapsed;
                            LCD_Video.Stop();
                            LCD_Video.Close();
                            LCD_Video.Visibility = Visibility.Collapsed;
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            LCD_previewV.Source = null;

                            foreach (RadioButton myRadioButton in Grid_HardwareMonitor_Design.Children.OfType<RadioButton>())
                            {
                                // The radio button whose Uid matches the restored design index is
                                // unchecked and then checked again. Checked fires only on a change
                                // to true, so this makes its handler run even if the button was
                                // already checked.
                                if (myRadioButton.Uid.Equals(CurrentHWDesignIndex.ToString()))
                                {
                                    myRadioButton.IsChecked = false;
                                    myRadioButton.IsChecked = true;
                                    break;
                                }
                            }
                            bEditCheck = false;
                            break;

                        case "GifImg":
                            RadioButton_GifImage.IsChecked = true;
                            CurrentLCDPage = LCDPage.GifImg;
                            // Clears every hardware-monitor image and the rectangle fill, so
                            // nothing from that page stays visible behind the new one.
                            HardwareMonitor_Rect.Fill = Brushes.Transparent;
                            HardwareMonitor_title.Source = null;
                            HardwareMonitor_1.Source = null;
                            HardwareMonitor_point.Source = null;
                            HardwareMonitor_2.Source = null;
                            HardwareMonitor_3.Source = null;
                            HardwareMonitor_4.Source = null;
                            HardwareMonitor_unit.Source = null;
                            Grid_HardwareMonitor.Visibility = Visibility.Collapsed;
                            Grid_GifImg.Visibility = Visibility.Collapsed;
                            Grid_SystemClock.Visibility = Visibility.Collapsed;
                            Grid_Weather.Visibility = Visibility.Collapsed;
                            LCD_Video.Stop();
                            LCD_Video.Close();
                            LCD_Video.Visibility = Visibility.Collapsed;
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            LCD_previewV.Source = null;

                            // The gif grid is made visible and the tile is selected only inside a
                            // queued dispatcher callback. When this method runs on the UI thread,
                            // that callback runs after the method returns and after bInitial is
                            // set to true.
                            Task.Factory.StartNew(new Action(() =>
                            {
                                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Grid_GifImg.Visibility = Visibility.Visible;
                                    // The tile is re-checked with the same false-then-true step.
                                    // If CurrentGifIndex is out of range (say 9 with seven tiles),
                                    // or the child is not a UserControl_ImageVideoV, an exception
                                    // is thrown and the code falls back to tile 1.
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
                            }));
                            // bEditCheck is cleared both here and inside the queued callback, so
                            // it is false again after the tile re-check has run.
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
                            Grid_HardwareMonitor.Visibility = Visibility.Collapsed;
                            Grid_GifImg.Visibility = Visibility.Collapsed;
                            Grid_SystemClock.Visibility = Visibility.Visible;
                            Grid_Weather.Visibility = Visibility.Collapsed;
                            LCD_Video.Stop();
                            LCD_Video.Close();
                            LCD_Video.Visibility = Visibility.Collapsed;
                            LCD_previewV.Source = null;

                            //MyRadioButton
                            if (CurrentClockType > -1)
                            {
                                foreach (RadioButton myRadioButton in WrapPanel_SystemClock_RadioButtons.Children.OfType<RadioButton>())
                                {
                                    if (myRadioButton.Uid == CurrentClockType.ToString())
                                    {
                                        myRadioButton.IsChecked = true;
                                        _CGIFParseV.Stop();
                                        Canvas_CGIFParseV.Children.Clear();
                                        // Waits 100 ms before building a new parser on the
                                        // dispatcher. The file name pads the clock type to two
                                        // digits, for example 3 gives "clock_s_03.gif" and 12
                                        // gives "clock_s_12.gif".
                                        Task.Factory.StartNew(new Action(() =>
                                        {
                                            Thread.Sleep(100);
                                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                // Replaces the parser that was stopped above, so
                                                // _CGIFParseV always refers to the animation
                                                // currently shown.
                                                _CGIFParseV = new CGIFParse();

                                                _CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(ImagePath + "\\System Clock", "clock_s_" + string.Format("{0:00}", CurrentClockType) + ".gif"), Canvas_CGIFParseV, false, true, 10);
                                                _CGIFParseV.Start();
                                            }));
                                        }));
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
                            Grid_HardwareMonitor.Visibility = Visibility.Collapsed;
                            Grid_GifImg.Visibility = Visibility.Collapsed;
                            Grid_SystemClock.Visibility = Visibility.Collapsed;
                            Grid_Weather.Visibility = Visibility.Visible;
                            LCD_Video.Stop();
                            LCD_Video.Close();
                            LCD_Video.Visibility = Visibility.Collapsed;
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            LCD_previewV.Source = null;
                            // The location text is cleared here; while updates are on, the polling
                            // task fills it in again once a Location value is stored.
                            TextBlock_Weather_Location.Text = "";

                            // bUpdateWeather follows the switch, which turns the polling task's
                            // refresh on or off. When on, the animated weather gif plays on the
                            // canvas. When off, a static disabled image is shown in LCD_previewV
                            // instead.
                            if (ToggleButton_Weather.IsChecked == true)
                            {
                                //on
                                bUpdateWeather = true;
                                Image_Weather_Location.Visibility = Visibility.Visible;
                                Grid_WeatherOn.Visibility = Visibility.Visible;
                                Grid_WeatherOff.Visibility = Visibility.Collapsed;
                                //GIF
                                Task.Factory.StartNew(new Action(() =>
                                {
                                    Thread.Sleep(100);
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        _CGIFParseV = new CGIFParse();

                                        _CGIFParseV.SetGIFAnimation(System.IO.Path.Combine(ImagePath + "\\Live Weather", "weather_s_01.gif"), Canvas_CGIFParseV, false, true, 10);
                                        _CGIFParseV.Start();
                                    }));
                                }));
                            }
                            else
                            {
                                //off
                                bUpdateWeather = false;
                                Image_Weather_Location.Visibility = Visibility.Collapsed;
                                Grid_WeatherOn.Visibility = Visibility.Collapsed;
                                Grid_WeatherOff.Visibility = Visibility.Visible;
                                LCD_previewV.Source = new BitmapImage(new Uri(System.IO.Path.Combine(ImagePath + "\\Live Weather", "weather_s_disable.png"), UriKind.RelativeOrAbsolute));
                            }
                            bEditCheck = false;
                            break;

                        default:
                            break;
                    }
                }
                catch
                {
                }
            }
            else
            {
                // Same steps as the "HW_Monitor" case. Here, though, any exception is rethrown to
                // the caller, and bInitial then stays false.
                try
                {
                    RadioButton_HardwareMonitor.IsChecked = true;
                    CurrentLCDPage = LCDPage.HW_Monitor;
                    Grid_HardwareMonitor.Visibility = Visibility.Visible;
                    Grid_GifImg.Visibility = Visibility.Collapsed;
                    Grid_SystemClock.Visibility = Visibility.Collapsed;
                    Grid_Weather.Visibility = Visibility.Collapsed;
                    LCD_Video.Stop();
                    LCD_Video.Close();
                    LCD_Video.Visibility = Visibility.Collapsed;
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    LCD_previewV.Source = null;

                    foreach (RadioButton myRadioButton in Grid_HardwareMonitor_Design.Children.OfType<RadioButton>())
                    {
                        if (myRadioButton.Uid.Equals(CurrentHWDesignIndex.ToString()))
                        {
                            myRadioButton.IsChecked = false;
                            myRadioButton.IsChecked = true;
                            break;
                        }
                    }

                    bEditCheck = false;
                }
                catch (Exception)
                {
                    throw;
                }
            }

            // From here on, the LCD toggle handlers persist changes made by the user.
            bInitial = true;
        }

        /// <summary>
        /// The description grid is shown again only when its Tag reads "1". Clearing Canvas_Main
        /// removes this panel, the pop-up grid is hidden, and DeviceType is set to Error.
        /// </summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            // TouchPELRAVELCenter is reset to 0 whenever the panel is closed.
            SetRegInt(MEG_HMI_Path, "TouchPELRAVELCenter", 0);
        }

        /// <summary>
        /// Each click shows the brightness slider if it is hidden and hides it if it is shown.
        /// </summary>
        private void Button_Brightness_Click(object sender, RoutedEventArgs e)
        {
            if (Grid_Slider_Brightness.Visibility == Visibility.Visible)
                Grid_Slider_Brightness.Visibility = Visibility.Collapsed;
            else
                Grid_Slider_Brightness.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Acts only after initialization. The switch is disabled for about one second so it cannot
        /// be flipped again straight away. "Brightness_Apply" is written as 0 and then 1, so the
        /// stored value passes through 0 on every toggle instead of staying at 1.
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

                Task.Factory.StartNew(new Action(() =>
                {
                    // The wait runs on a pool thread, and the button is re-enabled through the
                    // dispatcher because WPF controls can be changed only on their own thread.
                    Thread.Sleep(1000);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ToggleButton_LCD.IsEnabled = true;
                    }));
                }));
            }
        }

        /// <summary>
        /// Mirrors the checked handler. It also hides the slider and disables the brightness
        /// button, the same rule initialization applies when the LCD is off.
        /// </summary>
        private void ToggleButton_LCD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ToggleButton_LCD.IsEnabled = false;
                Grid_Slider_Brightness.Visibility = Visibility.Collapsed;
                Button_Brightness.IsEnabled = false;
                SetRegString(MEG_HMI_Path, "LCD_Switch", "False");
                SetRegInt(MEG_HMI_Path, "Brightness_Apply", 0);
                SetRegInt(MEG_HMI_Path, "Brightness_Apply", 1);

                Task.Factory.StartNew(new Action(() =>
                {
                    Thread.Sleep(1000);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ToggleButton_LCD.IsEnabled = true;
                    }));
                }));
            }
        }

        /// <summary>
        /// Has no bInitial check, so it also writes when initial_UserControl changes the switch.
        /// </summary>
        private void ToggleButton_S3Display_Checked(object sender, RoutedEventArgs e)
        {
            SetRegString(MEG_HMI_Path, "S3Display", "True");
        }

        private void ToggleButton_S3Display_Unchecked(object sender, RoutedEventArgs e)
        {
            SetRegString(MEG_HMI_Path, "S3Display", "False");
        }
    }
}
