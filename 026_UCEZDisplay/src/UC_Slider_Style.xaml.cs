/*
 * A slider that pushes its value as text to
 * DataCenter._UC_ViewXpander.Cur_Brightness_DisplayChange. The repeat buttons step the value by
 * one and report it directly. A finished thumb drag or an outside SetFeedBackValue call reports
 * through FeedBack_CurValue. That switch has only a default branch, so every index stored by
 * Set_FeedBack_CurValue leads to the same call.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UC_EZ_Display
{
    /// <summary>
    /// Interaction logic for UC_Slider_Style.xaml
    /// </summary>
    public partial class UC_Slider_Style : UserControl
    {
        private int OptionIndex = -1;
        public UC_Slider_Style()
        {
            InitializeComponent();
        }
        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }
        void FeedBack_CurValue(int CurValue)//一般的值就这用
        {
            switch (OptionIndex)
            {
                default:
                    DataCenter._UC_ViewXpander.Cur_Brightness_DisplayChange(CurValue.ToString());
                    break;

            }
        }
        private void PART_IncreaseRepeatButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The value is read back after the step, so the reported text is whatever the slider
            // kept after applying its range.
            _slider.Value = _slider.Value + 1;
            DataCenter._UC_ViewXpander.Cur_Brightness_DisplayChange(_slider.Value.ToString());

        }

        private void PART_DecreaseRepeatButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _slider.Value = _slider.Value - 1;
            DataCenter._UC_ViewXpander.Cur_Brightness_DisplayChange(_slider.Value.ToString());

        }

        /// <summary>
        /// Nothing is reported while the thumb moves; the display updates only when the drag
        /// completes.
        /// </summary>
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
        }
        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            // Convert.ToInt32 rounds to the nearest even integer, so 2.5 reports 2 and 3.5 reports
            // 4.
            FeedBack_CurValue(System.Convert.ToInt32(_slider.Value));
        }
        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            FeedBack_CurValue(System.Convert.ToInt32(_slider.Value));
        }
    }
}
