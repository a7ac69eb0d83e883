/*
 * Previews a chosen video in a WPF MediaElement, lets the user pick a trim window and a crop box
 * with a fixed 400:864 aspect drawn over the preview, then exports the result as a 400x864 MP4
 * through the Windows Runtime MediaTranscoder, followed by a second pass through ffmpeg.
 * InputVideo must run first: it loads SourceProperty, sizes the preview and crop box through
 * CheckDerection, and starts looping playback, which a 100 ms timer keeps between mediaStart and
 * mediaEnd. The public SetClip methods write the hh:mm:ss text boxes that Button_OK_Click later
 * parses as the trim window. The crop box's mouse handlers record an anchor on press, then move or
 * resize the box on each move and convert it to source-pixel strings that the OK handler reads.
 * Transcode completion arrives off the UI thread and is sent back to the UI through the
 * Dispatcher.
 */
using CS_CommonAPI;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using UC_DYNAMIC_DASHBOARD;
using Windows.Foundation;
using Windows.Media.Effects;
using Windows.Media.MediaProperties;
using Windows.Media.Transcoding;
using Windows.Storage;
using Windows.Storage.FileProperties;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// UC_Panel_VideoEditor_v2.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_VideoEditor_v2 : UserControl
    {
        /// <summary>
        /// Stays null until InputVideo loads a file. The timer, the mouse-up and mouse-leave
        /// handlers, and EnableButtons test it for null to mean that no video is loaded yet.
        /// </summary>
        private VideoProperties SourceProperty = null;
        /// <summary>
        /// The file that the preview plays and that PrepareFileTranscodeAsync reads as its input.
        /// </summary>
        StorageFile source = null;
        /// <summary>
        /// Starts true, so the timer does not push positions to the slider until InputVideo starts
        /// playback and sets it to false. Closing the player always sets it back to true.
        /// </summary>
        public bool isSeekingMedia = true;
        /// <summary>
        /// Full path of the first-pass MP4. TranscodeComplete replaces it with the path of the
        /// ffmpeg output before handing it to the panel.
        /// </summary>
        private string filename = "";
        /// <summary>
        /// Together with mediaEnd, bounds the preview loop. The timer, MediaEnded and the Stop
        /// button all seek back to mediaStart.
        /// </summary>
        TimeSpan mediaStart;
        TimeSpan mediaEnd;
        bool isleftbuttondown = false;//Crop_Rectangle滑鼠左鍵是否按下
        bool ismouseenter = false;//Crop_Rectangle滑鼠是否進入
        bool isMainWindow_mouseenter = false;//MainWindow滑鼠是否進入
        /// <summary>
        /// Crop_Rectangle_MouseDown sets at most one of these edge flags, the corner flags declared
        /// further down, or isleftbuttondown for each press. MouseUp clears all of them, while
        /// MainWindow_MouseLeave clears the drag flag and the four edge flags.
        /// </summary>
        bool IsCrop_Rectangle_Resize_Right = false;//Crop_Rectangle調整右側大小
        bool IsCrop_Rectangle_Resize_Left = false;//Crop_Rectangle調整左側大小
        bool IsCrop_Rectangle_Resize_Top = false;//Crop_Rectangle調整頂部大小
        bool IsCrop_Rectangle_Resize_Bottom = false;//Crop_Rectangle調整底部大小
        /// <summary>
        /// Working copy of the crop box margin. Thickness is a struct, so changes reach the box
        /// only when a move or resize step assigns it back to Crop_Rectangle.Margin.
        /// </summary>
        Thickness margin;//Crop_Rectangle的外邊距
        /// <summary>
        /// These four strings hold the crop in source-pixel units. They are written by
        /// CheckDerection and Crop_Rectangle_Transform and read with Double.Parse when OK is
        /// pressed.
        /// </summary>
        string tb_Crop_X;//裁剪的起始X座標
        string tb_Crop_Y;//裁剪的起始Y座標
        string tb_Crop_Width;//裁剪的寬度
        string tb_Crop_Height;//裁剪的高度
        /// <summary>
        /// Used only as the numerator of the span calculation in the constructor.
        /// </summary>
        int sizeLimitMB = 167772160;//檔案大小上限
        /// <summary>
        /// The constructor replaces the initial value of 100 with the computed limit.
        /// </summary>
        int silderSpanSeconds = 100;//左右滑塊之間的間距上限
        /// <summary>
        /// Spinner animation: it is started when transcoding begins, and every completion or
        /// failure path stops it.
        /// </summary>
        private Storyboard story = new Storyboard();
        /// <summary>
        /// Used as the divisor of the span calculation. It holds the same value that
        /// Button_OK_Click sets as the video bitrate.
        /// </summary>
        private int bitRateLimit = 262144;//位元率上限
        /// <summary>
        /// When true, Button_OK_Click rejects clips longer than silderSpanSeconds. When false, the
        /// length check is skipped entirely.
        /// </summary>
        bool bBigger20M = false;
        public UC_Panel_VideoEditor_v2()
        {
            InitializeComponent();
            // Gives the slider control a reference back to this editor.
            vSlider.HostEditor = this;

            // Rotates from 0 to 3600 degrees over 20 seconds, which is ten turns at 180 degrees
            // per second. The rotation is repeated forever through a RotateTransform on
            // LCD_Loading and only runs while story is active.
            DoubleAnimation doubleAnimation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
            RotateTransform rotateTransform = new RotateTransform();
            this.LCD_Loading.RenderTransform = rotateTransform;
            Storyboard.SetTarget(doubleAnimation, this.LCD_Loading);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("RenderTransform.Angle"));
            doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;
            story.Children.Add(doubleAnimation);

            // A 100 ms DispatcherTimer ticks on the UI thread for as long as the control exists.
            // It is never stopped, so each tick must check whether a video is loaded.
            System.Windows.Threading.DispatcherTimer t = new System.Windows.Threading.DispatcherTimer();
            t.Interval = TimeSpan.FromMilliseconds(100);
            t.Tick += timer_Tick;
            t.Start();

            // 167772160 / 262144 = 640 seconds, which exceeds 150, so with these constants the
            // maximum slider span becomes 150 seconds.
            silderSpanSeconds = sizeLimitMB / bitRateLimit;//計算上限秒數
            if (silderSpanSeconds > 150)
            {
                silderSpanSeconds = 150;
            }
        }

        /// <summary>
        /// Keeps playback inside the half-open window [mediaStart, mediaEnd) and mirrors the
        /// current position onto the slider. For example, with a 10 s to 20 s window, a position of
        /// exactly 20.0 s or of 3 s jumps back to 10 s.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (SourceProperty != null)
            {

                if (mediaElement_Input.Position < mediaStart || mediaElement_Input.Position >= mediaEnd)
                {
                    mediaElement_Input.Position = mediaStart;
                }
            }

            if (isSeekingMedia == false && SourceProperty != null)
            {
                try
                {
                    // Any exception from the slider update is swallowed, so a failed update only
                    // skips this tick.
                    vSlider.UpdatePlaybackPosition(mediaElement_Input.Position.TotalSeconds);
                }
                catch { }
            }
        }


        /// <summary>
        /// The two ratio fields define the 400:864 crop aspect, where height = width × 2.16.
        /// Divided by 10, they also give the minimum box size of 40 × 86.4 preview units that every
        /// resize method falls back to.
        /// </summary>
        private double crop_height_ratio = 864;//裁剪高度預設為864
        private double crop_width_ratio = 400;//裁剪寬度預設為400


        /// <summary>
        /// Entry point for a new video. It is async void, so callers cannot await it, and
        /// exceptions from the property query are not returned to them. When _props is supplied, no
        /// query is made.
        /// </summary>
        public async void InputVideo(StorageFile _source, bool _bBigger20M, VideoProperties _props = null)
        {
            
           //加載視頻
            source = _source;
            SourceProperty = _props ?? (await _source.Properties.GetVideoPropertiesAsync());
            filename = "";
            bBigger20M = _bBigger20M;

            // The ratios are reset before CheckDerection because it sizes the crop box from them.
            crop_width_ratio = 400;
            crop_height_ratio = 864;
            // CheckDerection shows its own error and runs the cancel teardown when the dimensions
            // are unusable. In that case nothing below runs and the player keeps its previous
            // state.
            if (CheckDerection())//調整視窗
            {

                // Closes any previous video before resetting the window to the full duration.
                mediaElement_Input.Close();
                isSeekingMedia = true;

                mediaStart = new TimeSpan(0, 0, 0);
                mediaEnd = SourceProperty.Duration;
                //防呆-影片長度=0
                if (mediaEnd == TimeSpan.Zero)
                {
                    // A zero-length video gets the same teardown as Button_Cancel_Click, plus a
                    // localized message, and playback is never started.
                    mediaElement_Input.Close();
                    isSeekingMedia = true;
                    vSlider.SetTimePointToDefault();
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    MainData.Panel_OLED3.gridEditVideo.Visibility = Visibility.Collapsed;
                    MessageBox.Show((string)this.TryFindResource("DYNAMICDASHBOARD_VideoInvalid"));
                    return;
                }

                // The text boxes start at the full range. The OK button reads these texts rather
                // than mediaStart or mediaEnd.
                tb_VideoDuration_StartSeconds.Text = "00:00:00";
                tb_VideoDuration_EndSeconds.Text = SourceProperty.Duration.ToString(@"hh\:mm\:ss");
                tb_NavSlider_End.Text = SourceProperty.Duration.ToString(@"hh\:mm\:ss");

                vSlider.startMask.Background = this.TryFindResource("MLOLED3_VideoCropper_Mask_Brush") as SolidColorBrush;
                vSlider.endMask.Background = this.TryFindResource("MLOLED3_VideoCropper_Mask_Brush") as SolidColorBrush;

                // isSeekingMedia is cleared only after Play, so the timer's slider sync begins
                // once the new source is playing.
                mediaElement_Input.Source = new Uri(source.Path);//設置媒體來源
                mediaElement_Input.Play();//播放
                isSeekingMedia = false;//開始搜索

                bt_Play.IsEnabled = true;
                bt_Pause.IsEnabled = true;
                bt_Stop.IsEnabled = true;

                // The slider receives the total length in seconds and the maximum span between its
                // two handles, which is 150 with the current constants.
                vSlider.InitVideoSlider(SourceProperty.Duration.TotalSeconds, silderSpanSeconds); //初始化滑動條
                br_Source.Visibility = Visibility.Visible;
            }

        }





        /// <summary>
        /// OK按鈕被按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            //設置裁剪起始與結束時間
            TimeSpan StartTime = GetClipStartTime();
            // Both times are parsed from the hh:mm:ss text boxes, so the trim window has
            // whole-second resolution. For example, a slider rate that gives 12.7 s is stored in
            // the text as 00:00:12.
            TimeSpan EndTime = GetClipEndTime();
            // An end time past the source duration is rejected before any file is created.
            if (EndTime > SourceProperty.Duration)
            {
                System.Windows.MessageBox.Show("Time setting error");
                return;
            }

            if (EndTime < mediaStart)
            {
                System.Windows.MessageBox.Show("Time setting error");
                return;
            }

            TimeSpan clipDuration = EndTime - StartTime;
            // The length cap applies only when bBigger20M is true. For example, with a 150-second
            // cap, a clip from 00:00:10 to 00:03:00 lasts 170 s and is refused.
            if (clipDuration.TotalSeconds > silderSpanSeconds)
            {
                if (bBigger20M)
                {
                    string str = this.TryFindResource("DD_StringCropperVideo") as string;
                    try
                    {
                        // Substitutes the current span for the literal "100" in the localized
                        // message, so the text shows "150". A null resource string throws here,
                        // and the catch then shows the message as it is.
                        str = str.Replace("100", silderSpanSeconds.ToString());
                    }
                    catch { }
                    System.Windows.MessageBox.Show(str);
                    return;
                }
            }



            // Stops the preview. Setting isSeekingMedia to true halts the timer's slider updates
            // while the export runs.
            mediaElement_Input.Close();
            isSeekingMedia = true;

            //設置導出檔案的存儲路徑
            string output = System.IO.Path.GetPathRoot(Environment.SystemDirectory) + "PELRAVEL\\PELRAVEL Center\\DYNAMIC DASHBOARD\\LCD\\Image";
            // 設置影片編碼
            MediaEncodingProfile profile = MediaEncodingProfile.CreateMp4(VideoEncodingQuality.Qvga);
            // 宣告參數
            uint vBitrate = 0;
            uint vHeight = 0;
            uint vWidth = 0;

            // Fixed output settings: 262144 bits per second and 400×864, which matches the crop
            // aspect. Output goes to a "V" subfolder of the base path. GetFolderFromPathAsync does
            // not create folders, so that folder must already exist.
            vBitrate = 262144;
            output += "V\\";
            vWidth = 400;
            vHeight = 864;


            // 設置影片編碼
            profile.Video.Bitrate = vBitrate;
            profile.Video.Height = vHeight;
            profile.Video.Width = vWidth;
            // The H.264 Baseline profile at 30/1 frames per second replaces the QVGA preset's
            // defaults.
            profile.Video.ProfileId = H264ProfileIds.Baseline;
            profile.Video.FrameRate.Numerator = 30;
            profile.Video.FrameRate.Denominator = 1;

            //設置視頻轉碼
            MediaTranscoder transcoder = new MediaTranscoder();

            //預設的VideoTransformEffectDefinition對象
            VideoTransformEffectDefinition transform = new VideoTransformEffectDefinition();

            //平面旋轉0度
            transform.Rotation = Windows.Media.MediaProperties.MediaRotation.None;
            // Clears existing effects and then registers exactly one video transform effect with
            // no rotation, using its ActivatableClassId and property set.
            transcoder.ClearEffects();
            string effect = transform.ActivatableClassId;
            transcoder.AddVideoEffect(effect, true, transform.Properties);

            //剪輯的起始時間與結束時間
            transcoder.TrimStartTime = StartTime;
            // Both trim values come from the parsed text-box times that were validated above.
            transcoder.TrimStopTime = EndTime;


            try
            {
                //輸出尺寸
                transform.CropRectangle = new Windows.Foundation.Rect(Double.Parse(tb_Crop_X), Double.Parse(tb_Crop_Y), Double.Parse(tb_Crop_Width), Double.Parse(tb_Crop_Height));

            }
            catch
            {
                // A parse failure only shows a message. The export continues without setting
                // CropRectangle.
                MessageBox.Show("Crop value error!");
            }


            // Builds a 14-digit local timestamp for the file name. GenerateUniqueName adds a
            // suffix if a file of that name already exists.
            string lasttimeString = DateTime.Now.ToString("yyyyMMddHHmmss");
            filename = output + lasttimeString + ".mp4";

            var folder = await StorageFolder.GetFolderFromPathAsync(output);
            StorageFile strageFile = await folder.CreateFileAsync(lasttimeString + ".mp4", CreationCollisionOption.GenerateUniqueName);

            //開始裁剪影片
            try
            {
                if (source != null && strageFile != null)
                {

                    // The spinner is shown and animated before the prepare call.
                    Canvas_Loading.Visibility = Visibility.Visible;
                    story.Begin();

                    Thread.Sleep(100);

                    // PrepareFileTranscodeAsync checks the codec and profile against the source
                    // and destination before any encoding starts.
                    PrepareTranscodeResult result = await transcoder.PrepareFileTranscodeAsync(this.source, strageFile, profile);


                    if (result.CanTranscode)
                    {
                        // Starts encoding. If the operation reports Error immediately, the file is
                        // prepared again and encoding is retried once.
                        var transcode = result.TranscodeAsync();
                        if (transcode.Status == AsyncStatus.Error)
                        {
                            result = await transcoder.PrepareFileTranscodeAsync(this.source, strageFile, profile);
                            transcode = result.TranscodeAsync();
                        }
                        // Progress and completion are reported through these handlers.
                        // TranscodeComplete finishes the spinner, the ffmpeg pass and the panel
                        // update.
                        transcode.Progress += TranscodeProgress;
                        transcode.Completed += TranscodeComplete;
                    }
                    else
                    {
                        // Each failure reason runs the same steps: cancel teardown, a message,
                        // stopping the spinner, hiding the mask and hiding the loading canvas.
                        // Only the message text differs.
                        switch (result.FailureReason)
                        {
                            case TranscodeFailureReason.CodecNotFound:
                                Button_Cancel_Click(null, null);
                                System.Windows.MessageBox.Show("Codec Not Found! ");

                                story.Stop();

                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                                Canvas_Loading.Visibility = Visibility.Collapsed;
                                break;
                            case TranscodeFailureReason.InvalidProfile:
                                Button_Cancel_Click(null, null);
                                System.Windows.MessageBox.Show("Invalid Profile!");

                                story.Stop();

                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                                Canvas_Loading.Visibility = Visibility.Collapsed;
                                break;
                            default:
                                Button_Cancel_Click(null, null);
                                System.Windows.MessageBox.Show("Unknow error");

                                story.Stop();

                                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                                Canvas_Loading.Visibility = Visibility.Collapsed;
                                break;
                        }

                        if (strageFile != null)
                        {
                            // Removes the empty output file created above, so a refused transcode
                            // leaves nothing in the folder.
                            await strageFile.DeleteAsync();
                        }
                    }
                }
            }
            catch (TaskCanceledException)
            {
                // A canceled prepare or start gets the same teardown as the failure reasons above.
                Button_Cancel_Click(null, null);
                System.Windows.MessageBox.Show("Transcode Canceled");

                story.Stop();

                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                Canvas_Loading.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                // Any other exception from the prepare or start steps ends in the same teardown,
                // with a generic message.
                Button_Cancel_Click(null, null);
                System.Windows.MessageBox.Show("Transcode fail");

                story.Stop();

                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                Canvas_Loading.Visibility = Visibility.Collapsed;
            }


            //卸載slider位置修改參數
            vSlider.SetTimePointToDefault();
        }


        private void MainWindow_MouseEnter(object sender, MouseEventArgs e)
        {
            isMainWindow_mouseenter = true;
        }

        /// <summary>
        /// Leaving the main window ends any drag in progress, so the box does not keep following
        /// the pointer when it comes back. The crop values are then recomputed and the controls
        /// disabled by MouseDown are enabled again.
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
            Dispatcher.Invoke(new Action(() =>
            {
            }));
        }

        /// <summary>
        /// Raised by the Windows Runtime off the UI thread, so every UI change goes through the
        /// Dispatcher. Completed leads to a second pass through ffmpeg on a pool thread, while
        /// Canceled and any other status clean up and delete the first-pass file.
        /// </summary>
        private void TranscodeComplete(IAsyncActionWithProgress<double> asyncInfo, AsyncStatus status)
        {
            if (asyncInfo.Status == AsyncStatus.Completed)
            {

                Thread.Sleep(100);
                // Invoke blocks until the UI thread has stopped the spinner animation.
                Dispatcher.Invoke(new Action(() => story.Stop()));

                // Every ".mp4" in the path becomes "_.mp4", so for example "clip.mp4" becomes
                // "clip_.mp4". The ffmpeg output is written next to the first-pass file.
                var tempfilename = filename.Replace(".mp4", "_.mp4");
                // ffmpeg.exe is expected in a fixed subfolder of the application's base directory.
                var FFmpegPath = AppDomain.CurrentDomain.BaseDirectory + "Coreliquid\\ffmpeg.exe";
                Task.Run(() =>
                {
                    // 創建ffmpeg.exe進程
                    Process process = new Process();
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    //設置FFMPEG參數
                    startInfo.FileName = "\"" + FFmpegPath + "\"";

                    // 設置參數
                    string arguments =  "-hide_banner -y "+  //隱藏輸出不必要的檔頭資訊，強制覆寫，在不詢問情況下覆寫已存在更名輸出檔
                                        "-i \"" + filename + "\" " +  //輸入的檔案
                                        "-vf scale=400:864 " +
                                        "-an " +                // 去掉音軌
                                        "-sn " +                // 去掉字幕
                                        "-c:v libx264 " +       // -codec:v h264編碼器
                                        "-vprofile baseline " + // 向下兼容模式
                                        "-level 3 " +           
                                        "-refs 1 " +            
                                        "-b:v 32KB " +          // 視訊流的比特率
                                        "-pix_fmt yuvj420p " +  
                                        "-maxrate 32KB " +      // 靜態速率約和bitrate取一樣的值
                                        "-bufsize 64KB " +      // 分區大小約bitrate的兩倍
                                        "-movflags +faststart " +

                                        "-fs 5.8M " +           // -fs 控制檔案大小

                                        "\"" + tempfilename + "\"";
                    // The arguments overwrite without asking, scale to 400:864, drop audio and
                    // subtitles, and encode H.264 baseline at level 3 with one reference frame.
                    // They set the bitrate and max rate to 32KB with a buffer of twice that, move
                    // the index to the file front with faststart, and stop writing once the output
                    // reaches the 5.8M size limit set by -fs.
                    startInfo.Arguments = arguments;   
                    process.StartInfo = startInfo;
                    process.Start();
                    // Blocks this pool thread until ffmpeg exits. The first-pass file is then
                    // deleted, and filename switches to the ffmpeg output.
                    process.WaitForExit();
                    
                    if (File.Exists(filename))
                    {
                        File.Delete(filename);
                    }
                    filename = tempfilename;
                    // Back on the UI thread, the panel receives the final path, the editor is
                    // hidden, and the spinner and mask are cleared.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MainData.Panel_OLED3.AddVideoToUI("Video", filename);
                        MainData.Panel_OLED3.gridEditVideo.Visibility = Visibility.Collapsed;

                        story.Stop();

                        Canvas_Loading.Visibility = Visibility.Collapsed;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }));
                });
            }
            else if (asyncInfo.Status == AsyncStatus.Canceled)
            {
                // A canceled transcode tears down the editor and deletes the partial first-pass
                // file.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Button_Cancel_Click(null, null);
                    System.Windows.MessageBox.Show("Transcode cancel.");

                    story.Stop();

                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Canvas_Loading.Visibility = Visibility.Collapsed;

                    if (File.Exists(filename))
                    {
                        File.Delete(filename);
                    }
                }));
            }
            else
            {
                // Any status other than Completed or Canceled gets the same teardown and deletion,
                // with an error message.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    Button_Cancel_Click(null, null);
                    System.Windows.MessageBox.Show("Transcode error.");

                    story.Stop();

                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    Canvas_Loading.Visibility = Visibility.Collapsed;


                    if (File.Exists(filename))
                    {
                        File.Delete(filename);
                    }
                }));
            }
        }




        private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Loops the preview: on reaching the end, playback restarts from the clip start
            // instead of from zero.
            mediaElement_Input.Position = mediaStart;
            mediaElement_Input.Play();
            isSeekingMedia = false;
        }

        /// <summary>
        /// Releases the player when the element leaves the visual tree.
        /// </summary>
        private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
        {
            (sender as MediaElement).Stop();
            (sender as MediaElement).Close();
        }


        /// <summary>
        /// 取消按鈕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Shared teardown used by the Cancel button and every failure path, which call it with
            // null arguments. It does not touch the spinner, so those callers stop story and hide
            // Canvas_Loading themselves.
            mediaElement_Input.Close();
            isSeekingMedia = true;
            vSlider.SetTimePointToDefault();
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            MainData.Panel_OLED3.gridEditVideo.Visibility = Visibility.Collapsed;
        }




        //開始
        private void bt_Play_Click(object sender, RoutedEventArgs e)
        {
            // Clearing isSeekingMedia resumes the timer's slider sync after a close or an earlier
            // stop.
            mediaElement_Input.Play();
            isSeekingMedia = false;
        }
        //暫停
        private void bt_Pause_Click(object sender, RoutedEventArgs e)
        {
            mediaElement_Input.Pause();
        }
        //停止
        private void bt_Stop_Click(object sender, RoutedEventArgs e)
        {

            // Stop means seek to the clip start and pause, so the preview stays at mediaStart
            // rather than at zero.
            mediaElement_Input.Position = mediaStart;
            mediaElement_Input.Pause();
        }

        /// <summary>
        /// 設置影片起始時間
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bt_SetStartTime_Click(object sender, RoutedEventArgs e)
        {
            // The round trip through an hh:mm:ss string drops fractional seconds, so 12.8 s
            // becomes 12 s. Only mediaStart changes; the start text box, which the OK button
            // reads, is not updated here.
            mediaStart = TimeSpan.Parse(mediaElement_Input.Position.ToString(@"hh\:mm\:ss"));
        }
        /// <summary>
        /// 設置影片結束時間
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bt_SetEndTime_Click(object sender, RoutedEventArgs e)
        {
            // Same truncation as the start button. Only the preview loop end changes, not the end
            // text box.
            mediaEnd = TimeSpan.Parse(mediaElement_Input.Position.ToString(@"hh\:mm\:ss"));
        }

        /**
         * Set start time of clip in seconds.
         */
        public void SetClipStartAbsolute(double seconds)
        {

            // Negative input is clamped to zero, so -0.3 s becomes 00:00:00. Fractions are kept in
            // mediaStart but dropped in the text.
            mediaStart = TimeSpan.FromSeconds(Math.Max(0.0, seconds));
            tb_VideoDuration_StartSeconds.Text = mediaStart.ToString(@"hh\:mm\:ss");
        }

        /**
         * Set end time of clip in seconds.
         */
        public void SetClipEndAbsolute(double seconds)
        {
            // No clamping is applied. The value is used as given for both the loop end and the end
            // text.
            mediaEnd = TimeSpan.FromSeconds(seconds);
            tb_VideoDuration_EndSeconds.Text = mediaEnd.ToString(@"hh\:mm\:ss");
        }

        /**
         * Set start time of clip with the slider rate. The value ranges from 0.0 to 1.0 .
         */
        public void SetClipStartTime(double rate)
        {
            // Rate is a fraction of the loaded media's length: for 120 s at 0.25, the start
            // becomes 30 s and the text shows 00:00:30. NaturalDuration.TimeSpan throws
            // InvalidOperationException while the media has no known duration.
            double totalSeconds = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;

            mediaStart = TimeSpan.FromSeconds(totalSeconds * rate);

            tb_VideoDuration_StartSeconds.Text = (TimeSpan.FromSeconds(totalSeconds * rate)).ToString(@"hh\:mm\:ss");
        }

        /**
         * Set end time of clip with the slider rate. The value ranges from 0.0 to 1.0 .
         */
        public void SetClipEndTime(double rate)
        {
            // Same calculation as SetClipStartTime: 120 s at 0.9 gives an end of 108 s, shown as
            // 00:01:48.
            double totalSeconds = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;

            mediaEnd = TimeSpan.FromSeconds(totalSeconds * rate);

            tb_VideoDuration_EndSeconds.Text = (TimeSpan.FromSeconds(totalSeconds * rate)).ToString(@"hh\:mm\:ss");
        }

        /**
         * Show end time of clip with the slider rate. The value ranges from 0.0 to 1.0 .
         */
        public void SetClipEndTime(double rate, double totalSeconds)
        {
            // This overload only updates the display. mediaEnd is left unchanged, and the caller
            // supplies the total length.
            tb_VideoDuration_EndSeconds.Text = (TimeSpan.FromSeconds(totalSeconds * rate)).ToString(@"hh\:mm\:ss");
        }


        public TimeSpan GetClipStartTime()
        {
            // Throws FormatException if the text is not a valid TimeSpan. Button_OK_Click calls
            // this without a try block.
            return TimeSpan.Parse(tb_VideoDuration_StartSeconds.Text);
        }

        public TimeSpan GetClipEndTime()
        {
            return TimeSpan.Parse(tb_VideoDuration_EndSeconds.Text);
        }


        /// <summary>
        /// 裁剪區域的滑鼠進入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Crop_Rectangle_MouseEnter(object sender, MouseEventArgs e)
        {
            // ismouseenter controls whether mouse moves update the crop box cursor.
            ismouseenter = true;
        }

        /// <summary>
        /// 裁剪區域的滑鼠離開
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Crop_Rectangle_MouseLeave(object sender, MouseEventArgs e)
        {
            ismouseenter = false;
        }

        /// <summary>
        /// Anchor values captured by Crop_Rectangle_MouseDown. Each move and resize step is
        /// computed from these values plus the pointer offset since the press, not from the
        /// previous move.
        /// </summary>
        double Mouse_X, Mouse_Y;//滑鼠座面座標
        double Margin_X_Original;//裁剪區域的原始起始x
        double Margin_Y_Original;//裁剪區域的原始起始y
        double Crop_Rectangle_Original_Width;//裁剪區域的原始寬度
        double Crop_Rectangle_Original_Height;//裁剪區域的原始高度
        bool IsCrop_Rectangle_Resize_RightTop = false;//Crop_Rectangle調整右上縮放
        bool IsCrop_Rectangle_Resize_LeftTop = false;//Crop_Rectangle調整左上縮放
        bool IsCrop_Rectangle_Resize_LeftBottom = false;//Crop_Rectangle調整左下縮放
        bool IsCrop_Rectangle_Resize_RightBottom = false;//Crop_Rectangle調整右下縮放




        /// <summary>
        /// 裁剪區域的滑鼠移動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Crop_Rectangle_MouseMove(object sender, MouseEventArgs e)
        {
            // Dragging moves the box by the pointer offset in br_Source coordinates and clamps it
            // inside the preview. For example, with a preview 300 wide and a box 100 wide, a left
            // margin of 250 becomes 200.
            if (isleftbuttondown == true)//滑鼠左鍵是否按下
            {
                margin.Left = Margin_X_Original + ((e.GetPosition(br_Source)).X - Mouse_X);
                margin.Top = Margin_Y_Original + ((e.GetPosition(br_Source)).Y - Mouse_Y);
                if (margin.Left < 0)
                {
                    margin.Left = 0;
                }
                else
                {
                    if (margin.Left > (br_Source.Width - Crop_Rectangle.Width))
                    {
                        margin.Left = br_Source.Width - Crop_Rectangle.Width;
                    }

                }
                if (margin.Top < 0)
                {
                    margin.Top = 0;
                }
                else
                {
                    if (margin.Top > (br_Source.Height - Crop_Rectangle.Height))
                    {
                        margin.Top = br_Source.Height - Crop_Rectangle.Height;
                    }
                }
                Crop_Rectangle.Margin = margin;
            }

            // MouseDown sets at most one of these flags per press, so only one resize method runs
            // on each move.
            if (IsCrop_Rectangle_Resize_Right == true)//調整Crop_Rectangle右側大小
            {
                Resize_Crop_Rectangle_Right(e);
            }

            if (IsCrop_Rectangle_Resize_Left == true)//調整Crop_Rectangle左側大小
            {
                Resize_Crop_Rectangle_Left(e);
            }

            if (IsCrop_Rectangle_Resize_Top == true)//調整Crop_Rectangle頂部大小
            {
                Resize_Crop_Rectangle_Top(e);
            }
            if (IsCrop_Rectangle_Resize_Bottom == true)//調整Crop_Rectangle底部大小
            {
                Resize_Crop_Rectangle_Bottom(e);
            }
            if (IsCrop_Rectangle_Resize_RightBottom == true)//調整Crop_Rectangle右下大小
            {
                Resize_Crop_Rectangle_RightBottom(e);
            }
            if (IsCrop_Rectangle_Resize_RightTop == true)//調整Crop_Rectangle右上大小
            {
                Resize_Crop_Rectangle_RightTop(e);
            }
            if (IsCrop_Rectangle_Resize_LeftBottom == true)//調整Crop_Rectangle左下大小
            {
                Resize_Crop_Rectangle_LeftBottom(e);
            }
            if (IsCrop_Rectangle_Resize_LeftTop == true)//調整Crop_Rectangle左上大小
            {
                Resize_Crop_Rectangle_LeftTop(e);
            }


            // Picks a cursor from the zone under the pointer, where each zone is one
            // StrokeThickness wide along the box border. Diagonal corners are tested before single
            // edges, because a corner point also lies on two edges.
            if (ismouseenter)
            {
                if (((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) && (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)) || ((e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width) && (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)))//滑鼠是否位於左上或右下的Thickness範圍內
                {
                    Crop_Rectangle.Cursor = Cursors.SizeNWSE;
                }
                else if (((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) && (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)) || ((e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness) && (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)))//滑鼠是否位於左下或右上的Thickness範圍內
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

            // The crop strings and mask sizes are recomputed on every move, even when nothing was
            // dragged.
            Crop_Rectangle_Transform();

        }

        /// <summary>
        /// 裁剪區域的滑鼠按鍵放開
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Crop_Rectangle_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the mouse ends every move or resize mode. Crop values are recomputed only
            // when a video is loaded.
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
        /// 裁剪區域的滑鼠按鍵按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Crop_Rectangle_MouseDown(object sender, MouseEventArgs e)
        {
            // Player controls and the time-set buttons stay disabled until the mouse is released
            // or leaves the main window.
            DisableButtons();

            // The hit test checks the four corners before the four edges, so a press in a corner
            // zone chooses diagonal resizing. A press anywhere else inside the box starts a plain
            // move.
            if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)//滑鼠是否位於左上角的Thickness範圍內
            {
                IsCrop_Rectangle_Resize_LeftTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)//滑鼠是否位於右下角的Thickness範圍內
            {
                IsCrop_Rectangle_Resize_RightBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)//滑鼠是否位於左下角的Thickness範圍內
            {
                IsCrop_Rectangle_Resize_LeftBottom = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)//滑鼠是否位於右上角的Thickness範圍內
            {
                IsCrop_Rectangle_Resize_RightTop = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness)//滑鼠是否位於左側邊的Thickness範圍內
            {
                IsCrop_Rectangle_Resize_Left = true;
            }
            else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)//滑鼠是否位於右側邊的Thickness範圍內
            {
                IsCrop_Rectangle_Resize_Right = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)//滑鼠是否位於上方邊的Thickness範圍內
            {
                IsCrop_Rectangle_Resize_Top = true;
            }
            else if (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)//滑鼠是否位於下方邊的Thickness範圍內
            {
                IsCrop_Rectangle_Resize_Bottom = true;
            }
            else//其他位置點擊滑鼠左鍵
            {
                isleftbuttondown = true;
            }

            // The press position and the box geometry become the anchor for the whole gesture.
            Mouse_X = (e.GetPosition(br_Source)).X;
            Mouse_Y = (e.GetPosition(br_Source)).Y;
            Margin_X_Original = Crop_Rectangle.Margin.Left;
            Margin_Y_Original = Crop_Rectangle.Margin.Top;
            Crop_Rectangle_Original_Width = Crop_Rectangle.Width;
            Crop_Rectangle_Original_Height = Crop_Rectangle.Height;
        }

        /// <summary>
        /// Scales the box from preview units to source pixels. For a 1920×1080 source shown at
        /// 480×270, a left margin of 120 and a width of 125 give X = 480 and width = 500. It also
        /// sizes the mask grid: column 0 takes the left margin, column 2 the space right of the
        /// box, and the rows work the same way. Any exception leaves the previous values in place.
        /// </summary>
        private void Crop_Rectangle_Transform()
        {
            try
            {
                tb_Crop_X = ((Crop_Rectangle.Margin.Left) / (br_Source.Width) * SourceProperty.Width).ToString();
                tb_Crop_Y = ((Crop_Rectangle.Margin.Top) / (br_Source.Height) * SourceProperty.Height).ToString();
                tb_Crop_Width = ((Crop_Rectangle.Width) / (br_Source.Width) * SourceProperty.Width).ToString();
                tb_Crop_Height = ((Crop_Rectangle.Height) / (br_Source.Height) * SourceProperty.Height).ToString();
                CropRange_Width_0.Width = new GridLength(((Crop_Rectangle.Margin.Left)));
                CropRange_Height_0.Height = new GridLength(((Crop_Rectangle.Margin.Top)));
                CropRange_Width_2.Width = new GridLength(((br_Source.Width) - (Crop_Rectangle.Margin.Left + Crop_Rectangle.Width)));
                CropRange_Height_2.Height = new GridLength(((br_Source.Height) - (Crop_Rectangle.Margin.Top + Crop_Rectangle.Height)));

            }
            catch
            {
            }

        }

        /// <summary>
        /// Fits the preview to the player by source aspect, then sizes the largest 400:864 box that
        /// fits and centers it. For a 1920×1080 source in a player 480 wide, the preview is 480×270
        /// and the box is 125×270, placed at left 177.5 and top 0.
        /// </summary>
        private bool CheckDerection()//調整視窗
        {

            // Rotation is reset to zero on every load.
            mediaElement_Input.LayoutTransform = new RotateTransform { Angle = 0 };

            try
            {
                if (SourceProperty != null)
                {
                    // These full-frame values, together with an X and Y of zero, are what the OK
                    // button reads until Crop_Rectangle_Transform runs after a mouse event.
                    tb_Crop_Width = SourceProperty.Width.ToString();
                    tb_Crop_Height = SourceProperty.Height.ToString();

                    if (SourceProperty.Width >= SourceProperty.Height)
                    {
                        br_Source.Width = mediaElement_Input.Width;
                        br_Source.Height = ((double)(SourceProperty.Height) / (double)(SourceProperty.Width)) * br_Source.Width;

                        Crop_Rectangle.Height = br_Source.Height;
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }
                    else if (SourceProperty.Width < SourceProperty.Height)
                    {
                        br_Source.Height = mediaElement_Input.Height;
                        // For a portrait source the preview is fitted to the player height, and
                        // the crop box takes the largest 400:864 size that fits inside it.
                        br_Source.Width = ((double)(SourceProperty.Width) / (double)(SourceProperty.Height)) * br_Source.Height;

                        // For a 1080×1920 source in a player 500 high, the preview is 281.25 wide.
                        // The box width is min(281.25, 500 × 400/864 ≈ 231.48) ≈ 231.48, and its
                        // height comes back to 500.
                        Crop_Rectangle.Width = Math.Min(br_Source.Width, br_Source.Height * (crop_width_ratio / crop_height_ratio));
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                    }
                }

                if (SourceProperty != null && SourceProperty.Width > 0 && SourceProperty.Height > 0)
                {
                    tb_Crop_X = "0";
                    tb_Crop_Y = "0";

                    margin.Left = 0;
                    margin.Top = 0;
                    Crop_Rectangle.Margin = margin;

                    //置中定位crop range，一開始就直接裁剪中心區域
                    double mLeft = (br_Source.Width / 2 - Crop_Rectangle.Width / 2);
                    double mTop = (br_Source.Height / 2 - Crop_Rectangle.Height / 2);
                    margin.Left = mLeft < 0 ? 0 : mLeft;
                    margin.Top = mTop < 0 ? 0 : mTop;
                    Crop_Rectangle.Margin = margin;



                    // The mask columns and rows start at zero. The first Crop_Rectangle_Transform
                    // gives them their real sizes.
                    CropRange_Width_0.Width = new GridLength((0));
                    CropRange_Height_0.Height = new GridLength((0));
                    CropRange_Width_2.Width = new GridLength((0));
                    CropRange_Height_2.Height = new GridLength((0));
                }
                else
                {
                    // A missing property set or a zero dimension counts as an unreadable file: the
                    // user sees a message, the cancel teardown runs, and InputVideo stops.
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
        /// Width follows the pointer from the anchor, and height follows through the 2.16 ratio.
        /// The size is clamped first to the space below the box and then to the space to its right.
        /// Anything narrower than 40 falls back to the 40 × 86.4 minimum. For example, a width of
        /// 100 gives a height of 216.
        /// </summary>
        private void Resize_Crop_Rectangle_Right(MouseEventArgs e)//調整Crop_Rectangle右側
        {

            try
            {
                Crop_Rectangle.Width = Crop_Rectangle_Original_Width + ((e.GetPosition(br_Source)).X - Mouse_X);
                Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);

                if (Crop_Rectangle.Height > (br_Source.Height - Crop_Rectangle.Margin.Top))
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }

                if (Crop_Rectangle.Width > (br_Source.Width - Crop_Rectangle.Margin.Left))//超過範圍，設定成Crop_Rectangle寬為父元素與Crop_Rectangle x distance的差值
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else//未超過範圍，判斷Crop_Rectangle是否小於最小寬度
                {
                    if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                    {
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;

                    }

                }
            }
            catch
            {
                // Any exception also resets the box to the minimum size.
                Crop_Rectangle.Width = crop_width_ratio / 10;
                Crop_Rectangle.Height = crop_height_ratio / 10;
            }
        }

        /// <summary>
        /// The left margin follows the pointer while the width shrinks by the same offset, which
        /// keeps the right edge fixed. A margin below zero is clamped, and the box is then limited
        /// to the space below it.
        /// </summary>
        private void Resize_Crop_Rectangle_Left(MouseEventArgs e)//調整Crop_Rectangle左側
        {
            try
            {
                margin.Left = Margin_X_Original + ((e.GetPosition(br_Source)).X - Mouse_X);//調整Crop_Rectangle左側
                if (margin.Left < 0)
                {
                    margin.Left = 0;
                    if (Crop_Rectangle.Height >= (br_Source.Height - Crop_Rectangle.Margin.Top))
                    {
                        Crop_Rectangle.Height = (br_Source.Height - Crop_Rectangle.Margin.Top);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }
                    else
                    {
                        Crop_Rectangle.Margin = margin;
                    }
                }
                else//未超出父元素，判斷是否小於指定的值
                {
                    try
                    {
                        Crop_Rectangle.Width = Crop_Rectangle_Original_Width - ((e.GetPosition(br_Source)).X - Mouse_X);
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        if (Crop_Rectangle.Height > (br_Source.Height - Crop_Rectangle.Margin.Top))//超過範圍，設定成Crop_Rectangle高為父元素與Crop_Rectangle y distance的差值
                        {
                            Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                            Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        }
                        else//未超過範圍，判斷Crop_Rectangle是否小於最小寬度
                        {
                            if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                            {
                                Crop_Rectangle.Width = crop_width_ratio / 10;
                                Crop_Rectangle.Height = crop_height_ratio / 10;

                            }
                            else
                            {
                                Crop_Rectangle.Margin = margin;
                            }
                        }
                    }
                    catch
                    {
                        // Fallback: places a minimum-width box whose right edge stays at the
                        // original right edge. For an original width of 125 at margin 100, the
                        // margin becomes 185.
                        margin.Left = (Crop_Rectangle_Original_Width) + (Margin_X_Original) - (crop_width_ratio / 10);
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        Crop_Rectangle.Margin = margin;
                    }


                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors the right-edge resize, but driven by vertical pointer movement: height follows
        /// the pointer and width follows the ratio, with the same clamps and minimum size.
        /// </summary>
        private void Resize_Crop_Rectangle_Bottom(MouseEventArgs e)//調整Crop_Rectangle底部
        {
            try
            {
                Crop_Rectangle.Height = Crop_Rectangle_Original_Height + ((e.GetPosition(br_Source)).Y - Mouse_Y);
                Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);

                if (Crop_Rectangle.Height > (br_Source.Height - Crop_Rectangle.Margin.Top))
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }

                if (Crop_Rectangle.Width > (br_Source.Width - Crop_Rectangle.Margin.Left))//超過範圍，設定成Crop_Rectangle寬為父元素與Crop_Rectangle x distance的差值
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else//未超過範圍，判斷Crop_Rectangle是否小於最小寬度
                {
                    if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                    {
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;

                    }

                }
            }
            catch
            {
                Crop_Rectangle.Width = crop_width_ratio / 10;
                Crop_Rectangle.Height = crop_height_ratio / 10;
            }
        }

        /// <summary>
        /// The top margin follows the pointer while the height shrinks by the same offset, which
        /// keeps the bottom edge fixed. The box is limited to the space to its right, and anything
        /// shorter than 86.4 falls back to the minimum size.
        /// </summary>
        private void Resize_Crop_Rectangle_Top(MouseEventArgs e)//調整Crop_Rectangle頂部
        {
            try
            {
                margin.Top = Margin_Y_Original + ((e.GetPosition(br_Source)).Y - Mouse_Y);//調整Crop_Rectangle頂部
                if (margin.Top < 0)
                {
                    margin.Top = 0;
                    if (Crop_Rectangle.Width >= (br_Source.Width - Crop_Rectangle.Margin.Left))
                    {
                        Crop_Rectangle.Width = (br_Source.Width - Crop_Rectangle.Margin.Left);
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                    }
                    else
                    {
                        Crop_Rectangle.Margin = margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - ((e.GetPosition(br_Source)).Y - Mouse_Y);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        if (Crop_Rectangle.Width > (br_Source.Width - Crop_Rectangle.Margin.Left))//超過範圍，設定成Crop_Rectangle寬為父元素與Crop_Rectangle x distance的差值
                        {
                            Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                            Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        }
                        else//未超過範圍，判斷Crop_Rectangle是否小於最小高度
                        {
                            if (Crop_Rectangle.Height < (crop_height_ratio / 10))
                            {
                                Crop_Rectangle.Width = crop_width_ratio / 10;
                                Crop_Rectangle.Height = crop_height_ratio / 10;

                            }
                            else
                            {
                                Crop_Rectangle.Margin = margin;
                            }
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        // Fallback: places a minimum-height box whose bottom edge stays at the
                        // original bottom edge, so 216 + 50 − 86.4 gives a top margin of 179.6.
                        margin.Top = (Crop_Rectangle_Original_Height) + (Margin_Y_Original) - (crop_height_ratio / 10);
                        Crop_Rectangle.Margin = margin;
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same rules as the right-edge resize: the top-left corner stays fixed, width
        /// follows the horizontal offset, and height follows the ratio.
        /// </summary>
        private void Resize_Crop_Rectangle_RightBottom(MouseEventArgs e)//調整Crop_Rectangle右下
        {

            try
            {
                Crop_Rectangle.Width = Crop_Rectangle_Original_Width + ((e.GetPosition(br_Source)).X - Mouse_X);
                Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);

                if (Crop_Rectangle.Height > (br_Source.Height - Crop_Rectangle.Margin.Top))
                {
                    Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                    Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                }

                if (Crop_Rectangle.Width > (br_Source.Width - Crop_Rectangle.Margin.Left))//超過範圍，設定成Crop_Rectangle寬為父元素與Crop_Rectangle x distance的差值
                {
                    Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                    Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                }
                else//未超過範圍，判斷Crop_Rectangle是否小於最小寬度
                {
                    if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                    {
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;

                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Uses the same rules as the top-edge resize: the bottom edge stays fixed while the top
        /// follows the vertical offset.
        /// </summary>
        private void Resize_Crop_Rectangle_RightTop(MouseEventArgs e)//調整Crop_Rectangle右上
        {
            try
            {
                margin.Top = Margin_Y_Original + ((e.GetPosition(br_Source)).Y - Mouse_Y);//調整Crop_Rectangle頂部
                if (margin.Top < 0)
                {
                    margin.Top = 0;
                    if (Crop_Rectangle.Width >= (br_Source.Width - Crop_Rectangle.Margin.Left))
                    {
                        Crop_Rectangle.Width = (br_Source.Width - Crop_Rectangle.Margin.Left);
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                    }
                    else
                    {
                        Crop_Rectangle.Margin = margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - ((e.GetPosition(br_Source)).Y - Mouse_Y);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        if (Crop_Rectangle.Width > (br_Source.Width - Crop_Rectangle.Margin.Left))//超過範圍，設定成Crop_Rectangle寬為父元素與Crop_Rectangle x distance的差值
                        {
                            Crop_Rectangle.Width = br_Source.Width - Crop_Rectangle.Margin.Left;
                            Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        }
                        else//未超過範圍，判斷Crop_Rectangle是否小於最小高度
                        {
                            if (Crop_Rectangle.Height < (crop_height_ratio / 10))
                            {
                                Crop_Rectangle.Width = crop_width_ratio / 10;
                                Crop_Rectangle.Height = crop_height_ratio / 10;

                            }
                            else
                            {
                                Crop_Rectangle.Margin = margin;
                            }
                        }
                    }
                    catch
                    {
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        margin.Top = (Crop_Rectangle_Original_Height) + (Margin_Y_Original) - (crop_height_ratio / 10);
                        Crop_Rectangle.Margin = margin;
                    }

                }
            }
            catch { }
        }
        /// <summary>
        /// Uses the same rules as the left-edge resize: the right edge stays fixed while the left
        /// follows the horizontal offset.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftBottom(MouseEventArgs e)//調整Crop_Rectangle左下
        {
            try
            {
                margin.Left = Margin_X_Original + ((e.GetPosition(br_Source)).X - Mouse_X);//調整Crop_Rectangle左側
                if (margin.Left < 0)
                {
                    margin.Left = 0;
                    if (Crop_Rectangle.Height >= (br_Source.Height - Crop_Rectangle.Margin.Top))
                    {
                        Crop_Rectangle.Height = (br_Source.Height - Crop_Rectangle.Margin.Top);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                    }
                    else
                    {
                        Crop_Rectangle.Margin = margin;
                    }
                }
                else
                {
                    try
                    {
                        Crop_Rectangle.Width = Crop_Rectangle_Original_Width - ((e.GetPosition(br_Source)).X - Mouse_X);
                        Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
                        if (Crop_Rectangle.Height > (br_Source.Height - Crop_Rectangle.Margin.Top))//超過範圍，設定成Crop_Rectangle高為父元素與Crop_Rectangle y distance的差值
                        {
                            Crop_Rectangle.Height = br_Source.Height - Crop_Rectangle.Margin.Top;
                            Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        }
                        else//未超過範圍，判斷Crop_Rectangle是否小於最小寬度
                        {
                            if (Crop_Rectangle.Width < (crop_width_ratio / 10))
                            {
                                Crop_Rectangle.Width = crop_width_ratio / 10;
                                Crop_Rectangle.Height = crop_height_ratio / 10;

                            }
                            else
                            {
                                Crop_Rectangle.Margin = margin;
                            }
                        }
                    }
                    catch
                    {
                        margin.Left = (Crop_Rectangle_Original_Width) + (Margin_X_Original) - (crop_width_ratio / 10);
                        Crop_Rectangle.Width = crop_width_ratio / 10;
                        Crop_Rectangle.Height = crop_height_ratio / 10;
                        Crop_Rectangle.Margin = margin;
                    }

                }
            }
            catch
            { }
        }

        /// <summary>
        /// Both margins are driven by the vertical offset alone. Left moves by that offset ×
        /// 400/864, so a drag of 21.6 down moves it 10 right and keeps the corner on the aspect
        /// line. Horizontal pointer motion is ignored.
        /// </summary>
        private void Resize_Crop_Rectangle_LeftTop(MouseEventArgs e)
        {
            try
            {
                margin.Top = Margin_Y_Original + ((e.GetPosition(br_Source)).Y - Mouse_Y);//調整Crop_Rectangle頂部
                margin.Left = Margin_X_Original + ((e.GetPosition(br_Source)).Y - Mouse_Y) * (crop_width_ratio / crop_height_ratio);//調整Crop_Rectangle左側
                // If either margin would go negative, it is clamped to zero and the size is left
                // unchanged for this move.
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
                        Crop_Rectangle.Height = Crop_Rectangle_Original_Height - ((e.GetPosition(br_Source)).Y - Mouse_Y);
                        Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
                        if (Crop_Rectangle.Height < (crop_height_ratio / 10))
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
        /// Called on mouse press over the crop box, so the player and time settings cannot change
        /// mid-gesture.
        /// </summary>
        private void DisableButtons()
        {
            Grid_InputVideo_Control.IsEnabled = false;
            bt_SetStartTime.IsEnabled = false;
            bt_SetEndTime.IsEnabled = false;
        }

        /// <summary>
        /// The time-set buttons are enabled again only when a video is loaded. The player control
        /// grid is always enabled again.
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

    }
}
