/*
 * Code-behind for a user control that only loads its XAML-defined content in the constructor and
 * adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using CS_CommonAPI;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_NB_DisplayCareFinished.xaml 的互動邏輯
    /// </summary>
    public partial class UC_NB_DisplayCareFinished : UserControl
    {
        //初始化视图
        public UC_NB_DisplayCareFinished()
        {
            InitializeComponent();
        }
    }
}
