/*
 * A slider control that sends value changes to a headset setting chosen by an option index.
 * Callers pick the setting with Set_FeedBack_CurValue, or with SetFeedBackValue, which also moves
 * the slider. The repeat buttons pass the slider value one step up or down and a thumb drag passes
 * the current value; both go through FeedBack_CurValue, which clamps the value and forwards it to
 * the matching Class_Headset_GH5070 call.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic {
    /// <summary>
    /// Interaction logic for UC_Slider_Style.xaml
    /// </summary>
    public partial class UC_Slider_Style : UserControl {
        public UC_Slider_Style() {
            InitializeComponent();
        }

        /// <summary>
        /// Selects the target setting; -1 matches no case, so values are dropped until an index is
        /// set.
        /// </summary>
        int OptionIndex = -1;
        public void Set_FeedBack_CurValue(int OptionIndex) {
            this.OptionIndex = OptionIndex;
        }
        void FeedBack_CurValue(int CurValue) {
            // Zero and negative values are sent as 0, which also keeps the UInt16 conversions
            // below from seeing negatives.
            if(!(CurValue > 0))
                CurValue = 0;

            // Indexes 0 to 2 and 3 to 5 pass a second argument of -1, 0 or 1 to the volume calls;
            // 6 to 11 convert the value to UInt16 for single-value setters.
            switch(OptionIndex) {
                case 0:
                    Class_Headset_GH5070.SLIDER_Volume_ValueChanged(CurValue, -1);
                    break;
                case 1:
                    Class_Headset_GH5070.SLIDER_Volume_ValueChanged(CurValue, 0);
                    break;
                case 2:
                    Class_Headset_GH5070.SLIDER_Volume_ValueChanged(CurValue, 1);
                    break;
                case 3:
                    Class_Headset_GH5070.SLIDER_Volume_ValueChanged_Mic(CurValue, -1);
                    break;
                case 4:
                    Class_Headset_GH5070.AA_SLIDER_Volume_ValueChanged_Mic(CurValue, 0);
                    break;
                case 5:
                    Class_Headset_GH5070.AA_SLIDER_Volume_ValueChanged_Mic(CurValue, 1);
                    break;
                case 6:
                    Class_Headset_GH5070.setBrilliantLevel(Convert.ToUInt16(CurValue));
                    break;
                case 7:
                    Class_Headset_GH5070.setDynamicBass(Convert.ToUInt16(CurValue));
                    break;
                case 8:
                    // The slider step is mapped to a wider range, e.g. step 3 sends 3*50+100 =
                    // 250.
                    Class_Headset_GH5070.setCutOffFrequency(Convert.ToUInt16(CurValue * 50 + 100));
                    break;
                case 9:
                    Class_Headset_GH5070.setSmartVolume(Convert.ToUInt16(CurValue));
                    break;
                case 10:
                    Class_Headset_GH5070.setVoiceClarity(Convert.ToUInt16(CurValue));
                    break;
                case 11:
                    Class_Headset_GH5070.setNoise(Convert.ToUInt16(CurValue));
                    break;
            }
        }
        private void PART_IncreaseRepeatButton_Click(object sender, RoutedEventArgs e) {
            // Convert.ToInt32 rounds Value+1 to the nearest integer, ties to even, before it is
            // reported.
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
