/*
 * Builds a banner control whose look and buttons depend on the platform setting and on whether the
 * user is logged in. The constructor picks the background and hides or shows the join button. The
 * find-out handler chooses a landing page by display language, asks the shared API for a
 * quick-login address, and opens the result. The join handler tells the main UI to show a mask,
 * then swaps a new welcome control into the login container.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Banner.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Banner : UserControl
    {
        /// <summary>
        /// IsLogin is read only here, so the join button's visibility is fixed when the banner is
        /// built and does not follow later login changes.
        /// </summary>
        public UC_Banner(bool IsLogin)
        {
            InitializeComponent();
            // Only a platform value of exactly 8 gets the image background; every other value
            // collapses border_bg and keeps the default look.
            if (DataCenter.PlatformInfo.UI_Platform == 8)
            {
                border_bg.Visibility = System.Windows.Visibility.Visible;
                ImageBrush tempBrush = new ImageBrush();
                Image tempImg = new Image();
                // The pack URI loads the PNG as a resource from a separate assembly, so that
                // assembly must be referenced and must hold the image at this path, or the
                // BitmapImage constructor throws.
                tempImg.Source = new BitmapImage(new Uri(@"pack://application:,,,/UC_My Device;Component/Images/DarkMode/img_membership_banner_NORDEVEX.png"));
                tempBrush.ImageSource = tempImg.Source;
                grid_bg.Background = tempBrush; 
            }
            else
            {
                border_bg.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Logged-in users have nothing to join, so the checkbox is collapsed and takes no
            // layout space; otherwise it is shown.
            if (IsLogin == true)
            {
                ckb_JoinNow.Visibility = Visibility.Collapsed;
            }
            else
            {
                ckb_JoinNow.Visibility = Visibility.Visible;
            }

        }

        private void Ckb_Findout_Checked(object sender, RoutedEventArgs e)
        {
            ixleRex.C_Log.Print("Find Out click");
            // Any failure in building or opening the address is swallowed by the empty catch, so a
            // click can do nothing without any message to the user.
            try
            {
                String tmpurl = "";
                // Each known display LCID sets only the utm_content tag of the same landing
                // address, for example 1028 gives TC and 2052 gives CN.
                switch (DataCenter.PlatformInfo.DisplayLCID)
                {
                    case 1033:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=EN";
                        break;
                    case 1028:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=TC";
                        break;
                    case 2052:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=CN";
                        break;
                    case 1041:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=JP";
                        break;
                    case 1031:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=DE";
                        break;
                    case 1036:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=FR";
                        break;
                    case 1055:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=TR";
                        break;
                    case 1040:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=IT";
                        break;
                    case 1045:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=PL";
                        break;
                    case 3082:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=ES";
                        break;
                    case 1042:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=KR";
                        break;
                    case 1049:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=RU";
                        break;
                    case 2070:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=PT";
                        break;
                    // Any LCID not listed, including zero, falls back to the EN address.
                    default:
                        tmpurl = "https://www.vendor.example/Landing/exclusive-membership-offers?utm_source=app-center&utm_medium=banner&utm_campaign=membership_offers&utm_content=EN";
                        break;
                }
                string setResult = "";
                // The API gets the landing address plus a source tag; a non-empty reply is opened
                // in place of that address.
                setResult = DataCenter._api.getUserTokenQuickLogin(tmpurl, "MyDevice_Banner");
                if (string.IsNullOrEmpty(setResult))
                {
                    // Process.Start on a bare address passes it to the shell, which normally opens
                    // it in the default browser.
                    System.Diagnostics.Process.Start(tmpurl);
                }
                else
                {
                    System.Diagnostics.Process.Start(setResult);
                }
            }
            catch { }
        }

        private void Ckb_JoinNow_Checked(object sender, RoutedEventArgs e)
        {
            // The mask command goes to the main UI first, so the overlay is already up when the
            // welcome control replaces the current content.
            DataCenter.Transfer_ToUI.Invoke("MainUI",DataCenter.CMD_Show_PopWindow_Mask);
            // A new UC_Welcome is made on every click and stored in DataCenter._Welcome, replacing
            // any earlier reference.
            DataCenter._Welcome = new UC_Welcome();
            Class_Login._Container.ReplaceUC(DataCenter._Welcome);
        }
    }
}
