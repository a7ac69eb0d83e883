/*
 * A WPF control that holds a function and direction pair set through SetPara and hands it back to
 * MainData.Panel_OLED3.CloseImageAlarm when either button is clicked; Yes passes true and Cancel
 * passes false.
 */
using System.Windows;
using System.Windows.Controls;
using Communication;
using UnitOperations.UnitPreDefine;

namespace UC_Dynamic
{
    /// <summary>
	/// UC_Panel_ImageAlarm.xaml 的互動邏輯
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
        /// Call this before a button is clicked; otherwise both handlers pass the empty initial
        /// strings.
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
