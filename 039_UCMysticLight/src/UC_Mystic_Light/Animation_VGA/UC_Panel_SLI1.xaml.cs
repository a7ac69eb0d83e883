/*
 * Code-behind for a panel with no effect logic; the constructor only builds the XAML-defined
 * content.
 */
namespace UC_Mystic_Light.Animation_VGA
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using static UC_Mystic_Light.MainData;

    
    /// <summary>
    /// UC_Panel_SLI1.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_SLI1 : UserControl 
    {
        public UC_Panel_SLI1()
        {
            this.InitializeComponent();
        }
    }

}
