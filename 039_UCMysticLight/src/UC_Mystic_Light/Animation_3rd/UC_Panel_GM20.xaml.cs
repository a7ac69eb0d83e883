/*
 * Constructor only loads the control's XAML-defined content through InitializeComponent; there is
 * no further logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace UC_Mystic_Light.Animation_3rd
{
    /// <summary>
    /// UC_Panel_GM20.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_GM20 : UserControl
    {
        public UC_Panel_GM20()
        {
            this.InitializeComponent();
        }
    }
}
