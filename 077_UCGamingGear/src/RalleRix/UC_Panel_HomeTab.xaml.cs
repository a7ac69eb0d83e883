/*
 * Holds a function and direction pair, then hands it back with the user's choice to
 * DataCenter._MEG_HMI.CloseImageAlarm when Yes or Cancel is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace RalleRix
{
    /// <summary>
    /// UC_Panel_ImageAlarm.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_ImageAlarm : UserControl
    {
        #region UC
        public UC_Panel_ImageAlarm()
        {
            InitializeComponent();
        }

        private string function = "";
        private string direction = "";
        /// <summary>
        /// Call before either button is clicked, or the close call receives the fields' initial
        /// values.
        /// </summary>
        public void SetPara(string _function, string _direction)
        {
            this.function = _function;
            this.direction = _direction;
        }
        #endregion

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel passes false; Yes passes true.
            DataCenter._MEG_HMI.CloseImageAlarm(this.function, this.direction, false);
        }

        private void Button_Yes_Click(object sender, RoutedEventArgs e)
        {
            DataCenter._MEG_HMI.CloseImageAlarm(this.function, this.direction, true);
        }
    }
}
