using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// The LCD brightness slider of the panel (steps 0 to 10): each value it takes is handed to
    /// the panel's SetButtonBrightness.
    /// </summary>
    public partial class UC_Slider_Style_S : UserControl
    {
        public UC_Slider_Style_S()
        {
            InitializeComponent();
        }

        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void FeedBack_CurValue(int CurValue)
        {
            if (MainData.Panel_OLED3 != null)
                MainData.Panel_OLED3.SetButtonBrightness(CurValue);
        }
    }
}
