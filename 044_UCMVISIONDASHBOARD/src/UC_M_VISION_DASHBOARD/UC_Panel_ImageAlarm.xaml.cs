/*
 * WPF control that stores a function and direction via SetPara and, on a button click, hands them
 * to MainData.Panel_OLED3.CloseImageAlarm, with true for Yes and false for Cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_M_VISION_DASHBOARD
{
    /// <summary>
    /// UC_Panel_ImageAlarm.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_ImageAlarm : UserControl
    {
        /// <summary>
        /// Both fields start empty, so a click before SetPara passes empty strings.
        /// </summary>
        string function = "";
        string direction = "";
        public UC_Panel_ImageAlarm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this before the control is shown so the buttons report the right alarm.
        /// </summary>
        public void SetPara(string _function, string _direction)
        {
            function = _function;
            direction = _direction;
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            MainData.Panel_OLED3.CloseImageAlarm(function, direction, false);
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            MainData.Panel_OLED3.CloseImageAlarm(function, direction, true);
        }
    }
}
