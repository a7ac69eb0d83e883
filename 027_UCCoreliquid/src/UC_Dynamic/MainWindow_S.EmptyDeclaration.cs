using CS_CommonAPI;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Resources;

namespace UC_Dynamic
{
    /// <summary>
    /// MainWindow_S.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow_S : System.Windows.Controls.UserControl
    {
    }
}
