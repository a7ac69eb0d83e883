/*
 * Lets the user trim and crop a video for use as a wallpaper, then converts it. InputVideo reads a
 * StorageFile's video properties, sizes the preview area br_Source, fits a crop frame of fixed
 * 480:800 shape inside it and starts looping playback. A 100 ms timer keeps playback inside the
 * chosen start and end and mirrors it on vSlider, while mouse handlers move or resize the frame
 * and Crop_Rectangle_Transform turns it into source-pixel values stored as strings. addvideo trims
 * and crops to a timestamped MP4 through MediaTranscoder, and TranscodeComplete runs ffmpeg to
 * make an AVI, deletes the MP4, sends the AVI path in a client command and registers it as a
 * wallpaper; isLoading, shared with a polling thread, decides when the loading popup hides.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using Windows.Media.Effects;
using Windows.Media.Editing;
using Windows.Media.MediaProperties;
using Windows.Media.Transcoding;
using Windows.Storage;
using Windows.Storage.FileProperties;
using WinForms = System.Windows.Forms;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Vision_VideoEditor.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Vision_VideoEditor : UserControl
    {
        /// <summary>
        /// Stays null until InputVideo's property read succeeds. Several handlers test it before
        /// touching crop values, and addvideo reads its Duration for the end-time check.
        /// </summary>
        private VideoProperties SourceProperty;
        /// <summary>
        /// The file that addvideo hands to the transcoder as its input.
        /// </summary>
        private StorageFile source;
        /// <summary>
        /// mediaStart and mediaEnd form the playback window that timer_Tick enforces. InputVideo
        /// resets them to the whole clip, and the set-time buttons and slider rate setters change
        /// them.
        /// </summary>
        private TimeSpan mediaStart;
        private TimeSpan mediaEnd;
        /// <summary>
        /// True while the player is closed or being reloaded. timer_Tick only pushes values into
        /// the slider while this is false.
        /// </summary>
        public bool isSeekingMedia = true;
        /// <summary>
        /// Set by MouseDown when the press lands inside the frame but outside its border bands, so
        /// that dragging moves the frame instead of resizing it.
        /// </summary>
        private bool isleftbuttondown = false;
        private bool ismouseenter = false;
        private bool isMainWindow_mouseenter = false;
        /// <summary>
        /// Edge resize modes. MouseDown's else-if chain sets at most one of the eight resize flags,
        /// or the move flag, per press.
        /// </summary>
        private bool IsCrop_Rectangle_Resize_Right = false;
        private bool IsCrop_Rectangle_Resize_Left = false;
        private bool IsCrop_Rectangle_Resize_Top = false;
        private bool IsCrop_Rectangle_Resize_Bottom = false;
        /// <summary>
        /// Scratch Thickness shared by the move and resize code. Thickness is a struct, so
        /// assigning it to Crop_Rectangle.Margin copies the values.
        /// </summary>
        private Thickness margin = new Thickness();
        /// <summary>
        /// The crop in source pixels, kept as strings. Crop_Rectangle_Transform and CheckDerection
        /// write them, and addvideo parses them into the transform's CropRectangle.
        /// </summary>
        private string tb_Crop_X;
        private string tb_Crop_Y;
        private string tb_Crop_Width;
        private string tb_Crop_Height;
        /// <summary>
        /// Full path of the transcoded MP4, which is replaced by the AVI path after ffmpeg runs.
        /// InputVideo clears it.
        /// </summary>
        private string filename = "";
        private bool bBigger20M;
        /// <summary>
        /// Used only in the constructor to derive silderSpanSeconds: 167772160 / 262144 = 640,
        /// which is then capped to 300.
        /// </summary>
        private int sizeLimitMB = 167772160;
        /// <summary>
        /// Longest clip in seconds that addvideo accepts when bBigger20M is set. It also sets the
        /// span rate handed to vSlider in InputVideo.
        /// </summary>
        private int silderSpanSeconds = 100;
        private int bitRateLimit = 262144;
        /// <summary>
        /// Pointer position at the press, in br_Source coordinates. Each drag step is computed from
        /// this and from the frame as it was at the press, not from the previous step, so rounding
        /// does not build up.
        /// </summary>
        private double Mouse_X;
        private double Mouse_Y;
        private double Margin_X_Original;
        private double Margin_Y_Original;
        private double Crop_Rectangle_Original_Width;
        private double Crop_Rectangle_Original_Height;
        /// <summary>
        /// The frame's fixed shape: height / width = 800 / 480. A tenth of each, 48 wide by 80
        /// high, is the smallest size the resize code allows.
        /// </summary>
        private double crop_height_ratio = 800.0;
        private double crop_width_ratio = 480.0;
        /// <summary>
        /// Corner resize modes, set by MouseDown before the edge checks.
        /// </summary>
        private bool IsCrop_Rectangle_Resize_RightTop = false;
        private bool IsCrop_Rectangle_Resize_LeftTop = false;
        private bool IsCrop_Rectangle_Resize_LeftBottom = false;
        private bool IsCrop_Rectangle_Resize_RightBottom = false;
        /// <summary>
        /// Set true by addvideo. The showLoading thread keeps polling until TranscodeComplete sets
        /// it back to false on either its success or its failure path.
        /// </summary>
        bool isLoading = false;
        /// <summary>
        /// Spinner storyboard. addvideo begins it when a transcode starts, and it is stopped on
        /// completion or on any failure path.
        /// </summary>
        Storyboard story = new Storyboard();
        public UC_Vision_VideoEditor()
        {
            InitializeComponent();
            // The spinner turns from 0 to 3600 degrees over 20 seconds, which is ten turns or 180
            // degrees per second, and repeats forever.
            DoubleAnimation sb_LCD_Loading = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));

            // The RotateTransform is installed as LCD_Loading's RenderTransform so that the
            // property path "RenderTransform.Angle" resolves to it.
            RotateTransform rotate = new RotateTransform();
            LCD_Loading.RenderTransform = rotate;
            Storyboard.SetTarget(sb_LCD_Loading, LCD_Loading);
            Storyboard.SetTargetProperty(sb_LCD_Loading, new PropertyPath("RenderTransform.Angle"));
            sb_LCD_Loading.RepeatBehavior = RepeatBehavior.Forever;

            story.Children.Add(sb_LCD_Loading);
            // This timer is started here and never stopped, so it ticks every 100 ms for the life
            // of the control.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(100);
            timer.Tick += timer_Tick;
            timer.Start();

            // With the field values, 167772160 / 262144 = 640 seconds. That exceeds 300, so the
            // limit becomes 300.
            silderSpanSeconds = sizeLimitMB / bitRateLimit;
            if (silderSpanSeconds > 300)
            {
                silderSpanSeconds = 300;
            }
        }
        /// <summary>
        /// A position before mediaStart, or at or after mediaEnd, jumps back to mediaStart. This
        /// makes playback loop inside the selected window, not just at the end of the file.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (SourceProperty != null)
            {
                if ((mediaElement_Input.Position < mediaStart) || (mediaElement_Input.Position >= mediaEnd))
                {
                    mediaElement_Input.Position = mediaStart;
                }
            }

            // NaturalDuration.TimeSpan throws while the media has no known duration. The empty
            // catch then leaves the slider at its previous values.
            if (!isSeekingMedia)
            {
                try
                {
                    vSlider._slider.Maximum = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
                    vSlider._slider.Minimum = TimeSpan.Zero.TotalSeconds;
                    vSlider._slider.SelectionStart = mediaStart.TotalSeconds;
                    vSlider._slider.SelectionEnd = mediaEnd.TotalSeconds;
                    vSlider._slider.Value = mediaElement_Input.Position.TotalSeconds;
                }
                catch { }
            }
        }
        /// <summary>
        /// Checks the times typed in the boxes, builds an H.264 MP4 profile and a transcoder with a
        /// crop effect and trim points, creates the output file and starts the transcode. As an
        /// async void method it returns to its caller at the first await, and completion is handled
        /// in TranscodeComplete.
        /// </summary>
        public async void addvideo()
        {
            isLoading = true;
            // showLoading runs on its own thread and polls isLoading to decide when to hide the
            // popup.
            Thread mThread1 = new Thread(showLoading); // 主線程
            mThread1.Start();
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            // The trim comes from the text boxes, not from mediaStart and mediaEnd. This means the
            // SetClipEndTime overload that only writes the box still changes what gets trimmed.
            TimeSpan start = GetClipStartTime();
            TimeSpan end = GetClipEndTime();
            // For example, a 00:02:00 clip with the end box set to 00:02:05 is rejected here, and
            // so is an end earlier than mediaStart.
            if (end > SourceProperty.Duration)
            {
                MessageBox.Show("Time setting error");
                return;
            }
            if (end < mediaStart)
            {
                MessageBox.Show("Time setting error");
                return;
            }

            TimeSpan span = end - start;

            // For example, a start of 00:00:10 and an end of 00:06:00 give 350 seconds, which
            // exceeds the 300-second limit and shows the warning when bBigger20M is set.
            if (span.TotalSeconds > silderSpanSeconds && bBigger20M)
            {
                string warn = TryFindResource("MVISION2StringCropperVideo") as string;
                try
                {
                    // Every "100" in the resource text is replaced with the current limit. The
                    // catch covers a missing resource, where warn is null.
                    warn = warn.Replace("100", silderSpanSeconds.ToString());
                }
                catch { }

                MessageBox.Show(warn);
                return;
            }

            // Closing the preview and raising isSeekingMedia stops timer_Tick from driving the
            // slider while the transcode runs.
            mediaElement_Input.Close();
            isSeekingMedia = true;
            // The output folder sits under the system drive and is created on first use.
            string filepath = Environment.GetEnvironmentVariable("SystemDrive") + "\\PELRAVEL\\PELRAVEL Center\\MEG_VisionX\\";
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            // Starts from the Qvga MP4 preset and overrides its bitrate, size, H.264 profile and
            // frame rate below.
            MediaEncodingProfile mepr = MediaEncodingProfile.CreateMp4(VideoEncodingQuality.Qvga);
            UInt32 Bitrate = 0;
            UInt32 Height = 0;
            UInt32 Width = 0;

            {
                // This block always runs. It fixes the output at 1080 wide by 1920 high with the
                // stated bitrate.
                Bitrate = 2073600;
                Width = 1080;
                Height = 1920;
            }

            mepr.Video.Bitrate = Bitrate;
            mepr.Video.Height = Height;
            mepr.Video.Width = Width;
            mepr.Video.ProfileId = H264ProfileIds.Baseline;
            // Numerator 20 over denominator 1 gives 20 frames per second.
            mepr.Video.FrameRate.Numerator = 20;
            mepr.Video.FrameRate.Denominator = 1;
            MediaTranscoder mt = new MediaTranscoder();
            // A transform effect with no rotation. Its crop rectangle is filled in from the crop
            // strings below.
            VideoTransformEffectDefinition Transform = new VideoTransformEffectDefinition();
            Transform.Rotation = MediaRotation.None;
            mt.ClearEffects();
            string addVideo = Transform.ActivatableClassId;
            mt.AddVideoEffect(addVideo, true, Transform.Properties);
            // Both trim points come from the text-box times read at the top of the method.
            mt.TrimStartTime = start;
            mt.TrimStopTime = end;
            try
            {
                // Parses the source-pixel crop strings. If parsing fails, the message is shown and
                // execution still carries on to create the file and transcode.
                Transform.CropRectangle = new Windows.Foundation.Rect(
                     Double.Parse(tb_Crop_X),
                     Double.Parse(tb_Crop_Y),
                     Double.Parse(tb_Crop_Width),
                     Double.Parse(tb_Crop_Height));
            }
            catch
            {
                System.Windows.MessageBox.Show("Crop value error!");
            }

            string name;
            // The file name is the local time to the second, for example a name ending in ".mp4".
            // CreateFileAsync adds a suffix if that name already exists.
            name = DateTime.Now.ToString("yyyyMMddHHmmss");
            name = name + ".mp4";
            filename = filepath + name;
            var folder0 = await StorageFolder.GetFolderFromPathAsync(filepath);
            StorageFile destinationfile = null;
            var destinationFile = await folder0.CreateFileAsync(name, CreationCollisionOption.GenerateUniqueName);
            destinationfile = destinationFile;//with this statement the file will be created to the destination folder with a name as defined above
            try
            {
                // Transcoding starts only when both the source and the destination file exist.
                if (source != null && destinationfile != null)
                {
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();
                    Thread.Sleep(100);
                    // Preparing checks whether the source and the profile can be transcoded. When
                    // they can't, CanTranscode is false and FailureReason says why.
                    var transcode = await mt.PrepareFileTranscodeAsync(source, destinationfile, mepr);

                    if (transcode.CanTranscode)
                    {
                        // TranscodeAsync is not awaited. Its Completed handler, TranscodeComplete,
                        // carries on with the rest of the work once the transcode finishes.
                        var transcodedone = transcode.TranscodeAsync();
                        transcodedone.Progress += new Windows.Foundation.AsyncActionProgressHandler<double>(TranscodeProgress);
                        transcodedone.Completed += new Windows.Foundation.AsyncActionWithProgressCompletedHandler<double>(TranscodeComplete);
                    }
                    else
                    {
                        // Each failure reason gets the same cleanup: a message, stopping the
                        // spinner, hiding the loading canvas and Button_Cancel_Click, which closes
                        // the player and hides the editor.
                        switch (transcode.FailureReason)
                        {
                            case TranscodeFailureReason.CodecNotFound:
                                {
                                    System.Windows.MessageBox.Show("Codec Not Found! ");
                                    story.Stop();
                                    Canvas_Loading.Visibility = Visibility.Hidden;
                                    Button_Cancel_Click(null, null);
                                }
                                break;
                            case TranscodeFailureReason.InvalidProfile:
                                {
                                    System.Windows.MessageBox.Show("Invalid Profile!");
                                    story.Stop();
                                    Canvas_Loading.Visibility = Visibility.Hidden;
                                    Button_Cancel_Click(null, null);
                                }
                                break;
                            default:
                                {
                                    System.Windows.MessageBox.Show("Unknow error");
                                    story.Stop();
                                    Canvas_Loading.Visibility = Visibility.Hidden;
                                    Button_Cancel_Click(null, null);
                                }
                                break;
                        }
                    }
                }
            }
            catch (TaskCanceledException e)
            {
                System.Windows.MessageBox.Show("Transcode Canceled");
                story.Stop();
                Canvas_Loading.Visibility = Visibility.Hidden;
                Button_Cancel_Click(null, null);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show("Transcode fail");
                story.Stop();
                Canvas_Loading.Visibility = Visibility.Hidden;
                Button_Cancel_Click(null, null);
            }
            // Runs once the transcode has been started or has failed, without waiting for it to
            // finish.
            vSlider.SetTimePointToDefault();
        }
        /// <summary>
        /// Entry point for a new video. It stores the file, reads its properties, sizes the preview
        /// and crop frame through CheckDerection, resets the time window and starts playback. Any
        /// exception is swallowed by the outer catch.
        /// </summary>
        public async void InputVideo(StorageFile _source, bool _bBigger20M)
        {
            try
            {
                source = _source;
                SourceProperty = await _source.Properties.GetVideoPropertiesAsync();
                filename = "";
                bBigger20M = _bBigger20M;
                // CheckDerection returns false after it has already shown an error and called
                // Button_Cancel_Click, so nothing else is set up.
                if (CheckDerection())
                {
                    mediaElement_Input.Close();
                    isSeekingMedia = true;
                    // Resets the window to the whole clip, from 00:00:00 to the file's duration.
                    mediaStart = new TimeSpan(0, 0, 0);
                    mediaEnd = SourceProperty.Duration;
                    tb_VideoDuration_StartSeconds.Text = "00:00:00";
                    tb_VideoDuration_EndSeconds.Text = SourceProperty.Duration.ToString(@"hh\:mm\:ss");

                    // Sets both vSlider masks to zero width and reloads their brush from the
                    // resources.
                    vSlider.startMask.Width = 0;
                    vSlider.endMask.Width = 0;
                    vSlider.endMask.Margin = new Thickness(820, 0, 0, 0);
                    vSlider.startMask.Background = TryFindResource("MLOLED3_VideoCropper_Mask_Brush") as SolidColorBrush;
                    vSlider.endMask.Background = TryFindResource("MLOLED3_VideoCropper_Mask_Brush") as SolidColorBrush;

                    mediaElement_Input.Source = new Uri(source.Path);

                    mediaElement_Input.Play();
                    // isSeekingMedia is cleared only after Play, so timer_Tick starts updating the
                    // slider for the new media.
                    isSeekingMedia = false;
                    bt_Play.IsEnabled = true;
                    bt_Pause.IsEnabled = true;
                    bt_Stop.IsEnabled = true;

                    // For example, a 300-second limit on a 600-second video gives 0.5. A
                    // 120-second video gives 2.5, which is capped to 1.
                    double offset = (double)silderSpanSeconds / SourceProperty.Duration.TotalSeconds;
                    if (offset >= 1)
                    {
                        offset = 1;
                    }
                    vSlider.Set_EditVedioSpanRate(offset, SourceProperty.Duration.TotalSeconds);
                    br_Source.Visibility = Visibility.Visible;
                }
            }
            catch { }
        }

        /// <summary>
        /// The confirm button hides the prompt and starts addvideo. The main popup is hidden as
        /// soon as addvideo reaches its first await.
        /// </summary>
        private void Button_ImageReplaceAlarm_Yes_Click(object sender, RoutedEventArgs e)
        {
            Canvas_POPWindow_ImageReplaceAlarm.Visibility = Visibility.Hidden;
            addvideo();
            DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
        }

        private void Button_ImageReplaceAlarm_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Declining only hides the prompt and the editor grid. It does not close the player.
            Canvas_POPWindow_ImageReplaceAlarm.Visibility = Visibility.Hidden;
            DataCenter._AIHMI.gridEditVideo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Also called with null arguments from the failure paths. It closes the player, stops
        /// slider sync, resets the slider and hides the editor grid.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            mediaElement_Input.Close();
            isSeekingMedia = true;
            vSlider.SetTimePointToDefault();
            DataCenter._AIHMI.gridEditVideo.Visibility = Visibility.Hidden;
        }
        private async void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // addvideo returns at its first await, so the player source is cleared and the editor
            // hidden while the transcode keeps going in the background.
            addvideo();
            mediaElement_Input.Source = null;
            DataCenter._AIHMI.gridEditVideo.Visibility = Visibility.Hidden;
        }
        private void MainWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            isMainWindow_mouseenter = true;
        }
        private void MainWindow_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the main window ends a move or an edge resize, so a button released outside
            // the window does not keep dragging. The crop values are then recomputed and the
            // buttons re-enabled.
            isMainWindow_mouseenter = false;
            isleftbuttondown = false;
            IsCrop_Rectangle_Resize_Right = false;
            IsCrop_Rectangle_Resize_Left = false;
            IsCrop_Rectangle_Resize_Bottom = false;
            IsCrop_Rectangle_Resize_Top = false;


            if (SourceProperty != null)
            {
                Crop_Rectangle_Transform();
            }

            EnableButtons();
        }
        private void TranscodeProgress(Windows.Foundation.IAsyncActionWithProgress<double> asyncInfo, double percent)
        {
            this.Dispatcher.Invoke(() =>
            {
            });
        }
        /// <summary>
        /// Runs on a thread other than the UI thread when the transcode ends. All UI work is sent
        /// through the Dispatcher.
        /// </summary>
        private void TranscodeComplete(Windows.Foundation.IAsyncActionWithProgress<double> asyncInfo, Windows.Foundation.AsyncStatus status)
        {
            // GetResults is only called after a successful transcode, since it rethrows the
            // error of a failed one.
            if (asyncInfo.Status == Windows.Foundation.AsyncStatus.Completed)
            {
                asyncInfo.GetResults();
                // BeginInvoke queues the conversion, the file copy request and the wallpaper
                // registration on the UI thread, and returns at once.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {

                    System.Threading.Thread.Sleep(100);
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;

                    //Transcode mp4 to avi
                    string avi_filename = filename.Replace(".mp4", ".avi");
                    // ffmpeg is looked for under the application's base directory and its path is
                    // quoted in case it contains spaces. The AVI name is the MP4 path with ".mp4"
                    // replaced, so "...\clip.mp4" becomes "...\clip.avi".
                    string ffmpegexe = AppDomain.CurrentDomain.BaseDirectory + @"Coreliquid\ffmpeg.exe";
                    Process process = new Process();
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                    psi.FileName = "\"" + ffmpegexe + "\"";
                    // The options are: -y to overwrite, -sn to drop subtitles, H.264 baseline at
                    // level 3 with one reference frame and a 1024KB video bitrate, and mono A-law
                    // PCM audio at 8000 Hz.
                    psi.Arguments = "-hide_banner -y -i " + "\"" + filename + "\"" + " -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 1024KB -c:a pcm_alaw -ac 1 -ar 8000 " + "\"" + avi_filename + "\"";
                    process.StartInfo = psi;
                    process.Start();
                    // WaitForExit blocks until ffmpeg ends, so the MP4 is deleted only after
                    // ffmpeg has finished reading it.
                    process.WaitForExit();
                    if (File.Exists(filename))
                    {
                        File.Delete(filename);
                    }

                    // From here on, filename refers to the AVI.
                    filename = avi_filename;

                    // The payload is the full path, a '|' and the bare file name, in UTF-8. For
                    // example, "C:\dir\clip.avi" gives "C:\dir\clip.avi|clip.avi".
                    byte[] bfilename = System.Text.Encoding.UTF8.GetBytes(avi_filename + "|" + avi_filename.Split('\\').LastOrDefault());
                    // Array.Resize keeps the command array's first two bytes. The array grows or
                    // shrinks to 2 + payload length, and the payload is copied in after those two
                    // bytes.
                    Array.Resize(ref DataCenter.CMD_Set_CopyVideo, 2 + bfilename.Length);
                    Array.Copy(bfilename, 0, DataCenter.CMD_Set_CopyVideo, 2, bfilename.Length);
                    CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_Set_CopyVideo);

                    int retry = 0;
                    // Waits up to 11 times, 500 ms each, for the copied file to appear. That is
                    // about 5.5 seconds, and the code carries on whether or not the file shows up.
                    while (!File.Exists(DataCenter.PlatformInfo.Path_Root + "\\Gaming Gear\\Vision X\\Wallpaper\\" + avi_filename.Split('\\').LastOrDefault()))
                    {
                        retry++;
                        // The condition is always false, so SpinUntil returns only after its full
                        // 500 ms timeout.
                        SpinWait.SpinUntil(() => false, 500);
                        if (retry > 10)
                        {
                            break;
                        }
                    }

                    DataCenter._AIHMI.AddWallpaper(DataCenter.PlatformInfo.Path_Root + "Gaming Gear\\MEG_VisionX\\Wallpaper\\" + avi_filename.Split('\\').LastOrDefault(), 1);
                    isLoading = false;
                }));
            }
            else
            {
                // Any status other than Completed, such as canceled or error, comes here. Cleanup
                // also clears isLoading so the showLoading thread can end.
                this.Dispatcher.Invoke(() =>
                {
                    System.Windows.MessageBox.Show("Transcode cancel.");
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    isLoading = false;
                    Button_Cancel_Click(null, null);
                });
            }
        }
        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // On reaching the end of the file, playback restarts at the window start, not at zero.
            mediaElement_Input.Position = mediaStart;
            mediaElement_Input.Play();
            isSeekingMedia = false;
        }
        /// <summary>
        /// When the player is unloaded, the MediaElement that raised the event is stopped and
        /// closed.
        /// </summary>
        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }

        private void bt_Play_Click(object sender, RoutedEventArgs e)
        {
            mediaElement_Input.Play();
            isSeekingMedia = false;
        }

        private void bt_Pause_Click(object sender, RoutedEventArgs e)
        {
            mediaElement_Input.Pause();
        }

        private void bt_Stop_Click(object sender, RoutedEventArgs e)
        {
            // Stop here means rewinding to the window start and pausing, rather than
            // MediaElement.Stop.
            mediaElement_Input.Position = mediaStart;
            mediaElement_Input.Pause();
        }

        private void Bt_SetStartTime_Click(object sender, RoutedEventArgs e)
        {
            // Formatting and parsing back drops the fractional seconds. For example, a position of
            // 00:01:23.78 becomes 00:01:23.
            mediaStart = TimeSpan.Parse(mediaElement_Input.Position.ToString(@"hh\:mm\:ss"));
            tb_VideoDuration_StartSeconds.Text = mediaStart.ToString(@"hh\:mm\:ss");
        }

        private void Bt_SetEndTime_Click(object sender, RoutedEventArgs e)
        {
            mediaEnd = TimeSpan.Parse(mediaElement_Input.Position.ToString(@"hh\:mm\:ss"));
            tb_VideoDuration_EndSeconds.Text = mediaEnd.ToString(@"hh\:mm\:ss");
        }

        public void SetClipStartTime(double rate)
        {
            // The rate is a fraction of the duration. For example, 0.25 of a 200-second video
            // gives 50 seconds, shown as "00:00:50".
            double TotalSeconds = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
            mediaStart = TimeSpan.FromSeconds(TotalSeconds * rate);
            tb_VideoDuration_StartSeconds.Text = TimeSpan.FromSeconds(TotalSeconds * rate).ToString(@"hh\:mm\:ss");
        }

        public void SetClipEndTime(double rate)
        {
            double TotalSeconds = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
            mediaEnd = TimeSpan.FromSeconds(TotalSeconds * rate);
            tb_VideoDuration_EndSeconds.Text = TimeSpan.FromSeconds(TotalSeconds * rate).ToString(@"hh\:mm\:ss");
        }

        /// <summary>
        /// Only updates the end text box. mediaEnd and the playback loop stay as they were, but
        /// addvideo still trims to this text through GetClipEndTime.
        /// </summary>
        public void SetClipEndTime(double rate, double totalSeconds)
        {
            tb_VideoDuration_EndSeconds.Text = TimeSpan.FromSeconds(totalSeconds * rate).ToString(@"hh\:mm\:ss");
        }

        public TimeSpan GetClipStartTime()
        {
            // TimeSpan.Parse throws FormatException if the box holds text it can't read as a time.
            return TimeSpan.Parse(tb_VideoDuration_StartSeconds.Text.ToString());
        }
        public TimeSpan GetClipEndTime()
        {
            return TimeSpan.Parse(tb_VideoDuration_EndSeconds.Text.ToString());
        }

        private void Crop_Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            // While the pointer is over the frame, MouseMove updates the cursor shape to match the
            // zone under it.
            ismouseenter = true;
        }
        private void Crop_Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the frame ends a move drag, but not a resize.
            ismouseenter = false;
            isleftbuttondown = false;
        }
        /// <summary>
        /// Applies whichever drag mode MouseDown chose, then updates the cursor for the zone under
        /// the pointer, then recomputes the crop values on every move.
        /// </summary>
        private void Crop_Rectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (isleftbuttondown)
            {
                // The new position is the position at the press plus the pointer's offset since
                // then, clamped so the frame stays inside br_Source. For example, with a preview
                // 800 wide and a frame 270 wide, Left can be at most 530.
                margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                if (margin.Left < 0)
                {
                    margin.Left = 0;
                }
                else if (margin.Left > br_Source.Width - Crop_Rectangle.Width)
                {
                    margin.Left = br_Source.Width - Crop_Rectangle.Width;
                }
                if (margin.Top < 0)
                {
                    margin.Top = 0;
                }
                else if (margin.Top > br_Source.Height - Crop_Rectangle.Height)
                {
                    margin.Top = br_Source.Height - Crop_Rectangle.Height;
                }
                Crop_Rectangle.Margin = margin;
            }

            // MouseDown sets at most one of these flags, so at most one resize routine runs per
            // move.
            if (IsCrop_Rectangle_Resize_Right)
            {
                Resize_Crop_Rectangle_Right(e);
            }
            if (IsCrop_Rectangle_Resize_Left)
            {
                Resize_Crop_Rectangle_Left(e);
            }
            if (IsCrop_Rectangle_Resize_Top)
            {
                Resize_Crop_Rectangle_Top(e);
            }
            if (IsCrop_Rectangle_Resize_Bottom)
            {
                Resize_Crop_Rectangle_Bottom(e);
            }
            if (IsCrop_Rectangle_Resize_RightBottom)
            {
                Resize_Crop_Rectangle_RightBottom(e);
            }
            if (IsCrop_Rectangle_Resize_RightTop)
            {
                Resize_Crop_Rectangle_RightTop(e);
            }
            if (IsCrop_Rectangle_Resize_LeftBottom)
            {
                Resize_Crop_Rectangle_LeftBottom(e);
            }
            if (IsCrop_Rectangle_Resize_LeftTop)
            {
                Resize_Crop_Rectangle_LeftTop(e);
            }
            // The border bands are StrokeThickness wide. The top-left and bottom-right corner
            // bands get the NWSE cursor, the bottom-left and top-right get NESW, the side bands
            // get WE, the top and bottom bands get NS, and the inside gets SizeAll.
            if (ismouseenter == true)
            {
                if ((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) && (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness) ||
                    (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNWSE;
                }
                else if ((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height) ||
                        (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNESW;
                }
                else if ((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) || (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeWE;
                }
                else if ((e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness) || (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height))
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNS;
                }
                else
                {
                    Crop_Rectangle.Cursor = Cursors.SizeAll;
                }
            }
            // Runs even when no drag is active, which keeps the crop strings and mask grid in line
            // with the frame.
            Crop_Rectangle_Transform();
        }
        private void Crop_Rectangle_MouseUp(object sender, MouseEventArgs e)
        {
            // Clears the move flag and all eight resize flags, then records the final crop and
            // re-enables the controls.
            isleftbuttondown = false;
            IsCrop_Rectangle_Resize_Right = false;
            IsCrop_Rectangle_Resize_Left = false;
            IsCrop_Rectangle_Resize_Bottom = false;
            IsCrop_Rectangle_Resize_Top = false;
            IsCrop_Rectangle_Resize_RightTop = false;
            IsCrop_Rectangle_Resize_LeftTop = false;
            IsCrop_Rectangle_Resize_LeftBottom = false;
            IsCrop_Rectangle_Resize_RightBottom = false;

            if (SourceProperty != null)
            {
                Crop_Rectangle_Transform();
            }

            EnableButtons();
        }
        /// <summary>
        /// Corner bands are tested before edge bands, because each corner band also lies inside two
        /// edge bands. A press that hits no band starts a move.
        /// </summary>
        private void Crop_Rectangle_MouseDown(object sender, MouseEventArgs e)
        {
            // The play controls and set-time buttons stay disabled until MouseUp or the pointer
            // leaving the main window.
            DisableButtons();
            if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_LeftTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_RightBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_LeftBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
            {
                IsCrop_Rectangle_Resize_RightTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_Left = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
            {
                IsCrop_Rectangle_Resize_Right = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_Top = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_Bottom = true;
            }
            else
            {
                isleftbuttondown = true;
            }


            // Records the press point and the frame's current margin and size. Every later drag
            // step is measured from these values.
            Mouse_X = e.GetPosition(br_Source).X;
            Mouse_Y = e.GetPosition(br_Source).Y;

            Margin_X_Original = Crop_Rectangle.Margin.Left;
            Margin_Y_Original = Crop_Rectangle.Margin.Top;
            Crop_Rectangle_Original_Width = Crop_Rectangle.Width;
            Crop_Rectangle_Original_Height = Crop_Rectangle.Height;
        }

        /// <summary>
        /// Scales preview coordinates to source pixels by the preview-to-source ratio. For example,
        /// Left 265 in an 800-wide preview of a 1920-wide source gives X = 265 / 800 × 1920 = 636,
        /// and width 270 gives 648. Without SourceProperty, the empty catch leaves the strings
        /// unchanged.
        /// </summary>
        private void Crop_Rectangle_Transform()
        {
            try
            {
                tb_Crop_X = (Crop_Rectangle.Margin.Left / br_Source.Width * SourceProperty.Width).ToString();
                tb_Crop_Y = (Crop_Rectangle.Margin.Top / br_Source.Height * SourceProperty.Height).ToString();
                tb_Crop_Width = (Crop_Rectangle.Width / br_Source.Width * SourceProperty.Width).ToString();
                tb_Crop_Height = (Crop_Rectangle.Height / br_Source.Height * SourceProperty.Height).ToString();

                // The surrounding grid's first and last rows and columns take the space before and
                // after the frame. For example, 800 − (265 + 270) = 265 for the right column.
                CropRange_Width_0.Width = new GridLength(Crop_Rectangle.Margin.Left);
                CropRange_Height_0.Height = new GridLength(Crop_Rectangle.Margin.Top);
                CropRange_Width_2.Width = new GridLength(br_Source.Width - (Crop_Rectangle.Margin.Left + Crop_Rectangle.Width));
                CropRange_Height_2.Height = new GridLength(br_Source.Height - (Crop_Rectangle.Margin.Top + Crop_Rectangle.Height));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Sizes br_Source to the source's aspect ratio using the player's width or height, fits
        /// the largest 480:800 frame inside it and centers it. It returns false, after showing an
        /// error and cancelling, when the properties are missing, have a zero dimension or throw.
        /// </summary>
        private bool CheckDerection()
        {
            // Clears any rotation on the player before the preview is measured.
            mediaElement_Input.LayoutTransform = new RotateTransform { Angle = 0 };

            try
            {
                if (SourceProperty != null)
                {
                    // Starts from a crop covering the whole source. Crop_Rectangle_Transform below
                    // replaces this with the fitted frame.
                    tb_Crop_Width = SourceProperty.Width.ToString();
                    tb_Crop_Height = SourceProperty.Height.ToString();
                    if (SourceProperty.Width >= SourceProperty.Height)
                    {
                        //horizontal
                        br_Source.Width = mediaElement_Input.Width;
                        // For example, a 1920×1080 source and an 800-wide player give a preview
                        // 450 high. The frame is then 450 high and 450 × 0.6 = 270 wide.
                        br_Source.Height = ((double)SourceProperty.Height / (double)SourceProperty.Width) * br_Source.Width;
                        Crop_Rectangle.Height = br_Source.Height;
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }
                    else if (SourceProperty.Width < SourceProperty.Height)
                    {
                        //vertical
                        br_Source.Height = mediaElement_Input.Height;
                        // A portrait source fills the player height instead. The crop frame takes
                        // the largest 480:800 size that fits inside it.
                        br_Source.Width = ((double)SourceProperty.Width / (double)SourceProperty.Height) * br_Source.Height;
                        // For example, a 1080×1920 source in a 450-high player gives a preview
                        // 253.125 wide. Since 450 × 0.6 = 270 is wider than that, the frame
                        // becomes 253.125 wide and 421.875 high.
                        Crop_Rectangle.Width = Math.Min(br_Source.Width, br_Source.Height * (crop_width_ratio / crop_height_ratio));
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                    }
                }
                // A zero width or height would make the ratios above meaningless, so such a source
                // is reported as unopenable.
                if (SourceProperty != null && SourceProperty.Width > 0 && SourceProperty.Height > 0)
                {
                    margin.Left = 0;
                    margin.Top = 0;
                    Crop_Rectangle.Margin = margin;

                    // Centers the frame, clamping negative offsets to zero. In the landscape
                    // example, Left = 400 − 135 = 265 and Top = 0. In the portrait example, Left =
                    // 0 and Top ≈ 14.06.
                    double tempLeftMargin = br_Source.Width / 2 - Crop_Rectangle.Width / 2;
                    double tempTopMargin = br_Source.Height / 2 - Crop_Rectangle.Height / 2;

                    margin.Left = (tempLeftMargin < 0) ? 0 : tempLeftMargin;
                    margin.Top = (tempTopMargin < 0) ? 0 : tempTopMargin;
                    Crop_Rectangle.Margin = margin;

                    // The right and bottom grid parts are reset before Crop_Rectangle_Transform
                    // recomputes all four from the centered frame.
                    CropRange_Width_2.Width = new GridLength(0);
                    CropRange_Height_2.Height = new GridLength(0);
                    Crop_Rectangle_Transform();
                }
                else
                {
                    System.Windows.MessageBox.Show("Unable to open file");
                    Button_Cancel_Click(null, null);
                    return false;
                }
            }
            catch
            {
                System.Windows.MessageBox.Show("Unable to open file");
                Button_Cancel_Click(null, null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Width follows the horizontal drag and height follows the 800:480 shape. Height is
        /// limited to the space below the top edge, then width to the space right of the left edge.
        /// For example, width 270 + 30 gives height 500, which a 450-high preview with Top 0 cuts
        /// back to 450 by 270.
        /// </summary>
        private void Resize_Crop_Rectangle_Right(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle.Width = Crop_Rectangle_Original_Width + (e.GetPosition(br_Source).X - Mouse_X);
                Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);

                if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }
                if (Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                {
                    // The smallest size is 48 by 80. The catch uses the same size when WPF rejects
                    // a negative Width during a drag past the left edge.
                    Crop_Rectangle.Width = (crop_width_ratio / 10);
                    Crop_Rectangle.Height = (crop_height_ratio / 10);
                }
            }
            catch
            {
                Crop_Rectangle.Width = (crop_width_ratio / 10);
                Crop_Rectangle.Height = (crop_height_ratio / 10);
            }
        }
        /// <summary>
        /// Moves the left edge by the drag and sets the width to the original width minus the same
        /// offset, so the right edge stays put. At the left boundary, Left is pinned at 0 and the
        /// frame is only shrunk to fit the height.
        /// </summary>
        private void Resize_Crop_Rectangle_Left(MouseEventArgs e)
        {
            try
            {
                margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                if (margin.Left < 0)
                {
                    margin.Left = 0;
                    if (Crop_Rectangle.Height >= br_Source.Height - Crop_Rectangle.Margin.Top)
                    {
                        Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }
                    else if (Crop_Rectangle.Height < br_Source.Height - Crop_Rectangle.Margin.Top)
                    {
                        Crop_Rectangle.Margin = margin;
                    }
                }
                else
                {
                    try
                    {
                        // Since Left = original Left + dx and Width = original Width − dx, their
                        // sum stays the same, so only the left edge moves.
                        Crop_Rectangle.Width = Crop_Rectangle_Original_Width - (e.GetPosition(br_Source).X - Mouse_X);
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                        {
                            Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                            Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        }
                        else if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10);
                            Crop_Rectangle.Height = (crop_height_ratio / 10);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = margin;
                        }
                    }
                    catch
                    {
                        // Reached when the drag passes the right edge and Width would go negative.
                        // The frame takes its smallest size with its right edge kept where it was.
                        margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10);
                        Crop_Rectangle.Width = (crop_width_ratio / 10);
                        Crop_Rectangle.Height = (crop_height_ratio / 10);
                        Crop_Rectangle.Margin = margin;
                    }
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// The vertical version of the right-edge resize. Height follows the drag and width follows
        /// the shape, both limited by the space below and to the right, with a smallest size of 48
        /// by 80.
        /// </summary>
        private void Resize_Crop_Rectangle_Bottom(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle.Height = Crop_Rectangle_Original_Height + (e.GetPosition(br_Source).Y - Mouse_Y);
                Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }
                if (Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                {
                    Crop_Rectangle.Width = (crop_width_ratio / 10);
                    Crop_Rectangle.Height = (crop_height_ratio / 10);
                }
            }
            catch
            {
                Crop_Rectangle.Width = (crop_width_ratio / 10);
                Crop_Rectangle.Height = (crop_height_ratio / 10);
            }
        }
        /// <summary>
        /// Moves the top edge by the drag and sets the height to the original height minus the same
        /// offset, so the bottom edge stays fixed. At the top boundary, Top is pinned at 0 and the
        /// frame is only shrunk to fit the width.
        /// </summary>
        private void Resize_Crop_Rectangle_Top(MouseEventArgs e)
        {
            try
            {
                margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                if (margin.Top < 0)
                {
                    margin.Top = 0;
                    if (Crop_Rectangle.Width >= br_Source.Width - Crop_Rectangle.Margin.Left)
                    {
                        Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                    }
                    else if (Crop_Rectangle.Width < br_Source.Width - Crop_Rectangle.Margin.Left)
                    {
                        Crop_Rectangle.Margin = margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - (e.GetPosition(br_Source).Y - Mouse_Y);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        if (Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
                        {
                            Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                            Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        }
                        else if (Crop_Rectangle.Height < (crop_height_ratio / 10))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10);
                            Crop_Rectangle.Height = (crop_height_ratio / 10);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = (crop_width_ratio / 10);
                        Crop_Rectangle.Height = (crop_height_ratio / 10);
                        // If the drag passes the bottom edge, the frame takes its smallest height
                        // with its bottom edge kept where it was.
                        margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio / 10);
                        Crop_Rectangle.Margin = margin;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Driven only by the horizontal drag, exactly like the right-edge resize. The shape rule
        /// then sets the height.
        /// </summary>
        private void Resize_Crop_Rectangle_RightBottom(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle.Width = Crop_Rectangle_Original_Width + (e.GetPosition(br_Source).X - Mouse_X);
                Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }
                if (Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                {
                    Crop_Rectangle.Width = (crop_width_ratio / 10);
                    Crop_Rectangle.Height = (crop_height_ratio / 10);
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Driven only by the vertical drag, like the top-edge resize. The bottom edge stays fixed
        /// and the width follows the shape.
        /// </summary>
        private void Resize_Crop_Rectangle_RightTop(MouseEventArgs e)
        {
            try
            {
                margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                if (margin.Top < 0)
                {
                    margin.Top = 0;
                    if (Crop_Rectangle.Width >= br_Source.Width - Crop_Rectangle.Margin.Left)
                    {
                        Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                    }
                    else if (Crop_Rectangle.Width < br_Source.Width - Crop_Rectangle.Margin.Left)
                    {
                        Crop_Rectangle.Margin = margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - (e.GetPosition(br_Source).Y - Mouse_Y);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        if (Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
                        {
                            Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                            Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        }
                        else if (Crop_Rectangle.Height < (crop_height_ratio / 10))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10);
                            Crop_Rectangle.Height = (crop_height_ratio / 10);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = (crop_width_ratio / 10);
                        Crop_Rectangle.Height = (crop_height_ratio / 10);
                        margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio / 10);
                        Crop_Rectangle.Margin = margin;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Driven only by the horizontal drag, like the left-edge resize. The right edge stays
        /// fixed and the height follows the shape.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftBottom(MouseEventArgs e)
        {
            try
            {
                margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                if (margin.Left < 0)
                {
                    margin.Left = 0;
                    if (Crop_Rectangle.Height >= br_Source.Height - Crop_Rectangle.Margin.Top)
                    {
                        Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }
                    else if (Crop_Rectangle.Height < br_Source.Height - Crop_Rectangle.Margin.Top)
                    {
                        Crop_Rectangle.Margin = margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Width = Crop_Rectangle_Original_Width - (e.GetPosition(br_Source).X - Mouse_X);
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                        {
                            Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                            Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        }
                        else if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10);
                            Crop_Rectangle.Height = (crop_height_ratio / 10);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = margin;
                        }
                    }
                    catch
                    {
                        margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10);
                        Crop_Rectangle.Width = (crop_width_ratio / 10);
                        Crop_Rectangle.Height = (crop_height_ratio / 10);
                        Crop_Rectangle.Margin = margin;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Top moves by the vertical drag, and Left moves by the same drag times 480/800, so the
        /// bottom-right corner stays fixed. For example, dragging up 50 moves Top by −50 and Left
        /// by −30, and grows the frame by 50 in height and 30 in width.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftTop(MouseEventArgs e)
        {
            try
            {
                margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                margin.Left = Margin_X_Original + (e.GetPosition(br_Source).Y - Mouse_Y) * (crop_width_ratio / crop_height_ratio);

                // When either edge would cross the boundary, that margin is clamped and the frame
                // keeps its size for this move.
                if (margin.Top < 0)
                {
                    margin.Top = 0;
                }
                else if (margin.Left < 0)
                {
                    margin.Left = 0;
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - (e.GetPosition(br_Source).Y - Mouse_Y);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        if (Crop_Rectangle.Height < (crop_height_ratio / 10))
                        {
                            Crop_Rectangle.Width = (crop_width_ratio / 10);
                            Crop_Rectangle.Height = (crop_height_ratio / 10);
                        }
                        else
                        {
                            Crop_Rectangle.Margin = margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = (crop_width_ratio / 10);
                        Crop_Rectangle.Height = (crop_height_ratio / 10);
                    }
                }
            }
            catch
            {

            }
        }

        private void DisableButtons()
        {
            // Disables the play controls and set-time buttons while the frame is being dragged.
            Grid_InputVideo_Control.IsEnabled = false;
            bt_SetStartTime.IsEnabled = false;
            bt_SetEndTime.IsEnabled = false;
        }
        private void EnableButtons()
        {
            // The set-time buttons come back only once a video has been loaded.
            if (SourceProperty != null)
            {
                bt_SetStartTime.IsEnabled = true;
                bt_SetEndTime.IsEnabled = true;
            }

            Grid_InputVideo_Control.IsEnabled = true;

        }
        /// <summary>
        /// Runs on the thread started by addvideo. It shows the popup, then keeps making
        /// synchronous Dispatcher calls until isLoading is false, hides the popup and exits.
        /// </summary>
        private void showLoading()
        {
            this.Dispatcher.Invoke(() =>
            {
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
            });
            // Each pass waits on a full round trip to the UI thread. The loop has no delay and
            // ends only when a pass sees isLoading as false.
            while (true)
            {
                bool loadingDone = false;
                this.Dispatcher.Invoke(() =>
                {
                    if (isLoading == false)
                    {
                        DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Hidden;
                        loadingDone = true;
                    }
                });
                if (loadingDone)
                {
                    break;
                }
            }
        }
    }

}
