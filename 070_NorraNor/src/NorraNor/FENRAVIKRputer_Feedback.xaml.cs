/*
 * Runs a feedback panel. Each region button opens a support web page through the system's default
 * handler, and the info button shows a hint grid while the pointer is over it. The control keeps a
 * reference to the main window in a public field; the handlers share no other state.
 */
using System;
using Windows.System;
using System.Windows;
using System.Windows.Controls;

namespace NorraNor
{
    /// <summary>
    /// FENRAVIKRputer_Feedback.xaml 的交互逻辑
    /// </summary>
    public partial class FENRAVIKRputer_Feedback : UserControl
    {
        // 主窗口
        public NorraNor_MainWindow MainWindow;

        /// <summary>
        /// Takes the owning main window and keeps it in the public MainWindow field, so code
        /// holding this control can reach the window through it.
        /// </summary>
        public FENRAVIKRputer_Feedback(NorraNor_MainWindow _MainWindow)
        {
            MainWindow  = _MainWindow;

            // Builds the XAML element tree and connects the named elements and the handlers below;
            // until it returns, named fields such as the info grid are still null.
            InitializeComponent();
        }
        private void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Info_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The null check covers the handler running before the info grid exists; entering the
            // button makes the grid visible.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Info != null) { gr_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Info.Visibility = Visibility.Visible; }
        }
        private void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Info_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hidden, not Collapsed, keeps the grid's layout space reserved, so showing and hiding
            // it on hover does not shift the surrounding controls.
            if (gr_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Info != null) { gr_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Info.Visibility = Visibility.Hidden; }
        }
        /// <summary>
        /// Each region handler opens its page with Launcher.LaunchUriAsync; any exception from
        /// building the Uri or launching is caught and dropped, so a failed launch leaves the panel
        /// unchanged and shows no message.
        /// </summary>
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Global_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://register.vendor.example/")); } catch { } }
        /// <summary>
        /// The Canada and United States buttons open the same page.
        /// </summary>
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Canada_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://service.vendor-us.example/support/ts_form.aspx")); } catch { } }
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_UnitedStates_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://service.vendor-us.example/support/ts_form.aspx")); } catch { } }
        /// <summary>
        /// France, the United Kingdom, China, Hong Kong, Japan, Korea, Taiwan and the public button
        /// all open one shared page; Germany opens a page of its own.
        /// </summary>
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_France_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets")); } catch { } }
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Germany_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://de.vendor.example/page/formular")); } catch { } }
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_UnitedKingdom_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets")); } catch { } }
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_China_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets")); } catch { } }
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_HongKong_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets")); } catch { } }
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Japan_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets")); } catch { } }
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Korea_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets")); } catch { } }
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_Taiwan_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets")); } catch { } }
        private async void bt_PELRAVELRouter_MainPage_Content_Advenced_Feedback_PublicURL_Click(object sender, RoutedEventArgs e) { try { await Launcher.LaunchUriAsync(new Uri(@"https://account.vendor.example/services/tickets")); } catch { } }
    }
}
