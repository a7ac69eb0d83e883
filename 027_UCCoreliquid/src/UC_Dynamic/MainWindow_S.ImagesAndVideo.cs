/*
 * Manages the LCD side of the control: the hardware-monitor style picker, the preview areas that
 * show default or user media in portrait (186×248) and landscape (248×186) canvases, the media
 * tile lists, and a custom caret for the banner text box. Adding media copies the chosen file into
 * a per-orientation folder named from the current time, starts a hidden encoder process to make an
 * MP4 beside it, and appends a tile to the matching wrap panel. Horizontal vs vertical is decided
 * from Panel_DirectionSetting.CurrentDirection (1 or 3 is horizontal). The bInitial and
 * bReplaceOldest flags are shared between handlers and change what the next call does.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Management;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using Microsoft.Win32;
using System.Runtime.Remoting.Proxies;
using System.Security.Policy;
using CommonAPI;
using Windows.System.Diagnostics;
using System.Windows.Shell;
using System.Windows.Automation.Peers;
using CommonAPI.Obj;
using CommonAPI.Shell_Notifications;
using System.Windows.Interop;
using System.Windows.Media.TextFormatting;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow_S.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow_S : UserControl
    {
        #region PageControl
        
        /// <summary>
        /// Builds a fresh customize panel on every click, so edits start from the current saved
        /// values rather than from the previous panel's state.
        /// </summary>
        private void Button_HWCustomize_Click(object sender, RoutedEventArgs e)
        {
            UC_Panel_HWCustomize mypanel_HWCustomize = new UC_Panel_HWCustomize();

            // Hands the current orientation plus the frame RGB, font RGB and font type to the
            // panel before it is shown.
            mypanel_HWCustomize.SetPara(Panel_DirectionSetting.CurrentDirection, CurrentHWFrameColorR, CurrentHWFrameColorG, CurrentHWFrameColorB, CurrentHWFontColorR, CurrentHWFontColorG, CurrentHWFontColorB, CurrentHWFontType);
            // Clearing first keeps only one customize panel in the canvas even after repeated
            // clicks.
            Canvas_HWCustomize.Children.Clear();
            Canvas_HWCustomize.Children.Add(mypanel_HWCustomize);
            mypanel_HWCustomize.Visibility = Visibility.Visible;
            Canvas_HWCustomize.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the customize canvas; only when bOK is true are the current HW colour and font
        /// fields written to the registry and applied to the previews, otherwise they are left as
        /// they are.
        /// </summary>
        public void Close_HWCustomize(bool bOK)
        {
            Canvas_HWCustomize.Visibility = Visibility.Collapsed;

            if (bOK)
            {
                // Each value is stored under the same LCD key as a string-kind registry value, one
                // entry per field.
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentHWFontType", CurrentHWFontType, RegistryValueKind.String);
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentHWFrameColorR", CurrentHWFrameColorR, RegistryValueKind.String);
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentHWFrameColorG", CurrentHWFrameColorG, RegistryValueKind.String);
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentHWFrameColorB", CurrentHWFrameColorB, RegistryValueKind.String);
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentHWFontColorR", CurrentHWFontColorR, RegistryValueKind.String);
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentHWFontColorG", CurrentHWFontColorG, RegistryValueKind.String);
                MainData.SetRegKey("Component\\Coreliquid\\LCD", "CurrentHWFontColorB", CurrentHWFontColorB, RegistryValueKind.String);
                // Setting false then true forces a Checked event even if the button was already
                // checked, because WPF only raises Checked when IsChecked actually changes; this
                // makes the V handler redraw its design and mirror it to H4.
                rdbDefaultHardwareMonitorV4.IsChecked = false;
                rdbDefaultHardwareMonitorV4.IsChecked = true;
                // Same re-trigger for the horizontal set, so both orientation handlers run once
                // with design 4 selected.
                rdbDefaultHardwareMonitorH4.IsChecked = false;
                rdbDefaultHardwareMonitorH4.IsChecked = true;
                // Convert.ToByte throws if a component isn't a value from 0 to 255, so the stored
                // colours must stay in that range.
                HardwareMonitor_RectV.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(CurrentHWFrameColorR), Convert.ToByte(CurrentHWFrameColorG), Convert.ToByte(CurrentHWFrameColorB)));
                HardwareMonitor_RectH.Fill = new SolidColorBrush(Color.FromRgb(Convert.ToByte(CurrentHWFrameColorR), Convert.ToByte(CurrentHWFrameColorG), Convert.ToByte(CurrentHWFrameColorB)));
            }
        }
      
        /// <summary>
        /// Handles every vertical design radio button; the design number comes from the last
        /// character of the button's name, so the sender must be a RadioButton whose name ends in a
        /// digit.
        /// </summary>
        private void RdbDefaultHardwareMonitorV_Checked(object sender, RoutedEventArgs e)
        {
            // bInitial acts as a re-entry guard: while this handler mirrors the choice to the
            // horizontal buttons it is false, so the horizontal handler fired by that change
            // returns here at once.
            if (!bInitial)
                return;

            // Both previews and all monitor layers are emptied before the new design is shown.
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;

            var RadioButton_Checked = sender as RadioButton;

            // For example "rdbDefaultHardwareMonitorV3" gives "3", so CurrentHWDesignIndex becomes
            // 3; a non-digit last character makes Convert.ToInt32 throw.
            string name = RadioButton_Checked.Name.Substring(RadioButton_Checked.Name.Length - 1);
            CurrentHWDesignIndex = Convert.ToInt32(name);
            bInitial = false;
            // Mirrors the same design number to the horizontal set; numbers outside 1–4 change the
            // index but check no horizontal button.
            switch (CurrentHWDesignIndex)
            {
                case 1:
                    // Unchecking first guarantees the horizontal button's Checked event fires even
                    // if it was already checked.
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
            // Restores the guard so the next user click on either set is handled again.
            bInitial = true;
        }
        /// <summary>
        /// Horizontal counterpart of RdbDefaultHardwareMonitorV_Checked: same clearing, same
        /// name-digit parsing, and it mirrors the chosen design to the vertical buttons under the
        /// bInitial guard.
        /// </summary>
        private void RdbDefaultHardwareMonitorH_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInitial)
                return;

            LCD_previewH.Source = null;
            LCD_previewV.Source = null;
            HardwareMonitor_Rect.Fill = Brushes.Transparent;
            HardwareMonitor_title.Source = null;
            HardwareMonitor_1.Source = null;
            HardwareMonitor_2.Source = null;
            HardwareMonitor_3.Source = null;
            HardwareMonitor_4.Source = null;
            HardwareMonitor_unit.Source = null;

            var RadioButton_Checked = sender as RadioButton;

            // The last character of the button name is the design number, e.g.
            // "rdbDefaultHardwareMonitorH2" gives 2.
            string name = RadioButton_Checked.Name.Substring(RadioButton_Checked.Name.Length - 1);
            CurrentHWDesignIndex = Convert.ToInt32(name);
            bInitial = false;
            // Only designs 1–4 have vertical partners to mirror.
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
            bInitial = true;
        }
       
        /// <summary>
        /// Shows the info popup only while the pointer is over the lucky-mode check box; MouseLeave
        /// collapses it again.
        /// </summary>
        private void CkbLuckyMode_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Visible;
        }
        private void CkbLuckyMode_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Popup_Menu_HardwareMonitorLuckyInfo.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Checking lucky mode swaps the on/off grids and shows the mask rectangle; unchecking
        /// reverses all three.
        /// </summary>
        private void CkbLuckyMode_Checked(object sender, RoutedEventArgs e)
        {
            gridHardwareMonitor_LuckyOn.Visibility = Visibility.Visible;
            gridHardwareMonitor_LuckyOff.Visibility = Visibility.Collapsed;

            rectHardwareMonitor_LuckyMask.Visibility = Visibility.Visible;
        }

        private void CkbLuckyMode_Unchecked(object sender, RoutedEventArgs e)
        {
            gridHardwareMonitor_LuckyOn.Visibility = Visibility.Collapsed;
            gridHardwareMonitor_LuckyOff.Visibility = Visibility.Visible;

            rectHardwareMonitor_LuckyMask.Visibility = Visibility.Collapsed;
        }
        #endregion
        /// <summary>
        /// Replaces whatever is showing with one of the bundled defaults chosen by CurrentGifIndex:
        /// 1–4 are animated GIFs played on the two canvases, 5–6 are still PNGs on the preview
        /// images, and any other value leaves both previews empty.
        /// </summary>
        public void ShowDefaultImage()
        {
            // Any running video, GIF animation and still image are stopped and cleared first so
            // only the default remains visible.
            LCD_Video.Visibility = Visibility.Collapsed;

            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            LCD_previewH.Source = null;
            LCD_previewV.Source = null;

            // Restores the fixed canvas sizes: portrait 186 wide by 248 high, landscape 248 by
            // 186.
            Canvas_CGIFParseV.Width = 186;
            Canvas_CGIFParseV.Height = 248;
            Canvas_CGIFParseH.Width = 248;
            Canvas_CGIFParseH.Height = 186;

            // Each case loads a matching pair of files, a _v_ one for the portrait canvas and an
            // _h_ one for the landscape canvas, from the resource folder picked by MainData.sS_SP.
            switch (CurrentGifIndex)
            {
                // Index 1 loads the defaultgif _02 pair and index 2 the _01 pair; 3 and 4 do the
                // same with the defaultvideo pair.
                case 1:
                    LCD_previewV.Source = null;
                    // A new parser replaces the stopped one, so each call starts its animation
                    // from a clean object.
                    _CGIFParseV = new CGIFControl.CGIFParse();
                    _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_v_02.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFControl.CGIFParse();
                    _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_02.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 2:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFControl.CGIFParse();
                    _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFControl.CGIFParse();
                    _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultgif_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 3:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFControl.CGIFParse();
                    _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_v_02.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFControl.CGIFParse();
                    _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_h_02.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                case 4:
                    LCD_previewV.Source = null;
                    _CGIFParseV = new CGIFControl.CGIFParse();
                    _CGIFParseV.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_v_01.gif", Canvas_CGIFParseV, false, true, 10);
                    _CGIFParseV.Start();

                    LCD_previewH.Source = null;
                    _CGIFParseH = new CGIFControl.CGIFParse();
                    _CGIFParseH.SetGIFAnimation(@"pack://application:,,,/UC_Coreliquid;Component/Images" + MainData.sS_SP + "/Gif/Image/coreliquid_s_defaultvideo_h_01.gif", Canvas_CGIFParseH, false, true, 10);
                    _CGIFParseH.Start();
                    break;
                // Still images go straight into the preview Image controls; the GIF canvases stay
                // cleared.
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
       
        /// <summary>
        /// Shows one user item in the orientation given by direct ("V" or "H"); FileFormat picks
        /// how: "GIF" animates the file on a canvas, "MP4" plays it in LCD_Video, anything else
        /// reuses the thumbnail of the tile at Index.
        /// </summary>
        public void ShowUserImage(string direct, int Index, string FileFormat, string FilePath)
        {
            // All previous output in both orientations is cleared, so only the requested item is
            // visible afterwards.
            LCD_Video.Visibility = Visibility.Collapsed;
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
                // A GIF with a direct value other than "V" or "H" shows nothing.
                case "GIF":
                    if (direct == "V")
                    {
                        _CGIFParseV = new CGIFControl.CGIFParse();
                        _CGIFParseV.SetGIFAnimation_out(FilePath, Canvas_CGIFParseV, false, true);
                        _CGIFParseV.Start();
                    }
                    else if (direct == "H")
                    {
                        _CGIFParseH = new CGIFControl.CGIFParse();
                        _CGIFParseH.SetGIFAnimation_out(FilePath, Canvas_CGIFParseH, false, true);
                        _CGIFParseH.Start();
                    }
                    break;

                case "MP4":
                    // The video path ignores direct; Close releases the previous media before the
                    // new Source is set.
                    LCD_Video.Visibility = Visibility.Visible;
                    LCD_Video.Close();
                    LCD_Video.Source = new Uri(FilePath);
                    LCD_Video.Play();
                    break;

                default:
                    // Reuses the already loaded thumbnail source instead of reading FilePath
                    // again; Index must be a valid child index of the matching wrap panel or the
                    // lookup throws.
                    if (direct == "H")
                        LCD_previewH.Source = ((UserControl_ImageVideoH)WrapPanelImgH.Children[Index]).ImgView.Source;
                    else if (direct == "V")
                        LCD_previewV.Source = ((UserControl_ImageVideoV)WrapPanelImgV.Children[Index]).ImgView.Source;
                    break;
            }
        }
        /// <summary>
        /// Loops playback by rewinding to zero and playing again each time the video ends.
        /// </summary>
        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {

            LCD_Video.Position = new TimeSpan(0, 0, 0, 0, 0);
            LCD_Video.Play();
        }

        /// <summary>
        /// Stops and closes the player when it is unloaded so its media is released.
        /// </summary>
        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }

        /// <summary>
        /// Counts the files in the fixed Image folder for the given orientation suffix (e.g. dire
        /// "H" reads the "ImageH" folder); at ten or more it shows the image alarm panel, otherwise
        /// the add menu; a missing folder makes GetFiles throw.
        /// </summary>
        public void CheckImageFiles(string dire)
        {
            if (Directory.GetFiles("C:\\PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Image" + dire + "\\").Length >= 10)
            {
                // The alarm panel is told the category and orientation before being placed in the
                // direction canvas.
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


        /// <summary>
        /// Copies a picked image or GIF into the LCD folder for functionmode and the current
        /// orientation, starts an MP4 encode of the copy, then adds a selected tile for it to the
        /// Image or Banner list; bReplaceOldest first removes the tile at index 7 and is reset at
        /// the end.
        /// </summary>
        public void AddImageToUI(string type, string tempfilename, string functionmode)
        {
            //Get dynamic subfoder name by current time
            string SubFolderName = DateTime.Now.ToString("yyyyMMddHHmmss");
            // These placeholders are always overwritten in both branches; SourceDir ends up
            // holding the copied file's path, not a folder.
            string SourceDir = "none";
            string SourceFilename = "none";
            // For example functionmode "Banner" in horizontal mode gives BasePath\LCD\BannerH\.
            string TargetDir = BasePath + "\\LCD\\" + functionmode;

            //Current is horizontal
            if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
            {
                // The copy is named by the 14-digit timestamp plus the last four characters of
                // tempfilename, e.g. ".png"; two adds in the same second share a name and
                // File.Copy overwrites the first.
                TargetDir += "H\\";
                //Copy image to upload directory
                SourceDir = TargetDir + SubFolderName + tempfilename.Substring(tempfilename.Length - 4);
                File.Copy(tempfilename, SourceDir, true);

                // The encoded video sits in a Video subfolder under the same name with an .mp4
                // extension; an existing file of that name is deleted first.
                SourceFilename = TargetDir + "Video\\" + SubFolderName + ".mp4";
                if (File.Exists(SourceFilename))
                {
                    File.Delete(SourceFilename);
                }

                // The encoder runs hidden; Start returns without waiting, so the tile below is
                // added while the encode may still be running.
                System.Diagnostics.Process myProcess2 = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo myProcessInfo2 = new System.Diagnostics.ProcessStartInfo();
                myProcessInfo2.WindowStyle = ProcessWindowStyle.Hidden;
                // Quotes are added around the executable path so paths containing spaces still
                // start correctly.
                myProcessInfo2.FileName = @"""" + FFmpegPath + @"""";
                // Both types use the same options: overwrite output, drop audio and subtitle
                // streams, and encode H.264 baseline in yuvj420p; any other type leaves Arguments
                // empty.
                switch (type)
                {
                    case "Image":
                        myProcessInfo2.Arguments = "-hide_banner -y -i \"" + SourceDir + "\" -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + SourceFilename + "\"";
                        break;
                    case "Gif":
                        myProcessInfo2.Arguments = "-hide_banner -y -i \"" + SourceDir + "\"  -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + SourceFilename + "\"";
                        break;
                }

                myProcess2.StartInfo = myProcessInfo2;
                myProcess2.Start();

                // Clears the horizontal preview so the new tile's content is shown without the
                // previous animation underneath.
                LCD_previewH.Source = null;
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;


                switch (type)
                {
                    case "Image":
                        // A functionmode other than "Image" or "Banner" adds no tile, though the
                        // file is still copied and encoded.
                        switch (functionmode)
                        {
                            case "Image":
                                if (bReplaceOldest)
                                {
                                    // Index 7 is the slot handed to Button_ProfileDelete_Click
                                    // together with its FilePath before the new tile is appended.
                                    int DeleteIndex = 7;
                                    Button_ProfileDelete_Click("Image", "H", DeleteIndex, ((UserControl_ImageVideoH)WrapPanelImgH.Children[DeleteIndex]).FilePath);
                                }

                                // The new tile's index is the current child count, i.e. its
                                // position once added; still images are tagged "BMP" whatever
                                // their actual extension.
                                UserControl_ImageVideoH ImgVideoH = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "BMP", SourceDir);
                                WrapPanelImgH.Children.Add(ImgVideoH);
                                ((UserControl_ImageVideoH)WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1]).rdbFrame.IsChecked = true;
                                break;
                            case "Banner":
                                if (bReplaceOldest)
                                {
                                    int DeleteIndex = 7;
                                    Button_ProfileDelete_Click("Banner", "H", DeleteIndex, ((UserControl_ImageVideoH)WrapPanelBannerH.Children[DeleteIndex]).FilePath);
                                }
                                ImgVideoH = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "BMP", SourceDir);
                                // Count is read before Add, so it equals the new tile's index:
                                // index 6 starts a row of six and gets no left margin, index 7
                                // gets 15.
                                if (WrapPanelBannerH.Children.Count % 6 != 0)
                                {
                                    ImgVideoH.Margin = new Thickness(15, 0, 0, 0);
                                }
                                WrapPanelBannerH.Children.Add(ImgVideoH);
                                ((UserControl_ImageVideoH)WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1]).rdbFrame.IsChecked = true;
                                break;
                        }
                        break;
                    case "Gif":
                        switch (functionmode)
                        {
                            case "Image":
                                if (bReplaceOldest)
                                {
                                    int DeleteIndex = 7;
                                    Button_ProfileDelete_Click("Image", "H", DeleteIndex, ((UserControl_ImageVideoH)WrapPanelImgH.Children[DeleteIndex]).FilePath);
                                }
                                // GIF files keep the "GIF" tag so ShowUserImage later animates
                                // them instead of showing a still.
                                UserControl_ImageVideoH ImgVideoH = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "GIF", SourceDir);
                                WrapPanelImgH.Children.Add(ImgVideoH);
                                ((UserControl_ImageVideoH)WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1]).rdbFrame.IsChecked = true;
                                break;
                            case "Banner":
                                if (bReplaceOldest)
                                {
                                    int DeleteIndex = 7;
                                    Button_ProfileDelete_Click("Banner", "H", DeleteIndex, ((UserControl_ImageVideoH)WrapPanelBannerH.Children[DeleteIndex]).FilePath);
                                }
                                ImgVideoH = new UserControl_ImageVideoH(WrapPanelBannerH.Children.Count, "Banner", false, false, "GIF", SourceDir);
                                if (WrapPanelBannerH.Children.Count % 6 != 0)
                                {
                                    ImgVideoH.Margin = new Thickness(15, 0, 0, 0);
                                }
                                WrapPanelBannerH.Children.Add(ImgVideoH);
                                ((UserControl_ImageVideoH)WrapPanelBannerH.Children[WrapPanelBannerH.Children.Count - 1]).rdbFrame.IsChecked = true;
                                break;
                        }
                        break;
                }
            }
            //Current is vertical
            else
            {
                // Vertical branch mirrors the horizontal one, using the V folder, the V wrap
                // panels and the portrait canvas.
                TargetDir += "V\\";
                //Copy image to upload directory
                SourceDir = TargetDir + SubFolderName + tempfilename.Substring(tempfilename.Length - 4);
                File.Copy(tempfilename, SourceDir, true);

                SourceFilename = TargetDir + "Video\\" + SubFolderName + ".mp4";
                if (File.Exists(SourceFilename))
                {
                    File.Delete(SourceFilename);
                }

                System.Diagnostics.Process myProcess2 = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo myProcessInfo2 = new System.Diagnostics.ProcessStartInfo();
                myProcessInfo2.WindowStyle = ProcessWindowStyle.Hidden;
                myProcessInfo2.FileName = @"""" + FFmpegPath + @"""";
                switch (type)
                {
                    case "Image":
                        myProcessInfo2.Arguments = "-hide_banner -y -i \"" + SourceDir + "\" -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + SourceFilename + "\"";
                        break;
                    case "Gif":
                        myProcessInfo2.Arguments = "-hide_banner -y -i \"" + SourceDir + "\"  -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + SourceFilename + "\"";
                        break;
                }

                myProcess2.StartInfo = myProcessInfo2;
                myProcess2.Start();

                LCD_previewV.Source = null;
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                Canvas_CGIFParseV.Background = Brushes.Transparent;

                switch (type)
                {
                    case "Image":
                        switch (functionmode)
                        {
                            case "Image":
                                if (bReplaceOldest)
                                {
                                    int DeleteIndex = 7;
                                    Button_ProfileDelete_Click("Image", "V", DeleteIndex, ((UserControl_ImageVideoV)WrapPanelImgV.Children[DeleteIndex]).FilePath);
                                }
                                UserControl_ImageVideoV ImgVideoV = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", SourceDir);
                                WrapPanelImgV.Children.Add(ImgVideoV);
                                ((UserControl_ImageVideoV)WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1]).rdbFrame.IsChecked = true;
                                break;
                            case "Banner":
                                if (bReplaceOldest)
                                {
                                    int DeleteIndex = 7;
                                    Button_ProfileDelete_Click("Banner", "V", DeleteIndex, ((UserControl_ImageVideoV)WrapPanelBannerV.Children[DeleteIndex]).FilePath);
                                }
                                ImgVideoV = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "BMP", SourceDir);
                                if (WrapPanelBannerV.Children.Count % 6 != 0)
                                {
                                    // Vertical banner tiles use a wider 38-unit gap between tiles
                                    // in a row of six.
                                    ImgVideoV.Margin = new Thickness(38, 0, 0, 0);
                                }
                                WrapPanelBannerV.Children.Add(ImgVideoV);
                                ((UserControl_ImageVideoV)WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1]).rdbFrame.IsChecked = true;
                                break;
                        }
                        break;
                    case "Gif":
                        switch (functionmode)
                        {
                            case "Image":
                                if (bReplaceOldest)
                                {
                                    int DeleteIndex = 7;
                                    Button_ProfileDelete_Click("Image", "V", DeleteIndex, ((UserControl_ImageVideoV)WrapPanelImgV.Children[DeleteIndex]).FilePath);
                                }
                                UserControl_ImageVideoV ImgVideoV = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", SourceDir);
                                WrapPanelImgV.Children.Add(ImgVideoV);
                                ((UserControl_ImageVideoV)WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1]).rdbFrame.IsChecked = true;
                                break;
                            case "Banner":
                                if (bReplaceOldest)
                                {
                                    int DeleteIndex = 7;
                                    Button_ProfileDelete_Click("Banner", "V", DeleteIndex, ((UserControl_ImageVideoV)WrapPanelBannerV.Children[DeleteIndex]).FilePath);
                                }
                                ImgVideoV = new UserControl_ImageVideoV(WrapPanelBannerV.Children.Count, "Banner", false, false, "GIF", SourceDir);
                                if (WrapPanelBannerV.Children.Count % 6 != 0)
                                {
                                    ImgVideoV.Margin = new Thickness(38, 0, 0, 0);
                                }
                                WrapPanelBannerV.Children.Add(ImgVideoV);
                                ((UserControl_ImageVideoV)WrapPanelBannerV.Children[WrapPanelBannerV.Children.Count - 1]).rdbFrame.IsChecked = true;
                                break;
                        }
                        break;
                }
            }

            // Resets the replace flag so the index-7 removal applies to this one add only.
            bReplaceOldest = false;
        }

        /// <summary>
        /// Adds an MP4 tile for filename to the Image list of the current orientation without
        /// copying or encoding it; only type "Video" adds anything, but bReplaceOldest is reset in
        /// every case.
        /// </summary>
        public void AddVideoToUI(string type, string filename)
        {
            // Stays 0 unless bReplaceOldest asks for the tile at index 7 to be removed first.
            int DeleteIndex = 0;
            if (Panel_DirectionSetting.CurrentDirection == 1 || Panel_DirectionSetting.CurrentDirection == 3)
            {
                if(type == "Video")
                {
                    // Stops and clears the horizontal GIF canvas before the new video tile is
                    // selected.
                    _CGIFParseH.Stop();
                    Canvas_CGIFParseH.Children.Clear();
                    Canvas_CGIFParseH.Background = Brushes.Transparent;
                    if (bReplaceOldest)
                    {
                        DeleteIndex = 7;
                        Button_ProfileDelete_Click("Image", "H", DeleteIndex, ((UserControl_ImageVideoH)WrapPanelImgH.Children[DeleteIndex]).FilePath);
                    }

                    // The tile is tagged "MP4" so ShowUserImage plays it in LCD_Video.
                    UserControl_ImageVideoH ImgVideoH = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "MP4", filename);
                    WrapPanelImgH.Children.Add(ImgVideoH);
                    ((UserControl_ImageVideoH)WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1]).rdbFrame.IsChecked = true;
                }
               
            }
            else
            {
                if (type == "Video")
                {
                    // Vertical path: same steps on the portrait canvas and the V image list.
                    _CGIFParseV.Stop();
                    Canvas_CGIFParseV.Children.Clear();
                    Canvas_CGIFParseV.Background = Brushes.Transparent;
                    if (bReplaceOldest)
                    {
                        DeleteIndex = 7;
                        Button_ProfileDelete_Click("Image", "V", DeleteIndex, ((UserControl_ImageVideoV)WrapPanelImgV.Children[DeleteIndex]).FilePath);
                    }

                    UserControl_ImageVideoV ImgVideoV = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "MP4", filename);
                    WrapPanelImgV.Children.Add(ImgVideoV);
                    ((UserControl_ImageVideoV)WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1]).rdbFrame.IsChecked = true;
                }
                
            }

            // Clears the replace flag even when type was not "Video".
            bReplaceOldest = false;
        }


        /// <summary>
        /// Moves the custom Border_Caret to the text box's caret: GetRectFromCharacterIndex gives
        /// the caret rectangle inside the box, and the box's origin in CanvasMain is added to place
        /// the border.
        /// </summary>
        private void ChangeCaretPos(TextBox TextBoxBuffer)
        {
            Rect_Caret = TextBoxBuffer.GetRectFromCharacterIndex(TextBoxBuffer.CaretIndex);
            // An unavailable caret rectangle comes back with infinite coordinates (Rect.Empty), in
            // which case the border is left untouched.
            if (!double.IsInfinity(Rect_Caret.X) && (!double.IsInfinity(Rect_Caret.Y)))
            {
                if (GetTextBoxFocus && Border_Caret.Visibility != Visibility.Visible)
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }
                // Bounds are always checked against tbxBannerText's Width and Height, and the
                // caret is hidden when it falls outside them; inside them it is shown even without
                // focus.
                if (Rect_Caret.X < 0 || Rect_Caret.Y < 0)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
                else if (Rect_Caret.X > tbxBannerText.Width || Rect_Caret.Y > tbxBannerText.Height)
                {
                    Border_Caret.Visibility = Visibility.Collapsed;
                }
                else
                {
                    Border_Caret.Visibility = Visibility.Visible;
                }

                Point_Caret = TextBoxBuffer.TranslatePoint(new Point(0, 0), CanvasMain);
                // Shrinks the caret by 8 and moves it down 4, trimming 4 from each end; a 30-high
                // character rectangle gives a 22-high caret starting 4 below its top.
                Border_Caret.Height = Rect_Caret.Height - 8;
                Border_Caret.Margin = new Thickness(Point_Caret.X + Rect_Caret.X, Point_Caret.Y + Rect_Caret.Y + 4, 0, 0);
            }
        }

        /// <summary>
        /// Marking the right-button release handled stops it from reaching the text box, so the box
        /// doesn't respond to it.
        /// </summary>
        private void TbxBannerText_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Blocks paste, copy and cut, including their keyboard shortcuts, because those go through
        /// the same routed commands.
        /// </summary>
        private void TbxBannerText_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste || e.Command == ApplicationCommands.Copy || e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// GetTextBoxFocus lets ChangeCaretPos show the caret while the box has focus.
        /// </summary>
        private void TbxBannerText_GotFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = true;
        }

        /// <summary>
        /// Losing focus hides the custom caret at once; it stays hidden until the next selection
        /// change repositions it.
        /// </summary>
        private void TbxBannerText_LostFocus(object sender, RoutedEventArgs e)
        {
            GetTextBoxFocus = false;
            Border_Caret.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Caret moves change the selection start, so this keeps the custom caret in step with
        /// typing and clicking.
        /// </summary>
        private void TbxBannerText_SelectionChanged(object sender, RoutedEventArgs e)
        {
            ChangeCaretPos(sender as TextBox);
        }
    }
}
