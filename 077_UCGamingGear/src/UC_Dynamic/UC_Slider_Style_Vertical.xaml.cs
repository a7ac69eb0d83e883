/*
 * Drives one vertical slider whose value is sent, together with the option index, to
 * Class_Headset_GH5070.setEQEM. SetFeedBackValue or Set_FeedBack_CurValue stores the index. The
 * repeat buttons send the value one step up or down, held within the slider's Minimum and Maximum,
 * and a thumb drag sends the current value. SetFeedBackValue only moves the slider and sends
 * nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Slider_Style_Vertical.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Slider_Style_Vertical : UserControl
    {
        public UC_Slider_Style_Vertical()
        {

            InitializeComponent();
        }


        /// <summary>
        /// With the starting value of -1, no switch case matches, so nothing is sent until an index
        /// is stored.
        /// </summary>
        int OptionIndex = -1;

        public void Set_FeedBack_CurValue(int OptionIndex)
        {
            this.OptionIndex = OptionIndex;
        }

        /// <summary>
        /// Only indexes 0 to 9 are forwarded, each case passing its own index unchanged; any other
        /// index is ignored.
        /// </summary>
        private void FeedBack_CurValue(int CurValue)
        {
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

                default:
                    break;
            }
        }

        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {


            // Math.Min holds the sent value at Maximum, so with value 10 and Maximum 10 it sends
            // 10 again.
            FeedBack_CurValue(Convert.ToInt32(Math.Min(_slider.Value + 1, _slider.Maximum)));
        }
               
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        /// <summary>
        /// Does not call FeedBack_CurValue, so setting a value here sends nothing to the headset
        /// class.
        /// </summary>
        public void SetFeedBackValue(int OptionIndex, int value)
        {
            this.OptionIndex = OptionIndex;
            _slider.Value = value;

        }


        /// <summary>
        /// Sends the value minus one, the same way as the increase handler. At the slider minimum
        /// this sends the minimum.
        /// </summary>
        private void PART_DecreaseRepeatButton_Click(object sender, RoutedEventArgs e)
        {

            FeedBack_CurValue(Convert.ToInt32(Math.Max(_slider.Value - 1, _slider.Minimum)));
        }

    }
}
