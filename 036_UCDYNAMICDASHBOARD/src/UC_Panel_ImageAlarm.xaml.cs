/*
 * Stores a function and direction pair given to SetPara, and on either button click passes them to
 * MainData.Panel_OLED3.CloseImageAlarm, with true for Yes and false for Cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_DYNAMIC_DASHBOARD
{
    /// <summary>
    /// UC_Panel_ImageAlarm.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UC_Panel_ImageAlarm : UserControl
    {
        private string function = "";
        private string direction = "";
        public UC_Panel_ImageAlarm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Call this before a button is clicked; otherwise both values go out as empty strings.
        /// </summary>
        public void SetPara(string _function,string _direction)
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

            MainData.Panel_OLED3.CloseImageAlarm(function, direction,true) ;
        }
    }
}
