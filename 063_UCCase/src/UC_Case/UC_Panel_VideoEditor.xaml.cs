/*
 * Hosts a video trim-and-crop editor: a loaded video plays in a preview, the user picks a time
 * range and drags an aspect-locked crop rectangle over the picture, and OK transcodes that range
 * and region to an MP4 in a fixed folder. InputVideo loads the file, sizes the preview and centres
 * the rectangle through CheckDerection, then starts playback. A 100 ms timer keeps playback
 * looping inside the chosen range and mirrors the position onto vSlider. Mouse handlers turn drags
 * into moves or resizes, and each pass ends in Crop_Rectangle_Transform, which turns preview
 * coordinates into source-pixel crop strings. Button_OK_Click parses those strings and starts the
 * transcode, whose completion handler registers the new file with the main window.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Windows.Storage;
using Windows.Media.MediaProperties;
using Windows.Media.Transcoding;
using Windows.Foundation;
using Windows.Storage.FileProperties;
using Windows.Media.Effects;
namespace UC_Case
{
    /// <summary>
    /// Interaction logic for UC_Panel_VideoEditor.xaml
    /// </summary>
    public partial class UC_Panel_VideoEditor : UserControl
    {
        /// <summary>
        /// Null until InputVideo has read the properties of a video. Several handlers check it
        /// before working on crop values, so it also marks whether a video is loaded.
        /// </summary>
        VideoProperties SourceProperty;
        StorageFile source;
        /// <summary>
        /// Full path of the output file. Button_OK_Click builds it, InputVideo resets it, and
        /// TranscodeComplete reads it to register the result.
        /// </summary>
        String filename = "";
        /// <summary>
        /// mediaStart and mediaEnd bound the playback loop in timer_Tick and are also the selection
        /// shown on vSlider. They change when a video is loaded, through the set-time buttons, and
        /// through SetClipStartTime and SetClipEndTime.
        /// </summary>
        TimeSpan mediaStart;
        TimeSpan mediaEnd;
        /// <summary>
        /// While true, timer_Tick leaves vSlider alone. It is set whenever the media is closed or
        /// being replaced and cleared once playback resumes.
        /// </summary>
        public bool isSeekingMedia = false;
        /// <summary>
        /// Set by Crop_Rectangle_MouseDown when the press lands inside the rectangle rather than on
        /// its border, which puts MouseMove into drag-to-move mode.
        /// </summary>
        Boolean isleftbuttondown = false;
        Boolean ismouseenter = false;
        Boolean isMainWindow_mouseenter = false;

        Boolean IsCrop_Rectangle_Resize_Right = false;
        Boolean IsCrop_Rectangle_Resize_Left = false;
        Boolean IsCrop_Rectangle_Resize_Top = false;
        Boolean IsCrop_Rectangle_Resize_Bottom = false;
        /// <summary>
        /// Scratch Thickness shared by the move and resize handlers. Thickness is a struct, so
        /// assigning it to Crop_Rectangle.Margin copies it, and changes made to this field show
        /// only after it is assigned again.
        /// </summary>
        Thickness margin = new Thickness();
        /// <summary>
        /// Crop region in source-video pixels, kept as strings. CheckDerection and
        /// Crop_Rectangle_Transform write them and Button_OK_Click parses them with double.Parse.
        /// </summary>
        String tb_Crop_X = "";
        String tb_Crop_Y = "";
        String tb_Crop_Width = "";
        String tb_Crop_Height = "";

        /// <summary>
        /// 160 × 1024 × 1024 = 167772160. The constructor divides it by bitRateLimit to get the
        /// longest clip allowed for large inputs.
        /// </summary>
        int sizeLimitMB = 167772160; // 160MB
        int silderSpanSeconds = 100;
        /// <summary>
        /// Used as the output video bitrate in Button_OK_Click and as the divisor for
        /// silderSpanSeconds.
        /// </summary>
        int bitRateLimit = 524288;
        bool bBigger20M = false;

        /// <summary>
        /// Pointer position over br_Source, plus the rectangle's margin and size, captured at
        /// mouse-down. Every move and resize works from these anchors, not from the previous move,
        /// so small per-event errors don't add up.
        /// </summary>
        double Mouse_X, Mouse_Y;
        double Margin_X_Original, Margin_Y_Original;
        double Crop_Rectangle_Original_Width, Crop_Rectangle_Original_Height;
        /// <summary>
        /// Target output size. It also fixes the aspect ratio the resize handlers hold (800:480, so
        /// height = width × 0.6). Its tenth, 80 × 48, is the smallest rectangle allowed. InputVideo
        /// resets both values to 800 and 480.
        /// </summary>
        double crop_height_ratio = 480;
        double crop_width_ratio = 800;
        /// <summary>
        /// Largest size the initial crop rectangle may take in the preview, used by CheckDerection.
        /// </summary>
        double player_width = 800;
        double player_height = 480;
        Boolean IsCrop_Rectangle_Resize_RightTop = false;
        Boolean IsCrop_Rectangle_Resize_LeftTop = false;
        Boolean IsCrop_Rectangle_Resize_LeftBottom = false;
        Boolean IsCrop_Rectangle_Resize_RightBottom = false;
        /// <summary>
        /// Spins the LCD_Loading graphic while a transcode runs. It is started in Button_OK_Click
        /// and stopped on every completion and failure path.
        /// </summary>
        Storyboard story = new Storyboard();
        DispatcherTimer timer;
        /// <summary>
        /// Output folder under the common application data folder, with a trailing backslash so a
        /// file name can be appended directly.
        /// </summary>
        String FilePath = string.Format(@"{0}\MSI\PELRAVEL Center\Case\Video\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

        public UC_Panel_VideoEditor()
        {
            InitializeComponent();

            // File.Exists returns false for a directory path, so JudgeAccessRights is reached on
            // each construction. That method checks Directory.Exists itself before creating
            // anything.
            if (!System.IO.File.Exists(FilePath))
            {
                JudgeAccessRights(FilePath);
            }

            // Ten full turns over 20 seconds, repeated forever, so the loading graphic turns once
            // every 2 seconds.
            DoubleAnimation rotate = new DoubleAnimation(0, 360 * 10, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rotatetranlate = new RotateTransform();
            // The RotateTransform has to be attached before the storyboard starts, because the
            // property path RenderTransform.Angle resolves against it.
            LCD_Loading.RenderTransform = rotatetranlate;
            Storyboard.SetTarget(rotate, LCD_Loading);
            Storyboard.SetTargetProperty(rotate, new PropertyPath("RenderTransform.Angle"));
            rotate.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(rotate);

            // The timer runs for the life of the control, whether or not a video is loaded.
            // timer_Tick guards each step on its own.
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(100);
            timer.Tick += new System.EventHandler(timer_Tick);
            timer.Start();
            // 167772160 / 524288 = 320 in integer division, which the cap below lowers to 300, so
            // large inputs can be trimmed to at most 300 seconds.
            silderSpanSeconds = sizeLimitMB / bitRateLimit;
            if (silderSpanSeconds > 300)
            {
                silderSpanSeconds = 300;
            }
        }
        /// <summary>
        /// Lets timer_Tick write only its first exception to the log. After that one entry, later
        /// failures on the 100 ms tick are dropped so the log isn't flooded.
        /// </summary>
        Boolean bTimerCatch = true;

        // position of the media is played
        private void timer_Tick(object sender, EventArgs e)
        {
            // Loops playback: once the position leaves [mediaStart, mediaEnd) it is sent back to
            // mediaStart. For example, with a range of 10 s to 40 s, a position of 40.05 s jumps
            // back to 10 s.
            if (SourceProperty != null)
            {
                if (mediaElement_Input.Position < mediaStart || mediaElement_Input.Position >= mediaEnd)
                {
                    mediaElement_Input.Position = mediaStart;
                }
            }
            if (!isSeekingMedia)
            {
                try
                {
                    if (mediaElement_Input != null)
                    {
                        // NaturalDuration has no TimeSpan until the media has opened, so the
                        // slider is only updated once the length is known.
                        if (mediaElement_Input.NaturalDuration != null)
                        {
                            if (mediaElement_Input.NaturalDuration.HasTimeSpan)
                            {
                                // The slider works in seconds over the whole video, and its
                                // selection band shows the trim range. For example, a 120 s video
                                // trimmed to 30 s–90 s gives Maximum 120, SelectionStart 30,
                                // SelectionEnd 90.
                                vSlider._slider.Maximum = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
                                vSlider._slider.Minimum = TimeSpan.Zero.TotalSeconds;
                                vSlider._slider.SelectionStart = mediaStart.TotalSeconds;
                                vSlider._slider.SelectionEnd = mediaEnd.TotalSeconds;
                                vSlider._slider.Value = mediaElement_Input.Position.TotalSeconds;
                            }
                        }
                    }
                }
                catch (Exception catchError)
                {
                    if (bTimerCatch == true)
                    {
                        Log.RecordLogWriter(catchError.Message, false);
                        bTimerCatch = false;
                    }
                }
            }
        }

        // Select input video
        public async void InputVideo(StorageFile _source, bool _bBigger20M)
        {
            try
            {
                source = _source;
                // The properties have to be read before CheckDerection, which sizes the preview
                // and crop rectangle from the source width and height.
                SourceProperty = await source.Properties.GetVideoPropertiesAsync();
                filename = "";
                bBigger20M = _bBigger20M;

                // Resets the output aspect to 800:480 before CheckDerection and the resize
                // handlers use it.
                crop_width_ratio = 800;
                crop_height_ratio = 480;
                // On failure CheckDerection has already shown a message and hidden the editor
                // through Button_Cancel_Click, so this only stops.
                if (CheckDerection() == false)
                    return;

                // Releases any video loaded earlier before the new Source is set. isSeekingMedia
                // keeps the timer off the slider meanwhile.
                mediaElement_Input.Close();
                isSeekingMedia = true;
                mediaStart = new TimeSpan(0, 0, 0);
                mediaEnd = SourceProperty.Duration;
                tb_VideoDuration_StartSeconds.Text = "00:00:00";
                tb_VideoDuration_EndSeconds.Text = SourceProperty.Duration.ToString(@"hh\:mm\:ss");

                // A duration under one second formats as 00:00:00, which is treated as a file that
                // can't be read.
                if (tb_VideoDuration_EndSeconds.Text == "00:00:00")
                {
                    mediaElement_Input.Close();
                    isSeekingMedia = true;
                    vSlider.SetTimePointToDefault();
                    MainData.main_window.gr_EditVideo.Visibility = Visibility.Hidden;
                    MessageBox.Show("Vedio read error");
                    return;
                }

                vSlider.startMask.Width = 0;
                vSlider.endMask.Width = 0;
                vSlider.endMask.Margin = new Thickness(820, 0, 0, 0);
                vSlider.startMask.Background = this.TryFindResource("Coreliquid_VideoCropper_Mask_Brush") as SolidColorBrush; ;
                vSlider.endMask.Background = this.TryFindResource("Coreliquid_VideoCropper_Mask_Brush") as SolidColorBrush; ;


                // Playback starts at once, and from here timer_Tick keeps it inside the range,
                // which is the full length until the user trims it.
                mediaElement_Input.Source = new Uri(source.Path);
                mediaElement_Input.Play();
                isSeekingMedia = false;
                bt_Play.IsEnabled = true;
                bt_Pause.IsEnabled = true;
                bt_Stop.IsEnabled = true;

                // The share of the timeline the allowed clip length covers. For example, 300 s
                // over a 600 s video gives 0.5, and any video of 300 s or less caps at 1.
                double ratio = (double)silderSpanSeconds / SourceProperty.Duration.TotalSeconds;
                if (ratio >= 1)
                {
                    ratio = 1;
                }
                vSlider.Set_EditVedioSpanRate(ratio, SourceProperty.Duration.TotalSeconds);
                br_Source.Visibility = Visibility.Visible;
            }
            catch
            {
                mediaElement_Input.Close();
                isSeekingMedia = true;
                vSlider.SetTimePointToDefault();
                MainData.main_window.gr_EditVideo.Visibility = Visibility.Hidden;
                MessageBox.Show("Exception: Vedio read error");
            }
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            mediaElement_Input.Close();
            isSeekingMedia = true;
            vSlider.SetTimePointToDefault();
            MainData.main_window.gr_EditVideo.Visibility = Visibility.Hidden;
        }

        private async void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // Both bounds come from the text boxes as hh:mm:ss, so the clip runs in whole seconds
            // even when mediaStart or mediaEnd carry fractions.
            var startTime = GetClipStartTime();
            var endTime = GetClipEndTime();
            
            // For example, an end of 00:05:00 on a 00:04:30 video is rejected here before any file
            // is created.
            if (endTime > SourceProperty.Duration)
            {
                MessageBox.Show("Time setting error");
                return;
            }

            if (endTime < mediaStart)
            {
                MessageBox.Show("Time setting error");
                return;
            }

            var duriationTime = endTime - startTime;
            // The length limit applies only when the caller flagged the input as large in
            // InputVideo. Smaller inputs can keep any length.
            if (duriationTime.TotalSeconds > silderSpanSeconds && bBigger20M == true)
            {
                MessageBox.Show(this.TryFindResource("CoreliquidStringCropperVideo") as string);
                return;
            }

            // The preview is closed before transcoding. The transcoder and the MediaElement would
            // otherwise both hold the source open.
            mediaElement_Input.Close();
            isSeekingMedia = true;
            // Starts from the QVGA MP4 preset, then replaces its bitrate, its size (800 × 480 from
            // the crop ratio fields), its H.264 profile (Baseline) and its frame rate (20/1).
            MediaEncodingProfile mp = MediaEncodingProfile.CreateMp4(Windows.Media.MediaProperties.VideoEncodingQuality.Qvga);
            uint vBitRate = 0;
            uint vHeight = 0;
            uint vWidth = 0;
            vBitRate = (uint)bitRateLimit;
            vWidth = (uint)crop_width_ratio;
            vHeight = (uint)crop_height_ratio;
            mp.Video.Bitrate = vBitRate;
            mp.Video.Height = vHeight;
            mp.Video.Width = vWidth;
            mp.Video.ProfileId = H264ProfileIds.Baseline;
            mp.Video.FrameRate.Numerator = 20;
            mp.Video.FrameRate.Denominator = 1;
            // With no audio profile the output holds only the video stream.
            mp.Audio = null;
            MediaTranscoder transcoder = new MediaTranscoder();
            // A rotation of None with a crop rectangle gives a crop-only video effect. The effect
            // is registered with the transcoder by class id and property set, not as an object.
            VideoTransformEffectDefinition transform = new VideoTransformEffectDefinition();
            transform.Rotation = MediaRotation.None;
            transcoder.ClearEffects();
            string activatableClassId = transform.ActivatableClassId;
            Windows.Foundation.Collections.IPropertySet properties = transform.Properties;
            transcoder.AddVideoEffect(activatableClassId, true, properties);
            // The transcoder trims to the hh:mm:ss bounds parsed above.
            transcoder.TrimStartTime = startTime;
            transcoder.TrimStopTime = endTime;
            String saveFilePath = "";
            try
            {
                // Tells the user when the crop strings don't parse, but the transcode still goes
                // ahead without CropRectangle being assigned.
                transform.CropRectangle = new Windows.Foundation.Rect(double.Parse(tb_Crop_X), double.Parse(tb_Crop_Y), double.Parse(tb_Crop_Width), double.Parse(tb_Crop_Height));
            }
            catch
            {
                MessageBox.Show("Crop value error!");
            }
            DateTime currentTime = DateTime.Now;
            // A 14-digit timestamp down to the second names the file. With GenerateUniqueName, a
            // clash in the same second gets a different name from the folder instead of
            // overwriting.
            string date = currentTime.ToString("yyyyMMddHHmmss");
            saveFilePath = date + ".mp4";
            filename = FilePath + saveFilePath;

            StorageFolder storageFolder = await StorageFolder.GetFolderFromPathAsync(FilePath);
            StorageFile TargetFile = await storageFolder.CreateFileAsync(saveFilePath, CreationCollisionOption.GenerateUniqueName);
            if (source != null && TargetFile != null)
            {
                Canvas_Loading.Visibility = Visibility.Visible;
                story.Begin();
                // Blocks the UI thread for 100 ms after the loading storyboard starts and before
                // the transcode is prepared.
                Thread.Sleep(100);

                try
                {
                    // Preparing checks the source, target and profile together. Only if
                    // CanTranscode is true is the transcode actually started.
                    var a = await transcoder.PrepareFileTranscodeAsync(source, TargetFile, mp);
                    if (a.CanTranscode)
                    {
                        // The transcode is started but not awaited, so this method returns while
                        // it runs. TranscodeComplete does the rest on a background thread, and a
                        // WinRT Completed handler set after the work has finished is still called.
                        var transcode = a.TranscodeAsync();
                        transcode.Progress += TranscodeProgress;
                        transcode.Completed += TranscodeComplete;
                    }
                    else
                    {
                        var b = a.FailureReason;
                        // Each failure reason does the same cleanup and differs only in its
                        // message. The cleanup stops the animation, hides the overlay and closes
                        // the editor through Button_Cancel_Click.
                        switch (b)
                        {
                            case TranscodeFailureReason.InvalidProfile:
                                MessageBox.Show("Invalid Profile!");
                                story.Stop();
                                Canvas_Loading.Visibility = Visibility.Hidden;
                                Button_Cancel_Click(null, null);
                                break;
                            case TranscodeFailureReason.CodecNotFound:
                                MessageBox.Show("Codec Not Found! ");
                                story.Stop();
                                Canvas_Loading.Visibility = Visibility.Hidden;
                                Button_Cancel_Click(null, null);
                                break;
                            default:
                                MessageBox.Show("Unknow error");
                                story.Stop();
                                Canvas_Loading.Visibility = Visibility.Hidden;
                                Button_Cancel_Click(null, null);
                                break;
                        }
                    }
                }
                //if transcode task is cenceled,catch task cenceled exception
                catch (TaskCanceledException)
                {
                    MessageBox.Show("Transcode Canceled");
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    Button_Cancel_Click(null, null);
                }
                catch (Exception)
                {
                    MessageBox.Show("Transcode fail");
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    Button_Cancel_Click(null, null);
                }
            }
            // Runs as soon as the transcode has been started or has failed to start, not when it
            // finishes, so vSlider is back at its defaults while encoding goes on.
            vSlider.SetTimePointToDefault();
        }

        private void MainWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            isMainWindow_mouseenter = true;
        }

        /// <summary>
        /// Leaving the main window ends a drag even if the button is never released over the
        /// rectangle. It clears the move flag and the four edge-resize flags, then publishes the
        /// rectangle's final crop values.
        /// </summary>
        private void MainWindow_MouseLeave(object sender, MouseEventArgs e)
        {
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

        private void TranscodeProgress(IAsyncActionWithProgress<double> asyncInfo, double percent)
        {
            // Runs on a background thread. The percent isn't used, and the action it hands to the
            // UI thread is empty.
            this.Dispatcher.Invoke(new Action(() =>
            {
            }));

        }

        private void TranscodeComplete(IAsyncActionWithProgress<double> asyncInfo, AsyncStatus status)
        {
            // GetResults is only called after a successful transcode, since it rethrows the
            // error of a failed one.
            if (asyncInfo.Status == AsyncStatus.Completed)
            {
                asyncInfo.GetResults();
                // Called off the UI thread, so every WPF element is touched inside
                // Dispatcher.Invoke.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    Thread.Sleep(100);
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    // Adds the new file to the upload panel and makes it the active choice. The
                    // three other preview slots are unchecked and hidden, and the fourth is shown.
                    MainData.main_window.UploadVideo.AddVideoToUI("Video", filename);
                    MainData.main_window.gr_EditVideo.Visibility = Visibility.Hidden;
                    MainData.main_window.UploadVideo.bt_RandioButton_view1.IsChecked = false;
                    MainData.main_window.UploadVideo.bt_RandioButton_view2.IsChecked = false;
                    MainData.main_window.UploadVideo.bt_RandioButton_view3.IsChecked = false;

                    MainData.main_window.UploadVideo.bd_Preview_ScreenSaver1.Visibility = Visibility.Hidden;
                    MainData.main_window.UploadVideo.bd_Preview_ScreenSaver2.Visibility = Visibility.Hidden;
                    MainData.main_window.UploadVideo.bd_Preview_ScreenSaver3.Visibility = Visibility.Hidden;
                    MainData.main_window.UploadVideo.bd_Preview_ScreenSaver4.Visibility = Visibility.Visible;

                    MainData.main_window.UploadVideo.img_Checkmark1.Visibility = Visibility.Hidden;
                    MainData.main_window.UploadVideo.img_Checkmark2.Visibility = Visibility.Hidden;
                    MainData.main_window.UploadVideo.img_Checkmark3.Visibility = Visibility.Hidden;
                    MainData.main_window.UploadVideo.img_Checkmark4.Visibility = Visibility.Visible;
                    // Index 3 is the fourth slot, matching bd_Preview_ScreenSaver4 and
                    // img_Checkmark4 being the visible ones.
                    MainData.main_window.CurrentVideoIndex = 3;
                    MainData.main_window.videoPath = filename;
                    MainData.main_window.RecordVideoInfo();
                    MainData.main_window.UploadVideo.updateFlag = 1;
                }));
            }else
            {
                // Any status other than Completed, such as Canceled or Error, lands here and
                // closes the editor without registering a file.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show("Transcode cancel.");
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    Button_Cancel_Click(null, null);
                }));
            }
        }

        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Restarts at the clip start rather than at zero when the file ends.
            mediaElement_Input.Position = mediaStart;
            mediaElement_Input.Play();
            isSeekingMedia = false;
        }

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
            // Goes back to the clip start and pauses, so Play resumes from the start of the range.
            mediaElement_Input.Position = mediaStart;
            mediaElement_Input.Pause();
        }

        private void Bt_SetStartTime_Click(object sender, RoutedEventArgs e)
        {
            // Formatting as hh:mm:ss and parsing again drops the fraction of a second. For
            // example, 00:01:23.7 becomes 00:01:23, so mediaStart matches the text box exactly.
            mediaStart = TimeSpan.Parse(mediaElement_Input.Position.ToString(@"hh\:mm\:ss"));
            tb_VideoDuration_StartSeconds.Text = mediaStart.ToString(@"hh\:mm\:ss");
        }

        private void Bt_SetEndTime_Click(object sender, RoutedEventArgs e)
        {
            mediaEnd = TimeSpan.Parse(mediaElement_Input.Position.ToString(@"hh\:mm\:ss"));
            tb_VideoDuration_EndSeconds.Text = mediaEnd.ToString(@"hh\:mm\:ss");
        }
        /// <summary>
        /// rate is a 0–1 fraction of the loaded video's length. For example, 0.25 on a 200 s video
        /// gives 50 s and "00:00:50". If NaturalDuration has no TimeSpan yet, the exception is
        /// swallowed and nothing changes.
        /// </summary>
        public void SetClipStartTime(double rate)
        {
            try
            {
                double duriationSeconds = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
                mediaStart = (TimeSpan.FromSeconds(duriationSeconds * rate));
                tb_VideoDuration_StartSeconds.Text = TimeSpan.FromSeconds(duriationSeconds * rate).ToString(@"hh\:mm\:ss");
            }
            catch
            { }

        }

        /// <summary>
        /// Same mapping as SetClipStartTime, applied to mediaEnd and the end text box.
        /// </summary>
        public void SetClipEndTime(double rate)
        {
            try
            {
                double duriationSeconds = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
                mediaEnd = TimeSpan.FromSeconds(duriationSeconds * rate);
                tb_VideoDuration_EndSeconds.Text = TimeSpan.FromSeconds(duriationSeconds * rate).ToString(@"hh\:mm\:ss");
            }
            catch
            { }
        }

        /// <summary>
        /// Updates only the end text box, using the given total length instead of the media's.
        /// mediaEnd and the playback loop stay as they are.
        /// </summary>
        public void SetClipEndTime(double rate, double totalSeconds)
        {
            tb_VideoDuration_EndSeconds.Text = TimeSpan.FromSeconds(totalSeconds * rate).ToString(@"hh\:mm\:ss");
        }

        /// <summary>
        /// The text boxes are what Button_OK_Click trims by. TimeSpan.Parse throws FormatException
        /// on text it can't read.
        /// </summary>
        public TimeSpan GetClipStartTime()
        {
            return TimeSpan.Parse(tb_VideoDuration_StartSeconds.Text.ToString());
        }

        public TimeSpan GetClipEndTime()
        {
            return TimeSpan.Parse(tb_VideoDuration_EndSeconds.Text.ToString());
        }

        private void Crop_Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            ismouseenter = true;
        }

        private void Crop_Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            ismouseenter = false;
        }

        /// <summary>
        /// Runs on every move over the rectangle, whether or not a button is down. With no flag
        /// set, only the cursor shape and crop values are refreshed.
        /// </summary>
        private void Crop_Rectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (isleftbuttondown)
            {
                // Moves by the pointer's offset from the mouse-down anchor, then clamps so the
                // rectangle stays inside br_Source. For example, an 800-wide preview and a
                // 400-wide rectangle keep Left between 0 and 400.
                margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                if (margin.Left < 0)
                {
                    margin.Left = 0;
                }else if(margin.Left > br_Source.Width - Crop_Rectangle.Width)
                {
                    margin.Left = br_Source.Width - Crop_Rectangle.Width;
                }

                if (margin.Top < 0)
                {
                    margin.Top = 0;
                }else if(margin.Top > br_Source.Height - Crop_Rectangle.Height)
                {
                    margin.Top = br_Source.Height - Crop_Rectangle.Height;
                }

                Crop_Rectangle.Margin = margin;
            }
            
            // Only one resize flag is set per mouse-down, so at most one of these handlers runs
            // for a given move.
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

            // MouseEnter and set cursors
            if (ismouseenter)
            {
                // Hit zones are bands one StrokeThickness wide along the border. The top-left and
                // bottom-right corners are tested first, then the other two corners, then the
                // vertical and horizontal edges, so a corner's diagonal cursor beats the edge
                // cursors it overlaps.
                if (e.GetPosition(Crop_Rectangle).X >= 0 &&
                    e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).Y >= 0 &&
                    e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness
                    ||
                    e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width &&
                    e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNWSE;
                }
                else if (e.GetPosition(Crop_Rectangle).X >= 0 &&
                    e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height
                    ||
                    e.GetPosition(Crop_Rectangle).Y >= 0 &&
                    e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNESW;
                }
                else if (e.GetPosition(Crop_Rectangle).X >= 0 &&
                    e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness ||
                    e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
                {
                    Crop_Rectangle.Cursor = Cursors.SizeWE;
                }
                else if (e.GetPosition(Crop_Rectangle).Y >= 0 &&
                    e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness ||
                    e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness &&
                    e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNS;
                }
                else
                {
                    // Anywhere inside the border band shows the move cursor, matching the drag
                    // mode MouseDown picks for that area.
                    Crop_Rectangle.Cursor = Cursors.SizeAll;
                }
            }
            // Keeps the crop strings and the dimming grid tracks in step with every change to the
            // rectangle.
            Crop_Rectangle_Transform();
        }
        private void Crop_Rectangle_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends every kind of drag. The crop values are recomputed only when a video is loaded,
            // since Crop_Rectangle_Transform needs SourceProperty.
            isleftbuttondown = false;   // View area mouseup
            IsCrop_Rectangle_Resize_Right = false;  // Crop_Rectangle Resize Flag mouseup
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
        private void Crop_Rectangle_MouseDown(object sender, MouseEventArgs e)
        {
            // The input and set-time controls stay disabled while a drag is in progress. MouseUp
            // or MainWindow_MouseLeave turns them back on.
            DisableButtons();

            // Corners are tested before edges because each corner zone also lies inside two edge
            // zones. Without this order a corner press would be read as an edge resize.
            if (e.GetPosition(Crop_Rectangle).X >= 0 &&
                e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).Y >= 0 &&
                e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness) {
                IsCrop_Rectangle_Resize_LeftTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width &&
                e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_RightBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= 0 &&
                e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_LeftBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0 &&
                e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
            {
                IsCrop_Rectangle_Resize_RightTop = true;
            }
            else if((e.GetPosition(Crop_Rectangle).X >= 0 &&
                     e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness ))
            {
                IsCrop_Rectangle_Resize_Left = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width )
            {
                IsCrop_Rectangle_Resize_Right = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0 &&
                e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_Top = true;
            }
            else if ( e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_Bottom = true;
            }
            else
            {
                isleftbuttondown = true;
            }

            // These anchors stay fixed for the whole drag. Every handler measures the pointer
            // against them in br_Source coordinates.
            Mouse_X = e.GetPosition(br_Source).X;
            Mouse_Y = e.GetPosition(br_Source).Y;
            Margin_X_Original = Crop_Rectangle.Margin.Left;
            Margin_Y_Original = Crop_Rectangle.Margin.Top;
            Crop_Rectangle_Original_Width = Crop_Rectangle.Width;
            Crop_Rectangle_Original_Height = Crop_Rectangle.Height;
        }

        // transform display image to crop value
        private void Crop_Rectangle_Transform()
        {
            try
            {
                // Scales preview units to source pixels by the preview-to-source ratio. For
                // example, an 800-wide preview of a 1920-wide video maps Left 100 to 100 / 800 ×
                // 1920 = 240.
                tb_Crop_X = ((double)Crop_Rectangle.Margin.Left / (double)br_Source.Width * (double)SourceProperty.Width).ToString();
                tb_Crop_Y = ((double)Crop_Rectangle.Margin.Top / (double)br_Source.Height * (double)SourceProperty.Height).ToString();
                tb_Crop_Width = ((double)Crop_Rectangle.Width / (double)br_Source.Width * (double)SourceProperty.Width).ToString();
                tb_Crop_Height = ((double)Crop_Rectangle.Height / (double)br_Source.Height * (double)SourceProperty.Height).ToString();
                // The four outer grid tracks are sized to the area around the rectangle, so the
                // dimmed mask covers exactly the parts that will be cropped away.
                CropRange_Width_0.Width = new GridLength(Crop_Rectangle.Margin.Left);
                CropRange_Height_0.Height = new GridLength(Crop_Rectangle.Margin.Top);
                CropRange_Width_2.Width = new GridLength(br_Source.Width - (Crop_Rectangle.Margin.Left + Crop_Rectangle.Width));
                CropRange_Height_2.Height = new GridLength(br_Source.Height - (Crop_Rectangle.Margin.Top + Crop_Rectangle.Height));
            }
            catch { }
        }

        // judge input video derection and display when first enter
        private Boolean CheckDerection()
        {
            // Clears any earlier layout rotation so the preview is sized from the file's own width
            // and height.
            mediaElement_Input.LayoutTransform = new RotateTransform() { Angle = 0 };

            try
            {
                if (SourceProperty != null)
                {
                    tb_Crop_Width = SourceProperty.Width.ToString();
                    tb_Crop_Height = SourceProperty.Height.ToString();
                    // Landscape or square input fills the preview's width and scales its height.
                    // For example, with a preview 800 wide, 1920 × 1080 gives 800 × 450. The
                    // rectangle starts 800 × 480, is too tall, and shrinks to 450 high and 800 ×
                    // 450 / 480 = 750 wide.
                    if (SourceProperty.Width >= SourceProperty.Height) // for 16:9 --> 800:480
                    {
                        br_Source.Width = mediaElement_Input.Width;
                        br_Source.Height = ((double)SourceProperty.Height / (double)SourceProperty.Width * br_Source.Width);
                        if (br_Source.Width <= player_width)
                        {
                            Crop_Rectangle.Width = br_Source.Width;
                        }
                        else
                        {
                            Crop_Rectangle.Width = player_width;
                        }
                        Crop_Rectangle.Height = player_height * Crop_Rectangle.Width / player_width;
                        if (Crop_Rectangle.Height > br_Source.Height)
                        {
                            Crop_Rectangle.Height = br_Source.Height;
                            Crop_Rectangle.Width = player_width * Crop_Rectangle.Height / player_height;
                        }
                    }
                    else
                    {
                        // Portrait input fills the preview's height and scales its width. For
                        // example, with a preview 480 high, 1080 × 1920 gives 270 × 480. The
                        // rectangle starts 480 high and 800 wide, too wide, so it becomes 270 ×
                        // 162 to keep 800:480.
                        br_Source.Height = mediaElement_Input.Height;
                        br_Source.Width = ((double)SourceProperty.Width / (double)SourceProperty.Height * br_Source.Height);
                        if (br_Source.Height <= player_width)
                        {
                            Crop_Rectangle.Height = br_Source.Height;
                        }
                        else
                        {
                            Crop_Rectangle.Height = player_width;
                        }
                        Crop_Rectangle.Width = player_width * Crop_Rectangle.Height / player_height;
                        if (Crop_Rectangle.Width > br_Source.Width)
                        {
                            Crop_Rectangle.Width = br_Source.Width;
                            Crop_Rectangle.Height = player_height * Crop_Rectangle.Width / player_width;
                        }
                    }
                }

                // A width or height of zero counts as a file that can't be opened, which also
                // keeps the divisions in Crop_Rectangle_Transform away from zero.
                if (SourceProperty != null && SourceProperty.Width > 0 && SourceProperty.Height > 0)
                {
                    tb_Crop_X = "0";
                    tb_Crop_Y = "0";
                    margin.Left = 0;
                    margin.Top = 0;
                    Crop_Rectangle.Margin = margin;

                    // Centres the rectangle, never going past the top-left edge. In the 1920 ×
                    // 1080 example above, Left = 400 − 375 = 25 and Top = 225 − 225 = 0.
                    double widthDifferent = (double)br_Source.Width / 2 - (double)Crop_Rectangle.Width / 2;
                    double heightDifferent = (double)br_Source.Height / 2 -  (double)Crop_Rectangle.Height / 2;

                    margin.Left = widthDifferent < 0 ? 0 : widthDifferent;
                    margin.Top = heightDifferent < 0 ? 0 : heightDifferent;


                    Crop_Rectangle.Margin = margin;
                    // The mask tracks are zeroed here and sized properly by the next
                    // Crop_Rectangle_Transform call.
                    CropRange_Width_0.Width = new GridLength(0);
                    CropRange_Height_0.Height = new GridLength(0);
                    CropRange_Width_2.Width = new GridLength(0);
                    CropRange_Height_2.Height = new GridLength(0);
                }
                else
                {
                    MessageBox.Show("Unable to open file");
                    Button_Cancel_Click(null, null);
                    return false;
                }
            }
            catch
            {
                MessageBox.Show("Unable to open file");
                Button_Cancel_Click(null, null);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Right-edge resize: the width follows the pointer and the height follows at 800:480. Then
        /// the box is clamped to the room below, then the room to the right, then the 80 × 48
        /// minimum. For example, width 400 dragged by +100 gives 500 × 300. With Top 200 in a
        /// 450-high preview, only 250 fits, so it becomes 250 high and about 416.7 wide.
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
                if(Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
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
                // A drag past the left edge gives a negative width, which WPF refuses with an
                // exception. The rectangle then falls back to the 80 × 48 minimum.
                Crop_Rectangle.Width = (crop_width_ratio / 10);
                Crop_Rectangle.Height = (crop_height_ratio / 10);
            }
        }
        /// <summary>
        /// Left-edge resize keeps the right edge fixed: the width shrinks by whatever the left edge
        /// gains, and the margin moves only when the new size is accepted.
        /// </summary>
        private void Resize_Crop_Rectangle_Left(MouseEventArgs e)
        {
            try
            {
                margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                // When the new left edge would go past zero, the margin is pinned at 0. If the
                // rectangle already fills the space below, it is only shrunk to fit that height.
                // Otherwise only the pinned margin is applied.
                if (margin.Left < 0)
                {
                    margin.Left = 0;
                    if (Crop_Rectangle.Height >= br_Source.Height - Crop_Rectangle.Margin.Top)
                    {
                        Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }else if(Crop_Rectangle.Height < br_Source.Height - Crop_Rectangle.Margin.Top)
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
                        // Going past the bottom clamps the height and returns before the margin is
                        // applied, so the left edge stays where it was.
                        if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                        {
                            Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                            Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                            return;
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
                        // Reached when the width would be negative. The minimum box is placed so
                        // its right edge stays at the anchored position: original Left + original
                        // width − 80.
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
        /// Bottom-edge resize follows the Right handler with the axes swapped: the height follows
        /// the pointer and the width follows at 800:480, within the same bounds.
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
                if(Crop_Rectangle.Width > br_Source.Width - Crop_Rectangle.Margin.Left)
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
        /// Top-edge resize keeps the bottom edge fixed. It follows the Left handler with vertical
        /// movement, clamping against the room to the right instead of below.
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
                    }else if(Crop_Rectangle.Width < br_Source.Width - Crop_Rectangle.Margin.Left)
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
                            return;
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
                        // The minimum box is placed so its bottom edge stays put: original Top +
                        // original height − 48.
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
        /// The bottom-right corner follows horizontal movement only. Vertical movement is ignored,
        /// and the height comes from the width at 800:480, the same as the Right handler.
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
        /// The top-right corner follows vertical movement only, using the same steps as the Top
        /// handler.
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
                            return;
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
        /// The bottom-left corner follows horizontal movement only, using the same steps as the
        /// Left handler.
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
                            return;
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
        /// The top-left corner moves both margins from the vertical offset: Left moves by dy × 800
        /// / 480 so the bottom-right corner stays fixed. For example, dy = 30 moves Top by 30 and
        /// Left by 50, and the box shrinks by 30 in height and 50 in width.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftTop(MouseEventArgs e)
        {
            try
            {
                margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                margin.Left = Margin_X_Original + (e.GetPosition(br_Source).Y - Mouse_Y) * (crop_width_ratio / crop_height_ratio);
                // If either new margin would go below zero, only the local copy is clamped and
                // nothing is applied, so the rectangle stays as it was for that move.
                if (margin.Top < 0)
                {
                    margin.Top = 0;
                }else if( margin.Left < 0)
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

        // Disable Select input video and Save button
        private void DisableButtons()
        {
            // Called at mouse-down so the video can't be replaced and the range can't be changed
            // mid-drag.
            Grid_InputVideo_Control.IsEnabled = false;
            bt_SetStartTime.IsEnabled = false;
            bt_SetEndTime.IsEnabled = false;
        }

        // Enable Select input video and Save buttons
        private void EnableButtons()
        {
            // The set-time buttons come back only when a video is loaded. The input controls
            // always come back.
            if (SourceProperty != null)
            {
                bt_SetStartTime.IsEnabled = true;
                bt_SetEndTime.IsEnabled = true;
            }
            Grid_InputVideo_Control.IsEnabled = true;
        }

        // getting funciont authority
        public static void SetAccessRights(String fileName)
        {
            // Walks every access rule on the path, explicit and inherited, for each identity. When
            // a rule grants less than exactly FullControl, an Allow FullControl rule for that
            // identity is added and written back. An identity with several rules gets a write for
            // each weaker rule.
            FileSecurity fileSecurity = File.GetAccessControl(fileName);
            var rules = fileSecurity.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));
            foreach (System.Security.AccessControl.FileSystemAccessRule rule in rules)
            {
                var identity = rule.IdentityReference.Value;
                if (rule.FileSystemRights != System.Security.AccessControl.FileSystemRights.FullControl)
                {
                    FileSecurity file_sec = File.GetAccessControl(fileName);
                    FileSystemAccessRule permission = new FileSystemAccessRule(identity,System.Security.AccessControl.FileSystemRights.FullControl,System.Security.AccessControl.AccessControlType.Allow);
                    file_sec.AddAccessRule(permission);
                    File.SetAccessControl(fileName, file_sec);
                }
            }
        }

        //create folder and file 
        public static void JudgeAccessRights(String dbpath)
        {
            try
            {
                // Creates the output folder only when it's missing. The full-control rules are
                // added only when the process is in the built-in Administrators role. Any failure
                // is swallowed, and a later Button_OK_Click then fails to open the folder.
                if (!Directory.Exists(dbpath))
                {
                    bool isElevated;
                    using (System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent())
                    {
                        System.Security.Principal.WindowsPrincipal principal = new System.Security.Principal.WindowsPrincipal(identity);
                        isElevated = principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
                    }
                    if (isElevated == true)
                    {
                        Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Case\Video\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                        SetAccessRights(dbpath);
                    }
                    else
                    {
                        Directory.CreateDirectory(string.Format(@"{0}\MSI\PELRAVEL Center\Case\Video\", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)));
                    }
                }
            }
            catch { }
        }
    }
}
