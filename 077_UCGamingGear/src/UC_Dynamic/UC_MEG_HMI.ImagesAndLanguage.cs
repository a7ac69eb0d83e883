/*
 * Manages the vertical LCD preview area of the HMI control: it lays out the preview for the chosen
 * orientation, imports images and GIFs into a tile list while an external ffmpeg process converts
 * them to video, deletes tiles together with their files, and drives the language and network
 * pop-up. Imported files are stored under BasePath\LCD\<mode>H or V with a 14-digit timestamp
 * name, and each converted clip sits in a Video subfolder under the same stamp.
 * Button_ProfileDelete_Click depends on that naming to find the companion .avi. Tiles in
 * WrapPanelImgV carry an Index that must equal their position, so removals go through
 * Button_ProfileDelete_Click, which renumbers the later tiles.
 * Panel_DirectionSetting.CurrentDirection picks the branch in each method, and only values other
 * than 1 and 3 add tiles.
 */
using CS_CommonAPI;
using CS_CommonAPI.Component_Communicate;
using Microsoft.Win32;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UC_Gaming_Gear;

namespace UC_Dynamic
{
    public partial class UC_MEG_HMI : UserControl
    {
        public void Direction_Close()
        {
            // The picker canvas is hidden first, so the layout below is applied while it is no
            // longer on screen.
            Canvas_Direction.Visibility = Visibility.Hidden;

            // Every case except 3 sets the same background and the same margin (295,867). They
            // differ only in LCD_Video size: 0 gets 460 wide by 276 high, and every other value
            // gets 276 by 460. Case 3 leaves the previous layout untouched.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 2:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/img_HMI_hwmonitor_other02_v.png"));
                    LCD_previewV.Margin = new Thickness(295, 867, 0, 0);
                    Canvas_CGIFParseV.Margin = new Thickness(295, 867, 0, 0);
                    LCD_Video.Width = 276;
                    LCD_Video.Height = 460;
                    LCD_Video.Margin = new Thickness(295, 867, 0, 0);
                    break;
                case 3:
                    break;
                case 0:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/img_HMI_hwmonitor_other02_v.png"));
                    LCD_previewV.Margin = new Thickness(295, 867, 0, 0);
                    Canvas_CGIFParseV.Margin = new Thickness(295, 867, 0, 0);
                    LCD_Video.Width = 460;
                    LCD_Video.Height = 276;
                    LCD_Video.Margin = new Thickness(295, 867, 0, 0);
                    break;
                default:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/img_HMI_hwmonitor_other02_v.png"));
                    LCD_previewV.Margin = new Thickness(295, 867, 0, 0);
                    Canvas_CGIFParseV.Margin = new Thickness(295, 867, 0, 0);
                    LCD_Video.Width = 276;
                    LCD_Video.Height = 460;
                    LCD_Video.Margin = new Thickness(295, 867, 0, 0);
                    break;
            }

            // This second switch controls visibility only. Direction 1 still received the default
            // layout above, but here its image and GIF previews are collapsed, as are those of 3.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    LCD_previewV.Visibility = Visibility.Collapsed;
                    Canvas_CGIFParseV.Visibility = Visibility.Collapsed;
                    break;
                default:
                    LCD_previewV.Visibility = Visibility.Visible;
                    Canvas_CGIFParseV.Visibility = Visibility.Visible;
                    break;
            }

            // When the direction was saved, the selection state is reset and the preview returns
            // to the default GIF.
            if (Panel_DirectionSetting.bSave)
            {
                // The counters restart at 1. The second tile's radio button is then unchecked and
                // rechecked, so WPF raises Checked again even if that tile was already selected.
                CurrentGifIndex = 1;
                CurrentBannerIndex = 1;
                CurrentClockType = 1;

                (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;

                // The video is stopped, closed and collapsed, so only the GIF canvas shows
                // afterwards.
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Collapsed;

                // The old parser is stopped and replaced by a new instance rather than reused. The
                // canvas is cleared first so no frames from the old parser remain.
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                _CGIFParseV = new CGIFParse();
                // The default GIF is read from a fixed folder under the 32-bit Program Files
                // directory, not from BasePath.
                _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\PELRAVEL\\PELRAVEL Center\\M-VISION DASHBOARD\\Images\\Gif\\Image", "coreliquid_s_defaultgif_v_02.gif"), Canvas_CGIFParseV, false, true, 10);
                _CGIFParseV.Start();
            }
        }

