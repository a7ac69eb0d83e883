/*
 * Video trim bar working against the editor held by DataCenter._AIHMI. Its slider thumb seeks the
 * media element in seconds, while two handle images, _start and _end, are dragged along a track
 * about 820 wide and their left margins become clip start and end times. Pressing a handle with
 * the left button records the pointer and margin, MouseMove moves that handle, sizes the masks and
 * pushes the time, and MouseUp or MouseLeave stops the drag. A positive timeSpanRate limits the
 * handle gap to 820 times that rate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Vision_Slider_Style_Video.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Vision_Slider_Style_Video : UserControl
    {
        int OptionIndex = -1;
        double Mouse_X = 0.0;//记录鼠标x轴位置
        double Mouse_Y = 0.0;//记录鼠标y轴位置
        double Margin_X_Original;//控件相对于父容器的x偏移量（Margin）
        double Margin_Y_Original;//控件相对于父容器的y偏移量（Margin）
        /// <summary>
        /// Gap limit as a share of the 820 track: 0 disables it, and 0.5 allows at most 410 between
        /// the handles.
        /// </summary>
        double timeSpanRate = 0.0;
        /// <summary>
        /// Set together on press and cleared together on release or leave; when both handles report
        /// mouse over, only IsOnStart is set, because _start is checked first.
        /// </summary>
        bool IsOnStart = false;
        bool IsOnEnd = false;
        bool IsLeftDown = false;
        public UC_Vision_Slider_Style_Video()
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

            }
        }
        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            this._slider.Value = this._slider.Value + 1.0;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value = _slider.Value - 1.0;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }
        

     
        /// <summary>
        /// Pauses the media and raises isSeekingMedia before DragDelta starts setting Position;
        /// DragCompleted clears the flag only when a Source is present.
        /// </summary>
        private void Thumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // Activate the dragging flag when the first handle is moved.

            DataCenter._AIHMI.VideoEditor.mediaElement_Input.Pause();
            DataCenter._AIHMI.VideoEditor.isSeekingMedia = true;
        }
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));

            // The unrounded slider value is the seek time in seconds, so 7.4 seeks to 7.4 s while
            // FeedBack_CurValue receives 7.
            DataCenter._AIHMI.VideoEditor.mediaElement_Input.Position = TimeSpan.FromSeconds(_slider.Value);
        }

        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
            // If no Source is set, isSeekingMedia is left true.
            if (DataCenter._AIHMI.VideoEditor.mediaElement_Input.Source != null)
            {
                DataCenter._AIHMI.VideoEditor.isSeekingMedia = false;
            }
        }
        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));

        }
        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // A release ends only a drag begun by _mark_MouseDown; otherwise nothing changes.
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
            if (IsLeftDown)//是否按着左键
            {
                // dy is the handle's new left margin: the press-time margin plus pointer travel in
                // main, so 200 + (260 - 240) = 220; dx keeps the press-time top margin.
                double dy = Margin_X_Original + (e.GetPosition(main).X - Mouse_X);
                double dx = Margin_Y_Original;
                double time = 0.0;
                if (IsOnStart)
                {
                    // Start is clamped at 0, or else at 22 left of the end handle, so dragging it
                    // right stops before the end.
                    if (dy < 0)
                    {
                        dy = 0;
                    }
                    else if (dy > (_end.Margin.Left - 22.0))
                    {
                        dy = (_end.Margin.Left - 22.0);
                    }

                    // startMask width is the start margin minus 20 and is only updated once the
                    // margin passes 20.
                    if (dy - 20.0 > 0)
                    {
                        startMask.Width = dy - 20.0;
                    }

                    // Start time is margin / 800, so 200 gives 0.25.
                    time = dy / 800.0;
                    _start.Margin = new Thickness(dy, dx, 0, 0);
                    DataCenter._AIHMI.VideoEditor.SetClipStartTime(time);


                    // Too wide a gap drags end along: at rate 0.5, start 100 and end 700 have a
                    // gap of 600 over 410, so end goes to 510 with time 0.125 + 0.5 = 0.625.
                    if (timeSpanRate > 0.0)
                    {
                        if ((_end.Margin.Left - _start.Margin.Left) > (820.0 * timeSpanRate))
                        {
                            _end.Margin = new Thickness(dy + (820.0 * timeSpanRate), 9, 0, 0);
                            DataCenter._AIHMI.VideoEditor.SetClipEndTime(time + timeSpanRate);
                        }
                    }
                }


                if (IsOnEnd)
                {
                    // End is clamped between 22 right of the start handle and the track end at
                    // 820.
                    if (dy < (_start.Margin.Left + 22.0))
                    {
                        dy = (_start.Margin.Left + 22.0);
                    }
                    else if (dy > 820.0)
                    {
                        dy = (820.0);
                    }

                    // endMask sits 20 past the end handle with width 800 - dy, so 300 gives a mask
                    // at 320 of width 500; it is not resized once dy reaches 800.
                    if ((dy + 20.0) < 820.0)
                    {
                        endMask.Margin = new Thickness(dy + 20, 0, 0, 0);
                        endMask.Width = 800.0 - dy;
                    }

                    // End time removes the 20 offset first, so 820 gives 1.0 and 420 gives 0.5.
                    time = (dy - 20.0) / 800.0;
                    _end.Margin = new Thickness(dy, dx, 0, 0);
                    DataCenter._AIHMI.VideoEditor.SetClipEndTime(time);
                    // Too wide a gap drags start along: at rate 0.5 and end 620, start moves to
                    // 210 and its time becomes 0.75 - 0.5 = 0.25.
                    if (timeSpanRate > 0.0)
                    {
                        if ((_end.Margin.Left - _start.Margin.Left) > (820.0 * timeSpanRate))
                        {
                            _start.Margin = new Thickness(dy - (820.0 * timeSpanRate), 9, 0, 0);
                            DataCenter._AIHMI.VideoEditor.SetClipStartTime(time - timeSpanRate);
                        }
                    }

                    // Recomputed after the possible start move above; a start margin under 20
                    // empties the mask.
                    if (_start.Margin.Left >= 20.0)
                    {
                        startMask.Width = _start.Margin.Left - 20.0;
                    }
                    else
                    {
                        startMask.Width = 0;
                    }
                }


            }
        }
        /// <summary>
        /// Records the gap limit and sets the end handle at 820 times the rate, so 0.25 gives 205,
        /// then passes the rate and totalSeconds to the editor; the start handle is not moved.
        /// </summary>
        public void Set_EditVedioSpanRate(double TimeSpanRate, double totalSeconds)
        {
            this.timeSpanRate = TimeSpanRate;

            _end.Margin = new Thickness(820.0 * timeSpanRate, 9, 0, 0);
            DataCenter._AIHMI.VideoEditor.SetClipEndTime(timeSpanRate, totalSeconds);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the control stops any drag and restores the transparent background.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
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
                if (_start.IsMouseOver)
                {
                    IsOnStart = true;
                }
                else if (_end.IsMouseOver)
                {
                    IsOnEnd = true;
                }


                // An alpha-1 brush is invisible but keeps the whole control hit-testable, so mouse
                // moves and the release keep reaching it during a drag.
                this.Background = new SolidColorBrush(Color.FromArgb(1, 0, 0, 0));
                Mouse_X = e.GetPosition(main).X;
                Mouse_Y = e.GetPosition(main).Y;
                // The pressed handle Image is the sender; its margins are the starting point for
                // MouseMove.
                Margin_X_Original = (sender as Image).Margin.Left;
                Margin_Y_Original = (sender as Image).Margin.Top;
            }
        }

        /// <summary>
        /// Resets the handle positions only, to 0 and 820; the masks and clip times stay as they
        /// were.
        /// </summary>
        public void SetTimePointToDefault()
        {
            _start.Margin = new Thickness(0, 9, 0, 0);
            _end.Margin = new Thickness(820, 9, 0, 0);
        }
        public void SetEndTimePoint(double totalSec)
        {
            // Above 100 s the end is placed at the 100-second point, 800 * (100 / totalSec) + 20,
            // e.g. 200 s gives 420.
            if (totalSec > 100.0)
            {
                double total = 100.0 / totalSec;
                _end.Margin = new Thickness((total * 800.0) + 20.0, 9, 0, 0);
            }
            else
            {
                // At 100 s or less, the end handle sits at the track end, 820.
                _end.Margin = new Thickness(820, 9, 0, 0);
            }
        }
        private void _start_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover switches each handle between its over and nor pack resource images.
            _start.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/ic_coreliquid_s_videocropleft_over.png"));
        
        }

        private void _start_MouseLeave(object sender, MouseEventArgs e)
        {
            _start.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/ic_coreliquid_s_videocropleft_nor.png"));
        }

        private void _end_MouseEnter(object sender, MouseEventArgs e)
        {
            _end.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/ic_coreliquid_s_videocropright_over.png"));
        }

        private void _end_MouseLeave(object sender, MouseEventArgs e)
        {
            _end.Source = new BitmapImage(new Uri("pack://application:,,,/UC_M-VISION DASHBOARD;Component/Images/ic_coreliquid_s_videocropright_nor.png"));
        }
    }
}
