using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace UC_Power_Meter
{
    /// <summary>
    /// Slider of the power-saving pop-up. Its value is shown in the text box that sits beside it
    /// in the same panel, which is the text the save button sends.
    /// </summary>
    public partial class UC_Slider_Style : UserControl
    {
        public UC_Slider_Style()
        {
            InitializeComponent();
        }

        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void _slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            FeedBack_CurValue(Convert.ToInt32(_slider.Value));
        }

        private void FeedBack_CurValue(int CurValue)
        {
            TextBox TextBox_Value = (Parent as Panel)?.Children.OfType<TextBox>().FirstOrDefault();
            if (TextBox_Value != null)
            {
                TextBox_Value.Text = CurValue.ToString();
            }
        }
    }
}
