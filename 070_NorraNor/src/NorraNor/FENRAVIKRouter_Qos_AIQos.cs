/*
 * The smart-priority QoS panel. Hovering the info button shows and hides an info grid. The on/off
 * radio buttons show and hide the mode grid. Cancel and Save each hand a string key to the main
 * window's API_Query_Loading. Save first checks the main window's bPrivacy flag. Without consent,
 * it opens the shared privacy popup in its smart-priority variant and shows the mask, and that
 * popup's Agree button then issues the same save key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_Qos_AIQos.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_Qos_AIQos : UserControl
    {
        public NorraNor_MainWindow MainWindow;
        public FENRAVIKRouter_Qos_AIQos(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Info_MouseEnter(object sender, MouseEventArgs e)
        {
            // The null checks guard against handlers running before the named element has been
            // connected.
            if(gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Info.Visibility = Visibility.Visible;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Info_MouseLeave(object sender, MouseEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Info != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Info.Visibility = Visibility.Hidden;
            }
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_On_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can be raised while InitializeComponent is still building the tree, before
            // this grid field is assigned. The null check keeps that early event from failing.
            if(gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode.Visibility = Visibility.Visible;
            }
        }

        private void Ch_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Off_Checked(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode != null)
            {
                gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Mode.Visibility = Visibility.Hidden;
            }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // The reload query is sent only when this panel, the main window's traditional QoS
            // grid and its bandwidth limiter child all exist. Otherwise the click does nothing.
            if(gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS != null && MainWindow.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && MainWindow._child_Qos_BandwidthLimiter != null)
            {
                MainWindow.API_Query_Loading("rb_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS");
             }
        }

        private void Bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Save_Click(object sender, RoutedEventArgs e)
        {
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS != null && MainWindow.gr_PELRAVELRouter_MainPage_Content_Advenced_QoS_TraditionalQoS != null && MainWindow._child_Qos_BandwidthLimiter != null)
            {
                // With no consent recorded, nothing is saved yet. The popup is opened, and its
                // smart-priority Agree button resumes the save.
                if (!MainWindow.bPrivacy)
                {
                    MainWindow._child_PrivacyPopoup.gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Visible;
                    DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                    // This hides the generic Agree and shows the smart-priority Agree; both sit in
                    // the same grid cell, so exactly one should be visible.
                    MainWindow._child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree.Visibility = Visibility.Hidden;
                    MainWindow._child_PrivacyPopoup.bt_PELRAVELRouter_MainPage_Content_AIQos_Consent_Agree_ForAIQos.Visibility = Visibility.Visible;
                }
                else
                    MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Save");
            }
        }
    }
}
