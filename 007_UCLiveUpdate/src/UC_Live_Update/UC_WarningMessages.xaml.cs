/*
 * A confirmation control with Install and Cancel buttons that shows one of two text panels, a BIOS
 * variant or a normal one. For the BIOS variant it enables Install only while the machine runs on
 * AC power, and it follows system power-mode changes to keep that button current. Both buttons
 * hide the control and drop that subscription, and Install also sets AgreeToReboot to true for
 * callers to read afterwards. Like the BIOS warning, it localizes and restyles itself each time it
 * becomes visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using NB_Support;
using Localization = NB_Support.Localization;

namespace UC_Live_Update
{
    /// <summary>
    /// Interaction logic for UC_WarningMessages.xaml
    /// </summary>
    public partial class UC_WarningMessages : UserControl
    {
        /// <summary>
        /// Only the Install button sets this to true, and nothing in this control resets it to
        /// false.
        /// </summary>
        public bool AgreeToReboot = false;
        /// <summary>
        /// Callers pick the panel before showing the control. Passing true shows the BIOS text and
        /// ties Install to mains power, while false shows the normal text and leaves Install's
        /// enabled state unchanged.
        /// </summary>
        public void showTextForBIOS(bool showWarningForBIOS)
        {
            if (showWarningForBIOS)
            {
                Sp_Text_BIOS.Visibility = Visibility.Visible;
                Sp_Text_Normal.Visibility = Visibility.Collapsed;

                // Install is only allowed on AC power; follow power changes while shown
                if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus
                    == System.Windows.Forms.PowerLineStatus.Online)
                {
                    this.btn_Install.IsEnabled = true;
                }
                else
                {
                    this.btn_Install.IsEnabled = false;
                }

                // SystemEvents is static, so this subscription holds a reference to the control
                // until one of the buttons removes it.
                Microsoft.Win32.SystemEvents.PowerModeChanged += 
                    new Microsoft.Win32.PowerModeChangedEventHandler(
                        this.LiveUpdate_SystemEvents_PowerModeChanged);
            }
            else
            {
                Sp_Text_Normal.Visibility = Visibility.Visible;
                Sp_Text_BIOS.Visibility = Visibility.Collapsed;
            }
        }

        private void LiveUpdate_SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            Helpers.Log(string.Format("SystemEvents_PowerModeChanged : {0}", e.Mode));

            // The power event can arrive off the UI thread, and WPF controls may only be changed
            // on their dispatcher thread, so the check is queued there. It rereads the power line
            // status instead of using e.Mode, because a mode of Resume, Suspend or StatusChange
            // does not say whether AC is connected.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (System.Windows.Forms.SystemInformation.PowerStatus.PowerLineStatus
                    == System.Windows.Forms.PowerLineStatus.Online)
                {
                    this.btn_Install.IsEnabled = true;
                }
                else
                {
                    this.btn_Install.IsEnabled = false;
                }
            }));
        }

        public UC_WarningMessages()
        {
            InitializeComponent();
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
            try
            {
                // Removing with a fresh delegate works because delegates for the same instance
                // method on the same object compare equal, so the earlier subscription is matched.
                Microsoft.Win32.SystemEvents.PowerModeChanged -= 
                    new Microsoft.Win32.PowerModeChangedEventHandler(
                        this.LiveUpdate_SystemEvents_PowerModeChanged);
            }
            catch (Exception)
            {
            }
        }

        private void Btn_Install_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before the control collapses, so code that reacts to the control
            // hiding can already read true.
            AgreeToReboot = true;
            this.Visibility = Visibility.Collapsed;
            try
            {
                Microsoft.Win32.SystemEvents.PowerModeChanged -=
                     new Microsoft.Win32.PowerModeChangedEventHandler(
                         this.LiveUpdate_SystemEvents_PowerModeChanged);
            }
            catch (Exception)
            {
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsInitialized && this.IsVisible)
            {
                // The same rule applies here: an LCID above zero is used directly, and otherwise
                // the current UI language is used.
                if (DataCenter.PlatformInfo.DisplayLCID > 0)
                {
                    Localization.ChangeToSelectedLanguage(this, DataCenter.PlatformInfo.DisplayLCID);
                }
                else
                {
                    Localization.ChangeToCurrentUILanguage(this);
                }

                // PF_Camaro and PF_Pachi are not listed here, unlike in the BIOS warning. As a
                // result PF_Camaro falls to the default Light layout in this control but gets Dark
                // there, while PF_Pachi is Light in both.
                switch (DataCenter.PlatformInfo.UI_Platform)
                {

                    case (int)CommonAPI.UI_PLATFORM.PF_Candy:
                    case (int)CommonAPI.UI_PLATFORM.PF_Bee3:
                    case (int)CommonAPI.UI_PLATFORM.PF_Omen:
                        NB_Support.Layout.ChangeToSelectedLayout(this, "Dark");
                        break;

                    case (int)CommonAPI.UI_PLATFORM.PF_Pavilion:
                    case (int)CommonAPI.UI_PLATFORM.PF_Envy:
                    case (int)CommonAPI.UI_PLATFORM.PF_Blackbird:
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
    }
}
