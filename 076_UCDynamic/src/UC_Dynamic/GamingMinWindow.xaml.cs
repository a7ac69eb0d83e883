/*
 * Window defined entirely by its XAML; the constructor only loads that markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using UC_Dynamic;

namespace UC_Dynamic
{
    /// <summary>
    /// GamingMinWindow.xaml 的互動邏輯
    /// </summary>
    public partial class GamingMinWindow : Window
    {
        public GamingMinWindow()
        {
            InitializeComponent();
        }
    }
}
