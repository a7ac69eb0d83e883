/*
 * Holds a function and direction pair, then passes it back to the main window's CloseImageAlarm
 * with true for Yes or false for Cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Coreliquid
{
    public partial class UC_Panel_ImageAlarm : UserControl
    {
        string function = "";
        string direction = "";
        public UC_Panel_ImageAlarm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call this before either button is clicked, or both values are passed on as empty
        /// strings.
        /// </summary>
        public void SetPara(string _function, string _direction)
        {
            function = _function;
            direction = _direction;
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // With no main window set, the click does nothing.
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.CloseImageAlarm(function, direction, false);
            }
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (DataCenter.main_window_s != null)
            {
                DataCenter.main_window_s.CloseImageAlarm(function, direction, true);
            }
        }
    }
}
