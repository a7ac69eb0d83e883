/*
 * Switches the LCD preview between the hardware-monitor, GIF/image, banner, clock and weather
 * pages, and handles the brightness and direction buttons. Each page handler acts only once
 * bInitial is true. It records CurrentLCDPage, shows one content grid and collapses the rest,
 * clears the preview images and hardware-monitor layers, and stops and empties both GIF canvases.
 * It then re-selects the page's saved item by toggling a radio button off and on, so that button's
 * own Checked handler runs again. Panel_DirectionSetting.CurrentDirection picks the horizontal
 * controls for 1 or 3 and the vertical ones otherwise. Brightness is staged in TempBright and
 * committed only on OK.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Management;
using System.Timers;
using System.Security.AccessControl;
using System.Windows.Markup;
using UC_Coreliquid;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow_S.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_S : UserControl
    {
        #region - LCD Event -


        #region - HardwareMonitor -

        private void RdbHardwareMonitor_Checked(object sender, RoutedEventArgs e)
        {
            // Until bInitial is true, Checked events are ignored, so they neither change
            // CurrentLCDPage nor touch the previews.
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.HW_Monitor;

                // This shared DataCenter flag is also read by the Weather handler, together with
                // MainData.FWVer, to choose between two GIF variants.
                DataCenter.bSseries = true;
                this.gridHardwareMonitor.Visibility = Visibility.Visible;
                this.gridGifImg.Visibility = Visibility.Collapsed;
                this.gridBanner.Visibility = Visibility.Collapsed;
                this.gridClock.Visibility = Visibility.Collapsed;
                this.gridWeather.Visibility = Visibility.Collapsed;
                this.LCD_Video.Visibility = Visibility.Collapsed;

                // Unlike the other page handlers, this one also makes the vertical and horizontal
                // frame rectangles transparent; the background-file check at the end may refill
                // them.
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                HardwareMonitor_RectV.Fill = Brushes.Transparent;
                HardwareMonitor_RectH.Fill = Brushes.Transparent;
                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
                HardwareMonitor_2.Source = null;
                HardwareMonitor_3.Source = null;
                HardwareMonitor_4.Source = null;
                HardwareMonitor_unit.Source = null;

                // Each parser is stopped before its canvas is emptied, so both canvases are left
                // without children and with a transparent background for the new page.
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;

                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;

                CheckHMlist();

                // WPF raises Checked only when IsChecked changes to true, so setting false first
                // forces the selected design's handler to run even if that button was already
                // checked. Both the vertical and horizontal buttons are re-fired. A
                // CurrentHWDesignIndex outside 1–4 re-fires nothing.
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

                // The path is rooted at the drive holding the system directory: a system directory
                // on C: gives "C:\" followed by the relative part. When the background file
                // exists, both frame rectangles get the saved RGB color. This runs after the
                // design re-selection, so these are the last fills set here. The byte casts assume
                // each component is already within 0–255.
                if (System.IO.File.Exists(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\HWMonitor\background\M0-S0-V-R0.png"))
                {
                    HardwareMonitor_RectV.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                    HardwareMonitor_RectH.Fill = new SolidColorBrush(Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                }
            }

        }

        #endregion

        #region - GifImg -
        private void RdbGifImage_Checked(object sender, RoutedEventArgs e)
        {
            // Ignored until bInitial is true, like the other page handlers.
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.GifImg;

                this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
                this.gridGifImg.Visibility = Visibility.Visible;
                this.gridBanner.Visibility = Visibility.Collapsed;
                this.gridClock.Visibility = Visibility.Collapsed;
                this.gridWeather.Visibility = Visibility.Collapsed;
                this.LCD_Video.Visibility = Visibility.Collapsed;


                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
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

                // Directions 1 and 3 use the horizontal thumbnail panel; every other value uses
                // the vertical one.
                int dir = Panel_DirectionSetting.CurrentDirection;

                if (dir == 1 || dir == 3)
                {
                    // Only indexes 1 through Count−1 are accepted, so child 0 is never re-selected
                    // here. With 5 children, an index of 3 is kept, while 0 or 7 falls through to
                    // the reset branch.
                    if (CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgH.Children.Count)
                    {
                        // The child at this position must be a UserControl_ImageVideoH. The as
                        // cast yields null for any other type, and reading rdbFrame would then
                        // throw.
                        UserControl_ImageVideoH uC = WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH;
                        // The false-then-true toggle makes the thumbnail's Checked handler run
                        // again even if it was already selected, which redraws the preview.
                        uC.rdbFrame.IsChecked = false;
                        uC.rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // The reset is stored in CurrentGifIndex, so later visits start from item
                        // 1. The panel must hold at least two children for index 1 to exist.
                        CurrentGifIndex = 1;
                        UserControl_ImageVideoH uC = WrapPanelImgH.Children[CurrentGifIndex] as UserControl_ImageVideoH;
                        uC.rdbFrame.IsChecked = false;
                        uC.rdbFrame.IsChecked = true;
                    }
                }
                else
                {
                    if (CurrentGifIndex > 0 && CurrentGifIndex < WrapPanelImgV.Children.Count)
                    {
                        UserControl_ImageVideoV uC = WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV;
                        uC.rdbFrame.IsChecked = false;
                        uC.rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // Same fallback for the vertical panel. Its children must be
                        // UserControl_ImageVideoV.
                        CurrentGifIndex = 1;
                        UserControl_ImageVideoV uC = WrapPanelImgV.Children[CurrentGifIndex] as UserControl_ImageVideoV;
                        uC.rdbFrame.IsChecked = false;
                        uC.rdbFrame.IsChecked = true;
                    }
                }
            }

        }
        #endregion

        #region - Banner -
        private void RdbBanner_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                // Unlike the other page handlers, this one does not call BannerTextStopPreview
                // before clearing the preview layers.
                CurrentLCDPage = LCDPage.Banner;

                this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
                this.gridGifImg.Visibility = Visibility.Collapsed;
                this.gridBanner.Visibility = Visibility.Visible;
                this.gridClock.Visibility = Visibility.Collapsed;
                this.gridWeather.Visibility = Visibility.Collapsed;
                this.LCD_Video.Visibility = Visibility.Collapsed;
                
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;

                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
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

                // Directions 1 and 3 pick WrapPanelBannerH; other values pick WrapPanelBannerV.
                int dir = Panel_DirectionSetting.CurrentDirection;

                if (dir == 1 || dir == 3)
                {
                    // The accepted range is 1 through Count−1, as in the GIF page. With 4 banners,
                    // index 4 is out of range and is reset to 1.
                    if (CurrentBannerIndex > 0 && CurrentBannerIndex < WrapPanelBannerH.Children.Count)
                    {
                        UserControl_ImageVideoH uC = WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH;
                        // The off-then-on toggle re-runs the banner thumbnail's Checked handler so
                        // the preview is rebuilt.
                        uC.rdbFrame.IsChecked = false;
                        uC.rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // The reset index persists in CurrentBannerIndex and needs at least two
                        // children in the panel.
                        CurrentBannerIndex = 1;
                        UserControl_ImageVideoH uC = WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH;
                        uC.rdbFrame.IsChecked = false;
                        uC.rdbFrame.IsChecked = true;
                    }
                }
                else
                {
                    if (CurrentBannerIndex > 0 && CurrentBannerIndex < WrapPanelBannerV.Children.Count)
                    {
                        UserControl_ImageVideoV uC = WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV;
                        uC.rdbFrame.IsChecked = false;
                        uC.rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // Vertical counterpart of the fallback above. The child must be a
                        // UserControl_ImageVideoV.
                        CurrentBannerIndex = 1;
                        UserControl_ImageVideoV uC = WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV;
                        uC.rdbFrame.IsChecked = false;
                        uC.rdbFrame.IsChecked = true;
                    }
                }
            }
        }
        #endregion

        #region - Clock -
        private void RdbClock_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.Clock;

                this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
                this.gridGifImg.Visibility = Visibility.Collapsed;
                this.gridBanner.Visibility = Visibility.Collapsed;
                this.gridClock.Visibility = Visibility.Visible;
                this.gridWeather.Visibility = Visibility.Collapsed;
                this.LCD_Video.Visibility = Visibility.Collapsed;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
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

                // Only the vertical clock buttons are toggled, whatever the current direction. A
                // CurrentClockType outside 1–5 selects nothing, and the preview stays cleared.
                switch (this.CurrentClockType)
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
                    default:
                        break;
                }

            }
        }

        #endregion

        #region - Weather -

        /// <summary>
        /// The weather preview is either an animated GIF when ckbWeather is checked, or a static
        /// disabled image otherwise.
        /// </summary>
        private void RdbWeather_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.Weather;

                this.gridHardwareMonitor.Visibility = Visibility.Collapsed;
                this.gridGifImg.Visibility = Visibility.Collapsed;
                this.gridBanner.Visibility = Visibility.Collapsed;
                this.gridClock.Visibility = Visibility.Collapsed;
                this.gridWeather.Visibility = Visibility.Visible;
                this.LCD_Video.Visibility = Visibility.Collapsed;
                BannerTextStopPreview();
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                HardwareMonitor_Rect.Fill = Brushes.Transparent;
                HardwareMonitor_title.Source = null;
                HardwareMonitor_1.Source = null;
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

                // The vertical canvas uses the horizontal canvas's dimensions swapped. The new GIF
                // is drawn into a canvas of this size.
                Canvas_CGIFParseV.Width = 186;
                Canvas_CGIFParseV.Height = 248;

                Canvas_CGIFParseH.Width = 248;
                Canvas_CGIFParseH.Height = 186;

                // When checked, the location widgets and the "on" grid are shown. A new parser is
                // then created for the current orientation only, and the other orientation's
                // parser stays stopped.
                if (ckbWeather.IsChecked == true)
                {
                    LCD_Weather_imgLocation.Visibility = Visibility.Visible;
                    LCD_Weather_Location.Visibility = Visibility.Visible;
                    gridWeatherOn.Visibility = Visibility.Visible;
                    gridWeatherOff.Visibility = Visibility.Collapsed;

                    int dir = Panel_DirectionSetting.CurrentDirection;

                    if (dir == 1 || dir == 3)
                    {
                        // A new instance replaces the parser stopped above, so the field holds a
                        // fresh parser for this animation.
                        _CGIFParseH = new CGIFParse();

                        // The "_F" GIF is used only when PELRAVELTempUnit is 1 and the firmware
                        // condition holds. Because && binds tighter than ||, the condition reads
                        // (S series and FWVer > 10) or (D series and FWVer > 0). For example, with
                        // S series on FWVer 10 and the D flag false, the plain GIF is used; FWVer
                        // 11 selects "_F".
                        if (MainData.PELRAVELTempUnit == 1)
                        {
                            if (DataCenter.bSseries && MainData.FWVer > 10 || DataCenter.bDseries && MainData.FWVer > 0)
                                _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01_F.gif", Canvas_CGIFParseH, false, true, 10);
                            else
                                _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                        }
                        else
                        {
                            // Any other temperature unit always gets the plain GIF, whatever the
                            // firmware.
                            _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                        }
                        // Start is called only after SetGIFAnimation has attached the animation to
                        // its canvas.
                        _CGIFParseH.Start();
                    }
                    else
                    {
                        _CGIFParseV = new CGIFParse();

                        // Same firmware and unit rule as the horizontal branch, applied to the
                        // vertical GIF.
                        if (MainData.PELRAVELTempUnit == 1)
                        {
                            if (DataCenter.bSseries && MainData.FWVer > 10 || DataCenter.bDseries && MainData.FWVer > 0)
                                _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01_F.gif", Canvas_CGIFParseV, false, true, 10);
                            else
                                _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                        }
                        else
                        {
                            _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                        }
                        _CGIFParseV.Start();
                    }
                }
                else
                {
                    // Weather off: the location widgets are hidden and the "off" grid is shown.
                    LCD_Weather_imgLocation.Visibility = Visibility.Collapsed;
                    LCD_Weather_Location.Visibility = Visibility.Collapsed;
                    gridWeatherOn.Visibility = Visibility.Collapsed;
                    gridWeatherOff.Visibility = Visibility.Visible;

                    int dir = Panel_DirectionSetting.CurrentDirection;

                    // The disabled image goes into the preview for the current orientation only.
                    // The other preview stays null from the clearing above.
                    if (dir == 1 || dir == 3)
                    {
                        LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_disable_h.png"));
                    }
                    else
                    {
                        LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Weather/coreliquid_s_liveweather_disable_v.png"));
                    }
                }
            }
        }
        #endregion

        #endregion


        #region - Brightness -
        /// <summary>
        /// Stores the slider value as the pending brightness and shows it as a percentage: a value
        /// of 7 gives the localized label followed by "70%". If the resource is missing,
        /// TryFindResource returns null and string concatenation treats it as empty, so only the
        /// percentage appears.
        /// </summary>
        public void SetButtonBrightness(int value)
        {
            TempBright = value;

            Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string)
                         + (value * 10).ToString() + "%";
        }

        /// <summary>
        /// Pushes the committed CurrentBright back into the slider and hides the popup without
        /// writing anything to the registry or the device.
        /// </summary>
        private void Button_Brightness_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Slider_Brightness.SetFeedBackValue(CurrentBright);
            gridSlider_Brightness.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Commits in this order: the field, then the "Brightness" LCD registry key, then the
        /// device as a string. A staged 7 stores 7 and sends "7".
        /// </summary>
        private void Button_Brightness_OK_Click(object sender, RoutedEventArgs e)
        {
            CurrentBright = TempBright;
            MainData.SetRegKey_LCD("Brightness", CurrentBright);
            MainData.SetSBrightness(CurrentBright.ToString());
            gridSlider_Brightness.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Toggles the brightness popup; no value is read or written here.
        /// </summary>
        private void Button_Brightness_Click(object sender, RoutedEventArgs e)
        {
            if (gridSlider_Brightness.Visibility == Visibility.Visible)
                gridSlider_Brightness.Visibility = Visibility.Collapsed;
            else
                gridSlider_Brightness.Visibility = Visibility.Visible;
        }
        #endregion



        /// <summary>
        /// Re-initializes the direction panel before showing it, then asks the main UI through
        /// DataCenter to show its pop-up mask.
        /// </summary>
        private void Button_Direction_Click(object sender, RoutedEventArgs e)
        {
            Panel_DirectionSetting.initial();
            // Clearing first detaches the panel if it is already on this canvas, because WPF will
            // not add an element that still has a parent. The panel is left as the canvas's only
            // child.
            Canvas_Direction.Children.Clear();
            Canvas_Direction.Children.Add(Panel_DirectionSetting);
            Panel_DirectionSetting.Visibility = Visibility.Visible;
            Canvas_Direction.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }
    }
}
