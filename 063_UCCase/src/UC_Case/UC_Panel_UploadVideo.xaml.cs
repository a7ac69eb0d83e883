/*
 * Lets the user choose the device screen saver: one of three built-in animated slideshows, or a
 * video they add. It also sets the timeout and the on/off option, then sends the choice through
 * the main window. The selection is kept in MainData.main_window.CurrentVideoIndex, where 0 to 2
 * mean a slideshow and 3 means the user video. Radio-button clicks, preview-canvas clicks and
 * clicks on the video viewer all write that index, and CheckSelectedIcon reads it to place the
 * checkmark. A newly added video goes to the main window's editor. It comes back as a list entry
 * through AddVideoToUI and is previewed by ShowUserImage.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO;
using Microsoft.Win32;
using System.Timers;
using Windows.Storage;

namespace UC_Case
{
    /// <summary>
    /// UC_Panel_UploadVideo.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_UploadVideo : UserControl
    {
        /// <summary>
        /// One GIF parser per built-in slideshow, each bound to its own preview canvas. _CGIFParseH
        /// plays user GIFs, and ShowUserImage replaces it with a fresh instance for each GIF.
        /// </summary>
        CGIFParse _CGIFParse1;
        CGIFParse _CGIFParse2;
        CGIFParse _CGIFParse3;
        CGIFParse _CGIFParseH = new CGIFParse();

        /// <summary>
        /// Set by ShowUserImage whenever an MP4 is previewed.
        /// </summary>
        string vedioPath = "";
        /// <summary>
        /// Built from the machine-wide CommonApplicationData folder, so the path is the same for
        /// every user on the machine.
        /// </summary>
        string imgPath = $"{System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)}\\PELRAVEL\\PELRAVEL Center\\Case\\Video\\thumbnail.jpg";

        /// <summary>
        /// The most recently added video entry. The slideshow handlers check it for null, because
        /// no video may have been added yet, and uncheck its frame so it no longer looks selected.
        /// </summary>
        public UserControl_ImageVideoH ucIvh;

        /// <summary>
        /// Set by a right-click on the video viewer. Once true, hovering no longer reopens the
        /// player, and nothing in this class sets it back to false.
        /// </summary>
        public bool bVideo_Stop = false;
        /// <summary>
        /// Read by Bt_OK_Click, which sends 1 only when the user video (index 3) is selected. It is
        /// reset to 0 after every OK.
        /// </summary>
        public int updateFlag = 0;
        public int CurrentGifIndex = 1;

        private bool bUploadVideo;

        private delegate void Update_Curve_UI_DispatcherDelegate();


        public UC_Panel_UploadVideo()
        {
            InitializeComponent();
            
            // Item order matters: Bt_OK_Click maps SelectedIndex 0 to 2 onto codes 1 to 3 and
            // index 3 ("OFF") onto 0, so reordering these changes the value sent.
            cb_Second_Choose.Items.Add("30s");
            cb_Second_Choose.Items.Add("60s");
            cb_Second_Choose.Items.Add("120s");
            cb_Second_Choose.Items.Add("OFF");
            cb_Second_Choose.Text = "60s";

            //Slideshow1
            cv_Preview_ScreenSaver1.Children.Clear();
            cv_Preview_ScreenSaver1.Background = Brushes.Transparent;
            _CGIFParse1 = new CGIFParse();
            // Each built-in preview loads its GIF from an application resource into its own
            // canvas. Playback is later driven only by the Start/Stop calls in the hover and click
            // handlers.
            _CGIFParse1.SetGIFAnimation("pack://application:,,,/UC_Case;Component/Images/preview on device/4. Screen Saver/screen-saver_1.gif", cv_Preview_ScreenSaver1, false, true, 10);
            //Slideshow2
            cv_Preview_ScreenSaver2.Children.Clear();
            cv_Preview_ScreenSaver2.Background = Brushes.Transparent;
            _CGIFParse2 = new CGIFParse();
            _CGIFParse2.SetGIFAnimation("pack://application:,,,/UC_Case;Component/Images/preview on device/4. Screen Saver/screen-saver_2.gif", cv_Preview_ScreenSaver2, false, true, 10);
            //Slideshow3
            cv_Preview_ScreenSaver3.Children.Clear();
            cv_Preview_ScreenSaver3.Background = Brushes.Transparent;
            _CGIFParse3 = new CGIFParse();
            _CGIFParse3.SetGIFAnimation("pack://application:,,,/UC_Case;Component/Images/preview on device/4. Screen Saver/screen-saver_3.gif", cv_Preview_ScreenSaver3, false, true, 10);
            //Video
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            Canvas_CGIFParseH.Background = Brushes.Transparent;

        }

        private void Bt_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel sends nothing, but any index already written to CurrentVideoIndex by the
            // selection handlers stays in place.
            MainData.main_window.gr_UploadVideo.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Bt_OK_Click(object sender, RoutedEventArgs e)
        {
            // Maps the combo position to the code sent. For example, "120s" at index 2 gives 3,
            // and "OFF" at index 3 gives 0. With no selection, SelectedIndex is -1, which also
            // becomes 0.
            int stime = cb_Second_Choose.SelectedIndex;
            if (stime == 3) stime = 0;
            else stime = stime + 1;
            MainData.main_window.SCREENSAVER_TIME = stime;

            // IsChecked is a nullable bool, so an indeterminate state counts as off (0).
            int showflag = (bt_OnOff.IsChecked == true) ? 1 : 0;
            MainData.main_window.SCREENSAVER_TURNOFF = showflag;

            // Only the user video with a pending upload sends flag 1 and calls CheckUpload. Every
            // other case sends 0 in that field. The command joins index, flag, timeout code,
            // on/off, video path and thumbnail path with underscores, so slideshow 2 at 60s with
            // the option on gives "VideoScreen_1_0_2_1_" followed by the two paths.
            if ((MainData.main_window.CurrentVideoIndex == 3) && (updateFlag == 1))
            {
                string cmd = "VideoScreen_" + MainData.main_window.CurrentVideoIndex.ToString() + "_" + updateFlag.ToString() + "_" + stime.ToString() + "_" + showflag.ToString()
                + "_" + MainData.main_window.videoPath + "_" + MainData.main_window.thumbnailPath;
                MainData.main_window.SendCMD(cmd);
                MainData.main_window.CheckUpload();
                // The chosen index is stored through SetRegKey_LCD after the command is sent.
                MainData.SetRegKey_LCD("VideoIndex", MainData.main_window.CurrentVideoIndex);
            }
            else
            {
                string cmd = "VideoScreen_" + MainData.main_window.CurrentVideoIndex.ToString() + "_" + "0" + "_" + stime.ToString() + "_" + showflag.ToString()
                + "_" + MainData.main_window.videoPath + "_" + MainData.main_window.thumbnailPath;
                MainData.main_window.SendCMD(cmd);
                MainData.SetRegKey_LCD("VideoIndex", MainData.main_window.CurrentVideoIndex);
            }
            // Reset so that a later OK without a new upload sends flag 0.
            updateFlag = 0;
        }

        private void Bt_RandioButton_view_Click(object sender, RoutedEventArgs e)
        {
            // The user-video highlight is hidden first, then one slideshow border is shown below.
            bd_Preview_ScreenSaver4.Visibility = Visibility.Collapsed;
            RadioButton radioButton = sender as RadioButton;
            // A sender that is not a RadioButton would throw here. A name other than the three
            // listed leaves the index unchanged, but the checkmarks are still refreshed.
            if (radioButton.Name == "bt_RandioButton_view1")
            {
                MainData.main_window.CurrentVideoIndex = 0;
                bd_Preview_ScreenSaver1.Visibility = Visibility.Visible;
                bd_Preview_ScreenSaver2.Visibility = Visibility.Collapsed;
                bd_Preview_ScreenSaver3.Visibility = Visibility.Collapsed;

                // Only the selected slideshow animates; the other two are stopped.
                _CGIFParse1.Start();
                _CGIFParse2.Stop();
                _CGIFParse3.Stop();
                if (ucIvh != null)
                {
                    ucIvh.rdbFrame.IsChecked = false;
                }

            }
            else if (radioButton.Name == "bt_RandioButton_view2")
            {
                MainData.main_window.CurrentVideoIndex = 1;
                bd_Preview_ScreenSaver1.Visibility = Visibility.Collapsed;
                bd_Preview_ScreenSaver2.Visibility = Visibility.Visible;
                bd_Preview_ScreenSaver3.Visibility = Visibility.Collapsed;

                _CGIFParse1.Stop();
                _CGIFParse2.Start();
                _CGIFParse3.Stop();
                if (ucIvh != null)
                {
                    ucIvh.rdbFrame.IsChecked = false;
                }

            }
            else if (radioButton.Name == "bt_RandioButton_view3")
            {
                MainData.main_window.CurrentVideoIndex = 2;
                bd_Preview_ScreenSaver1.Visibility = Visibility.Collapsed;
                bd_Preview_ScreenSaver2.Visibility = Visibility.Collapsed;
                bd_Preview_ScreenSaver3.Visibility = Visibility.Visible;

                _CGIFParse1.Stop();
                _CGIFParse2.Stop();
                _CGIFParse3.Start();
                if (ucIvh != null)
                {
                    ucIvh.rdbFrame.IsChecked = false;
                }
            }

            CheckSelectedIcon();
        }

        /// <summary>
        /// An async void event handler, so errors from the awaited call are caught only by the try
        /// blocks in it.
        /// </summary>
        private async void Bt_Add_Video_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                bUploadVideo = true;
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    DefaultExt = ".mp4",
                    Filter = "Video Files (*.MP4;*.AVI;*.WMV;*.MOV)|*.mp4;*.avi;*.wmv;*.mov"
                };

                bool? result = openFileDialog.ShowDialog();

                if (result == true)
                {
                    // Wraps the chosen path as a Windows Runtime StorageFile, which is what the
                    // video editor takes.
                    StorageFile file = await StorageFile.GetFileFromPathAsync(openFileDialog.FileName);
                    if (file != null)
                    {
                        try
                        {
                            FileInfo fi = new FileInfo(file.Path);
                            // The flag is true only when the whole size in MiB is above 20.
                            // Integer division truncates, so 20.9 MiB gives 20 and false, while
                            // 22,020,096 bytes give 21 and true.
                            MainData.main_window.VideoEditor.InputVideo(file, (fi.Length / 1024 / 1024 > 20));
                            // The editor panel takes over the upload from here.
                            MainData.main_window.gr_EditVideo.Visibility = Visibility.Visible;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Open file fail" + ex.Message);
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Open file dialog fail" + ex.Message);
            }
        }

        /// <summary>
        /// On hover, shows the animated canvas for that button and stops the other two. The canvas
        /// hides itself again on MouseLeave.
        /// </summary>
        private void Bt_RandioButton_view_MouseMove(object sender, MouseEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton.Name == "bt_RandioButton_view1")
            {
                cv_Preview_ScreenSaver1.Visibility = Visibility.Visible;
                _CGIFParse1.Start();

                cv_Preview_ScreenSaver2.Visibility = Visibility.Collapsed;
                cv_Preview_ScreenSaver3.Visibility = Visibility.Collapsed;
                _CGIFParse2.Stop();
                _CGIFParse3.Stop();
            }
            else if (radioButton.Name == "bt_RandioButton_view2")
            {
                cv_Preview_ScreenSaver2.Visibility = Visibility.Visible;
                _CGIFParse2.Start();

                cv_Preview_ScreenSaver1.Visibility = Visibility.Collapsed;
                cv_Preview_ScreenSaver3.Visibility = Visibility.Collapsed;
                _CGIFParse1.Stop();
                _CGIFParse3.Stop();
            }
            else if (radioButton.Name == "bt_RandioButton_view3")
            {
                cv_Preview_ScreenSaver3.Visibility = Visibility.Visible;
                _CGIFParse3.Start();

                cv_Preview_ScreenSaver1.Visibility = Visibility.Collapsed;
                cv_Preview_ScreenSaver2.Visibility = Visibility.Collapsed;
                _CGIFParse1.Stop();
                _CGIFParse2.Stop();
            }
        }

        private void Cv_Preview_ScreenSaver_MouseLeave(object sender, MouseEventArgs e)
        {
            Canvas canvas = sender as Canvas;
            // Hiding the canvas also stops its animation below, so only hovered previews play.
            canvas.Visibility = Visibility.Collapsed;
            if (canvas.Name == "cv_Preview_ScreenSaver1")
            {
                _CGIFParse1.Stop();
            }
            else if (canvas.Name == "cv_Preview_ScreenSaver2")
            {
                _CGIFParse2.Stop();
            }
            else if (canvas.Name == "cv_Preview_ScreenSaver3")
            {
                _CGIFParse3.Stop();
            }
        }

        private void Cv_Preview_ScreenSaver_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // All four highlight borders are cleared first, including the user-video one, so that
            // only the clicked slideshow's border stays visible.
            bd_Preview_ScreenSaver1.Visibility = Visibility.Collapsed;
            bd_Preview_ScreenSaver2.Visibility = Visibility.Collapsed;
            bd_Preview_ScreenSaver3.Visibility = Visibility.Collapsed;
            bd_Preview_ScreenSaver4.Visibility = Visibility.Collapsed;

            Canvas canvas = sender as Canvas;
            if (canvas.Name == "cv_Preview_ScreenSaver1")
            {
                MainData.main_window.CurrentVideoIndex = 0;
                bd_Preview_ScreenSaver1.Visibility = Visibility.Visible;
                // The radio buttons are set directly instead of through their Click handler, so
                // the animations keep the state set by hovering.
                bt_RandioButton_view1.IsChecked = true;
                bt_RandioButton_view2.IsChecked = false;
                bt_RandioButton_view3.IsChecked = false;
            }
            else if (canvas.Name == "cv_Preview_ScreenSaver2")
            {
                MainData.main_window.CurrentVideoIndex = 1;
                bd_Preview_ScreenSaver2.Visibility = Visibility.Visible;
                bt_RandioButton_view1.IsChecked = false;
                bt_RandioButton_view2.IsChecked = true;
                bt_RandioButton_view3.IsChecked = false;
            }
            else if (canvas.Name == "cv_Preview_ScreenSaver3")
            {
                MainData.main_window.CurrentVideoIndex = 2;
                bd_Preview_ScreenSaver3.Visibility = Visibility.Visible;
                bt_RandioButton_view1.IsChecked = false;
                bt_RandioButton_view2.IsChecked = false;
                bt_RandioButton_view3.IsChecked = true;
            }

            CheckSelectedIcon();
        }

        public void CheckSelectedIcon()
        {
            // Any index other than 1, 2 or 3, including 0 and out-of-range values, falls to the
            // default and marks the first slideshow.
            img_Checkmark1.Visibility = Visibility.Collapsed;
            img_Checkmark2.Visibility = Visibility.Collapsed;
            img_Checkmark3.Visibility = Visibility.Collapsed;
            img_Checkmark4.Visibility = Visibility.Collapsed;

            switch (MainData.main_window.CurrentVideoIndex)
            {
                case 1:
                    img_Checkmark2.Visibility = Visibility.Visible;
                    break;
                case 2:
                    img_Checkmark3.Visibility = Visibility.Visible;
                    break;
                case 3:
                    img_Checkmark4.Visibility = Visibility.Visible;
                    break;
                default:
                    img_Checkmark1.Visibility = Visibility.Visible;
                    break;
            }

        }

        private void GridGifImgH_MouseMove(object sender, MouseEventArgs e)
        {
            // After a right-click has closed the viewer, hovering no longer reopens it.
            if (bVideo_Stop) return;
            cv_Preview_ScreenSaver1.Visibility = Visibility.Collapsed;
            cv_Preview_ScreenSaver2.Visibility = Visibility.Collapsed;
            cv_Preview_ScreenSaver3.Visibility = Visibility.Collapsed;

            // The slideshow animations are stopped so that only the video plays.
            _CGIFParse1.Stop();
            _CGIFParse2.Stop();
            _CGIFParse3.Stop();

            gr_video_viewer.Visibility = Visibility.Visible;
            LCD_Video.Play();
        }

        private void Gr_video_viewer_MouseLeave(object sender, MouseEventArgs e)
        {
            gr_video_viewer.Visibility = Visibility.Collapsed;
            // Stop on a MediaElement also rewinds to the start, so each hover plays from the
            // beginning.
            LCD_Video.Stop();
        }

        private void Gr_video_viewer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Index 3 means the user video, so none of the slideshow radios applies.
            MainData.main_window.CurrentVideoIndex = 3;
            bt_RandioButton_view1.IsChecked = false;
            bt_RandioButton_view2.IsChecked = false;
            bt_RandioButton_view3.IsChecked = false;
            bd_Preview_ScreenSaver1.Visibility = Visibility.Collapsed;
            bd_Preview_ScreenSaver2.Visibility = Visibility.Collapsed;
            bd_Preview_ScreenSaver3.Visibility = Visibility.Collapsed;
            bd_Preview_ScreenSaver4.Visibility = Visibility.Visible;

            CheckSelectedIcon();
        }

        private void Gr_video_viewer_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            gr_video_viewer.Visibility = Visibility.Collapsed;
            // Closes the viewer and blocks GridGifImgH_MouseMove from reopening it.
            bVideo_Stop = true;
        }

        #region ||  PREVIEW  ||
        /// <summary>
        /// Only type "Video" is handled; other types are ignored.
        /// </summary>
        public void AddVideoToUI(string type, string filename)
        {
            if (type == "Video")
            {
                _CGIFParseH.Stop();
                Canvas_CGIFParseH.Children.Clear();
                Canvas_CGIFParseH.Background = Brushes.Transparent;
                gridGifImgH.Visibility = Visibility.Visible;
                // The entry's index is the child count before it is added, which is its zero-based
                // position in the panel. The entry also becomes the new ucIvh.
                ucIvh = new UserControl_ImageVideoH(WrapPanelImgH.Children.Count, "Image", false, false, "MP4", filename);
                WrapPanelImgH.Children.Add(ucIvh);
                (WrapPanelImgH.Children[WrapPanelImgH.Children.Count - 1] as UserControl_ImageVideoH).rdbFrame.IsChecked = true;
            }
        }

        public void ShowUserImage(string direct, int Index, string FileFormat, string FilePath)
        {
            LCD_Video.Visibility = Visibility.Collapsed;
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();

            // Both the still-image and GIF viewers are cleared before one is filled for the given
            // format. The canvas gets a fixed size before any GIF is parsed into it.
            LCD_previewH.Source = null;
            Canvas_CGIFParseH.Width = 326;
            Canvas_CGIFParseH.Height = 198;
            switch (FileFormat)
            {
                case "MP4":
                    LCD_Video.Visibility = Visibility.Visible;
                    // The previous media is released before the new source is set and played.
                    LCD_Video.Close();
                    LCD_Video.Source = new System.Uri(FilePath);
                    LCD_Video.Play();
                    vedioPath = FilePath;
                    break;
                case "GIF":
                    // GIFs and still images are shown only for direction "H"; other directions
                    // leave the preview empty.
                    if (direct == "H")
                    {
                        // A new parser is made for each GIF. The old one was already stopped
                        // above.
                        _CGIFParseH = new CGIFParse();
                        _CGIFParseH.SetGIFAnimation_out(FilePath, Canvas_CGIFParseH, false, true);
                        _CGIFParseH.Start();
                    }
                    break;
                default:
                    if (direct == "H")
                    {
                        // The still image is shared from the list entry's own view. Index must be
                        // a valid position in WrapPanelImgH, or the indexer throws.
                        LCD_previewH.Source = (WrapPanelImgH.Children[Index] as UserControl_ImageVideoH).ImgView.Source;
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// When unloaded, the player stops and releases its media.
        /// </summary>
        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }

        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Loops the preview by rewinding to zero and playing again when the media ends.
            LCD_Video.Position = new TimeSpan(0, 0, 0, 0, 0);
            LCD_Video.Play();
        }

        public void Button_ProfileDelete_Click(string _functionmode, string _direction, int _listindex, string _filename)
        {
            // All previews are cleared first so that the players no longer show the item being
            // deleted.
            _CGIFParseH.Stop();
            Canvas_CGIFParseH.Children.Clear();
            LCD_previewH.Source = null;
            LCD_Video.Close();
            LCD_Video.Source = null;
            if (_functionmode.IndexOf("Image") > -1)
            {
                if (_direction.IndexOf("V") > -1)
                {

                }
                else if (_direction.IndexOf("H") > -1)
                {
                    try
                    {
                        (WrapPanelImgH.Children[_listindex] as UserControl_ImageVideoH).btnDelete.UnHook();

                        // Entries after the removed one move down by one, so their Index keeps
                        // matching their position. Deleting 1 from entries 0 to 3 makes entries 2
                        // and 3 become 1 and 2.
                        for (int i = _listindex + 1; i < WrapPanelImgH.Children.Count; i++)
                        {
                            (WrapPanelImgH.Children[i] as UserControl_ImageVideoH).Index--;
                        }
                        // Any error in this block is swallowed, and file deletion below still
                        // runs.
                        WrapPanelImgH.Children.RemoveAt(_listindex);

                    }
                    catch
                    {
                    }
                }
            }

            try
            {
                if (File.Exists(_filename))
                {
                    // Expects the last 18 characters to be a 14-character stem, a dot and a
                    // 3-character extension. For "...\abcdefghijklmn.jpg", this deletes
                    // "...\Video\abcdefghijklmn.mp4" and then the file itself. Names shorter than
                    // 18 characters make Substring throw, which is logged below.
                    var root = _filename.Substring(0, _filename.Length - 18);
                    var namewitem = _filename.Substring(_filename.Length - 18, 15);
                    string deletefilename = root + @"Video\" + namewitem + "mp4";
                    if (File.Exists(deletefilename))
                    {
                        File.Delete(deletefilename);
                    }
                    // The companion video is removed before the given file.
                    File.Delete(_filename);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user is not told.
                Log.RecordLogWriter("Delete file fail. " + ex.Message, true);
            }

        }

        private void Bt_Case_Upload_Close_Click(object sender, RoutedEventArgs e)
        {
            MainData.main_window.gr_UploadVideo.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Bt_OnOff_Checked(object sender, RoutedEventArgs e)
        {
            // Guarded because Checked can fire during InitializeComponent, before the named
            // element has been assigned.
            if (tb_SleepMode_tips == null) return;
            tb_SleepMode_tips.Visibility = Visibility.Visible;
        }

        private void Bt_OnOff_Unchecked(object sender, RoutedEventArgs e)
        {
            if (tb_SleepMode_tips == null) return;
            // Hidden keeps the tip's layout space, so surrounding controls do not shift when it
            // toggles.
            tb_SleepMode_tips.Visibility = Visibility.Hidden;
        }

    }
}
