/*
 * A collapsible clock-settings panel. One button switches it between 85 and 352 pixels high and
 * swaps the button's style. Checking one of six radio buttons stores the matching clock name in
 * DataCenter.str_VisionLite_Clock, keyed by the button's Name.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_EZ_Display
{
    /// <summary>
    /// UC_SystemClock.xaml 的互動邏輯
    /// </summary>
    public partial class UC_SystemClock : UserControl
    {
        /// <summary>
        /// Expansion state: 0 means collapsed and 1 means expanded. It starts at 0, so the first
        /// click expands.
        /// </summary>
        private int i_BtnStatus;
        public UC_SystemClock()
        {
            InitializeComponent();
        }

        private void Btn_Extend_Click(object sender, RoutedEventArgs e)
        {
            if (this.i_BtnStatus < 1)
            {
                this.Btn_Extend.Style = (this.TryFindResource("Style_EZDisplay_Collapse_Btn") as Style);
                this.Height = 352;
                this.i_BtnStatus += 1;
            }
            else
            {
                this.Btn_Extend.Style = (this.TryFindResource("Style_EZDisplay_Expand_Btn") as Style);
                this.Height = 85;
                this.i_BtnStatus -= 1;
            }
        }

        /// <summary>
        /// Maps each button name Btn_ClockN to "ClockN" for N from 1 to 6; for example, Btn_Clock3
        /// stores "Clock3". Any other name or non-RadioButton sender leaves the stored value
        /// unchanged. Only Checked triggers this, so the stored value is that of the most recently
        /// checked button.
        /// </summary>
        private void Rbtn_Checked(object sender, RoutedEventArgs e)
        {
            if (sender is RadioButton rbtn)
            {
                string name = rbtn.Name;
                switch (name)
                {
                    case "Btn_Clock1":
                        DataCenter.str_VisionLite_Clock = "Clock1";
                        break;
                    case "Btn_Clock2":
                        DataCenter.str_VisionLite_Clock = "Clock2";
                        break;
                    case "Btn_Clock3":
                        DataCenter.str_VisionLite_Clock = "Clock3";
                        break;
                    case "Btn_Clock4":
                        DataCenter.str_VisionLite_Clock = "Clock4";
                        break;
                    case "Btn_Clock5":
                        DataCenter.str_VisionLite_Clock = "Clock5";
                        break;
                    case "Btn_Clock6":
                        DataCenter.str_VisionLite_Clock = "Clock6";
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
