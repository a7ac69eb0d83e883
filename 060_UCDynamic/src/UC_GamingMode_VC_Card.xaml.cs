/*
 * Code-behind for the UC_GamingMode_VC_Card control; the constructor only loads its XAML markup,
 * and there is no other logic here.
 */
using System.Windows;
using System.Windows.Controls;
using CS_CommonAPI;
using System.Windows.Media.Animation;
using System.IO.Ports;
using Microsoft.Win32;
using System.Management;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_GamingMode_VC_Card.xaml 的互動邏輯
    /// </summary>
    /// 

    public partial class UC_GamingMode_VC_Card : UserControl
    {
        public UC_GamingMode_VC_Card()
        {
            InitializeComponent();
        }
    }
}
