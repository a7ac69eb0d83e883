/*
 * Wraps a slider with repeat buttons and a draggable thumb, and reports its integer value to
 * shared state. Every path (step buttons, drag, drag end and SetFeedBackValue) goes through
 * FeedBack_CurValue. That method forwards the value to SetButtonBrightness only after
 * Set_FeedBack_CurValue has chosen option 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Media;

namespace UC_Gaming_Gear
{
    public partial class UC_Slider_Style_VisionX : UserControl
    {
        /// <summary>
        /// -1 means no option has been chosen, so values are not forwarded until
        /// Set_FeedBack_CurValue is called.
        /// </summary>
        private int OptionIndex = -1;

        public UC_Slider_Style_VisionX()
        {
            InitializeComponent();
        }

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        /// <summary>
        /// Only option 0 does anything; any other index drops the value.
        /// </summary>
        private void FeedBack_CurValue(int CurValue)
        {
            if (this.OptionIndex == 0)
            {
                DataCenter._MEG_HMI.SetButtonBrightness(CurValue);
            }
        }

        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            // WPF coerces Value into the slider's Minimum to Maximum range, so stepping past an
            // end stays at the limit.
            _slider.Value = _slider.Value + 1;
            // Convert.ToInt32 rounds to even, so 2.5 becomes 2 and 3.5 becomes 4.
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value = _slider.Value - 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Sends the value on every drag step, so the brightness follows the thumb while it
            // moves.
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }
    }
}
