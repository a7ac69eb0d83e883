/*
 * User control whose code only loads its markup. Unlike the other panels, its constructor takes no
 * mkt string and sets no image.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Media;

namespace UC_Mystic_Light.Animation_MB
{
    /// <summary>
    /// UC_Panel_7D51_1_X570S.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_7D51_1_X570S : UserControl
    {
        public UC_Panel_7D51_1_X570S()
        {
            InitializeComponent();
        }
        
    }
}
