/*
 * Plays one recorded highlight clip in a full-screen WPF window with seeking, pause, volume, mute
 * and share controls, then hands the playback state back to the caller when it closes. Show loads
 * the file and applies the caller's start position in milliseconds, volume and mute state, and can
 * start playback at once. While the clip plays, a 10 ms timer keeps the timeline slider and
 * elapsed-time text in step, and it reapplies any pending start position once the media reports a
 * duration. A separate one-second timer hides the control panel, the share panel and the cursor
 * after the mouse stops moving. Closing with the full-screen button or Escape stops playback and
 * invokes the caller's EventHandler with a List<double> as sender, and the share buttons serialize
 * the video and send it through C_Client.
 */
using CS_CommonAPI;
using Overwolf_PELRAVEL_companion;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using UC_Game_Highlights;


namespace UC_Game_Highlights
{
    /// <summary>
    /// UC_VideoFullScreen.xaml 的互動邏輯
    /// </summary>
    public partial class UC_VideoFullScreen : Window
    {
        /// <summary>
        /// timerVideoTime refreshes the timeline during playback; timerControlPanelDisplay ticks
        /// once a second to count down the auto-hide of the overlay panels.
        /// </summary>
        private DispatcherTimer timerVideoTime, timerControlPanelDisplay;
        /// <summary>
        /// Ticks the panels stay up after the last mouse activity. With 2, the counter goes 2→1→0
        /// and the panels hide on the third tick, about three seconds after the last movement.
        /// </summary>
        private int iControlPanelDisplayCloseTime = 2, iControlPanelDisplayCount;

        /// <summary>
        /// Last video given to Show; every share handler requires it to be non-null.
        /// </summary>
        private oriOverwolfGameVideo video;
        /// <summary>
        /// Pending start position in milliseconds; any negative value means nothing is pending, and
        /// timerVideoTime_Tick sets it to -1 once applied.
        /// </summary>
        private int VideoTimeSpan;
        /// <summary>
        /// Receives the playback state list as its sender when the window closes.
        /// </summary>
        private EventHandler eventHandler;
        /// <summary>
        /// Set when a timeline press starts while the clip is playing, so the matching mouse-up
        /// resumes playback.
        /// </summary>
        private bool bPrePlaying;

        public UC_VideoFullScreen(UC_Game_Summary_MainWindow _MainWindow, EventHandler _eventHandler)
        {
            InitializeComponent();

            // Merging the main window's dictionaries lets this window resolve shared strings,
            // styles and images, such as the mute labels read with FindResource.
            Resources.MergedDictionaries.Add(_MainWindow.resLanguageDictionary);
            Resources.MergedDictionaries.Add(_MainWindow.resCustomStyleDictionary);
            Resources.MergedDictionaries.Add(_MainWindow.resImageDictionary);

            // The window is sized to the primary screen in WPF device-independent units, with
            // Left and Top at 0.
            Height = SystemParameters.PrimaryScreenHeight;
            Width = SystemParameters.PrimaryScreenWidth;

            eventHandler = _eventHandler;

            timerVideoTime = new DispatcherTimer();
            timerVideoTime.Interval = TimeSpan.FromMilliseconds(10);
            timerVideoTime.Tick += new EventHandler(timerVideoTime_Tick);
            timerControlPanelDisplay = new DispatcherTimer();
            timerControlPanelDisplay.Interval = TimeSpan.FromMilliseconds(1000);
            timerControlPanelDisplay.Tick += new EventHandler(timerControlPanelDisplay_Tick);
            iControlPanelDisplayCount = iControlPanelDisplayCloseTime;

            // handledEventsToo is true because the Slider marks mouse button events handled
            // internally; without it these handlers would not run.
            timelineSlider.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(TimelineSlider_MouseLeftButtonUp), true);
            timelineSlider.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(TimelineSlider_MouseLeftButtonDown), true);
            // Building the template now makes PART_Track findable in the constructor; before that,
            // FindName returns null and track.Thumb would throw.
            timelineSlider.ApplyTemplate();
            Track track = (timelineSlider.Template.FindName("PART_Track", timelineSlider) as Track);
            // Lets a drag start when the pointer enters the thumb with the left button already
            // held.
            track.Thumb.MouseEnter += new MouseEventHandler(thumb_MouseEnter);

