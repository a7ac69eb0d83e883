/*
 * WPF window code-behind whose constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using CS_CommonAPI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using UC_Monitor;

namespace UC_Monitor
{
    /// <summary>
    /// Interaction logic for GamingMinWindow.xaml
    /// </summary>
    public partial class GamingMinWindow : Window
    {
        public GamingMinWindow()
        {
            InitializeComponent();


        }
    }
}
