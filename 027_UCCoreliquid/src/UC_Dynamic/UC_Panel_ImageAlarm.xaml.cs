/*
 * Alarm panel that keeps a function and direction given by SetPara and, on Cancel or Yes, hands
 * them back with false or true to CloseImageAlarm on each non-null main window in MainData.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class UC_Panel_ImageAlarm : UserControl
    {

        /// <summary>
        /// Set only by SetPara and passed back unchanged by both button handlers.
        /// </summary>
        private String function = "";
        private String direction = "";

        public UC_Panel_ImageAlarm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Call before either button is clicked, or the handlers report the initial values.
        /// </summary>
        public void SetPara(String _function, String _direction)
        {
            function = _function;
            direction = _direction;
        }

        /// <summary>
        /// Both windows are checked separately, so if both are set, each gets the call with false.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CloseImageAlarm(this.function, this.direction, false);
            }
            if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CloseImageAlarm(this.function, this.direction, false);
            }
        }


        /// <summary>
        /// Same path as Cancel, but passes true.
        /// </summary>
        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.main_window_s != null)
            {
                MainData.main_window_s.CloseImageAlarm(this.function , this.direction , true);
            }
            if (MainData.main_window_x != null)
            {
                MainData.main_window_x.CloseImageAlarm(this.function, this.direction, true);
            }

        }

    }
}
