/*
 * Switches the LCD page of this control between GIF, banner and clock modes, and drives the
 * brightness and direction buttons. Each page handler acts only once bInitial is set. It records
 * the page in CurrentLCDPage and the LCD registry key, and shows exactly one of the four grids. It
 * then stops both GIF animators and clears their canvases, reselects the stored item, and
 * refreshes the vertical and horizontal previews. Last, it sends an action string through
 * C_Client. The three handlers share _CGIFParseV/_CGIFParseH, their canvases and the
 * LCD_previewV/LCD_previewH images, so each must tear down the previous page's animation before
 * drawing its own.
 */
using CS_CommonAPI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Shows the GIF page and restores the GIF selected by CurrentGifIndex, restarting an
        /// animation for default slots 1 to 3 and showing a still image for the other slots.
        /// </summary>
        private void RdbGifImage_Checked(object sender, RoutedEventArgs e)
        {
            // While bInitial is false the handler does nothing, so checking this radio button at
            // that time changes no state, no registry value and sends nothing.
            if (bInitial)
            {
                // The page is stored both in the field and in the LCD registry key under its enum
                // name, for example "GifImg".
                CurrentLCDPage = LCDPage.GifImg;
                MainData.SetRegKey_LCD("CurrentLCDPage", CurrentLCDPage.ToString());

                // Only the GIF grid is left visible; the hardware monitor, banner and clock grids
                // are collapsed.
                gridHardwareMonitor.Visibility = Visibility.Collapsed;
                gridGifImg.Visibility = Visibility.Visible;
                gridBanner.Visibility = Visibility.Collapsed;
                gridClock.Visibility = Visibility.Collapsed;
                // Clears both previews and stops both animators before reselecting, so no frames
                // from the previous page keep drawing on the canvases.
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                // Indexes 0 to 5 select a default GIF by checking the matching vertical and
                // horizontal radio buttons and reporting the index; any other value, including
                // negatives, is treated as a profile image and leaves the current radio selection
                // as it is.
                switch (CurrentGifIndex)
                {
                    case 0://v_gif_01.gif
                        rdbDefaultGifImgV1.IsChecked = true;
                        rdbDefaultGifImgH1.IsChecked = true;
                        MainData.SetGifDefault(CurrentGifIndex);
                        break;
                    case 1://v_gif_02.gif
                        rdbDefaultGifImgV2.IsChecked = true;
                        rdbDefaultGifImgH2.IsChecked = true;
                        MainData.SetGifDefault(CurrentGifIndex);
                        break;
                    case 2://v_gif_03.gif
                        rdbDefaultGifImgV3.IsChecked = true;
                        rdbDefaultGifImgH3.IsChecked = true;
                        MainData.SetGifDefault(CurrentGifIndex);
                        break;
                    case 3:
                        rdbDefaultGifImgV4.IsChecked = true;
                        rdbDefaultGifImgH4.IsChecked = true;
                        MainData.SetGifDefault(CurrentGifIndex);
                        break;
                    case 4:
                        rdbDefaultGifImgV5.IsChecked = true;
                        rdbDefaultGifImgH5.IsChecked = true;
                        MainData.SetGifDefault(CurrentGifIndex);
                        break;
                    case 5:
                        rdbDefaultGifImgV6.IsChecked = true;
                        rdbDefaultGifImgH6.IsChecked = true;
                        MainData.SetGifDefault(CurrentGifIndex);
                        break;
                    // No radio button is changed here, so the preview below follows whichever
                    // profile button is already checked.
                    default:
                        MainData.SetShowProfile("Gif");
                        break;
                }

                // These checks are plain ifs, not else-ifs, so if several buttons were checked the
                // last one in this order sets the preview.
                if (rdbDefaultGifImgV1.IsChecked == true)
                {
                    LCD_previewV.Source = null;
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    // A fresh CGIFParse is created after the old one is stopped and its canvas
                    // cleared, so each selection starts a new animation on an empty canvas.
                    _CGIFParseV = new CGIFParse();
                    // When ModelIndex equals 50, the first default slot plays v_gif_04 instead of
                    // v_gif_01; the other slots do not depend on the model.
                    if (MainData.ModelIndex == 50)
                    {
                        _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_04.gif", Canvas_CGIFParseV, false, true, 10);
                    }
                    else
                    {
                        _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_01.gif", Canvas_CGIFParseV, false, true, 10);
                    }
                    _CGIFParseV.Start();
                }
                if (rdbDefaultGifImgV2.IsChecked == true)
                {
                    LCD_previewV.Source = null;
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_02.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                }
                if (rdbDefaultGifImgV3.IsChecked == true)
                {
                    LCD_previewV.Source = null;
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    _CGIFParseV = new CGIFParse();
                    _CGIFParseV.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/v_gif_03.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();
                }
                // Default slots 4 to 6 and all profile slots start no animation; they only copy
                // the Source of the thumbnail image into the preview.
                if (rdbDefaultGifImgV4.IsChecked == true)
                {
                    LCD_previewV.Source = DefaultGifImgV4.Source;
                }
                if (rdbDefaultGifImgV5.IsChecked == true)
                {
                    LCD_previewV.Source = DefaultGifImgV5.Source;
                }
                if (rdbDefaultGifImgV6.IsChecked == true)
                {
                    LCD_previewV.Source = DefaultGifImgV6.Source;
                }
                if (rdbProfileGifImgV1.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileGifImgV1.Source;
                }
                if (rdbProfileGifImgV2.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileGifImgV2.Source;
                }
                if (rdbProfileGifImgV3.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileGifImgV3.Source;
                }
                if (rdbProfileGifImgV4.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileGifImgV4.Source;
                }
                if (rdbProfileGifImgV5.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileGifImgV5.Source;
                }
                if (rdbProfileGifImgV6.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileGifImgV6.Source;
                }

                // Unlike the vertical side, the horizontal default slots 1 to 3 both set the
                // preview Source and start an animation on Canvas_CGIFParseH.
                if (rdbDefaultGifImgH1.IsChecked == true)
                {
                    LCD_previewH.Source = DefaultGifImgH1.Source;
                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    _CGIFParseH = new CGIFParse();
                    // The same ModelIndex 50 rule picks h_gif_04 over h_gif_01 for the horizontal
                    // first slot.
                    if (MainData.ModelIndex == 50)
                    {
                        _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_04.gif", Canvas_CGIFParseH, false, true, 10);
                    }
                    else
                    {
                        _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_01.gif", Canvas_CGIFParseH, false, true, 10);
                    }
                    _CGIFParseH.Start();
                }
                if (rdbDefaultGifImgH2.IsChecked == true)
                {
                    LCD_previewH.Source = DefaultGifImgH2.Source;
                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_02.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                }
                if (rdbDefaultGifImgH3.IsChecked == true)
                {
                    LCD_previewH.Source = DefaultGifImgH3.Source;
                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    _CGIFParseH = new CGIFParse();
                    _CGIFParseH.SetGIFAnimation("pack://application:,,,/UC_Coreliquid;Component/Images/Gif/h_gif_03.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                }
                if (rdbDefaultGifImgH4.IsChecked == true)
                {
                    LCD_previewH.Source = DefaultGifImgH4.Source;
                }
                if (rdbDefaultGifImgH5.IsChecked == true)
                {
                    LCD_previewH.Source = DefaultGifImgH5.Source;
                }
                if (rdbDefaultGifImgH6.IsChecked == true)
                {
                    LCD_previewH.Source = DefaultGifImgH6.Source;
                }
                if (rdbProfileGifImgH1.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileGifImgH1.Source;
                }
                if (rdbProfileGifImgH2.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileGifImgH2.Source;
                }
                if (rdbProfileGifImgH3.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileGifImgH3.Source;
                }
                if (rdbProfileGifImgH4.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileGifImgH4.Source;
                }
                if (rdbProfileGifImgH5.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileGifImgH5.Source;
                }
                if (rdbProfileGifImgH6.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileGifImgH6.Source;
                }

                // The action string is sent only after the page, registry value and previews have
                // all been updated.
                C_Client.SendActionData("Coreliquid_GifImage");
            }
        }
        /// <summary>
        /// Shows the banner page and restores the banner selected by CurrentBannerIndex, using
        /// still images only for both orientations.
        /// </summary>
        private void RdbBanner_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.Banner;
                MainData.SetRegKey_LCD("CurrentLCDPage", CurrentLCDPage.ToString());
                gridHardwareMonitor.Visibility = Visibility.Collapsed;
                gridGifImg.Visibility = Visibility.Collapsed;
                gridBanner.Visibility = Visibility.Visible;
                gridClock.Visibility = Visibility.Collapsed;
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                // The GIF animators are stopped here too, because the banner page shares the
                // canvases with the GIF page.
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                // Indexes 0 to 3 select a default banner, -1 falls back to the first default, and
                // any other value is treated as a profile banner.
                switch (CurrentBannerIndex)
                {
                    case 0://v_banner_01.png
                        rdbDefaultBannerImgV1.IsChecked = true;
                        rdbDefaultBannerImgH1.IsChecked = true;
                        MainData.SetBannerDefault(CurrentBannerIndex);
                        break;
                    case 1://v_banner_02.png
                        rdbDefaultBannerImgV2.IsChecked = true;
                        rdbDefaultBannerImgH2.IsChecked = true;
                        MainData.SetBannerDefault(CurrentBannerIndex);
                        break;
                    case 2://v_banner_03.png
                        rdbDefaultBannerImgV3.IsChecked = true;
                        rdbDefaultBannerImgH3.IsChecked = true;
                        MainData.SetBannerDefault(CurrentBannerIndex);
                        break;
                    case 3://v_banner_04.png
                        rdbDefaultBannerImgV4.IsChecked = true;
                        rdbDefaultBannerImgH4.IsChecked = true;
                        MainData.SetBannerDefault(CurrentBannerIndex);
                        break;
                    // For -1 the default is reported as index 0 before the radio buttons are
                    // checked, whereas cases 0 to 3 check the buttons first and report afterwards.
                    case -1://原厂设定
                        MainData.SetBannerDefault(0);
                        rdbDefaultBannerImgV1.IsChecked = true;
                        rdbDefaultBannerImgH1.IsChecked = true;
                        break;
                    // The radio selection is left untouched, so the preview comes from whichever
                    // profile banner button is already checked.
                    default:
                        MainData.SetShowProfile("Banner");
                        break;
                }
                // As on the GIF page, a later matching check overwrites an earlier one, so the
                // last checked button in this order decides each preview.
                if (rdbDefaultBannerImgV1.IsChecked == true)
                {
                    LCD_previewV.Source = DefaultBannerImgV1.Source;
                }
                if (rdbDefaultBannerImgV2.IsChecked == true)
                {
                    LCD_previewV.Source = DefaultBannerImgV2.Source;
                }
                if (rdbDefaultBannerImgV3.IsChecked == true)
                {
                    LCD_previewV.Source = DefaultBannerImgV3.Source;
                }
                if (rdbDefaultBannerImgV4.IsChecked == true)
                {
                    LCD_previewV.Source = DefaultBannerImgV4.Source;
                }
                if (rdbProfileBannerImgV1.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileBannerImgV1.Source;
                }
                if (rdbProfileBannerImgV2.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileBannerImgV2.Source;
                }
                if (rdbProfileBannerImgV3.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileBannerImgV3.Source;
                }
                if (rdbProfileBannerImgV4.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileBannerImgV4.Source;
                }
                if (rdbProfileBannerImgV5.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileBannerImgV5.Source;
                }
                if (rdbProfileBannerImgV6.IsChecked == true)
                {
                    LCD_previewV.Source = ProfileBannerImgV6.Source;
                }

                if (rdbDefaultBannerImgH1.IsChecked == true)
                {
                    LCD_previewH.Source = DefaultBannerImgH1.Source;
                }
                if (rdbDefaultBannerImgH2.IsChecked == true)
                {
                    LCD_previewH.Source = DefaultBannerImgH2.Source;
                }
                if (rdbDefaultBannerImgH3.IsChecked == true)
                {
                    LCD_previewH.Source = DefaultBannerImgH3.Source;
                }
                if (rdbDefaultBannerImgH4.IsChecked == true)
                {
                    LCD_previewH.Source = DefaultBannerImgH4.Source;
                }
                if (rdbProfileBannerImgH1.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileBannerImgH1.Source;
                }
                if (rdbProfileBannerImgH2.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileBannerImgH2.Source;
                }
                if (rdbProfileBannerImgH3.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileBannerImgH3.Source;
                }
                if (rdbProfileBannerImgH4.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileBannerImgH4.Source;
                }
                if (rdbProfileBannerImgH5.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileBannerImgH5.Source;
                }
                if (rdbProfileBannerImgH6.IsChecked == true)
                {
                    LCD_previewH.Source = ProfileBannerImgH6.Source;
                }

                // The banner action string is sent only after both previews have been set.
                C_Client.SendActionData("Coreliquid_Banner");
            }
        }
        /// <summary>
        /// Shows the clock page and re-applies the clock style stored in CurrentClockType, which
        /// runs from 1 to 3.
        /// </summary>
        private void RdbClock_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial)
            {
                CurrentLCDPage = LCDPage.Clock;
                MainData.SetRegKey_LCD("CurrentLCDPage", CurrentLCDPage.ToString());
                
                gridHardwareMonitor.Visibility = Visibility.Collapsed;
                gridGifImg.Visibility = Visibility.Collapsed;
                gridBanner.Visibility = Visibility.Collapsed;
                gridClock.Visibility = Visibility.Visible;
                LCD_previewV.Source = null;
                LCD_previewH.Source = null;
                // Any running GIF animation is stopped and both canvases are cleared, because the
                // clock page uses the same preview area.
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                // CurrentClockType is 1-based but the style is passed 0-based, so type 2 is sent
                // as style 1; this call happens even when the type is outside 1 to 3.
                MainData.SetClockStyle(CurrentClockType-1);
                // For types outside 1 to 3 no radio button is touched, so no clock preview handler
                // is triggered.
                switch (CurrentClockType)
                {
                    case 1://Clock_V1.png
                        // WPF raises Checked only when IsChecked changes to true, so forcing it to
                        // false first makes the button's Checked handler run again even if it was
                        // already selected.
                        rdbDefaultClockV1.IsChecked = false;//先將會影響到ResetImage這個function的東西改為false
                        rdbDefaultClockV1.IsChecked = true;
                        break;
                    case 2://Clock_V2.png
                        rdbDefaultClockV2.IsChecked = false;//先將會影響到ResetImage這個function的東西改為false
                        rdbDefaultClockV2.IsChecked = true;
                        break;
                    case 3://Clock_V3.png
                        rdbDefaultClockV3.IsChecked = false;//先將會影響到ResetImage這個function的東西改為false
                        rdbDefaultClockV3.IsChecked = true;
                        break;
                }
                // The clock action string is sent after the style has been applied and the radio
                // button re-checked.
                C_Client.SendActionData("Coreliquid_Clock");
            }
        }
        /// <summary>
        /// Updates the brightness label, stores the new value in the LCD registry key and passes it
        /// on together with the current direction setting.
        /// </summary>
        public void SetButtonBrightness(int value)
        {
            // The percentage comes from the slider, not from the parameter: a slider value of 7
            // shows as 70%. If the resource is missing, the cast yields null and the label starts
            // directly with the number.
            Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";
            // The value is boxed so that it is stored as a number rather than as text.
            MainData.SetRegKey_LCD("Brightness", (object)value);
            // Brightness and direction are sent together as strings, with the direction read from
            // the direction panel at the time of the call.
            MainData.SetBrightnessDirection(value.ToString(),Panel_DirectionSetting.CurrentDirection.ToString());
        }
        /// <summary>
        /// Refreshes only the label from the slider; nothing is stored or sent, unlike
        /// SetButtonBrightness.
        /// </summary>
        public void SetButtonBrightnessShowValue(int value)
        {
            Button_Brightness.Content = (this.TryFindResource("CoreliquidStringBrightness") as string) + (Slider_Brightness._slider.Value * 10).ToString() + "%";
        }
        /// <summary>
        /// Each click toggles the brightness slider between visible and collapsed.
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

        
         /// <summary>
         /// Opens the direction settings by hosting the shared Panel_DirectionSetting instance
         /// inside Canvas_Direction and asking the main UI to show its pop-up mask.
         /// </summary>
         private void Button_Direction_Click(object sender, RoutedEventArgs e)
        {
                        // The panel is re-initialised on every opening, before it is placed on the
                        // canvas.
                        Panel_DirectionSetting.initial();
            // Clearing the canvas first detaches the panel added on the previous click, since WPF
            // rejects adding an element that is already a child of a panel.
            Canvas_Direction.Children.Clear();
            Canvas_Direction.Children.Add(Panel_DirectionSetting);
            Panel_DirectionSetting.Visibility = Visibility.Visible;
            Canvas_Direction.Visibility = Visibility.Visible;
            // The mask command is sent to the "MainUI" target after the panel and canvas are
            // already visible.
            DataCenter.Transfer_ToUI.Invoke("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }
    }
}
