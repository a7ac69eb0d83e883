/*
 * A slider control wired like the headset slider: the repeat buttons report the slider value plus
 * or minus one, a thumb drag reports the current value, and SetFeedBackValue sets the option index
 * and slider position together.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic {
    /// <summary>
    /// Interaction logic for UC_Slider_Style_Mouse.xaml
    /// </summary>
    public partial class UC_Slider_Style_Mouse : UserControl {
        public UC_Slider_Style_Mouse() {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the index passed by either setter; -1 until one of them runs.
        /// </summary>
        int OptionIndex = -1;
        public void Set_FeedBack_CurValue(int OptionIndex) {
            this.OptionIndex = OptionIndex;
        }
        void FeedBack_CurValue(int CurValue) {
        }
        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e) {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value + 1));
        }
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e) {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }
        public void SetFeedBackValue(int OptionIndex, int value) {
            this.OptionIndex = OptionIndex;
            _slider.Value = value;
        }
        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e) {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value - 1));
        }
    }
}
