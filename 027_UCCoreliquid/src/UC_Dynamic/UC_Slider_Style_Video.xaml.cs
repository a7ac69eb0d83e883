/*
 * Provides a video seek slider and a pair of draggable clip markers, `_start` and `_end`, laid
 * over an 800-unit track. Dragging the slider thumb pauses the editor's input media, sets
 * `isSeekingMedia`, and moves `Position` to the slider value in seconds; releasing it clears the
 * flag. Pressing on a marker records the pointer and margin origin. Each mouse move then shifts
 * that marker, clamps it, and turns its left margin into a fraction sent to `SetClipStartTime` or
 * `SetClipEndTime`. A mouse-up or leave ends the drag. The editor used is `main_window_s` when it
 * is not null, otherwise `main_window_x`.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Dynamic
{
    public partial class UC_Slider_Style_Video : UserControl
    {
        /// <summary>
        /// Pointer position relative to `main` when the marker was pressed. `MouseMove` subtracts
        /// `Mouse_X` from the current X to get the drag offset.
        /// </summary>
        double Mouse_X = 0.0;
        double Mouse_Y = 0.0;

        /// <summary>
        /// The pressed marker's margin at mouse down. The drag offset is added to this, not to the
        /// current margin, so the marker follows the pointer without drift.
        /// </summary>
        double Margin_X_Original = 0.0;
        double Margin_Y_Original = 0.0;

        /// <summary>
        /// Longest allowed clip as a fraction of the track. While it stays at zero, the two markers
        /// move independently.
        /// </summary>
        double timeSpanRate = 0;
        /// <summary>
        /// Selector read by `FeedBack_CurValue`. It starts at -1.
        /// </summary>
        int OptionIndex = -1;

        /// <summary>
        /// Drag state set in `_mark_MouseDown`. `IsLeftDown` gates `MouseMove`, and at most one of
        /// `IsOnStart` and `IsOnEnd` is set, naming the marker being dragged.
        /// </summary>
        bool IsOnStart = false;
        bool IsOnEnd = false;
        bool IsLeftDown = false;
        public UC_Slider_Style_Video()
        {
            InitializeComponent();
        }

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        /// <summary>
        /// The switch has only a default branch, so every call returns without effect, whatever
        /// `OptionIndex` holds.
        /// </summary>
        private void FeedBack_CurValue(int CurValue)
        {
            switch (OptionIndex)
            {
                default:
                    break;
            }
        }

        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            // The buttons step the slider by one. Unlike a thumb drag, they do not move the media
            // position. `Convert.ToInt32` rounds the double to the nearest integer, with halves
            // going to the even value.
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
            // The media is paused and the seek flag raised before any position change arrives from
            // `DragDelta`.
            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.VideoEditor.mediaElement_Input.Pause();
                MainData.main_window_s.VideoEditor.isSeekingMedia = true;
            }
            else if (MainData.main_window_x != null)
            {
                MainData.main_window_x.VideoEditor.mediaElement_Input.Pause();
                MainData.main_window_x.VideoEditor.isSeekingMedia = true;
            }
           
        }
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));

            // The slider value is taken as seconds. For example, a value of 12.5 seeks to 12.5 s.
            if (MainData.main_window_s != null)
                MainData.main_window_s.VideoEditor.mediaElement_Input.Position = TimeSpan.FromSeconds(_slider.Value);
            else if (MainData.main_window_x != null)
                MainData.main_window_x.VideoEditor.mediaElement_Input.Position = TimeSpan.FromSeconds(_slider.Value);
        }
        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));

            // The seek flag is cleared only when the media element has a `Source`. With no source
            // loaded it stays true after the drag.
            if (MainData.main_window_s != null && MainData.main_window_s.VideoEditor.mediaElement_Input.Source != null)
            {
                MainData.main_window_s.VideoEditor.isSeekingMedia = false;
            }
            else if (MainData.main_window_x != null && MainData.main_window_x.VideoEditor.mediaElement_Input.Source != null)
            {
                MainData.main_window_x.VideoEditor.isSeekingMedia = false;
            }

        }
        /// <summary>
        /// Sets the slider from code. This moves only the slider, not the media position.
        /// </summary>
        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }


        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {

            if (IsLeftDown)
            {
                // The drag ends only once the left button is reported released. The
                // near-transparent background set at mouse down is then cleared.
                if (e.LeftButton != MouseButtonState.Pressed)
                {
                    IsLeftDown = false;
                    IsOnStart = false;
                    IsOnEnd = false;
                    this.Background = Brushes.Transparent;
                }
            }
        }
        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsLeftDown)
            {
                // Only horizontal movement counts. The marker keeps its original top margin.
                double margin_x = Margin_X_Original + ((e.GetPosition(main).X - Mouse_X));
                double margin_y = Margin_Y_Original;

                double StartTime = 0.0;

                if (IsOnStart)
                {
                    // The start marker stays between 0 and 22 units left of the end marker.
                    // `startMask` shrinks to cover the track before it, and its width is updated
                    // only when the margin exceeds 20.
                    if (margin_x < 0)
                    {
                        margin_x = 0;
                    }
                    else if (margin_x > _end.Margin.Left - 22)
                    {
                        margin_x = _end.Margin.Left - 22;
                    }

                    if (margin_x - 20 > 0)
                    {
                        startMask.Width = margin_x - 20;
                    }

                    // Start fraction is `margin / 800`. For example, a margin of 400 gives 0.5.
                    StartTime = margin_x / 800;

                    _start.Margin = new Thickness(margin_x, margin_y, 0, 0);

                  
                    //set clip start
                    if (MainData.main_window_s != null)
                        MainData.main_window_s.VideoEditor.SetClipStartTime(StartTime);
                    else if (MainData.main_window_x != null)
                        MainData.main_window_x.VideoEditor.SetClipStartTime(StartTime);

                    //set clip end
                    if (timeSpanRate > 0)
                    {
                        // The check uses the start margin just assigned. With a rate of 0.25 the
                        // limit is 205. Start at 400 and end at 700 give a gap of 300, so the end
                        // moves to 605 and the end time becomes 0.5 + 0.25 = 0.75.
                        if (_end.Margin.Left - _start.Margin.Left > (820 * timeSpanRate))
                        {
                            _end.Margin = new Thickness(margin_x + (820 * timeSpanRate), 9, 0, 0);

                          
                            //set clip end
                            if (MainData.main_window_s != null)
                                MainData.main_window_s.VideoEditor.SetClipEndTime(StartTime + timeSpanRate);
                            else if (MainData.main_window_x != null)
                                MainData.main_window_x.VideoEditor.SetClipEndTime(StartTime + timeSpanRate);
                        }
                    }
                }
                if (IsOnEnd)
                {
                    // The end marker stays at least 22 units right of the start marker and no
                    // further than 820.
                    if (margin_x < _start.Margin.Left + 22)
                    {
                        margin_x = _start.Margin.Left + 22;
                    }
                    else if (margin_x > 820)
                    {
                        margin_x = 820;
                    }

                    // The end mask begins 20 units past the marker and fills to the track end. For
                    // example, a margin of 600 gives a mask at 620 that is 200 wide. At margins of
                    // 800 or more the mask is left as it was.
                    if (margin_x + 20 < 820)
                    {
                        endMask.Margin = new Thickness(margin_x + 20, 0, 0, 0);
                        endMask.Width = 800 - margin_x;
                    }


                    // End fraction is `(margin - 20) / 800`, so a margin of 820 gives 1.0 and a
                    // margin of 420 gives 0.5. Despite its name, `StartTime` here holds the end
                    // time.
                    StartTime = (margin_x - 20) / 800;

                    _end.Margin = new Thickness(margin_x, margin_y, 0, 0);

                    //set clip end
                    if (MainData.main_window_s != null)
                        MainData.main_window_s.VideoEditor.SetClipEndTime(StartTime);
                    else if (MainData.main_window_x != null)
                        MainData.main_window_x.VideoEditor.SetClipEndTime(StartTime);
                    //set clip start
                    if (timeSpanRate > 0)
                    {
                        // Mirror of the start-side rule. With a rate of 0.25, end at 820, and
                        // start at 100, the gap of 720 exceeds 205. The start is pulled to 615 and
                        // its time becomes 1.0 - 0.25 = 0.75.
                        if (_end.Margin.Left - _start.Margin.Left > (820 * timeSpanRate))
                        {
                            _start.Margin = new Thickness(margin_x - (820 * timeSpanRate), 9, 0, 0);

                            if (MainData.main_window_s != null)
                                MainData.main_window_s.VideoEditor.SetClipStartTime(StartTime - timeSpanRate);
                            else if (MainData.main_window_x != null)
                                MainData.main_window_x.VideoEditor.SetClipStartTime(StartTime - timeSpanRate);
                        }
                    }


                    // `startMask` is recomputed because the start marker may have been pulled
                    // along. Its width is clamped to zero for margins below 20.
                    if (_start.Margin.Left >= 20)
                        startMask.Width = _start.Margin.Left - 20;
                    else
                        startMask.Width = 0;
                }
            }
        }

        //設定剪輯時間間隔比例
        public void Set_EditVedioSpanRate(double TimeSpanRate, double totalSeconds)
        {
            // Stores the maximum span and puts the end marker at `820 * rate`; for example, 0.5
            // gives 410. The start marker is not moved. The rate and total seconds go to the
            // two-argument `SetClipEndTime` overload.
            this.timeSpanRate = TimeSpanRate;
            //設定遊標位置
            _end.Margin = new Thickness(820 * timeSpanRate, 9, 0, 0);

            if (MainData.main_window_s != null)
                MainData.main_window_s.VideoEditor.SetClipEndTime(timeSpanRate, totalSeconds);
            else if (MainData.main_window_x != null)
                MainData.main_window_x.VideoEditor.SetClipEndTime(timeSpanRate, totalSeconds);

        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control ends any drag, even if the button is still held, and clears the
            // temporary background.
            IsLeftDown = false;
            IsOnStart = false;
            IsOnEnd = false;
            this.Background = Brushes.Transparent;
        }

        private void _mark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Only a left press starts a drag. If the pointer is over both markers, the start
                // marker takes precedence.
                IsLeftDown = true;

                if (_start.IsMouseOver)
                    IsOnStart = true;
                else if (_end.IsMouseOver)
                    IsOnEnd = true;

                #region 透明 避免滑鼠掉出遊標當機
                // An alpha-1 brush paints the whole control area during the drag, so move and up
                // events over it reach these handlers after the pointer slips off the small marker
                // image.
                this.Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
                #endregion
                //紀錄滑鼠位置
                Mouse_X = e.GetPosition(main).X;
                Mouse_Y = e.GetPosition(main).Y;
                // The handler expects `sender` to be a marker `Image`. That image's current margin
                // becomes the drag origin.
                Margin_X_Original = (sender as Image).Margin.Left;
                Margin_Y_Original = (sender as Image).Margin.Top;
            }
        }
        /// <summary>
        /// Puts the markers at the two track ends. The masks and the editor's clip times are not
        /// touched.
        /// </summary>
        public void SetTimePointToDefault()
        {
            _start.Margin = new Thickness(0, 9, 0, 0);

            _end.Margin = new Thickness(820, 9, 0, 0);
        }

        /// <summary>
        /// Clips of 100 seconds or less put the end marker at the track end. Longer clips place it
        /// at (100 / totalSec) * 800 + 20, which marks the first 100 seconds within the track.
        /// </summary>
        public void SetEndTimePoint(double totalSec)
        {
            if (totalSec > 100)
            {
                // For example, 400 s gives a rate of 0.25 and a margin of 220. This placement adds
                // the 20 offset, whereas `Set_EditVedioSpanRate` uses `820 * rate`.
                double TimeSpanRate = 100 / totalSec;
                _end.Margin = new Thickness(TimeSpanRate * 800 + 20, 9, 0, 0);
            }
            else
            {
                _end.Margin = new Thickness(820, 9, 0, 0);
            }
        }

        private void _start_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover swaps the marker to its `_over` image and leaving restores `_nor`. The pack
            // URI is built from this control's own assembly name.
            _start.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + "/Images/ic_coreliquid_s_videocropleft_over.png"));
        }

        private void _start_MouseLeave(object sender, MouseEventArgs e)
        {
            _start.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + "/Images/ic_coreliquid_s_videocropleft_nor.png"));
        }

        private void _end_MouseEnter(object sender, MouseEventArgs e)
        {
            _end.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + "/Images/ic_coreliquid_s_videocropright_over.png"));
        }

        private void _end_MouseLeave(object sender, MouseEventArgs e)
        {
            _end.Source = new BitmapImage(new Uri("pack://application:,,,/" + this.GetType().Assembly.GetName().Name + ";Component" + "/Images/ic_coreliquid_s_videocropright_nor.png"));
        }
    }
}