        public void AddImageToUI(string type, string tempfilename, string functionmode)
        {
            // The 14-digit stamp names both the copied file and its video so they can be paired
            // later. Two imports within the same second reuse the name, and File.Copy overwrites
            // the earlier file.
            string TimeToString = DateTime.Now.ToString("yyyyMMddHHmmss");

            // For example, functionmode "Image" yields BasePath\LCD\Image, which later becomes
            // ...\LCD\ImageH\ or ...\LCD\ImageV\.
            string targetfolderpath = BasePath + "\\LCD\\" + functionmode;
            string targetfilepath_image = "";
            string targetfilepath_video = "";

            int NewFileIndexPos = 0;

            // A single Process is started and not waited on, so ffmpeg runs while the method goes
            // on to update the UI.
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();

            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // The path is wrapped in quotes so that spaces in FFmpegPath survive as one argument.
            startInfo.FileName = "\"" + FFmpegPath + "\"";

            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:

                    targetfolderpath += "H\\";
                    // The last four characters are taken as the extension: "pic.png" gives ".png",
                    // making a name of stamp plus ".png". A source name shorter than four
                    // characters makes Substring throw.
                    targetfilepath_image = targetfolderpath + TimeToString + tempfilename.Substring(tempfilename.Length - 4);

                    File.Copy(tempfilename, targetfilepath_image, true);

                    // functionmode picks the container: Image gives .avi and Banner gives .mp4,
                    // both in the Video subfolder. Any other mode leaves the video path empty.
                    switch (functionmode)
                    {
                        case "Image":
                            targetfilepath_video = targetfolderpath + @"Video\" + TimeToString + ".avi";
                            break;
                        case "Banner":
                            targetfilepath_video = targetfolderpath + @"Video\" + TimeToString + ".mp4";
                            break;
                    }

                    // Any existing output is deleted first because the still-image arguments lack
                    // -y, and ffmpeg would otherwise wait for an overwrite answer in a hidden
                    // window.
                    if (File.Exists(targetfilepath_video)) File.Delete(targetfilepath_video);

                    switch (type)
                    {
                        case "Image":
                            // A still image is encoded with libx264 to yuv420p, with output rate
                            // options -r 1/5 and an fps=25 filter.
                            startInfo.Arguments = "-i \"" + targetfilepath_image + "\" -c:v libx264 -r 1/5 -vf fps=25 -pix_fmt yuv420p \"" + targetfilepath_video + "\"";
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    // For GIFs, -y overwrites the output. The scale filter rounds
                                    // width and height down to even numbers (301x201 becomes
                                    // 300x200), which 4:2:0 chroma subsampling requires. The
                                    // stream is baseline profile, level 3, 64KB bitrate.
                                    startInfo.Arguments = "-hide_banner -y -i \"" + targetfilepath_image + "\" -movflags faststart -pix_fmt yuv420p -vf \"scale = trunc(iw / 2) * 2:trunc(ih / 2) * 2\" -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -c:a pcm_alaw -ac 1 -ar 8000 \"" + targetfilepath_video + "\"";
                                    break;
                                case "Banner":
                                    // The banner variant drops audio and subtitles and writes
                                    // yuvj420p into the .mp4.
                                    startInfo.Arguments = "-hide_banner -y -i \"" + targetfilepath_image + "\" -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + targetfilepath_video + "\"";
                                    break;
                            }
                            break;
                    }

                    process.StartInfo = startInfo;
                    // In the horizontal branch the ffmpeg job is the only result: no tile is added
                    // and the preview is left as it was.
                    process.Start();

                    break;
                default:
                    // The vertical branch repeats the same copy and encode steps under the V
                    // folder, then also resets the preview and adds a tile.
                    targetfolderpath += "V\\";
                    targetfilepath_image = targetfolderpath + TimeToString + tempfilename.Substring(tempfilename.Length - 4);

                    File.Copy(tempfilename, targetfilepath_image, true);

                    switch (functionmode)
                    {
                        case "Image":
                            targetfilepath_video = targetfolderpath + @"Video\" + TimeToString + ".avi";
                            break;
                        case "Banner":
                            targetfilepath_video = targetfolderpath + @"Video\" + TimeToString + ".mp4";
                            break;
                    }

                    if (File.Exists(targetfilepath_video)) File.Delete(targetfilepath_video);

