/*
 * Code-behind for a XAML user control. Its constructor only calls InitializeComponent to build the
 * content declared in the markup and does no other setup.
 */
namespace UC_Mystic_Light.Animation_MB
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// UC_Panel_7C86_2_H410I.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7C86_2_H410I : UserControl
    {
        public UC_Panel_7C86_2_H410I()
        {
            InitializeComponent();
        }
    }
}
