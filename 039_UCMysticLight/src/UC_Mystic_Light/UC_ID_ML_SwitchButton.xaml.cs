/*
 * A user control whose constructor only loads its XAML layout; it has no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_ID_ML_SwitchButton.xaml 的互動邏輯
    /// </summary>
    public partial class UC_ID_ML_SwitchButton : UserControl
    {
        public UC_ID_ML_SwitchButton()
        {
            InitializeComponent();
        }
    }
}
