/*
 * Drives a video trim bar with two inputs: a slider whose value is read as seconds to seek the
 * editor's input media, and two draggable marker images whose left margins on a track up to 820 px
 * wide set clip start and end through MainData.main_window.VideoEditor. A drag begins in
 * _mark_MouseDown, which records the pointer and the marker's margin and flags whichever marker is
 * under the pointer. UserControl_MouseMove then moves that marker, clamps it, resizes the shaded
 * masks and reports a fraction of 800 px. MouseUp or MouseLeave ends the drag. When timeSpanRate
 * is positive, moving one marker too far from the other pulls the other along.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Case
{
    /// <summary>
    /// UC_Slider_Style_Video.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Slider_Style_Video : UserControl
    {
        /// <summary>
        /// Pointer position relative to main when the drag began; MouseMove adds the pointer's
        /// offset from this to the marker's starting margin.
        /// </summary>
        private double Mouse_X;
        private double Mouse_Y;
        /// <summary>
        /// Left and top margins of the pressed marker at drag start; the top is reused unchanged
        /// while moving, so the marker only moves sideways.
        /// </summary>
        private double Margin_X_Original;
        private double Margin_Y_Original;
        private int OptionIndex = -1;
        /// <summary>
        /// Largest allowed marker gap as a fraction of the track, set by Set_EditVedioSpanRate;
        /// zero or below turns the limit off.
        /// </summary>
        private double timeSpanRate;

        /// <summary>
        /// At most one of IsOnStart and IsOnEnd is set, by _mark_MouseDown, and all three flags are
        /// cleared together by MouseUp or MouseLeave.
        /// </summary>
        private bool IsOnStart = false;
        private bool IsOnEnd = false;
        private bool IsLeftDown = false;

        public UC_Slider_Style_Video()
        {
            InitializeComponent();
        }
        public void Set_FeedBack_CurValue(int OptionIndex) {
            this.OptionIndex = OptionIndex;
        }

        private void FeedBack_CurValue(int CurValue){

        }

        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            // Each repeat button steps the slider by one and passes the rounded value on; the
            // slider's own Minimum and Maximum clamp the result.
            _slider.Value += 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value -= 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void Thumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // Playback is paused and isSeekingMedia set before DragDelta starts seeking.
            MainData.main_window.VideoEditor.mediaElement_Input.Pause();
            MainData.main_window.VideoEditor.isSeekingMedia = true;
        }

        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
            // Each drag step seeks the input media to the slider value read as seconds, e.g. 12.5
            // goes to 12.5 s.
            MainData.main_window.VideoEditor.mediaElement_Input.Position = TimeSpan.FromSeconds(_slider.Value);
        }

        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
            // isSeekingMedia is cleared only when the media has a source; with no source it stays
            // set after the drag.
            if (MainData.main_window.VideoEditor.mediaElement_Input.Source != null)
            {
                MainData.main_window.VideoEditor.isSeekingMedia = false;
            }
        }

        public void SetFeedBackValue(int value)
        {
            // Sets the slider from outside code; the clip markers are not moved.
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only a release that ends a drag begun by _mark_MouseDown resets the flags and the
            // background.
            if (IsLeftDown && e.LeftButton == MouseButtonState.Released)
            {
                IsLeftDown = false;
                IsOnStart = false;
                IsOnEnd = false;
                this.Background = Brushes.Transparent;
            }

        }


        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsLeftDown)
            {
                // New left margin is the margin at press plus how far the pointer has moved since,
                // e.g. 100 + (350 - 300) = 150.
                double X_position = Margin_X_Original + (e.GetPosition(main).X - Mouse_X);
                double Y_position = Margin_Y_Original;
                double sec = 0;
                if (IsOnStart)
                {
                    // The start marker is kept at or right of 0 and at least 22 px left of the end
                    // marker.
                    if (X_position < 0)
                    {
                        X_position = 0;
                    }
                    else if (X_position > _end.Margin.Left - 22)
                    {
                        X_position = _end.Margin.Left - 22;
                    }

                    // The start mask covers the track left of the marker, beginning 20 px in; at
                    // 20 px or less its width is left as it was.
                    if (X_position - 20 > 0)
                    {
                        startMask.Width = X_position - 20;
                    }

                    // The start value passed on is the margin as a fraction of 800 px, e.g. 400
                    // gives 0.5.
                    sec = (X_position) / (double)800; ;
                    _start.Margin = new Thickness(X_position, Y_position, 0, 0);
                    MainData.main_window.VideoEditor.SetClipStartTime(sec);

                    if (timeSpanRate > 0)
                    {
                        // With a span limit, an end marker too far away is pulled in, e.g. rate
                        // 0.25 allows 205 px, so a start at 100 drags an end at 400 back to 305
                        // and the end value to 0.125 + 0.25 = 0.375.
                        if (_end.Margin.Left - _start.Margin.Left > 820 * timeSpanRate)
                        {
                            _end.Margin = new Thickness(X_position + 820 * timeSpanRate, 9, 0, 0);
                            MainData.main_window.VideoEditor.SetClipEndTime(sec + timeSpanRate);
                        }
                    }




                }
                if (IsOnEnd)
                {
                    // The end marker stays at least 22 px right of the start marker and no further
                    // than 820 px.
                    if (X_position < _start.Margin.Left + 22)
                    {
                        X_position = _start.Margin.Left + 22;
                    }
                    else if (X_position > 820)
                    {
                        X_position = 820;
                    }

                    // The end mask starts 20 px right of the marker and reaches 820 px; it is only
                    // resized while the marker is short of 800 px.
                    if (X_position + 20 < 820)
                    {
                        endMask.Margin = new Thickness(X_position + 20, 0, 0, 0);
                        endMask.Width = 800 - X_position;
                    }

                    // The end value is measured from a 20 px offset, so 820 px gives 1.0 and 420
                    // px gives 0.5.
                    sec = (X_position - 20) / (double)800; ;
                    _end.Margin = new Thickness(X_position, Y_position, 0, 0);
                    MainData.main_window.VideoEditor.SetClipEndTime(sec);

                    if (timeSpanRate > 0)
                    {
                        // Mirror of the start-side rule: a start marker left too far behind moves
                        // to X minus 820 × rate, which is still right of the old start and so
                        // never below 0.
                        if (_end.Margin.Left - _start.Margin.Left > 820 * timeSpanRate)
                        {
                            _start.Margin = new Thickness(X_position - 820 * timeSpanRate, 9, 0, 0);
                            MainData.main_window.VideoEditor.SetClipStartTime(sec - timeSpanRate);
                        }
                    }
                    // The start mask is recomputed because the span rule may have moved the start
                    // marker; below 20 px it collapses to zero.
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

        public void Set_EditVedioSpanRate(double TimeSpanRate ,double totalSeconds)
        {
            timeSpanRate = TimeSpanRate;
            // The end marker is placed at the span limit from the track origin, e.g. rate 0.5 puts
            // it at 410 px; the start marker is not moved.
            _end.Margin = new Thickness( 820 * timeSpanRate, 9, 0, 0);
            // The calling thread is blocked for 100 ms before the two-argument SetClipEndTime
            // receives the rate and the total length.
            System.Threading.Thread.Sleep(100);
            MainData.main_window.VideoEditor.SetClipEndTime(timeSpanRate, totalSeconds);
        }


        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control ends any drag, even with the button still held.
            IsLeftDown = false;
            IsOnStart = false;
            IsOnEnd = false;
            this.Background = Brushes.Transparent;
        }
        private void _mark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                IsLeftDown = true;
                // If neither marker is under the pointer, IsLeftDown is set with no marker flag
                // and MouseMove moves nothing.
                if (_start.IsMouseOver)
                {
                    IsOnStart = true;
                }
                else if (_end.IsMouseOver)
                {
                    IsOnEnd = true;
                }
                // During a drag the background is an almost transparent brush; MouseUp and
                // MouseLeave set it back to Transparent.
                this.Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
                Mouse_X = e.GetPosition(main).X;
                Mouse_Y = e.GetPosition(main).Y;
                // sender must be an Image, the marker that raised the event; its margin is the
                // base that MouseMove offsets.
                Margin_X_Original = (sender as Image).Margin.Left;
                Margin_Y_Original = (sender as Image).Margin.Top;
            }
        }
        public void SetTimePointToDefault()
        {
            // Restores the full range, start at the track origin and end at 820 px; the masks are
            // not resized.
            _start.Margin = new Thickness( 0, 9, 0, 0);
            _end.Margin = new Thickness(820, 9, 0, 0);
        }
        public void SetEndTimePoint(double totalSec)
        {
            // Above 100 seconds the marker sits at the 100-second point, for example 250 seconds
            // gives a rate of 0.4 and places it at 340 px.
            if (totalSec > 100)
            {
                var timeSpanRate_2 = 100 / totalSec;
                _end.Margin = new Thickness((timeSpanRate_2 * 800) + 20, 9, 0, 0);
            }
            else
            {
                // At 100 seconds or less the end marker goes to the track end.
                _end.Margin = new Thickness(820, 9, 0, 0);
            }

        }
       

        private void _start_MouseEnter(object sender, MouseEventArgs e)
        {
            // The drag flags are set by MouseDown and cleared by MouseUp, so a marker keeps
            // following a pointer that slips off it, e.g. at a limit.
            _start.Source = TryFindResource("Case_VideoPlayer_BackwardBt_over") as ImageSource;
        }

        /// <summary>
        /// Each marker swaps between its _over and _nor images as the pointer enters and leaves;
        /// TryFindResource gives null for a missing key, which leaves the marker without an image.
        /// </summary>
        private void _start_MouseLeave(object sender, MouseEventArgs e)
        {
            _start.Source = TryFindResource("Case_VideoPlayer_BackwardBt_nor") as ImageSource;
        }

        private void _end_MouseEnter(object sender, MouseEventArgs e)
        {
            _end.Source = TryFindResource("Case_VideoPlayer_ForwardBt_over") as ImageSource;
        }

        private void _end_MouseLeave(object sender, MouseEventArgs e)
        {
            _end.Source = TryFindResource("Case_VideoPlayer_ForwardBt_nor") as ImageSource;
        }
    }
}
