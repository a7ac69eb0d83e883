/*
 * Code-behind for the pop-up menu control, which only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Case
{
    /// <summary>
    /// UC_Popup_Menu.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Popup_Menu : UserControl
    {
        public UC_Popup_Menu()
        {
            InitializeComponent();
        }
    }
}
