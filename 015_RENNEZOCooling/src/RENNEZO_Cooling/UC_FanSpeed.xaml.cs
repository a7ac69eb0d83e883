using System.Windows;
using System.Windows.Controls;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// Interaction logic for UC_FanSpeed.xaml
    /// </summary>
    public partial class UC_FanSpeed : UserControl
    {
        /// <summary>
        /// Holds only named XAML parts; all text and styling are set from outside this class.
        /// </summary>
        public UC_FanSpeed()
        {
            InitializeComponent();
        }
    }
}
