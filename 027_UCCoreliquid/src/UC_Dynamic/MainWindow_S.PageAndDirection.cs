/*
 * Switches the LCD preview between the banner, clock and weather pages, manages the brightness
 * slider, the display-orientation panel and the LCD on/off checkbox, and reacts to the
 * image-replacement prompt. Each page handler records the page in CurrentLCDPage, persists it
 * under the LCD registry key, hides the other page grids, and clears the shared preview images,
 * hardware-monitor images and both GIF canvases before drawing its own content. Handlers that
 * persist or send data do so only after bInitial is true, so checked events raised during setup
 * have no side effects. Direction_Close reads the orientation left in Panel_DirectionSetting after
 * Button_Direction_Click opens it, repositions the previews and, when bSave is set, redraws the
 * current page in the new layout. Brightness uses TempBright for the pending slider value and
 * CurrentBright for the committed one.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Dynamic
{
    public partial class MainWindow_S : UserControl
    {
        /// <summary>
        /// Shows the banner page and re-selects a banner tile so that the tile's own checked
        /// handler redraws the preview for the current orientation.
        /// </summary>
        private void RdbBanner_Checked(object sender, RoutedEventArgs e)
        {
            // Until bInitial is set, the handler does nothing, so radio buttons checked while the
            // view is being built do not write the registry or send commands.
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.Banner;
                // The page is stored by its enum name, so whatever reads this value back has to
                // parse the same LCDPage names.
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), Microsoft.Win32.RegistryValueKind.String);
                gridHardwareMonitor.Visibility = Visibility.Hidden;
                gridGifImg.Visibility = Visibility.Hidden;
                gridBanner.Visibility = Visibility.Visible;
                gridClock.Visibility = Visibility.Hidden;
                gridWeather.Visibility = Visibility.Hidden;
                LCD_Video.Visibility = Visibility.Hidden;

                // Everything drawn by the previous page is removed: both preview images, the
                // hardware-monitor layers and both GIF canvases. Otherwise its content would
                // remain under the banner.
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

                // Left and right orientations use the horizontal banner panel. Up, down and any
                // other value use the vertical panel.
                if (Panel_DirectionSetting.CurrentDirection == (int)Panel_DirectionSetting.WhichDirection.left || Panel_DirectionSetting.CurrentDirection == (int)Panel_DirectionSetting.WhichDirection.right)
                {
                    // Index 0 and out-of-range values are not re-selected. For example, with 4
                    // tiles, CurrentBannerIndex 2 is kept, while 0 or 4 falls to the else branch.
                    if (CurrentBannerIndex > 0 && CurrentBannerIndex < WrapPanelBannerH.Children.Count)
                    {
                        (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                        (WrapPanelBannerH.Children[CurrentBannerIndex] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                    }
                    else
                    {
                        // The selection falls back to the tile at index 1. Setting IsChecked to
                        // false and then true makes the radio button raise Checked again even if
                        // it was already checked.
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
                        CurrentBannerIndex = 1;
                        (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        (WrapPanelBannerV.Children[CurrentBannerIndex] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                }
                // The page-change command is sent only when the version's Minor is above 2021, or
                // equals 2021 with Build at least 502. For example, 2021 with build 501 skips it,
                // and 2022 with build 0 sends it.
                if ((DataCenter.sSDK_Version.Minor > 2021) || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
                {
                    // The payload text is the first feature name, an underscore, and "Banner",
                    // encoded as UTF-8.
                    byte[] bData = Encoding.UTF8.GetBytes(String.Format("{0}_{1}", DataCenter.FeatureName[0], "Banner"));
                    // Array.Resize keeps the existing first 8 bytes of CMD_ActionData as the
                    // header. The array is sized to exactly 8 plus the name length, so no bytes
                    // from an earlier, longer name remain after the copy.
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + bData.Length);
                    Array.Copy(bData, 0, DataCenter.CMD_ActionData, 8, bData.Length);
                    // The reply from the client is kept in ByteBuffer, and this handler does not
                    // inspect it further.
                    ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
            }
        }

        /// <summary>
        /// Shows the clock page. Unlike the banner handler, it also stops the banner text preview
        /// before clearing the shared previews.
        /// </summary>
        private void RdbClock_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.Clock;
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), Microsoft.Win32.RegistryValueKind.String);
                gridHardwareMonitor.Visibility = Visibility.Hidden;
                gridGifImg.Visibility = Visibility.Hidden;
                gridBanner.Visibility = Visibility.Hidden;
                gridClock.Visibility = Visibility.Visible;
                gridWeather.Visibility = Visibility.Hidden;
                LCD_Video.Visibility = Visibility.Hidden;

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

                // CurrentClockType 1 to 5 re-fires the matching vertical default-clock radio
                // button through a false-then-true toggle, so its handler redraws the preview. Any
                // other value selects nothing and leaves the preview empty.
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
                }

                // The same version gate and payload layout as the banner page apply here, with
                // "Clock" as the page suffix.
                if ((DataCenter.sSDK_Version.Minor > 2021) || (DataCenter.sSDK_Version.Minor == 2021 && DataCenter.sSDK_Version.Build >= 502))
                {
                    byte[] bData = Encoding.UTF8.GetBytes(String.Format("{0}_{1}", DataCenter.FeatureName[0], "Clock"));
                    Array.Resize(ref DataCenter.CMD_ActionData, 8 + bData.Length);
                    Array.Copy(bData, 0, DataCenter.CMD_ActionData, 8, bData.Length);
                    ByteBuffer = CS_CommonAPI.C_Client.SendData(9999, DataCenter.CMD_ActionData);
                }
            }
        }

        /// <summary>
        /// Shows the weather page. When ckbWeather is on, it plays an animated GIF for the
        /// orientation. When ckbWeather is off, it shows a static disabled image.
        /// </summary>
        private void RdbWeather_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.Weather;
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentLCDPage", CurrentLCDPage.ToString(), Microsoft.Win32.RegistryValueKind.String);
                gridHardwareMonitor.Visibility = Visibility.Hidden;
                gridGifImg.Visibility = Visibility.Hidden;
                gridBanner.Visibility = Visibility.Hidden;
                gridClock.Visibility = Visibility.Hidden;
                gridWeather.Visibility = Visibility.Visible;
                LCD_Video.Visibility = Visibility.Hidden;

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

                // IsChecked is a nullable bool, so comparing with true treats both null and false
                // as off.
                if (ckbWeather.IsChecked == true)
                {
                    LCD_Weather_imgLocation.Visibility = Visibility.Visible;
                    gridWeatherOn.Visibility = Visibility.Visible;
                    gridWeatherOff.Visibility = Visibility.Hidden;
                    if (Panel_DirectionSetting.CurrentDirection == (int)Panel_DirectionSetting.WhichDirection.left || Panel_DirectionSetting.CurrentDirection == (int)Panel_DirectionSetting.WhichDirection.right)
                    {
                        // A new CGIFParse is created each time because the previous instance was
                        // stopped and its canvas cleared above. The GIF is drawn only on the
                        // canvas that matches the current orientation.
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                        _CGIFParseH.Start();
                    }
                    else
                    {
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                        _CGIFParseV.Start();
                    }
                }
                else
                {
                    // With weather off, the location icon and the on-grid are hidden, and a static
                    // image goes into the preview that matches the orientation.
                    LCD_Weather_imgLocation.Visibility = Visibility.Hidden;
                    gridWeatherOn.Visibility = Visibility.Hidden;
                    gridWeatherOff.Visibility = Visibility.Visible;
                    if (Panel_DirectionSetting.CurrentDirection == (int)Panel_DirectionSetting.WhichDirection.left || Panel_DirectionSetting.CurrentDirection == (int)Panel_DirectionSetting.WhichDirection.right)
                    {
                        LCD_previewH.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_disable_h.png"));
                    }
                    else
                    {
                        LCD_previewV.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/Weather/coreliquid_s_liveweather_disable_v.png"));
                    }
                }
            }
        }

        /// <summary>
        /// The slider reports a step value that is kept in TempBright without being committed.
        /// CurrentBright changes only when OK is pressed.
        /// </summary>
        public void SetButtonBrightness(int value)
        {
            TempBright = value;
            // The label shows the step times ten as a percentage. For example, value 7 gives the
            // resource text followed by "70%". If the resource is missing, the null concatenates
            // as an empty string.
            Button_Brightness.Content = (TryFindResource("CoreliquidStringBrightness") as string) + (value * 10).ToString() + "%";
        }

        private void Button_Brightness_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel hands the slider the last committed brightness, discarding the pending
            // TempBright value.
            Slider_Brightness.SetFeedBackValue(CurrentBright);
        }

        private void Button_Brightness_OK_Click(object sender, RoutedEventArgs e)
        {
            // The pending value is committed, saved to the registry, and passed to MainData as a
            // string, in that order.
            CurrentBright = TempBright;
            MainData.SetRegKey("Component\\Coreliquid\\LCD", "Brightness", CurrentBright, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetSBrightness(CurrentBright.ToString());
        }

        private void Button_Brightness_Click(object sender, RoutedEventArgs e)
        {
            // The button toggles the slider grid between Visible and Hidden. Hidden keeps its
            // layout space reserved.
            if (gridSlider_Brightness.Visibility == Visibility.Visible)
            {
                gridSlider_Brightness.Visibility = Visibility.Hidden;
            }
            else
            {
                gridSlider_Brightness.Visibility = Visibility.Visible;
            }
        }

        private void Button_Direction_Click(object sender, RoutedEventArgs e)
        {
            // The panel is re-initialised each time it opens. Clearing the canvas first ensures
            // that the panel is added only once, because WPF rejects adding an element that
            // already has a parent.
            Panel_DirectionSetting.initial();
            Canvas_Direction.Children.Clear();
            Canvas_Direction.Children.Add(Panel_DirectionSetting);
            Panel_DirectionSetting.Visibility = Visibility.Visible;
            Canvas_Direction.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Called when the orientation panel closes. Three steps run in order: reposition the
        /// background and previews for the chosen direction, switch the horizontal and vertical
        /// page grids, and, if the panel saved, redraw the current page.
        /// </summary>
        public void Direction_Close()
        {
            Canvas_Direction.Visibility = Visibility.Collapsed;
            // Up and down use the vertical preview sized 186 by 248, with top 997 for up and 915
            // for down. Right and left use the horizontal preview sized 248 by 186, with left 347
            // for right and 265 for left.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case (int)Panel_DirectionSetting.WhichDirection.up:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_s_up.png"));
                    LCD_previewV.Margin = new Thickness(335, 997, 0, 0);
                    Canvas_CGIFParseV.Margin = new Thickness(335, 997, 0, 0);
                    LCD_Video.Width = 186;
                    LCD_Video.Height = 248;
                    LCD_Video.Margin = new Thickness(335, 997, 0, 0);
                    break;
                case (int)Panel_DirectionSetting.WhichDirection.right:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_s_left.png"));
                    LCD_previewH.Margin = new Thickness(347, 987, 0, 0);
                    Canvas_CGIFParseH.Margin = new Thickness(347, 987, 0, 0);
                    LCD_Video.Width = 248;
                    LCD_Video.Height = 186;
                    LCD_Video.Margin = new Thickness(347, 987, 0, 0);
                    break;
                case (int)Panel_DirectionSetting.WhichDirection.down:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_s_down.png"));
                    LCD_previewV.Margin = new Thickness(335, 915, 0, 0);
                    Canvas_CGIFParseV.Margin = new Thickness(335, 915, 0, 0);
                    LCD_Video.Width = 186;
                    LCD_Video.Height = 248;
                    LCD_Video.Margin = new Thickness(335, 915, 0, 0);
                    break;
                // The default branch handles left and any value that is not up, right or down.
                default:    //((int)Panel_DirectionSetting.WhichDirection.left)
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Coreliquid;Component/Images/img_coreliquid_s_right.png"));
                    LCD_previewH.Margin = new Thickness(265, 987, 0, 0);
                    Canvas_CGIFParseH.Margin = new Thickness(265, 987, 0, 0);
                    LCD_Video.Width = 248;
                    LCD_Video.Height = 186;
                    LCD_Video.Margin = new Thickness(265, 987, 0, 0);
                    break;
            }

            // The direction is written to the registry only after initialization, so applying the
            // stored direction at startup does not write it back.
            if (bInitial)
            {
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "Direction", Panel_DirectionSetting.CurrentDirection, Microsoft.Win32.RegistryValueKind.String);
            }

            // Left and right show every horizontal page grid and the horizontal preview and
            // canvas, and hide the vertical ones. Any other direction does the reverse.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case (int)Panel_DirectionSetting.WhichDirection.left:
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

                    tbxBannerText.Width = 218;  //270 * 223 / 275
                    tbxBannerText2.Width = 218; //270 * 223 / 275
                    tbxBannerText.Margin = new Thickness(2280, 923, 0, 0);
                    tbxBannerText_Copy.Width = 218;  //270 * 223 / 275
                    tbxBannerText_Copy.Height = 152;
                    tbxBannerText_Copy.Margin = new Thickness(2280, 923, 0, 0);
                    // The banner-text canvas copies the preview's margin, so this must run after
                    // the first switch has set LCD_previewH.Margin.
                    canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                    break;
                case (int)Panel_DirectionSetting.WhichDirection.right:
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

                    tbxBannerText.Width = 218;  //270 * 223 / 275
                    tbxBannerText2.Width = 218; //270 * 223 / 275
                    tbxBannerText.Margin = new Thickness(2280, 923, 0, 0);
                    tbxBannerText_Copy.Width = 218;  //270 * 223 / 275
                    tbxBannerText_Copy.Height = 152;
                    tbxBannerText_Copy.Margin = new Thickness(2280, 923, 0, 0);
                    canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
                    break;
                // The vertical layout uses narrower and taller banner text boxes than the
                // horizontal layout: 184 by 222 against 218 by 152.
                default:    //((int)Panel_DirectionSetting.WhichDirection.up) ((int)Panel_DirectionSetting.WhichDirection.down)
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

                    tbxBannerText.Width = 184;  //228 * 193 / 239
                    tbxBannerText2.Width = 184;  //228 * 193 / 239
                    tbxBannerText.Margin = new Thickness(2300, 923, 0, 0);
                    tbxBannerText_Copy.Width = 184;  //228 * 193 / 239
                    tbxBannerText_Copy.Height = 222;
                    tbxBannerText_Copy.Margin = new Thickness(2300, 923, 0, 0);
                    // The copied margin comes from LCD_previewV, which the first switch set for up
                    // or down.
                    canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
                    break;
            }

            // Only when the direction panel reports a save is the new direction passed to MainData
            // and the current page redrawn. Otherwise, only the layout changes above apply.
            if (Panel_DirectionSetting.bSave)
            {
                MainData.SetSDirection(Panel_DirectionSetting.CurrentDirection.ToString());

                // While the clock radio is checked, the preview images are not cleared here. The
                // Clock case below assigns them again for clock types 1 to 5.
                if (rdbClock.IsChecked != true)
                {
                    LCD_previewV.Source = null;
                    LCD_previewH.Source = null;
                }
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

                // The current page is redrawn for both orientations, so the vertical and
                // horizontal previews agree whichever layout is shown.
                switch (CurrentLCDPage)
                {
                    // The tile at index 1 is re-selected in both image panels with a
                    // false-then-true toggle, so each panel's checked handler runs. The default
                    // GIFs are then restarted on both canvases.
                    case LCDPage.GifImg:
                        (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                        (WrapPanelImgH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                        (WrapPanelImgH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                        // The video overlay is hidden so that it cannot cover the GIF canvases.
                        LCD_Video.Visibility = Visibility.Hidden;

                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();
                        _CGIFParseV = new CGIFParse();
                        // MainData.sS_SP is inserted between "Images" and the GIF folder in the
                        // resource path. Each canvas gets a fresh CGIFParse after the old one is
                        // stopped and its frames are cleared.
                        _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_v_02.gif", Canvas_CGIFParseV, false, true, 10);
                        _CGIFParseV.Start();

                        _CGIFParseH.Stop();
                        Canvas_CGIFParseH.Children.Clear();
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_02.gif", Canvas_CGIFParseH, false, true, 10);
                        _CGIFParseH.Start();
                        break;
                    // Both banner panels re-select the tile at index 1, and both previews take
                    // that tile's image directly.
                    case LCDPage.Banner:
                        (WrapPanelBannerV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                        (WrapPanelBannerV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                        (WrapPanelBannerH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                        (WrapPanelBannerH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;

                        LCD_previewV.Source = (WrapPanelBannerV.Children[1] as UserControl_ImageVideoV).ImgView.Source;
                        LCD_previewH.Source = (WrapPanelBannerH.Children[1] as UserControl_ImageVideoH).ImgView.Source;
                        break;
                    case LCDPage.Clock:
                        // The clock type is matched as text. A value outside "1" to "5" falls to
                        // the default branch, which leaves the previews untouched.
                        switch (CurrentClockType.ToString())
                        {
                            case "1":
                                LCD_previewV.Source = DefaultClockV1.Source;
                                LCD_previewH.Source = DefaultClockH1.Source;
                                break;
                            case "2":
                                LCD_previewV.Source = DefaultClockV2.Source;
                                LCD_previewH.Source = DefaultClockH2.Source;
                                break;
                            case "3":
                                LCD_previewV.Source = DefaultClockV3.Source;
                                LCD_previewH.Source = DefaultClockH3.Source;
                                break;
                            case "4":
                                LCD_previewV.Source = DefaultClockV4.Source;
                                LCD_previewH.Source = DefaultClockH4.Source;
                                break;
                            case "5":
                                LCD_previewV.Source = DefaultClockV5.Source;
                                LCD_previewH.Source = DefaultClockH5.Source;
                                break;
                            default:
                                break;
                        }
                        break;
                    case LCDPage.Weather:
                        // ckbWeather is toggled away from its current state and back, so its
                        // checked or unchecked handler fires again while the final state stays the
                        // same.
                        if (ckbWeather.IsChecked == true)
                        {
                            ckbWeather.IsChecked = false;
                            ckbWeather.IsChecked = true;
                        }
                        else
                        {
                            ckbWeather.IsChecked = true;
                            ckbWeather.IsChecked = false;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Turning the LCD on enables the brightness and direction buttons, stores the switch
        /// state, and passes the slider's current value to MainData as the brightness.
        /// </summary>
        private void CkbLCD_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                // The checkbox is disabled first and re-enabled about 100 ms later by a background
                // task.
                ckbLCD.IsEnabled = false;
                Button_Brightness.IsEnabled = true;
                Button_Direction.IsEnabled = true;
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "LCD_Switch", "True", Microsoft.Win32.RegistryValueKind.String);
                MainData.SetSBrightness(Slider_Brightness._slider.Value.ToString());

                //防連點
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(100);
                    // The re-enable is marshalled to the UI thread through the dispatcher, because
                    // the checkbox cannot be changed from the task's thread.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ckbLCD.IsEnabled = true;
                    }));
                });
            }
        }

        /// <summary>
        /// Turning the LCD off hides the slider, disables the brightness and direction buttons,
        /// stores the switch state, and sends brightness "0".
        /// </summary>
        private void CkbLCD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                ckbLCD.IsEnabled = false;
                gridSlider_Brightness.Visibility = Visibility.Hidden;
                Button_Brightness.IsEnabled = false;
                Button_Direction.IsEnabled = false;
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "LCD_Switch", "False", Microsoft.Win32.RegistryValueKind.String);
                // The slider value is left unchanged, so turning the LCD back on sends the
                // previous level again.
                MainData.SetSBrightness("0");

                //防連點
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
        /// Closes the prompt canvas and stores the user's choice in bReplaceOldest, for use when
        /// the added image or banner is saved.
        /// </summary>
        public void CloseImageAlarm(string function, string direction, bool bDelete)
        {
            Canvas_Direction.Visibility = Visibility.Collapsed;
            bReplaceOldest = bDelete;
            // Only a true bDelete continues. "Image" opens the add-image popup, "Banner" opens the
            // banner file dialog, and any other function name does nothing more.
            if (bDelete)
            {
                if (function == "Image")
                {
                    Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
                }
                else if (function == "Banner")
                {
                    OpenBannerFile();
                }
            }
        }
    }
}