                    switch (type)
                    {
                        case "Image":
                            startInfo.Arguments = "-i \"" + targetfilepath_image + "\" -c:v libx264 -r 1/5 -vf fps=25 -pix_fmt yuv420p \"" + targetfilepath_video + "\"";
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    startInfo.Arguments = "-hide_banner -y -i \"" + targetfilepath_image + "\" -movflags faststart -pix_fmt yuv420p -vf \"scale = trunc(iw / 2) * 2:trunc(ih / 2) * 2\" -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -c:a pcm_alaw -ac 1 -ar 8000 \"" + targetfilepath_video + "\"";
                                    break;
                                case "Banner":
                                    startInfo.Arguments = "-hide_banner -y -i \"" + targetfilepath_image + "\"  -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p \"" + targetfilepath_video + "\"";
                                    break;
                            }
                            break;
                    }

                    process.StartInfo = startInfo;
                    process.Start();
                    // The image preview, GIF animation and canvas background are cleared so that
                    // selecting the new tile draws from an empty surface.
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
                                    // With bReplaceOldest set, the tile at position 7 and its
                                    // files are deleted first. Later tiles shift down, and the new
                                    // one is appended at the end.
                                    if (bReplaceOldest)
                                    {
                                        NewFileIndexPos = 7;
                                        Button_ProfileDelete_Click("Image", "V", NewFileIndexPos, (WrapPanelImgV.Children[NewFileIndexPos] as UserControl_ImageVideoV).FilePath);
                                    }
                                    // The index passed is the current child count, which equals
                                    // the tile's position after Add, keeping Index aligned. "BMP"
                                    // marks stills here and "GIF" marks animations below.
                                    UserControl_ImageVideoV _SUserControl_ImageVideo = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", targetfilepath_image);
                                    // The last child is checked right after being added, so the
                                    // new tile becomes the selection.
                                    WrapPanelImgV.Children.Add(_SUserControl_ImageVideo);
                                    (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                                // Banner mode adds no tile in the vertical list.
                                case "Banner":
                                    break;
                            }
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    if (bReplaceOldest)
                                    {
                                        NewFileIndexPos = 7;
                                        Button_ProfileDelete_Click("Image", "V", NewFileIndexPos, (WrapPanelImgV.Children[NewFileIndexPos] as UserControl_ImageVideoV).FilePath);
                                    }
                                    UserControl_ImageVideoV _SUserControl_ImageVideo = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", targetfilepath_image);
                                    WrapPanelImgV.Children.Add(_SUserControl_ImageVideo);
                                    (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    break;
                            }
                            break;
                    }

                    break;
            }

            // The flag is cleared on every path, so a replace request applies to one import only.
            bReplaceOldest = false;
        }

        public void AddVideoToUI(string type, string filename)
        {
            // The file is used where it is: no copy or conversion happens here, and the tile is
            // tagged "AVI".
            int NewFileIndexPos = 0;

            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    break;
                default:
                    switch (type)
                    {
                        case "Video":
                            // The GIF preview is stopped and cleared before the tile is added, as
                            // in the image path.
                            _CGIFParseV.Stop();
                            Canvas_CGIFParseV.Children.Clear();
                            Canvas_CGIFParseV.Background = Brushes.Transparent;

                            if (bReplaceOldest)
                            {
                                // For videos the tile replaced is the one at position 10 rather
                                // than 7.
                                NewFileIndexPos = 10;
                                Button_ProfileDelete_Click("Image", "V", NewFileIndexPos, (WrapPanelImgV.Children[NewFileIndexPos] as UserControl_ImageVideoV).FilePath);
                            }

                            UserControl_ImageVideoV _SUserControl_ImageVideo = new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "AVI", filename);
                            WrapPanelImgV.Children.Add(_SUserControl_ImageVideo);
                            (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;

                            break;
                    }
                    break;
            }

            // Cleared even when the direction is 1 or 3 and nothing was added.
            bReplaceOldest = false;
        }

        public void BannerTextChangeFontFamily()
        {
            
        }

        public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
        {
            // Every preview surface is stopped and its source cleared before the list and files
            // are changed.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            LCD_previewV.Source = null;
            LCD_Video.Close();
            LCD_Video.Source = null;

            // IndexOf > -1 is a substring test, so any mode containing "Image" and any direction
            // containing "V" qualify.
            if (_functionmode.IndexOf("Image") > -1)
            {
                if (_direction.IndexOf("V") > -1)
                {
                    // The tile's button is unhooked, each later tile's Index drops by one, and
                    // then the tile is removed. Deleting position 2 of 5, for example, turns tiles
                    // 3 and 4 into 2 and 3. The empty catch skips the list change on a bad index
                    // or non-tile child, but the file deletion below still runs.
                    try
                    {
                        (WrapPanelImgV.Children[_listindex] as UserControl_ImageVideoV).btnDelete.UnHook();

                        for (int i = _listindex + 1; i < WrapPanelImgV.Children.Count; i++)
                            (WrapPanelImgV.Children[i] as UserControl_ImageVideoV).Index--;

                        WrapPanelImgV.Children.RemoveAt(_listindex);
                    }
                    catch { }
                }
            }

            // File removal is independent of the list. If the main file is missing, the companion
            // video is not touched either.
            if (File.Exists(_filename))
            {
                // For ...\ImageV\ + 14-digit stamp + ".png", the last 18 characters are stamp plus
                // extension and the folder is everything before them. The 15 characters taken are
                // the stamp plus ".", so temp becomes ...\ImageV\Video\<stamp>.avi. Only an .avi
                // companion is matched.
                string folder = _filename.Substring(0, _filename.Length - 18);
                string filename = _filename.Substring(_filename.Length - 18, 15);
                string temp = folder + @"Video\" + filename + "avi";
                if (File.Exists(temp)) File.Delete(temp);
                File.Delete(_filename);
            }
        }

        private void bt_G_Key_Message_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The result is also kept in the bGetNetworkStatus field.
            bGetNetworkStatus = GetNetworkStatus();

            if (bGetNetworkStatus)
            {
                // The download command is sent on a thread-pool task. UserControl_Loaded then runs
                // at once, without waiting for the send to finish.
                Task.Factory.StartNew(() =>
                {
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DownloadImage);
                });

                UserControl_Loaded(null, null);
            }
            else
            {
                // Each failed attempt appends one more dot, so repeated clicks show visible
                // change.
                MEG_HMI_StartConfirmTheNetwork.Text = MEG_HMI_StartConfirmTheNetwork.Text + ".";
            }
        }

        private void Button_Language_Update_Click(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_LanguageAlarm.Visibility = Visibility.Collapsed;
            bLanguage_Update = true;

            // The tile list is emptied before the language reload.
            WrapPanelImgV.Children.Clear();

            // The 13 combo positions map to Windows locale identifiers kept as strings. This table
            // must stay aligned with the reverse table in Button_Language_Click. An out-of-range
            // index, including -1, falls back to 1033, the same value as position 2.
            string LCID = "1033";
            switch (cmbLanguageFamily.SelectedIndex)
            {
                case 0:
                    LCID = "1028";
                    break;
                case 1:
                    LCID = "1031";
                    break;
                case 2:
                    LCID = "1033";
                    break;
                case 3:
                    LCID = "1036";
                    break;
                case 4:
                    LCID = "1040";
                    break;
                case 5:
                    LCID = "1041";
                    break;
                case 6:
                    LCID = "1042";
                    break;
                case 7:
                    LCID = "1045";
                    break;
                case 8:
                    LCID = "1049";
                    break;
                case 9:
                    LCID = "1055";
                    break;
                case 10:
                    LCID = "2052";
                    break;
                case 11:
                    LCID = "2070";
                    break;
                case 12:
                    LCID = "3082";
                    break;
                default:
                    LCID = "1033";
                    break;
            }

            // The description grid is shown again only when its Tag reads "1".
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }

            // The main window is reset (canvas cleared, pop-up hidden, DeviceType set to Error)
            // before B922_Update receives the chosen identifier.
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            DataCenter._MainWindow.B922_Update(LCID);

            // The registry value is set to 0 after the update call returns.
            SetRegInt(MEG_HMI_Path, "TouchPELRAVELCenter", 0);
        }

        private void Button_Reconnect_Click(object sender, RoutedEventArgs e)
        {
            // The network is checked again on each click, and the same visibility toggle as in
            // Button_Language_Click is applied. Online shows the language picker; offline shows
            // the reconnect prompt.
            bGetNetworkStatus = GetNetworkStatus();

            if (bGetNetworkStatus)
            {
                cmbLanguageFamily.Visibility = Visibility.Visible;
                sMEG_HMI_Language.Visibility = Visibility.Visible;
                Button_Language_Update.Visibility = Visibility.Visible;
                sMEG_HMI_ConfirmTheNetwork.Visibility = Visibility.Collapsed;
                Button_Reconnect.Visibility = Visibility.Collapsed;
            }
            else
            {
                cmbLanguageFamily.Visibility = Visibility.Collapsed;
                sMEG_HMI_Language.Visibility = Visibility.Collapsed;
                Button_Language_Update.Visibility = Visibility.Collapsed;
                sMEG_HMI_ConfirmTheNetwork.Visibility = Visibility.Visible;
                Button_Reconnect.Visibility = Visibility.Visible;
            }
        }

        private void Button_Language_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Only the pop-up is hidden. bLanguage_Update and the current selection are left
            // unchanged.
            Canvas_POPWindow_LanguageAlarm.Visibility = Visibility.Collapsed;
        }

        private void Button_Language_Click(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_LanguageAlarm.Visibility = Visibility.Visible;
            // The pop-up is shown before the network check, so it appears in either state with the
            // matching controls.
            bGetNetworkStatus = GetNetworkStatus();

            if (bGetNetworkStatus)
            {
                cmbLanguageFamily.Visibility = Visibility.Visible;
                sMEG_HMI_Language.Visibility = Visibility.Visible;
                Button_Language_Update.Visibility = Visibility.Visible;
                sMEG_HMI_ConfirmTheNetwork.Visibility = Visibility.Collapsed;
                Button_Reconnect.Visibility = Visibility.Collapsed;

                // The stored identifier is turned into a string to match the case labels. Any
                // unknown value selects position 2, the same as 1033.
                string LCID = GetRegInt(MEG_HMI_Path, "LCID").ToString();

                // Any exception raised while setting SelectedIndex is swallowed.
                try
                {
                    switch (LCID)
                    {
                        case "1028":
                            cmbLanguageFamily.SelectedIndex = 0;
                            break;
                        case "1031":
                            cmbLanguageFamily.SelectedIndex = 1;
                            break;
                        case "1033":
                            cmbLanguageFamily.SelectedIndex = 2;
                            break;
                        case "1036":
                            cmbLanguageFamily.SelectedIndex = 3;
                            break;
                        case "1040":
                            cmbLanguageFamily.SelectedIndex = 4;
                            break;
                        case "1041":
                            cmbLanguageFamily.SelectedIndex = 5;
                            break;
                        case "1042":
                            cmbLanguageFamily.SelectedIndex = 6;
                            break;
                        case "1045":
                            cmbLanguageFamily.SelectedIndex = 7;
                            break;
                        case "1049":
                            cmbLanguageFamily.SelectedIndex = 8;
                            break;
                        case "1055":
                            cmbLanguageFamily.SelectedIndex = 9;
                            break;
                        case "2052":
                            cmbLanguageFamily.SelectedIndex = 10;
                            break;
                        case "2070":
                            cmbLanguageFamily.SelectedIndex = 11;
                            break;
                        case "3082":
                            cmbLanguageFamily.SelectedIndex = 12;
                            break;
                        default:
                            cmbLanguageFamily.SelectedIndex = 2;
                            break;
                    }
                }
                catch { }
            }
            else
            {
                // Offline, the language controls are hidden and the reconnect prompt is shown
                // instead.
                cmbLanguageFamily.Visibility = Visibility.Collapsed;
                sMEG_HMI_Language.Visibility = Visibility.Collapsed;
                Button_Language_Update.Visibility = Visibility.Collapsed;
                sMEG_HMI_ConfirmTheNetwork.Visibility = Visibility.Visible;
                Button_Reconnect.Visibility = Visibility.Visible;
            }
        }

        private static bool CopyDirectory(string SourcePath, string DestinationPath, bool overwriteexisting)
        {
            bool ret = true;
            try
            {
                // A trailing backslash is ensured on both paths so names can be appended directly.
                SourcePath = SourcePath.EndsWith(@"\") ? SourcePath : SourcePath + @"\";
                DestinationPath = DestinationPath.EndsWith(@"\") ? DestinationPath : DestinationPath + @"\";

                // A missing source folder returns true with nothing copied.
                if (Directory.Exists(SourcePath))
                {
                    if (Directory.Exists(DestinationPath) == false)
                        Directory.CreateDirectory(DestinationPath);

                    foreach (string fls in Directory.GetFiles(SourcePath))
                    {
                        FileInfo flinfo = new FileInfo(fls);
                        // With overwriteexisting false, an existing target file throws. The catch
                        // then returns false, and files already copied stay in place.
                        flinfo.CopyTo(DestinationPath + flinfo.Name, overwriteexisting);
                    }
                    // Each subfolder is copied recursively. A failed subfolder sets the result to
                    // false, but its siblings are still copied. An exception at this level stops
                    // the remaining items.
                    foreach (string drs in Directory.GetDirectories(SourcePath))
                    {
                        DirectoryInfo drinfo = new DirectoryInfo(drs);
                        if (CopyDirectory(drs, DestinationPath + drinfo.Name, overwriteexisting) == false)
                            ret = false;
                    }
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        internal static bool GetNetworkStatus()
        {
            // InternetGetConnectedState fills i with connection flags, which are discarded. Only
            // its boolean result is returned.
            uint i = 0U;
            bool flag = InternetGetConnectedState(ref i, 0U);
            return flag;
        }

        private void CmbLanguageFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
