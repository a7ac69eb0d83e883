/*
 * Same slider behaviour for main_window_s: repeat buttons step by one, and every change, including
 * each movement of the thumb during a drag, is reported as button brightness when option 0 is
 * selected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UC_Coreliquid
{
    public partial class UC_Slider_Style_S : UserControl
    {
        /// <summary>
        /// Starts at -1, so nothing is reported until Set_FeedBack_CurValue sets option 0.
        /// </summary>
        private int OptionIndex = -1;
        public UC_Slider_Style_S()
        {
            InitializeComponent();
        }

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        /// <summary>
        /// Only option 0 is handled. It goes to main_window_s if present; otherwise the value is
        /// dropped.
        /// </summary>
        private void FeedBack_CurValue(int CurValue)
        {
            switch (OptionIndex)
            {
                case 0:
                    if (DataCenter.main_window_s != null)
                    {
                        DataCenter.main_window_s.SetButtonBrightness(CurValue);
                    }
                    break;
            }
        }

        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value += 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value -= 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Reports on every drag step, so brightness follows the thumb live, and the
            // drag-completed handler sends the final value once more.
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        public void SetFeedBackValue(int value)
        {
            // Setting the value from code also reports it, so a caller restoring a saved value
            // pushes it to main_window_s straight away.
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }
    }
}
