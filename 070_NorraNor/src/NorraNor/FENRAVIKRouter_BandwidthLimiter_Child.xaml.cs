/*
 * One row in a bandwidth limiter list, showing a target device's name, MAC and upload and download
 * limits. setValue and setBandwidth store those values and write them to the row's text blocks.
 * The getters return the stored values rather than the display text. The Edit and Delete buttons
 * pass this row to the main window's bandwidth limiter page, which then knows which entry to act
 * on.
 */
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    public partial class FENRAVIKRouter_BandwidthLimiter_Child : UserControl
    {
        /// <summary>
        /// The limits are kept as ints beside their display text, so getUploadBandwidth and
        /// getDownloadBandwidth need no parsing of the unit-suffixed strings.
        /// </summary>
        private int Target_UploadBandwidth;
        private int Target_DownloadBandwidth;
        public int index;
        public int flag = -1;
        private string mac = "";
        private string name = "";
        public NorraNor_MainWindow MainWindow;

        public FENRAVIKRouter_BandwidthLimiter_Child(NorraNor_MainWindow _MainWindow)
        {
            this.InitializeComponent();
            MainWindow = _MainWindow;
        }

        /// <summary>
        /// For example, setBandwidth(512, 1024) shows "512 " and "1024 " each followed by the unit
        /// string. That string is looked up by resource key on the main window, and FindResource
        /// throws if the key is missing.
        /// </summary>
        public void setBandwidth(int _UploadBandwidth, int _DownloadBandwidth)
        {
            this.Target_UploadBandwidth = _UploadBandwidth;
            this.Target_DownloadBandwidth = _DownloadBandwidth;

            this.tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_UploadBandwidth.Text = _UploadBandwidth.ToString() + " " + MainWindow.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_BandwidthUnit").ToString();
            this.tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_DownloadBandwidth.Text = _DownloadBandwidth.ToString() + " " + MainWindow.FindResource("STR_tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_BandwidthUnit").ToString();
        }

        public string getMac()
        {
            return mac;
        }

        public string getName()
        {
            return name;
        }

        public void setValue(string _mac, string _name)
        {
            mac = _mac;
            name = _name;
            // The label shows the name, then the MAC in parentheses.
            this.tb_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Target.Text = name + " (" + mac + ")";
        }

        public int getUploadBandwidth()
        {
            return Target_UploadBandwidth;
        }
        public int getDownloadBandwidth()
        {
            return Target_DownloadBandwidth;
        }
        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Edit_Click(object sender, RoutedEventArgs e)
        {
            // The row passes itself as sender with null event args, so the parent handler receives
            // the row, not the button.
            MainWindow._child_Qos_BandwidthLimiter.Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Edit_Click_Child(this, null);
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Delete_Click(object sender, RoutedEventArgs e)
        {
            // Delete follows the same pattern: the parent receives this row and handles removing
            // its entry.
            MainWindow._child_Qos_BandwidthLimiter.Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_BandwidthLimiter_Delete_Click(this, null);
        }
    }
}
