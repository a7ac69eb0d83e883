/*
 * Connects a vertical slider to Class_Headset_GH5070.setEQEM. OptionIndex, 0 to 9, picks the first
 * argument, and the slider value is the second. Any other index, including the default -1, sends
 * nothing. Repeat buttons send the next value, held within the slider's Minimum and Maximum.
 * SetFeedBackValue moves the slider without calling FeedBack_CurValue.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using UC_Gaming_Gear.Properties;

namespace UC_Gaming_Gear
{
    public partial class UC_Slider_Style_Vertical : UserControl
    {
        /// <summary>
        /// Stays -1 until Set_FeedBack_CurValue or SetFeedBackValue supplies a band, so early drags
        /// or clicks send nothing.
        /// </summary>
        private int OptionIndex = -1;

        public UC_Slider_Style_Vertical()
        {
            InitializeComponent();
        }

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        private void FeedBack_CurValue(int CurValue)
        {
            // Each case passes its own index unchanged, so indexes 0 to 9 map straight to
            // setEQEM's first argument.
            switch (OptionIndex)
            {
                case 0:
                    Class_Headset_GH5070.setEQEM(0, CurValue);
                    break;
                case 1:
                    Class_Headset_GH5070.setEQEM(1, CurValue);
                    break;
                case 2:
                    Class_Headset_GH5070.setEQEM(2, CurValue);
                    break;
                case 3:
                    Class_Headset_GH5070.setEQEM(3, CurValue);
                    break;
                case 4:
                    Class_Headset_GH5070.setEQEM(4, CurValue);
                    break;
                case 5:
                    Class_Headset_GH5070.setEQEM(5, CurValue);
                    break;
                case 6:
                    Class_Headset_GH5070.setEQEM(6, CurValue);
                    break;
                case 7:
                    Class_Headset_GH5070.setEQEM(7, CurValue);
                    break;
                case 8:
                    Class_Headset_GH5070.setEQEM(8, CurValue);
                    break;
                case 9:
                    Class_Headset_GH5070.setEQEM(9, CurValue);
                    break;
            }
        }

        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            // Sends one step up, capped at Maximum: with Maximum 12 and value 12, 12 is sent
            // again.
            FeedBack_CurValue(System.Convert.ToInt32(System.Math.Min(_slider.Value + 1.0, _slider.Maximum)));
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            FeedBack_CurValue(System.Convert.ToInt32(_slider.Value));
        }

        public void SetFeedBackValue(int OptionIndex, int value)
        {
            this.OptionIndex = OptionIndex;
            _slider.Value = value;
        }

        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {
            // Sends one step down, floored at Minimum, so a press at the minimum resends the
            // minimum.
            FeedBack_CurValue(System.Convert.ToInt32(System.Math.Max(_slider.Value - 1.0, _slider.Minimum)));
        }
    }
}
