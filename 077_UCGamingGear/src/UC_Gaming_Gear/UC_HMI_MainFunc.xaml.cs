/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_HMI_MainFunc.xaml 的互動邏輯
    /// </summary>
    public partial class UC_HMI_MainFunc : UserControl
    {
        public UC_HMI_MainFunc()
        {
            InitializeComponent();
        }
    }
}
