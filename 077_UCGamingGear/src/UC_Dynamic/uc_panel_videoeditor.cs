/*
 * Implements a WPF panel that loads a video file, lets the user pick a time range and a
 * fixed-aspect crop box over a preview, and exports the result to the LCD media list. InputVideo
 * reads the file's video properties, sizes the preview, centers the crop box and starts looping
 * playback, while a 100 ms timer keeps playback inside [mediaStart, mediaEnd) and mirrors position
 * and range onto vSlider. Mouse handlers move or resize Crop_Rectangle over br_Source, and
 * Crop_Rectangle_Transform turns it into source-pixel crop strings. addvideo, reached from OK
 * directly or after the replace prompt, runs a WinRT MediaTranscoder trim-and-crop to MP4.
 * TranscodeComplete then re-encodes that MP4 to AVI with the bundled ffmpeg.exe and hands the AVI
 * to DataCenter._MEG_HMI. All state lives in instance fields, so InputVideo must run before
 * addvideo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Diagnostics;
using System.IO;
using Windows.Storage;
using Windows.Media.Transcoding;
using Windows.Media.MediaProperties;
using Windows.Storage.FileProperties;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
	/// <summary>
	/// UC_Panel_VideoEditor.xaml 的互動邏輯
	/// </summary>
	public partial class UC_Panel_VideoEditor : UserControl
	{
		/// <summary>
		/// File passed to InputVideo; addvideo uses it as the transcode input and only starts
		/// transcoding when it is non-null.
		/// </summary>
		private Windows.Storage.StorageFile source;

		/// <summary>
		/// Stays null until InputVideo has loaded the file's properties; the timer, MouseUp,
		/// MouseLeave and EnableButtons check it to tell whether a video is loaded. addvideo
		/// dereferences it without a check.
		/// </summary>
		private Windows.Storage.FileProperties.VideoProperties SourceProperty = null;

		/// <summary>
		/// While true, timer_Tick leaves vSlider alone. It is set to true around Close calls and
		/// set back to false once playback starts again.
		/// </summary>
		public bool isSeekingMedia = true;

		/// <summary>
		/// mediaStart and mediaEnd are the preview loop range. timer_Tick jumps back to mediaStart
		/// whenever the position leaves [mediaStart, mediaEnd), so setting either bound also moves
		/// playback.
		/// </summary>
		private System.TimeSpan mediaStart;

		private System.TimeSpan mediaEnd;

		private bool isleftbuttondown = false;

		private bool ismouseenter = false;

		private bool isMainWindow_mouseenter = false;

		/// <summary>
		/// Scratch Thickness shared by the move and every resize helper; each helper writes Left or
		/// Top into it and assigns it to Crop_Rectangle.Margin only when the new geometry is
		/// accepted.
		/// </summary>
		private Thickness margin;

		private bool IsCrop_Rectangle_Resize_Right = false;

		private bool IsCrop_Rectangle_Resize_Left = false;

		private bool IsCrop_Rectangle_Resize_Top = false;

		private bool IsCrop_Rectangle_Resize_Bottom = false;

		/// <summary>
		/// Holds the path of the file being produced: the MP4 path from addvideo, then the AVI path
		/// after TranscodeComplete. InputVideo clears it.
		/// </summary>
		private string filename = "";

		/// <summary>
		/// Only addvideo reads this flag, and only there is the clip length capped at
		/// silderSpanSeconds.
		/// </summary>
		private bool bBigger20M = false;

		/// <summary>
		/// sizeLimitMB and bitRateLimit are used only in the constructor to derive
		/// silderSpanSeconds. Its initial 100 is always overwritten there.
		/// </summary>
		private int sizeLimitMB = 167772160;
		private int silderSpanSeconds = 100;
		private int bitRateLimit = 256 * 1024;

		/// <summary>
		/// Crop rectangle in source-video pixels, kept as text. Crop_Rectangle_Transform writes
		/// these strings and addvideo parses them with double.Parse.
		/// </summary>
		string tb_Crop_X;
		string tb_Crop_Y;
		string tb_Crop_Width;
		string tb_Crop_Height;

		/// <summary>
		/// Snapshot taken on MouseDown: the pointer position in br_Source coordinates plus the
		/// rectangle's margin and size. Every drag step is computed from this snapshot, not from
		/// the previous step, so movement does not drift.
		/// </summary>
		double Mouse_X = 0;
		double Mouse_Y = 0;
		double Margin_X_Original = 0;
		double Margin_Y_Original = 0;
		double Crop_Rectangle_Original_Width = 0;
		double Crop_Rectangle_Original_Height = 0;

		/// <summary>
		/// The crop aspect, as width:height. InputVideo sets it from the panel direction: 480:800
		/// for directions 0, 2 and the default, and 600:600 for directions 1 and 3. One tenth of
		/// each value is the minimum crop box size, e.g. 48x80.
		/// </summary>
		double crop_height_ratio = 800;
		double crop_width_ratio = 480;

		/// <summary>
		/// The four corner flags; only MouseDown sets them and only MouseUp clears them.
		/// </summary>
		private bool IsCrop_Rectangle_Resize_RightTop = false;
		private bool IsCrop_Rectangle_Resize_LeftTop = false;
		private bool IsCrop_Rectangle_Resize_LeftBottom = false;
		private bool IsCrop_Rectangle_Resize_RightBottom = false;

		/// <summary>
		/// Spinner storyboard; addvideo begins it when a transcode starts, and each completion or
		/// failure path stops it.
		/// </summary>
		Storyboard story = new Storyboard();
		public UC_Panel_VideoEditor()
		{
			InitializeComponent();

			// 0 to 3600 degrees over 20 seconds is 180 degrees per second, repeated forever.
			DoubleAnimation rotationAnimation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));
			RotateTransform rotateTransform = new RotateTransform();
			LCD_Loading.RenderTransform = rotateTransform;
			Storyboard.SetTarget(rotationAnimation, LCD_Loading);
			Storyboard.SetTargetProperty(rotationAnimation, new PropertyPath("RenderTransform.Angle"));
			rotationAnimation.RepeatBehavior = RepeatBehavior.Forever;
			story.Children.Add(rotationAnimation);

			// Drives timer_Tick every 100 ms on the UI thread for the life of the control.
			System.Windows.Threading.DispatcherTimer aTimer = new System.Windows.Threading.DispatcherTimer();
			aTimer.Interval = TimeSpan.FromMilliseconds(100);
			aTimer.Tick += new EventHandler(this.timer_Tick);
			aTimer.Start();

			// 167772160 / 262144 = 640 seconds, which the check below caps, so silderSpanSeconds
			// ends up as 300.
			silderSpanSeconds = sizeLimitMB / bitRateLimit;
			if( silderSpanSeconds > 300 )
			{
				silderSpanSeconds = 300;
			}
		}

		/// <summary>
		/// Runs on the dispatcher. It forces looping playback inside the chosen range and copies
		/// duration, selection and position onto vSlider.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			// Out-of-range positions snap back to mediaStart. With range 00:00:10 to 00:00:40, a
			// position of 00:00:40 or 00:00:05 becomes 00:00:10.
			if (SourceProperty != null)
			{
				if ( mediaElement_Input.Position < mediaStart || mediaElement_Input.Position >= mediaEnd )
				{
					mediaElement_Input.Position = mediaStart;
				}
			}

			// NaturalDuration.TimeSpan throws while the media has not opened yet, and the empty
			// catch absorbs that tick.
			if( isSeekingMedia == false )
			{
				try
				{
					vSlider._slider.Maximum = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
					vSlider._slider.Minimum = TimeSpan.Zero.TotalSeconds;
					vSlider._slider.SelectionStart = mediaStart.TotalSeconds;
					vSlider._slider.SelectionEnd = mediaEnd.TotalSeconds;
					vSlider._slider.Value = mediaElement_Input.Position.TotalSeconds;
				}
				catch { };
			}

		}

		/// <summary>
		/// Validates the time range, builds an MP4 profile sized for the panel direction, and
		/// starts a trim-and-crop transcode from source. It returns without awaiting the transcode:
		/// TranscodeComplete finishes the work, and the failure branches here undo the UI.
		/// </summary>
		public async void addvideo()
		{
			TimeSpan ClipStartTime = GetClipStartTime();
			TimeSpan ClipEndTime = GetClipEndTime();

			// Clip times are parsed from the two time text boxes, not from mediaStart and
			// mediaEnd.
			if (ClipEndTime > SourceProperty.Duration)
			{
				System.Windows.MessageBox.Show("Time setting error");
				return;
			}

			if(ClipEndTime< mediaStart)
			{
				System.Windows.MessageBox.Show("Time setting error");
				return;
			}
			// With a 300-second span, a 00:00:00 to 00:06:00 clip (360 s) is rejected, but only
			// when the size flag is set. The literal "100" in the localized message is replaced by
			// the actual span in seconds.
			if ((ClipEndTime - ClipStartTime).TotalSeconds > silderSpanSeconds && bBigger20M == true)
			{
				string sMVISION2StringCropperVideo = TryFindResource("MVISION2StringCropperVideo") as string;

				try
				{
					sMVISION2StringCropperVideo = sMVISION2StringCropperVideo.Replace("100", silderSpanSeconds.ToString());
				}
				catch { }

				System.Windows.MessageBox.Show(sMVISION2StringCropperVideo);
				return;
			}

			// Closing the preview and flagging it as seeking stops timer_Tick from touching the
			// slider while the transcode runs.
			mediaElement_Input.Close();
			isSeekingMedia = true;

			// The folder gets a V or H suffix below, and the output resolution matches the suffix:
			// 480x800 for V and 800x480 for H.
			string destinationPath = "C:\\PELRAVEL\\PELRAVEL Center\\Gaming Gear\\LCD\\Image";
			var profile = MediaEncodingProfile.CreateMp4(Windows.Media.MediaProperties.VideoEncodingQuality.Qvga);

			uint bitrate = 0;
			uint height = 0;
			uint width = 0;

			bitrate = 262144;

			// Directions 0 and 2 and any unknown value produce the portrait output; directions 1
			// and 3 produce the landscape one.
			switch (DataCenter._MEG_HMI.Panel_DirectionSetting.CurrentDirection)
			{
				case 0:
					destinationPath = destinationPath + "V\\";
					width = 480;
					height = 800;
					break;
				case 1:
					destinationPath = destinationPath + "H\\";
					width = 800;
					height = 480;
					break;
				case 2:
					destinationPath = destinationPath + "V\\";
					width = 480;
					height = 800;
					break;
				case 3:
					destinationPath = destinationPath + "H\\";
					width = 800;
					height = 480;
					break;
				default:
					destinationPath = destinationPath + "V\\";
					width = 480;
					height = 800;
					break;
			}

			// The QVGA preset only supplies the container and defaults; size, the 262144 bps
			// bitrate (the same 256*1024 as bitRateLimit), the H.264 Baseline profile and 20
			// frames per second replace its video settings.
			profile.Video.Bitrate = bitrate;
			profile.Video.Height = height;
			profile.Video.Width = width;
			profile.Video.ProfileId = H264ProfileIds.Baseline;
			profile.Video.FrameRate.Numerator = 20;
			profile.Video.FrameRate.Denominator = 1;


			MediaTranscoder transcoder = new MediaTranscoder();
			// A transform effect with no rotation is registered on the transcoder. The crop
			// rectangle is set on the effect definition further down.
			var videoTransformEffect = new Windows.Media.Effects.VideoTransformEffectDefinition
			{
				Rotation = MediaRotation.None
			};

			transcoder.ClearEffects();
			var activatableClassId = videoTransformEffect.ActivatableClassId;
			transcoder.AddVideoEffect(activatableClassId, true, videoTransformEffect.Properties);
			// The trim window is the clip range from the text boxes, in source time.
			transcoder.TrimStartTime = ClipStartTime;
			transcoder.TrimStopTime = ClipEndTime;


			try
			{
				// The rectangle is in source pixels as computed by Crop_Rectangle_Transform. A
				// parse failure only shows a message, and the method carries on.
				videoTransformEffect.CropRectangle = new Windows.Foundation.Rect(
					double.Parse(tb_Crop_X),
					double.Parse(tb_Crop_Y),
					double.Parse(tb_Crop_Width),
					double.Parse(tb_Crop_Height));
			}
			catch
			{
				System.Windows.MessageBox.Show("Crop value error!");
			}

			// The output name is the current local time as yyyyMMddHHmmss plus .mp4, and filename
			// records the full path for TranscodeComplete. The folder must already exist for
			// GetFolderFromPathAsync.
			string videoname = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".mp4";
			filename = destinationPath + videoname;
			var destinationFolder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(destinationPath);

			StorageFile destination =
				await destinationFolder.CreateFileAsync(videoname, CreationCollisionOption.GenerateUniqueName);

			try
			{
				if (source != null && destination != null)
				{
					Canvas_Loading.Visibility = Visibility.Visible;

					story.Begin();
					System.Threading.Thread.Sleep(100);

					// If preparation succeeds, TranscodeAsync starts without being awaited, and
					// the Completed handler runs later on a WinRT thread.
					PrepareTranscodeResult prepareOp = await transcoder.PrepareFileTranscodeAsync(source, destination, profile);
					if (prepareOp.CanTranscode)
					{
						var progress = prepareOp.TranscodeAsync();
						progress.Progress += new Windows.Foundation.AsyncActionProgressHandler<double>(TranscodeProgress);
						progress.Completed += new Windows.Foundation.AsyncActionWithProgressCompletedHandler<double>(TranscodeComplete);
					}
					else
					{
						// Each failure reason stops the spinner, hides it and runs the cancel
						// path, which closes the preview and hides the editor grid.
						switch (prepareOp.FailureReason)
						{
							case TranscodeFailureReason.CodecNotFound:
								System.Windows.MessageBox.Show("Codec Not Found! ");
								story.Stop();
								Canvas_Loading.Visibility = Visibility.Hidden;
								Button_Cancel_Click(null, null);
								break;
							case TranscodeFailureReason.InvalidProfile:
								System.Windows.MessageBox.Show("Invalid Profile!");
								story.Stop();
								Canvas_Loading.Visibility = Visibility.Hidden;
								Button_Cancel_Click(null, null);
								break;
							default:
								System.Windows.MessageBox.Show("Unknow error");
								story.Stop();
								Canvas_Loading.Visibility = Visibility.Hidden;
								Button_Cancel_Click(null, null);
								break;
						}
					}
				}
			}
			catch (TaskCanceledException)
			{
				System.Windows.MessageBox.Show("Transcode Canceled");
				story.Stop();
				Canvas_Loading.Visibility = Visibility.Hidden;
				Button_Cancel_Click(null, null);
			}
			catch (Exception)
			{
				System.Windows.MessageBox.Show("Transcode fail");
				story.Stop();
				Canvas_Loading.Visibility = Visibility.Hidden;
				Button_Cancel_Click(null, null);
			}

			// Runs right after the transcode starts, not after it ends, so the slider resets while
			// encoding is still in progress.
			vSlider.SetTimePointToDefault();
		}

		/// <summary>
		/// Loads a new source: reads its video properties, picks the crop aspect from the panel
		/// direction, then lays out the preview and crop box. The flag is stored for addvideo's
		/// length check. If layout fails, CheckDerection has already shown an error and cancelled,
		/// and nothing else is reset.
		/// </summary>
		public async void InputVideo(Windows.Storage.StorageFile _source, bool _bBigger20M)
		{

			source = _source;
			// Awaited before anything else, so SourceProperty is set before CheckDerection and the
			// Duration reads below.
			SourceProperty = await source.Properties.GetVideoPropertiesAsync();

			filename = "";
			bBigger20M = _bBigger20M;

			// Directions 1 and 3 use a square 600:600 crop, not 800:480.
			switch (DataCenter._MEG_HMI.Panel_DirectionSetting.CurrentDirection)
			{
				case 0:
					crop_width_ratio = 480;
					crop_height_ratio = 800;
					break;
				case 1:
					crop_width_ratio = 600;
					crop_height_ratio = 600;
					break;
				case 2:
					crop_width_ratio = 480;
					crop_height_ratio = 800;
					break;
				case 3:
					crop_width_ratio = 600;
					crop_height_ratio = 600;
					break;
				default:
					crop_width_ratio = 480;
					crop_height_ratio = 800;
					break;
			}

			if (CheckDerection() == false)
			{
				return;
			}

			// Resets the range to the whole file: mediaStart = 0 and mediaEnd = full duration,
			// with both text boxes showing the same values in hh:mm:ss.
			mediaElement_Input.Close();
			isSeekingMedia = true;
			mediaStart = new System.TimeSpan(0, 0, 0);
			mediaEnd = SourceProperty.Duration;
			tb_VideoDuration_StartSeconds.Text = "00:00:00";
			tb_VideoDuration_EndSeconds.Text = SourceProperty.Duration.ToString(@"hh\:mm\:ss");

			vSlider.startMask.Width = 0;
			vSlider.endMask.Width = 0;
			vSlider.endMask.Margin = new Thickness(820, 0, 0, 0);

			vSlider.startMask.Background = this.TryFindResource("MLOLED3_VideoCropper_Mask_Brush") as System.Windows.Media.SolidColorBrush;
			vSlider.endMask.Background = this.TryFindResource("MLOLED3_VideoCropper_Mask_Brush") as System.Windows.Media.SolidColorBrush;

			mediaElement_Input.Source = new System.Uri(source.Path);
			mediaElement_Input.Play();
			isSeekingMedia = false;

			bt_Play.IsEnabled = true;
			bt_Pause.IsEnabled = true;
			bt_Stop.IsEnabled = true;

			// The fraction of the video the span limit allows, capped at 1. With 300 s, a 600 s
			// video gives 0.5 and a 120 s video gives 2.5, which becomes 1.0.
			double rate = (double)silderSpanSeconds / SourceProperty.Duration.TotalSeconds;

			if( rate >= 1.0)
			{
				rate = 1.0;
			}	

			vSlider.Set_EditVedioSpanRate(rate, SourceProperty.Duration.TotalSeconds);

			br_Source.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Reached from the prompt that Button_OK_Click shows when the list has more than 10
		/// children. It removes the list child at index 7, decrements Index on every later child so
		/// the numbering stays contiguous, and deletes the first entry Directory.GetFiles returns
		/// in BasePath\LCD\ImageV.
		/// </summary>
		private void Button_ImageReplaceAlarm_Yes_Click(object sender, RoutedEventArgs e)
		{
			Canvas_POPWindow_ImageReplaceAlarm.Visibility = Visibility.Hidden;

			// Any failure in the removal is swallowed, and addvideo runs in either case.
			try
			{
				(DataCenter._MEG_HMI.WrapPanelImgV.Children[7] as UserControl_ImageVideoV).btnDelete.UnHook();
				// Index only changes for children after the removed one; earlier children keep
				// theirs.
				for (int i = 8; i < DataCenter._MEG_HMI.WrapPanelImgV.Children.Count; i++)
				{
					(DataCenter._MEG_HMI.WrapPanelImgV.Children[i] as UserControl_ImageVideoV).Index--;
				}

				DataCenter._MEG_HMI.WrapPanelImgV.Children.RemoveAt(7);

				var dir = DataCenter._MEG_HMI.BasePath + @"\LCD\ImageV\";
				var fsEntries = Directory.GetFiles(dir);
				var lastFile = fsEntries[0];

				if (File.Exists(lastFile) == true)
				{
					File.Delete(lastFile);
				}
			}
			catch { }

			addvideo();
		}
		private void Button_ImageReplaceAlarm_Cancel_Click(object sender, RoutedEventArgs e)
		{
			Canvas_POPWindow_ImageReplaceAlarm.Visibility = Visibility.Hidden;
			DataCenter._MEG_HMI.gridEditVideo.Visibility = Visibility.Hidden;
		}
		/// <summary>
		/// Shared cancel path. The transcode failure branches also call it with null arguments, so
		/// it must not use sender or e.
		/// </summary>
		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			mediaElement_Input.Close();
			isSeekingMedia = true;
			vSlider.SetTimePointToDefault();


			DataCenter._MEG_HMI.gridEditVideo.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// More than 10 entries in WrapPanelImgV means the replace prompt must be answered first.
		/// Otherwise addvideo runs straight away.
		/// </summary>
		private async void Button_OK_Click(object sender, RoutedEventArgs e)
		{
			if( DataCenter._MEG_HMI.WrapPanelImgV.Children.Count > 10 )
			{
				Canvas_POPWindow_ImageReplaceAlarm.Visibility = Visibility.Visible;

				mediaElement_Input.Close();
				isSeekingMedia = true;
				vSlider.SetTimePointToDefault();
			}
			else
			{
				this.addvideo();
			}
		}

		private void MainWindow_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			isMainWindow_mouseenter = true;
		}
		/// <summary>
		/// Leaving the window ends a move or single-edge resize by clearing those flags, updates
		/// the crop values once if a video is loaded, and re-enables the controls.
		/// </summary>
		private void MainWindow_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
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

		private void TranscodeProgress(Windows.Foundation.IAsyncActionWithProgress<double> asyncInfo, double percent)
		{
			this.Dispatcher.Invoke(() =>
			{

			});
		}

		/// <summary>
		/// Runs on a WinRT thread. GetResults rethrows an encoder error, so it is only called for a
		/// finished operation.
		/// </summary>
		private void TranscodeComplete(Windows.Foundation.IAsyncActionWithProgress<double> asyncInfo, Windows.Foundation.AsyncStatus status)
		{
			if (asyncInfo.Status == Windows.Foundation.AsyncStatus.Completed)
			{
				asyncInfo.GetResults();
				// Marshals to the UI thread. It converts the finished MP4 into an AVI next to it
				// with ffmpeg.exe from the app's Coreliquid folder: baseline H.264 at 32KB video
				// bitrate, with mono 8 kHz A-law audio. It waits for that process, deletes the MP4
				// and registers the AVI.
				this.Dispatcher.Invoke(() =>
				{
					System.Threading.Thread.Sleep(100);
					story.Stop();
					Canvas_Loading.Visibility = Visibility.Hidden;

					// The AVI path differs from the MP4 path only in its extension.
					string filey = filename.Replace(".mp4", ".avi");

					string path = AppDomain.CurrentDomain.BaseDirectory;
					string CmdPath = path + "Coreliquid\\ffmpeg.exe";

					System.Diagnostics.Process ss = new System.Diagnostics.Process();
					System.Diagnostics.ProcessStartInfo s = new System.Diagnostics.ProcessStartInfo();
					s.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
					s.FileName = "\"" + CmdPath + "\"";
					s.Arguments = "-hide_banner -y -i " + "\"" + filename + "\"" + " -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 32KB -c:a pcm_alaw -ac 1 -ar 8000 " + "\"" + filey + "\"";
					ss.StartInfo = s;
					ss.Start();
					// WaitForExit blocks the UI thread until ffmpeg ends, so the MP4 is not
					// deleted while ffmpeg is still reading it.
					ss.WaitForExit();

					if (File.Exists(filename))
					{
						File.Delete(filename);
					}

					filename = filey;
					// From here on filename holds the AVI path, and that path is what the main
					// window adds as a "Video" entry.
					DataCenter._MEG_HMI.AddVideoToUI("Video", filename);

					DataCenter._MEG_HMI.gridEditVideo.Visibility = Visibility.Hidden;

				});

			}
			else
			{
				// Every status other than Completed, including Canceled and Error, is reported as
				// a cancel and goes through the same cancel path.
				this.Dispatcher.Invoke(() =>
				{
					System.Windows.MessageBox.Show("Transcode cancel.");
					story.Stop();
					Canvas_Loading.Visibility = Visibility.Hidden;
					Button_Cancel_Click(null, null);
				});
			}
		}

		/// <summary>
		/// When playback reaches the end of the file, it restarts at mediaStart rather than at
		/// zero.
		/// </summary>
		private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
		{
			mediaElement_Input.Position = mediaStart;
			mediaElement_Input.Play();
			isSeekingMedia = false;
		}

		private void Me_VideoPlayer_Unloaded(object sender, RoutedEventArgs e)
		{
			(sender as System.Windows.Controls.MediaElement).Stop();
			(sender as System.Windows.Controls.MediaElement).Close();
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
		/// Seeks to the range start instead of zero; timer_Tick would pull any earlier position
		/// back to mediaStart anyway.
		/// </summary>
		private void bt_Stop_Click(object sender, RoutedEventArgs e)
		{
			mediaElement_Input.Position = mediaStart;
			mediaElement_Input.Pause();
		}

		/// <summary>
		/// Round-tripping through hh:mm:ss drops fractions of a second, e.g. 00:01:05.73 becomes
		/// 00:01:05, so the stored bound and the text box agree.
		/// </summary>
		private void Bt_SetStartTime_Click(object sender, RoutedEventArgs e)
		{
			mediaStart = TimeSpan.Parse(mediaElement_Input.Position.ToString(@"hh\:mm\:ss"));
			tb_VideoDuration_StartSeconds.Text = mediaStart.ToString(@"hh\:mm\:ss");
		}

		private void Bt_SetEndTime_Click(object sender, RoutedEventArgs e)
		{
			mediaEnd = TimeSpan.Parse(mediaElement_Input.Position.ToString(@"hh\:mm\:ss"));
			tb_VideoDuration_EndSeconds.Text = mediaEnd.ToString(@"hh\:mm\:ss");
		}

		/// <summary>
		/// rate is a 0..1 fraction of the media's natural duration; with a 200 s video, rate 0.25
		/// sets the start to 50 s and shows 00:00:50. It throws if the duration is not yet known.
		/// </summary>
		public void SetClipStartTime(double rate)
		{
			var duration = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
			mediaStart = System.TimeSpan.FromSeconds(duration * rate);
			tb_VideoDuration_StartSeconds.Text = (TimeSpan.FromSeconds(duration * rate)).ToString(@"hh\:mm\:ss");
		}

		public void SetClipEndTime(double rate)
		{
			var duration = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
			mediaEnd = System.TimeSpan.FromSeconds(duration * rate);
			tb_VideoDuration_EndSeconds.Text = (TimeSpan.FromSeconds(duration * rate)).ToString(@"hh\:mm\:ss");
		}

		/// <summary>
		/// This overload only updates the text box. mediaEnd is unchanged, but addvideo reads its
		/// end time from this text.
		/// </summary>
		public void SetClipEndTime(double rate, double totalSeconds)
		{
			tb_VideoDuration_EndSeconds.Text = (TimeSpan.FromSeconds(totalSeconds * rate)).ToString(@"hh\:mm\:ss");
		}

		/// <summary>
		/// Both getters parse the hh:mm:ss text boxes, and a malformed value throws FormatException
		/// to the caller.
		/// </summary>
		public TimeSpan GetClipStartTime()
		{
			TimeSpan ret = TimeSpan.Parse(tb_VideoDuration_StartSeconds.Text.ToString());
			return ret;
		}

		public TimeSpan GetClipEndTime()
		{
			TimeSpan ret = TimeSpan.Parse(tb_VideoDuration_EndSeconds.Text.ToString());
			return ret;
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
		/// Applies the active gesture: a move, or whichever resize flags MouseDown set. While the
		/// pointer is over the rectangle it also updates the cursor, and it always finishes by
		/// recomputing the crop values.
		/// </summary>
		private void Crop_Rectangle_MouseMove(object sender, MouseEventArgs e)
		{
			// Clamps the move so the box stays inside br_Source. For an 800-wide preview and a
			// 270-wide box, Left stays in [0, 530].
			if (isleftbuttondown)
			{
				//視窗移動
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

			//影像拉大縮小
			if (IsCrop_Rectangle_Resize_Right)
			{
				// At most one of these flags is true, because MouseDown sets only one per press.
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


			//監控滑鼠游標目前位置來改變游標顯示狀況

			if (ismouseenter)
			{
				//Left Top
				if (
					(e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) &&
					(e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
					)
				{
					// Same hit order as MouseDown: corners within StrokeThickness of two edges win
					// over single edges, and anything inside the border shows the move cursor.
					Crop_Rectangle.Cursor = Cursors.SizeNWSE;
				}
				//Right Bottom
				else if (
					(e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width) &&
					(e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
					)
				{
					Crop_Rectangle.Cursor = Cursors.SizeNWSE;
				}
				//Left Bottom
				else if (
					(e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) &&
					(e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
					)
				{
					Crop_Rectangle.Cursor = Cursors.SizeNESW;
				}
				//Right Top
				else if (
					(e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness) &&
					(e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
					)
				{
					Crop_Rectangle.Cursor = Cursors.SizeNESW;
				}
				//Left
				else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness)
				{
					Crop_Rectangle.Cursor = Cursors.SizeWE;
				}
				//Right
				else if (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)
				{
					Crop_Rectangle.Cursor = Cursors.SizeWE;
				}
				//Top
				else if (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
				{
					Crop_Rectangle.Cursor = Cursors.SizeNS;
				}
				//Bottom
				else if (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)
				{
					Crop_Rectangle.Cursor = Cursors.SizeNS;
				}


				else
				{
					Crop_Rectangle.Cursor = Cursors.SizeAll;
				}

			}


			Crop_Rectangle_Transform();
		}

		/// <summary>
		/// Ends any gesture by clearing all nine flags, then updates the crop values and re-enables
		/// the controls.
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
		/// Chooses the gesture from where the press lands relative to the border: a corner, then a
		/// single edge, otherwise a move of the whole box. It disables playback and range buttons
		/// until the gesture ends, and records the snapshot that MouseMove uses.
		/// </summary>
		private void Crop_Rectangle_MouseDown(object sender, MouseEventArgs e)
		{
			DisableButtons();


			//LeftTop
			if ((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) &&
				(e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness))
			{
				IsCrop_Rectangle_Resize_LeftTop = true;
			}
			//RightBottom
			else if ((e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width) &&
					(e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height))

			{
				IsCrop_Rectangle_Resize_RightBottom = true;
			}

			//LeftBottom
			else if ((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) &&
					(e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height))

			{
				IsCrop_Rectangle_Resize_LeftBottom = true;
			}
			//RightTop
			else if ((e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness) &&
					(e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width))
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


			// Pointer position is taken relative to br_Source, not to the rectangle, so the deltas
			// stay valid while the rectangle itself moves.
			Mouse_X = e.GetPosition(br_Source).X;
			Mouse_Y = e.GetPosition(br_Source).Y;

			Margin_X_Original = Crop_Rectangle.Margin.Left;
			Margin_Y_Original = Crop_Rectangle.Margin.Top;

			Crop_Rectangle_Original_Width = Crop_Rectangle.Width;
			Crop_Rectangle_Original_Height = Crop_Rectangle.Height;
		}

		/// <summary>
		/// Scales display geometry to source pixels. With an 800x450 preview of a 1920x1080 video,
		/// a box at Left 100 with width 270 gives X = 100/800*1920 = 240 and width = 648. It then
		/// sizes the grid rows and columns around the box, and exceptions are swallowed.
		/// </summary>
		private void Crop_Rectangle_Transform()
		{
			try
			{
				tb_Crop_X = ((Crop_Rectangle.Margin.Left / br_Source.Width) * SourceProperty.Width).ToString();
				tb_Crop_Y = ((Crop_Rectangle.Margin.Top / br_Source.Height) * SourceProperty.Height).ToString();
				tb_Crop_Width = ((Crop_Rectangle.Width / br_Source.Width) * SourceProperty.Width).ToString();
				tb_Crop_Height = ((Crop_Rectangle.Height / br_Source.Height) * SourceProperty.Height).ToString();

				// A box past the preview edge would make the right or bottom length negative;
				// GridLength rejects that, and the catch skips the update.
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
		/// Fits the preview to the media element and sizes the largest crop box of the chosen
		/// aspect, then centers it. It returns false after showing an error and cancelling when
		/// properties are missing, a dimension is zero, or anything throws.
		/// </summary>
		private bool CheckDerection()
		{
			mediaElement_Input.LayoutTransform = new RotateTransform() { Angle = 0 };

			try
			{
				if (SourceProperty != null)
				{
					tb_Crop_Width = SourceProperty.Width.ToString();
					tb_Crop_Height = SourceProperty.Height.ToString();

					//橫式
					if (SourceProperty.Width >= SourceProperty.Height)
					{
						// Landscape: the preview takes the element's width and scales its height,
						// e.g. width 800 with 1920x1080 gives 450. The box takes the full height,
						// and its width is 450 * 480/800 = 270.
						br_Source.Width = mediaElement_Input.Width;
						br_Source.Height = ((double)SourceProperty.Height / (double)SourceProperty.Width) * br_Source.Width;

						Crop_Rectangle.Height = br_Source.Height;

						Crop_Rectangle.Width = Crop_Rectangle.Height * (crop_width_ratio / crop_height_ratio);
					}
					//直式
					else if (SourceProperty.Width < SourceProperty.Height)
					{
						// Portrait: the preview takes the element's height. The box width is the
						// smaller of the preview width and the height times the aspect, so a tall
						// box still fits sideways.
						br_Source.Height = mediaElement_Input.Height;
						br_Source.Width = ((double)SourceProperty.Width / (double)SourceProperty.Height) * br_Source.Height;

						Crop_Rectangle.Width = Math.Min(br_Source.Width, br_Source.Height * (crop_width_ratio / crop_height_ratio));
						Crop_Rectangle.Height = Crop_Rectangle.Width * (crop_height_ratio / crop_width_ratio);
					}
				}

				//計算key_crop_x，key_crop_y
				if (SourceProperty != null && SourceProperty.Width > 0 && SourceProperty.Height > 0)
				{
					// The box is first pinned at 0,0 and then centered. With 800x450 and a
					// 270-wide box, Left = 400 - 135 = 265 and Top = 0. Negative offsets become 0.
					tb_Crop_X = 0.ToString();
					tb_Crop_Y = 0.ToString();

					margin.Left = 0;
					margin.Top = 0;
					Crop_Rectangle.Margin = margin;


					double left = (double)((br_Source.Width / 2) - (Crop_Rectangle.Width / 2));
					double top = (double)((br_Source.Height / 2) - (Crop_Rectangle.Height / 2));

					margin.Left = left < 0 ? 0 : left;
					margin.Top = top < 0 ? 0 : top;

					Crop_Rectangle.Margin = margin;

					// The side grid lengths start at zero; Crop_Rectangle_Transform then sets them
					// from the centered box.
					CropRange_Width_0.Width = new GridLength(0);
					CropRange_Height_0.Height = new GridLength(0);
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
		/// Right-edge resize: width follows the pointer delta, and height follows the aspect. The
		/// box is then clamped to the bottom and right of the preview, with a minimum of one tenth
		/// of the aspect values. Left and top stay fixed.
		/// </summary>
		private void Resize_Crop_Rectangle_Right(MouseEventArgs e)
		{
			try
			{
				// For 480:800, dragging right 30 from width 270 gives 300 wide by 500 tall. If
				// only 450 of height remains below the top, it shrinks back to 450 by 270.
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
					Crop_Rectangle.Width = crop_width_ratio / 10;
					Crop_Rectangle.Height = crop_height_ratio / 10;
				}
			}
			catch
			{
				// A negative Width throws in WPF, which happens when dragging past the opposite
				// edge; the box then falls back to the minimum size.
				Crop_Rectangle.Width = crop_width_ratio / 10;
				Crop_Rectangle.Height = crop_height_ratio / 10;
			}

		}

		/// <summary>
		/// Left-edge resize: the left margin follows the pointer and the width shrinks by the same
		/// delta, so the right edge stays put. The margin is applied only when the new size is
		/// accepted.
		/// </summary>
		private void Resize_Crop_Rectangle_Left(MouseEventArgs e)
		{
			try
			{
				margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);

				//左邊碰到邊界
				if (margin.Left < 0)
				{
					// At the left border the new margin is applied only if the box still has room
					// below; otherwise the box is cut to fit the remaining height.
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
						// Collapses to the minimum width while keeping the original right edge:
						// Left 265 and width 270 with a 48 minimum give Left = 487.
						margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10);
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
		/// Bottom-edge resize: height follows the pointer, and width follows the aspect. The box is
		/// then clamped to the bottom and right of the preview, with the same minimum size. Top and
		/// left stay fixed.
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
		/// Top-edge resize, the vertical mirror of the left-edge case: the top margin follows the
		/// pointer and the height shrinks by the same delta, so the bottom edge stays put. Width
		/// follows the aspect and is clamped to the right side.
		/// </summary>
		private void Resize_Crop_Rectangle_Top(MouseEventArgs e)
		{
			try
			{
				margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);

				//上邊碰到邊界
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

						// On failure the box collapses to the minimum while keeping its original
						// bottom edge.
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
		/// Same geometry as the right-edge resize, driven by horizontal movement only.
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
					Crop_Rectangle.Width = crop_width_ratio / 10;
					Crop_Rectangle.Height = crop_height_ratio / 10;
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Same geometry as the top-edge resize. The left margin is unchanged, so the extra width
		/// grows to the right.
		/// </summary>
		private void Resize_Crop_Rectangle_RightTop(MouseEventArgs e)
		{
			try
			{
				margin.Top = Margin_Y_Original + (e.GetPosition(br_Source).Y - Mouse_Y);

				//上邊碰到邊界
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
		/// Same geometry as the left-edge resize, driven by horizontal movement only.
		/// </summary>
		private void Resize_Crop_Rectangle_LeftBottom(MouseEventArgs e)
		{
			try
			{
				margin.Left = Margin_X_Original + (e.GetPosition(br_Source).X - Mouse_X);

				//左邊碰到邊界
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
						margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10);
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
		/// Both margins follow the vertical delta, with the left one scaled by width/height. With
		/// 480:800, dragging up 50 moves Top by -50 and Left by -30 and grows the box by 50 by 30.
		/// If either margin would go below 0, the box is left unchanged for that move.
		/// </summary>
		private void Resize_Crop_Rectangle_LeftTop(MouseEventArgs e)
		{
			try
			{
				margin.Top = Margin_Y_Original + ((e.GetPosition(br_Source).Y) - Mouse_Y);
				margin.Left = Margin_X_Original + ((e.GetPosition(br_Source).Y) - Mouse_Y) * (crop_width_ratio / crop_height_ratio);

				//上邊碰到邊界
				if (margin.Top < 0)
				{
					margin.Top = 0;
				}
				//左邊碰到邊界
				else if (margin.Left < 0)
				{
					margin.Left = 0;
				}
				else
				{
					try
					{
					
						// Height grows by the upward drag, and width follows the aspect. Below the
						// minimum the box snaps to minimum size without moving.
						Crop_Rectangle.Height = Crop_Rectangle_Original_Height - (e.GetPosition(br_Source).Y - Mouse_Y);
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
			catch
			{

			}
		}
		/// <summary>
		/// DisableButtons and EnableButtons bracket a crop gesture. The set-time buttons come back
		/// only once a video is loaded, while the playback grid is always re-enabled.
		/// </summary>
		private void DisableButtons()
		{
			Grid_InputVideo_Control.IsEnabled = false;

			bt_SetStartTime.IsEnabled = false;
			bt_SetEndTime.IsEnabled = false;
		}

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