            // Volume is reapplied at the end of a drag, besides any value-change handling.
            volumeSlider.AddHandler(MouseLeftButtonUpEvent, new MouseButtonEventHandler(volumeSlider_MouseLeftButtonUp), true);
            volumeSlider.ApplyTemplate();
        }

        public void ErrorMsgUpdate(string msg)
        {
            // Only the empty string is skipped, leaving any earlier message as it was.
            if (msg != "")
            {
                gr_Error_Message.Visibility = Visibility.Visible;
                tb_Error_Message.Text = msg;
                // Setting the automation name and moving focus lets screen readers announce the
                // error.
                tb_Error_Message.SetValue(AutomationProperties.NameProperty, msg);
                tb_Error_Message.Focusable = true;
                tb_Error_Message.Focus();
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// 影片播放
        /// </summary>
        /// <param name="_video"></param>
        /// <param name="_VideoTimeSpan"></param>
        public void Show(oriOverwolfGameVideo _video, int _VideoTimeSpan, double _VideoVolume,bool _IsMute, bool _IsPlaying)
        {
            // A null video or a missing file leaves the window unchanged and hidden.
            if (_video != null)
            {
                video = _video;
                if (File.Exists(video.path))
                {
                    // Stopping the player and the timer before swapping the source keeps the timer
                    // from updating the slider from the old media.
                    me_VideoPlayer.Stop();
                    timerVideoTime.Stop();

                    me_VideoPlayer.Source = new Uri(video.path, UriKind.RelativeOrAbsolute);

                    VideoTimeSpan = _VideoTimeSpan;
                    // The same value stays in VideoTimeSpan, so timerVideoTime_Tick sets the
                    // position again once a duration is known. For example, 65000 becomes
                    // 00:01:05.
                    if (VideoTimeSpan >= 0)
                    {
                        TimeSpan span = new TimeSpan(0, 0, 0, 0, VideoTimeSpan);
                        me_VideoPlayer.Position = span;
                    }
                    timelineSlider.Value = me_VideoPlayer.Position.TotalMilliseconds;
                    tb_timeline_now_time.Text = me_VideoPlayer.Position.ToString(@"hh\:mm\:ss");

                    // Caller volume is 0..1 and the slider is 0..100; for example, 0.35 becomes
                    // 35.
                    volumeSlider.Value = _VideoVolume*100;
                    ch_GS_volume_mute.IsChecked = _IsMute;
                    // When muted, the player volume is left to the mute handlers, which set it to
                    // 0.
                    if (!ch_GS_volume_mute.IsChecked.Value)
                    {
                        me_VideoPlayer.Volume = (double)(volumeSlider.Value / 100);
                    }

                    Visibility = Visibility.Visible;

                    // The handler ignores its arguments, so a dummy sender and null args are
                    // enough.
                    if (_IsPlaying)
                        Bt_GS_VideoPlay_Click(new object(), null);
                }
            }

        }

        #region 影片控制
        /// <summary>
        /// InitializePropertyValues reapplies the slider volume unless muted and resets the speed
        /// to 1.0 on every play.
        /// </summary>
        private void Bt_GS_VideoPlay_Click(object sender, RoutedEventArgs args)
        {
            me_VideoPlayer.Play();
            timerVideoTime.Start();
            InitializePropertyValues();

            // Whether the play button is visible is the play state that the close and timeline
            // handlers read, so every playback change toggles both buttons.
            bt_GS_VideoPlay.Visibility = Visibility.Collapsed;
            bt_GS_VideoPause.Visibility = Visibility.Visible;
        }

        private void Bt_GS_VideoPause_Click(object sender, RoutedEventArgs args)
        {
            me_VideoPlayer.Pause();
            timerVideoTime.Stop();

            bt_GS_VideoPlay.Visibility = Visibility.Visible;
            bt_GS_VideoPause.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The timer stops too, so the slider keeps its last value until playback restarts.
        /// </summary>
        private void Bt_GS_VideoStop_Click(object sender, RoutedEventArgs args)
        {
            me_VideoPlayer.Stop();
            timerVideoTime.Stop();

            bt_GS_VideoPlay.Visibility = Visibility.Visible;
            bt_GS_VideoPause.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// While unmuted, maps slider 0..100 to player volume 0..1; for example, 50 becomes 0.5.
        /// </summary>
        private void ChangeMediaVolume(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
            if (!ch_GS_volume_mute.IsChecked.Value)
            {
                me_VideoPlayer.Volume = (double)(volumeSlider.Value / 100);
            }
        }

        private void Me_VideoPlayer_MediaOpened(object sender, EventArgs e)
        {
            // The timeline is measured in milliseconds; a 90-second clip gives a maximum of 90000
            // and the text 00:01:30.
            timelineSlider.Maximum = me_VideoPlayer.NaturalDuration.TimeSpan.TotalMilliseconds;
            tb_timeline_total_time.Text = me_VideoPlayer.NaturalDuration.TimeSpan.ToString(@"hh\:mm\:ss");
        }

        private void Me_VideoPlayer_MediaEnded(object sender, EventArgs e)
        {
            // At the end of the clip, playback and the timer stop and the play button shows again,
            // ready for a replay.
            me_VideoPlayer.Stop();
            timerVideoTime.Stop();

            bt_GS_VideoPlay.Visibility = Visibility.Visible;
            bt_GS_VideoPause.Visibility = Visibility.Collapsed;
        }

        private void SeekToMediaPosition(object sender, RoutedPropertyChangedEventArgs<double> args)
        {
        }

        private void MediaTimeChanged(object sender, EventArgs e)
        {
            timelineSlider.Value = me_VideoPlayer.Position.TotalMilliseconds;
        }

        private void InitializePropertyValues()
        {
            if (!ch_GS_volume_mute.IsChecked.Value)
            {
                me_VideoPlayer.Volume = (double)(volumeSlider.Value / 100);
            }

            me_VideoPlayer.SpeedRatio = 1.0;
        }

        private void Me_VideoPlayer_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.IsVisible)
            {
                // Moving over the video restores the cursor and the panels and restarts the
                // three-tick countdown.
                Cursor = Cursors.Arrow;
                me_VideoPlayer_ControlPanel.Visibility = Visibility.Visible;
                me_VideoPlayer_SharePanel.Visibility = Visibility.Visible;
                iControlPanelDisplayCount = iControlPanelDisplayCloseTime;
                timerControlPanelDisplay.Start();
            }
        }

        private void Me_VideoPlayer_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.IsVisible)
            {
                Cursor = Cursors.Arrow;
                me_VideoPlayer_ControlPanel.Visibility = Visibility.Visible;
                me_VideoPlayer_SharePanel.Visibility = Visibility.Visible;
                iControlPanelDisplayCount = iControlPanelDisplayCloseTime;
                timerControlPanelDisplay.Start();
            }
        }

        private void Me_VideoPlayer_MouseLeave(object sender, MouseEventArgs e)
        {
            if (this.IsVisible)
            {
                // Leaving the video hides the panels at once and stops the countdown; the cursor
                // is not changed here.
                me_VideoPlayer_ControlPanel.Visibility = Visibility.Collapsed;
                me_VideoPlayer_SharePanel.Visibility = Visibility.Collapsed;
                iControlPanelDisplayCount = iControlPanelDisplayCloseTime;
                timerControlPanelDisplay.Stop();
            }
        }

        private void timerVideoTime_Tick(object sender, EventArgs e)
        {
            // Acts only once the media has a known positive duration, so the start position from
            // Show is applied after the media opens.
            if (me_VideoPlayer.NaturalDuration.HasTimeSpan)
            {
                if (me_VideoPlayer.NaturalDuration.TimeSpan.TotalMilliseconds > 0)
                {
                    if (VideoTimeSpan >= 0)
                    {
                        TimeSpan span = new TimeSpan(0, 0, 0, 0, VideoTimeSpan);
                        me_VideoPlayer.Position = span;
                        // Marks the seek as consumed so later ticks do not jump back to it.
                        VideoTimeSpan = -1;
                    }
                    timelineSlider.Value = me_VideoPlayer.Position.TotalMilliseconds;
                    tb_timeline_now_time.Text = me_VideoPlayer.Position.ToString(@"hh\:mm\:ss");
                }
            }
        }

        private void timerControlPanelDisplay_Tick(object sender, EventArgs e)
        {
            if (iControlPanelDisplayCount > 0)
            {
                iControlPanelDisplayCount--;
            }
            else
            {
                // Hides the pointer over the full-screen video until the next mouse movement
                // brings it back.
                Cursor = Cursors.None;
                me_VideoPlayer_ControlPanel.Visibility = Visibility.Collapsed;
                me_VideoPlayer_SharePanel.Visibility = Visibility.Collapsed;
                iControlPanelDisplayCount = iControlPanelDisplayCloseTime;
                timerControlPanelDisplay.Stop();
            }
        }

        private void Bt_GS_VideoFull_Click(object sender, RoutedEventArgs e)
        {
            // The window is hidden and stopped before the state is read, but the play state comes
            // from the button visibility, which is reset only after the list is built.
            this.Visibility = Visibility.Collapsed;
            me_VideoPlayer.Stop();
            timerVideoTime.Stop();

            // Four entries: position in ms, volume 0..1, mute as 1/0, and playing as 1/0. For
            // example, playing at 12.5 s, volume 40, unmuted gives {12500, 0.4, 0, 1}.
            List<double> result = new List<double> { (double)timelineSlider.Value, 
                (double)(volumeSlider.Value / 100) , (ch_GS_volume_mute.IsChecked.Value?1:0) , (bt_GS_VideoPlay.Visibility == Visibility.Visible ? 0 : 1)};
            bt_GS_VideoPlay.Visibility = Visibility.Visible;
            bt_GS_VideoPause.Visibility = Visibility.Collapsed;
            eventHandler?.Invoke(result, null);
        }

        private async void Bt_GS_VideoShare_Folder_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && video != null)
            {
                try
                {
                    // The folder is the local path up to its last backslash; C:\clips\a.mp4 gives
                    // C:\clips. Any failure from the WinRT calls or the window lookup is
                    // swallowed.
                    var folder = await Windows.Storage.StorageFolder.GetFolderFromPathAsync(me_VideoPlayer.Source.LocalPath.Substring(0, me_VideoPlayer.Source.LocalPath.LastIndexOf(@"\")));
                    await Windows.System.Launcher.LaunchFolderAsync(folder);
                    // Clears Topmost on whichever application window is active; SingleOrDefault
                    // throws inside the try if more than one is active.
                    Window window = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                    if (window != null)
                        window.Topmost = false;
                }
                catch (Exception) { }
            }
        }

        private void Bt_GS_VideoShare_Youtube_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && video != null)
            {
                // sendVideo is the same object as video, so the messageType set here stays on the
                // stored video. The JSON is ASCII-encoded and sent under DataCenter.ComponentID.
                oriOverwolfGameVideo sendVideo = video;
                sendVideo.messageType = "SHARE_VIDEO_YOUTUBE";
                byte[] arrMessage = System.Text.Encoding.ASCII.GetBytes(OverwolfObj.JavaScriptSerialize<oriOverwolfGameVideo>(sendVideo));
                C_Client.SendData(DataCenter.ComponentID, arrMessage);
            }
        }

        private void Bt_GS_VideoShare_Twitter_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && video != null)
            {
                oriOverwolfGameVideo sendVideo = video;
                // Same send path as the YouTube share, with only the message type changed.
                sendVideo.messageType = "SHARE_VIDEO_TWITTER";
                byte[] arrMessage = System.Text.Encoding.ASCII.GetBytes(OverwolfObj.JavaScriptSerialize<oriOverwolfGameVideo>(sendVideo));
                C_Client.SendData(DataCenter.ComponentID, arrMessage);
            }
        }

        private void Bt_GS_VideoShare_Gfycat_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && video != null)
            {
                oriOverwolfGameVideo sendVideo = video;
                // Same send path, using this message type string exactly as written.
                sendVideo.messageType = "SHARE_VIDE_GFYCAT";
                byte[] arrMessage = System.Text.Encoding.ASCII.GetBytes(OverwolfObj.JavaScriptSerialize<oriOverwolfGameVideo>(sendVideo));
                C_Client.SendData(DataCenter.ComponentID, arrMessage);
            }
        }

        private void Bt_GS_VideoShare_Discord_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(me_VideoPlayer.Source.LocalPath) && video != null)
            {
                oriOverwolfGameVideo sendVideo = video;
                // Same send path, with the Discord message type.
                sendVideo.messageType = "SHARE_VIDEO_DISCORD";
                byte[] arrMessage = System.Text.Encoding.ASCII.GetBytes(OverwolfObj.JavaScriptSerialize<oriOverwolfGameVideo>(sendVideo));
                C_Client.SendData(DataCenter.ComponentID, arrMessage);
            }
        }
        #endregion

        #region ---Slider controller---
        private void thumb_MouseEnter(object sender, MouseEventArgs e)
        {
            // A press with no capture means the drag began on the track, not the thumb. Playback
            // pauses and a synthetic MouseLeftButtonDown on the thumb starts its drag; bPrePlaying
            // is not set on this path.
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                if (e.MouseDevice.Captured == null)
                {
                    me_VideoPlayer.Pause();
                    timerVideoTime.Stop();

                    bt_GS_VideoPlay.Visibility = Visibility.Visible;
                    bt_GS_VideoPause.Visibility = Visibility.Collapsed;

                    MouseButtonEventArgs args = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left);
                    args.RoutedEvent = MouseLeftButtonDownEvent;
                    Thumb thumb = (sender as Thumb);
                    thumb.RaiseEvent(args);
                }
            }

        }

        private void TimelineSlider_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            me_VideoPlayer.Pause();
            timerVideoTime.Stop();
            // The play state is read from the play button's visibility before the buttons are
            // reset.
            if (bt_GS_VideoPlay.Visibility != Visibility.Visible)
            {
                bPrePlaying = true;
            }
            bt_GS_VideoPlay.Visibility = Visibility.Visible;
            bt_GS_VideoPause.Visibility = Visibility.Collapsed;
        }

        private void TimelineSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The int cast drops fractional milliseconds; for example, 12345.7 becomes 12345,
            // shown as 00:00:12.
            int iValue = (int)timelineSlider.Value;
            TimeSpan timeSpan = new TimeSpan(0, 0, 0, 0, iValue);
            me_VideoPlayer.Position = timeSpan;
            tb_timeline_now_time.Text = timeSpan.ToString(@"hh\:mm\:ss");

            // Playback resumes only if the press began during playback; the flag is cleared so the
            // next release does not resume.
            if (bPrePlaying)
            {
                bPrePlaying = false;
                me_VideoPlayer.Play();
                timerVideoTime.Start();

                bt_GS_VideoPlay.Visibility = Visibility.Collapsed;
                bt_GS_VideoPause.Visibility = Visibility.Visible;
            }
        }

        private void Ch_GS_volume_mute_Checked(object sender, RoutedEventArgs e)
        {
            // The automation name changes to the action the checkbox now performs, and the slider
            // is disabled while muted.
            ch_GS_volume_mute.SetValue(AutomationProperties.NameProperty, (string)FindResource("Str_ch_GS_Volume_Unmute"));
            volumeSlider.IsEnabled = false;
            me_VideoPlayer.Volume = 0;
        }

        private void Ch_GS_volume_mute_Unchecked(object sender, RoutedEventArgs e)
        {
            ch_GS_volume_mute.SetValue(AutomationProperties.NameProperty, (string)FindResource("Str_ch_GS_Volume_Mute"));
            volumeSlider.IsEnabled = true;
            // Unmuting restores the volume from the slider's current value.
            me_VideoPlayer.Volume = (double)(volumeSlider.Value / 100);
        }

        private void volumeSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Applies the volume when a volume drag ends, unless muted.
            if (!ch_GS_volume_mute.IsChecked.Value)
            {
                me_VideoPlayer.Volume = (double)(volumeSlider.Value / 100);
            }
        }
        #endregion

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Visibility = Visibility.Collapsed;
                me_VideoPlayer.Stop();
                timerVideoTime.Stop();

                bt_GS_VideoPlay.Visibility = Visibility.Visible;
                bt_GS_VideoPause.Visibility = Visibility.Collapsed;

                // Escape sends only two entries, position in ms and volume 0..1, while the
                // full-screen button sends four, so receivers can tell the two exits apart by
                // Count.
                List<double> result = new List<double> { (double)timelineSlider.Value, (double)(volumeSlider.Value / 100) };
                eventHandler?.Invoke(result, null);
            }
        }

        private void Bt_Error_Message_Click(object sender, RoutedEventArgs e)
        {
            // Dismissing hides the error overlay without clearing its text.
            gr_Error_Message.Visibility = Visibility.Collapsed;
        }


    }
}
