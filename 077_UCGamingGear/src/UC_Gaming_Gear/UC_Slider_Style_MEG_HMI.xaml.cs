/*
 * Slider control for the MEG HMI button brightness. Each change made through the repeat buttons, a
 * thumb drag or SetFeedBackValue is rounded to an int and passed to FeedBack_CurValue. That method
 * forwards the value to DataCenter._MEG_HMI only after Set_FeedBack_CurValue has chosen option 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_Slider_Style_MEG_HMI.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Slider_Style_MEG_HMI : UserControl
    {
        /// <summary>
        /// Starts at -1, which matches no case, so nothing is forwarded until Set_FeedBack_CurValue
        /// is called.
        /// </summary>
        int OptionIndex = -1;
        public UC_Slider_Style_MEG_HMI()
        {
            InitializeComponent();
        }

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        /// <summary>
        /// Only option 0 has an effect: it sends the value as button brightness; any other index
        /// ignores the value.
        /// </summary>
        void FeedBack_CurValue(int CurValue)
        {
            switch (OptionIndex)
            {
                case 0:
                    DataCenter._MEG_HMI.SetButtonBrightness(CurValue);
                    break;
            }
        }
        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            this._slider.Value = this._slider.Value + 1.0;
            // Convert.ToInt32 rounds half to even, so 2.5 is sent as 2 and 3.5 as 4.
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            _slider.Value = _slider.Value - 1.0;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Sends on every drag step, so the device follows the thumb live instead of only when it
        /// is released.
        /// </summary>
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));

        }

        /// <summary>
        /// Lets code set the slider and push the same value out, for example to restore a stored
        /// level.
        /// </summary>
        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));

        }

        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));

        }
    }
}
