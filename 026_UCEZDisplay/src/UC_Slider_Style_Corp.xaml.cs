/*
 * A video trimming bar. A slider seeks the media of the enclosing UC_VideoEditor while its thumb
 * is dragged, and two draggable markers, _start and _end, set the clip's start and end as
 * fractions of an 800-pixel track. Marker margins run from 0 to 820. Each editor call first finds
 * the nearest UC_VideoEditor ancestor and does nothing if there is none. A marker drag runs in
 * three steps: _mark_MouseDown records the pointer and the marker's origin, UserControl_MouseMove
 * moves the marker and sends rates to the editor, and MouseUp or MouseLeave ends the drag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_EZ_Display
{
    /// <summary>
    /// Interaction logic for UC_Slider_Style.xaml
    /// </summary>
    public partial class UC_Slider_Style_Corp : UserControl
    {
        private int OptionIndex = -1;
        /// <summary>
        /// Pointer position relative to main, taken at mouse down. Each move is measured as an
        /// offset from it.
        /// </summary>
        private double Mouse_X;
        private double Mouse_Y;
        /// <summary>
        /// The dragged marker's margin at mouse down. The new left edge is this value plus the
        /// pointer's horizontal movement.
        /// </summary>
        private double Margin_X_Original;
        private double Margin_Y_Original;
        /// <summary>
        /// Longest allowed clip as a fraction of the track; 0 means no limit. Only
        /// Set_EditVedioSpanRate sets it.
        /// </summary>
        private double timeSpanRate = 0;
        private bool IsOnStart;
        private bool IsOnEnd;
        /// <summary>
        /// True while a marker drag is active. IsOnStart and IsOnEnd say which marker is being
        /// dragged.
        /// </summary>
        private bool IsLeftDown;

        public UC_Slider_Style_Corp()
        {
            InitializeComponent();
        }
        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }
        void FeedBack_CurValue(int CurValue)
        {
            switch (OptionIndex)
            {
                default:
                    break;
            }
        }
        private void PART_IncreaseRepeatButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _slider.Value = _slider.Value + 1;
            FeedBack_CurValue(System.Convert.ToInt32(_slider.Value));
        }

        private void PART_DecreaseRepeatButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _slider.Value = _slider.Value - 1;
            FeedBack_CurValue(System.Convert.ToInt32(_slider.Value));
        }

        private void Thumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // isSeekingMedia stays set until DragCompleted, which clears it only when the media
            // has a Source.
            var parent = FindParentVideoEditor();
            if (parent != null)
            {
                parent.mediaElement_Input.Pause();
                parent.isSeekingMedia = true;  // 告訴外部正在 seek，避免 timer 同步覆寫
            }
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            FeedBack_CurValue(System.Convert.ToInt32(_slider.Value));
            var parent = FindParentVideoEditor();
            if (parent != null)
            {
                // The slider value is taken as seconds; for example, 12.4 seeks to 12.4 s.
                parent.mediaElement_Input.Position = TimeSpan.FromSeconds(_slider.Value);  // 實時更新播放起點
            }
        }

        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            FeedBack_CurValue(System.Convert.ToInt32(_slider.Value));
            var parent = FindParentVideoEditor();
            if (parent != null)
            {
                if (parent.mediaElement_Input.Source != null)
                {
                    parent.isSeekingMedia = false;
                }
            }
        }
        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            FeedBack_CurValue(System.Convert.ToInt32(_slider.Value));
        }

        private void UserControl_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The drag ends only if one is active and the left button is up. Both marker flags are
            // then cleared so the next move does nothing.
            if (IsLeftDown == true&&e.LeftButton==MouseButtonState.Released)
            {
                IsLeftDown = false;
                IsOnStart = false;
                IsOnEnd = false;
                this.Background = System.Windows.Media.Brushes.Transparent;
            }
        }

        private void UserControl_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (IsLeftDown == true)
            {
                // Example: the start marker was at 100 and the pointer moved 50 to the right, so
                // Offset_X is 150.
                double Offset_X = this.Margin_X_Original + (e.GetPosition(this.main).X - this.Mouse_X);
                double Margin_Y = this.Margin_Y_Original;
                double rate = 0;
                if (IsOnStart)
                {
                    // The start marker is kept between 0 and 22 pixels left of the end marker.
                    if (Offset_X < 0)
                    {
                        Offset_X = 0;
                    }
                    else if (Offset_X > this._end.Margin.Left - 22)
                    {
                        Offset_X = this._end.Margin.Left - 22;
                    }

                    // startMask covers the track to the left of the start marker, less 20 pixels.
                    // At 150 its width is 130.
                    if (Offset_X - 20 > 0)
                    {
                        startMask.Width = Offset_X - 20;
                    }
                    // Start rate has no 20-pixel shift, so 150 gives 0.1875 and 0 gives 0.
                    rate = Offset_X / 800;
                    this._start.Margin = new Thickness(Offset_X, Margin_Y, 0, 0);

                    this.SetClipStartTimeOnEditor(rate);
                    if (timeSpanRate > 0)
                    {
                        // The span limit is enforced by pulling the other marker along. With a
                        // limit of 0.25 the largest gap is 205 pixels, so a start at 150 with a
                        // wider gap moves the end to 355 and sets the end rate to 0.4375.
                        if (this._end.Margin.Left - this._start.Margin.Left > (820 * timeSpanRate))
                        {
                            this._end.Margin = new Thickness(Offset_X + 820 * timeSpanRate, 9, 0, 0);

                            this.SetClipEndTimeOnEditor(rate + timeSpanRate);
                        }
                    }
                }
                if (IsOnEnd)
                {
                    // The end marker is kept between 22 pixels right of the start marker and 820.
                    // With the start at 100 it cannot go below 122.
                    if (Offset_X < this._start.Margin.Left + 22)
                    {
                        Offset_X = this._start.Margin.Left + 22;
                    }
                    else if (Offset_X > 820)
                    {
                        Offset_X = 820;
                    }
                    // endMask covers the track to the right of the end marker. An end at 500 gives
                    // a mask at 520 that is 300 wide. At 800 or beyond, the mask is left as it
                    // was.
                    if (Offset_X + 20 < 820)
                    {
                        endMask.Margin = new Thickness(Offset_X + 20, 0, 0, 0);
                        endMask.Width = 800 - Offset_X;
                    }

                    // End rate drops the 20-pixel shift, so 500 gives 0.6 and 820 gives 1.0.
                    rate = (Offset_X - 20) / 800;
                    this._end.Margin = new Thickness(Offset_X, Margin_Y, 0, 0);

                    this.SetClipEndTimeOnEditor(rate);
                    if (timeSpanRate > 0)
                    {
                        if (this._end.Margin.Left - this._start.Margin.Left > (820 * timeSpanRate))
                        {
                            this._start.Margin = new Thickness(Offset_X - 820 * timeSpanRate, 9, 0, 0);

                            this.SetClipStartTimeOnEditor(rate - timeSpanRate);
                        }
                    }
                    // startMask is recomputed because the start marker may have been pulled. Below
                    // 20 it collapses to 0.
                    if (_start.Margin.Left >= 20)
                    {
                        startMask.Width = _start.Margin.Left - 20;
                    }
                    else
                    {
                        startMask.Width = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Places the end marker at 820 times the rate; for example, 0.5 gives 410. The editor gets
        /// the overload that also takes totalSeconds.
        /// </summary>
        public void Set_EditVedioSpanRate(double TimeSpanRate, double totalSeconds)
        {
            timeSpanRate = TimeSpanRate;
            this._end.Margin = new Thickness(820 * timeSpanRate, 9, 0, 0);

            this.SetClipEndTimeOnEditor(timeSpanRate, totalSeconds);
        }

        private UC_VideoEditor FindParentVideoEditor()
        {
            // The search starts at this control's parent, so the control itself never matches. It
            // returns the nearest editor ancestor, or null at the root. It walks the tree again on
            // every call, including every drag step.
            DependencyObject current = this;
            while (current != null)
            {
                current = System.Windows.Media.VisualTreeHelper.GetParent(current);
                if (current is UC_VideoEditor editor)
                    return editor;
            }
            return null;
        }

        private void SetClipStartTimeOnEditor(double rate)
        {
            var parent = FindParentVideoEditor();
            parent?.SetClipStartTime(rate);
        }

        private void SetClipEndTimeOnEditor(double rate)
        {
            var parent = FindParentVideoEditor();
            parent?.SetClipEndTime(rate);
        }

        private void SetClipEndTimeOnEditor(double rate, double totalSeconds)
        {
            var parent = FindParentVideoEditor();
            parent?.SetClipEndTime(rate, totalSeconds);
        }

        private void UserControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }



        private void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving the control cancels any marker drag, so a drag cannot continue outside its
            // bounds.
            IsLeftDown = false;
            IsOnStart = false;
            IsOnEnd = false;
            this.Background = System.Windows.Media.Brushes.Transparent;
        }

        private void _mark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                IsLeftDown = true;
                // _start is checked first, so if both markers are under the pointer, only the
                // start marker moves. If neither is, IsLeftDown is set but moves change nothing.
                if (_start.IsMouseOver)
                {
                    IsOnStart = true;
                }
                else if (_end.IsMouseOver)
                {
                    IsOnEnd = true;
                }
                this.Background = new SolidColorBrush(Color.FromArgb(0x01, 0x00, 0x00, 0x00));
                this.Mouse_X = e.GetPosition(this.main).X;
                this.Mouse_Y = e.GetPosition(this.main).Y;
                // The sender is expected to be a marker Image; its margin is the drag origin.
                this.Margin_X_Original = (sender as System.Windows.Controls.Image).Margin.Left;
                this.Margin_Y_Original = (sender as System.Windows.Controls.Image).Margin.Top;
            }
        }

        /// <summary>
        /// Resets both markers to the full range. It does not update the masks or tell the editor.
        /// </summary>
        public void SetTimePointToDefault()
        {
            this._start.Margin = new Thickness(0, 9, 0, 0);
            this._end.Margin = new Thickness(820, 9, 0, 0);
        }

        public void SetEndTimePoint(double totalSec)
        {
            // Totals up to 100 put the end marker at the far right (820). Above 100 the marker
            // sits at the 100-second point, for example 200 gives 420.
            if (totalSec > 100)
            {
                double rate = 100 / totalSec;
                this._end.Margin = new Thickness(rate * 800 + 20, 9, 0, 0);
            }
            else
            {
                this._end.Margin = new Thickness(820, 9, 0, 0);
            }
        }

        private void _start_MouseEnter(object sender, MouseEventArgs e)
        {
            // The marker shows a hover image from the assembly's resources and goes back to its
            // normal image on leave.
            this._start.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/ic_HMI_videocropleft_over.png"));
        }

        private void _start_MouseLeave(object sender, MouseEventArgs e)
        {
            this._start.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/ic_HMI_videocropleft_nor.png"));
        }

        private void _end_MouseEnter(object sender, MouseEventArgs e)
        {
            this._end.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/ic_HMI_videocropright_over.png"));
        }

        private void _end_MouseLeave(object sender, MouseEventArgs e)
        {
            this._end.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_EZ Display;Component/Images/ic_HMI_videocropright_nor.png"));
        }
    }
}
