using System;

namespace UC_DYNAMIC_DASHBOARD
{
    public partial class UC_Slider_Style_Video_v2 : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        private double windowStartSeconds;
        private double totalVideoSeconds;
        private double windowSpanSeconds;
        private double Mouse_X;
        private double Mouse_Y;
        private double Margin_X_Original;
        private double Margin_Y_Original;
        private bool IsOnStart;
        private bool IsOnEnd;
        private bool IsLeftDown;

        public UC_Panel_VideoEditor_v2 HostEditor { get; set; }
        private int selectionSpanSeconds = 150;
        
        public UC_Slider_Style_Video_v2()
        {
            this.InitializeComponent();
        }

        public void InitVideoSlider(double total, int spanSeconds)
        {
            this.totalVideoSeconds = total;
            this.selectionSpanSeconds = spanSeconds;
            this.windowStartSeconds = 0;
            this.windowSpanSeconds = Math.Min(selectionSpanSeconds, totalVideoSeconds);

            _slider.Minimum = 0;
            _slider.Maximum = totalVideoSeconds;
            _slider.Value = 0;

            _start.Margin = new System.Windows.Thickness(0, 9, 0, 0);
            _end.Margin = new System.Windows.Thickness(781 + 39, 9, 0, 0);
            startMask.Width = 0;
            endMask.Width = 0;
            endMask.Margin = new System.Windows.Thickness(781 + 39, 0, 0, 0);

            UpdateAbsoluteClipTimes();
        }

        public void UpdatePlaybackPosition(double currentSeconds)
        {
            if (this.windowSpanSeconds <= 0)
            {
                this._playbackSlider.Visibility = System.Windows.Visibility.Hidden;
                this.playedTrack.Width = 0;
                return;
            }

            double offsetSeconds = currentSeconds - windowStartSeconds;
            if (offsetSeconds < 0 || offsetSeconds > windowSpanSeconds)
            {
                _playbackSlider.Visibility = System.Windows.Visibility.Hidden;
                this.playedTrack.Width = 0;
                return;
            }

            _playbackSlider.Visibility = System.Windows.Visibility.Visible;
            _playbackSlider.Value = offsetSeconds / windowSpanSeconds;
            playedTrack.Width = _playbackSlider.Value * 800;
        }

