/*
 * Handles the settings and sensor part of the OLED panel control: the on/off and mute switches,
 * brightness, screen direction, the app shortcut and alarm dialogs, the Apply button, and the
 * hardware-monitor checkboxes. User choices are written to the "LCD" registry section through
 * MainData.SetRegKey and sent to the device through MainData's SetS… and SUpload… calls.
 * Button_Direction_Click and Button_AppShortcut_Click place a dialog panel into the shared
 * Canvas_Direction host, and Direction_Close and CloseAppShortcut hide that host again.
 * Direction_Close also switches the whole preview between the vertical (…V) and horizontal (…H)
 * element sets. Many handlers return early while bInitial is false, so code can set checkbox and
 * radio state without causing registry or device writes.
 */
using CS_CommonAPI;
using Microsoft.Win32;
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Windows.Media.Color;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Toggles the brightness slider between visible and collapsed; CkbLCD_Unchecked also
        /// collapses it when the screen is switched off.
        /// </summary>
        private void Button_Brightness_Click(object sender, RoutedEventArgs e)
        {
            if (gridSlider_Brightness.Visibility == Visibility.Visible)
            {
                gridSlider_Brightness.Visibility = Visibility.Collapsed;
            }
            else
            {
                gridSlider_Brightness.Visibility = Visibility.Visible;
            }
        }

        // Direction
        #region Direction

        private void Button_Direction_Click(object sender, RoutedEventArgs e)
        {
            // initial() resets the direction panel before it is shown. Canvas_Direction is the
            // same host the app shortcut panel uses, so it is emptied first and then holds only
            // this panel.
            Panel_DirectionSetting.initial();
            Canvas_Direction.Children.Clear();
            Canvas_Direction.Children.Add(Panel_DirectionSetting);
            Panel_DirectionSetting.Visibility = Visibility.Visible;
            Canvas_Direction.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the direction dialog and applies Panel_DirectionSetting.CurrentDirection to the
        /// preview. Directions 1 and 3 use the horizontal elements with a 470x282 video area, and
        /// every other value uses the vertical ones at 282x470. Direction 1 has no case in the
        /// first switch, so it falls to default and loads the image named right. When bSave is set,
        /// the selections are also reset to their first items and default GIFs are reloaded.
        /// </summary>
        public void Direction_Close()
        {
            Canvas_Direction.Visibility = Visibility.Hidden;
            // Only the margins of the preview set that matches the new orientation are moved here.
            // The other set keeps its old margins, but the second switch below collapses it.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 2:
                    // Each case loads its background from the application's pack resources and
                    // puts the preview, GIF viewbox and video at the same left and top offsets, so
                    // all three overlap on screen.
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_up.png"));
                    LCD_previewV.Margin = new Thickness((Double)300, (Double)910, (Double)0, (Double)0);
                    ViewBox_CGIFParseV.Margin = new Thickness((Double)300, (Double)910, (Double)0, (Double)0);
                    LCD_Video.Width = 282;
                    LCD_Video.Height = 470;
                    LCD_Video.Margin = new Thickness((Double)300, (Double)910, (Double)0, (Double)0);
                    break;
                case 3:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_left.png"));
                    LCD_previewH.Margin = new Thickness((Double)225, (Double)963, (Double)0, (Double)0);
                    ViewBox_CGIFParseH.Margin = new Thickness((Double)225, (Double)963, (Double)0, (Double)0);
                    LCD_Video.Width = 470;
                    LCD_Video.Height = 282;
                    LCD_Video.Margin = new Thickness((Double)225, (Double)963, (Double)0, (Double)0);
                    break;
                case 0:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_down.png"));
                    LCD_previewV.Margin = new Thickness((Double)278, (Double)850, (Double)0, (Double)0);
                    ViewBox_CGIFParseV.Margin = new Thickness((Double)278, (Double)850, (Double)0, (Double)0);
                    LCD_Video.Width = 282;
                    LCD_Video.Height = 470;
                    LCD_Video.Margin = new Thickness((Double)278, (Double)850, (Double)0, (Double)0);
                    break;
                default:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Mystic Light;Component/Images/OLED 3/img_coreliquid_s_right.png"));
                    LCD_previewH.Margin = new Thickness((Double)165, (Double)985, (Double)0, (Double)0);
                    ViewBox_CGIFParseH.Margin = new Thickness((Double)165, (Double)985, (Double)0, (Double)0);
                    LCD_Video.Width = 470;
                    LCD_Video.Height = 282;
                    LCD_Video.Margin = new Thickness((Double)165, (Double)985, (Double)0, (Double)0);
                    break;
            }
            // While bInitial is false, the direction is shown but not written to the registry.
            if (bInitial)
            {
                MainData.SetRegKey("LCD", "Direction", Panel_DirectionSetting.CurrentDirection, RegistryValueKind.String);
            }
            // After this switch, exactly one element of each H/V pair is visible.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    gridHardwareMonitorH.Visibility = Visibility.Visible;
                    gridGifImgH.Visibility = Visibility.Visible;
                    gridBannerH.Visibility = Visibility.Visible;
                    gridClockH.Visibility = Visibility.Visible;
                    gridHardwareMonitorV.Visibility = Visibility.Collapsed;
                    gridGifImgV.Visibility = Visibility.Collapsed;
                    gridBannerV.Visibility = Visibility.Collapsed;
                    gridClockV.Visibility = Visibility.Collapsed;
                    LCD_previewV.Visibility = Visibility.Collapsed;
                    LCD_previewH.Visibility = Visibility.Visible;
                    Canvas_CGIFParseV.Visibility = Visibility.Collapsed;
                    Canvas_CGIFParseH.Visibility = Visibility.Visible;
                    ViewBox_CGIFParseV.Visibility = Visibility.Collapsed;
                    ViewBox_CGIFParseH.Visibility = Visibility.Visible;
                    // The banner text overlay copies the margin of the preview that was just
                    // positioned, so it covers the same screen area.
                    canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                    break;

                default:
                    gridHardwareMonitorV.Visibility = Visibility.Visible;
                    gridGifImgV.Visibility = Visibility.Visible;
                    gridBannerV.Visibility = Visibility.Visible;
                    gridClockV.Visibility = Visibility.Visible;
                    gridHardwareMonitorH.Visibility = Visibility.Collapsed;
                    gridGifImgH.Visibility = Visibility.Collapsed;
                    gridBannerH.Visibility = Visibility.Collapsed;
                    gridClockH.Visibility = Visibility.Collapsed;
                    LCD_previewV.Visibility = Visibility.Visible;
                    LCD_previewH.Visibility = Visibility.Collapsed;
                    Canvas_CGIFParseV.Visibility = Visibility.Visible;
                    Canvas_CGIFParseH.Visibility = Visibility.Collapsed;
                    ViewBox_CGIFParseV.Visibility = Visibility.Visible;
                    ViewBox_CGIFParseH.Visibility = Visibility.Collapsed;
                    canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                    break;
            }
            // bSave resets the content. The GIF/image page is selected, and its Checked handler is
            // called directly with null arguments. The GIF, banner and clock selections then
            // return to 1 in both the fields and the registry.
            if (Panel_DirectionSetting.bSave)
            {
                rdbGifImage.IsChecked = true;
                // RdbGifImage_Checked is called by hand because setting IsChecked raises no
                // Checked event when the button is already checked.
                RdbGifImage_Checked(null, null);
                CurrentGifIndex = 1;
                CurrentBannerIndex = 1;
                CurrentClockType = 1;
                MainData.SetRegKey("LCD", "CurrentGifIndex", CurrentGifIndex, RegistryValueKind.String);
                MainData.SetRegKey("LCD", "CurrentBannerIndex", CurrentBannerIndex, RegistryValueKind.String);
                MainData.SetRegKey("LCD", "ClockType", CurrentClockType, RegistryValueKind.String);
                // Setting rdbFrame to false and then true makes its Checked event fire even when
                // the item at child index 1 was already checked. Index 1 matches the
                // CurrentGifIndex set above. The Count > 1 check skips this when the panel has no
                // item at that index.
                if (WrapPanelImgV.Children.Count > 1)
                {
                    ((UserControl_ImageVideoV)WrapPanelImgV.Children[1]).rdbFrame.IsChecked = false;
                    ((UserControl_ImageVideoV)WrapPanelImgV.Children[1]).rdbFrame.IsChecked = true;
                }
                if (WrapPanelImgH.Children.Count > 1)
                {
                    ((UserControl_ImageVideoH)WrapPanelImgH.Children[1]).rdbFrame.IsChecked = false;
                    ((UserControl_ImageVideoH)WrapPanelImgH.Children[1]).rdbFrame.IsChecked = true;
                }
                // The video player is stopped and closed before it is hidden, so only the GIF
                // canvases remain as the preview.
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Collapsed;
                // Each GIF parser is stopped before its canvas is cleared and a new CGIFParse
                // takes its place. The order is the same for both orientations.
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseV = new CGIFParse();
                // Both the vertical and the horizontal canvas get a default GIF from under
                // Path_ProgramData, whichever orientation is active. The two flags are passed as
                // false and true in both calls.
                _CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\coreliquid_s_defaultgif_v_02.gif", Canvas_CGIFParseV, false, true);
                _CGIFParseV.Start();
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                _CGIFParseH = new CGIFParse();
                _CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\coreliquid_s_defaultgif_h_02.gif", Canvas_CGIFParseH, false, true);
                _CGIFParseH.Start();
            }
        }

        /// <summary>
        /// Works like Button_Direction_Click: SetPara prepares Panel_AppShortcut, which then
        /// replaces whatever Canvas_Direction held.
        /// </summary>
        private void Button_AppShortcut_Click(object sender, RoutedEventArgs e)
        {
            Panel_AppShortcut.SetPara();
            Canvas_Direction.Children.Clear();
            Canvas_Direction.Children.Add(Panel_AppShortcut);
            Panel_AppShortcut.Visibility = Visibility.Visible;
            Canvas_Direction.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Only hides the shared host. The panel stays its child until the next Children.Clear.
        /// </summary>
        public void CloseAppShortcut()
        {
            Canvas_Direction.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// With bInitial set, switching the screen on re-enables the brightness and direction
        /// buttons and stores LCD_Switch as "True". It then sends the current slider value as the
        /// brightness, so the device gets the slider level again after CkbLCD_Unchecked sent "0".
        /// </summary>
        private void CkbLCD_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                // The checkbox is disabled, then a background task waits about 100 ms and
                // re-enables it through the UI dispatcher, so clicks in that window are not taken.
                // All four switch handlers in this region use this pattern.
                ckbLCD.IsEnabled = false;
                Button_Brightness.IsEnabled = true;
                Button_Direction.IsEnabled = true;
                MainData.SetRegKey("LCD", "LCD_Switch", "True", RegistryValueKind.String);
                // Slider_Brightness._slider.Value is sent as a string through ToString.
                MainData.SetSBrightness(Slider_Brightness._slider.Value.ToString());
                Task.Factory.StartNew(() =>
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
        /// Switching the screen off hides the slider, disables the buttons that depend on the
        /// screen, stores "False" and sends brightness "0". The slider value itself stays
        /// unchanged, so CkbLCD_Checked can send it again.
        /// </summary>
        private void CkbLCD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ckbLCD.IsEnabled = false;
                gridSlider_Brightness.Visibility = Visibility.Collapsed;
                Button_Brightness.IsEnabled = false;
                Button_Direction.IsEnabled = false;
                MainData.SetRegKey("LCD", "LCD_Switch", "False", RegistryValueKind.String);
                MainData.SetSBrightness("0");
                Task.Factory.StartNew(() =>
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
        /// Mute on stores LCD_MuteSwitch as "True" and sends "1" through SetSSoundEffectMute, with
        /// the same 100 ms lockout of the checkbox.
        /// </summary>
        private void CkbLCD_Mute_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ckbLCD_Mute.IsEnabled = false;
                MainData.SetRegKey("LCD", "LCD_MuteSwitch", "True", RegistryValueKind.String);
                MainData.SetSSoundEffectMute("1");
                Task.Factory.StartNew(() =>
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
        /// Mirror of CkbLCD_Mute_Checked: it stores "False" and sends "0".
        /// </summary>
        private void CkbLCD_Mute_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ckbLCD_Mute.IsEnabled = false;
                MainData.SetRegKey("LCD", "LCD_MuteSwitch", "False", RegistryValueKind.String);
                MainData.SetSSoundEffectMute("0");
                Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ckbLCD_Mute.IsEnabled = true;
                    }));
                });
            }
        }

        #endregion

        // Alarm Editor
        #region Alarm Editor

        private void Button_AlarmSetting_Click(object sender, RoutedEventArgs e)
        {
            // initialData refreshes the alarm editor's data before gridEditPCM makes it visible.
            AlarmEditor.initialData();
            gridEditPCM.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the shared host and stores bDelete in bReplaceOldest for the add step that may
        /// follow. Only when bDelete is true does it go on to that step: "Image" opens the image
        /// add menu and "Banner" calls OpenBannerFile. Any other function value only hides the
        /// host.
        /// </summary>
        public void CloseImageAlarm(string function, string direction, bool bDelete)
        {
            Canvas_Direction.Visibility = Visibility.Hidden;
            bReplaceOldest = bDelete;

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

        #endregion

        // Apply
        #region Apply

        private void Button_LCDApply_Click(object sender, RoutedEventArgs e)
        {
            // The current page is stored first for every page, and then the switch applies only
            // that page's settings.
            MainData.SetRegKey("LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), RegistryValueKind.String);
            switch (CurrentLCDPage)
            {
                case LCDPage.GifImg:
                    // Indices 1 to 6 are sent by number through SetSImageDefault, and 0 sends
                    // nothing. A higher index reads FilePath from the child at that index in the
                    // wrap panel for the current direction, so the index must be within that
                    // panel's children.
                    MainData.SetRegKey("LCD", "CurrentGifIndex", CurrentGifIndex, RegistryValueKind.String);
                    var gifPath = "";
                    if (CurrentGifIndex >= 1 && CurrentGifIndex <= 6)
                    {
                        MainData.SetSImageDefault(CurrentGifIndex);
                    }
                    else if (CurrentGifIndex != 0)
                    {
                        switch (Panel_DirectionSetting.CurrentDirection)
                        {
                            case 1:
                            case 3:
                                gifPath = ((UserControl_ImageVideoH)WrapPanelImgH.Children[CurrentGifIndex]).FilePath;
                                break;

                            default:
                                gifPath = ((UserControl_ImageVideoV)WrapPanelImgV.Children[CurrentGifIndex]).FilePath;
                                break;
                        }
                        if (gifPath != "")
                        {
                            // For a .gif or .png entry, a video with the same name is preferred.
                            // The split assumes the last 18 characters are a 14-character name, a
                            // dot and a 3-letter extension. For D:\Gif\abcdefghijklmn.gif, sPath
                            // is D:\Gif\ and sName is abcdefghijklmn., so
                            // D:\Gif\Video\abcdefghijklmn.avi is tried first and then .mp4. If
                            // neither file exists, the image path is uploaded unchanged.
                            if (gifPath.Substring(gifPath.Length - 3).ToLowerInvariant() == "gif" || gifPath.Substring(gifPath.Length - 3).ToLowerInvariant() == "png")
                            {
                                // Precondition: gifPath has at least 18 characters, otherwise
                                // Substring throws ArgumentOutOfRangeException.
                                var sPath = gifPath.Substring(0, gifPath.Length - 18);
                                var sName = gifPath.Substring(gifPath.Length - 18, 15);

                                if (System.IO.File.Exists(sPath + "Video\\" + sName + "avi"))
                                {
                                    gifPath = sPath + "Video\\" + sName + "avi";
                                }
                                else if (System.IO.File.Exists(sPath + "Video\\" + sName + "mp4"))
                                {
                                    gifPath = sPath + "Video\\" + sName + "mp4";
                                }
                            }
                            // The upload happens whenever the path is non-empty, whether it points
                            // to a video, an image or another file type.
                            MainData.SUploadProfile("Image", gifPath);
                        }
                    }
                    break;

                case LCDPage.Banner:
                    // The banner font settings are stored on every apply, even when
                    // CurrentBannerIndex is 0 to 6 and no file is used.
                    MainData.SetRegKey("LCD", "CurrentBannerFontSizeIndex", CurrentBannerFontSizeIndex, RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontSize", CurrentBannerFontSize, RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontType", CurrentBannerFontType, RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontLines", CurrentBannerFontLines, RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontSpeed", CurrentBannerFontSpeed, RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontColorR", CurrentBannerFontColorR, RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontColorG", CurrentBannerFontColorG, RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerFontColorB", CurrentBannerFontColorB, RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "CurrentBannerIndex", CurrentBannerIndex, RegistryValueKind.String);
                    // currentBannerIndex is copied before the switch. Indices 0 to 6 leave
                    // bannerPath empty, so only the index, line count and speed carry meaning for
                    // SUploadBanner. Other indices read FilePath from the banner wrap panel for
                    // the current direction.
                    var currentBannerIndex = CurrentBannerIndex;
                    var bannerPath = "";
                    switch (CurrentBannerIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                            break;
                        default:
                            switch (Panel_DirectionSetting.CurrentDirection)
                            {
                                case 1:
                                case 3:
                                    bannerPath = ((UserControl_ImageVideoH)WrapPanelBannerH.Children[CurrentBannerIndex]).FilePath;
                                    break;

                                default:
                                    bannerPath = ((UserControl_ImageVideoV)WrapPanelBannerV.Children[CurrentBannerIndex]).FilePath;
                                    break;
                            }

                            // Uses the same 18-character split as the GIF page, but only an .mp4
                            // in the Video folder replaces a .gif or .png banner; .avi is not
                            // tried here.
                            if ((bannerPath != "" && bannerPath.Substring(bannerPath.Length - 3).ToLowerInvariant() == "gif") || (bannerPath != "" && bannerPath.Substring(bannerPath.Length - 3).ToLowerInvariant() == "png"))
                            {
                                var sPath = bannerPath.Substring(0, bannerPath.Length - 18);
                                var sName = bannerPath.Substring(bannerPath.Length - 18, 15);
                                if (System.IO.File.Exists(sPath + "Video\\" + sName + "mp4"))
                                {
                                    bannerPath = sPath + "Video\\" + sName + "mp4";
                                }
                            }
                            break;
                    }
                    // All four values are sent as strings, and bannerPath may be empty.
                    MainData.SUploadBanner(currentBannerIndex.ToString(), CurrentBannerFontLines.ToString(), CurrentBannerFontSpeed.ToString(), bannerPath);
                    break;

                case LCDPage.Clock:
                    // CurrentClockType is stored 1-based but sent 0-based, so type 1 goes to the
                    // device as 0. clocktype goes unchanged to both the registry and the device.
                    MainData.SetRegKey("LCD", "ClockType", CurrentClockType, RegistryValueKind.String);
                    MainData.SetRegKey("LCD", "ClockStyleType", clocktype, RegistryValueKind.String);
                    MainData.SetSClockStyle(CurrentClockType - 1, clocktype);
                    break;

                case LCDPage.Weather:
                    MainData.SetRegKey("LCD", "WeatherSwitch", ckbWeather.IsChecked.ToString(), RegistryValueKind.String);
                    // Location is cleared in the registry on every apply, whether the weather
                    // switch is on or off.
                    MainData.SetRegKey("LCD", "Location", "", RegistryValueKind.String);
                    // When bUpdateWeather is set, the preview replaces the last update time with a
                    // waiting text before the device call.
                    if(bUpdateWeather)
                    {
                        LCD_Weather_LastUpdateTime.Text = "";
                        LCD_Weather_Location.Text = "Getting informations";
                    }
                    // A null IsChecked is sent as false.
                    MainData.SetSWeather(ckbWeather.IsChecked.GetValueOrDefault());
                    break;

                default:
                    // Every other page is handled as the hardware monitor. The pending selection
                    // in temp_check_list becomes check_list and is stored as HM_list before the
                    // device call below.
                    check_list = temp_check_list;
                    MainData.SetRegKey("LCD", "HM_list", check_list, RegistryValueKind.String);
                    // Each checked status item passes a name from the "LED" registry section to
                    // StatusImgTrans, with its own target under BasePath\LCD\HWMonitor. The CPU
                    // name is used only when non-empty. If it contains "INTEL" in any case, it is
                    // cut to start at the first match; otherwise it is kept whole.
                    if (ckbHMStatus_CPU.IsChecked.GetValueOrDefault())
                    {
                        string resultCPUName = "";
                        if (MainData.GetRegKey("LED", "App.CPU_Name") != "")
                        {
                            resultCPUName = MainData.GetRegKey("LED", "App.CPU_Name");
                            int intelIndex = resultCPUName.ToUpper().IndexOf("INTEL");
                            if (intelIndex >= 0)
                            {
                                resultCPUName = resultCPUName.Substring(intelIndex);
                            }
                            StatusImgTrans(resultCPUName, MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\D_CPU");
                        }
                    }
                    if (ckbHMStatus_GPU.IsChecked.GetValueOrDefault())
                    {
                        // The GPU name is passed as read, even when it is empty.
                        StatusImgTrans(MainData.GetRegKey("LED", "App.VGA_Name"), MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\D_VGA");
                    }
                    if(ckbHMStatus_DDR.IsChecked.GetValueOrDefault())
                    {
                        // When no DDR info is stored, a packet is sent through C_Client.SendData:
                        // a fixed six-byte header followed by the UTF-8 bytes of an empty string,
                        // so the packet is the header alone. The registry is read again right
                        // after, with no wait, so StatusImgTrans may still get an empty value on
                        // this apply.
                        if (String.IsNullOrEmpty(MainData.GetRegKey("LED", "App.DDR_Info")))
                        {
                            byte[] header = { 0x04, 0x04, 0x08, 0x03, 0x05, 0x0f };
                            string jsonData = "";
                            byte[] jsonBytes = Encoding.UTF8.GetBytes(jsonData);
                            byte[] combinedData = new byte[header.Length + jsonBytes.Length];
                            Buffer.BlockCopy(header, 0, combinedData, 0, header.Length);
                            Buffer.BlockCopy(jsonBytes, 0, combinedData, header.Length, jsonBytes.Length);
                            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, combinedData);
                        }
                        StatusImgTrans(MainData.GetRegKey("LED", "App.DDR_Info"), MainData.Panel_OLED3.BasePath + "\\LCD\\HWMonitor\\D_DDR");
                    }
                    // The committed list and the design index go to the device first, and then the
                    // design index is stored.
                    MainData.SetShowSHWMonitor(check_list, CurrentHWDesignIndex.ToString());
                    MainData.SetRegKey("LCD", "CurrentHWDesignIndex", CurrentHWDesignIndex, RegistryValueKind.String);
                    break;
            }
        }

        #endregion

        // HWMonitor
        #region HWMonitor
        private void CkbHWM_Temperature_Checked(object sender, RoutedEventArgs e)
        {
            // The four CkbHWM_* pairs below only show or collapse the option grid of their
            // category and write nothing.
            gridHW_Temperature.Visibility = Visibility.Visible;
        }

        private void CkbHWM_Temperature_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_Temperature.Visibility = Visibility.Collapsed;
        }

        private void CkbHWM_FanSpeed_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_FanSpeed.Visibility = Visibility.Visible;
        }

        private void CkbHWM_FanSpeed_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_FanSpeed.Visibility = Visibility.Collapsed;
        }

        private void CkbHWM_Voltage_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_Voltage.Visibility = Visibility.Visible;
        }

        private void CkbHWM_Voltage_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_Voltage.Visibility = Visibility.Collapsed;
        }

        private void CkbHWM_HMStatus_Checked(object sender, RoutedEventArgs e)
        {
            gridHW_HMStatus.Visibility = Visibility.Visible;
        }

        private void CkbHWM_HMStatus_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHW_HMStatus.Visibility = Visibility.Collapsed;
        }

        private void CkbTemperature_Checked(object sender, RoutedEventArgs e)
        {
            // Pattern shared by the sensor checkboxes: nothing happens while bInitial is false.
            // When HMlist_GetCheckedCount returns true, the new check is refused. The hint
            // LCD_HardwareMonitor_ChooseUp5 turns to RGB 235,44,67, and the box is unchecked again
            // with bInitial cleared around the change. That makes CkbTemperature_Unchecked return
            // at once, so it does not reset the hint colour or recount.
            if (!bInitial) return;

            if (HMlist_GetCheckedCount())
            {
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                System.Windows.Controls.CheckBox cb = sender as System.Windows.Controls.CheckBox;
                bInitial = false;
                cb.IsChecked = false;
                bInitial = true;
                return;
            }

            // The category header shows how many boxes are checked. With CPU core and System
            // checked it reads "Temperature (2)", and with none checked just "Temperature". The
            // label is looked up by the name "_Label" in the checkbox template, so the template
            // must contain a Label with that name.
            int checkedCount = CkbTemperature_GetCheckedCount();
            if (checkedCount > 0)
            {
                ((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature (" + checkedCount + ")";
            }
            else
            {
                ((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature";
            }
            // UI_Refresh and then CheckHMlist run only after an accepted change and after the
            // header text is updated.
            UI_Refresh();
            CheckHMlist();
        }

        private void CkbTemperature_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            // Any uncheck sets the hint back to RGB 85,94,107, which clears the colour set when a
            // check was refused.
            LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
            int checkedCount = CkbTemperature_GetCheckedCount();
            if (checkedCount > 0)
            {
                ((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature (" + checkedCount + ")";
            }
            else
            {
                ((Label)ckbHWM_Temperature.Template.FindName("_Label", ckbHWM_Temperature)).Content = "Temperature";
            }
            UI_Refresh();
            CheckHMlist();
        }

        /// <summary>
        /// Counts the eleven temperature checkboxes that are checked. A null IsChecked counts as
        /// unchecked, so the result is 0 to 11.
        /// </summary>
        private int CkbTemperature_GetCheckedCount()
        {
            int checkedCount = 0;

            if (ckbTemperature_CPU_CORE.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbTemperature_CPU_Socket.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbTemperature_System.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbTemperature_MOS.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbTemperature_PCH.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbTemperature_PCIE1.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbTemperature_PCIE2.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbTemperature_M21.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbTemperature_M23.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbTemperature_TSEN1.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbTemperature_TSEN2.IsChecked.GetValueOrDefault())
                checkedCount++;

            return checkedCount;
        }

        /// <summary>
        /// Same limit check, header update and refresh order as CkbTemperature_Checked, for the fan
        /// speed group.
        /// </summary>
        private void CkbFanSpeed_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            if (HMlist_GetCheckedCount())
            {
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                System.Windows.Controls.CheckBox cb = sender as System.Windows.Controls.CheckBox;
                bInitial = false;
                cb.IsChecked = false;
                bInitial = true;
                return;
            }
            int checkedCount = CkbFanSpeed_GetCheckedCount();
            if (checkedCount > 0)
            {
                ((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed (" + checkedCount + ")";
            }
            else
            {
                ((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed";
            }
            UI_Refresh();
            CheckHMlist();
        }

        private void CkbFanSpeed_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            // Mirror of CkbTemperature_Unchecked for fan speed: it resets the hint colour, updates
            // the "Fan Speed" header and refreshes.
            LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(85, 94, 107));
            int checkedCount = CkbFanSpeed_GetCheckedCount();
            if (checkedCount > 0)
            {
                ((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed (" + checkedCount + ")";
            }
            else
            {
                ((Label)ckbHWM_FanSpeed.Template.FindName("_Label", ckbHWM_FanSpeed)).Content = "Fan Speed";
            }
            UI_Refresh();
            CheckHMlist();
        }

        /// <summary>
        /// Counts the eleven fan speed checkboxes (CPU, PUMP, System1 to System8 and WFLOW). A null
        /// IsChecked counts as unchecked, so the result is 0 to 11.
        /// </summary>
        private int CkbFanSpeed_GetCheckedCount()
        {
            int checkedCount = 0;

            if (ckbFanSpeed_CPU.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbFanSpeed_PUMP.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbFanSpeed_System1.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbFanSpeed_System2.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbFanSpeed_System3.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbFanSpeed_System4.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbFanSpeed_System5.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbFanSpeed_System6.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbFanSpeed_System7.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbFanSpeed_System8.IsChecked.GetValueOrDefault())
                checkedCount++;
            if (ckbFanSpeed_WFLOW.IsChecked.GetValueOrDefault())
                checkedCount++;

            return checkedCount;
        }

        /// <summary>
        /// Same refusal and header logic for the voltage group. Its count comes from
        /// CkbVoltage_GetCheckedCount, and the label reads "Voltage (n)".
        /// </summary>
        private void CkbVoltage_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial) return;

            if (HMlist_GetCheckedCount())
            {
                LCD_HardwareMonitor_ChooseUp5.Foreground = new SolidColorBrush(Color.FromRgb(235, 44, 67));
                System.Windows.Controls.CheckBox cb = sender as System.Windows.Controls.CheckBox;
                bInitial = false;
                cb.IsChecked = false;
                bInitial = true;
                return;
            }

            int checkedCount = CkbVoltage_GetCheckedCount();
            if (checkedCount > 0)
            {
                ((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage (" + checkedCount + ")";
            }
            else
            {
                ((Label)ckbHWM_Voltage.Template.FindName("_Label", ckbHWM_Voltage)).Content = "Voltage";
            }
            // As in the other groups, the refresh and CheckHMlist run only when the check was
            // accepted.
            UI_Refresh();
            CheckHMlist();
        }
        #endregion
    }
}
