/*
 * Drives the OLED panel page of the control: laying out the preview for the chosen screen
 * direction, handling the screen and mute switches, applying the selected page's settings, and
 * gating the hardware monitor item checkboxes. Direction_Close reads
 * Panel_DirectionSetting.CurrentDirection and shows only the horizontal (H) or vertical (V) set of
 * grids and previews; when bSave is set it also resets playback to the default GIFs.
 * Canvas_Direction is one overlay shared by the direction, app shortcut and image/banner replace
 * dialogs, and each close method hides it. Every settings change goes through MainData, both into
 * the "LCD" registry section and as a device setter call. The bInitial flag is shared state: the
 * switch and checkbox handlers act only while it is true, and it is cleared around programmatic
 * checkbox changes so those changes do nothing.
 */
using CS_CommonAPI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace UC_Dynamic
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        #region _Po OLED Function_

        /// <summary>
        /// Called when the direction dialog closes. It first moves the background, preview, GIF
        /// canvas and video player for the chosen direction, then stores the direction and swaps
        /// the H and V control sets.
        /// </summary>
        public void Direction_Close()
        {
            Canvas_Direction.Visibility = Visibility.Hidden;

            // Case order does not matter to a C# switch. Direction 2 picks the "up" background, 0
            // "down", 3 "left", and default (1 or any other value) "right". Directions 0 and 2
            // size the video 282x470 on the V preview; 1 and 3 size it 470x282 on the H preview.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 2:
                    bg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_up.png"));
                    LCD_previewV.Margin = new System.Windows.Thickness(300, 910, 0, 0);
                    Canvas_CGIFParseV.Margin = new System.Windows.Thickness(300, 910, 0, 0);
                    LCD_Video.Width = 282;
                    LCD_Video.Height = 470;
                    LCD_Video.Margin = new System.Windows.Thickness(300, 910, 0, 0);
                    break;
                default:
                    bg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_right.png"));
                    LCD_previewH.Margin = new System.Windows.Thickness(165, 985, 0, 0);
                    Canvas_CGIFParseH.Margin = new System.Windows.Thickness(165, 985, 0, 0);
                    LCD_Video.Width = 470;
                    LCD_Video.Height = 282;
                    LCD_Video.Margin = new System.Windows.Thickness(165, 985, 0, 0);
                    break;
                case 0:
                    bg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_down.png"));
                    LCD_previewV.Margin = new System.Windows.Thickness(278, 850, 0, 0);
                    Canvas_CGIFParseV.Margin = new System.Windows.Thickness(278, 850, 0, 0);
                    LCD_Video.Width = 282;
                    LCD_Video.Height = 470;
                    LCD_Video.Margin = new System.Windows.Thickness(278, 850, 0, 0);
                    break;
                case 3:
                    bg.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_left.png"));
                    LCD_previewH.Margin = new System.Windows.Thickness(225, 963, 0, 0);
                    Canvas_CGIFParseH.Margin = new System.Windows.Thickness(225, 963, 0, 0);
                    LCD_Video.Width = 470;
                    LCD_Video.Height = 282;
                    LCD_Video.Margin = new System.Windows.Thickness(225, 963, 0, 0);
                    break;
            }

            // The direction is written to the registry only once initialisation has finished, so
            // the initial layout pass does not overwrite the stored value.
            if (bInitial)
                MainData.SetRegKey("LCD", "Direction", Panel_DirectionSetting.CurrentDirection, Microsoft.Win32.RegistryValueKind.String);

            // Directions 1 and 3 use the horizontal controls and every other value uses the
            // vertical ones. Each branch also hides the other set, so only one preview and one GIF
            // canvas is ever visible.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    gridHardwareMonitorH.Visibility = Visibility.Visible;
                    gridGifImgH.Visibility = Visibility.Visible;
                    gridBannerH.Visibility = Visibility.Visible;
                    gridClockH.Visibility = Visibility.Visible;
                    gridHardwareMonitorV.Visibility = Visibility.Hidden;
                    gridGifImgV.Visibility = Visibility.Hidden;
                    gridBannerV.Visibility = Visibility.Hidden;
                    gridClockV.Visibility = Visibility.Hidden;
                    LCD_previewV.Visibility = Visibility.Hidden;
                    LCD_previewH.Visibility = Visibility.Visible;
                    Canvas_CGIFParseV.Visibility = Visibility.Hidden;
                    Canvas_CGIFParseH.Visibility = Visibility.Visible;
                    // The banner text canvas copies the margin of the preview that the first
                    // switch has just moved. This is why the layout switch has to run before this
                    // one.
                    canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                    break;
                default:
                    gridHardwareMonitorV.Visibility = Visibility.Visible;
                    gridGifImgV.Visibility = Visibility.Visible;
                    gridBannerV.Visibility = Visibility.Visible;
                    gridClockV.Visibility = Visibility.Visible;
                    gridHardwareMonitorH.Visibility = Visibility.Hidden;
                    gridGifImgH.Visibility = Visibility.Hidden;
                    gridBannerH.Visibility = Visibility.Hidden;
                    gridClockH.Visibility = Visibility.Hidden;
                    LCD_previewV.Visibility = Visibility.Visible;
                    LCD_previewH.Visibility = Visibility.Hidden;
                    Canvas_CGIFParseV.Visibility = Visibility.Visible;
                    Canvas_CGIFParseH.Visibility = Visibility.Hidden;
                    canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                    break;
            }

            // bSave is set on the direction panel. When it is true, the display content is reset
            // to defaults, since a direction change invalidates the current media.
            if (Panel_DirectionSetting.bSave)
            {
                // Setting IsChecked raises Checked only when the value actually changes, so the
                // handler is also called directly. This makes the GIF page logic run even if the
                // radio button was already checked.
                rdbGifImage.IsChecked = true;
                RdbGifImage_Checked(null, null);
                CurrentGifIndex = 1;
                CurrentBannerIndex = 1;
                // The GIF, banner and clock selections all return to index 1. The following
                // false-then-true toggles on the item at index 1 of both image panels force its
                // Checked event to fire even if it was already selected.
                CurrentClockType = 1;
                (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                (WrapPanelImgH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                (WrapPanelImgH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                // Any playing video is stopped, released and hidden, so the default GIF shown
                // below is not drawn over.
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Hidden;

                // The old V parser is stopped before its canvas is cleared. A fresh CGIFParse is
                // then created and loaded with the default vertical GIF, so no frames from the
                // previous instance stay on the canvas.
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = System.Windows.Media.Brushes.Transparent;
                _CGIFParseV = new CGIFParse();
                _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultgif_v_02.gif", Canvas_CGIFParseV, false, true, 10);
                _CGIFParseV.Start();

                // Same reset for the horizontal canvas. Both canvases are reloaded whatever the
                // direction, so switching direction later shows the default in either orientation.
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = System.Windows.Media.Brushes.Transparent;
                _CGIFParseH = new CGIFParse();
                _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/Gif/Image/coreliquid_s_defaultgif_h_02.gif", Canvas_CGIFParseH, false, true, 10);
                _CGIFParseH.Start();
            }
        }

        /// <summary>
        /// The app shortcut dialog shares Canvas_Direction, so closing it only hides that overlay.
        /// </summary>
        public void CloseAppShortcut()
        {
            Canvas_Direction.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// initial() is called before the panel is added, so the dialog shows the current direction
        /// each time it opens. The canvas is cleared first because it holds one dialog at a time.
        /// </summary>
        private void Button_Direction_Click(object sender, RoutedEventArgs e)
        {
            Panel_DirectionSetting.initial();
            Canvas_Direction.Children.Clear();
            Canvas_Direction.Children.Add(Panel_DirectionSetting);
            Panel_DirectionSetting.Visibility = Visibility.Visible;
            Canvas_Direction.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// SetPara() refreshes the shortcut panel's values before it replaces whatever dialog the
        /// shared canvas currently holds.
        /// </summary>
        private void Button_AppShortcut_Click(object sender, RoutedEventArgs e)
        {
            Panel_AppShortcut.SetPara();
            Canvas_Direction.Children.Clear();
            Canvas_Direction.Children.Add(Panel_AppShortcut);
            Panel_AppShortcut.Visibility = Visibility.Visible;
            Canvas_Direction.Visibility = Visibility.Visible;
        }

        #endregion

        #region _Monitor Function_
        /// <summary>
        /// Turns the screen off. The brightness controls and direction button are disabled, the
        /// switch state is stored, and brightness "0" is sent.
        /// </summary>
        private void CkbLCD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                // The checkbox is disabled until the delayed re-enable below runs, so it cannot be
                // toggled again until then.
                ckbLCD.IsEnabled = false;
                gridSlider_Brightness.Visibility = Visibility.Hidden;
                Button_Brightness.IsEnabled = false;
                Button_Direction.IsEnabled = false;
                MainData.SetRegKey("LCD", "LCD_Switch", "False", Microsoft.Win32.RegistryValueKind.String);
                MainData.SetSBrightness("0");
                // A background task sleeps about 100 ms and then re-enables the checkbox through
                // the dispatcher. BeginInvoke is needed because WPF elements may only be changed
                // on the UI thread.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ckbLCD.IsEnabled = true;
                    }));
                });
            }
        }

        /// <summary>
        /// Turns the screen on. The slider's current value is sent as the brightness, so the screen
        /// returns to the level last chosen rather than a fixed one.
        /// </summary>
        private void CkbLCD_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ckbLCD.IsEnabled = false;
                Button_Brightness.IsEnabled = true;
                Button_Direction.IsEnabled = true;
                MainData.SetRegKey("LCD", "LCD_Switch", "True", Microsoft.Win32.RegistryValueKind.String);
                MainData.SetSBrightness(Slider_Brightness._slider.Value.ToString());
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ckbLCD.IsEnabled = true;
                    }));
                });
            }
        }

        /// <summary>
        /// Mute off sends "0" and mute on sends "1". Each sets the registry text and uses the same
        /// 100 ms disable/re-enable guard as the screen switch.
        /// </summary>
        private void CkbLCD_Mute_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ckbLCD_Mute.IsEnabled = false;
                MainData.SetRegKey("LCD", "LCD_MuteSwitch", "False", Microsoft.Win32.RegistryValueKind.String);
                MainData.SetSSoundEffectMute("0");
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ckbLCD_Mute.IsEnabled = true;
                    }));
                });
            }
        }

        private void CkbLCD_Mute_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ckbLCD_Mute.IsEnabled = false;
                MainData.SetRegKey("LCD", "LCD_MuteSwitch", "True", Microsoft.Win32.RegistryValueKind.String);
                MainData.SetSSoundEffectMute("1");
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ckbLCD_Mute.IsEnabled = true;
                    }));
                });
            }
        }

        /// <summary>
        /// Loads the alarm editor's data before showing its grid, so the editor opens with the
        /// current values.
        /// </summary>
        private void Button_AlarmSetting_Click(object sender, RoutedEventArgs e)
        {
            AlarmEditor.initialData();
            gridEditPCM.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closes the overlay and records in bReplaceOldest whether the user agreed to replace an
        /// existing item. The direction argument is not read here.
        /// </summary>
        public void CloseImageAlarm(string function, string direction, bool bDelete)
        {
            Canvas_Direction.Visibility = Visibility.Hidden;

            bReplaceOldest = bDelete;
            // Only on agreement does it continue the add flow: "Image" shows the add menu and
            // "Banner" opens the banner file dialog. Any other function string just closes the
            // overlay.
            if (bDelete)
            {
                switch (function)
                {
                    case "Image":
                        Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
                        break;
                    case "Banner":
                        OpenBannerFile();
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the page currently shown. The page enum is stored by its name, and then only
        /// that page's settings are stored and sent.
        /// </summary>
        private void Button_LCDApply_Click(object sender, RoutedEventArgs e)
        {
            MainData.SetRegKey("LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), Microsoft.Win32.RegistryValueKind.String);
            switch (CurrentLCDPage)
            {
                case LCDPage.GifImg:
                    MainData.SetRegKey("LCD", "CurrentGifIndex", CurrentGifIndex, Microsoft.Win32.RegistryValueKind.String);

                    string _filePath = "";
                    // Index 0 uploads nothing. Indexes 1–6 are built-in images sent by index only.
                    // Higher indexes are user items read from the image panel that matches the
                    // direction.
                    switch (CurrentGifIndex)
                    {
                        case 0:
                            _filePath = "";
                            break;
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            MainData.SetSImageDefault(CurrentGifIndex);
                            break;
                        // The user item's index is used directly as a child position in
                        // WrapPanelImgH or WrapPanelImgV, so the child order must match
                        // CurrentGifIndex.
                        default:
                            switch(Panel_DirectionSetting.CurrentDirection)
                            {
                                case 1:
                                case 3:
                                    _filePath = (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).FilePath;
                                    break;
                                default:
                                    _filePath = (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).FilePath;
                                    break;
                            }

                            // An empty path means the slot holds no file, and nothing is uploaded.
                            if (_filePath != "")
                            {
                                // For a GIF or PNG, the path is split assuming a 14-character
                                // stem, a dot and a 3-letter extension. Example:
                                // "C:\\D\\abcdefghijklmn.gif" gives _gifPath "C:\\D\\" and
                                // _gifName "abcdefghijklmn.", so the code looks for
                                // "C:\\D\\Video\\abcdefghijklmn.avi".
                                if (_filePath.Substring(_filePath.Length-3).ToLowerInvariant() == "gif" || _filePath.Substring(_filePath.Length-3).ToLowerInvariant() == "png")
                                { 
                                    // If a matching video exists in the Video subfolder, it is
                                    // uploaded instead of the still or GIF. An .avi file is
                                    // preferred over an .mp4 file.
                                    string _gifPath = _filePath.Substring(0, _filePath.Length-18);
                                    string _gifName = _filePath.Substring(_filePath.Length-18,15);
                                    if (System.IO.File.Exists(_gifPath + "Video\\" + _gifName + "avi"))
                                        _filePath = _gifPath + "Video\\" + _gifName + "avi";
                                    else if (System.IO.File.Exists(_gifPath + "Video\\" + _gifName + "mp4"))
                                        _filePath = _gifPath + "Video\\" + _gifName + "mp4";
                                }
                                MainData.SUploadProfile("Image", _filePath);
                            }
                            break;
                    }
                    break;
                // All banner font, colour, speed and index settings are stored before the upload,
                // so the registry always reflects the last banner applied.
                case LCDPage.Banner:
                    MainData.SetRegKey("LCD", "CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontSize", CurrentBannerFontSize, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontType", CurrentBannerFontType, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontLines", CurrentBannerFontLines, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontSpeed", CurrentBannerFontSpeed, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontColorR", CurrentBannerFontColorR, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontColorG", CurrentBannerFontColorG, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontColorB", CurrentBannerFontColorB, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerIndex", CurrentBannerIndex, Microsoft.Win32.RegistryValueKind.String);
                    
                    int _Index = CurrentBannerIndex;
                    string _BannerPath = "";
                    switch (CurrentBannerIndex)
                    {
                        // Indexes 0–6 are built-in banners and upload with an empty path. Only
                        // higher indexes read a file path from the banner panel for the current
                        // direction.
                        case 0: case 1: case 2: case 3: case 4: case 5: case 6: break;
                        default:
                            switch(Panel_DirectionSetting.CurrentDirection)
                            {
                                case 1:
                                case 3:
                                    _BannerPath = (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).FilePath;
                                    break;
                                default:
                                    _BannerPath = (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).FilePath;
                                    break;
                            }
                            // Uses the same fixed-length split as the image page. Here only an
                            // .mp4 in the Video subfolder replaces a GIF or PNG banner.
                            if ((_BannerPath != "" && _BannerPath.Substring(_BannerPath.Length - 3).ToLowerInvariant() == "gif") 
                                || (_BannerPath != "" && _BannerPath.Substring(_BannerPath.Length - 3).ToLowerInvariant() == "png"))
                            {
                                string _gifPath = _BannerPath.Substring(0, _BannerPath.Length - 18);
                                string _gifName = _BannerPath.Substring(_BannerPath.Length - 18, 15);
                                if (System.IO.File.Exists(_gifPath + "Video\\" + _gifName + "mp4"))
                                    _BannerPath = _gifPath + "Video\\" + _gifName + "mp4";
                            }
                            break;
                    }
                    // The index saved in _Index is sent with the line count, speed and resolved
                    // path. For built-in banners the path stays empty.
                    MainData.SUploadBanner(_Index.ToString(), CurrentBannerFontLines.ToString(), CurrentBannerFontSpeed.ToString(), _BannerPath);
                    break;
                case LCDPage.Clock:
                    MainData.SetRegKey("LCD", "ClockType", CurrentClockType, Microsoft.Win32.RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "ClockStyleType", clocktype, Microsoft.Win32.RegistryValueKind.String);
                    // The stored clock type starts at 1 but the setter receives a value starting
                    // at 0. For example, CurrentClockType 2 is sent as 1, together with the style
                    // in clocktype.
                    MainData.SetSClockStyle((CurrentClockType - 1), clocktype);
                    break;
                case LCDPage.Weather:
                    MainData.SetRegKey("LCD", "WeatherSwitch", ckbWeather.IsChecked.ToString(), Microsoft.Win32.RegistryValueKind.String);
                    // The stored location is cleared on every weather apply.
                    MainData.SetRegKey("LCD", "Location", "", Microsoft.Win32.RegistryValueKind.String);
                    // When a refresh is pending, the old update time is blanked and placeholder
                    // text is shown until new data arrives.
                    if(bUpdateWeather)
                    {
                        LCD_Weather_LastUpdateTime.Text = "";
                        LCD_Weather_Location.Text = "Getting informations";
                    }
                    // Comparing with true turns a null (indeterminate) checkbox state into false.
                    MainData.SetSWeather(ckbWeather.IsChecked == true);
                    break;
                // Any other page is the hardware monitor. The pending selection in temp_check_list
                // becomes the committed check_list only here, on apply.
                default:
                    check_list = temp_check_list;
                    MainData.SetRegKey("LCD", "HM_list", check_list, Microsoft.Win32.RegistryValueKind.String);
                    // For each checked status item, the stored device name is turned into an image
                    // under BasePath\\LCD\\HWMonitor by StatusImgTrans. The CPU image is skipped
                    // when no CPU name is stored.
                    if (ckbHMStatus_CPU.IsChecked == true)
                    {
                        string filename = "";
                        if (MainData.GetRegKey("LED", "App.CPU_Name") != "")
                        {
                            filename = MainData.GetRegKey("LED", "App.CPU_Name");
                            // If the name contains the vendor marker (compared in upper case),
                            // everything before the marker is dropped, so the image text starts at
                            // the vendor name.
                            int intelIndex = filename.ToUpper().IndexOf("INTEL");
                            if (intelIndex >= 0)
                                filename = filename.Substring(intelIndex);
                            StatusImgTrans(filename, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\D_CPU");
                        }
                    }
                    // Unlike the CPU branch, the GPU name is passed on even when the registry
                    // value is empty.
                    if (ckbHMStatus_GPU.IsChecked == true)
                    {
                        string filename = MainData.GetRegKey("LED", "App.VGA_Name");
                        StatusImgTrans(filename, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\D_VGA");
                    }
                    if (ckbHMStatus_DDR.IsChecked == true)
                    {
                        // With no stored memory information, a request is sent to the component:
                        // the header bytes followed by the UTF-8 bytes of ddrData.
                        if (String.IsNullOrEmpty(MainData.GetRegKey("LED", "App.DDR_Info")))
                        {
                            byte[] headerBytes = new byte[] { 4, 4, 8, 3, 5, 15 };

                            string ddrData = "";
                            byte[] ddrBytes = Encoding.UTF8.GetBytes(ddrData);

                            byte[] combinedBytes = new byte[headerBytes.Length + ddrBytes.Length];

                            Buffer.BlockCopy(headerBytes, 0, combinedBytes, 0, headerBytes.Length);
                            Buffer.BlockCopy(ddrBytes, 0, combinedBytes, headerBytes.Length, ddrBytes.Length);

                            C_Client.SendData(DataCenter.ComponentID, combinedBytes);
                        }
                        // The key is read again after sending, so the image is built from whatever
                        // the registry holds at this point.
                        string filename = MainData.GetRegKey("LED", "App.DDR_Info");
                        StatusImgTrans(filename, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\D_DDR");
                    }

                    // The committed list and design index are sent to the device, and the design
                    // index is stored after that.
                    MainData.SetShowSHWMonitor(check_list, CurrentHWDesignIndex.ToString());
                    MainData.SetRegKey("LCD", "CurrentHWDesignIndex", CurrentHWDesignIndex, Microsoft.Win32.RegistryValueKind.String);
                    break;
            }
        }
        #endregion

        #region _Hardware Monitor Function_
        /// <summary>
        /// These pairs of handlers only show or hide the detail grid under each category checkbox.
        /// They do not change the selection.
        /// </summary>
        private void CkbHWM_Temperature_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_Temperature.Visibility = Visibility.Visible;
        }

        private void CkbHWM_Temperature_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_Temperature.Visibility = Visibility.Hidden;
        }

        private void CkbHWM_FanSpeed_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_FanSpeed.Visibility = Visibility.Visible;
        }

        private void CkbHWM_FanSpeed_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_FanSpeed.Visibility = Visibility.Hidden;
        }

        private void CkbHWM_Voltage_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_Voltage.Visibility = Visibility.Visible;
        }

        private void CkbHWM_Voltage_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_Voltage.Visibility = Visibility.Hidden;
        }

        private void CkbHWM_HMStatus_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_HMStatus.Visibility = Visibility.Visible;
        }

        private void CkbHWM_HMStatus_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_HMStatus.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Handles a temperature item being checked. It runs only while bInitial is true, so checks
        /// made from code are ignored.
        /// </summary>
        private void CkbTemperature_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            // If HMlist_GetCheckedCount reports true, the new check is rejected. The limit label
            // turns red and the box is unchecked again.
            if (HMlist_GetCheckedCount())
            {
                LCD_HardwareMonitor_ChooseUp5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xeb, 0x2c, 0x43));
                var checkbox = sender as CheckBox;

                // bInitial is cleared around the revert, so the Unchecked handler that this raises
                // returns at once and does not reset the label to grey.
                bInitial = false;
                checkbox.IsChecked = false;
                bInitial = true;
            }
            else
            {
                // Otherwise the category label shows the new count, for example "Temperature (3)"
                // with three items checked, or plain "Temperature" at zero. The label is found
                // inside the checkbox's control template. The view and the pending list are then
                // refreshed.
                int checkCount = CkbTemperature_GetCheckedCount();
                if (checkCount > 0)
                    (ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature) as Label).Content = "Temperature (" + checkCount.ToString() + ")";
                else
                    (ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature) as Label).Content = "Temperature";
                UI_Refresh();
                CheckHMlist();
            }
        }

        /// <summary>
        /// A user uncheck always succeeds and frees a slot, so the limit label goes back to grey
        /// before the count and the list are refreshed.
        /// </summary>
        private void CkbTemperature_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            LCD_HardwareMonitor_ChooseUp5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0x55, 0x5e, 0x6b));

            int checkCount = CkbTemperature_GetCheckedCount();
            if (checkCount > 0)
                (ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature) as Label).Content = "Temperature (" + checkCount.ToString() + ")";
            else
                (ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature) as Label).Content = "Temperature";
            UI_Refresh();
            CheckHMlist();
        }

        /// <summary>
        /// Counts the eleven temperature checkboxes, so the result is 0 to 11. Only IsChecked ==
        /// true counts, so an indeterminate (null) box is not counted.
        /// </summary>
        private int CkbTemperature_GetCheckedCount()
        {
            int checkCount = 0;

            if (ckbTemperature_CPU_CORE.IsChecked == true)
                checkCount += 1;
            if (ckbTemperature_CPU_Socket.IsChecked == true)
                checkCount += 1;
            if (ckbTemperature_System.IsChecked == true)
                checkCount += 1;
            if (ckbTemperature_MOS.IsChecked == true)
                checkCount += 1;
            if (ckbTemperature_PCH.IsChecked == true)
                checkCount += 1;
            if (ckbTemperature_PCIE1.IsChecked == true)
                checkCount += 1;
            if (ckbTemperature_PCIE2.IsChecked == true)
                checkCount += 1;
            if (ckbTemperature_M21.IsChecked == true)
                checkCount += 1;
            if (ckbTemperature_M23.IsChecked == true)
                checkCount += 1;
            if (ckbTemperature_TSEN1.IsChecked == true)
                checkCount += 1;
            if (ckbTemperature_TSEN2.IsChecked == true)
                checkCount += 1;

            return checkCount;
        }

        /// <summary>
        /// Same limit check as for temperature. When the limit is reached the check is reverted
        /// with bInitial cleared. Otherwise the fan speed label shows the count, for example "Fan
        /// Speed (2)".
        /// </summary>
        private void CkbFanSpeed_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            if (HMlist_GetCheckedCount())
            {
                LCD_HardwareMonitor_ChooseUp5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xeb, 0x2c, 0x43));
                var checkbox = sender as CheckBox;
                bInitial = false;
                checkbox.IsChecked = false;
                bInitial = true;
            }
            else
            {
                int checkCount = CkbFanSpeed_GetCheckedCount();
                if (checkCount > 0)
                    (ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed) as Label).Content = "Fan Speed (" + checkCount.ToString() + ")";
                else
                    (ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed) as Label).Content = "Fan Speed";
                UI_Refresh();
                CheckHMlist();
            }
        }

        /// <summary>
        /// Resets the limit label to grey and refreshes the fan speed count, the view and the
        /// pending list.
        /// </summary>
        private void CkbFanSpeed_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            LCD_HardwareMonitor_ChooseUp5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0x55, 0x5e, 0x6b));

            int checkCount = CkbFanSpeed_GetCheckedCount();
            if (checkCount > 0)
                (ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed) as Label).Content = "Fan Speed (" + checkCount.ToString() + ")";
            else
                (ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed) as Label).Content = "Fan Speed";
            UI_Refresh();
            CheckHMlist();
        }

        /// <summary>
        /// Counts the eleven fan speed checkboxes (CPU, pump, system 1–8 and flow), giving 0 to 11.
        /// Only boxes whose IsChecked is true are counted.
        /// </summary>
        private int CkbFanSpeed_GetCheckedCount()
        {
            int checkCount = 0;

            if (ckbFanSpeed_CPU.IsChecked == true)
                checkCount += 1;
            if (ckbFanSpeed_PUMP.IsChecked == true)
                checkCount += 1;
            if (ckbFanSpeed_System1.IsChecked == true)
                checkCount += 1;
            if (ckbFanSpeed_System2.IsChecked == true)
                checkCount += 1;
            if (ckbFanSpeed_System3.IsChecked == true)
                checkCount += 1;
            if (ckbFanSpeed_System4.IsChecked == true)
                checkCount += 1;
            if (ckbFanSpeed_System5.IsChecked == true)
                checkCount += 1;
            if (ckbFanSpeed_System6.IsChecked == true)
                checkCount += 1;
            if (ckbFanSpeed_System7.IsChecked == true)
                checkCount += 1;
            if (ckbFanSpeed_System8.IsChecked == true)
                checkCount += 1;
            if (ckbFanSpeed_WFLOW.IsChecked == true)
                checkCount += 1;

            return checkCount;
        }

        /// <summary>
        /// Same pattern for voltage items. Past the limit the check is reverted with bInitial
        /// cleared. Otherwise the "Voltage" label shows the count and the view and pending list are
        /// refreshed.
        /// </summary>
        private void CkbVoltage_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false)
                return;

            if (HMlist_GetCheckedCount())
            {
                LCD_HardwareMonitor_ChooseUp5.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0xeb, 0x2c, 0x43));
                var checkbox = sender as CheckBox;
                bInitial = false;
                checkbox.IsChecked = false;
                bInitial = true;
            }
            else
            {
                int checkCount = CkbVoltage_GetCheckedCount();
                if (checkCount > 0)
                    (ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage) as Label).Content = "Voltage (" + checkCount.ToString() + ")";
                else
                    (ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage) as Label).Content = "Voltage";
                UI_Refresh();
                CheckHMlist();
            }
        }
        #endregion
    }
}
