/*
 * A WPF user control pairs a playback slider with two draggable trim markers, _start and _end,
 * over an 800-pixel track offset by 20 pixels. Dragging the slider thumb pauses the editor's media
 * element and seeks it to the slider value in seconds. A marker drag begins in _mark_MouseDown,
 * which records where the pointer and the marker started. MouseMove then moves the marker by its
 * left margin, resizes the masks and reports the clip start or end as a fraction of the track.
 * MouseUp or MouseLeave ends the drag. A nonzero timeSpanRate caps the gap between the markers by
 * pulling the other marker along.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UC_Coreliquid
{
    public partial class UC_Slider_Style_Video : UserControl
    {
        private double Mouse_X = 0;//MouseDown點X軸位置
        private double Mouse_Y = 0; //MouseDown點Y軸位置
        private double Margin_X_Original = 0;//移動前左方距離
        private double Margin_Y_Original = 0;//移動前上方距離
        /// <summary>
        /// Largest allowed marker gap as a fraction of the track; while it is 0, both cap checks in
        /// MouseMove are skipped.
        /// </summary>
        private double timeSpanRate = 0;
        private bool IsOnStart;
        private bool IsOnEnd;
        /// <summary>
        /// Set by _mark_MouseDown and cleared by MouseUp or MouseLeave; MouseMove does nothing
        /// while it is false.
        /// </summary>
        private bool IsLeftDown;
        private int OptionIndex = -1;

        public UC_Slider_Style_Video()
        {
            InitializeComponent();
        }

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        private void FeedBack_CurValue(int CurValue)
        {
        }

        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            // Slider coerces Value into its Minimum..Maximum range, so clicking at either end
            // leaves the value there.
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
            // Pausing first keeps playback from moving the position while DragDelta seeks;
            // isSeekingMedia stays true until DragCompleted.
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.VideoEditor.mediaElement_Input.Pause();
                DataCenter.main_window_s.VideoEditor.isSeekingMedia = true;
            }
        }
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
            if (DataCenter.main_window_s != null)
            {
                // The slider value is taken as seconds, so a value of 12.5 seeks to 12.5 s.
                DataCenter.main_window_s.VideoEditor.mediaElement_Input.Position = TimeSpan.FromSeconds(_slider.Value);
            }
        }
        void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
            // The seeking flag is cleared only when a source is loaded; with no source it stays
            // true after the drag.
            if (DataCenter.main_window_s != null && DataCenter.main_window_s.VideoEditor.mediaElement_Input.Source != null)
            {
                DataCenter.main_window_s.VideoEditor.isSeekingMedia = false;
            }
        }

        public void SetFeedBackValue(int value)
        {
            // Setting the value here does not seek the media, because seeking happens only in the
            // thumb drag handler.
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void UserControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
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
            // The new left edge is the original margin plus the pointer's travel since MouseDown;
            // margin 100, press at x=110 and pointer now at 150 give 140. The top margin is kept,
            // so markers move only horizontally.
            if (IsLeftDown)
            {
                // 取得左方目前位置
                double nowLeft = Margin_X_Original + (e.GetPosition(main).X - Mouse_X);
         
                // 取得上方目前位置
                double nowTop = Margin_Y_Original;
                double percent = 0;
                //-----------------
                if (IsOnStart)
                {
                    // The start marker is held between 0 and 22 pixels left of the end marker, so
                    // the two never overlap.
                    if (nowLeft < 0)
                    {
                        nowLeft = 0;
                    }
                    else
                    if (nowLeft > (_end.Margin.Left - 22))
                    {
                        nowLeft = _end.Margin.Left - 22;
                    }

                    // The start mask covers the track up to the marker, less the 20-pixel offset;
                    // at nowLeft <= 20 its width is not updated here.
                    if ((nowLeft - 20) > 0)//開始mask線
                    {
                        startMask.Width = (nowLeft - 20);
                    }
                    // The start uses no offset, so start at 400 gives 0.5; the end subtracts 20,
                    // so end at 420 also gives 0.5.
                    percent = nowLeft / 800;

                    _start.Margin = new Thickness(nowLeft, nowTop, 0, 0);
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.VideoEditor.SetClipStartTime(percent);
                    }
                    if (timeSpanRate > 0)//解決當左機器往右拉時
                    {
                        // If the gap is over the cap, the end is pulled after the start; with a
                        // rate of 0.25 and start at 300, the end moves to 505 and its time to
                        // percent + 0.25.
                        if ((_end.Margin.Left - _start.Margin.Left) > (820 * timeSpanRate))
                        {
                            _end.Margin = new Thickness(nowLeft + (820 * timeSpanRate), 9, 0, 0);
                            if (DataCenter.main_window_s != null)
                            {
                                DataCenter.main_window_s.VideoEditor.SetClipEndTime(percent + timeSpanRate);
                            }
                        }
                    }
            
                }
                if (IsOnEnd)
                {
                    // The end marker is held between 22 pixels right of the start and the track's
                    // right edge at 820.
                    if (nowLeft < (_start.Margin.Left + 22))
                    {
                        nowLeft = (_start.Margin.Left + 22);
                    }
                    else
                    if (nowLeft > 820)
                    {
                        nowLeft = 820;
                    }
                    // The end mask begins 20 pixels right of the marker; nowLeft 600 gives margin
                    // 620 and width 200. At 800 or more the mask is left unchanged.
                    if ((nowLeft + 20) < 820)//結束mask線
                    {
                        endMask.Margin = new Thickness(nowLeft + 20, 0, 0, 0);
                        endMask.Width = (800 - nowLeft);
                    }
                    // For example, 820 maps to 1.0 and 420 to 0.5.
                    percent = (nowLeft - 20) / 800.0;
       
                    _end.Margin = new Thickness(nowLeft, nowTop, 0, 0);
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.VideoEditor.SetClipEndTime(percent);
                  
                    }
                    if (timeSpanRate > 0)
                    {
                        // This mirrors the start branch: a gap over the cap pulls the start to
                        // nowLeft - 820 * rate, and the start time to percent - rate.
                        if ((_end.Margin.Left - _start.Margin.Left) > (820 * timeSpanRate))
                        {
                            _start.Margin = new Thickness(nowLeft - (820 * timeSpanRate), 9, 0, 0);
                            if (DataCenter.main_window_s != null)
                            {
                                DataCenter.main_window_s.VideoEditor.SetClipStartTime(percent - timeSpanRate);
                            }
                        }
                    }
                    // The start mask is recomputed because the cap may have just moved the start;
                    // below 20 its width drops to 0.
                    if (_start.Margin.Left >= 20)
                    {
                        startMask.Width = (_start.Margin.Left - 20);
                    }
                    else
                        startMask.Width = 0;
                }
            }
        }

        /// <summary>
        /// Stores the cap and places the end marker at 820 * rate, so 0.5 gives 410, then passes
        /// totalSeconds to the editor's two-argument SetClipEndTime.
        /// </summary>
        public void Set_EditVedioSpanRate(double TimeSpanRate, double totalSeconds)
        {
            timeSpanRate = TimeSpanRate;
            _end.Margin = new Thickness(820 * timeSpanRate, 9, 0, 0);
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.VideoEditor.SetClipEndTime(timeSpanRate, totalSeconds);
            }
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the control cancels any drag, so a button released outside it cannot leave a
            // marker following the pointer.
            IsLeftDown = false;
            IsOnStart = false;
            IsOnEnd = false;
            this.Background = Brushes.Transparent;
        }
        /// <summary>
        /// 按下滑鼠左鍵後
        /// 將範圍作用点作為裁切邊界
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _mark_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                IsLeftDown = true;
                
                // At most one marker flag is set; if neither is under the pointer, IsLeftDown is
                // still set but MouseMove moves nothing.
                if (_start.IsMouseOver)//IsMouseOver 也是滑鼠碰到物件就啟動，並非滑鼠點下去
                {
                    IsOnStart = true;
                }
                else if (_end.IsMouseOver)
                {
                    IsOnEnd = true;
                }
                // The background is replaced only while a drag is active; MouseUp and MouseLeave
                // set it back to Transparent.
                this.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(1, 0, 0, 0));
                // 取得Mouse目前位置
                Mouse_X = e.GetPosition(main).X;
                Mouse_Y = e.GetPosition(main).Y;
                // 取得移動物件的（Margin）左方距離
                Margin_X_Original = ((Image)sender).Margin.Left;
                // 取得移動物件的（Margin）上方距離
                Margin_Y_Original = ((Image)sender).Margin.Top;
            }
        }

        /// <summary>
        /// 時間軸回歸起始點
        /// 末點回歸最大值
        /// </summary>
        public void SetTimePointToDefault()
        {
            // Only the marker margins are reset; the masks and the editor's clip times are not
            // updated here.
            _start.Margin = new Thickness(0, 9, 0, 0);
            _end.Margin = new Thickness(820, 9, 0, 0);          
        }

        /// <summary>
        /// 初始化時間點GUI
        /// </summary>
        /// <param name="totalSec"></param>
        public void SetEndTimePoint(double totalSec)
        {
            // A clip of 100 seconds or less puts the end marker at the track's right edge, 820.
            if (totalSec > 100)
            {
                // For clips longer than 100 seconds, the end is placed at 100 / totalSec of the
                // 800-pixel track, offset by 20; e.g. 200 seconds gives 0.5 * 800 + 20 = 420.
                double time = 100 / totalSec;//總時間 切100份
                //end線 總長*time+20
                _end.Margin = new Thickness((time * 800) + 20, 9, 0, 0);
                
            }
            else
            {
                //end線 總長+20
                _end.Margin = new Thickness(820, 9, 0, 0);
            }
        }

        private void _start_MouseEnter(object sender, MouseEventArgs e)
        {
            // TryFindResource returns null for a missing key, and the as cast then sets Source to
            // null.
            _start.Source = this.TryFindResource("Coreliquid_PNG_pop_btn_Cropleft_over") as System.Windows.Media.Imaging.BitmapImage;
        }

        private void _start_MouseLeave(object sender, MouseEventArgs e)
        {
            _start.Source = this.TryFindResource("Coreliquid_PNG_pop_btn_Cropleft_nor") as System.Windows.Media.Imaging.BitmapImage;
        }

        private void _end_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same hover swap as the start marker, using the right-crop images.
            _end.Source = this.TryFindResource("Coreliquid_PNG_pop_btn_Cropright_over") as System.Windows.Media.Imaging.BitmapImage;
        }

        private void _end_MouseLeave(object sender, MouseEventArgs e)
        {
            _end.Source = this.TryFindResource("Coreliquid_PNG_pop_btn_Cropright_nor") as System.Windows.Media.Imaging.BitmapImage;
        }

    }
}
