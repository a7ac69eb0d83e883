/*
 * A port-forwarding rule row that stores a rule's protocol code, public port, private port and
 * inbound-filter code, and shows them as summary text. The owner fills it through setValue and
 * reads it back through the four getters. The edit and delete buttons pass this row to the main
 * window, which does the work.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_PortForwarding_Child.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_PortForwarding_Child : UserControl
    {
        /// <summary>
        /// Within this class only the on/off click changes it, and only from -1 to 2.
        /// </summary>
        public int flag = -1; //if add rule flag = -1, normally(0),check value changed(1), show editMode(2)
        public int id = -1;
        public int index;
        public NorraNor_MainWindow MainWindow;
        /// <summary>
        /// All four rule values start at -1, so each getter returns -1 until setValue has run.
        /// </summary>
        private int iProtocol = -1;
        private int iPublicPort = -1;
        private int iPrivatePort = -1;
        private int iInboundFilter = -1;

        public FENRAVIKRouter_PortForwarding_Child(NorraNor_MainWindow _MainWindow)
        {
            InitializeComponent();
            MainWindow = _MainWindow;
        }

        public int getProtocol()
        {
            return iProtocol;
        }

        public int getPublicPort()
        {
            return iPublicPort;
        }

        public int getPrivatePort()
        {
            return iPrivatePort;
        }

        public int getInboundFilter()
        {
            return iInboundFilter;
        }

        public void setValue(int _iProtocol, int _iPublicPort, int _iPrivatePort, int _iInboundFilter)
        {
            iProtocol = _iProtocol;
            iPublicPort = _iPublicPort;
            iPrivatePort = _iPrivatePort;
            iInboundFilter = _iInboundFilter;

            // Protocol codes 0, 1 and 2 map to TCP, UDP and TCP+UDP. For example, protocol 1 with
            // public 8080 and private 80 gives "UDP,8080/80".
            if (iProtocol == 0)
                tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_ProtocolPublicPrivatePort.Text = "TCP,";
            else if (iProtocol == 1)
                tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_ProtocolPublicPrivatePort.Text = "UDP,";
            else if (iProtocol == 2)
                tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_ProtocolPublicPrivatePort.Text = "TCP+UDP,";
            tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_ProtocolPublicPrivatePort.Text += $"{iPublicPort}/{iPrivatePort}";
            // Only codes 0 and 1 set the filter text. Any other code leaves the text it had
            // before.
            if (iInboundFilter == 0)
                tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter.Text = "Allow All";
            else if (iInboundFilter == 1)
                tb_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_InboundFilter.Text = "Deny All";
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit_Click(object sender, RoutedEventArgs e)
        {
            // The row passes itself so the main window knows which rule to open for editing. No
            // event args are passed.
            MainWindow.Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Edit_Click_Child(this, null);
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_Delete_Click(object sender, RoutedEventArgs e)
        {
            // The row does not delete itself. It hands the main window a warning string from
            // resources and this row, so the main window can confirm with the user first.
            MainWindow.InvalidMessageShow_For_DelePortForwarding(
                (string)FindResource("STR_tb_PELRAVELRouter_MSG_PortForwarding_Child_Delete_Warning_Content"),
                this
                );
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_WAN_PortForwarding_OnOff_Click(object sender, RoutedEventArgs e)
        {
            // Toggling a newly added row moves it from -1 to 2. Any other flag value is left as it
            // is.
            if (flag == -1)
                flag = 2;
        }
    }
}
