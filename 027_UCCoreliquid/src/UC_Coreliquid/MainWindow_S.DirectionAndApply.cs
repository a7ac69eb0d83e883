/*
 * Applies LCD panel settings: a newly chosen screen orientation, the LCD on/off switch, the answer
 * to the image-limit prompt, and the current LCD page sent to the device. Direction_Close reads
 * the saved direction and content indexes from the registry and moves the preview elements for the
 * new orientation. It then restarts the GIF canvases, reselects the content item and calls
 * Button_LCDApply_Click. Button_LCDApply_Click writes the page state to the registry, sends the
 * selected content through MainData according to CurrentLCDPage, and then notifies C_Client.
 * Several steps run only when bInitial is true, and every direction branch treats 1 and 3 as
 * horizontal and any other value as vertical.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CS_CommonAPI;
using System.Threading;
using System.Threading.Tasks;
namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow_S.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_S : UserControl
    {
        #region Direction event
        /// <summary>
        /// Applies the orientation picked in Panel_DirectionSetting, but only when its bSave flag
        /// is set; otherwise it just hides the direction canvas. CurrentDirection picks the new
        /// layout. Comparing it with the direction saved in the registry shows whether the
        /// orientation flipped between vertical and horizontal, and that decides whether the saved
        /// banner and GIF indexes are kept.
        /// </summary>
        public void Direction_Close()
        {
            Canvas_Direction.Visibility = Visibility.Hidden;
            // Becomes true only when the new direction has the other orientation than the saved
            // one: saved 0 with new 3 sets it, saved 0 with new 2 does not.
            bool BSeriesDefaultMode = false;
            // Set further down when the banner selection must fall back to item 1;
            // vSeriesCurrentMode plays the same role for the GIF selection.
            bool BSeriesDefaultTextMode = false;
            bool vSeriesCurrentMode = false;

            int difVH;

            // Nothing below runs unless the dialog was confirmed with save. A missing or
            // unparsable saved direction counts as 0, so it is treated as vertical.
            if (Panel_DirectionSetting.bSave)
            {
                //read current direction in registry, V:0 or 2, H:1 or 3
                if (!int.TryParse(C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "Direction"), out difVH))
                    difVH = 0;
                // A missing, unparsable or zero banner index becomes 1, so index 0 never reaches
                // the selection logic below.
                int tempBanner;
                if (!int.TryParse(C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentBannerIndex"), out tempBanner))
                    tempBanner = 1;
                if (tempBanner == 0)
                    tempBanner = 1;

                // The GIF index gets the same defaulting as the banner index: missing, unparsable
                // or 0 all become 1.
                int tempGif;
                if (!int.TryParse(C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "CurrentGifIndex"), out tempGif))
                    tempGif = 1;
                if (tempGif == 0)
                    tempGif = 1;

                // Each case loads the device picture for the direction and moves that
                // orientation's preview, GIF canvas and video element to one shared margin.
                // Vertical directions get a 186 by 248 video area, horizontal ones 248 by 186. The
                // default case handles 1 and any unexpected value, so such values are laid out as
                // Right.
                switch (Panel_DirectionSetting.CurrentDirection)
                {
                    #region Up 2
                    case 2:
                        bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_up.png"));
                        LCD_previewV.Margin = new Thickness(335, 934, 0, 0);
                        Canvas_CGIFParseV.Margin = new Thickness(335, 934, 0, 0);
                        LCD_Video.Width = 186;
                        LCD_Video.Height = 248;
                        LCD_Video.Margin = new Thickness(335, 934, 0, 0);
                        // The new direction is vertical, so a saved horizontal direction (1 or 3)
                        // means the orientation flipped.
                        if (difVH == 1 || difVH == 3)
                            BSeriesDefaultMode = true;
                        break;
                    #endregion 
                    #region Down 0
                    case 0:
                        bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_down.png"));
                        LCD_previewV.Margin = new Thickness(335, 852, 0, 0);
                        Canvas_CGIFParseV.Margin = new Thickness(335, 852, 0, 0);
                        LCD_Video.Width = 186;
                        LCD_Video.Height = 248;
                        LCD_Video.Margin = new Thickness(335, 852, 0, 0);
                        if (difVH == 1 || difVH == 3)
                            BSeriesDefaultMode = true;
                        break;
                    #endregion 
                    #region Left 3
                    case 3:
                        bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_left.png"));
                        LCD_previewH.Margin = new Thickness(347, 924, 0, 0);
                        Canvas_CGIFParseH.Margin = new Thickness(347, 924, 0, 0);
                        LCD_Video.Width = 248;
                        LCD_Video.Height = 186;
                        LCD_Video.Margin = new Thickness(347, 924, 0, 0);
                        // The new direction is horizontal, so a saved vertical direction (0 or 2)
                        // means the orientation flipped.
                        if (difVH == 0 || difVH == 2)
                            BSeriesDefaultMode = true;
                        break;
                    #endregion 
                    #region Right 1
                    default:
                        bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/img_coreliquid_s_right.png"));
                        LCD_previewH.Margin = new Thickness(265, 924, 0, 0);
                        Canvas_CGIFParseH.Margin = new Thickness(265, 924, 0, 0);
                        LCD_Video.Width = 248;
                        LCD_Video.Height = 186;
                        LCD_Video.Margin = new Thickness(265, 924, 0, 0);
                        if (difVH == 0 || difVH == 2)
                            BSeriesDefaultMode = true;
                        break;
                        #endregion 
                }
                // The registry direction is overwritten only when bInitial is set. The flip check
                // above has already read the old value, so this write does not affect it.
                if (bInitial)
                    MainData.SetRegKey_LCD("Direction", (int)Panel_DirectionSetting.CurrentDirection);

                #region Direction Action

                // Shows every grid, preview and GIF canvas of the active orientation and collapses
                // the other set, so only one orientation's editors and previews are visible at a
                // time. The banner text boxes are resized and moved to match.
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
                        tbxBannerText.Width = 218;
                        tbxBannerText2.Width = 218;
                        tbxBannerText.Margin = new Thickness(2280, 865, 0, 0);
                        tbxBannerText_Copy.Width = 218;
                        tbxBannerText_Copy.Height = 152;
                        tbxBannerText_Copy.Margin = new Thickness(2280, 865, 0, 0);
                        // The banner text overlay is placed at the same margin as LCD_previewH,
                        // which the first switch just set, so the text lines up with the preview.
                        canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                        break;
                    #region Up and Down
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
                        tbxBannerText.Width = 184;
                        tbxBannerText2.Width = 184;
                        tbxBannerText.Margin = new Thickness(2300, 865, 0, 0);
                        tbxBannerText_Copy.Width = 184;
                        tbxBannerText_Copy.Height = 222;
                        tbxBannerText_Copy.Margin = new Thickness(2300, 865, 0, 0);
                        // Lines the vertical banner text overlay up with LCD_previewV, which the
                        // first switch just positioned.
                        canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                        break;
                    #endregion 

                }

                // The direction goes to the device as its numeric text, for example direction 3 is
                // sent as "3".
                MainData.SetSDirection(Panel_DirectionSetting.CurrentDirection.ToString());

                // While the clock option is checked, the previews keep their current image;
                // otherwise both are cleared and refilled by the page switch below.
                if (!rdbClock.IsChecked.GetValueOrDefault())
                {
                    LCD_previewV.Source = null;
                    LCD_previewH.Source = null;
                }
                // Clears the hardware monitor overlay so nothing drawn for the old orientation
                // stays on the new layout.
                HardwareMonitor_Rect.Fill = Brushes.Transparent;

                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;

                // Each parser is stopped before its canvas children are removed. The canvases then
                // get back the size of their orientation, whatever size they had before.
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;

                Canvas_CGIFParseV.Width = 186;
                Canvas_CGIFParseV.Height = 248;
                Canvas_CGIFParseH.Width = 248;
                Canvas_CGIFParseH.Height = 186;

                #region Set Current Default Index
                // Both indexes are reset to 1 first and are only raised to the saved values when
                // the checks below allow it. A clock type below 1 is raised to 1, and higher
                // values are kept.
                CurrentGifIndex = 1;
                CurrentBannerIndex = 1;
                if (CurrentClockType < 1)
                    CurrentClockType = 1;
                // After an orientation flip, a saved banner index of 7 or more, or of 1, falls
                // back to item 1. Indexes 2 to 6 and any index without a flip are restored.
                // Example: a flip with saved 8 gives index 1 and text mode; a flip with saved 3
                // keeps 3.
                if (BSeriesDefaultMode && (tempBanner >= 7 || tempBanner <= 1))
                    BSeriesDefaultTextMode = true;
                else
                {
                    CurrentBannerIndex = tempBanner;
                    BSeriesDefaultTextMode = false;
                }

                // Same rule for the GIF index. A flip with saved 9 switches to the default GIF;
                // with no flip, saved 9 is restored as is.
                if (BSeriesDefaultMode && (tempGif >= 7 || tempGif <= 1))
                    vSeriesCurrentMode = true;
                else
                {
                    CurrentGifIndex = tempGif;
                    vSeriesCurrentMode = false;
                }
                #endregion
                // Reselects the item on the page now showing, so the checked thumbnail, the
                // preview and the registry agree before the apply call below.
                switch (CurrentLCDPage)
                {
                    case LCDPage.GifImg:
                        // Fallback selects child 1 in both panels, which assumes each panel has at
                        // least two children. Setting IsChecked to false and then true makes the
                        // Checked event fire even when the item was already checked.
                        if (vSeriesCurrentMode)
                        {
                            (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                            (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                            (WrapPanelImgH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                            (WrapPanelImgH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;

                            // Hides the video. Both GIF parsers are replaced by new instances that
                            // play the default animation, and the D-series uses its own default
                            // file.
                            LCD_Video.Visibility = Visibility.Collapsed;
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            _CGIFParseV = new CGIFParse();
                            if (DataCenter.bDseries)
                                _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultvideo_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                            else
                                _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_v_02.gif", Canvas_CGIFParseV, false, true, 10);
                            _CGIFParseV.Start();
                            _CGIFParseH.Stop();
                            Canvas_CGIFParseH.Children.Clear();
                            _CGIFParseH = new CGIFParse();
                            if (DataCenter.bDseries)
                                _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultvideo_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                            else
                                _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_02.gif", Canvas_CGIFParseH, false, true, 10);
                            _CGIFParseH.Start();

                            // Stores index 1 so the registry matches the fallback selection.
                            MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
                        }
                        else
                        {
                            // Restores the saved index in each panel only when it is within that
                            // panel's children. An index out of range leaves that panel's
                            // selection untouched.
                            if (CurrentGifIndex < WrapPanelImgV.Children.Count)
                            {
                                (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                            }
                            if (CurrentGifIndex < WrapPanelImgH.Children.Count)
                            {
                                (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                                (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                            }
                        }
                        break;
                    case LCDPage.Banner:
                        // Banner fallback works like the GIF one and also copies each item-1
                        // thumbnail into the matching preview, then stores index 1.
                        if (BSeriesDefaultTextMode)
                        {
                            (WrapPanelBannerV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                            (WrapPanelBannerV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                            (WrapPanelBannerH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                            (WrapPanelBannerH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                            LCD_previewV.Source = (WrapPanelBannerV.Children[1] as UserControl_ImageVideoV).ImgView.Source;
                            LCD_previewH.Source = (WrapPanelBannerH.Children[1] as UserControl_ImageVideoH).ImgView.Source;
                            MainData.SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
                        }
                        else
                        {
                            // Each panel is reselected and its preview copied only when the saved
                            // index is in range for that panel.
                            if (CurrentBannerIndex < WrapPanelBannerV.Children.Count)
                            {
                                (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                                (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                LCD_previewV.Source = (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).ImgView.Source;
                            }
                            if (CurrentBannerIndex < WrapPanelBannerH.Children.Count)
                            {
                                (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                                (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                                LCD_previewH.Source = (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).ImgView.Source;
                            }
                        }
                        break;
                    // The clock page reuses the preloaded default clock images for both
                    // orientations. A clock type outside 1 to 5 matches no case and leaves the
                    // previews as they are.
                    case LCDPage.Clock:
                        // CurrentClockType keeps the chosen style, falling back to 1 (Analog)
                        // when unset.
                        switch (CurrentClockType.ToString())
                        {
                            case "1":       //Analog
                                LCD_previewV.Source = DefaultClockV1.Source;
                                LCD_previewH.Source = DefaultClockH1.Source;
                                break;
                            case "2":       //Digital
                                LCD_previewV.Source = DefaultClockV2.Source;
                                LCD_previewH.Source = DefaultClockH2.Source;
                                break;
                            case "3":       //FullDate
                                LCD_previewV.Source = DefaultClockV3.Source;
                                LCD_previewH.Source = DefaultClockH3.Source;
                                break;
                            case "4":       //MiniCalendar
                                LCD_previewV.Source = DefaultClockV4.Source;
                                LCD_previewH.Source = DefaultClockH4.Source;
                                break;
                            case "5":       //Weather
                                LCD_previewV.Source = DefaultClockV5.Source;
                                LCD_previewH.Source = DefaultClockH5.Source;
                                break;
                        }
                        break;
                    // The weather page shows the live weather animation when the weather option is
                    // on, and a disabled image when it is off.
                    case LCDPage.Weather:
                        if (ckbWeather.IsChecked.GetValueOrDefault())
                        {
                            // Without bInitial the method returns here, before
                            // Button_LCDApply_Click, so nothing is applied for the weather page.
                            if (!bInitial)  //Prevent from direction data clear first.
                                return;

                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            Canvas_CGIFParseV.Background = Brushes.Transparent;
                            _CGIFParseH.Stop();
                            Canvas_CGIFParseH.Children.Clear();
                            Canvas_CGIFParseH.Background = Brushes.Transparent;
                            // Only the parser of the active orientation is recreated and started;
                            // the other canvas stays collapsed and empty.
                            switch (Panel_DirectionSetting.CurrentDirection)
                            {
                                case 1:
                                case 3:
                                    Canvas_CGIFParseH.Visibility = Visibility.Visible;
                                    Canvas_CGIFParseV.Visibility = Visibility.Collapsed;
                                    _CGIFParseH = new CGIFParse();
                                    // The Fahrenheit animation is used only when PELRAVELTempUnit
                                    // is 1 and the FWVer check for the active series passes; every
                                    // other case uses the plain animation.
                                    if (MainData.PELRAVELTempUnit == 1) //F
                                    {
                                        if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
                                            _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01_F.gif", Canvas_CGIFParseH, false, true, 10);
                                        else
                                            _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                                    }
                                    else
                                        _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                                    _CGIFParseH.Start();
                                    break;
                                default:
                                    Canvas_CGIFParseH.Visibility = Visibility.Collapsed;
                                    Canvas_CGIFParseV.Visibility = Visibility.Visible;
                                    _CGIFParseV = new CGIFParse();
                                    if (MainData.PELRAVELTempUnit == 1) //F
                                    {
                                        if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
                                            _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01_F.gif", Canvas_CGIFParseV, false, true, 10);
                                        else
                                            _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                                    }
                                    else
                                        _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                                    _CGIFParseV.Start();
                                    break;
                            }
                            // Shows the location fields and the "on" grid to match the running
                            // weather animation.
                            LCD_Weather_imgLocation.Visibility = Visibility.Visible;
                            LCD_Weather_Location.Visibility = Visibility.Visible;
                            gridWeatherOn.Visibility = Visibility.Visible;
                            gridWeatherOff.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            if (!bInitial) //Prevent from direction data clear first.
                                return;

                            // Clearing bUpdateWeather stops Button_LCDApply_Click from refreshing
                            // LastUpdateTime on this apply.
                            bUpdateWeather = false;
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            Canvas_CGIFParseV.Background = Brushes.Transparent;
                            _CGIFParseH.Stop();
                            Canvas_CGIFParseH.Children.Clear();
                            Canvas_CGIFParseH.Background = Brushes.Transparent;
                            // Only the preview of the active orientation gets the disabled weather
                            // image.
                            switch (Panel_DirectionSetting.CurrentDirection)
                            {
                                case 1:
                                case 3:
                                    LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_disable_h.png"));
                                    break;
                                default:
                                    LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_disable_v.png"));
                                    break;
                            }
                            // Empties the location text and hides the location fields, then swaps
                            // the "on" grid for the "off" grid.
                            LCD_Weather_Location.Text = "";
                            LCD_Weather_imgLocation.Visibility = Visibility.Collapsed;
                            LCD_Weather_Location.Visibility = Visibility.Collapsed;
                            gridWeatherOn.Visibility = Visibility.Collapsed;
                            gridWeatherOff.Visibility = Visibility.Visible;
                        }
                        break;

                    // The hardware monitor page needs no reselection here but is still applied
                    // below.
                    case LCDPage.HW_Monitor:
                        break;

                }
                #endregion 
                // Pushes the resulting state to the device. This runs for every page except the
                // weather page when bInitial is false.
                Button_LCDApply_Click(null, null);
            }
        }
        #endregion

        #region CkbLCD for Hide/Show Brightness slider
        /// <summary>
        /// Acts only when bInitial is set. The checkbox is disabled, and a background task waits
        /// 100 ms and then re-enables it through the dispatcher, so it cannot be toggled again
        /// within that time.
        /// </summary>
        private void CkbLCD_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ckbLCD.IsEnabled = false;
                //Other LCD controls
                Button_Brightness.IsEnabled = true;
                Button_Direction.IsEnabled = true;
                MainData.SetRegKey_LCD("LCD_Switch", "True");
                // Switching on restores the brightness from the slider's current value.
                MainData.SetSBrightness(Slider_Brightness._slider.Value.ToString());
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(100);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ckbLCD.IsEnabled = true;
                    }));
                });
            }
        }

        /// <summary>
        /// Mirrors CkbLCD_Checked: hides the brightness slider, disables the brightness and
        /// direction buttons, stores "False" and sends brightness "0". The same 100 ms lockout
        /// applies.
        /// </summary>
        private void CkbLCD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ckbLCD.IsEnabled = false;
                gridSlider_Brightness.Visibility = Visibility.Collapsed;
                //Other LCD controls
                Button_Brightness.IsEnabled = false;
                Button_Direction.IsEnabled = false;
                MainData.SetRegKey_LCD("LCD_Switch", "False");
                MainData.SetSBrightness("0");
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(100);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ckbLCD.IsEnabled = true;
                    }));
                });
            }
        }
        #endregion

        #region Upload file
        /// <summary>
        /// Hides the direction canvas and stores the user's answer in bReplaceOldest for the add
        /// flow that follows.
        /// </summary>
        public void CloseImageAlarm(string function, string direction, bool bDelete)
        {
            Canvas_Direction.Visibility = Visibility.Hidden;
            bReplaceOldest = bDelete;
            // Only a positive answer continues: "Image" opens the add menu and "Banner" opens the
            // file picker. Any other function value does nothing more.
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

        #region LCD control

        /// <summary>
        /// Writes the current page state to the registry and sends it to the device, then notifies
        /// C_Client. It is also called directly with null arguments from Direction_Close.
        /// </summary>
        private void Button_LCDApply_Click(object sender, RoutedEventArgs e)
        {
            // IsRunning is set to 1 first. The Clock and Weather branches set it back to 0, and
            // the other branches leave it at 1.
            MainData.SetRegIntKey_LCD("IsRunning", 1);
            MainData.SetRegKey_LCD("CurrentLCDPage", CurrentLCDPage.ToString());
            string sFileName;
            int bannerIndex;
            string sFileType;
            switch (CurrentLCDPage)
            {
                case LCDPage.GifImg:
                    MainData.SetRegKey_LCD("CurrentGifIndex", CurrentGifIndex);
                    sFileName = "";
                    // Index 0 sends nothing. Indexes 1 to 6 are sent as built-in images by number.
                    // Any other index uploads the file of the selected thumbnail.
                    switch (CurrentGifIndex)
                    {
                        case 0:
                            break;
                        case 6:
                        case 5:
                        case 4:
                        case 3:
                        case 2:
                        case 1:
                            MainData.SetSImageDefault(CurrentGifIndex);
                            break;
                        default:
                            // The file path comes from the panel matching the current orientation.
                            switch (Panel_DirectionSetting.CurrentDirection)
                            {
                                case 1:
                                case 3:
                                    // As in Direction_Close, an index at or past Children.Count
                                    // is skipped and leaves sFileName empty.
                                    if (CurrentGifIndex < WrapPanelImgH.Children.Count)
                                        sFileName = (WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH).FilePath;
                                    break;
                                default:
                                    if (CurrentGifIndex < WrapPanelImgV.Children.Count)
                                        sFileName = (WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV).FilePath;
                                    break;
                            }
                            // An empty name means the index was out of range, and nothing is
                            // uploaded.
                            if (sFileName != "")
                            {
                                // The extension check compares the last three characters without
                                // case, so "GIF" also matches. Files with other extensions are
                                // uploaded unchanged.
                                if ((sFileName.Substring(sFileName.Length - 3).ToLowerInvariant() == "gif") || (sFileName.Substring(sFileName.Length - 3).ToLowerInvariant() == "png"))
                                {
                                    // Splits off the last 18 characters as a 15-character name
                                    // part plus the 3-character extension, so the path must be at
                                    // least 18 characters long. Example: "C:\D\ABCDEFGHIJKLMN.gif"
                                    // gives path "C:\D\" and file "ABCDEFGHIJKLMN.", and the
                                    // candidate is "C:\D\Video\ABCDEFGHIJKLMN.mp4".
                                    string path = sFileName.Substring(0, sFileName.Length - 18);
                                    string file = sFileName.Substring(sFileName.Length - 18, 15);
                                    // The image is swapped for its companion mp4 only when that
                                    // file exists.
                                    if (File.Exists(path + @"Video\" + file + "mp4"))
                                    {
                                        sFileName = path + @"Video\" + file + "mp4";
                                    }
                                }
                                MainData.SUploadProfile("Image", sFileName);
                            }
                            break;
                    }
                    break;
                case LCDPage.Banner:
                    MainData.SetRegKey_LCD("CurrentBannerIndex", CurrentBannerIndex);
                    bannerIndex = CurrentBannerIndex;
                    sFileName = "";
                    // Indexes 0 to 6 send an empty file name. Higher indexes use the selected
                    // thumbnail's file, with the same mp4 substitution as the GIF page.
                    switch (CurrentBannerIndex)
                    {
                        case 6:
                        case 5:
                        case 4:
                        case 3:
                        case 2:
                        case 1:
                            break;
                        case 0:
                            break;
                        default:
                            switch (Panel_DirectionSetting.CurrentDirection)
                            {
                                case 1:
                                case 3:
                                    if (CurrentBannerIndex < WrapPanelBannerH.Children.Count)
                                        sFileName = (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).FilePath;
                                    break;
                                default:
                                    if (CurrentBannerIndex < WrapPanelBannerV.Children.Count)
                                        sFileName = (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).FilePath;
                                    break;
                            }
                            if (((sFileName != "") && (sFileName.Substring(sFileName.Length - 3).ToLowerInvariant() == "gif")) || ((sFileName != "") && (sFileName.Substring(sFileName.Length - 3).ToLowerInvariant() == "png")))
                            {
                                string path = sFileName.Substring(0, sFileName.Length - 18);
                                string file = sFileName.Substring(sFileName.Length - 18, 15);
                                if (File.Exists(path + @"Video\" + file + "mp4"))
                                {
                                    sFileName = path + @"Video\" + file + "mp4";
                                }
                            }
                            break;
                    }
                    // The banner upload always runs, even with an empty file name, and passes the
                    // index, line count and speed as text.
                    MainData.SUploadBanner(bannerIndex.ToString(), CurrentBannerFontLines.ToString(), CurrentBannerFontSpeed.ToString(), sFileName);
                    break;
                case LCDPage.Clock:
                    // The registry keeps the 1-based clock type, while the device gets a 0-based
                    // style: type 1 is sent as 0 and type 5 as 4.
                    MainData.SetRegKey_LCD("ClockType", CurrentClockType);
                    MainData.SetSClockStyle(CurrentClockType - 1);
                    MainData.SetRegIntKey_LCD("IsRunning", 0);
                    break;
                case LCDPage.Weather:
                    // The nullable checkbox state is stored as text: "True" or "False", and an
                    // empty string when it is null.
                    MainData.SetRegKey_LCD("WeatherSwitch", ckbWeather.IsChecked.ToString());
                    // The last update time is shown only if bUpdateWeather is set and the registry
                    // holds a non-empty value.
                    if (bUpdateWeather)
                    {
                        string sLastUpdateTime = C_Registry.GetKeyValue("Component\\Coreliquid\\LCD", "LastUpdateTime");
                        if (!string.IsNullOrEmpty(sLastUpdateTime))
                        {
                            LCD_Weather_LastUpdateTime.Text = sLastUpdateTime;
                        }
                    }
                    MainData.SetSWeather(ckbWeather.IsChecked.GetValueOrDefault());
                    MainData.SetRegIntKey_LCD("IsRunning", 0);
                    break;
                // Handles the hardware monitor page and any other page. The pending selection in
                // temp_check_list becomes check_list before it is stored and sent with the design
                // index.
                default:
                    check_list = temp_check_list;
                    MainData.SetRegKey_LCD("HM_list_S", check_list);
                    // The temperature unit is sent only when the FWVer check for the active series
                    // passes.
                    if ((DataCenter.bSseries && MainData.FWVer > 10) || (DataCenter.bDseries && MainData.FWVer > 0))
                        MainData.SetTempUnit(MainData.PELRAVELTempUnit);
                    MainData.SetShowSHWMonitor(check_list, CurrentHWDesignIndex.ToString());
                    MainData.SetRegKey_LCD("CurrentHWDesignIndex", CurrentHWDesignIndex);
                    break;
            }
            // Sends the page name with a prefix, for example "Coreliquid_Clock" for the clock
            // page.
            C_Client.SendActionData(String.Format("Coreliquid_{0}", CurrentLCDPage));
        }

        #endregion


    }
}
