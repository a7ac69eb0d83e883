using System.Windows;
using System.Windows.Controls;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// Interaction logic for UC_FanSpeed2.xaml
    /// </summary>
    public partial class UC_FanSpeed2 : UserControl
    {
        /// <summary>
        /// Same layout as UC_FanSpeed plus fan range and temperature range text, all filled from
        /// outside.
        /// </summary>
        public UC_FanSpeed2()
        {
            InitializeComponent();
        }
    }
}
