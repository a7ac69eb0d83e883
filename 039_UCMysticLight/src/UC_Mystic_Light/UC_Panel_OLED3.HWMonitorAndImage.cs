/*
 * Drives the hardware-monitor and image previews of this panel control. Saving from the customize
 * subpanel writes its colour and font fields to the registry and recolours the frame rectangles.
 * The two design radio groups, vertical and horizontal, are kept in step through a shared bInitial
 * re-entry guard. ShowDefaultImage and ShowUserImage first stop the video element and both GIF
 * parsers and blank every preview surface, then load one source per orientation. CheckImageFiles
 * counts the files already stored and shows either a limit panel or the add-image popup.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Mystic_Light
{
    public partial class UC_Panel_OLED3 : UserControl
    {
        /// <summary>
        /// Creates a fresh customize panel on each click and seeds it with the current direction,
        /// frame colour, font colour and font type. Clearing the canvas before adding the panel
        /// keeps it as the canvas's only child, so repeated clicks do not stack instances.
        /// </summary>
        private void Button_HWCustomize_Click(object sender, RoutedEventArgs e)
        {
            UC_Panel_HWCustomize UCPanelHwCustomize = new UC_Panel_HWCustomize();
            UCPanelHwCustomize.SetPara(Panel_DirectionSetting.CurrentDirection, this.CurrentHWFrameColorR, this.CurrentHWFrameColorG, this.CurrentHWFrameColorB, this.CurrentHWFontColorR, this.CurrentHWFontColorG, this.CurrentHWFontColorB, this.CurrentHWFontType);
            this.Canvas_HWCustomize.Children.Clear();
            this.Canvas_HWCustomize.Children.Add(UCPanelHwCustomize);
            UCPanelHwCustomize.Visibility = Visibility.Visible;
            this.Canvas_HWCustomize.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the customize canvas in every case, but returns straight away when bOK is false,
        /// so nothing is saved or redrawn. On true it persists whatever the Current* fields hold at
        /// this moment, so they must already carry the chosen values.
        /// </summary>
        public void Close_HWCustomize(bool bOK)
        {
            this.Canvas_HWCustomize.Visibility = Visibility.Hidden;
            if (!bOK)
                return;
            // Each setting goes under the "LCD" group as a string registry value, including the
            // numeric colour channels.
            MainData.SetRegKey("LCD", "CurrentHWFontType", (object)this.CurrentHWFontType, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentHWFrameColorR", (object)this.CurrentHWFrameColorR, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentHWFrameColorG", (object)this.CurrentHWFrameColorG, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentHWFrameColorB", (object)this.CurrentHWFrameColorB, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentHWFontColorR", (object)this.CurrentHWFontColorR, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentHWFontColorG", (object)this.CurrentHWFontColorG, Microsoft.Win32.RegistryValueKind.String);
            MainData.SetRegKey("LCD", "CurrentHWFontColorB", (object)this.CurrentHWFontColorB, Microsoft.Win32.RegistryValueKind.String);
            // Setting false and then true makes Checked fire even if the button was already
            // checked. V4 runs the vertical handler, which sets design 4 and re-checks H4 while
            // the guard is down. The H4 pair then runs the horizontal handler the same way, so
            // design 4 ends up selected whatever was chosen before.
            this.rdbDefaultHardwareMonitorV4.IsChecked = new bool?(false);
            this.rdbDefaultHardwareMonitorV4.IsChecked = new bool?(true);
            this.rdbDefaultHardwareMonitorH4.IsChecked = new bool?(false);
            this.rdbDefaultHardwareMonitorH4.IsChecked = new bool?(true);
            // Both orientation frames get the same colour. The channels are narrowed with a byte
            // cast, so each is expected to lie in 0–255.
            this.HardwareMonitor_RectV.Fill = (Brush)new SolidColorBrush(Color.FromRgb((byte)this.CurrentHWFrameColorR, (byte)this.CurrentHWFrameColorG, (byte)this.CurrentHWFrameColorB));
            this.HardwareMonitor_RectH.Fill = (Brush)new SolidColorBrush(Color.FromRgb((byte)this.CurrentHWFrameColorR, (byte)this.CurrentHWFrameColorG, (byte)this.CurrentHWFrameColorB));
        }

        /// <summary>
        /// Shared Checked handler for the vertical design radios. When bInitial is false the call
        /// comes from the mirroring step of the other handler and returns at once, which stops the
        /// two groups from triggering each other endlessly. Otherwise it blanks both previews and
        /// every hardware-monitor image slot before taking the new design number.
        /// </summary>
        private void RdbDefaultHardwareMonitorV_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.bInitial)
                return;
            this.LCD_previewH.Source = (ImageSource)null;
            this.LCD_previewV.Source = (ImageSource)null;
            this.HardwareMonitor_Rect.Fill = (Brush)Brushes.Transparent;
            this.HardwareMonitor_title.Source = (ImageSource)null;
            this.HardwareMonitor_1.Source = (ImageSource)null;
            this.HardwareMonitor_point.Source = (ImageSource)null;
            this.HardwareMonitor_2.Source = (ImageSource)null;
            this.HardwareMonitor_3.Source = (ImageSource)null;
            this.HardwareMonitor_4.Source = (ImageSource)null;
            this.HardwareMonitor_unit.Source = (ImageSource)null;
            // The design number is the last character of the sender's name, e.g.
            // rdbDefaultHardwareMonitorV3 gives "3", which becomes 3. A name not ending in a digit
            // makes Convert.ToInt32 throw FormatException.
            string s = (sender as RadioButton).Name.Substring((sender as RadioButton).Name.Length - 1);
            this.CurrentHWDesignIndex = Convert.ToInt32(s);
            // The guard is lowered only while the matching radio in the other group is toggled, so
            // that handler exits early instead of echoing back.
            this.bInitial = false;
            switch (this.CurrentHWDesignIndex)
            {
                // The uncheck and recheck pair forces Checked to fire on the horizontal twin even
                // if it was already checked. Indices outside 1–4 match no case and leave the other
                // group unchanged.
                case 1:
                    this.rdbDefaultHardwareMonitorH1.IsChecked = new bool?(false);
                    this.rdbDefaultHardwareMonitorH1.IsChecked = new bool?(true);
                    break;
                case 2:
                    this.rdbDefaultHardwareMonitorH2.IsChecked = new bool?(false);
                    this.rdbDefaultHardwareMonitorH2.IsChecked = new bool?(true);
                    break;
                case 3:
                    this.rdbDefaultHardwareMonitorH3.IsChecked = new bool?(false);
                    this.rdbDefaultHardwareMonitorH3.IsChecked = new bool?(true);
                    break;
                case 4:
                    this.rdbDefaultHardwareMonitorH4.IsChecked = new bool?(false);
                    this.rdbDefaultHardwareMonitorH4.IsChecked = new bool?(true);
                    break;
            }
            // The guard is restored so later user clicks are handled again.
            this.bInitial = true;
        }

        /// <summary>
        /// Mirror of the vertical handler: it takes the number from the horizontal radio's name and
        /// re-checks the vertical radio with the same number under the same guard.
        /// </summary>
        private void RdbDefaultHardwareMonitorH_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.bInitial)
                return;
            this.LCD_previewH.Source = (ImageSource)null;
            this.LCD_previewV.Source = (ImageSource)null;
            this.HardwareMonitor_Rect.Fill = (Brush)Brushes.Transparent;
            this.HardwareMonitor_title.Source = (ImageSource)null;
            this.HardwareMonitor_1.Source = (ImageSource)null;
            this.HardwareMonitor_point.Source = (ImageSource)null;
            this.HardwareMonitor_2.Source = (ImageSource)null;
            this.HardwareMonitor_3.Source = (ImageSource)null;
            this.HardwareMonitor_4.Source = (ImageSource)null;
            this.HardwareMonitor_unit.Source = (ImageSource)null;
            // Same last-character parse as the vertical handler: rdbDefaultHardwareMonitorH2 gives
            // 2.
            string s = (sender as RadioButton).Name.Substring((sender as RadioButton).Name.Length - 1);
            this.CurrentHWDesignIndex = Convert.ToInt32(s);
            this.bInitial = false;
            switch (this.CurrentHWDesignIndex)
            {
                case 1:
                    this.rdbDefaultHardwareMonitorV1.IsChecked = new bool?(false);
                    this.rdbDefaultHardwareMonitorV1.IsChecked = new bool?(true);
                    break;
                case 2:
                    this.rdbDefaultHardwareMonitorV2.IsChecked = new bool?(false);
                    this.rdbDefaultHardwareMonitorV2.IsChecked = new bool?(true);
                    break;
                case 3:
                    this.rdbDefaultHardwareMonitorV3.IsChecked = new bool?(false);
                    this.rdbDefaultHardwareMonitorV3.IsChecked = new bool?(true);
                    break;
                case 4:
                    this.rdbDefaultHardwareMonitorV4.IsChecked = new bool?(false);
                    this.rdbDefaultHardwareMonitorV4.IsChecked = new bool?(true);
                    break;
            }
            this.bInitial = true;
        }

        /// <summary>
        /// Shows the info popup only while the pointer is over the checkbox; MouseLeave hides it
        /// again.
        /// </summary>
        private void CkbLuckyMode_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Visible;
        }

        private void CkbLuckyMode_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Checked shows the On grid and the mask and hides the Off grid. Unchecked does the
        /// reverse, so exactly one of the two grids is visible after either event.
        /// </summary>
        private void CkbLuckyMode_Checked(object sender, RoutedEventArgs e)
        {
            this.gridHardwareMonitor_LuckyOn.Visibility = Visibility.Visible;
            this.gridHardwareMonitor_LuckyOff.Visibility = Visibility.Hidden;
            this.rectHardwareMonitor_LuckyMask.Visibility = Visibility.Visible;
        }

        private void CkbLuckyMode_Unchecked(object sender, RoutedEventArgs e)
        {
            this.gridHardwareMonitor_LuckyOn.Visibility = Visibility.Hidden;
            this.gridHardwareMonitor_LuckyOff.Visibility = Visibility.Visible;
            this.rectHardwareMonitor_LuckyMask.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Loads the built-in preview chosen by CurrentGifIndex. Indices 1–4 start a GIF animation
        /// on each orientation's canvas, and 5–6 load a static PNG into each preview image. Any
        /// other index only resets the surfaces and sets the canvas sizes, leaving the preview
        /// blank.
        /// </summary>
        public void ShowDefaultImage()
        {
            this.LCD_Video.Visibility = Visibility.Hidden;
            this.LCD_Video.Stop();
            this.LCD_Video.Close();
            // The old parsers are stopped here because the cases below replace both fields with
            // new instances.
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this.Canvas_CGIFParseV.Background = (Brush)Brushes.Transparent;
            this._CGIFParseH.Stop();
            this.Canvas_CGIFParseH.Children.Clear();
            this.Canvas_CGIFParseH.Background = (Brush)Brushes.Transparent;
            this.LCD_previewH.Source = (ImageSource)null;
            this.LCD_previewV.Source = (ImageSource)null;
            // Indices 1–4 use the smaller 282×470 portrait canvas; every other index, including 5,
            // 6 and unmatched values, gets 480×800. The horizontal canvas is always the same pair
            // of numbers transposed, e.g. 470×282.
            if (this.CurrentGifIndex == 1 || this.CurrentGifIndex == 2 || (this.CurrentGifIndex == 3 || this.CurrentGifIndex == 4))
            {
                this.Canvas_CGIFParseV.Width = 282.0;
                this.Canvas_CGIFParseV.Height = 470.0;
                this.Canvas_CGIFParseH.Width = 470.0;
                this.Canvas_CGIFParseH.Height = 282.0;
            }
            else
            {
                this.Canvas_CGIFParseV.Width = 480.0;
                this.Canvas_CGIFParseV.Height = 800.0;
                this.Canvas_CGIFParseH.Width = 800.0;
                this.Canvas_CGIFParseH.Height = 480.0;
            }
            switch (this.CurrentGifIndex)
            {
                // Each GIF case builds a new parser per orientation, binds it to that
                // orientation's canvas and starts it. The preview Source is nulled again first, so
                // only the canvas shows.
                case 1:
                    this.LCD_previewV.Source = (ImageSource)null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\coreliquid_s_defaultgif_v_02.gif", this.Canvas_CGIFParseV, false, true);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = (ImageSource)null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\coreliquid_s_defaultgif_h_02.gif", this.Canvas_CGIFParseH, false, true);
                    this._CGIFParseH.Start();
                    break;
                case 2:
                    this.LCD_previewV.Source = (ImageSource)null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\coreliquid_s_defaultgif_v_01.gif", this.Canvas_CGIFParseV, false, true);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = (ImageSource)null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\coreliquid_s_defaultgif_h_01.gif", this.Canvas_CGIFParseH, false, true);
                    this._CGIFParseH.Start();
                    break;
                case 3:
                    this.LCD_previewV.Source = (ImageSource)null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\coreliquid_s_defaultvideo_v_01.gif", this.Canvas_CGIFParseV, false, true);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = (ImageSource)null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\coreliquid_s_defaultvideo_h_01.gif", this.Canvas_CGIFParseH, false, true);
                    this._CGIFParseH.Start();
                    break;
                case 4:
                    this.LCD_previewV.Source = (ImageSource)null;
                    this._CGIFParseV = new CGIFParse();
                    this._CGIFParseV.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\coreliquid_s_defaultvideo_v_02.gif", this.Canvas_CGIFParseV, false, true);
                    this._CGIFParseV.Start();
                    this.LCD_previewH.Source = (ImageSource)null;
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation_out(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\coreliquid_s_defaultvideo_h_02.gif", this.Canvas_CGIFParseH, false, true);
                    this._CGIFParseH.Start();
                    break;
                // Each orientation loads in its own try block, so a missing or unreadable vertical
                // PNG is logged and the horizontal one is still attempted. Errors are written to
                // the error log and not rethrown, leaving that preview empty.
                case 5:
                    try
                    {
                        BitmapImage imageV = new BitmapImage();
                        imageV.BeginInit();
                        // OnLoad makes EndInit read the whole file at once and release it. Load
                        // failures therefore surface inside this try, and the file is not kept
                        // open.
                        imageV.CacheOption = BitmapCacheOption.OnLoad;
                        imageV.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\", "coreliquid_s_defaultimg_v_01.png"));
                        imageV.EndInit();
                        this.LCD_previewV.Source = (ImageSource)imageV;
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultImage Ex: " + ex.ToString());
                    }
                    try
                    {
                        BitmapImage imageH = new BitmapImage();
                        imageH.BeginInit();
                        imageH.CacheOption = BitmapCacheOption.OnLoad;
                        imageH.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\", "coreliquid_s_defaultimg_h_01.png"));
                        imageH.EndInit();
                        this.LCD_previewH.Source = (ImageSource)imageH;
                        // The break inside both the try and the catch ends case 5 whether or not
                        // the horizontal load succeeded.
                        break;
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultImage Ex: " + ex.ToString());
                        break;
                    }
                // Same two-step load as case 5, with the second pair of default PNGs.
                case 6:
                    try
                    {
                        BitmapImage imageV = new BitmapImage();
                        imageV.BeginInit();
                        imageV.CacheOption = BitmapCacheOption.OnLoad;
                        imageV.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\", "coreliquid_s_defaultimg_v_02.png"));
                        imageV.EndInit();
                        this.LCD_previewV.Source = (ImageSource)imageV;
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultImage Ex: " + ex.ToString());
                    }
                    try
                    {
                        BitmapImage imageH = new BitmapImage();
                        imageH.BeginInit();
                        imageH.CacheOption = BitmapCacheOption.OnLoad;
                        imageH.UriSource = new Uri(Path.Combine(DataCenter.PlatformInfo.Path_ProgramData + "PELRAVEL Center\\Mystic Light\\images\\MiddleZone\\OLED 3\\Gif\\Image\\", "coreliquid_s_defaultimg_h_02.png"));
                        imageH.EndInit();
                        this.LCD_previewH.Source = (ImageSource)imageH;
                        break;
                    }
                    catch (Exception ex)
                    {
                        MainData.LogMessage.WriteErrLog("ShowDefaultImage Ex: " + ex.ToString());
                        break;
                    }
            }
        }

        /// <summary>
        /// Shows user content for one orientation. It runs the same reset as ShowDefaultImage, but
        /// always uses the full 480×800 and 800×480 canvas sizes. FileFormat "AVI" plays in the
        /// shared video element whatever direct is. "GIF" animates on the canvas for direct "H" or
        /// "V". Any other format copies an existing thumbnail, and a direct other than "H" or "V"
        /// leaves GIF and image previews blank.
        /// </summary>
        public void ShowUserImage(string direct, int Index, string FileFormat, string FilePath)
        {
            this.LCD_Video.Visibility = Visibility.Hidden;
            this.LCD_Video.Stop();
            this.LCD_Video.Close();
            this._CGIFParseV.Stop();
            this.Canvas_CGIFParseV.Children.Clear();
            this.Canvas_CGIFParseV.Background = (Brush)Brushes.Transparent;
            this._CGIFParseH.Stop();
            this.Canvas_CGIFParseH.Children.Clear();
            this.Canvas_CGIFParseH.Background = (Brush)Brushes.Transparent;
            this.LCD_previewH.Source = (ImageSource)null;
            this.LCD_previewV.Source = (ImageSource)null;
            this.Canvas_CGIFParseV.Width = 480.0;
            this.Canvas_CGIFParseV.Height = 800.0;
            this.Canvas_CGIFParseH.Width = 800.0;
            this.Canvas_CGIFParseH.Height = 480.0;
            switch (FileFormat)
            {
                case "AVI":
                    this.LCD_Video.Visibility = Visibility.Visible;
                    // Closing before assigning the new Uri releases any media still held from the
                    // previous source.
                    this.LCD_Video.Close();
                    this.LCD_Video.Source = new Uri(FilePath);
                    this.LCD_Video.Play();
                    break;
                case "GIF":
                    if (!(direct == "H"))
                    {
                        if (!(direct == "V"))
                            break;
                        this._CGIFParseV = new CGIFParse();
                        this._CGIFParseV.SetGIFAnimation_out(FilePath, this.Canvas_CGIFParseV, false, true);
                        this._CGIFParseV.Start();
                        break;
                    }
                    this._CGIFParseH = new CGIFParse();
                    this._CGIFParseH.SetGIFAnimation_out(FilePath, this.Canvas_CGIFParseH, false, true);
                    this._CGIFParseH.Start();
                    break;
                default:
                    if (direct == "H")
                    {
                        // Reuses the already-decoded thumbnail Source instead of reading FilePath.
                        // Index must be within the wrap panel's Children, or an
                        // ArgumentOutOfRangeException is thrown. If that child is not a
                        // UserControl_ImageVideoH, the as-cast yields null and the property access
                        // throws NullReferenceException.
                        this.LCD_previewH.Source = ((this.WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).ImgView.Source);
                        break;
                    }
                    if (!(direct == "V"))
                        break;
                    // Vertical counterpart; the same range and type requirements apply to
                    // WrapPanelImgV.
                    this.LCD_previewV.Source = ((this.WrapPanelImgV.Children[Index] as UserControl_ImageVideoV).ImgView.Source);
                    break;
            }
        }

        /// <summary>
        /// Loops the video: when playback ends, the position is rewound to zero and play starts
        /// again.
        /// </summary>
        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            this.LCD_Video.Position = new TimeSpan(0, 0, 0, 0, 0);
            this.LCD_Video.Play();
        }

        /// <summary>
        /// Stops and closes whichever MediaElement raised the event, so it does not keep the media
        /// after it leaves the visual tree.
        /// </summary>
        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }

        /// <summary>
        /// Counts every file in the folder for the given direction, e.g. dire "V" reads BasePath +
        /// "\LCD\ImageV\". GetFiles throws DirectoryNotFoundException if that folder is missing.
        /// With ten or more files, the alarm panel is shown alone in Canvas_Direction instead of
        /// the add-image popup. Nine or fewer open the popup, so the limit is at most ten stored
        /// images per direction.
        /// </summary>
        public void CheckImageFiles(string dire)
        {
            if (Directory.GetFiles(this.BasePath + "\\LCD\\Image" + dire + "\\").Length >= 10)
            {
                // The panel is configured as "Image" for this direction before it is made the only
                // child of the direction canvas.
                this.Panel_ImageAlarm.SetPara("Image", dire);
                this.Canvas_Direction.Children.Clear();
                this.Canvas_Direction.Children.Add(this.Panel_ImageAlarm);
                this.Panel_ImageAlarm.Visibility = Visibility.Visible;
                this.Canvas_Direction.Visibility = Visibility.Visible;
            }
            else
                this.Popup_Menu_ImageAdd.Visibility = Visibility.Visible;
        }
    }
}
