/*
 * Lets the user trim and crop a loaded video into a clip of a fixed target shape, then converts it
 * in two stages. InputVideo reads the file's video properties, sizes the preview box, centers a
 * crop rectangle shaped 540 x 1440 or 1440 x 540, and starts looped playback. A 100 ms timer keeps
 * playback inside [mediaStart, mediaEnd) and mirrors it on the slider. Mouse handlers move or
 * resize the crop rectangle with its aspect locked and turn it into source-pixel strings. addvideo
 * trims and crops the source to MP4 with MediaTranscoder, then TranscodeComplete re-encodes that
 * MP4 to AVI with ffmpeg and passes the AVI path to the theme setup view.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using Windows.Media.Core;
using Windows.Media.Effects;
using Windows.Media.MediaProperties;
using Windows.Media.Transcoding;
using Windows.Storage;
using Windows.Storage.FileProperties;
using Windows.Storage.FileProperties;
using Windows.Storage.Streams;
namespace UC_EZ_Display
{
	public partial class UC_VideoEditor : System.Windows.Controls.UserControl
	{

		/// <summary>
		/// Source video chosen in InputVideo. addvideo transcodes from it, and nothing is started
		/// while it is null.
		/// </summary>
		StorageFile source;
		/// <summary>
		/// While true, timer_Tick leaves the slider alone. It is set true next to each Close in
		/// addvideo, InputVideo and Button_Cancel_Click, and false once Play is called again.
		/// </summary>
		public bool isSeekingMedia = true;
		/// <summary>
		/// Width, height and duration of the source, loaded in InputVideo. It stays null until the
		/// first video is loaded, and several handlers check it before touching crop or time state.
		/// </summary>
		VideoProperties SourceProperty;
		/// <summary>
		/// Full path of the transcoder's MP4 output. It is set in addvideo and read in
		/// TranscodeComplete, which replaces it with the AVI path after conversion.
		/// </summary>
		String filename = "";
		/// <summary>
		/// Preview loop bounds. timer_Tick and MediaEnded jump back to mediaStart, and a position
		/// at or past mediaEnd is wrapped.
		/// </summary>
		TimeSpan mediaStart;
		TimeSpan mediaEnd;
		/// <summary>
		/// True while the pointer drags the rectangle body (move mode) rather than an edge or a
		/// corner.
		/// </summary>
		Boolean isleftbuttondown = false;
		Boolean ismouseenter = false;
		Boolean ismainWindowMouseEnter = false;
		Boolean IsCrop_Rectangle_Resize_Right = false;
		Boolean IsCrop_Rectangle_Resize_Left = false;
		Boolean IsCrop_Rectangle_Resize_Top = false;
		Boolean IsCrop_Rectangle_Resize_Bottom = false;
		/// <summary>
		/// Scratch copy of the rectangle margin. Thickness is a struct, so edits here only show
		/// after it is assigned back to Crop_Rectangle.Margin.
		/// </summary>
		Thickness Crop_Rectangle_Margin = new Thickness();
		/// <summary>
		/// Crop region in source-video pixels, stored as strings. Crop_Rectangle_Transform and
		/// CheckDerection write them, and addvideo parses them into the transcoder's crop
		/// rectangle.
		/// </summary>
		String tb_Crop_X;
		String tb_Crop_Y;
		String tb_Crop_Width;
		String tb_Crop_Height;
		/// <summary>
		/// 20 * 1024 * 1024 * 8 = 167,772,160, which is 20 MiB counted in bits.
		/// </summary>
		int sizeLimitMB = 20 * 1024 * 1024 * 8;
		/// <summary>
		/// The constructor replaces this with sizeLimitMB / bitRateLimit = 167,772,160 / 262,144 =
		/// 640 seconds.
		/// </summary>
		int silderSpanSeconds = 100;
		/// <summary>
		/// 262,144 per second. Dividing the bit budget by it gives the slider span in seconds.
		/// </summary>
		int bitRateLimit = 1024 * 256;
		Boolean bBigger20M = false;
		/// <summary>
		/// Pointer position in br_Source coordinates, captured on mouse down. Resize handlers
		/// measure their delta from it, while move mode advances it on every move.
		/// </summary>
		double Mouse_X;
		double Mouse_Y;
		/// <summary>
		/// Margin and size of the rectangle at mouse down. Resize handlers compute the new box from
		/// this fixed anchor instead of adding up per-move changes.
		/// </summary>
		double Margin_X_Original;
		double Margin_Y_Original;
		double Crop_Rectangle_Original_Width;
		double Crop_Rectangle_Original_Height;
		/// <summary>
		/// Used only by the resize fallbacks, which set the rectangle to these values divided by
		/// 10: 30 wide and 80 tall.
		/// </summary>
		double crop_height_ratio = 800;
		double crop_width_ratio = 300;
		Boolean IsCrop_Rectangle_Resize_RightTop = false;
		Boolean IsCrop_Rectangle_Resize_LeftTop = false;
		Boolean IsCrop_Rectangle_Resize_LeftBottom = false;
		Boolean IsCrop_Rectangle_Resize_RightBottom = false;
		/// <summary>
		/// Spinning loading animation. addvideo starts it, and each completion and failure path
		/// stops it.
		/// </summary>
		private Storyboard story = new Storyboard();
		public UC_VideoEditor()
		{
			InitializeComponent();

			// 0 to 3600 degrees in 20 seconds is ten turns, 180 degrees per second, repeated
			// forever.
			DoubleAnimation animation = new DoubleAnimation(0, 3600, new Duration(TimeSpan.FromSeconds(20)));

			RotateTransform rotate = new RotateTransform();

			// The animation targets RenderTransform.Angle, so this RotateTransform must be
			// assigned before the storyboard begins.
			LCD_Loading.RenderTransform = rotate;

			Storyboard.SetTarget(animation, LCD_Loading);
			Storyboard.SetTargetProperty(animation, new PropertyPath("RenderTransform.Angle"));
			animation.RepeatBehavior = RepeatBehavior.Forever;

			story.Children.Add(animation);
			// Ticks every 100 ms on the UI thread to keep playback inside the chosen range and
			// sync the slider. Nothing here stops it.
			DispatcherTimer timer = new DispatcherTimer();
			timer.Interval = TimeSpan.FromMilliseconds(100);
			timer.Tick += new EventHandler(timer_Tick);
			timer.Start();
			// Slider span in seconds: how long a clip fits the bit budget at bitRateLimit.
			silderSpanSeconds = sizeLimitMB / bitRateLimit;
		}
		bool isLoading = false;
		void timer_Tick(object sender, EventArgs e)
		{
			// Runs only once video properties are loaded. A position before mediaStart, or at or
			// after mediaEnd, snaps back to mediaStart, which makes the preview loop the selected
			// range.
			if (SourceProperty != null)
			{
				if (mediaElement_Input.Position < mediaStart || mediaElement_Input.Position >= mediaEnd)
				{
					mediaElement_Input.Position = mediaStart;
				}
			}
			if (!isSeekingMedia)
			{
				// NaturalDuration.TimeSpan throws until the media has opened and its length is
				// known. The empty catch simply skips that tick.
				try
				{
					vSlider._slider.Maximum = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
					vSlider._slider.Minimum = TimeSpan.Zero.TotalSeconds;

					// The slider selection shows the chosen clip range in seconds on the track.
					vSlider._slider.SelectionStart = mediaStart.TotalSeconds;
					vSlider._slider.SelectionEnd = mediaEnd.TotalSeconds;
					vSlider._slider.Value = mediaElement_Input.Position.TotalSeconds;
				}
				catch
				{
				}
			}

		}
		/// <summary>
		/// Starts the trim-and-crop transcode to MP4. It is async void, so callers get control back
		/// at its first await. Completion is reported only through TranscodeComplete, wired below.
		/// </summary>
		public async void addvideo()
		{
			isLoading = true;

			// The times come from the text boxes, not from mediaStart and mediaEnd. A range set
			// only through SetClipEndTime(rate, totalSeconds) is therefore still honored here.
			// TimeSpan.Parse throws on text it can't read.
			TimeSpan start = GetClipStartTime();
			TimeSpan end = GetClipEndTime();

			// An end past the source duration, or before mediaStart, stops here with a message,
			// before the player is closed.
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

			// The preview is closed and marked as seeking, so timer_Tick stops updating the slider
			// during the transcode.
			mediaElement_Input.Close();
			isSeekingMedia = true;
			// Output folder under the system drive. It is created when missing so
			// GetFolderFromPathAsync below can open it.
			String wallpaperPath = Environment.GetEnvironmentVariable("SystemDrive") + @"\MSI\PELRAVEL Center\EZ Display\ViewXpander\Wallpaper\";
			if (!System.IO.Directory.Exists(wallpaperPath))
				System.IO.Directory.CreateDirectory(wallpaperPath);

			// The QVGA preset is only a base. Bitrate, frame size, H.264 profile and frame rate
			// are all overwritten below.
			var profile = MediaEncodingProfile.CreateMp4(VideoEncodingQuality.Qvga);
			uint bitRate = 0;
			UInt32 set_height = 0;
			UInt32 set_width = 0;
			// Direction 0 gives a portrait 540 x 1440 frame, and any other value gives landscape
			// 1440 x 540. The bitrate equals the pixel count, 777,600 bits per second either way.
			if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
			{
				bitRate = 540 * 1440 * 1;
				set_height = 1440;
				set_width = 540;
			}
			else
			{
				bitRate = 1440 * 540 * 1;
				set_height = 540;
				set_width = 1440;
			}

			profile.Video.Bitrate = bitRate;
			profile.Video.Height = set_height;
			profile.Video.Width = set_width;

			profile.Video.ProfileId = H264ProfileIds.Baseline;
			// 20 / 1 = 20 frames per second.
			profile.Video.FrameRate.Numerator = 20;
			profile.Video.FrameRate.Denominator = 1;

			var transcoder = new MediaTranscoder();

			// Video transform effect with rotation None, registered on the transcoder by its
			// activatable class id and property set.
			VideoTransformEffectDefinition rotateEffect = new Windows.Media.Effects.VideoTransformEffectDefinition
			{
				Rotation = Windows.Media.MediaProperties.MediaRotation.None
			};

			transcoder.ClearEffects();
			var implementationName = rotateEffect.ActivatableClassId;
			transcoder.AddVideoEffect(implementationName, true, rotateEffect.Properties);

			// Only the segment between the two parsed times is transcoded.
			transcoder.TrimStartTime = start;

			transcoder.TrimStopTime = end;

			try
			{
				// Crop strings are in source pixels. Width and height lose 1 pixel but never drop
				// below 1: "168.75" becomes 167.75, and "0.5" becomes 1. A parse failure only
				// shows a message, and the transcode goes on.
				rotateEffect.CropRectangle = new Windows.Foundation.Rect(double.Parse(tb_Crop_X), double.Parse(tb_Crop_Y), Math.Max(1, double.Parse(tb_Crop_Width) - 1), Math.Max(1, double.Parse(tb_Crop_Height) - 1));
			}
			catch
			{
				MessageBox.Show("Crop value error!");
			}


			// Output is named by local time to the second, in yyyyMMddHHmmss.mp4 form.
			// GenerateUniqueName lets the file system choose another name if that one exists.
			DateTime now = DateTime.Now;
			string timestamp = now.ToString("yyyyMMddHHmmss");
			string _filename = timestamp + ".mp4";

			filename = wallpaperPath + _filename;

			StorageFolder folderNew = await StorageFolder.GetFolderFromPathAsync(wallpaperPath);
			StorageFile destinationFile = null;
			destinationFile = await folderNew.CreateFileAsync(_filename, CreationCollisionOption.GenerateUniqueName);
			try
			{
				// Without a source or a destination file, nothing is started and the loading
				// overlay stays hidden.
				if (source != null && destinationFile != null)
				{
					Canvas_Loading.Visibility = Visibility.Visible;
					story.Begin();

					System.Threading.Thread.Sleep(100);
					// Prepare checks whether the source, output file and profile can be transcoded
					// before any work is done. When CanTranscode is false, the reason is in
					// FailureReason.
					PrepareTranscodeResult prepareOp = await transcoder.PrepareFileTranscodeAsync(source, destinationFile, profile);
					if (prepareOp.CanTranscode)
					{
						// TranscodeAsync is not awaited. The method continues at once, and the
						// Progress and Completed handlers take over from here.
						var currentTranscode = prepareOp.TranscodeAsync();

						currentTranscode.Progress += new Windows.Foundation.AsyncActionProgressHandler<double>(this.TranscodeProgress);
						currentTranscode.Completed += new Windows.Foundation.AsyncActionWithProgressCompletedHandler<double>(this.TranscodeComplete);
					}
					else
					{

						// Every failure reason ends the same way: a message, the spinner stopped,
						// the overlay hidden, and the cancel cleanup that closes the player and
						// hides the popup.
						switch (prepareOp.FailureReason)
						{
							case TranscodeFailureReason.CodecNotFound:
								{
									MessageBox.Show("Codec Not Found! ");
									story.Stop();
									Canvas_Loading.Visibility = Visibility.Hidden;
									Button_Cancel_Click(null, null);
									break;
								}
							case TranscodeFailureReason.InvalidProfile:
								{
									MessageBox.Show("Invalid Profile!");
									story.Stop();
									Canvas_Loading.Visibility = Visibility.Hidden;
									Button_Cancel_Click(null, null);
									break;
								}
							default:
								{
									MessageBox.Show("Unknow error");
									story.Stop();
									Canvas_Loading.Visibility = Visibility.Hidden;
									Button_Cancel_Click(null, null);
									break;
								}
						}


					}
				}

			}
			catch (System.Threading.Tasks.TaskCanceledException task)
			{
				// A canceled task, or any other exception from the prepare step, gets the same
				// cleanup as the failure reasons above.
				MessageBox.Show("Transcode Canceled");
				story.Stop();
				Canvas_Loading.Visibility = Visibility.Hidden;
				Button_Cancel_Click(null, null);

			}
			catch (Exception ex)
			{
				MessageBox.Show("Transcode fail");
				story.Stop();
				Canvas_Loading.Visibility = Visibility.Hidden;
				Button_Cancel_Click(null, null);
			}
			// Runs right after the transcode is started, or after a failure, not when the
			// transcode finishes.
			vSlider.SetTimePointToDefault();
		}
		/// <summary>
		/// Loads a new source. It awaits the video properties and lets CheckDerection size the
		/// preview and crop box. Only if that succeeds does it reset the range to the whole video
		/// and start looped playback.
		/// </summary>
		public async void InputVideo(StorageFile _source, bool _bBigger20M)
		{
			source = _source;
			SourceProperty = await _source.Properties.GetVideoPropertiesAsync();
			filename = "";
			bBigger20M = _bBigger20M;

			if (CheckDerection())
			{

				mediaElement_Input.Close();
				isSeekingMedia = true;
				// The range defaults to the full duration and is mirrored in the text boxes that
				// addvideo later parses.
				mediaStart = new TimeSpan(0, 0, 0);
				mediaEnd = SourceProperty.Duration;
				tb_VideoDuration_StartSeconds.Text = "00:00:00";
				tb_VideoDuration_EndSeconds.Text = SourceProperty.Duration.ToString(@"hh\:mm\:ss");
				// Both range masks collapse to zero width for the new video.
				vSlider.startMask.Width = 0;
				vSlider.endMask.Width = 0;
				vSlider.endMask.Margin = new Thickness(820, 0, 0, 0);
				vSlider.startMask.Background = TryFindResource("MLOLED3_VideoCropper_Mask_Brush") as SolidColorBrush;
				vSlider.endMask.Background = TryFindResource("MLOLED3_VideoCropper_Mask_Brush") as SolidColorBrush;
				// The new Uri is assigned and played. isSeekingMedia goes false only after Play,
				// so timer_Tick resumes slider updates for the new file.
				mediaElement_Input.Source = new Uri(source.Path);
				mediaElement_Input.Play();
				isSeekingMedia = false;

				bt_Play.IsEnabled = true;
				bt_Pause.IsEnabled = true;
				bt_Stop.IsEnabled = true;

				// Share of the video that the slider span covers, capped at 1. With the 640 s
				// span, a 1,280 s video gives 0.5, and a 300 s video gives 2.13, capped to 1.
				double dRate = silderSpanSeconds / SourceProperty.Duration.TotalSeconds;
				if (dRate >= 1)
					dRate = 1;

				vSlider.Set_EditVedioSpanRate(dRate, SourceProperty.Duration.TotalSeconds);
				br_Source.Visibility = Visibility.Visible;
			}



		}
		private void Button_ImageReplaceAlarm_Yes_Click(object sender, RoutedEventArgs e)
		{

			addvideo();
		}

		private void Button_ImageReplaceAlarm_Cancel_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Also called from code with null arguments as the shared cleanup. It closes the player,
		/// stops slider syncing, resets the slider and hides the popup.
		/// </summary>
		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			//force to close mediaelement
			mediaElement_Input.Close();
			isSeekingMedia = true;
			vSlider.SetTimePointToDefault();
			DataCenter._UC_ThemeSetup_V.Hide_Popup();
		}

		private async void Button_OK_Click(object sender, RoutedEventArgs e)
		{
			// addvideo closes the player before its first await unless a time check returns early.
			// By the time the Source is cleared here, the preview is already closed and the
			// transcode carries on by itself.
			addvideo();
			mediaElement_Input.Source = null;
		}



		private void MainWindow_MouseEnter(object sender, MouseEventArgs e)
		{
			ismainWindowMouseEnter = true;
		}

		private void MainWindow_MouseLeave(object sender, MouseEventArgs e)
		{
			// Leaving the window ends a move or edge-resize drag and restores the buttons.
			// Corner-resize flags are cleared only in Crop_Rectangle_MouseUp.
			ismainWindowMouseEnter = false;

			isleftbuttondown = false;
			IsCrop_Rectangle_Resize_Right = false;
			IsCrop_Rectangle_Resize_Left = false;
			IsCrop_Rectangle_Resize_Bottom = false;
			IsCrop_Rectangle_Resize_Top = false;
			if (SourceProperty != null)
			{
				// Rebuilds the crop strings and mask grid from the rectangle's current place, but
				// only when a video is loaded.
				Crop_Rectangle_Transform();
			}
			EnableButtons();
		}
		private void TranscodeProgress(Windows.Foundation.IAsyncActionWithProgress<double> asyncInfo, double percent)
		{

			this.Dispatcher.Invoke((Action)(() =>
			{
			}));
		}
		/// <summary>
		/// Second stage, called when the transcoder finishes. It may run off the UI thread, so
		/// every UI change goes through the Dispatcher. On success it converts the MP4 to AVI with
		/// ffmpeg, deletes the MP4 and passes the AVI path on. Every failure path shows a message
		/// and runs Button_Cancel_Click.
		/// </summary>
		private async void TranscodeComplete(Windows.Foundation.IAsyncActionWithProgress<double> asyncInfo, Windows.Foundation.AsyncStatus status)
		{
			// Check if the transcode operation completed
			if (status == Windows.Foundation.AsyncStatus.Completed)
			{
				// 0 means success, with the UI already updated inside the try. 1 and 2 select the
				// error message below. The early returns inside the try skip this switch because
				// they do their own cleanup.
				int exitCode = 0;
				try
				{
					// GetResults() will complete or throw exceptions if one occurred
					// during the operation.
					asyncInfo.GetResults();

					// Same path with the extension swapped, so <timestamp>.mp4 becomes
					// <timestamp>.avi.
					string tempfilename = filename.Replace(".mp4", ".avi");


					// ffmpeg is looked up in a subfolder of the application base directory. If it
					// is absent, the MP4 stays on disk and the editor closes.
					string FFmpegPath = AppDomain.CurrentDomain.BaseDirectory + @"Coreliquid\ffmpeg.exe";
					if (!File.Exists(FFmpegPath))
					{
						await this.Dispatcher.BeginInvoke(new Action(() =>
						{
							System.Windows.MessageBox.Show("FFmpeg not found: " + FFmpegPath);
							story.Stop();
							Canvas_Loading.Visibility = Visibility.Hidden;
							isLoading = false;
							Button_Cancel_Click(null, null);
							DataCenter._UC_ThemeSetup_V.Hide_Popup();
						}));
						return;
					}

					var process = new System.Diagnostics.Process();
					// Converts the cropped MP4. -y overwrites an existing AVI and -sn drops
					// subtitles. Video is H.264 baseline level 3 with one reference frame at -b:v
					// 1024KB. Audio becomes mono A-law PCM at 8 kHz. Both paths are quoted so
					// spaces survive.
					var startInfo = new System.Diagnostics.ProcessStartInfo
					{
						WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
						FileName = FFmpegPath,
						Arguments = $@"-hide_banner -y -i ""{filename}"" -sn -c:v libx264 -vprofile baseline -level 3 -refs 1 -b:v 1024KB -c:a pcm_alaw -ac 1 -ar 8000 ""{tempfilename}""",
					};

					process.StartInfo = startInfo;
					// Process.Start returns false when no new process was started.
					if (!process.Start())
					{
						await this.Dispatcher.BeginInvoke(new Action(() =>
						{
							System.Windows.MessageBox.Show("Failed to start FFmpeg.");
							story.Stop();
							Canvas_Loading.Visibility = Visibility.Hidden;
							isLoading = false;
							Button_Cancel_Click(null, null);
							DataCenter._UC_ThemeSetup_V.Hide_Popup();
						}));
						return;
					}

					// WaitForExit blocks, so it runs on the thread pool and this handler awaits
					// it.
					await Task.Run(() =>
					{
						process.WaitForExit();
					});

					// A non-zero ffmpeg exit code keeps the MP4 and reports the code.
					if (process.ExitCode != 0)
					{
						await this.Dispatcher.BeginInvoke(new Action(() =>
						{
							System.Windows.MessageBox.Show($"FFmpeg transcoding failed (exit code: {process.ExitCode}).");
							story.Stop();
							Canvas_Loading.Visibility = Visibility.Hidden;
							isLoading = false;
							Button_Cancel_Click(null, null);
							DataCenter._UC_ThemeSetup_V.Hide_Popup();
						}));
						return;
					}

					// The intermediate MP4 is removed only after ffmpeg succeeded. filename then
					// points at the AVI.
					if (File.Exists(filename))
						File.Delete(filename);

					filename = tempfilename;

					// Rebuilt from the output folder and the AVI's file name, so it names the same
					// file as tempfilename.
					string wallpaperPath = Environment.GetEnvironmentVariable("SystemDrive")
						+ @"\MSI\PELRAVEL Center\EZ Display\ViewXpander\Wallpaper\"
						+ tempfilename.Split('\\').LastOrDefault();
					// Polls for the AVI. SpinUntil with an always-false predicate just waits out
					// its 500 ms timeout, and the loop breaks once times exceeds 10. That is at
					// most 11 waits, about 5.5 seconds. The path is passed on whether or not the
					// file appeared.
					int times = 0;
					while (!File.Exists(wallpaperPath))
					{
						times++;
						SpinWait.SpinUntil(() => { return false; }, 500);
						if (times > 10)
							break;
					}

					// Stops the spinner, closes the popup and registers the new AVI with the theme
					// setup view.
					await this.Dispatcher.BeginInvoke(new Action(() =>
					{
						story.Stop();
						Canvas_Loading.Visibility = Visibility.Hidden;
						isLoading = false;
						DataCenter._UC_ThemeSetup_V.Hide_Popup();
						DataCenter._UC_ThemeSetup_V.Add_Wallpaper(wallpaperPath);
					}));
				}
				catch (ArgumentException)
				{
					// GetResults and the file calls can throw here. ArgumentException maps to the
					// invalid-arguments message, and anything else maps to the general failure.
					exitCode = 1;
				}
				catch (Exception)
				{
					exitCode = 2;
				}

				switch (exitCode)
				{
					// Code to handle the success case
					case 0:
						break;
					// invalid input parameters passed into the transcode method
					case 1:
						await this.Dispatcher.BeginInvoke(new Action(() =>
						{
							System.Windows.MessageBox.Show("Transcode failed: invalid transcode arguments.");
							story.Stop();
							Canvas_Loading.Visibility = Visibility.Hidden;
							isLoading = false;
							Button_Cancel_Click(null, null);
							DataCenter._UC_ThemeSetup_V.Hide_Popup();
						}));
						break;
					// transcode failed
					case 2:
						await this.Dispatcher.BeginInvoke(new Action(() =>
						{
							System.Windows.MessageBox.Show("Transcode failed.");
							story.Stop();
							Canvas_Loading.Visibility = Visibility.Hidden;
							isLoading = false;
							Button_Cancel_Click(null, null);
							DataCenter._UC_ThemeSetup_V.Hide_Popup();
						}));
						break;
					default:
						break;
				}
			}
			else if (status == Windows.Foundation.AsyncStatus.Canceled)
			{
				// Canceled, and any other status that is not Completed, get the same cleanup as
				// the exit codes above.
				await this.Dispatcher.BeginInvoke(new Action(() =>
				{
					System.Windows.MessageBox.Show("Transcode cancel.");
					story.Stop();
					Canvas_Loading.Visibility = Visibility.Hidden;
					isLoading = false;
					Button_Cancel_Click(null, null);
					DataCenter._UC_ThemeSetup_V.Hide_Popup();
				}));
			}
			else
			{
				await this.Dispatcher.BeginInvoke(new Action(() =>
				{
					System.Windows.MessageBox.Show("Transcode failed.");
					story.Stop();
					Canvas_Loading.Visibility = Visibility.Hidden;
					isLoading = false;
					Button_Cancel_Click(null, null);
					DataCenter._UC_ThemeSetup_V.Hide_Popup();
				}));
			}
		}

		/// <summary>
		/// Reaching the end restarts at mediaStart, so a range that ends at the video's end still
		/// loops.
		/// </summary>
		private void Me_VideoPlayer_MediaEnded(object sender, RoutedEventArgs e)
		{
			mediaElement_Input.Position = mediaStart;
			mediaElement_Input.Play();
			isSeekingMedia = false;
		}

		/// <summary>
		/// Stops and closes the player when it is unloaded. The cast assumes the sender is a
		/// MediaElement.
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
			// Stop rewinds to the range start rather than to zero, and pauses there.
			mediaElement_Input.Position = mediaStart;
			mediaElement_Input.Pause();
		}

		private void Bt_SetStartTime_Click(object sender, RoutedEventArgs e)
		{
			// Formatting to hh:mm:ss and parsing back drops fractions of a second: a position of
			// 00:01:23.700 becomes 00:01:23.
			mediaStart = TimeSpan.Parse(mediaElement_Input.Position.ToString(@"hh\:mm\:ss"));
			tb_VideoDuration_StartSeconds.Text = mediaStart.ToString(@"hh\:mm\:ss");
		}

		private void Bt_SetEndTime_Click(object sender, RoutedEventArgs e)
		{
			// Same whole-second truncation as the start button. The end text box is what addvideo
			// reads.
			mediaEnd = TimeSpan.Parse(mediaElement_Input.Position.ToString(@"hh\:mm\:ss"));
			tb_VideoDuration_EndSeconds.Text = mediaEnd.ToString(@"hh\:mm\:ss");
		}
		/// <summary>
		/// Sets the range start from a 0..1 share of the loaded media's length. Rate 0.25 of a 200
		/// s video gives 50 s, shown as 00:00:50. NaturalDuration.TimeSpan throws if the media has
		/// not opened yet.
		/// </summary>
		public void SetClipStartTime(double rate)
		{
			Double originalDouble = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
			mediaStart = (TimeSpan.FromSeconds(originalDouble * rate));
			tb_VideoDuration_StartSeconds.Text = (TimeSpan.FromSeconds(originalDouble * rate)).ToString(@"hh\:mm\:ss");
		}

		public void SetClipEndTime(double rate)
		{
			Double originalDouble = mediaElement_Input.NaturalDuration.TimeSpan.TotalSeconds;
			mediaEnd = (TimeSpan.FromSeconds(originalDouble * rate));
			tb_VideoDuration_EndSeconds.Text = (TimeSpan.FromSeconds(originalDouble * rate)).ToString(@"hh\:mm\:ss");
		}
		/// <summary>
		/// Updates only the end text box, from a share of the given length. mediaEnd, and with it
		/// the preview loop, is not changed, yet addvideo will still trim at this text.
		/// </summary>
		public void SetClipEndTime(double rate, double totalSeconds)
		{
			tb_VideoDuration_EndSeconds.Text = (TimeSpan.FromSeconds(totalSeconds * rate)).ToString(@"hh\:mm\:ss");
		}
		/// <summary>
		/// The text boxes hold the times that the transcode uses. TimeSpan.Parse throws
		/// FormatException on text it can't read.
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
			// Leaving the rectangle ends a move drag. The resize flags stay set.
			ismouseenter = false;
			isleftbuttondown = false;
		}
		/// <summary>
		/// Applies whichever drag mode mouse down chose. It then updates the hover cursor, keeps
		/// the rectangle inside the preview, and refreshes the crop strings and masks.
		/// </summary>
		private void Crop_Rectangle_MouseMove(object sender, MouseEventArgs e)
		{
			if (isleftbuttondown)
			{
				// Move mode is incremental. The offset since the last move event shifts the
				// margin, which is clamped to 0..(preview size − rectangle size). The current
				// point then becomes the new reference, so a 10 px drag right from margin 100
				// gives 110.
				System.Windows.Point mouseDrag = e.GetPosition(br_Source);

				Thickness rectangleMargin = Crop_Rectangle.Margin;

				System.Windows.Point now = new System.Windows.Point(Mouse_X, Mouse_Y);

				double i;
				double j;

				i = (double)(Double)mouseDrag.X - now.X;
				j = (double)(Double)mouseDrag.Y - now.Y;

				Crop_Rectangle_Margin.Left = rectangleMargin.Left + i;
				Crop_Rectangle_Margin.Top = rectangleMargin.Top + j;

				if (Crop_Rectangle_Margin.Left < 0)
					Crop_Rectangle_Margin.Left = 0;
				else if (Crop_Rectangle_Margin.Left > br_Source.Width - Crop_Rectangle.Width)
					Crop_Rectangle_Margin.Left = br_Source.Width - Crop_Rectangle.Width;

				if (Crop_Rectangle_Margin.Top < 0)
					Crop_Rectangle_Margin.Top = 0;
				else if (Crop_Rectangle_Margin.Top > br_Source.Height - Crop_Rectangle.Height)
					Crop_Rectangle_Margin.Top = br_Source.Height - Crop_Rectangle.Height;

				Crop_Rectangle.Margin = Crop_Rectangle_Margin;

				Mouse_X = (Double)mouseDrag.X;
				Mouse_Y = (Double)mouseDrag.Y;

			}
			// Resize modes measure from the mouse-down anchor. Mouse down sets one of these flags
			// per press.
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
			// Hover cursor from the stroke band. A point within StrokeThickness of the top-left or
			// bottom-right corner gives NWSE, and bottom-left or top-right gives NESW. The left or
			// right edge gives WE, the top or bottom edge gives NS, and the interior gives
			// SizeAll. These checks mirror the hit test in Crop_Rectangle_MouseDown.
			if (ismouseenter)
			{
				if ((e.GetPosition(Crop_Rectangle).X >= 0
					   && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness) &&
						(e.GetPosition(Crop_Rectangle).Y >= 0
						&& e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness) ||
						(e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness
						&& e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width &&
						(e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness
						&& e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)))
				{
					Crop_Rectangle.Cursor = Cursors.SizeNWSE;
				}
				else if ((e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness &&
										  (e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness &&
												  e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height)) ||
										 ((e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness) &&
											 (e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width)))
				{
					Crop_Rectangle.Cursor = Cursors.SizeNESW;

				}
				else if (e.GetPosition(Crop_Rectangle).X >= 0 && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness ||
						(e.GetPosition(Crop_Rectangle).X >= Crop_Rectangle.Width - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.Width))
				{
					Crop_Rectangle.Cursor = Cursors.SizeWE;

				}
				else if (e.GetPosition(Crop_Rectangle).Y >= 0 && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness ||
						(e.GetPosition(Crop_Rectangle).Y >= Crop_Rectangle.Height - Crop_Rectangle.StrokeThickness && e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.Height))
				{
					Crop_Rectangle.Cursor = Cursors.SizeNS;
				}
				else
				{
					Crop_Rectangle.Cursor = Cursors.SizeAll;
				}
			}
			// Runs on every move, even without a drag, and can shrink the rectangle if it exceeds
			// the preview.
			ClampCropRectangleWithinSource();
			Crop_Rectangle_Transform();
		}

		/// <summary>
		/// Ends any drag mode and refreshes the crop values when a video is loaded. It also
		/// re-enables the controls that mouse down disabled.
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
		/// Chooses one drag mode from where the press lands. The four corner squares of
		/// StrokeThickness size are tested first, then the four edge bands, and anything else means
		/// move.
		/// </summary>
		private void Crop_Rectangle_MouseDown(object sender, MouseEventArgs e)
		{
			// Playback and time buttons stay disabled until mouse up or until the pointer leaves
			// the window.
			DisableButtons();
			if (e.GetPosition(Crop_Rectangle).X >= 0 &&
				e.GetPosition(Crop_Rectangle).X <= Crop_Rectangle.StrokeThickness &&
				e.GetPosition(Crop_Rectangle).Y >= 0 &&
				e.GetPosition(Crop_Rectangle).Y <= Crop_Rectangle.StrokeThickness)
			{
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

			// Anchors for the drag: the pointer position in preview coordinates, plus the
			// rectangle's margin and size at this moment.
			Mouse_X = (Double)e.GetPosition(br_Source).X;
			Mouse_Y = (Double)e.GetPosition(br_Source).Y;

			Margin_X_Original = Crop_Rectangle.Margin.Left;
			Margin_Y_Original = Crop_Rectangle.Margin.Top;

			Crop_Rectangle_Original_Width = Crop_Rectangle.Width;
			Crop_Rectangle_Original_Height = Crop_Rectangle.Height;
		}
		/// <summary>
		/// Maps the rectangle from preview units to source pixels by scaling each value with the
		/// source/preview ratio. A left margin of 100 in an 800-wide preview of a 1920-wide video
		/// gives X = 240. It also sizes the grid tracks to the space above, below, left and right
		/// of the rectangle. Any exception, such as SourceProperty still being null, is swallowed
		/// and the previous values remain.
		/// </summary>
		private void Crop_Rectangle_Transform()
		{
			try
			{
				tb_Crop_X = ((Crop_Rectangle.Margin.Left / br_Source.Width) * SourceProperty.Width).ToString();
				tb_Crop_Y = ((Crop_Rectangle.Margin.Top / br_Source.Height) * SourceProperty.Height).ToString();
				tb_Crop_Width = ((Crop_Rectangle.Width / br_Source.Width) * SourceProperty.Width).ToString();
				tb_Crop_Height = ((Crop_Rectangle.Height / br_Source.Height) * SourceProperty.Height).ToString();

				CropRange_Width_0.Width = new GridLength(Crop_Rectangle.Margin.Left);
				CropRange_Height_0.Height = new GridLength(Crop_Rectangle.Margin.Top);
				CropRange_Height_2.Height = new GridLength(br_Source.Height - (Crop_Rectangle.Margin.Top + Crop_Rectangle.Height));
				CropRange_Width_2.Width = new GridLength(br_Source.Width - (Crop_Rectangle.Margin.Left + Crop_Rectangle.Width));
			}
			catch { }
		}

		/// <summary>
		/// Forces the rectangle inside the preview box. A missing or non-positive size becomes 1,
		/// and each side is shrunk to the preview separately, which can change the aspect ratio.
		/// The margin is then pulled back so the far edge fits: in a 400 x 225 preview, a 130 x 350
		/// box becomes 130 x 225 at top 0.
		/// </summary>
		private void ClampCropRectangleWithinSource()
		{
			// There is nothing to clamp against before the preview box has a positive size.
			if (br_Source.Width <= 0 || br_Source.Height <= 0)
				return;

			Thickness margin = Crop_Rectangle.Margin;
			double rectWidth = Crop_Rectangle.Width;
			double rectHeight = Crop_Rectangle.Height;

			if (double.IsNaN(rectWidth) || rectWidth <= 0)
				rectWidth = 1;
			if (double.IsNaN(rectHeight) || rectHeight <= 0)
				rectHeight = 1;

			// shrink to fit within the source if needed
			rectWidth = Math.Min(rectWidth, br_Source.Width);
			rectHeight = Math.Min(rectHeight, br_Source.Height);

			// clamp position
			if (margin.Left < 0)
				margin.Left = 0;
			if (margin.Top < 0)
				margin.Top = 0;

			if (margin.Left + rectWidth > br_Source.Width)
				margin.Left = Math.Max(0, br_Source.Width - rectWidth);

			if (margin.Top + rectHeight > br_Source.Height)
				margin.Top = Math.Max(0, br_Source.Height - rectHeight);

			Crop_Rectangle.Width = rectWidth;
			Crop_Rectangle.Height = rectHeight;
			Crop_Rectangle.Margin = margin;
		}
		/// <summary>
		/// Prepares the preview for a new source and reports whether it can be shown. It fits
		/// br_Source to the media element with the source's aspect, then makes the crop rectangle
		/// the largest target-shaped box inside it, centered. Zero source dimensions or any
		/// exception show a message, run the cancel cleanup and return false.
		/// </summary>
		bool CheckDerection()
		{
			mediaElement_Input.LayoutTransform = new System.Windows.Media.RotateTransform { Angle = 0 };

			try
			{
				if (SourceProperty != null)
				{
					// The crop strings start as the full source frame at 0,0. They keep those
					// values, not the centered box, until Crop_Rectangle_Transform next runs.
					tb_Crop_Width = SourceProperty.Width.ToString();
					tb_Crop_Height = SourceProperty.Height.ToString();

					// Landscape or square sources take the media element's width, and portrait
					// ones take its height. A 1920 x 1080 source in an 800-wide element gives an
					// 800 x 450 box.
					if (SourceProperty.Width >= SourceProperty.Height)
					{
						br_Source.Width = mediaElement_Input.Width;
						br_Source.Height = ((double)SourceProperty.Height / (double)SourceProperty.Width) * br_Source.Width;
					}
					else if (SourceProperty.Width < SourceProperty.Height)
					{
						br_Source.Height = mediaElement_Input.Height;
						br_Source.Width = ((double)SourceProperty.Width / (double)SourceProperty.Height) * br_Source.Height;
					}

					double RectangleHeight, RectangleWidth;
					var actualWidth = 0d;
					var actualHeight = 0d;
					var actualRatio = 1d;
					if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
					{
						actualWidth = 540d;
						actualHeight = 1440d;
					}
					else
					{
						actualWidth = 1440d;
						actualHeight = 540d;
					}

					var fitWidth = br_Source.Width / actualWidth;
					var fitHeight = br_Source.Height / actualHeight;

					// Largest scale at which the target frame fits. For direction 0 in an 800 x
					// 450 box, min(800/540, 450/1440) = min(1.48, 0.3125) = 0.3125, giving a
					// 168.75 x 450 rectangle.
					actualRatio = Math.Min(fitWidth, fitHeight);
					RectangleWidth = actualWidth * actualRatio;
					RectangleHeight = actualHeight * actualRatio;

					Crop_Rectangle.Width = RectangleWidth;
					Crop_Rectangle.Height = RectangleHeight;
				}

				if (SourceProperty != null && SourceProperty.Width > 0 && SourceProperty.Height > 0)
				{
					tb_Crop_X = "0";
					tb_Crop_Y = "0";

					Crop_Rectangle_Margin.Left = 0;
					Crop_Rectangle_Margin.Top = 0;
					Crop_Rectangle.Margin = Crop_Rectangle_Margin;

					// Centers the rectangle: (800 − 168.75) / 2 = 315.625 left and 0 top. Negative
					// offsets are clamped to 0.
					double Pos_X = br_Source.Width / 2 - Crop_Rectangle.Width / 2;
					double Pos_Y = br_Source.Height / 2 - Crop_Rectangle.Height / 2;
					Crop_Rectangle_Margin.Left = Pos_X < 0 ? 0 : Pos_X;
					Crop_Rectangle_Margin.Top = Pos_Y < 0 ? 0 : Pos_Y;
					Crop_Rectangle.Margin = Crop_Rectangle_Margin;

					ClampCropRectangleWithinSource();

					// The mask grid tracks collapse to 0 until Crop_Rectangle_Transform sizes them
					// again.
					CropRange_Width_0.Width = new GridLength(0);
					CropRange_Height_0.Height = new GridLength(0);
					CropRange_Width_2.Width = new GridLength(0);
					CropRange_Height_2.Height = new GridLength(0);

				}
				else
				{
					MessageBox.Show("Unable to open file");
					this.Button_Cancel_Click(null, null);
					return false;
				}

			}
			catch
			{
				MessageBox.Show("Unable to open file");
				this.Button_Cancel_Click(null, null);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Right-edge drag keeps the left and top in place and locks the aspect. Width is anchor
		/// width plus the horizontal delta, and height is width times target height over target
		/// width (about 2.667 for direction 0). Height is limited to the room below the top, then
		/// width to the room right of the left margin, then a floor of a tenth of the target (54 x
		/// 144). An anchor of 100 plus 80 px gives 180 wide and 480 tall; in a 450-tall preview at
		/// top 0 that becomes 168.75 x 450.
		/// </summary>
		void Resize_Crop_Rectangle_Right(MouseEventArgs e)
		{
			try
			{
				var actualWidth = 1d;
				var actualHeight = 1d;
				var ratio = 1d;
				if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
				{
					actualWidth = 540d;
					actualHeight = 1440d;
				}
				else
				{
					actualWidth = 1440d;
					actualHeight = 540d;
				}

				ratio = actualHeight / actualWidth;

				double getrectheight = Crop_Rectangle_Original_Width + ((Double)e.GetPosition(br_Source).X - Mouse_X);
				double getrectreheight = getrectheight * ratio;

				if (getrectreheight > br_Source.Height - Crop_Rectangle.Margin.Top)
				{
					getrectreheight = br_Source.Height - Crop_Rectangle.Margin.Top;
					getrectheight = getrectreheight / ratio;
				}
				if (getrectheight > br_Source.Width - Crop_Rectangle.Margin.Left)
				{
					getrectheight = br_Source.Width - Crop_Rectangle.Margin.Left;
					getrectreheight = getrectheight * ratio;
				}
				if (getrectheight < actualWidth / 10)
				{
					getrectheight = actualWidth / 10;
					getrectreheight = actualHeight / 10;
				}
				Crop_Rectangle.Width = getrectheight;
				Crop_Rectangle.Height = getrectreheight;
			}
			catch
			{
				// If anything above throws, the box falls back to a fixed 30 x 80.
				Crop_Rectangle.Width = crop_width_ratio / 10;
				Crop_Rectangle.Height = crop_height_ratio / 10;
			}
		}
		/// <summary>
		/// Left-edge drag: the margin follows the pointer but not below 0, and the width changes by
		/// the opposite delta so the right edge stays put. Height follows the aspect and is limited
		/// to the room below the top, then the tenth-of-target floor. The fallback keeps the right
		/// edge by placing a 30-wide box at anchor left + anchor width − 30.
		/// </summary>
		void Resize_Crop_Rectangle_Left(MouseEventArgs e)
		{
			try
			{
				var actualWidth = 1d;
				var actualHeight = 1d;
				var ratio = 1d;
				if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
				{
					actualWidth = 540d;
					actualHeight = 1440d;
				}
				else
				{
					actualWidth = 1440d;
					actualHeight = 540d;
				}
				ratio = actualHeight / actualWidth;

				Crop_Rectangle_Margin.Left = Margin_X_Original + ((Double)e.GetPosition(br_Source).X - Mouse_X);
				if (Crop_Rectangle_Margin.Left < 0)
				{
					Crop_Rectangle_Margin.Left = 0;
				}
				double getrectheight = Crop_Rectangle_Original_Width - ((Double)e.GetPosition(br_Source).X - Mouse_X);
				double getrectreheight = getrectheight * ratio;
				if (getrectreheight > br_Source.Height - Crop_Rectangle.Margin.Top)
				{
					getrectreheight = br_Source.Height - Crop_Rectangle.Margin.Top;
					getrectheight = getrectreheight / ratio;
				}
				if (getrectheight < actualWidth / 10)
				{
					getrectheight = actualWidth / 10;
					getrectreheight = actualHeight / 10;
				}
				Crop_Rectangle.Width = getrectheight;
				Crop_Rectangle.Height = getrectreheight;

				Crop_Rectangle.Margin = Crop_Rectangle_Margin;
			}
			catch
			{
				Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10);
				Crop_Rectangle.Width = crop_width_ratio / 10;
				Crop_Rectangle.Height = crop_height_ratio / 10;
				Crop_Rectangle.Margin = Crop_Rectangle_Margin;
			}
		}

		/// <summary>
		/// Bottom-edge drag, driven by the vertical delta: height is anchor height plus the delta,
		/// and width is height times target width over target height. Width is limited to the room
		/// right of the left margin, then height to the room below the top. A floor of a tenth of
		/// the target height follows, which is 144 tall and 54 wide for direction 0.
		/// </summary>
		void Resize_Crop_Rectangle_Bottom(MouseEventArgs e)
		{
			try
			{
				var actualWidth = 1d;
				var actualHeight = 1d;
				var ratio = 1d;
				if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
				{
					actualWidth = 540d;
					actualHeight = 1440d;
				}
				else
				{
					actualWidth = 1440d;
					actualHeight = 540d;
				}

				ratio = actualWidth / actualHeight;


				double getrectreheight = Crop_Rectangle_Original_Height + ((Double)e.GetPosition(br_Source).Y - Mouse_Y);
				double getrectheight = getrectreheight * (ratio);

				if (getrectheight > br_Source.Width - Crop_Rectangle.Margin.Left)
				{
					getrectheight = br_Source.Width - Crop_Rectangle.Margin.Left;
					getrectreheight = getrectheight / ratio;
				}
				if (getrectreheight > br_Source.Height - Crop_Rectangle.Margin.Top)
				{
					getrectreheight = br_Source.Height - Crop_Rectangle.Margin.Top;
					getrectheight = getrectreheight * ratio;
				}
				if (getrectreheight < actualHeight / 10)
				{
					getrectreheight = actualHeight / 10;
					getrectheight = actualWidth / 10;
				}
				Crop_Rectangle.Width = getrectheight;
				Crop_Rectangle.Height = getrectreheight;
			}
			catch
			{
				Crop_Rectangle.Width = crop_width_ratio / 10;
				Crop_Rectangle.Height = crop_height_ratio / 10;
			}
		}


		/// <summary>
		/// Top-edge drag: the top margin follows the pointer but not below 0, and the height
		/// changes by the opposite delta, keeping the bottom edge. Width follows the aspect. The
		/// room-below check uses the new top from Crop_Rectangle_Margin. The fallback places an
		/// 80-tall box whose bottom stays at the anchor's bottom.
		/// </summary>
		void Resize_Crop_Rectangle_Top(MouseEventArgs e)
		{
			try
			{
				var actualWidth = 1d;
				var actualHeight = 1d;
				var ratio = 1d;
				if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
				{
					actualWidth = 540d;
					actualHeight = 1440d;
				}
				else
				{
					actualWidth = 1440d;
					actualHeight = 540d;
				}
				ratio = actualWidth / actualHeight;


				Crop_Rectangle_Margin.Top = Margin_Y_Original + ((Double)e.GetPosition(br_Source).Y - Mouse_Y);
				if (Crop_Rectangle_Margin.Top < 0)
				{
					Crop_Rectangle_Margin.Top = 0;
				}
				double getrectreheight = Crop_Rectangle_Original_Height - ((Double)e.GetPosition(br_Source).Y - Mouse_Y);
				double getrectheight = (getrectreheight) * (ratio);
				if (getrectheight > br_Source.Width - Crop_Rectangle.Margin.Left)
				{
					getrectheight = br_Source.Width - Crop_Rectangle.Margin.Left;
					getrectreheight = getrectheight / ratio;
				}
				if (getrectreheight > br_Source.Height - Crop_Rectangle_Margin.Top)
				{
					getrectreheight = br_Source.Height - Crop_Rectangle_Margin.Top;
					getrectheight = getrectreheight * ratio;
				}
				if (getrectreheight < actualHeight / 10)
				{
					getrectreheight = actualHeight / 10;
					getrectheight = actualWidth / 10;
				}

				Crop_Rectangle.Width = getrectheight;
				Crop_Rectangle.Height = getrectreheight;

				Crop_Rectangle.Margin = Crop_Rectangle_Margin;
			}
			catch
			{
				Crop_Rectangle.Width = crop_width_ratio / 10;
				Crop_Rectangle.Height = crop_height_ratio / 10;
				Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio / 10);
				Crop_Rectangle.Margin = Crop_Rectangle_Margin;
			}
		}

		/// <summary>
		/// Same calculation as the right-edge drag. The size follows only the horizontal delta, and
		/// the vertical pointer position is ignored.
		/// </summary>
		void Resize_Crop_Rectangle_RightBottom(MouseEventArgs e)
		{
			try
			{
				var actualWidth = 1d;
				var actualHeight = 1d;
				var ratio = 1d;
				if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
				{
					actualWidth = 540d;
					actualHeight = 1440d;
				}
				else
				{
					actualWidth = 1440d;
					actualHeight = 540d;
				}
				ratio = actualHeight / actualWidth;

				double getrectheight = Crop_Rectangle_Original_Width + ((Double)e.GetPosition(br_Source).X - Mouse_X);
				double getrectreheight = getrectheight * ratio;

				if (getrectreheight > br_Source.Height - Crop_Rectangle.Margin.Top)
				{
					getrectreheight = br_Source.Height - Crop_Rectangle.Margin.Top;
					getrectheight = getrectreheight / ratio;
				}
				if (getrectheight > br_Source.Width - Crop_Rectangle.Margin.Left)
				{
					getrectheight = br_Source.Width - Crop_Rectangle.Margin.Left;
					getrectreheight = getrectheight * ratio;
				}
				if (getrectheight < actualWidth / 10)
				{
					getrectheight = actualWidth / 10;
					getrectreheight = actualHeight / 10;
				}
				Crop_Rectangle.Width = getrectheight;
				Crop_Rectangle.Height = getrectreheight;
			}
			catch
			{
				Crop_Rectangle.Width = crop_width_ratio / 10;
				Crop_Rectangle.Height = crop_height_ratio / 10;
			}
		}
		/// <summary>
		/// Same calculation as the top-edge drag. The vertical delta moves the top and sets the
		/// height, width follows the aspect, and the horizontal pointer position is ignored.
		/// </summary>
		void Resize_Crop_Rectangle_RightTop(MouseEventArgs e)
		{
			try
			{
				var actualWidth = 1d;
				var actualHeight = 1d;
				var ratio = 1d;
				if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
				{
					actualWidth = 540d;
					actualHeight = 1440d;
				}
				else
				{
					actualWidth = 1440d;
					actualHeight = 540d;
				}
				ratio = actualWidth / actualHeight;

				Crop_Rectangle_Margin.Top = Margin_Y_Original + ((Double)e.GetPosition(br_Source).Y - Mouse_Y);
				if (Crop_Rectangle_Margin.Top < 0)
				{
					Crop_Rectangle_Margin.Top = 0;
				}

				double getrectreheight = Crop_Rectangle_Original_Height - ((Double)e.GetPosition(br_Source).Y - Mouse_Y);
				double getrectheight = getrectreheight * ratio;

				if (getrectheight > br_Source.Width - Crop_Rectangle.Margin.Left)
				{
					getrectheight = br_Source.Width - Crop_Rectangle.Margin.Left;
					getrectreheight = getrectheight / ratio;
				}

				if (getrectreheight > br_Source.Height - Crop_Rectangle_Margin.Top)
				{
					getrectreheight = br_Source.Height - Crop_Rectangle_Margin.Top;
					getrectheight = getrectreheight * ratio;
				}

				if (getrectreheight < actualHeight / 10)
				{
					getrectreheight = actualHeight / 10;
					getrectheight = actualWidth / 10;
				}

				Crop_Rectangle.Width = getrectheight;
				Crop_Rectangle.Height = getrectreheight;

				Crop_Rectangle.Margin = Crop_Rectangle_Margin;
			}
			catch
			{
				Crop_Rectangle.Width = crop_width_ratio / 10;
				Crop_Rectangle.Height = crop_height_ratio / 10;
				Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio / 10);
				Crop_Rectangle.Margin = Crop_Rectangle_Margin;
			}
		}









		/// <summary>
		/// Identical reset to the MouseEventArgs overload above.
		/// </summary>
		private void Crop_Rectangle_MouseUp(object sender, MouseButtonEventArgs e)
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
		/// Same calculation as the left-edge drag. The horizontal delta moves the left margin and
		/// sets the width, and the vertical pointer position is ignored.
		/// </summary>
		void Resize_Crop_Rectangle_LeftBottom(MouseEventArgs e)
		{
			try
			{
				var actualWidth = 1d;
				var actualHeight = 1d;
				var ratio = 1d;
				if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
				{
					actualWidth = 540d;
					actualHeight = 1440d;
				}
				else
				{
					actualWidth = 1440d;
					actualHeight = 540d;
				}
				ratio = actualHeight / actualWidth;

				Crop_Rectangle_Margin.Left = Margin_X_Original + ((Double)e.GetPosition(br_Source).X - Mouse_X);
				if (Crop_Rectangle_Margin.Left < 0)
				{
					Crop_Rectangle_Margin.Left = 0;
				}
				double getrectheight = Crop_Rectangle_Original_Width - ((Double)e.GetPosition(br_Source).X - Mouse_X);
				double getrectreheight = getrectheight * ratio;
				if (getrectreheight > br_Source.Height - Crop_Rectangle.Margin.Top)
				{
					getrectreheight = br_Source.Height - Crop_Rectangle.Margin.Top;
					getrectheight = getrectreheight / ratio;
				}
				if (getrectheight < actualWidth / 10)
				{
					getrectheight = actualWidth / 10;
					getrectreheight = actualHeight / 10;
				}
				Crop_Rectangle.Width = getrectheight;
				Crop_Rectangle.Height = getrectreheight;

				Crop_Rectangle.Margin = Crop_Rectangle_Margin;
			}
			catch
			{
				Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10);
				Crop_Rectangle.Width = crop_width_ratio / 10;
				Crop_Rectangle.Height = crop_height_ratio / 10;
				Crop_Rectangle.Margin = Crop_Rectangle_Margin;
			}
		}
		/// <summary>
		/// Both margins follow the pointer's deltas, but the size comes from the vertical delta
		/// alone: width is height times target width over target height. It is limited by the room
		/// to the right and below, then by the tenth-of-target floor. The fallback places a 30 x 80
		/// box so its bottom-right stays at the anchor's bottom-right.
		/// </summary>
		void Resize_Crop_Rectangle_LeftTop(MouseEventArgs e)
		{
			try
			{
				var actualWidth = 1d;
				var actualHeight = 1d;
				var ratio = 1d;
				if (DataCenter._UC_ViewXpander.VM_Profile.Direction == 0)
				{
					actualWidth = 540d;
					actualHeight = 1440d;
				}
				else
				{
					actualWidth = 1440d;
					actualHeight = 540d;
				}
				ratio = actualWidth / actualHeight;

				Crop_Rectangle_Margin.Top = Margin_Y_Original + ((Double)e.GetPosition(br_Source).Y - Mouse_Y);
				Crop_Rectangle_Margin.Left = Margin_X_Original + ((Double)e.GetPosition(br_Source).X - Mouse_X);
				if (Crop_Rectangle_Margin.Top < 0)
				{
					Crop_Rectangle_Margin.Top = 0;
				}
				if (Crop_Rectangle_Margin.Left < 0)
				{
					Crop_Rectangle_Margin.Left = 0;
				}
				double getrectreheight = Crop_Rectangle_Original_Height - ((Double)e.GetPosition(br_Source).Y - Mouse_Y);
				double getrectheight = getrectreheight * ratio;
				if (getrectheight > br_Source.Width - Crop_Rectangle_Margin.Left)
				{
					getrectheight = br_Source.Width - Crop_Rectangle_Margin.Left;
					getrectreheight = getrectheight / ratio;
				}
				if (getrectreheight > br_Source.Height - Crop_Rectangle_Margin.Top)
				{
					getrectreheight = br_Source.Height - Crop_Rectangle_Margin.Top;
					getrectheight = getrectreheight * ratio;
				}
				if (getrectreheight < actualHeight / 10)
				{
					getrectreheight = actualHeight / 10;
					getrectheight = actualWidth / 10;
				}
				Crop_Rectangle.Width = getrectheight;
				Crop_Rectangle.Height = getrectreheight;

				Crop_Rectangle.Margin = Crop_Rectangle_Margin;
			}
			catch
			{
				Crop_Rectangle.Width = crop_width_ratio / 10;
				Crop_Rectangle.Height = crop_height_ratio / 10;
				Crop_Rectangle_Margin.Left = Crop_Rectangle_Original_Width + Margin_X_Original - (crop_width_ratio / 10);
				Crop_Rectangle_Margin.Top = Crop_Rectangle_Original_Height + Margin_Y_Original - (crop_height_ratio / 10);
				Crop_Rectangle.Margin = Crop_Rectangle_Margin;
			}
		}
		/// <summary>
		/// Disables the playback and range buttons while a crop drag is in progress.
		/// </summary>
		void DisableButtons()
		{
			Grid_InputVideo_Control.IsEnabled = false;
			bt_SetStartTime.IsEnabled = false;
			bt_SetEndTime.IsEnabled = false;
		}
		/// <summary>
		/// The range buttons come back only when a video is loaded. The playback grid is always
		/// re-enabled.
		/// </summary>
		void EnableButtons()
		{
			if (SourceProperty != null)
			{
				bt_SetStartTime.IsEnabled = true;
				bt_SetEndTime.IsEnabled = true;
			}
			Grid_InputVideo_Control.IsEnabled = true;
		}

		void showLoading()
		{

		}

	}
}
