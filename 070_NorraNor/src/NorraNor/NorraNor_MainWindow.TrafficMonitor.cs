/*
 * Prepares the traffic monitor page by binding its client list to the shared traffic monitor data
 * and its preview image to the status data, and hides the reset button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Management;

namespace NorraNor
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        private void NorraNor_MainWindow_TrafficMonitor_Init()
        {
            lv_TrafficMonitor_Clients_List.ItemsSource = DataCenter.g_UCData.gGalreLioData.gTrafficmonitorData.clients_list;
            img_TrafficMonitor_EditPreview.DataContext = DataCenter.g_UCData.gGalreLioData.gStatusData;
            btn_TrafficMonitor_Reset.Visibility = Visibility.Collapsed;
        }
    }
}
