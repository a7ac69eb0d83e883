/*
 * Manages the vertical media list of the LCD preview control, the language switch dialog and a few
 * small helpers. An imported image or GIF is copied into an LCD folder under a timestamp name. It
 * is handed to an external FFmpeg process for conversion and added as an entry in WrapPanelImgV.
 * Deleting an entry renumbers the later entries and removes its files.
 * Panel_DirectionSetting.CurrentDirection picks the layout and the H or V folder: 1 and 3 hide the
 * vertical previews. Both add methods read and then clear the shared bReplaceOldest flag, and a
 * chosen language is mapped to an LCID and passed to a worker thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CS_CommonAPI;

namespace UC_Gaming_Gear
{
    public partial class UC_MEG_HMI : UserControl
    {
        /// <summary>
        /// Hides the direction canvas and applies the preview layout for the current direction. If
        /// bSave is set, it also resets the media selection to its defaults and restarts the
        /// default GIF.
        /// </summary>
        public void Direction_Close()
        {
            Canvas_Direction.Visibility = Visibility.Hidden;

            // Case 0 sizes the video area 460x276, while case 2 and every other value except 3 use
            // 276x460. All of these share the same background and the 295,867 offset; case 3
            // leaves the layout untouched.
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 0:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/img_HMI_hwmonitor_other02_v.png"));
                    LCD_previewV.Margin = new Thickness(295, 867, 0, 0);
                    Canvas_CGIFParseV.Margin = new Thickness(295, 867, 0, 0);
                    LCD_Video.Width = 460;
                    LCD_Video.Height = 276;
                    LCD_Video.Margin = new Thickness(295, 867, 0, 0);
                    break;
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
                default:
                    bg.Source = new BitmapImage(new Uri("pack://application:,,,/UC_Gaming Gear;Component/Images/img_HMI_hwmonitor_other02_v.png"));
                    LCD_previewV.Margin = new Thickness(295, 867, 0, 0);
                    Canvas_CGIFParseV.Margin = new Thickness(295, 867, 0, 0);
                    LCD_Video.Width = 276;
                    LCD_Video.Height = 460;
                    LCD_Video.Margin = new Thickness(295, 867, 0, 0);
                    break;
            }

            // This is a separate switch because direction 1 falls into the default case above and
            // gets the vertical layout values, yet its vertical previews are collapsed here.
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

            if (Panel_DirectionSetting.bSave == true)
            {
                // Resets the three indices to 1. It then unchecks and rechecks the second list
                // entry's frame, so its Checked handler runs even when that entry was already
                // selected; WPF raises Checked only when the state changes.
                this.CurrentGifIndex = 1;
                this.CurrentBannerIndex = 1;
                this.CurrentClockType = 1;
                (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = false;
                (WrapPanelImgV.Children[1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;

                // Stop and Close release the current video before it is collapsed, leaving only
                // the GIF canvas visible.
                LCD_Video.Stop();
                LCD_Video.Close();
                LCD_Video.Visibility = Visibility.Collapsed;

                // The old parser is stopped and its canvas cleared before a fresh CGIFParse is
                // built, so no frames from the previous animation remain. The default GIF comes
                // from a fixed folder under the 32-bit Program Files path.
                _CGIFParseV.Stop();
                Canvas_CGIFParseV.Children.Clear();
                _CGIFParseV = new CGIFParse();
                _CGIFParseV.SetGIFAnimation(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\MSI\PELRAVEL Center\M-VISION DASHBOARD\Images\Gif\Image", @"coreliquid_s_defaultgif_v_02.gif"), Canvas_CGIFParseV, false, true, 10);
                _CGIFParseV.Start();
            }
        }

        /// <summary>
        /// type is "Image" or "Gif", and functionmode is "Image" or "Banner". Together they choose
        /// the FFmpeg command and the output container; the direction chooses the H or V folder.
        /// </summary>
        public void AddImageToUI(string type, string tempfilename, string functionmode)
        {
            int index = 0;
            // The 14-digit timestamp becomes the stored file name, and Button_ProfileDelete_Click
            // depends on that fixed length to find the matching video. Two imports in the same
            // second get the same name, and the overwrite flag on File.Copy lets the second
            // replace the first.
            string strFilename = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            // Grows into BasePath\LCD\<functionmode>H\ or ...V\, for example BasePath\LCD\ImageV\
            // for a vertical image.
            string TempFile = BasePath + @"\LCD\" + functionmode;
            string Imagefilename = "";
            string Videofilename = "";
            Process P = new Process();
            ProcessStartInfo info = new ProcessStartInfo();
            info.WindowStyle = ProcessWindowStyle.Hidden;

            // The executable path is wrapped in quotes so a path containing spaces reaches the
            // process as one argument.
            info.FileName = @"""" + FFmpegPath + @"""";
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    TempFile = TempFile + @"H\";
                    // The last four characters keep the extension with its dot, so "photo.png"
                    // gives ".png" and the copy is named <timestamp>.png.
                    Imagefilename = TempFile + strFilename + tempfilename.Substring(tempfilename.Length - 4);
                    File.Copy(tempfilename, Imagefilename, true);
                    switch (functionmode)
                    {
                        // Image mode writes <timestamp>.avi and Banner mode writes <timestamp>.mp4
                        // in the Video subfolder. Any other mode leaves Videofilename empty, and
                        // File.Exists("") is false.
                        case "Image": Videofilename = TempFile + @"Video\" + strFilename + ".avi"; break;
                        case "Banner": Videofilename = TempFile + @"Video\" + strFilename + ".mp4"; break;
                    }
                    // Any older output is deleted first because the still-image command has no -y,
                    // and FFmpeg would otherwise stop to ask about overwriting.
                    if (File.Exists(Videofilename)) { File.Delete(Videofilename); }
                    switch (type)
                    {
                        case "Image":
                            // A still image is encoded with libx264 into yuv420p video.
                            info.Arguments = @"-i """ + Imagefilename + @""" -c:v libx264 -r 1/5 -vf fps=25 -pix_fmt yuv420p """ + Videofilename + @"""";
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    // The scale filter rounds width and height down to even
                                    // numbers, for example 101x75 becomes 100x74, because yuv420p
                                    // needs even dimensions. The baseline profile, level 3 and
                                    // 64KB bitrate keep the stream simple.
                                    info.Arguments = @"-hide_banner -y -i """ + Imagefilename + @""" -movflags faststart -pix_fmt yuv420p -vf ""scale = trunc(iw / 2) * 2:trunc(ih / 2) * 2"" -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -c:a pcm_alaw -ac 1 -ar 8000 """ + Videofilename + @"""";
                                    break;
                                case "Banner":
                                    // Banner GIFs drop audio (-an) and subtitles (-sn) and use
                                    // full-range yuvj420p.
                                    info.Arguments = @"-hide_banner -y -i """ + Imagefilename + @"""" + @" -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p """ + Videofilename + @"""";
                                    break;
                            }
                            break;
                    }
                    P.StartInfo = info;
                    // Start returns at once and the process is never waited on. The conversion
                    // keeps running in the background, and the horizontal branch does nothing
                    // more.
                    P.Start();
                    break;
                // Any direction other than 1 and 3 also updates the vertical list once the
                // conversion has started.
                default:
                    TempFile = TempFile + @"V\";
                    Imagefilename = TempFile + strFilename + tempfilename.Substring(tempfilename.Length - 4);
                    File.Copy(tempfilename, Imagefilename, true);
                    switch (functionmode)
                    {
                        case "Image": Videofilename = TempFile + @"Video\" + strFilename + ".avi"; break;
                        case "Banner": Videofilename = TempFile + @"Video\" + strFilename + ".mp4"; break;
                    }
                    if (File.Exists(Videofilename)) { File.Delete(Videofilename); }
                    switch (type)
                    {
                        case "Image":
                            info.Arguments = @"-i """ + Imagefilename + @""" -c:v libx264 -r 1/5 -vf fps=25 -pix_fmt yuv420p """ + Videofilename + @"""";
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    info.Arguments = @"-hide_banner -y -i """ + Imagefilename + @""" -movflags faststart -pix_fmt yuv420p -vf ""scale = trunc(iw / 2) * 2:trunc(ih / 2) * 2"" -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -c:a pcm_alaw -ac 1 -ar 8000 """ + Videofilename + @"""";
                                    break;
                                case "Banner":
                                    info.Arguments = @"-hide_banner -y -i """ + Imagefilename + @"""" + @"  -an -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 64KB -pix_fmt yuvj420p """ + Videofilename + @"""";
                                    break;
                            }
                            break;
                    }
                    P.StartInfo = info;
                    P.Start();
                    // Clears the image and GIF previews so the new entry is what gets displayed.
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
                                    // When bReplaceOldest is set, the entry at fixed index 7 and
                                    // its files are deleted through Button_ProfileDelete_Click
                                    // before the new one is added.
                                    if (bReplaceOldest == true) { index = 7; Button_ProfileDelete_Click("Image", "V", index, (WrapPanelImgV.Children[index] as UserControl_ImageVideoV).FilePath); }
                                    // The new entry's index is the current child count, so it
                                    // lands at the end. Checking its frame selects it; Banner mode
                                    // adds no entry.
                                    WrapPanelImgV.Children.Add(new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "BMP", Imagefilename));
                                    (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    break;
                            }
                            break;
                        case "Gif":
                            switch (functionmode)
                            {
                                case "Image":
                                    if (bReplaceOldest == true) { index = 7; Button_ProfileDelete_Click("Image", "V", index, (WrapPanelImgV.Children[index] as UserControl_ImageVideoV).FilePath); }
                                    WrapPanelImgV.Children.Add(new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "GIF", Imagefilename));
                                    (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                                    break;
                                case "Banner":
                                    break;
                            }
                            break;
                    }
                    break;
            }
            // The flag is cleared whether or not it was used, so it affects only the next add
            // call.
            bReplaceOldest = false;
        }

        /// <summary>
        /// Adds an already-existing video file to the vertical list without copying or converting
        /// it. Only type "Video" in a direction other than 1 or 3 has any effect.
        /// </summary>
        public void AddVideoToUI(string type, string filename)
        {
            int index = 0;
            switch (Panel_DirectionSetting.CurrentDirection)
            {
                case 1:
                case 3:
                    break;
                default:
                    if (type == "Video")
                    {
                        _CGIFParseV.Stop();
                        Canvas_CGIFParseV.Children.Clear();
                        Canvas_CGIFParseV.Background = Brushes.Transparent;

                        // With bReplaceOldest set, the entry at fixed index 10 is deleted first.
                        if (bReplaceOldest == true) { index = 10; Button_ProfileDelete_Click("Image", "V", index, (WrapPanelImgV.Children[index] as UserControl_ImageVideoV).FilePath); }
                        WrapPanelImgV.Children.Add(new UserControl_ImageVideoV(WrapPanelImgV.Children.Count, "Image", false, false, "AVI", filename));
                        (WrapPanelImgV.Children[WrapPanelImgV.Children.Count - 1] as UserControl_ImageVideoV).rdbFrame.IsChecked = true;
                    }
                    break;
            }
            // Cleared on every path, including directions 1 and 3 where nothing was added.
            bReplaceOldest = false;
        }
        public void BannerTextChangeFontFamily()
        {
        }
        /// <summary>
        /// Removes a list entry at _listindex and deletes the file at _filename along with its
        /// matching .avi.
        /// </summary>
        public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
        {
            // Every preview that may be showing the file is stopped and cleared before it is
            // deleted.
            _CGIFParseV.Stop();
            Canvas_CGIFParseV.Children.Clear();
            LCD_previewV.Source = null;
            LCD_Video.Close();
            LCD_Video.Source = null;

            // Both checks match substrings, so any mode containing "Image" with a direction
            // containing "V" removes the list entry.
            if ((_functionmode.IndexOf("Image") > -1) && (_direction.IndexOf("V") > -1))
            {
                try
                {
                    (WrapPanelImgV.Children[_listindex] as UserControl_ImageVideoV).btnDelete.UnHook();
                    // Later entries shift down by one so their Index matches their new position.
                    // Removing index 3 from six entries turns entries 4 and 5 into 3 and 4.
                    for (int i = _listindex + 1; i < WrapPanelImgV.Children.Count; i++)
                    {
                        (WrapPanelImgV.Children[i] as UserControl_ImageVideoV).Index--;
                    }
                    // Any failure here, such as a bad index or a child of another type, is
                    // swallowed, and the file deletion below still runs.
                    WrapPanelImgV.Children.RemoveAt(_listindex);
                }
                catch
                {
                }
            }

            if (File.Exists(_filename))
            {
                // Assumes the name ends in a 14-digit timestamp plus a 4-character extension, 18
                // characters in all. For <folder>\<14 digits>.png, TempPath is <folder>\ and
                // tempFileGuid is the digits with the dot. The video path becomes
                // <folder>\Video\<digits>.avi; only the .avi is removed, not an .mp4.
                string TempPath = _filename.Substring(0, _filename.Length - 18);
                string tempFileGuid = _filename.Substring(_filename.Length - 18, 15);
                string _tempVideoFilename = TempPath + @"Video\" + tempFileGuid + "avi";
                if (File.Exists(_tempVideoFilename)) { File.Delete(_tempVideoFilename); }
                File.Delete(_filename);
            }
        }


        #region UI事件

        private void bt_G_Key_Message_Yes_Click(object sender, RoutedEventArgs e)
        {
            // With a connection, the download command is sent on a thread-pool task so the UI does
            // not block. UserControl_Loaded reruns right away with null arguments, without waiting
            // for the send.
            bGetNetworkStatus = GetNetworkStatus();
            if (bGetNetworkStatus == true)
            {
                Task.Factory.StartNew(() =>
                {
                    C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_DownloadImage);
                });
                UserControl_Loaded(null, null);
            }
            else
            {
                // Each failed attempt appends one more dot, so repeated clicks show visible
                // feedback.
                MEG_HMI_StartConfirmTheNetwork.Text = (MEG_HMI_StartConfirmTheNetwork.Text) + ".";
            }
        }

        //確定更改語系
        private void Button_Language_Update_Click(object sender, RoutedEventArgs e)
        {
            // Hides the dialog and marks that a language update is under way.
            Canvas_POPWindow_LanguageAlarm.Visibility = Visibility.Collapsed;
            bLanguage_Update = true;
            // Maps the thirteen combo indices 0 to 12 to LCID strings, mirroring
            // Button_Language_Click. "1033" is used for -1 (no selection) or any other index.
            string language_lcid = "1033";
            switch (cmbLanguageFamily.SelectedIndex)
            {
                case 0:
                    language_lcid = "1028";
                    break;
                case 1:
                    language_lcid = "1031";
                    break;
                case 2:
                    language_lcid = "1033";
                    break;
                case 3:
                    language_lcid = "1036";
                    break;
                case 4:
                    language_lcid = "1040";
                    break;
                case 5:
                    language_lcid = "1041";
                    break;
                case 6:
                    language_lcid = "1042";
                    break;
                case 7:
                    language_lcid = "1045";
                    break;
                case 8:
                    language_lcid = "1049";
                    break;
                case 9:
                    language_lcid = "1055";
                    break;
                case 10:
                    language_lcid = "2052";
                    break;
                case 11:
                    language_lcid = "2070";
                    break;
                case 12:
                    language_lcid = "3082";
                    break;
                default:
                    language_lcid = "1033";
                    break;
            }
            // The description grid is shown again only when its Tag's text is "1".
            if (DataCenter._MainWindow.Grid_Gear_Description.Tag.ToString().Equals("1"))
            {
                DataCenter._MainWindow.Grid_Gear_Description.Visibility = Visibility.Visible;
            }
            // Clears the main page and marks the device type as Error before the update starts.
            DataCenter._MainWindow.Canvas_Main.Children.Clear();
            DataCenter._MainWindow.grid_pop_window.Visibility = Visibility.Collapsed;
            DataCenter._MainWindow.DeviceType = MainWindow.EnumDeviceType.Error;
            if (GetNetworkStatus() == true)
            {
                // The handler runs on the UI thread, so this Invoke runs synchronously.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                }));
            }
            // Writes 0 to a registry integer under MEG_HMI_Path before the update.
            SetRegInt(MEG_HMI_Path, "TouchPELRAVELCenter", 0);
            // The update runs on a new thread that receives the LCID string. FWUpdate and
            // B922_Update therefore execute off the UI thread.
            Thread_FWUpdate = new Thread(new ParameterizedThreadStart(FWUpdate));
            Thread_FWUpdate.Start(language_lcid);
        }

        private void FWUpdate(object obj)
        {
            // The parameter is the LCID string passed to Thread.Start.
            string temp_lcids = obj.ToString();
            DataCenter._MainWindow.B922_Update(temp_lcids);
        }

        private void Button_Reconnect_Click(object sender, RoutedEventArgs e)
        {
            // Rechecks the connection and switches between the language controls and the network
            // warning, using the same visibility sets as Button_Language_Click.
            bGetNetworkStatus = GetNetworkStatus();
            if (bGetNetworkStatus == true)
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
            Canvas_POPWindow_LanguageAlarm.Visibility = Visibility.Collapsed;
        }
        //click語系按鈕
        private void Button_Language_Click(object sender, RoutedEventArgs e)
        {
            // Opens the language dialog and, when online, preselects the combo entry that matches
            // the LCID stored in the registry.
            Canvas_POPWindow_LanguageAlarm.Visibility = Visibility.Visible;
            bGetNetworkStatus = GetNetworkStatus();
            if (bGetNetworkStatus == true)
            {
                cmbLanguageFamily.Visibility = Visibility.Visible;
                sMEG_HMI_Language.Visibility = Visibility.Visible;
                Button_Language_Update.Visibility = Visibility.Visible;
                sMEG_HMI_ConfirmTheNetwork.Visibility = Visibility.Collapsed;
                Button_Reconnect.Visibility = Visibility.Collapsed;

                string strLCID;
                int intLCID;
                // The stored integer is turned into a string and matched against the same thirteen
                // LCIDs used on update. An unknown value selects index 2, which maps back to
                // "1033".
                intLCID = GetRegInt(MEG_HMI_Path, "LCID");
                strLCID = intLCID.ToString();
                try
                {
                    switch (strLCID)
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
                catch
                {

                }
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

        #endregion

        #region 公用


        /// <summary>
        /// Recursively copies the files and subfolders of SourcePath into DestinationPath, creating
        /// the destination if it is missing.
        /// </summary>
        static bool CopyDirectory(string SourcePath, string DestinationPath, bool overwriteexisting)
        {
            bool ret = false;
            try
            {
                // A trailing backslash is ensured so that plain string concatenation below forms
                // valid child paths.
                SourcePath = SourcePath.EndsWith(@"\") ? SourcePath : SourcePath + @"\";
                DestinationPath = DestinationPath.EndsWith(@"\") ? DestinationPath : DestinationPath + @"\";

                if (Directory.Exists(SourcePath))
                {
                    if (Directory.Exists(DestinationPath) == false)
                        Directory.CreateDirectory(DestinationPath);

                    foreach (string fls in Directory.GetFiles(SourcePath))
                    {
                        FileInfo flinfo = new FileInfo(fls);
                        // With overwriteexisting false, an existing target makes CopyTo throw, and
                        // the catch turns that into a false result.
                        flinfo.CopyTo(DestinationPath + flinfo.Name, overwriteexisting);
                    }
                    foreach (string drs in Directory.GetDirectories(SourcePath))
                    {
                        DirectoryInfo drinfo = new DirectoryInfo(drs);
                        // Each subfolder is copied by a recursive call into a destination folder
                        // of the same name.
                        if (CopyDirectory(drs, DestinationPath + drinfo.Name, overwriteexisting) == false)
                            ret = false;
                    }
                }
                // Reached after the copy, and also when SourcePath does not exist, so a missing
                // source still returns true.
                ret = true;
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }

        internal static bool GetNetworkStatus()
        {
            uint Description = 0;
            // InternetGetConnectedState fills Description with connection flags, which are ignored
            // here; the reserved argument must be 0.
            return InternetGetConnectedState(ref Description, 0);
        }
        #endregion

        private void CmbLanguageFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void CheckBox_Shortcut_MainPage_Checked(object sender, RoutedEventArgs e)
        {
            // Stored as the strings "True" and "False" rather than as an integer.
            SetRegString(MEG_HMI_Path, "Main_Shortcut", "True");
        }

        private void CheckBox_Shortcut_MainPage_Unchecked(object sender, RoutedEventArgs e)
        {
            SetRegString(MEG_HMI_Path, "Main_Shortcut", "False");
        }

        private void RadioButton_HardwareMonitorV4_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The radio button and the customize button both show and hide the same border. Moving
            // the pointer from the radio to the button makes the button's MouseEnter re-show it
            // right after the radio's MouseLeave hid it.
            Borde_HWCustomize.Visibility = Visibility.Collapsed;
        }

        private void RadioButton_HardwareMonitorV4_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Borde_HWCustomize.Visibility = Visibility.Visible;
        }

        private void Button_HWCustomize_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Borde_HWCustomize.Visibility = Visibility.Visible;
        }

        private void Button_HWCustomize_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Borde_HWCustomize.Visibility = Visibility.Collapsed;
        }
    }
}