        private void PlaybackThumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            if (HostEditor == null) return;
            HostEditor.mediaElement_Input.Pause();
            HostEditor.isSeekingMedia = true;
        }

        private void PlaybackThumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            if (HostEditor == null || windowSpanSeconds <= 0) return;
            double targetTime = windowStartSeconds + (_playbackSlider.Value * windowSpanSeconds);
            HostEditor.mediaElement_Input.Position = TimeSpan.FromSeconds(Math.Max(0, targetTime));
            playedTrack.Width = _playbackSlider.Value * 800;
        }

        private void PlaybackThumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if (HostEditor == null) return;
            if (HostEditor.mediaElement_Input.Source != null)
            {
                HostEditor.isSeekingMedia = false;
            }
        }

        public void SetTimePointToDefault()
        {
            _start.Margin = new System.Windows.Thickness(0, 9, 0, 0);
            _end.Margin = new System.Windows.Thickness(781 + 39, 9, 0, 0);
            startMask.Width = 0;
            endMask.Width = 0;
            endMask.Margin = new System.Windows.Thickness(781 + 39, 0, 0, 0);
            playedTrack.Width = 0;
            _playbackSlider.Value = 0;
            _playbackSlider.Visibility = System.Windows.Visibility.Hidden;
            windowStartSeconds = 0;
            windowSpanSeconds = Math.Min(selectionSpanSeconds, totalVideoSeconds);
            _slider.Value = 0;
            UpdateAbsoluteClipTimes();
        }

        private void UpdateAbsoluteClipTimes()
        {
            if (HostEditor == null || totalVideoSeconds <= 0) return;

            double leftOffsetSeconds = _start.Margin.Left / 800.0 * windowSpanSeconds;
            double rightOffsetSeconds = (_end.Margin.Left - 20) / 800.0 * windowSpanSeconds;

            HostEditor.SetClipStartAbsolute(windowStartSeconds + leftOffsetSeconds);
            HostEditor.SetClipEndAbsolute(windowStartSeconds + rightOffsetSeconds);
        }

        private void Thumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            if (HostEditor == null) return;
            HostEditor.mediaElement_Input.Pause();
            HostEditor.isSeekingMedia = true;
        }

        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            if (HostEditor == null) return;
            ApplyNavigationSliderChange();
        }

        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if (HostEditor == null) return;
            if (HostEditor.mediaElement_Input.Source != null)
            {
                HostEditor.isSeekingMedia = false;
            }
        }

        private void PART_IncreaseRepeatButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _slider.Value = Math.Min(_slider.Maximum, _slider.Value + 1);
            ApplyNavigationSliderChange();
        }

        private void PART_DecreaseRepeatButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _slider.Value = Math.Max(_slider.Minimum, _slider.Value - 1);
            ApplyNavigationSliderChange();
        }

        private void ApplyNavigationSliderChange()
        {
            if (HostEditor == null || totalVideoSeconds <= 0) return;

            this.windowStartSeconds = _slider.Value;
            this.windowSpanSeconds = Math.Min(selectionSpanSeconds, totalVideoSeconds - windowStartSeconds);

            if (HostEditor.mediaElement_Input.Source != null)
            {
                HostEditor.mediaElement_Input.Position = TimeSpan.FromSeconds(windowStartSeconds);
            }

            UpdateAbsoluteClipTimes();
        }

        private void _mark_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                this.IsLeftDown = true;
                if (sender == this._start)
                {
                    this.IsOnStart = true;
                }
                else if (sender == this._end)
                {
                    this.IsOnEnd = true;
                }
                this.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(1, 0, 0, 0));
                this.Mouse_X = e.GetPosition(this.main).X;
                this.Mouse_Y = e.GetPosition(this.main).Y;
                this.Margin_X_Original = ((sender as System.Windows.Controls.Image).Margin.Left);
                this.Margin_Y_Original = ((sender as System.Windows.Controls.Image).Margin.Top);
            }
        }

        private void UserControl_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!this.IsLeftDown) return;

            double number = this.Margin_X_Original + (e.GetPosition(this.main).X - this.Mouse_X);
            double number2 = this.Margin_Y_Original;

            if (this.IsOnStart)
            {
                if (number < 0.0)
                {
                    number = 0.0;
                }
                else if (number > this._end.Margin.Left - 22)
                {
                    number = this._end.Margin.Left - 22;
                }
                this.startMask.Width = (number > 20 ? number - 20 : 0);
                this._start.Margin = new System.Windows.Thickness(number, number2, 0.0, 0.0);
                
                UpdateAbsoluteClipTimes();
            }

            if (this.IsOnEnd)
            {
                if (number < this._start.Margin.Left + 22)
                {
                    number = this._start.Margin.Left + 22;
                }
                else if (number > 820)
                {
                    number = 820;
                }
                if (number + 20 < 820)
                {
                    this.endMask.Margin = new System.Windows.Thickness(number + 20, 0.0, 0.0, 0.0);
                    this.endMask.Width = 800 - number;
                }
                this._end.Margin = new System.Windows.Thickness(number, number2, 0.0, 0.0);
                
                UpdateAbsoluteClipTimes();
                
                this.startMask.Width = (this._start.Margin.Left >= 20 ? this._start.Margin.Left - 20 : 0);
            }
        }

        private void UserControl_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (IsLeftDown && e.LeftButton == System.Windows.Input.MouseButtonState.Released)
            {
                this.IsLeftDown = false;
                this.IsOnStart = false;
                this.IsOnEnd = false;
                this.Background = System.Windows.Media.Brushes.Transparent;
            }
        }

        private void UserControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) { }

        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.IsLeftDown = false;
            this.IsOnStart = false;
            this.IsOnEnd = false;
            this.Background = System.Windows.Media.Brushes.Transparent;
        }

        private void _start_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _start.Source = this.TryFindResource("MVISION2_PNG_videocropleft_over") as System.Windows.Media.Imaging.BitmapImage;
        }

        private void _start_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _start.Source = this.TryFindResource("MVISION2_PNG_videocropleft_nor") as System.Windows.Media.Imaging.BitmapImage;
        }

        private void _end_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _end.Source = this.TryFindResource("MVISION2_PNG_videocropright_over") as System.Windows.Media.Imaging.BitmapImage;
        }

        private void _end_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _end.Source = this.TryFindResource("MVISION2_PNG_videocropright_nor") as System.Windows.Media.Imaging.BitmapImage;
        }
    }
}
