/*
 * Hosts a video trimming and cropping editor: it loads a StorageFile into a preview player, lets
 * the user pick a time range and drag a fixed-aspect crop rectangle over the picture, then
 * transcodes that region to a small H.264 MP4. InputVideo loads the file and calls CheckDerection
 * to size the preview and centre the crop rectangle. The mouse handlers move or resize the
 * rectangle, and Crop_Rectangle_Transform turns it into source-pixel crop strings. Button_OK_Click
 * or SetVideoFormatAsync reads the time labels and those strings, starts a MediaTranscoder, and
 * TranscodeComplete finishes on the UI thread. A 100 ms timer loops playback inside the chosen
 * range and keeps the slider in step.
 */
using CS_CommonAPI;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Windows.Foundation;
using Windows.Media.Effects;
using Windows.Media.MediaProperties;
using Windows.Media.Transcoding;
using Windows.Storage;
using Windows.Storage.FileProperties;

namespace UC_Coreliquid
{
    /// <summary>
    /// Interaction logic for UC_Panel_VideoEditor.xaml
    /// </summary>
    public partial class UC_Panel_VideoEditor : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Full path of the output file, built from the folder and the timestamp name just before
        /// transcoding; TranscodeComplete passes it to the main window's AddVideoToUI.
        /// </summary>
        private string filename = "";

        /// <summary>
        /// Stays null until InputVideo has awaited the file's video properties; the timer,
        /// EnableButtons and the mouse-up handlers test it before using the source size or
        /// duration.
        /// </summary>
        private Windows.Storage.FileProperties.VideoProperties SourceProperty;
        /// <summary>
        /// The file being edited, kept so the transcode methods can pass it to
        /// PrepareFileTranscodeAsync long after InputVideo returned.
        /// </summary>
        private Windows.Storage.StorageFile source;

        /// <summary>
        /// Despite the name this holds a byte count, 167,772,160; the constructor divides it by
        /// bitRateLimit to get the longest allowed clip.
        /// </summary>
        private int sizeLimitMB = 160 * 1024 * 1024;
        /// <summary>
        /// Longest clip in seconds that may be saved when bBigger20M is set; the constructor
        /// overwrites the default, and InputVideo also uses it to size the slider's edit span.
        /// </summary>
        private int silderSpanSeconds = 100;
        private int bitRateLimit = 1024 * 256; // 256KB

        /// <summary>
        /// Bounds of the preview loop: the timer jumps back to mediaStart whenever playback leaves
        /// [mediaStart, mediaEnd).
        /// </summary>
        TimeSpan mediaStart;
        TimeSpan mediaEnd;
        /// <summary>
        /// While true the timer stops writing to the slider; it is set while the player is closed
        /// or reloaded and cleared once playback starts again.
        /// </summary>
        public bool isSeekingMedia;

        /// <summary>
        /// True while the middle of the crop rectangle is being dragged, so MouseMove moves it
        /// instead of resizing it.
        /// </summary>
        bool isleftbuttondown = false;
        /// <summary>
        /// True while the pointer is over the crop rectangle; only then does MouseMove update the
        /// resize cursor.
        /// </summary>
        bool ismouseenter = false;
        bool isMainWindow_mouseenter = false;

        /// <summary>
        /// Edge-resize modes chosen in Crop_Rectangle_MouseDown; at most one mode flag is set per
        /// press, and MouseUp clears them all.
        /// </summary>
        bool IsCrop_Rectangle_Resize_Right = false;
        bool IsCrop_Rectangle_Resize_Left = false;
        bool IsCrop_Rectangle_Resize_Top = false;
        bool IsCrop_Rectangle_Resize_Bottom = false;

        /// <summary>
        /// Working copy of the crop rectangle's margin: Thickness is a struct, so edits here only
        /// take effect once it is assigned back to Crop_Rectangle.Margin.
        /// </summary>
        Thickness margin = new Thickness();
        /// <summary>
        /// Crop region in source-video pixels, kept as text; the transcode methods parse them with
        /// double.Parse, so a value that does not parse shows "Crop value error!".
        /// </summary>
        string tb_Crop_X;
        string tb_Crop_Y;
        string tb_Crop_Width;
        string tb_Crop_Height;
        /// <summary>
        /// Target aspect of the crop rectangle, 320 by 240 for directions 1 and 3 and 240 by 320
        /// otherwise; one tenth of each (32 by 24 or 24 by 32) is also the smallest rectangle the
        /// resize methods allow.
        /// </summary>
        double crop_height_ratio = 240;
        double crop_width_ratio = 320;

        /// <summary>
        /// When set, the transcode methods reject clips longer than silderSpanSeconds.
        /// </summary>
        bool bBigger20M = false;

        /// <summary>
        /// Pointer position in br_Source coordinates at the moment the button went down; every move
        /// and resize measures its offset from this point.
        /// </summary>
        double Mouse_X;
        double Mouse_Y;
        double Margin_X_Original;
        double Margin_Y_Original;
        /// <summary>
        /// Size of the crop rectangle when the press began, so resizing is computed from the start
        /// of the gesture rather than step by step.
        /// </summary>
        double Crop_Rectangle_Original_Width;
        double Crop_Rectangle_Original_Height;

        /// <summary>
        /// Corner-resize modes, set and cleared together with the edge flags above.
        /// </summary>
        bool IsCrop_Rectangle_Resize_RightTop = false;
        bool IsCrop_Rectangle_Resize_LeftTop = false;
        bool IsCrop_Rectangle_Resize_LeftBottom = false;
        bool IsCrop_Rectangle_Resize_RightBottom = false;

        /// <summary>
        /// Spins the loading indicator while a transcode runs; the transcode methods begin it and
        /// every end path stops it.
        /// </summary>
        Storyboard story = new Storyboard();
        System.Windows.Threading.DispatcherTimer timer;

