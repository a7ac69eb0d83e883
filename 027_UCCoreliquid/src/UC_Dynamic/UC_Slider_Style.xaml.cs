/*
 * Wraps a slider whose value is reported as button brightness to main_window when option 0 is
 * selected. The repeat buttons step the value by one and report it, dragging the thumb only
 * updates the shown number, and the value is reported once the drag ends.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UC_Coreliquid
{
    public partial class UC_Slider_Style : UserControl
    {
        /// <summary>
        /// -1 means no option, so nothing is reported until Set_FeedBack_CurValue picks 0.
        /// </summary>
        private int OptionIndex = -1;

        public UC_Slider_Style()
        {
            InitializeComponent();
        }

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }
        private void FeedBack_CurValue(int CurValue)
        {
            switch (OptionIndex)
            {
                case 0:
                    DataCenter.main_window.SetButtonBrightness(CurValue);
                    break;
            }
        }

        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value += 1;
            // Convert.ToInt32 rounds the double to the nearest integer, with halves going to the
            // even number, so 2.5 reports 2.
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value -= 1;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            DataCenter.main_window.SetButtonBrightnessShowValue(Convert.ToInt32(_slider.Value));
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
