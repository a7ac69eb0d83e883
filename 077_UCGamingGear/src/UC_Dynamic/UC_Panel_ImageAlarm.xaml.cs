/*
 * WPF user control that stores a function and direction pair from SetPara and, on the Cancel or
 * Yes button click, passes that pair to DataCenter._MEG_HMI.CloseImageAlarm with false or true
 * respectively.
 */
using System.Windows;
using System.Windows.Controls;


namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_ImageAlarm.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_ImageAlarm : UserControl
    {
        /// <summary>
        /// Both fields start empty, so a click before SetPara sends empty strings to
        /// CloseImageAlarm.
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
            DataCenter._MEG_HMI.CloseImageAlarm(function, direction, false);
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MEG_HMI.CloseImageAlarm(function, direction, true);
        }
    }
}
