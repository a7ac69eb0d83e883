/*
 * Handles the clock, weather, brightness, orientation, app-shortcut, mute and alarm controls of
 * the LCD panel settings view. The clock and weather page handlers share one teardown sequence
 * that stops the video, banner and GIF previews and blanks the hardware-monitor images before
 * showing their own grid. Setting changes are passed to MainData.SetRegKey("LCD", name, value) as
 * RegistryValueKind.String and pushed through MainData setters, with the toggled control disabled
 * for about 100 ms and re-enabled on the UI dispatcher. Canvas_Direction is a shared overlay host:
 * the direction and app-shortcut panels are swapped into it, and Direction_Close, CloseAppShortcut
 * and CloseImageAlarm collapse it.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UserControl = System.Windows.Controls.UserControl;

namespace UC_M_VISION_DASHBOARD
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Switches the preview to the clock page: it tears down every other page's preview, then
        /// re-selects the stored clock style so that style's own handler redraws the clock.
        /// </summary>
        private void RdbClock_Checked(object sender, RoutedEventArgs e)
        {
            // Until bInitial is set, checking this radio during setup changes nothing, so the page
            // and previews are left as they are.
            if (!bInitial)
                return;

            // Records the active page so other code can tell which preview is showing.
            CurrentLCDPage = LCDPage.Clock;

            // Only the clock grid stays visible; the hardware monitor, GIF, banner and weather
            // grids are hidden.
            gridHardwareMonitor.Visibility = Visibility.Hidden;
            gridGifImg.Visibility = Visibility.Hidden;
            gridBanner.Visibility = Visibility.Hidden;
            gridClock.Visibility = Visibility.Visible;
            gridWeather.Visibility = Visibility.Hidden;

            // The video preview is stopped, closed and hidden so it does not keep playing behind
            // the clock page.
            LCD_Video.Stop();
            LCD_Video.Close();
            LCD_Video.Visibility = Visibility.Hidden;
            BannerTextStopPreview();

            // Both orientation previews are blanked, because either one may hold the image of the
            // page being left.
            LCD_previewV.Source = null;
            LCD_previewH.Source = null;

            // The hardware-monitor rectangle and all of its digit, point, title and unit images
            // are cleared so no stale reading shows through.
            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_point.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;
            // Each GIF animator is stopped before its canvas is emptied, and the canvas background
            // is made transparent, for both the vertical and horizontal canvases.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            Canvas_CGIFParseV.Background = Brushes.Transparent;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

            // CurrentClockType picks one of ten clock styles; values outside 1 to 10 match no case
            // and no style radio is touched. Example: type 3 with direction 1 sets
            // rdbDefaultClockH3 to false and then true. The false-then-true pair makes WPF raise
            // Checked even when that radio is already selected, so the clock is redrawn every
            // time.
            switch (CurrentClockType)
            {
                case 1:
                    // Directions 1 and 3 use the horizontal radio set (H); every other direction,
                    // including 0 and 2, uses the vertical set (V). The same test repeats in each
                    // case below.
                    if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
                    {
                        rdbDefaultClockH1.IsChecked = false;
                        rdbDefaultClockH1.IsChecked = true;
                    }
                    else
                    {
                        rdbDefaultClockV1.IsChecked = false;
                        rdbDefaultClockV1.IsChecked = true;
                    }
                    break;
                case 2:
                    if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
                    {
                        rdbDefaultClockH2.IsChecked = false;
                        rdbDefaultClockH2.IsChecked = true;
                    }
                    else
                    {
                        rdbDefaultClockV2.IsChecked = false;
                        rdbDefaultClockV2.IsChecked = true;
                    }
                    break;
                case 3:
                    if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
                    {
                        rdbDefaultClockH3.IsChecked = false;
                        rdbDefaultClockH3.IsChecked = true;
                    }
                    else
                    {
                        rdbDefaultClockV3.IsChecked = false;
                        rdbDefaultClockV3.IsChecked = true;
                    }
                    break;
                case 4:
                    if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
                    {
                        rdbDefaultClockH4.IsChecked = false;
                        rdbDefaultClockH4.IsChecked = true;
                    }
                    else
                    {
                        rdbDefaultClockV4.IsChecked = false;
                        rdbDefaultClockV4.IsChecked = true;
                    }
                    break;
                case 5:
                    if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
                    {
                        rdbDefaultClockH5.IsChecked = false;
                        rdbDefaultClockH5.IsChecked = true;
                    }
                    else
                    {
                        rdbDefaultClockV5.IsChecked = false;
                        rdbDefaultClockV5.IsChecked = true;
                    }
                    break;
                case 6:
                    if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
                    {
                        rdbDefaultClockH6.IsChecked = false;
                        rdbDefaultClockH6.IsChecked = true;
                    }
                    else
                    {
                        rdbDefaultClockV6.IsChecked = false;
                        rdbDefaultClockV6.IsChecked = true;
                    }
                    break;
                case 7:
                    if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
                    {
                        rdbDefaultClockH7.IsChecked = false;
                        rdbDefaultClockH7.IsChecked = true;
                    }
                    else
                    {
                        rdbDefaultClockV7.IsChecked = false;
                        rdbDefaultClockV7.IsChecked = true;
                    }
                    break;
                case 8:
                    if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
                    {
                        rdbDefaultClockH8.IsChecked = false;
                        rdbDefaultClockH8.IsChecked = true;
                    }
                    else
                    {
                        rdbDefaultClockV8.IsChecked = false;
                        rdbDefaultClockV8.IsChecked = true;
                    }
                    break;
                case 9:
                    if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
                    {
                        rdbDefaultClockH9.IsChecked = false;
                        rdbDefaultClockH9.IsChecked = true;
                    }
                    else
                    {
                        rdbDefaultClockV9.IsChecked = false;
                        rdbDefaultClockV9.IsChecked = true;
                    }
                    break;
                case 10:
                    if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
                    {
                        rdbDefaultClockH10.IsChecked = false;
                        rdbDefaultClockH10.IsChecked = true;
                    }
                    else
                    {
                        rdbDefaultClockV10.IsChecked = false;
                        rdbDefaultClockV10.IsChecked = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Switches the preview to the weather page using the same teardown as the clock page, then
        /// replays the weather checkbox state to draw the content.
        /// </summary>
        private void RdbWeather_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            // Marks the weather page as current before the grids are swapped.
            CurrentLCDPage = LCDPage.Weather;

            // Only the weather grid is shown; the others are hidden.
            gridHardwareMonitor.Visibility = Visibility.Hidden;
            gridGifImg.Visibility = Visibility.Hidden;
            gridBanner.Visibility = Visibility.Hidden;
            gridClock.Visibility = Visibility.Hidden;
            gridWeather.Visibility = Visibility.Visible;

            // Same video, banner, preview, hardware-monitor and GIF teardown as in
            // RdbClock_Checked.
            LCD_Video.Stop();
            LCD_Video.Close();
            LCD_Video.Visibility = Visibility.Hidden;
            BannerTextStopPreview();

            LCD_previewV.Source = null;
            LCD_previewH.Source = null;

            HardwareMonitor_Rect.Fill = Brushes.Transparent;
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
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

            // The checkbox handler is called directly with null sender and args, so
            // CkbWeather_Checked and CkbWeather_Unchecked must not use either argument.
            if (ckbWeather.IsChecked == true)
                CkbWeather_Checked(null, null);
            else
                CkbWeather_Unchecked(null, null);
        }

        /// <summary>
        /// Stores the pending brightness in TempBright and refreshes the button label; nothing is
        /// applied until the OK button commits it.
        /// </summary>
        public void SetButtonBrightness(int value)
        {
            TempBright = value;
            // The label is the localized "MVISION2StringBrightness" resource followed by the
            // slider value times ten, so a slider at 7 reads "...70%". The percentage comes from
            // the slider, not from the value argument.
            Button_Brightness.Content = (TryFindResource("MVISION2StringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";
        }

        /// <summary>
        /// Moves the slider back to the last committed brightness, discarding the pending
        /// TempBright choice.
        /// </summary>
        private void Button_Brightness_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Slider_Brightness.SetFeedBackValue(CurrentBright);
        }

        /// <summary>
        /// Commits the pending brightness: the value is copied to CurrentBright, stored under
        /// "Brightness", and sent to MainData.SetSBrightness as a string.
        /// </summary>
        private void Button_Brightness_OK_Click(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            // The button is disabled first so a second click cannot send another value during the
            // short lockout.
            Button_Brightness_OK.IsEnabled = false;
            CurrentBright = TempBright;

            // CurrentBright is assigned before this call so the stored value and the value sent to
            // MainData.SetSBrightness match.
            MainData.SetRegKey("LCD", "Brightness", CurrentBright, RegistryValueKind.String);
            MainData.SetSBrightness(CurrentBright.ToString());

            // A background task waits 100 ms and then re-enables the button through the
            // dispatcher, because WPF controls may only be changed on the UI thread.
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Button_Brightness_OK.IsEnabled = true;
                }));
            });
        }

        /// <summary>
        /// Toggles the brightness slider popup between visible and hidden on each click.
        /// </summary>
        private void Button_Brightness_Click(object sender, RoutedEventArgs e)
        {
            if (gridSlider_Brightness.Visibility == Visibility.Visible)
                gridSlider_Brightness.Visibility = Visibility.Hidden;
            else
                gridSlider_Brightness.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Opens the direction panel inside the shared Canvas_Direction overlay host.
        /// </summary>
        private void Button_Direction_Click(object sender, RoutedEventArgs e)
        {
            // The panel is re-initialized before it is shown, on every open.
            Panel_DirectionSetting.initial();
            // Clearing the host first keeps only one overlay panel in it and avoids adding the
            // same element twice, which a WPF panel collection rejects.
            Canvas_Direction.Children.Clear();
            Canvas_Direction.Children.Add(Panel_DirectionSetting);
            Panel_DirectionSetting.Visibility = Visibility.Visible;
            Canvas_Direction.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Applies the direction chosen in the direction panel: it sets the device image, the
        /// preview position and video size, stores the direction, switches the H and V grids, and
        /// optionally resets content to defaults.
        /// </summary>
        public void Direction_Close()
        {
            Canvas_Direction.Visibility = Visibility.Collapsed;

            // Directions 0 and 2 give the portrait layout (276 x 460 video at 295, 867);
            // directions 1 and 3 give the landscape layout (460 x 276 at 182, 977). The default
            // case sits before case 2 and covers 1 and any other value.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 0:
                    // The portrait background is loaded from the installed Images folder under
                    // Program Files (x86) through UpdateImageSource, while the landscape
                    // background below comes from a pack URI inside the application assembly.
                    UpdateImageSource(bg, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\M-VISION DASHBOARD\Images", "img_coreliquid_s_up.png"));

                    // The vertical preview, the vertical GIF viewbox and the video share one
                    // top-left offset so they overlap on the device image.
                    LCD_previewV.Margin = new Thickness(295, 867, 0, 0);
                    ViewBox_CGIFParseV.Margin = new Thickness(295, 867, 0, 0);
                    LCD_Video.Width = 276;
                    LCD_Video.Height = 460;
                    LCD_Video.Margin = new Thickness(295, 867, 0, 0);

                    break;
                // For direction 1, and any value other than 0, 2 or 3, the landscape layout and
                // the horizontal preview positions are applied.
                default:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/img_coreliquid_s_left.png"));

                    LCD_previewH.Margin = new Thickness(182, 977, 0, 0);
                    ViewBox_CGIFParseH.Margin = new Thickness(182, 977, 0, 0);
                    LCD_Video.Width = 460;
                    LCD_Video.Height = 276;
                    LCD_Video.Margin = new Thickness(182, 977, 0, 0);

                    break;
                case 2:
                    UpdateImageSource(bg, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\M-VISION DASHBOARD\Images", "img_coreliquid_s_up.png"));

                    LCD_previewV.Margin = new Thickness(295, 867, 0, 0);
                    ViewBox_CGIFParseV.Margin = new Thickness(295, 867, 0, 0);
                    LCD_Video.Width = 276;
                    LCD_Video.Height = 460;
                    LCD_Video.Margin = new Thickness(295, 867, 0, 0);

                    break;
                case 3:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/img_coreliquid_s_left.png"));

                    LCD_previewH.Margin = new Thickness(182, 977, 0, 0);
                    ViewBox_CGIFParseH.Margin = new Thickness(182, 977, 0, 0);
                    LCD_Video.Width = 460;
                    LCD_Video.Height = 276;
                    LCD_Video.Margin = new Thickness(182, 977, 0, 0);

                    break;
            }

            // The direction is stored only after setup completes, so applying the saved direction
            // during setup does not write it back.
            if (bInitial)
                MainData.SetRegKey("LCD", "Direction", Panel_DirectionSetting.CurrentDirection, RegistryValueKind.String);

            // Only directions 1 and 3 show the horizontal grids and previews here; all other
            // values fall to the vertical branch.
            if (Panel_DirectionSetting.CurrentDirection.Equals(1) || Panel_DirectionSetting.CurrentDirection.Equals(3))
            {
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
                ViewBox_CGIFParseV.Visibility = Visibility.Hidden;
                ViewBox_CGIFParseH.Visibility = Visibility.Visible;
                // The banner text canvas copies the horizontal preview margin so banner text lines
                // up with the preview image.
                canLCD_BannerTextpreviewH.Margin = new Thickness(LCD_previewH.Margin.Left, LCD_previewH.Margin.Top, LCD_previewH.Margin.Right, LCD_previewH.Margin.Bottom);
            }
            else
            {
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
                ViewBox_CGIFParseV.Visibility = Visibility.Visible;
                ViewBox_CGIFParseH.Visibility = Visibility.Hidden;
                // Same alignment for the vertical banner text canvas and the vertical preview.
                canLCD_BannerTextpreviewV.Margin = new Thickness(LCD_previewV.Margin.Left, LCD_previewV.Margin.Top, LCD_previewV.Margin.Right, LCD_previewV.Margin.Bottom);
            }

            // When the direction panel reports bSave, content is reset to defaults for the new
            // direction: the GIF page is selected and the GIF, banner and clock indexes all return
            // to 1.
            if (Panel_DirectionSetting.bSave)
            {
                // The radio is checked and its handler is also called directly, so the GIF page
                // setup runs even if the radio was already checked.
                rdbGifImage.IsChecked = true;
                RdbGifImage_Checked(null, null);
                CurrentGifIndex = 1;
                CurrentBannerIndex = 1;
                // After the clock type is reset, the frame radio of the item at index 1 in each
                // image wrap panel is cleared and set again, forcing its Checked handler to run
                // for both orientations.
                CurrentClockType = 1;
                (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                (WrapPanelImgH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = false;
                (WrapPanelImgH.Children[1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
                // Video is stopped, closed and hidden before the default GIFs start.
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Hidden;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                // Each animator is stopped, its canvas cleared, and a new CGIFParse created and
                // started with the default GIF for its orientation, so both canvases restart from
                // fresh parsers.
                _CGIFParseV = new CGIFParse();
                _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultgif_v_02.gif"), Canvas_CGIFParseV, false, true, 10);
                _CGIFParseV.Start();
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                _CGIFParseH = new CGIFParse();
                _CGIFParseH.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", "coreliquid_s_defaultgif_h_02.gif"), Canvas_CGIFParseH, false, true, 10);
                _CGIFParseH.Start();
            }
        }

        /// <summary>
        /// Opens the app-shortcut panel in the same shared overlay host, after SetPara prepares it
        /// and the host is cleared.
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
        /// Hides the overlay host; the app-shortcut panel stays as its child until the host is
        /// cleared on the next open.
        /// </summary>
        public void CloseAppShortcut()
        {
            Canvas_Direction.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Turns the LCD on: the brightness and direction buttons are re-enabled, "LCD_Switch" is
        /// stored as "True", and the current slider value is sent as the brightness.
        /// </summary>
        private void CkbLCD_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            // The checkbox is locked for 100 ms, then re-enabled on the UI thread, so rapid
            // toggling cannot send overlapping commands.
            ckbLCD.IsEnabled = false;

            Button_Brightness.IsEnabled = true;
            Button_Direction.IsEnabled = true;

            MainData.SetRegKey("LCD", "LCD_Switch", "True", RegistryValueKind.String);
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

        /// <summary>
        /// Turns the LCD off: the slider popup is hidden, the brightness and direction buttons are
        /// disabled, "LCD_Switch" is stored as "False", and brightness "0" is sent.
        /// </summary>
        private void CkbLCD_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            ckbLCD.IsEnabled = false;

            gridSlider_Brightness.Visibility = Visibility.Hidden;
            Button_Brightness.IsEnabled = false;
            Button_Direction.IsEnabled = false;

            MainData.SetRegKey("LCD", "LCD_Switch", "False", RegistryValueKind.String);
            // Sending "0" leaves CurrentBright and the slider unchanged, so turning the LCD back
            // on sends the slider value again.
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

        /// <summary>
        /// Enables mute: "LCD_MuteSwitch" is stored as "True" and "1" is sent to
        /// MainData.SetSSoundEffectMute, with the same 100 ms checkbox lockout.
        /// </summary>
        private void CkbLCD_Mute_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            ckbLCD_Mute.IsEnabled = false;

            MainData.SetRegKey("LCD", "LCD_MuteSwitch", "True", RegistryValueKind.String);
            MainData.SetSSoundEffectMute("1");

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ckbLCD_Mute.IsEnabled = true;
                }));
            });
        }

        /// <summary>
        /// Disables mute: stores "False" and sends "0", mirroring the checked handler.
        /// </summary>
        private void CkbLCD_Mute_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            ckbLCD_Mute.IsEnabled = false;

            MainData.SetRegKey("LCD", "LCD_MuteSwitch", "False", RegistryValueKind.String);
            MainData.SetSSoundEffectMute("0");

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ckbLCD_Mute.IsEnabled = true;
                }));
            });
        }

        /// <summary>
        /// Loads the alarm editor's data before showing the edit grid, so the editor opens with
        /// current values.
        /// </summary>
        private void Button_AlarmSetting_Click(object sender, RoutedEventArgs e)
        {
            AlarmEditor.initialData();
            gridEditPCM.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Called when the overlay closes; bDelete says whether the user chose to replace the
        /// oldest entry and then continue adding.
        /// </summary>
        public void CloseImageAlarm(string function, string direction, bool bDelete)
        {
            Canvas_Direction.Visibility = Visibility.Collapsed;

            // bReplaceOldest is always overwritten, so a false bDelete also clears any earlier
            // replace request.
            bReplaceOldest = bDelete;
            // Without bDelete, only the overlay closes. With it, "Image" shows the image-add popup
            // and "Banner" opens the banner file picker; any other function string does nothing
            // more.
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
