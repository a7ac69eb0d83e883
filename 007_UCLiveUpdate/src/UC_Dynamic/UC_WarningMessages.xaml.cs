/*
 * Warning overlay that re-applies language and layout each time it becomes visible and hides
 * itself when either button is pressed. Install also records the user's agreement to reboot.
 */
using System.Windows;
using System.Windows.Controls;
using NB_Support;
using static Define_States;




namespace UC_Dynamic
{
    /// <summary>
    /// Interaction logic for UC_WarningMessages.xaml
    /// </summary>
    public partial class UC_WarningMessages : UserControl
    {
        public UC_WarningMessages()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on every show, not only the first, so a language or platform change made while
            // the control was hidden takes effect.
            if (IsInitialized == true &&
                IsVisible == true)
            {
                // A positive DisplayLCID selects that language; zero or below falls back to the
                // current UI language.
                if (DataCenter.PlatformInfo.DisplayLCID > 0)
                    NB_Support.Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
                else
                    NB_Support.Localization.ChangeToCurrentUILanguage(this);

                // Client and Retailer platforms get different layout calls, with Retailer passing
                // true. Any other platform keeps its current layout.
                if (DataCenter.PlatformInfo.UI_Platform == ApplicationInfo.Application_Platform.Client)
                    NB_Support.Layout.ChangeToSelectedLayout(this);
                else if (DataCenter.PlatformInfo.UI_Platform == ApplicationInfo.Application_Platform.Retailer)
                {
                    NB_Support.Layout.ChangeToSelectedLayout(this, true);
                }
            }
        }
        /// <summary>
        /// Only Btn_Install_Click changes this, setting it to true. Cancel leaves it as it was, so
        /// a reused control still reports an earlier agreement.
        /// </summary>
        public bool AgreeToReboot = false;
        private void Btn_Install_Click(object sender, RoutedEventArgs e)
        {
            AgreeToReboot = true;
            this.Visibility = Visibility.Collapsed;
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }


    }
}