        /// <summary>
        /// Lets the timer report only its first exception; later ones are swallowed so a repeating
        /// failure does not print every 100 ms.
        /// </summary>
        private bool bTimerCatch = true;
        /// <summary>
        /// Display direction read from the main window in InputVideo; CheckDerection uses it to
        /// pick the crop shape.
        /// </summary>
        private int tempDirection = 0;
        public UC_Panel_VideoEditor()
        {
            InitializeComponent();

            //storyboard
            DoubleAnimation LCDLoadingAnima = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            // The animation turns the loading indicator from 0 to 3600 degrees, ten full turns,
            // every 20 seconds, and repeats forever once the storyboard begins.
            RotateTransform CircleLoadingRotateTransform = new RotateTransform();
            LCD_Loading.RenderTransform = CircleLoadingRotateTransform;
            Storyboard.SetTarget(LCDLoadingAnima, LCD_Loading);
            Storyboard.SetTargetProperty(LCDLoadingAnima, new PropertyPath("RenderTransform.Angle"));
            LCDLoadingAnima.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(LCDLoadingAnima);

            //timer
            timer = new System.Windows.Threading.DispatcherTimer();
            // The timer starts here and is never stopped, so timer_Tick runs every 100 ms even
            // before any video is loaded, which is why it guards on SourceProperty and
            // NaturalDuration.
            timer.Interval = TimeSpan.FromMilliseconds(100);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
            // 167,772,160 / 262,144 gives 640 seconds, which the cap below cuts to 300, so a large
            // file may be trimmed to at most five minutes.
            silderSpanSeconds = sizeLimitMB / bitRateLimit;
            if (silderSpanSeconds > 300)// set <= 5 min
                silderSpanSeconds = 300;
        }

        /// <summary>
        /// Runs on the UI thread every 100 ms: it first keeps playback inside the chosen range,
        /// then mirrors the player's length, the range and the position onto the slider.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            //set clip value
            if (SourceProperty != null)
            {
                // Keeps the preview looping over the range: for example, with a 00:00:10 to
                // 00:00:20 range, reaching 20 s or being before 10 s sends the player back to 10
                // s.
                if (mediaElement_Input.Position < mediaStart ||
                   mediaElement_Input.Position >= mediaEnd)
                {
                    mediaElement_Input.Position = mediaStart;
                }
            }

