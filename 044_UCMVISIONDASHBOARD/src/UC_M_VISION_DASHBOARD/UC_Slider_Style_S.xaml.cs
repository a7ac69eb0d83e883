using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// The brightness slider, 0 to 10 (tens of percent): each change is handed to the panel as its
    /// pending brightness, which OK sends.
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
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (MainData.Panel_OLED3 != null)
                MainData.Panel_OLED3.SetButtonBrightness(Convert.ToInt32(_slider.Value));
        }
    }
}
