/*
 * Code-behind for a WPF user control that only loads its XAML layout; its public index field
 * starts at -1 and nothing here assigns it.
 */
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_WlanAnalysis_Child.xaml 的互動邏輯
    /// </summary>
    public partial class UC_WlanAnalysis_Child : UserControl
    {
        public int index = -1;

        public UC_WlanAnalysis_Child()
        {
            InitializeComponent();
        }
    }
}
