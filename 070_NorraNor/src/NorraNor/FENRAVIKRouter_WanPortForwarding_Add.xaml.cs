using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    /// <summary>
    /// The port forwarding page's add dialog, over the whole page: the edit dialog's form, whose
    /// buttons the main window handles.
    /// </summary>
    public partial class FENRAVIKRouter_WanPortForwarding_Add : UserControl
    {
        public NorraNor_MainWindow MainWindow;

        public FENRAVIKRouter_WanPortForwarding_Add(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_AddVirtualServer_Close_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_AddVirtualServer_Close_Click(sender, e);
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Cancel_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Cancel_Click(sender, e);
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Add_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Server_Add_Click(sender, e);
        }
    }
}
