/*
 * A yes/no panel that keeps the function and direction given to SetPara and hands them back, with
 * the user's answer, to MainData.Panel_OLED3.CloseImageAlarm.
 */
using System.Windows.Controls;

using System.Windows;


#pragma warning disable 1591

namespace UC_Mystic_Light
{
    /// <summary>
    ///     UC_Panel_ImageAlarm.xaml 的交互逻辑
    /// </summary>
    public partial class UC_Panel_ImageAlarm : UserControl
    {
        /// <summary>
        /// Both fields start empty, so a click before SetPara passes empty strings.
        /// </summary>
        private string function = "";
        private string direction = "";
        public UC_Panel_ImageAlarm()
        {
            InitializeComponent();
            
        }
        public void SetPara(string _function, string _direction)
        {
            function = _function;
            direction = _direction;
        }
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // False marks a cancel.
            MainData.Panel_OLED3.CloseImageAlarm(function, direction, false);
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            // True marks a confirm.
            MainData.Panel_OLED3.CloseImageAlarm(function, direction, true);
            
        }
    }
}
