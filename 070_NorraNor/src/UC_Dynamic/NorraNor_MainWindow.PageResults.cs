/*
 * Pushes the results of router requests into the wizard and main window controls. One handler
 * copies wireless settings into the SmartConnect and per-band fields of the child wizard. Another
 * turns a WAN check status code into either a connection-type choice or the reconnect panel. The
 * rest pass the countdown of a default result to Set_loadingPercent with a fixed percent range and
 * flag. The handlers write to the shared _child_InternetWizard instance, so it must be set before
 * any of them runs or the first access throws.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using UserControl = System.Windows.Controls.UserControl;

namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for NorraNor_MainWindow.xaml
    /// </summary>
    public partial class NorraNor_MainWindow : UserControl
    {
        private void pt_PELRAVELRouter_InternetWizard_Wireless_Setting_Wireless_Changed(GalreLio.get_wifi_obj r_wifi_obj)
        {
            // With smart on, only wifi[0] is read: its ssid goes to the smart field and its key to
            // every password box. The per-band SSIDs come from set_Wifi_defualt_SSID with indexes
            // 1, 2 and 3.
            if (r_wifi_obj.smart)
            {
                _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_On.IsChecked = true;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text = r_wifi_obj.wifi[0].ssid;
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password = r_wifi_obj.wifi[0].key;

                // Each band toggle is forced on here, whatever the radio flags in the result say.
                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked = true;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text = set_Wifi_defualt_SSID(1);
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password = r_wifi_obj.wifi[0].key;

                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked = true;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text = set_Wifi_defualt_SSID(2);
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password = r_wifi_obj.wifi[0].key;

                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked = true;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text = set_Wifi_defualt_SSID(3);
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password = r_wifi_obj.wifi[0].key;
            }
            else
            {
                // With smart off, the smart SSID falls back to set_Wifi_defualt_SSID(0), and each
                // band reads its own entry: wifi[0] for 2.4G, wifi[1] for 5G and wifi[2] for 6G.
                // The result must therefore hold at least three entries, or indexing past the end
                // throws partway through and leaves the fields half filled.
                _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Wireless_Setting_SmartConnect_Off.IsChecked = true;

                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_Smart.Text = set_Wifi_defualt_SSID(0);
                // The smart password still comes from wifi[0].key even though the smart SSID is a
                // default, so it matches the 2.4G password.
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_Smart.Password = r_wifi_obj.wifi[0].key;

                // IsChecked takes the radio flag directly, so a band whose radio is off shows its
                // toggle unchecked.
                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_24_ON.IsChecked = r_wifi_obj.wifi[0].radio;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_24G.Text = r_wifi_obj.wifi[0].ssid;
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_24G.Password = r_wifi_obj.wifi[0].key;

                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_5G_ON.IsChecked = r_wifi_obj.wifi[1].radio;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_5G.Text = r_wifi_obj.wifi[1].ssid;
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_5G.Password = r_wifi_obj.wifi[1].key;

                _child_InternetWizard.bt_PELRAVELRouter_InternetWizard_Wireless_Setting_6G_ON.IsChecked = r_wifi_obj.wifi[2].radio;
                _child_InternetWizard.tbx_PELRAVELRouter_InternetWizard_Wireless_Setting_SSID_6G.Text = r_wifi_obj.wifi[2].ssid;
                _child_InternetWizard.pbx_PELRAVELRouter_InternetWizard_Wireless_Setting_Password_6G.Password = r_wifi_obj.wifi[2].key;
            }
        }

        //Internet Wizard_WAN
        private void pt_PELRAVELRouter_Main_CheckWAN(GalreLio.check_wan_object r_obj)
        {
            // isFirstWizrad is copied into the child before the status is handled, whichever
            // branch then runs.
            _child_InternetWizard.bWizard = isFirstWizrad;
            // The close button is made visible for every status, including the failure cases
            // below.
            bt_PELRAVELRouter_InternetWizard_Close.Visibility = Visibility.Visible;

            // Status 1 selects Obtain IP, 2 selects PPPoE and 3 selects Fixed IP. Each of these
            // hides the reconnect panel and shows the connection type group. For example, status 2
            // collapses the reconnect panel, shows the group and checks PPPoE.
            if (r_obj.status == 1)
            {
                gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Collapsed;
                _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
                _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Obtain_IP.IsChecked = true;
            }
            else if (r_obj.status == 2)
            {
                gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Collapsed;
                _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
                _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_PPPoE.IsChecked = true;
            }
            else if (r_obj.status == 3)
            {
                gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Collapsed;
                _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Visible;
                _child_InternetWizard.ch_PELRAVELRouter_InternetWizard_Connection_Type_Fixed_IP.IsChecked = true;
            }
            else if (r_obj.status == 0)
            {
                // Status 0 and any value not listed above have the same effect: the reconnect
                // panel is shown and the connection type group is hidden, so no type is checked.
                gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Visible;
                _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Collapsed;
            }
            else
            {
                gr_PELRAVELRouter_InternetWizard_Reconnect.Visibility = Visibility.Visible;
                _child_InternetWizard.gr_PELRAVELRouter_InternetWizard_Connection_Type.Visibility = Visibility.Collapsed;
            }
        }

        private void pt_PELRAVELRouter_GameLight_Block(GalreLio.default_result_obj r_setblock_obj)
        {
            // Block, unblock, ML set and port forwarding all pass the full 0 to 100 range with
            // false as the last argument.
            Set_loadingPercent(r_setblock_obj.countdown, 0, 100, false);
        }

        private void pt_PELRAVELRouter_GameLight_Unblock(GalreLio.default_result_obj r_setblock_obj)
        {
            Set_loadingPercent(r_setblock_obj.countdown, 0, 100, false);
        }

        private void pt_PELRAVELRouter_MainPage_Content_GameLight_SetML(GalreLio.default_result_obj set_ml_Obj)
        {
            Set_loadingPercent(set_ml_Obj.countdown, 0, 100, false);
        }

        private void pt_PELRAVELRouter_Progress_FirstHalf(GalreLio.default_result_obj result_Obj)
        {
            // The first-half handler uses 0 to 50 and the second-half handler uses 51 to 100.
            // Between them they cover 0 to 100 without overlapping.
            Set_loadingPercent(result_Obj.countdown, 0, 50, false);
        }

        private void pt_PELRAVELRouter_Progress_SecondHalf(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 51, 100, false);
        }

        private void pt_PELRAVELRouter_MainPage_Content_Advenced_WAN_Port_Forwarding_Set(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 0, 100, false);
        }

        #region >>> Menu Dialog <<<
        private void pt_PELRAVELRouter_MainPage_Content_LoginAuthentication_Access_SetParse(GalreLio.default_result_obj r_obj)
        {
            // The login authentication handlers in this region pass true as the last argument,
            // unlike the false used by the handlers above. The range is otherwise the same 0 to
            // 100.
            Set_loadingPercent(r_obj.countdown, 0, 100, true);
        }

        private void pt_PELRAVELRouter_MainPage_Content_LoginAuthentication_Access_SetOn(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 0, 100, true);
        }

        private void pt_PELRAVELRouter_MainPage_Content_LoginAuthentication_Access_SetOff(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 0, 100, true);
        }

        private void pt_PELRAVELRouter_MainPage_Content_LoginAuthentication_Access_UnBlockSSHSet(GalreLio.default_result_obj r_obj)
        {
            Set_loadingPercent(r_obj.countdown, 0, 100, true);
        }

        //Parental Control
        //Parental Control
        #endregion // >>> Menu Dialog <<<
    }
}
