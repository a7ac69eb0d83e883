/*
 * A fan-count slider, one of the four FanSet sliders on MainData.Panel_NormalDevice, kept between
 * 0 and 6 and shown as "x" followed by the count. Every change path clamps through CheckValueRange
 * and stores the result in CurrentValue, which GetCurrentValue returns. Increase clicks, border
 * clicks and drags are refused once the four sliders together reach the limit of 18, and the
 * slider is then reset to CurrentValue.
 */
namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Slider_FanStyle.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Slider_FanStyle : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Stays -1 until Set_PortNumber or a value change records the slider's value.
        /// </summary>
        private int CurrentValue = -1;
        public UC_Slider_FanStyle()
        {
            InitializeComponent();
        }

        public void Set_PortNumber(int i)
        {
            _portNumber.Text = i.ToString();
            CurrentValue = System.Convert.ToInt32(_slider.Value);
        }

        public int GetCurrentValue()
        {
            return CurrentValue;
        }

        /// <summary>
        /// Clamps to 0..6; for example, 7 becomes 6 and -1 becomes 0.
        /// </summary>
        private double CheckValueRange(double value)
        {
            int max = 6;
            int min = 0;
            if (value > max)
            {
                value = max;
            }
            if (min > value)
            {
                value = min;
            }
            return value;
        }

        private void PART_IncreaseRepeatButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int h1 = (int)MainData.Panel_NormalDevice.FanSet1._slider.Value;
            int h2 = (int)MainData.Panel_NormalDevice.FanSet2._slider.Value;
            int h3 = (int)MainData.Panel_NormalDevice.FanSet3._slider.Value;
            int h4 = (int)MainData.Panel_NormalDevice.FanSet4._slider.Value;
            // Sum over all four fan sliders. The change is refused when they already reach
            // 18, since one more would exceed it.
            int hTotal = h1 + h2 + h3 + h4;
            if (hTotal >= 18)
            {
                System.Console.WriteLine("PART_IncreaseRepeatButton_Click");
                _slider.Value = CurrentValue;
                return;
            }

            _slider.Value += 1;
            _slider.Value = CheckValueRange(_slider.Value);
            _fanNumber.Text = "x" + _slider.Value.ToString();
            CurrentValue = System.Convert.ToInt32(_slider.Value);
        }

        /// <summary>
        /// Decreasing is never limited by the total, and the clamp stops it at 0.
        /// </summary>
        private void PART_DecreaseRepeatButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _slider.Value -= 1;
            _slider.Value = CheckValueRange(_slider.Value);
            _fanNumber.Text = "x" + _slider.Value.ToString();
            CurrentValue = System.Convert.ToInt32(_slider.Value);
        }

        /// <summary>
        /// The drag has already moved this slider, so the total includes the new value and only a
        /// total above 18 is refused. For example, 6+6+5+2 = 19 resets to CurrentValue, while 18 is
        /// allowed.
        /// </summary>
        private void Thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            int h1 = (int)MainData.Panel_NormalDevice.FanSet1._slider.Value;
            int h2 = (int)MainData.Panel_NormalDevice.FanSet2._slider.Value;
            int h3 = (int)MainData.Panel_NormalDevice.FanSet3._slider.Value;
            int h4 = (int)MainData.Panel_NormalDevice.FanSet4._slider.Value;
            int hTotal = h1 + h2 + h3 + h4;
            if (hTotal > 18)
            {
                System.Console.WriteLine("Thumb_DragDelta");
                _slider.Value = CurrentValue;
                return;
            }

            _slider.Value = CheckValueRange(_slider.Value);
            _fanNumber.Text = "x" + _slider.Value.ToString();
            CurrentValue = System.Convert.ToInt32(_slider.Value);
        }

        /// <summary>
        /// Sets a value from outside without checking the four-slider total; only the 0..6 clamp
        /// applies.
        /// </summary>
        public void SetFeedBackValue(int value)
        {
            _slider.Value = value;
            _slider.Value = CheckValueRange(_slider.Value);
            _fanNumber.Text = "x" + _slider.Value.ToString();
            CurrentValue = System.Convert.ToInt32(_slider.Value);
        }

        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            int h1 = (int)MainData.Panel_NormalDevice.FanSet1._slider.Value;
            int h2 = (int)MainData.Panel_NormalDevice.FanSet2._slider.Value;
            int h3 = (int)MainData.Panel_NormalDevice.FanSet3._slider.Value;
            int h4 = (int)MainData.Panel_NormalDevice.FanSet4._slider.Value;
            int hTotal = h1 + h2 + h3 + h4;
            if (hTotal > 18)
            {
                System.Console.WriteLine("Thumb_DragCompleted");
                _slider.Value = CurrentValue;
                return;
            }

            _slider.Value = CheckValueRange(_slider.Value);
            _fanNumber.Text = "x" + _slider.Value.ToString();
            CurrentValue = System.Convert.ToInt32(_slider.Value);
        }

        /// <summary>
        /// A click on the border acts like the increase button: it is refused at a total of 18 or
        /// more and otherwise adds one.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            int h1 = (int)MainData.Panel_NormalDevice.FanSet1._slider.Value;
            int h2 = (int)MainData.Panel_NormalDevice.FanSet2._slider.Value;
            int h3 = (int)MainData.Panel_NormalDevice.FanSet3._slider.Value;
            int h4 = (int)MainData.Panel_NormalDevice.FanSet4._slider.Value;
            int hTotal = h1 + h2 + h3 + h4;
            if (hTotal >= 18)
            {
                System.Console.WriteLine("Border_MouseLeftButtonUp");
                _slider.Value = CurrentValue;
                return;
            }

            _slider.Value += 1;
            _slider.Value = CheckValueRange(_slider.Value);
            _fanNumber.Text = "x" + _slider.Value.ToString();
            CurrentValue = System.Convert.ToInt32(_slider.Value);
        }
    }
}
