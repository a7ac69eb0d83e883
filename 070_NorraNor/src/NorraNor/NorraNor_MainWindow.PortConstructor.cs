/*
 * Creates the main window's controls and prepares every settings page in one pass. The constructor
 * only builds the XAML-defined controls, so init must be called afterwards, because each section's
 * Init reads those controls.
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
        /// <summary>
        /// NorraNor_MainWindow
        /// </summary>
        /// <param name="port">server port</param>
        public NorraNor_MainWindow(int port)
        {
            InitializeComponent();
        }

        internal void init()
        {
            NorraNor_MainWindow_language_support();
            NorraNor_MainWindow_GeneralSetup_Init();
            NorraNor_MainWindow_ChangePassword_Init();
            NorraNor_MainWindow_DDNS_Init();
            NorraNor_MainWindow_Backup_Init();
            NorraNor_MainWindow_Wifi_Init();
            NorraNor_MainWindow_3G4G_Init();
            NorraNor_MainWindow_Firmware_Init();
            NorraNor_MainWindow_Dualband_Init();
            NorraNor_MainWindow_PortForwarding_Init();
            NorraNor_MainWindow_ParentalControl_Init();
            NorraNor_MainWindow_IntelligentQos_Init();
            NorraNor_MainWindow_TimeSchedule_Init();
            NorraNor_MainWindow_TrafficMonitor_Init();
            NorraNor_MainWindow_TraditionalQos_Init();
            NorraNor_MainWindow_BandwidthLimiter_Init();


            // After all pages are prepared, the stored serial number, user IP and user token are
            // set to null, so no earlier login's values remain in DataCenter.login_result_info.
            DataCenter.login_result_info.serial_number = null;
            DataCenter.login_result_info.user_ip = null;
            DataCenter.login_result_info.user_token = null;

            // Resets the progress display last, once every page is set up.
            Init_loadingPercent();

        }

    }

}
