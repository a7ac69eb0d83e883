/*
 * A dialog control that applies the configured language and a platform-specific layout whenever it
 * becomes visible. Its one button opens the Windows Update optional-updates page in Settings and
 * then hides the control. Language is applied at construction and again on every show, so a
 * language change made after construction still takes effect the next time the control appears.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using NB_Support;
using Localization = NB_Support.Localization;
using Windows.System;

namespace UC_Live_Update
{
    /// <summary>
    /// Interaction logic for UC_BIOSWarning.xaml
    /// </summary>
    public partial class UC_BIOSWarning : UserControl
    {
        public bool AgreeToReboot = false;

        public UC_BIOSWarning()
        {
            InitializeComponent();

            // A DisplayLCID above zero names an explicit language, and zero or below falls back to
            // the current Windows UI language.
            if (DataCenter.PlatformInfo.DisplayLCID > 0)
            {
                Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
            }
            else
            {
                Localization.ChangeToCurrentUILanguage(this);
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This runs only once initialization has finished, so the XAML elements exist before
            // they are relabelled and restyled.
            if (this.IsInitialized && this.IsVisible)
            {
                if (DataCenter.PlatformInfo.DisplayLCID > 0)
                {
                    Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
                }
                else
                {
                    Localization.ChangeToCurrentUILanguage(this);
                }

                // UI_Platform is compared as an int against the enum values, and any platform not
                // listed, including an unknown value, gets the Light layout through the default
                // branch.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {

                    case (int)CommonAPI.UI_PLATFORM.PF_Candy:
                    case (int)CommonAPI.UI_PLATFORM.PF_Bee3:
                    case (int)CommonAPI.UI_PLATFORM.PF_Omen:
                    case (int)CommonAPI.UI_PLATFORM.PF_Camaro:
                        NB_Support.Layout.ChangeToSelectedLayout(this, "Dark");
                        break;

                    case (int)CommonAPI.UI_PLATFORM.PF_Pavilion:
                    case (int)CommonAPI.UI_PLATFORM.PF_Envy:
                    case (int)CommonAPI.UI_PLATFORM.PF_Blackbird:
                    case (int)CommonAPI.UI_PLATFORM.PF_Pachi:
                        NB_Support.Layout.ChangeToSelectedLayout(this, "Light");
                        break;

                    case (int)CommonAPI.UI_PLATFORM.PF_NORDEVEX:
                        NB_Support.Layout.ChangeToSelectedLayout(this, "NORDEVEX");
                        break;

                    case (int)CommonAPI.UI_PLATFORM.PF_HiddenBee:
                        NB_Support.Layout.ChangeToSelectedLayout(this, "HighContrast");
                        break;

                    
                    case (int)CommonAPI.UI_PLATFORM.PF_MonsterHunter:
                        NB_Support.Layout.ChangeToSelectedLayout(this, "MonsterHunter");
                        break;

                    case (int)CommonAPI.UI_PLATFORM.PF_Stalker2:
                        NB_Support.Layout.ChangeToSelectedLayout(this, "Stalker2");
                        break;

                    default:
                        NB_Support.Layout.ChangeToSelectedLayout(this, "Light");
                        break;
                }
            }
        }

        /// <summary>
        /// The handler is async void because it is an event handler, and the await keeps the UI
        /// thread free while Settings launches.
        /// </summary>
        private async void Btn_BIOS_Click(object sender, RoutedEventArgs e)
        {
            // Open Windows Update optional-updates page
            Helpers.Log("[UC_BIOSWarning] Btn_BIOS_Click : launching ms-settings:windowsupdate-optionalupdates");
            // LaunchUriAsync returns false when Windows cannot open the URI, but the result is
            // only logged and the control collapses either way.
            bool success = await Windows.System.Launcher.LaunchUriAsync(
                new System.Uri("ms-settings:windowsupdate-optionalupdates"));
            Helpers.Log($"[UC_BIOSWarning] LaunchUriAsync result = {success}");

            // Close the warning once Windows Update has been launched
            this.Visibility = Visibility.Collapsed;
        }
    }
}
