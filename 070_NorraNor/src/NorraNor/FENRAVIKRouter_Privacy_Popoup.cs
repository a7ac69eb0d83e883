/*
 * A privacy-consent popup that decides whether a pending mode or smart-priority save goes ahead.
 * Its link buttons open external terms pages with the Windows launcher. Each answer button hides
 * the consent grid and tells the main UI to drop the popup mask. Disagree clears every dashboard
 * mode on the main window and switches its backgrounds to the "no" look. Generic Agree resumes
 * loading only when the main window has a selected mode. The smart-priority Agree always resumes
 * the smart-priority save. The popup reads and changes state owned by the main window, including
 * the selected mode index and the dashboard child.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Windows.Foundation;
using Windows.UI.Core;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRouter_Privacy_Popoup.xaml 的互動邏輯
    /// </summary>
    public partial class FENRAVIKRouter_Privacy_Popoup : UserControl
    {
        /// <summary>
        /// The enum follows declaration order, so None is 0. Only None is used, to test whether the
        /// main window's selected mode index is unset.
        /// </summary>
        private enum ModeIndex
        {
            None,
            AI,
            Gaming,
            Streaming,
            WFH,
            QoS,
        }
        public NorraNor_MainWindow MainWindow;
        public FENRAVIKRouter_Privacy_Popoup(NorraNor_MainWindow _MainWindow)
        {
            MainWindow = _MainWindow;
            InitializeComponent();
        }

        private async void bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Link_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The sender button's name selects the page to open, and any other name does
                // nothing. Exceptions from launching are caught and ignored, so a failed launch
                // leaves the popup unchanged.
                switch (((Button)sender).Name)
                {
                   case "bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Link_GTBoosterTermsofUse":
                       await Windows.System.Launcher.LaunchUriAsync(new Uri("https://www.gtbooster.com/legal/terms"));
                       break;
                    case "bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Link_GTBoosterArkEngineTerms":
                        await Windows.System.Launcher.LaunchUriAsync(new Uri("https://www.gtbooster.com/legal/terms-ark-engine"));
                        break;  
                   case "bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Link_GTBoosterPrivacyPolicy":
                        await Windows.System.Launcher.LaunchUriAsync(new Uri("https://www.gtbooster.com/legal/privacy"));
                        break;
                }
            }
            catch
            {

            }
        }

        private void bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Disagree_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Hidden;
            // This undoes the mask that was shown when the popup opened.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            // All five mode checkboxes are unchecked and three backgrounds are swapped to their
            // "_no" resources, so declining leaves no mode selected, in both state and look.
            MainWindow._child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_ai.IsChecked = false;
            MainWindow._child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_gaming.IsChecked = false;
            MainWindow._child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_streaming.IsChecked = false;
            MainWindow._child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_WFH.IsChecked = false;
            MainWindow._child_Dashboard.ch_PELRAVELRouter_MainPage_Dashboard_Mode_QoS.IsChecked = false;
            MainWindow._child_Dashboard.gr_PELRAVELRouter_MainPage_Content_Dashboard_Mode_bg.Background = (LinearGradientBrush)FindResource("gr_PELRAVELRouter_MainPage_Dashboard_Mode_bg_no");
            MainWindow._child_Dashboard.br_PELRAVELRouter_MainPage_Content_Dashboard_Mode_mask.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_ModeMask_no");
            MainWindow._child_Dashboard.br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2.Background = (ImageBrush)FindResource("br_PELRAVELRouter_MainPage_Dashboard_Mode_bg2_no");
        }

        private void bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Agree_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            // If the selected index is 0 (None), agreeing only closes the popup and no query is
            // issued.
            if (MainWindow.seleted_Mode_index != (int)ModeIndex.None)
                MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Agree_Click");
        }

        private void bt_PELRAVELRouter_MainPage_Content_Privacy_Consent_Agree_ForAIQos_Click(object sender, RoutedEventArgs e)
        {
            gr_PELRAVELRouter_MainPage_Content_Privacy_Consent.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            // This key is the one the smart-priority Save button sends when consent already
            // exists, so agreeing here finishes the save that the consent prompt interrupted.
            MainWindow.API_Query_Loading("bt_PELRAVELRouter_MainPage_Content_Advenced_QoS_AIQoS_Save");
        }

        private void sv_privacy_popup_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel event is handed to the main window's handler, so scrolling over the popup
            // is handled the same way as on the main view.
            MainWindow.SV_Main_PreviewMouseWheel(sender, e);
        }
    }
}