            //drag slider
            if (isSeekingMedia == false)
            {
                // Slider units are seconds; SelectionStart and SelectionEnd show the chosen range
                // and Value follows the playhead.
                try
                {
                    // Check if video is available
                    if (mediaElement_Input != null && mediaElement_Input.NaturalDuration.HasTimeSpan)
                    {
                        // set max length
                        double tot = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;

                        vSlider._slider.Maximum = tot;
                        vSlider._slider.Minimum = TimeSpan.FromSeconds(0).TotalSeconds;


                        vSlider._slider.SelectionStart = mediaStart.TotalSeconds;
                        vSlider._slider.SelectionEnd = mediaEnd.TotalSeconds;
                        vSlider._slider.Value = mediaElement_Input.Position.TotalSeconds;
                    }
                }
                catch (Exception er)
                {
                    // Only the first error is printed; afterwards the flag stays false for the
                    // lifetime of this control.
                    if (bTimerCatch)
                    {
                        DataCenter.Print(er.Message);
                        bTimerCatch = false;
                    }
                }
            }//end drag slider
        }

        /// <summary>
        /// Loads a new video: it reads its properties, picks the crop shape from the display
        /// direction, lets CheckDerection size the preview, then resets the range to the full
        /// length and starts playback. Being async void, callers cannot await it, and exceptions
        /// from the await are not caught here.
        /// </summary>
        public async void InputVideo(StorageFile _source, bool _bBigger20M)
        {
            source = _source;
            // Before this await completes, SourceProperty may still hold the previous file's
            // properties, since it is only replaced here.
            SourceProperty = await _source.Properties.GetVideoPropertiesAsync();
            filename = "";
            bBigger20M = _bBigger20M;

            if (DataCenter.main_window_s != null)
                tempDirection = DataCenter.main_window_s.Panel_DirectionSetting.CurrentDirection;

            // Directions 1 and 3 get a 320 by 240 crop shape; every other value, including 0 when
            // no main window exists, gets 240 by 320.
            switch (tempDirection)
            {
                case 1://lanscape
                    crop_width_ratio = 320;
                    crop_height_ratio = 240;
                    break;
                case 3://180
                    crop_width_ratio = 320;
                    crop_height_ratio = 240;
                    break;
                default://portrait
                    crop_width_ratio = 240;
                    crop_height_ratio = 320;
                    break;
            }

            // CheckDerection returns false after showing an error and cancelling the editor, in
            // which case the player and slider are left as they were.
            if (CheckDerection())
            {
                mediaElement_Input.Close();

                isSeekingMedia = true;

                // The range starts as the whole video, and the labels that GetClipStartTime and
                // GetClipEndTime parse are set to match.
                mediaStart = new TimeSpan(0, 0, 0);
                mediaEnd = SourceProperty.Duration;

                tb_VideoDuration_StartSeconds.Text = "00:00:00";
                tb_VideoDuration_EndSeconds.Text = SourceProperty.Duration.ToString("hh\\:mm\\:ss");

                vSlider.startMask.Width = 0;
                vSlider.endMask.Width = 0;
                vSlider.endMask.Margin = new Thickness(820, 0, 0, 0);
                vSlider.startMask.Background = TryFindResource("Coreliquid_VideoCropper_Mask_Brush") as SolidColorBrush;
                vSlider.endMask.Background = TryFindResource("Coreliquid_VideoCropper_Mask_Brush") as SolidColorBrush;
                mediaElement_Input.Source = new Uri(source.Path);
                mediaElement_Input.Play();
                isSeekingMedia = false;

                bt_Play.IsEnabled = true;
                bt_Pause.IsEnabled = true;
                bt_Stop.IsEnabled = true;


                // Fraction of the whole video the slider's edit span may cover: with the 300 s
                // limit, a 600 s video gives 0.5, and a 120 s video gives 2.5, which is capped to
                // 1.
                double rate = (double)silderSpanSeconds / SourceProperty.Duration.TotalSeconds;

                if (rate >= 1)
                    rate = 1;
                vSlider.Set_EditVedioSpanRate(rate, SourceProperty.Duration.TotalSeconds);

                br_Source.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Closes the editor: it stops and releases the player, stops slider updates, resets the
        /// slider and hides the editor grid and the main window's mask. It ignores its arguments,
        /// so the rest of this class calls it with nulls to abort.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            mediaElement_Input.Close();

            // Keeps the timer from touching the slider while no media is open.
            isSeekingMedia = true;

            vSlider.SetTimePointToDefault();

            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.gridEditVideo.Visibility = Visibility.Hidden;
            }

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        /// <summary>
        /// Validates the chosen range, builds a fixed MP4 profile for the display direction, and
        /// starts an asynchronous transcode of the cropped, trimmed clip. The method returns once
        /// transcoding has started; TranscodeComplete handles the result. Errors before that point
        /// are shown and the editor is cancelled.
        /// </summary>
        private async void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The range is read from the labels, not from mediaStart and mediaEnd, so it has
                // whole-second precision.
                TimeSpan st = GetClipStartTime();
                TimeSpan et = GetClipEndTime();


                if (et > SourceProperty.Duration)
                {
                    System.Windows.MessageBox.Show("Time setting error");
                    return;
                }
                // This compares against mediaStart rather than the label start, so an end before
                // the loop start is refused.
                if (et < mediaStart)
                {
                    System.Windows.MessageBox.Show("Time setting error");
                    return;
                }
                TimeSpan spanTime = et - st;
                // The length limit applies only to files flagged as big; shorter spans, or any
                // span of a small file, pass.
                if (spanTime.TotalSeconds > silderSpanSeconds && bBigger20M)
                {
                    System.Windows.MessageBox.Show(TryFindResource("CoreliquidStringCropperVideo") as string );
                    return;
                }

                mediaElement_Input.Close();

                isSeekingMedia = true;

                string bindFolderPath = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\Image";
                // Output is H.264 Baseline in MP4 at 262,144 bits per second and 30 frames per
                // second, sized 320 by 240 for directions 1 and 3 and 240 by 320 otherwise, with
                // the audio stream removed.
                MediaEncodingProfile profile = MediaEncodingProfile.CreateMp4(Windows.Media.MediaProperties.VideoEncodingQuality.Qvga);
                uint bitrate = 0;
                uint rateX = 0, rateY = 0;
                bitrate = 256 * 1024;
                int direction = 0;

                if (DataCenter.main_window_s != null)
                    direction = DataCenter.main_window_s.Panel_DirectionSetting.CurrentDirection;

                // The direction also picks the H or V subfolder, so landscape and portrait clips
                // are stored apart.
                switch (direction)
                {
                    case 1: //Landscape
                        bindFolderPath += "H\\";
                        rateX = 320; rateY = 240;
                        break;
                    case 3:  //180
                        bindFolderPath += "H\\";
                        rateX = 320; rateY = 240;
                        break;
                    default: //Portrait
                        bindFolderPath += "V\\";
                        rateX = 240; rateY = 320;
                        break;
                }
                profile.Video.Bitrate = bitrate;
                profile.Video.Height = rateY;
                profile.Video.Width = rateX;
                profile.Video.ProfileId = Windows.Media.MediaProperties.H264ProfileIds.Baseline;
                profile.Video.FrameRate.Numerator = 30;
                profile.Video.FrameRate.Denominator = 1;
                profile.Audio = null;

                MediaTranscoder transOperation = new MediaTranscoder();
                // A transform effect with no rotation, registered on the transcoder by class id
                // together with its property set, carries the crop rectangle.
                var mcrop = new VideoTransformEffectDefinition();
                mcrop.Rotation = Windows.Media.MediaProperties.MediaRotation.None;
                //cut
                transOperation.ClearEffects();
                string ce = mcrop.ActivatableClassId;
                transOperation.AddVideoEffect(ce, true, mcrop.Properties);// crop
                // Trim times are offsets into the source, so the output lasts et minus st.
                transOperation.TrimStartTime = st;
                transOperation.TrimStopTime = et;
                try
                {
                    // A crop string that does not parse only shows a message; execution continues
                    // and the transcode proceeds.
                    mcrop.CropRectangle = new Windows.Foundation.Rect(
                    double.Parse(tb_Crop_X),
                    double.Parse(tb_Crop_Y),
                    double.Parse(tb_Crop_Width),
                    double.Parse(tb_Crop_Height));
                }
                catch
                {
                    System.Windows.MessageBox.Show("Crop value error!");
                }


                DateTime dt = DateTime.Now;
                // The output name is the current local time to the second, for example
                // 20240102030405.mp4.
                string fileName = dt.ToString("yyyyMMddHHmmss") + ".mp4";
                filename = bindFolderPath + fileName;


                var fileFolder = await StorageFolder.GetFolderFromPathAsync(bindFolderPath);
                // GenerateUniqueName lets a second save within the same second create a new file
                // instead of failing or overwriting.
                var dest_DefaultPath = await fileFolder.CreateFileAsync(fileName, CreationCollisionOption.GenerateUniqueName);
                if (source != null && dest_DefaultPath != null)
                {
                    Canvas_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    //start story
                    story.Begin();
                    Thread.Sleep(100);
                    // Preparing checks that the source, destination and profile can be transcoded;
                    // the loading overlay and mask are already shown, so every failure path below
                    // has to hide them again.
                    PrepareTranscodeResult prepareOp = await transOperation.PrepareFileTranscodeAsync(source, dest_DefaultPath, profile);
                    if (prepareOp.CanTranscode)
                    {
                        // TranscodeAsync starts the work and returns at once; the Completed
                        // handler attached next does the cleanup on success or failure.
                        IAsyncActionWithProgress<double> t_Transcode = prepareOp.TranscodeAsync();
                        t_Transcode.Progress += TranscodeProgress;
                        t_Transcode.Completed += TranscodeComplete;
                    }
                    else
                    {
                        // A source that cannot be transcoded gets a message chosen by failure
                        // reason, and then the same teardown as a cancel.
                        switch (prepareOp.FailureReason)
                        {
                            case Windows.Media.Transcoding.TranscodeFailureReason.CodecNotFound:
                                System.Windows.MessageBox.Show("Codec Not Found! ");
                                break;
                            case Windows.Media.Transcoding.TranscodeFailureReason.InvalidProfile:
                                System.Windows.MessageBox.Show("Invalid Profile!");
                                break;
                            default:
                                System.Windows.MessageBox.Show("Unknow error");
                                break;
                        }
                        story.Stop();
                        Canvas_Loading.Visibility = Visibility.Hidden;
                        Button_Cancel_Click(null, null);
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }//else
                } //if
            }
            catch (TaskCanceledException)
            {
                // TaskCanceledException comes from one of the awaited calls above; the UI is reset
                // and the editor closed.
                System.Windows.MessageBox.Show("Transcode Canceled");
                story.Stop();
                Canvas_Loading.Visibility = Visibility.Hidden;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                Button_Cancel_Click(null, null);
            }
            catch (Exception)
            {
                // Any other failure, such as a missing output folder or a bad time label, gets the
                // same teardown with a generic message.
                System.Windows.MessageBox.Show("Transcode fail");
                story.Stop();
                Canvas_Loading.Visibility = Visibility.Hidden;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                Button_Cancel_Click(null, null);
            }

            // Runs after a started transcode, after a failure and after the catch blocks, but the
            // early returns for invalid times skip it and leave the slider as it is.
            vSlider.SetTimePointToDefault();
        }

        private void MainWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            isMainWindow_mouseenter = true;
        }

        /// <summary>
        /// Leaving the main window ends a move or edge resize as if the button had been released,
        /// so a release outside the window cannot leave the rectangle following the pointer.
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
            this.Dispatcher.Invoke(() =>
            {
            });
        }
        /// <summary>
        /// Called by the transcode operation when it ends, not on the UI thread, so all UI work
        /// goes through Dispatcher.Invoke.
        /// </summary>
        private void TranscodeComplete(IAsyncActionWithProgress<double> asyncInfo, AsyncStatus status)
        {
            // GetResults is only called after a successful transcode, since it rethrows the
            // error of a failed one.
            if (asyncInfo.Status == AsyncStatus.Completed)
            {
                asyncInfo.GetResults();
                // On success the overlay and mask are hidden, the new file is handed to the main
                // window's video list, and the editor grid is hidden.
                this.Dispatcher.Invoke(() =>
                {
                    Thread.Sleep(100);
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;

                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.AddVideoToUI("Video", filename);
                        DataCenter.main_window_s.gridEditVideo.Visibility = Visibility.Hidden;
                    }

                });
            }
            else
            {
                // Both cancellation and error end up here, and both report "Transcode cancel."
                // before the editor is closed.
                this.Dispatcher.Invoke(() =>
                {
                    System.Windows.MessageBox.Show("Transcode cancel.");
                    story.Stop();
                    Canvas_Loading.Visibility = Visibility.Hidden;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Button_Cancel_Click(null, null);
                });
            }
        }

        /// <summary>
        /// Restarts playback from the start of the range rather than from zero, keeping the preview
        /// looping over the chosen range.
        /// </summary>
        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            this.mediaElement_Input.Position = mediaStart;
            this.mediaElement_Input.Play();
            isSeekingMedia = false;
        }

        /// <summary>
        /// Releases the player when it leaves the visual tree; the handler casts sender, so it is
        /// only meant for MediaElement sources.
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
        /// <summary>
        /// "Stop" returns to the start of the range and pauses, unlike MediaElement.Stop, which
        /// goes to the start of the media.
        /// </summary>
        private void bt_Stop_Click(object sender, RoutedEventArgs e)
        {
            mediaElement_Input.Position = mediaStart;
            mediaElement_Input.Pause();
        }
        private void Bt_SetStartTime_Click(object sender, RoutedEventArgs e)
        {
            // The round trip through hh\:mm\:ss truncates to whole seconds. Example: 00:01:07.8
            // becomes 00:01:07. The label is updated to match mediaStart.
            mediaStart = TimeSpan.Parse(mediaElement_Input.Position.ToString("hh\\:mm\\:ss"));
            tb_VideoDuration_StartSeconds.Text = mediaStart.ToString("hh\\:mm\\:ss");
        }
        private void Bt_SetEndTime_Click(object sender, RoutedEventArgs e)
        {
            // Truncated to whole seconds the same way as the start time, so an end picked at
            // 00:02:09.9 is stored as 00:02:09.
            mediaEnd = TimeSpan.Parse(mediaElement_Input.Position.ToString("hh\\:mm\\:ss"));
            tb_VideoDuration_EndSeconds.Text = mediaEnd.ToString("hh\\:mm\\:ss");
        }

        /// <summary>
        /// Sets the range start as a fraction of the loaded media's length: rate 0.25 of a 200 s
        /// video gives 50 s. mediaStart keeps the fraction of a second, while the label drops it.
        /// NaturalDuration has to hold a time span, so media must be open.
        /// </summary>
        public void SetClipStartTime(double rate)
        {
            double tot = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;

            mediaStart = TimeSpan.FromSeconds(tot * rate);
            tb_VideoDuration_StartSeconds.Text = TimeSpan.FromSeconds(tot * rate).ToString("hh\\:mm\\:ss");
        }
        /// <summary>
        /// Same as SetClipStartTime for the end; a rate of 1 gives the full length.
        /// </summary>
        public void SetClipEndTime(double rate)
        {
            double tot = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
            mediaEnd = TimeSpan.FromSeconds(tot * rate);
            tb_VideoDuration_EndSeconds.Text = TimeSpan.FromSeconds(tot * rate).ToString("hh\\:mm\\:ss");
        }
        /// <summary>
        /// ClipDuration_Max
        /// </summary>
        /// <param name="rate"></param>
        /// <param name="totalSeconds"></param>
        public void SetClipEndTime(double rate, double totalSeconds)
        {
            // Unlike the single-argument overload, this changes only the label and leaves mediaEnd
            // alone, so the saved clip's end moves but the preview loop does not.
            tb_VideoDuration_EndSeconds.Text = TimeSpan.FromSeconds(totalSeconds * rate).ToString("hh\\:mm\\:ss");
        }
        /// <summary>
        /// The labels are the authority for the trim times; TimeSpan.Parse reads their hh:mm:ss
        /// text back, and throws if it has been changed to something unparsable.
        /// </summary>
        public TimeSpan GetClipStartTime()
        {
            return TimeSpan.Parse(tb_VideoDuration_StartSeconds.Text.ToString());
        }
        public TimeSpan GetClipEndTime()
        {
            return TimeSpan.Parse(tb_VideoDuration_EndSeconds.Text.ToString());
        }
        
        /// <summary>
        /// Tracks hover so MouseMove only changes the cursor while the pointer is over the
        /// rectangle.
        /// </summary>
        private void Crop_Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            ismouseenter = true;
        }

        private void Crop_Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            ismouseenter = false;
        }

        /// <summary>
        /// Applies the active gesture first (a move, or the resize whose flag MouseDown set), then
        /// updates the resize cursor for the pointer's position, then recomputes the crop strings
        /// and surrounding grid.
        /// </summary>
        private void Crop_Rectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (isleftbuttondown == true)
            {
                // The new position is the original margin plus the pointer's offset, clamped so
                // the rectangle stays inside br_Source: with a width of 800 and a rectangle width
                // of 600, Left is held between 0 and 200.
                margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - (Mouse_X));
                margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - (Mouse_Y));
                //
                if (margin.Left < 0)
                {
                    margin.Left = 0;
                }
                else if (margin.Left > br_Source.Width - Crop_Rectangle.Width)
                {
                    margin.Left = br_Source.Width - Crop_Rectangle.Width;
                }
                //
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
            // MouseDown sets at most one of these flags, so at most one resize method runs per
            // move.
            if (IsCrop_Rectangle_Resize_Right == true)
            {
                Resize_Crop_Rectangle_Right(e);
            }
            if (IsCrop_Rectangle_Resize_Left == true)
            {
                Resize_Crop_Rectangle_Left(e);
            }
            if (IsCrop_Rectangle_Resize_Top == true)
            {
                Resize_Crop_Rectangle_Top(e);
            }
            if (IsCrop_Rectangle_Resize_Bottom == true)
            {
                Resize_Crop_Rectangle_Bottom(e);
            }
            if (IsCrop_Rectangle_Resize_RightBottom == true)
            {
                Resize_Crop_Rectangle_RightBottom(e);
            }
            if (IsCrop_Rectangle_Resize_RightTop == true)
            {
                Resize_Crop_Rectangle_RightTop(e);
            }
            if (IsCrop_Rectangle_Resize_LeftBottom == true)
            {
                Resize_Crop_Rectangle_LeftBottom(e);
            }
            if (IsCrop_Rectangle_Resize_LeftTop == true)
            {
                Resize_Crop_Rectangle_LeftTop(e);
            }
            // Hit bands are StrokeThickness wide along each side: top-left and bottom-right
            // corners give the diagonal NWSE cursor, the other two corners NESW, the side bands
            // the horizontal or vertical cursor, and the inside the move cursor. Corners are
            // tested first because they also lie in two side bands.
            if (ismouseenter == true)
            {
                if (e.GetPosition(Crop_Rectangle as IInputElement).X >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.StrokeThickness &&
                        e.GetPosition(Crop_Rectangle as IInputElement).Y >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.StrokeThickness ||
                        e.GetPosition(Crop_Rectangle as IInputElement).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.Width &&
                        e.GetPosition(Crop_Rectangle as IInputElement).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.Height)
                {
                    Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeNWSE;
                }
                else if (e.GetPosition(Crop_Rectangle as IInputElement).X >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.StrokeThickness &&
                        e.GetPosition(Crop_Rectangle as IInputElement).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.Height ||
                        e.GetPosition(Crop_Rectangle as IInputElement).Y >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.StrokeThickness &&
                        e.GetPosition(Crop_Rectangle as IInputElement).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.Width)
                {
                    Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeNESW;
                }
                else if (e.GetPosition(Crop_Rectangle as IInputElement).X >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.StrokeThickness ||
                        e.GetPosition(Crop_Rectangle as IInputElement).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.Width)
                {
                    Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeWE;
                }
                else if (e.GetPosition(Crop_Rectangle as IInputElement).Y >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.StrokeThickness ||
                        e.GetPosition(Crop_Rectangle as IInputElement).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.Height)
                {
                    Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeNS;
                }
                else
                {
                    Crop_Rectangle.Cursor = System.Windows.Input.Cursors.SizeAll;
                }
            }
            // Runs on every move, even without a gesture; if no source is loaded the exception is
            // swallowed inside.
            Crop_Rectangle_Transform();
        }

        /// <summary>
        /// Ends every move and resize gesture, then refreshes the crop strings and re-enables the
        /// playback controls.
        /// </summary>
        private void Crop_Rectangle_MouseUp(object sender, MouseEventArgs e)
        {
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
        /// Chooses the gesture from where the press lands: inside a StrokeThickness band at the
        /// border it is a resize, elsewhere a move. The playback controls stay disabled until
        /// release.
        /// </summary>
        private void Crop_Rectangle_MouseDown(object sender, MouseEventArgs e)
        {
            DisableButtons();
            // Corners are checked before edges, since a corner point is also inside both adjacent
            // edge bands; the order among the corners only matters if the bands overlap on a very
            // small rectangle.
            if (e.GetPosition(Crop_Rectangle as IInputElement).X >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle as IInputElement).Y >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_LeftTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle as IInputElement).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.Width &&
                e.GetPosition(Crop_Rectangle as IInputElement).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_RightBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle as IInputElement).X >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle as IInputElement).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_LeftBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle as IInputElement).Y >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.StrokeThickness &&
                e.GetPosition(Crop_Rectangle as IInputElement).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.Width)
            {
                IsCrop_Rectangle_Resize_RightTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle as IInputElement).X >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_Left = true;
            }
            else if (e.GetPosition(Crop_Rectangle as IInputElement).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).X <= Crop_Rectangle.Width)
            {
                IsCrop_Rectangle_Resize_Right = true;
            }
            else if (e.GetPosition(Crop_Rectangle as IInputElement).Y >= 0 && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.StrokeThickness)
            {
                IsCrop_Rectangle_Resize_Top = true;
            }
            else if (e.GetPosition(Crop_Rectangle as IInputElement).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle as IInputElement).Y <= Crop_Rectangle.Height)
            {
                IsCrop_Rectangle_Resize_Bottom = true;
            }
            else
            {
                // The press is inside the border bands, so the whole rectangle is dragged.
                isleftbuttondown = true;
            }
            // The starting pointer position, margin and size are saved for every kind of gesture,
            // since each move method computes from these.
            Mouse_X = e.GetPosition(br_Source).X;
            Mouse_Y = e.GetPosition(br_Source).Y;
            Margin_X_Original = Crop_Rectangle.Margin.Left;
            Margin_Y_Original = Crop_Rectangle.Margin.Top;
            Crop_Rectangle_Original_Width = Crop_Rectangle.Width;
            Crop_Rectangle_Original_Height = Crop_Rectangle.Height;
        }

        /// <summary>
        /// Maps the on-screen rectangle to source pixels by scaling with source size over preview
        /// size, and sizes the grid rows and columns around it to the uncovered space. Any
        /// exception, such as from a null SourceProperty, is swallowed and leaves the previous
        /// values.
        /// </summary>
        private void Crop_Rectangle_Transform()
        {
            try
            {
                // With a preview width of 800 and a 1920-pixel source, a Left of 100 becomes X =
                // 240 and a width of 600 becomes 1440.
                tb_Crop_X = (Crop_Rectangle.Margin.Left / br_Source.Width * SourceProperty.Width).ToString();
                tb_Crop_Y = (Crop_Rectangle.Margin.Top / br_Source.Height * SourceProperty.Height).ToString();
                tb_Crop_Width = (Crop_Rectangle.Width / br_Source.Width * SourceProperty.Width).ToString();
                tb_Crop_Height = (Crop_Rectangle.Height / br_Source.Height * SourceProperty.Height).ToString();
                // The first row and column take the space before the rectangle and the last ones
                // the space after it, so these four lengths and the rectangle add up to
                // br_Source's size.
                CropRange_Width_0.Width = new GridLength(Crop_Rectangle.Margin.Left);
                CropRange_Height_0.Height = new GridLength(Crop_Rectangle.Margin.Top);
                CropRange_Width_2.Width = new GridLength(br_Source.Width - (Crop_Rectangle.Margin.Left + Crop_Rectangle.Width));
                CropRange_Height_2.Height = new GridLength(br_Source.Height - (Crop_Rectangle.Margin.Top + Crop_Rectangle.Height));
            }
            catch { }
        }

        /// <summary>
        /// Sizes br_Source to the video's aspect inside the player, fits a crop rectangle of the
        /// display's aspect into it, and centres the rectangle. It returns false, after showing a
        /// message and cancelling, when the source has no usable size or anything here throws.
        /// </summary>
        private bool CheckDerection()
        {
            // Clears any earlier rotation of the player before measuring.
            mediaElement_Input.LayoutTransform = new RotateTransform() { Angle = 0 };

            try
            {
                if (SourceProperty != null)
                {

                    // The crop strings start out as the full source size, with X and Y set to 0
                    // further down.
                    tb_Crop_Width = SourceProperty.Width.ToString();
                    tb_Crop_Height = SourceProperty.Height.ToString();

                    // A wide or square source fills the player's width and the height follows the
                    // aspect; a tall source fills the player's height and the width follows.
                    if (SourceProperty.Width >= SourceProperty.Height)
                    {
                        br_Source.Width = mediaElement_Input.Width;

                        // For example, a 1920 by 1080 source in a player 800 wide gives a preview
                        // 450 high; for direction 1 the rectangle height is then 450, under the
                        // 510 cap, and its width is 320 × 450 / 240 = 600.
                        br_Source.Height = (SourceProperty.Height / (double)SourceProperty.Width) * br_Source.Width;
                        // Landscape rectangles are limited by height, at most 510, and portrait
                        // rectangles by height, at most 680, each taking the width from the 4:3 or
                        // 3:4 shape.
                        if (tempDirection == 1 || tempDirection == 3)
                        {
                            if (br_Source.Height <= 510)//540 - 30
                                Crop_Rectangle.Height = br_Source.Height;
                            else
                                Crop_Rectangle.Height = 510;
                            Crop_Rectangle.Width = 320 * Crop_Rectangle.Height / 240;
                        }
                        else//Portait
                        {
                            if (br_Source.Height <= 680)
                                Crop_Rectangle.Height = br_Source.Height;
                            else
                                Crop_Rectangle.Height = 680;
                            Crop_Rectangle.Width = 240 * Crop_Rectangle.Height / 320;
                        }
                    }
                    else if (SourceProperty.Width < SourceProperty.Height)
                    {
                        // For a tall source the rectangle may come out wider or taller than the
                        // preview, so both branches below shrink it back along the other side
                        // while keeping its shape.
                        br_Source.Height = mediaElement_Input.Height;

                        br_Source.Width = (SourceProperty.Width / (double)SourceProperty.Height) * br_Source.Height;
                        if (tempDirection == 1 || tempDirection == 3)
                        {
                            if (br_Source.Height <= 510)//540 - 30
                                Crop_Rectangle.Height = br_Source.Height;
                            else
                                Crop_Rectangle.Height = 510;
                            Crop_Rectangle.Width = 320 * Crop_Rectangle.Height / 240;
                            // If the 4:3 width overflows a narrow preview, the width becomes the
                            // preview width and the height is recomputed from it.
                            if (Crop_Rectangle.Width > br_Source.Width)
                            {
                                Crop_Rectangle.Width = br_Source.Width;
                                Crop_Rectangle.Height = 240 * Crop_Rectangle.Width / 320;
                            }
                        }
                        else//Portait
                        {
                            if (br_Source.Width <= 510)//540 - 30
                                Crop_Rectangle.Width = br_Source.Width;
                            else
                                Crop_Rectangle.Width = 510;
                            Crop_Rectangle.Height = 320 * Crop_Rectangle.Width / 240;
                            if (Crop_Rectangle.Height > br_Source.Height)
                            {
                                Crop_Rectangle.Height = br_Source.Height;
                                Crop_Rectangle.Width = 240 * Crop_Rectangle.Height / 320;
                            }
                        }
                    }
                }


                // A zero width or height would make the preview size meaningless, so the file is
                // refused.
                if (SourceProperty != null &&
                    SourceProperty.Width > 0 && SourceProperty.Height > 0)
                {
                    tb_Crop_X = "0";
                    tb_Crop_Y = "0";
                    margin.Left = 0;
                    margin.Top = 0;
                    Crop_Rectangle.Margin = margin;

                    // Centres the rectangle; in the 1920 by 1080 example, Left is 400 − 300 = 100
                    // and Top is 225 − 225 = 0. Negative offsets are clamped to 0.
                    double xx = br_Source.Width / 2 - Crop_Rectangle.Width / 2;
                    double yy = br_Source.Height / 2 - Crop_Rectangle.Height / 2;

                    margin.Left = xx < 0 ? 0 : xx;
                    margin.Top = yy < 0 ? 0 : yy;

                    Crop_Rectangle.Margin = margin;
                    CropRange_Width_0.Width = new GridLength(0);
                    CropRange_Height_0.Height = new GridLength(0);
                    CropRange_Width_2.Width = new GridLength(0);
                    CropRange_Height_2.Height = new GridLength(0);
                }
                else
                {
                    // Reached when the properties are missing or report a zero size.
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
        /// Widens or narrows from the right edge, keeping the left edge still. The height follows
        /// the aspect, is limited by the space below the top, then the width is limited by the
        /// space to the right, with a floor of one tenth of the ratio. For example, at 4:3 a
        /// 600-wide rectangle dragged 60 right becomes 660 by 495; if only 450 is free below, it
        /// ends 600 by 450.
        /// </summary>
        private void Resize_Crop_Rectangle_Right(MouseEventArgs e)
        {
            try
            {
                Crop_Rectangle.Width = Crop_Rectangle_Original_Width + (e.GetPosition(br_Source).X - Mouse_X);

                // Height is derived from width, so the rectangle's shape never changes during a
                // resize.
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
                else if (Crop_Rectangle.Width < crop_width_ratio / 10)
                {
                    Crop_Rectangle.Width = crop_width_ratio / 10;
                    Crop_Rectangle.Height = crop_height_ratio / 10;
                }
            }
            catch
            {
                // A drag left past the left edge makes the width negative, which
                // FrameworkElement.Width rejects by throwing; this catch then applies the minimum
                // size.
                Crop_Rectangle.Width = crop_width_ratio / 10;
                Crop_Rectangle.Height = crop_height_ratio / 10;
            }
        }

        /// <summary>
        /// Moves the left edge while keeping the right edge still: the margin moves by the pointer
        /// offset and the width shrinks by the same amount. The height follows the aspect and is
        /// limited by the space below the top.
        /// </summary>
        private void Resize_Crop_Rectangle_Left(MouseEventArgs e)
        {
            try
            {
                margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);
                // Past the left border of the preview the margin is held at 0 and the rectangle is
                // not widened further; it is only shrunk if it no longer fits below the top.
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
                        // The margin is only applied when the new size is kept: if the height had
                        // to be clamped, or the minimum was applied, the left edge does not move.
                        Crop_Rectangle.Width = Crop_Rectangle_Original_Width - (e.GetPosition(br_Source).X - Mouse_X);
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        if (Crop_Rectangle.Height > br_Source.Height - Crop_Rectangle.Margin.Top)
                        {
                            Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                            Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                            // After this clamp the width has changed but the margin was not
                            // applied, so the right edge shifts instead of staying fixed.
                            return;
                        }
                        else if (Crop_Rectangle.Width < crop_width_ratio / 10)
                        {
                            Crop_Rectangle.Width = crop_width_ratio / 10;
                            Crop_Rectangle.Height = crop_height_ratio / 10;
                        }
                        else
                        {
                            Crop_Rectangle.Margin = margin;
                        }
                    }
                    catch
                    {
                        // A negative width lands here; the rectangle becomes the minimum size and
                        // is placed so its right edge stays where it was. For example, Left 100
                        // and width 600 at 4:3 give a new Left of 700 − 32 = 668.
                        margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - crop_width_ratio / 10;
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        Crop_Rectangle.Margin = margin;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same as the right-edge resize but driven by vertical motion: the height grows by the
        /// pointer offset and the width follows the aspect, then both are limited by the space
        /// below and to the right.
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
                else if (Crop_Rectangle.Width < crop_width_ratio / 10)
                {
                    Crop_Rectangle.Width = crop_width_ratio / 10;
                    Crop_Rectangle.Height = crop_height_ratio / 10;
                }
            }
            catch
            {
                Crop_Rectangle.Width = crop_width_ratio / 10;
                Crop_Rectangle.Height = crop_height_ratio / 10;
            }
        }

        /// <summary>
        /// Moves the top edge while keeping the bottom still; the width follows the aspect and is
        /// limited by the space to the right of the rectangle.
        /// </summary>
        private void Resize_Crop_Rectangle_Top(MouseEventArgs e)
        {
            try
            {
                margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                // Above the top of the preview the margin is held at 0 and the rectangle is only
                // shrunk if it no longer fits to the right.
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
                        else if (Crop_Rectangle.Height < crop_height_ratio / 10)
                        {
                            Crop_Rectangle.Width = crop_width_ratio / 10;
                            Crop_Rectangle.Height = crop_height_ratio / 10;
                        }
                        else
                        {
                            Crop_Rectangle.Margin = margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        // A negative height lands here; the minimum rectangle is placed so its
                        // bottom edge stays where it was, at the original top plus original
                        // height.
                        margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - crop_height_ratio / 10;
                        Crop_Rectangle.Margin = margin;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses only horizontal motion, the same as the right-edge resize, so the top-left corner
        /// stays fixed and the height follows the width.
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
                else if (Crop_Rectangle.Width < crop_width_ratio / 10)
                {
                    Crop_Rectangle.Width = crop_width_ratio / 10;
                    Crop_Rectangle.Height = crop_height_ratio / 10;
                }
            }
            catch { }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Uses only vertical motion, the same as the top-edge resize: the top moves, the bottom
        /// stays, and the width follows the new height.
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
                        else if (Crop_Rectangle.Height < crop_height_ratio / 10)
                        {
                            Crop_Rectangle.Width = crop_width_ratio / 10;
                            Crop_Rectangle.Height = crop_height_ratio / 10;
                        }
                        else
                        {
                            Crop_Rectangle.Margin = margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - crop_height_ratio / 10;
                        Crop_Rectangle.Margin = margin;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Uses only horizontal motion, the same as the left-edge resize: the left edge moves, the
        /// right stays, and the height follows the width.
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
                        else if (Crop_Rectangle.Width < crop_width_ratio / 10)
                        {
                            Crop_Rectangle.Width = crop_width_ratio / 10;
                            Crop_Rectangle.Height = crop_height_ratio / 10;
                        }
                        else
                        {
                            Crop_Rectangle.Margin = margin;
                        }
                    }
                    catch
                    {
                        margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - crop_width_ratio / 10;
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        Crop_Rectangle.Margin = margin;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Driven only by vertical motion: the top moves by the pointer offset and the left by that
        /// offset times the aspect, so the bottom-right corner stays fixed. At 4:3, a drag 30 down
        /// moves Top by 30 and Left by 40 and shrinks the rectangle by 40 by 30.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftTop(MouseEventArgs e)
        {
            try
            {
                margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);
                // The horizontal offset scales the vertical pointer offset, so the left edge
                // follows the top edge along the rectangle's diagonal.
                margin.Left = Margin_X_Original + (e.GetPosition(br_Source).Y - Mouse_Y) * (crop_width_ratio / crop_height_ratio);
                // If either edge would leave the preview, only the working margin is clamped and
                // nothing is applied for this move.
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
                        if (Crop_Rectangle.Height < crop_height_ratio / 10)
                        {
                            Crop_Rectangle.Width = crop_width_ratio / 10;
                            Crop_Rectangle.Height = crop_height_ratio / 10;
                        }
                        else
                        {
                            Crop_Rectangle.Margin = margin;
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Called when a crop gesture starts, so the playback controls and the range buttons cannot
        /// be used while dragging.
        /// </summary>
        private void DisableButtons()
        {
            Grid_InputVideo_Control.IsEnabled = false;
            bt_SetStartTime.IsEnabled = false;
            bt_SetEndTime.IsEnabled = false;
        }

        /// <summary>
        /// The range buttons come back only when a video is loaded; the playback control grid is
        /// always re-enabled.
        /// </summary>
        private void EnableButtons()
        {
            if (SourceProperty != null)
            {
                bt_SetStartTime.IsEnabled = true;
                bt_SetEndTime.IsEnabled = true;
            }
            Grid_InputVideo_Control.IsEnabled = true;
        }

        /// <param name="_folder2">Video folder</param>
        public async void SetVideoFormatAsync(string _folder,string _folder2)
        {
            // Transcodes like Button_OK_Click but into a subfolder chosen by _folder. When
            // _folder2 is empty, the end time comes from its label and the crop rectangle is
            // applied. Any other value, including null since only string.Empty is compared, saves
            // a clip ending at 5 s into the Video subfolder without setting a crop. Only the
            // emptiness of _folder2 is used.
            try
            {
                TimeSpan st = GetClipStartTime();

                TimeSpan et = TimeSpan.Zero;
                // With the fixed 5 s end, the start still comes from its label: a start label of
                // 00:00:02 gives a 2 to 5 s clip.
                if(_folder2==string.Empty)
                    et = GetClipEndTime();
                else
                {
                    et = new TimeSpan(0, 0, 5);//5Sec
                }

                // The range checks are skipped when no video properties are loaded; a video
                // shorter than 5 s fails the first check when _folder2 is set.
                if (SourceProperty != null)
                {
                    if (et > SourceProperty.Duration)
                    {
                        System.Windows.MessageBox.Show("Time setting error");
                        return;
                    }
                    if (et < mediaStart)
                    {
                        System.Windows.MessageBox.Show("Time setting error");
                        return;
                    }
                }

                // Same length limit as Button_OK_Click, applied only when the file was flagged as
                // big.
                TimeSpan spanTime = et - st;
                if (spanTime.TotalSeconds > silderSpanSeconds && bBigger20M)
                {
                    System.Windows.MessageBox.Show(TryFindResource("CoreliquidStringCropperVideo") as string);
                    return;
                }


                mediaElement_Input.Close();
                isSeekingMedia = true;
                // _folder is appended as is, so it needs its own trailing separator for the H or V
                // subfolder added below to form a valid path.
                string bindFolderPath = Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\Coreliquid\\LCD\\" + _folder;
                MediaEncodingProfile profile = MediaEncodingProfile.CreateMp4(Windows.Media.MediaProperties.VideoEncodingQuality.Qvga);
                uint bitrate = 262144;
                uint rateX = 0, rateY = 0;
                int direction = 0;

                if (DataCenter.main_window_s != null)
                    direction = DataCenter.main_window_s.Panel_DirectionSetting.CurrentDirection;

                // The H or V subfolder and the output size follow the direction as in
                // Button_OK_Click, with a further Video subfolder when _folder2 is set.
                switch (direction)
                {
                    case 1: //Landscape
                        if (_folder2==string.Empty)
                            bindFolderPath += "H\\";
                        else
                        {
                            bindFolderPath += "H\\Video\\";
                        }
                        rateX = 320; rateY = 240;
                        break;
                    case 3:  //180
                        if (_folder2 == string.Empty)
                            bindFolderPath += "H\\";
                        else
                        {
                            bindFolderPath += "H\\Video\\";
                        }
                        rateX = 320; rateY = 240;
                        break;
                    default: //Portrait
                        if (_folder2 == string.Empty)
                            bindFolderPath += "V\\";
                        else
                        {
                            bindFolderPath += "V\\Video\\";
                        }
                        rateX = 240; rateY = 320;
                        break;
                }
                profile.Video.Bitrate = bitrate;
                profile.Video.Height = rateY;
                profile.Video.Width = rateX;
                profile.Video.ProfileId = Windows.Media.MediaProperties.H264ProfileIds.Baseline;
                profile.Video.FrameRate.Numerator = 30;
                profile.Video.FrameRate.Denominator = 1;
                profile.Audio = null;

                MediaTranscoder transOperation = new MediaTranscoder();
                var mcrop = new VideoTransformEffectDefinition();
                mcrop.Rotation = Windows.Media.MediaProperties.MediaRotation.None;

                //cut
                transOperation.ClearEffects();
                string ce = mcrop.ActivatableClassId;
                transOperation.AddVideoEffect(ce, true, mcrop.Properties);// crop
                transOperation.TrimStartTime = st;
                transOperation.TrimStopTime = et;

                // Without a crop string the transform effect keeps its default crop rectangle.
                if (_folder2 == string.Empty)
                {
                    try
                    {
                        mcrop.CropRectangle = new Windows.Foundation.Rect(
                        double.Parse(tb_Crop_X),
                        double.Parse(tb_Crop_Y),
                        double.Parse(tb_Crop_Width),
                        double.Parse(tb_Crop_Height));
                    }
                    catch
                    {
                        System.Windows.MessageBox.Show("Crop value error!");
                    }
                }

                // The output name is the current time, and GenerateUniqueName below avoids a clash
                // for two saves within the same second.
                DateTime dt = DateTime.Now;
                string fileName = dt.ToString("yyyyMMddHHmmss") + ".mp4";
                filename = bindFolderPath + fileName;

                var fileFolder = await StorageFolder.GetFolderFromPathAsync(bindFolderPath);
                var dest_DefaultPath = await fileFolder.CreateFileAsync(fileName, CreationCollisionOption.GenerateUniqueName);
                
                if (source != null && dest_DefaultPath != null)
                {
                    Canvas_Loading.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    //start story
                    story.Begin();
                    Thread.Sleep(100);
                    // As in Button_OK_Click, the overlay is already shown, so a failed preparation
                    // has to hide it and cancel the editor.
                    PrepareTranscodeResult prepareOp = await transOperation.PrepareFileTranscodeAsync(source, dest_DefaultPath, profile);
                    if (prepareOp.CanTranscode)
                    {
                        IAsyncActionWithProgress<double> t_Transcode = prepareOp.TranscodeAsync();

                        // The same handlers as Button_OK_Click, so completion adds the file from
                        // filename to the main window and closes the editor.
                        t_Transcode.Progress += new AsyncActionProgressHandler<double>(TranscodeProgress);
                        t_Transcode.Completed += new AsyncActionWithProgressCompletedHandler<double>(TranscodeComplete);
                    }
                    else
                    {
                        switch (prepareOp.FailureReason)
                        {
                            case Windows.Media.Transcoding.TranscodeFailureReason.CodecNotFound:
                                System.Windows.MessageBox.Show("Codec Not Found! ");
                                break;
                            case Windows.Media.Transcoding.TranscodeFailureReason.InvalidProfile:
                                System.Windows.MessageBox.Show("Invalid Profile!");
                                break;
                            default:
                                System.Windows.MessageBox.Show("Unknow error");
                                break;
                        }
                        story.Stop();
                        Canvas_Loading.Visibility = Visibility.Hidden;
                        Button_Cancel_Click(null, null);
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }
                }
            }
            catch (TaskCanceledException)
            {
                System.Windows.MessageBox.Show("Transcode Canceled");
                story.Stop();
                Canvas_Loading.Visibility = Visibility.Hidden;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                Button_Cancel_Click(null, null);
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("Transcode fail");
                story.Stop();
                Canvas_Loading.Visibility = Visibility.Hidden;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                Button_Cancel_Click(null, null);
            }

            // Resets the slider after every path through the try and its catch blocks, except the
            // early returns for invalid times.
            vSlider.SetTimePointToDefault();
        }
    }
}
