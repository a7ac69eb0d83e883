/*
 * Wraps a progress bar; WPF coerces values given to UpdateValue into the bar's Minimum to Maximum
 * range.
 */
using System.Windows.Controls;

namespace UC_Dynamic
{
    public partial class UC_SSD_Bar : UserControl
    {
        public UC_SSD_Bar()
        {
            InitializeComponent();
        }

        public void UpdateValue(int i) {
            _progress.Value = i;
        }
    }
}
