/*
 * Drives the hardware-monitor and image/video preview parts of an LCD settings control. Hover
 * handlers show or hide the customize button for the vertical and horizontal design choices, and
 * the radio-button handlers keep both orientations on the same design number. A popup customize
 * panel saves frame and font colours through MainData when it closes with OK. The image section
 * stops any running GIF players and clears the previews, then shows a built-in GIF or PNG chosen
 * by CurrentGifIndex and DataCenter.bDseries, or a user MP4, GIF or still image. Shared flags
 * bHW_setting, bHW_custz and bInitial track the pointer and block re-entrant Checked handling.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Windows.Threading;

namespace UC_Coreliquid
{
    /// <summary>
    /// MainWindow_S.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_S : UserControl
    {
        #region "01-2-Hardware Monitor customize page event"
        /// <summary>
        /// The customize-button hover handlers share bHW_setting with the design-choice hover
        /// handlers, which use bHW_custz. The button stays visible while either flag is true, so
        /// the pointer can move from a design choice onto the button without the button vanishing.
        /// </summary>
        private void Button_HWCustomizeV_MouseEnter(object sender, MouseEventArgs e)
        {
            bHW_setting = true;
            bt_CustzHMSettingV.Visibility = Visibility.Visible;
        }
        private void Button_HWCustomizeV_MouseLeave(object sender, MouseEventArgs e)
        {
            bHW_setting = false;
            // bHW_setting was just cleared, so this hides the button only when bHW_custz is also
            // false. If the pointer went back onto the design choice, that choice's MouseEnter has
            // already set bHW_custz and the button stays.
            if (bHW_custz == false && bHW_setting == false)
            {
                bt_CustzHMSettingV.Visibility = Visibility.Hidden;
            }
        }
        private void Button_HWCustomizeH_MouseEnter(object sender, MouseEventArgs e)
        {
            bHW_setting = true;
            bt_CustzHMSettingH.Visibility = Visibility.Visible;
        }
        private void Button_HWCustomizeH_MouseLeave(object sender, MouseEventArgs e)
        {
            bHW_setting = false;
            // Same rule as the vertical button: hide only when neither the button nor the
            // horizontal design choice holds the pointer.
            if (bHW_custz == false && bHW_setting == false)
            {
                bt_CustzHMSettingH.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Each click builds a fresh panel and seeds it with the current direction, frame RGB, font
        /// RGB and font type. It then puts the panel on the canvas and asks the main UI to show its
        /// popup mask.
        /// </summary>
        private void Button_HWCustomize_Click(object sender, RoutedEventArgs e)
        {
            UC_Panel_HWCustomize UC_Panel_HWCustomize = new UC_Panel_HWCustomize();
            UC_Panel_HWCustomize.SetPara(Panel_DirectionSetting.CurrentDirection, this.CurrentHWFrameColorR, this.CurrentHWFrameColorG, this.CurrentHWFrameColorB, this.CurrentHWFontColorR, this.CurrentHWFontColorG, this.CurrentHWFontColorB, this.CurrentHWFontType);
            // Clearing first keeps a single panel on the canvas after repeated clicks, instead of
            // stacking one per click.
            this.Canvas_HWCustomize.Children.Clear();
            this.Canvas_HWCustomize.Children.Add(UC_Panel_HWCustomize);
            UC_Panel_HWCustomize.Visibility = Visibility.Visible;
            this.Canvas_HWCustomize.Visibility = Visibility.Visible;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
        }
        /// <summary>
        /// The panel made here is never added to a canvas; it only carries the current direction,
        /// colours and font into Update_Display_Items.
        /// </summary>
        private void Update_HWCustomize()
        {
            UC_Panel_HWCustomize UC_Panel_HWCustomize = new UC_Panel_HWCustomize();
            UC_Panel_HWCustomize.SetPara(Panel_DirectionSetting.CurrentDirection, this.CurrentHWFrameColorR, this.CurrentHWFrameColorG, this.CurrentHWFrameColorB, this.CurrentHWFontColorR, this.CurrentHWFontColorG, this.CurrentHWFontColorB, this.CurrentHWFontType);
            UC_Panel_HWCustomize.Update_Display_Items();
        }
        /// <summary>
        /// The canvas is hidden in both cases, but only an OK result writes the seven values to the
        /// LCD registry keys. What is saved is whatever the Current… fields hold when this runs.
        /// </summary>
        public void Close_HWCustomize(bool bOK)
        {
            this.Canvas_HWCustomize.Visibility = Visibility.Hidden;
            if (bOK)
            {               
                MainData.SetRegKey_LCD("CurrentHWFontType", CurrentHWFontType);
                MainData.SetRegKey_LCD("CurrentHWFrameColorR", CurrentHWFrameColorR);
                MainData.SetRegKey_LCD("CurrentHWFrameColorG", CurrentHWFrameColorG);
                MainData.SetRegKey_LCD("CurrentHWFrameColorB", CurrentHWFrameColorB);
                MainData.SetRegKey_LCD("CurrentHWFontColorR", CurrentHWFontColorR);
                MainData.SetRegKey_LCD("CurrentHWFontColorG", CurrentHWFontColorG);
                MainData.SetRegKey_LCD("CurrentHWFontColorB", CurrentHWFontColorB);
                // Setting false and then true raises Checked again even when design 4 is already
                // selected. In that handler bInitial blocks the echo toggle of the other
                // orientation.
                rdbDefaultHardwareMonitorV4.IsChecked = false;
                rdbDefaultHardwareMonitorV4.IsChecked = true;
                rdbDefaultHardwareMonitorH4.IsChecked = false;
                rdbDefaultHardwareMonitorH4.IsChecked = true;
                // The casts keep only the low 8 bits of each channel. In the default unchecked
                // context a field holding 300 becomes 44, so values are expected to stay within
                // 0–255.
                HardwareMonitor_RectV.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
                HardwareMonitor_RectH.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)CurrentHWFrameColorR, (byte)CurrentHWFrameColorG, (byte)CurrentHWFrameColorB));
            }
        }
        /// <summary>
        /// Clears every preview image and the monitor frame fill, then records the chosen design
        /// number and selects the same number among the horizontal buttons. When bInitial is false
        /// the handler returns at once, which blocks the echo from the other orientation.
        /// </summary>
        private void RdbDefaultHardwareMonitorV_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false) { return; }
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;
            RadioButton rdbBt = (RadioButton)sender;
            // The design index is the last character of the button's name, so
            // rdbDefaultHardwareMonitorV3 yields "3" and index 3. A name ending in a non-digit
            // makes Convert.ToInt32 throw FormatException, and only one digit is read.
            string s_index = rdbBt.Name.Substring(rdbBt.Name.Length - 1);
            this.CurrentHWDesignIndex = Convert.ToInt32(s_index);
            // bInitial is cleared before toggling the matching horizontal button, so its Checked
            // handler returns immediately instead of toggling this side back. It is restored after
            // the switch.
            this.bInitial = false;
            // Any index other than 1–4 leaves the horizontal buttons untouched.
            switch (CurrentHWDesignIndex)
            {
                case 1:
                    rdbDefaultHardwareMonitorH1.IsChecked = false;
                    rdbDefaultHardwareMonitorH1.IsChecked = true;
                    break;
                case 2:
                    rdbDefaultHardwareMonitorH2.IsChecked = false;
                    rdbDefaultHardwareMonitorH2.IsChecked = true;
                    break;
                case 3:
                    rdbDefaultHardwareMonitorH3.IsChecked = false;
                    rdbDefaultHardwareMonitorH3.IsChecked = true;
                    break;
                case 4:
                    rdbDefaultHardwareMonitorH4.IsChecked = false;
                    rdbDefaultHardwareMonitorH4.IsChecked = true;
                    break;
            }
            this.bInitial = true;
        }
        /// <summary>
        /// Entering a vertical design choice marks it as hovered and shows its customize button.
        /// </summary>
        private void RdbDefaultHardwareMonitorV_MouseEnter(object sender, MouseEventArgs e)
        {
            bHW_custz = true;
            bt_CustzHMSettingV.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// bHW_custz is cleared only when the pointer has not moved onto the customize button. If
        /// bHW_setting is true the button is shown again rather than hidden.
        /// </summary>
        private void RdbDefaultHardwareMonitorV_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bHW_setting == false)
            {
                bHW_custz = false;
            }
            if (bHW_custz == false && bHW_setting == false)
            {
                bt_CustzHMSettingV.Visibility = Visibility.Hidden;
            }
            else
            {
                bt_CustzHMSettingV.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Horizontal counterpart of the vertical design-choice hover, using bt_CustzHMSettingH.
        /// </summary>
        private void RdbDefaultHardwareMonitorH_MouseEnter(object sender, MouseEventArgs e)
        {
            bHW_custz = true;
            bt_CustzHMSettingH.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Same leave rule as the vertical design choice: keep the button while the pointer is on
        /// it.
        /// </summary>
        private void RdbDefaultHardwareMonitorH_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bHW_setting == false)
            {
                bHW_custz = false;
            }
            if (bHW_custz == false && bHW_setting == false)
            {
                bt_CustzHMSettingH.Visibility = Visibility.Hidden;
            }
            else
            {
                bt_CustzHMSettingH.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Mirror of the vertical Checked handler. It takes the index from the name's last
        /// character and selects the matching vertical button while bInitial is false, so the two
        /// handlers do not bounce between each other.
        /// </summary>
        private void RdbDefaultHardwareMonitorH_Checked(object sender, RoutedEventArgs e)
        {
            if (bInitial == false) { return; }
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;
            RadioButton rdbBt = (RadioButton)sender;
            string s_index = rdbBt.Name.Substring(rdbBt.Name.Length - 1);
            this.CurrentHWDesignIndex = Convert.ToInt32(s_index);
            this.bInitial = false;
            switch (CurrentHWDesignIndex)
            {
                case 1:
                    rdbDefaultHardwareMonitorV1.IsChecked = false;
                    rdbDefaultHardwareMonitorV1.IsChecked = true;
                    break;
                case 2:
                    rdbDefaultHardwareMonitorV2.IsChecked = false;
                    rdbDefaultHardwareMonitorV2.IsChecked = true;
                    break;
                case 3:
                    rdbDefaultHardwareMonitorV3.IsChecked = false;
                    rdbDefaultHardwareMonitorV3.IsChecked = true;
                    break;
                case 4:
                    rdbDefaultHardwareMonitorV4.IsChecked = false;
                    rdbDefaultHardwareMonitorV4.IsChecked = true;
                    break;
            }
            this.bInitial = true;
        }
        #endregion
        #region "01-4-Hardware Monitor lucky mode page event"
        /// <summary>
        /// Shows the lucky-mode info popup only while the pointer is over the check box.
        /// </summary>
        private void CkbLuckyMode_MouseEnter(object sender, MouseEventArgs e)
        {
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Visible;
        }
        private void CkbLuckyMode_MouseLeave(object sender, MouseEventArgs e)
        {
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Checking lucky mode swaps the visible grid to the "on" layout and raises the mask
        /// rectangle. Unchecking reverses all three visibilities.
        /// </summary>
        private void CkbLuckyMode_Checked(object sender, RoutedEventArgs e)
        {
            gridHardwareMonitor_LuckyOn.Visibility = Visibility.Visible;
            gridHardwareMonitor_LuckyOff.Visibility = Visibility.Hidden;
            rectHardwareMonitor_LuckyMask.Visibility = Visibility.Visible;
        }
        private void CkbLuckyMode_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHardwareMonitor_LuckyOn.Visibility = Visibility.Hidden;
            gridHardwareMonitor_LuckyOff.Visibility = Visibility.Visible;
            rectHardwareMonitor_LuckyMask.Visibility = Visibility.Hidden;
        }
        
        #endregion
        #region "01-5-Image page show / event function"
        /// <summary>
        /// Resets both preview paths before loading a built-in preview. Both GIF players are
        /// stopped and their canvases emptied, the still images are cleared and the canvases go
        /// back to 186×248 (vertical) and 248×186 (horizontal). CurrentGifIndex then picks the
        /// content. Indexes 1–4 create new GIF players for both orientations, 5 and 6 load PNGs
        /// into the image previews, and any other index leaves everything blank.
        /// </summary>
        public void ShowDefaultImage()
        {
            // The video element is hidden so a previously playing user video no longer covers the
            // default preview.
            LCD_Video.Visibility = Visibility.Hidden;
            // Stop is called without a null check, so both players must already exist when this
            // runs.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            Canvas_CGIFParseV.Width = 186;
            Canvas_CGIFParseV.Height = 248;
            Canvas_CGIFParseH.Width = 248;
            Canvas_CGIFParseH.Height = 186;
            // The D-series and other branches map the same index to different files. For index 1,
            // D-series loads defaultvideo_v_01/h_01, while the other branch loads
            // defaultgif_v_02/h_02.
            if (DataCenter.bDseries)
            {
                switch (CurrentGifIndex)
                {
                    case 1:
                        LCD_previewV.Source = null;
                        _CGIFParseV = new CGIFParse();
                        // Every resource URI inserts MainData.sS_SP between "Images" and "/Gif",
                        // so that value selects the image folder variant. The same trailing
                        // arguments are passed for every built-in GIF.
                        _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultvideo_v_01.gif", this.Canvas_CGIFParseV, false, true, 10);
                        _CGIFParseV.Start();
                        LCD_previewH.Source = null;
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultvideo_h_01.gif", this.Canvas_CGIFParseH, false, true, 10);
                        _CGIFParseH.Start();
                        break;
                    case 2:
                        LCD_previewV.Source = null;
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultvideo_v_02.gif", this.Canvas_CGIFParseV, false, true, 10);
                        _CGIFParseV.Start();
                        LCD_previewH.Source = null;
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultvideo_h_02.gif", this.Canvas_CGIFParseH, false, true, 10);
                        _CGIFParseH.Start();
                        break;
                    case 3:
                        LCD_previewV.Source = null;
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultgif_v_01.gif", this.Canvas_CGIFParseV, false, true, 10);
                        _CGIFParseV.Start();
                        LCD_previewH.Source = null;
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultgif_h_01.gif", this.Canvas_CGIFParseH, false, true, 10);
                        _CGIFParseH.Start();
                        break;
                    case 4:
                        LCD_previewV.Source = null;
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultgif_v_02.gif", this.Canvas_CGIFParseV, false, true, 10);
                        _CGIFParseV.Start();
                        LCD_previewH.Source = null;
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultgif_h_02.gif", this.Canvas_CGIFParseH, false, true, 10);
                        _CGIFParseH.Start();
                        break;
                    case 5:
                        // For still images the GIF players stay stopped and their canvases stay
                        // empty, so only the Image previews show content.
                        LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultimg_v_02.png"));
                        LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultimg_h_02.png"));
                        break;
                    case 6:
                        LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultimg_v_01.png"));
                        LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_d_defaultimg_h_01.png"));
                        break;
                }
            }
            else
            {
                // Non-D-series files follow their own numbering. Index 3, for example, loads
                // defaultvideo_v_02 and defaultvideo_h_02.
                switch (CurrentGifIndex)
                {
                    case 1:
                        LCD_previewV.Source = null;
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_v_02.gif", this.Canvas_CGIFParseV, false, true, 10);
                        _CGIFParseV.Start();
                        LCD_previewH.Source = null;
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_02.gif", this.Canvas_CGIFParseH, false, true, 10);
                        _CGIFParseH.Start();
                        break;
                    case 2:
                        LCD_previewV.Source = null;
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_v_01.gif", this.Canvas_CGIFParseV, false, true, 10);
                        _CGIFParseV.Start();
                        LCD_previewH.Source = null;
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_01.gif", this.Canvas_CGIFParseH, false, true, 10);
                        _CGIFParseH.Start();
                        break;
                    case 3:
                        LCD_previewV.Source = null;
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_v_02.gif", this.Canvas_CGIFParseV, false, true, 10);
                        _CGIFParseV.Start();
                        LCD_previewH.Source = null;
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_h_02.gif", this.Canvas_CGIFParseH, false, true, 10);
                        _CGIFParseH.Start();
                        break;
                    case 4:
                        LCD_previewV.Source = null;
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_v_01.gif", this.Canvas_CGIFParseV, false, true, 10);
                        _CGIFParseV.Start();
                        LCD_previewH.Source = null;
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_h_01.gif", this.Canvas_CGIFParseH, false, true, 10);
                        _CGIFParseH.Start();
                        break;
                    case 5:
                        LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_v_01.png"));
                        LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_h_01.png"));
                        break;
                    case 6:
                        LCD_previewV.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_v_02.png"));
                        LCD_previewH.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultimg_h_02.png"));
                        break;
                }
            }

            
        }
        /// <summary>
        /// Shows a user file after the same reset as the default preview. direct is "H" or "V".
        /// FileFormat is compared case-sensitively, so "mp4" falls to the default branch. Index
        /// refers to a child of the matching wrap panel.
        /// </summary>
        public void ShowUserImage(string direct, int Index, string FileFormat, string FilePath)
        {
            LCD_Video.Visibility = Visibility.Hidden;
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            Canvas_CGIFParseV.Width = 186;
            Canvas_CGIFParseV.Height = 248;
            Canvas_CGIFParseH.Width = 248;
            Canvas_CGIFParseH.Height = 186;
            switch (FileFormat)
            {
                // MP4 plays in the single LCD_Video element whatever direct is.
                case "MP4":
                    LCD_Video.Visibility = Visibility.Visible;
                    // Closing before assigning the new Uri releases the media that was open
                    // before.
                    LCD_Video.Close();
                    // FilePath must be an absolute path here, since new Uri(string) rejects
                    // relative ones.
                    LCD_Video.Source = new Uri(FilePath);
                    LCD_Video.Play();
                    break;
                // A GIF goes to the player for the given orientation only, loaded from disk
                // through SetGIFAnimation_out. A direct other than "H" or "V" shows nothing.
                case "GIF":
                    if (direct == "H")
                    {
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation_out(FilePath, this.Canvas_CGIFParseH, false, true);
                        _CGIFParseH.Start();
                    }
                    else if (direct == "V")
                    {
                        _CGIFParseV = new CGIFParse();
                        _CGIFParseV.SetGIFAnimation_out(FilePath, this.Canvas_CGIFParseV, false, true);
                        _CGIFParseV.Start();
                    }
                    break;
                // Any other format reuses the source already loaded in the thumbnail at Index, so
                // the file is not read again. Index must be in range and the child must be the
                // matching UserControl_ImageVideo type; otherwise the indexer or the cast throws.
                default:
                    if (direct == "H")
                    {
                        LCD_previewH.Source = ((UserControl_ImageVideoH)WrapPanelImgH.Children[Index]).ImgView.Source;
                    }
                    else if (direct == "V")
                    {
                        LCD_previewV.Source = ((UserControl_ImageVideoV)WrapPanelImgV.Children[Index]).ImgView.Source;
                    }
                    break;
            }
        }
        #endregion
        #region "01-5-video event function"
        /// <summary>
        /// Loops the video: when playback ends, the position is rewound to zero and playback
        /// restarts.
        /// </summary>
        private void Me_VideoPlayer_MediaEnded(object sender, System.Windows.RoutedEventArgs e)
        {
            LCD_Video.Position = new TimeSpan(0, 0, 0, 0, 0);
            LCD_Video.Play();
        }
        /// <summary>
        /// Stopping and closing on unload releases the media when the element leaves the visual
        /// tree.
        /// </summary>
        private void Me_VideoPlayer_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }
        /// <summary>
        /// On load, playback resumes only if a source was already assigned and the video is
        /// showing. A failure is logged through DataCenter.Print rather than thrown.
        /// </summary>
        private void Me_VideoPlayer_Loaded(object sender, RoutedEventArgs e)
        {
            if ((sender as MediaElement).Source != null && (LCD_Video.Visibility == System.Windows.Visibility.Visible))
            {
                try
                {
                    LCD_Video.Play();
                }
                catch (Exception xe)
                {
                    DataCenter.Print("Load LCD video fail: " + xe.Message);
                }
            }
        }
        #endregion
        #region "01-5-image paren page private function"
        /// <summary>
        /// Counts the files in a fixed image folder under the system drive root, with dire appended
        /// to the folder name. With a drive root of "C:\" and dire "H", the folder name ends in
        /// "ImageH\". Ten or more files of any type, top level only, show the alarm panel; fewer
        /// open the add-image popup. Directory.GetFiles throws if the folder does not exist.
        /// </summary>
        public void CheckImageFiles(string dire)
        {
            if (Directory.GetFiles(Path.GetPathRoot(Environment.SystemDirectory) + @"PELRAVEL\PELRAVEL Center\Coreliquid\LCD\Image" + dire + @"\").Length >= 10)
            {
                // The alarm panel is told it concerns images for this direction, then becomes the
                // only child of the direction canvas and is shown there.
                Panel_ImageAlarm.SetPara("Image", dire);
                Canvas_Direction.Children.Clear();
                Canvas_Direction.Children.Add(Panel_ImageAlarm);
                Panel_ImageAlarm.Visibility = Visibility.Visible;
                Canvas_Direction.Visibility = Visibility.Visible;
            }
            else
            {
                Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
            }
        }
        #endregion
    }
}
