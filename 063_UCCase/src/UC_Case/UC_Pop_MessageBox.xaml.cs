/*
 * Code-behind for a shared message box that holds several dialog grids: network check, firmware
 * update and unsaved fan settings. Each handler collapses its own grid and hides the host that
 * shows the box. The main window hosts the first two dialogs, and the fan setting view of
 * main_window_CW hosts the save dialog. The firmware Yes button also opens an advanced update page
 * through a protocol URI, and Discard rebuilds the fan UI from the synced profile and notifies the
 * Cooling Wizard module.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Windows.System;


namespace UC_Case
{
    /// <summary>
    /// UC_Pop_MessageBox.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Pop_MessageBox : UserControl
    {
        public UC_Pop_MessageBox()
        {
            InitializeComponent();
        }

        private void Bt_CheckNetwork_OK_Click(object sender, RoutedEventArgs e)
        {
            gr_CheckNetwork.Visibility = Visibility.Collapsed;
            MainData.main_window.gr_MessageBox.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void Bt_FWUpdate_Cancel_Click(object sender, RoutedEventArgs e)
        {
            gr_FWUpdate.Visibility = Visibility.Collapsed;
            MainData.main_window.gr_MessageBox.Visibility = Visibility.Hidden;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);

        }

        private async void Goto_Liveupdate_advanced()
        {
            // Builds the URI by appending ":update_advanced" to the protocol path, so the handler
            // registered for that protocol opens the page.
            await Launcher.LaunchUriAsync(new Uri(DataCenter.pelravel_modern_protocol_path + ":update_advanced"));
        }


        private void Bt_FWUpdate_Yes_Click(object sender, RoutedEventArgs e)
        {
            gr_FWUpdate.Visibility = Visibility.Collapsed;
            // Unlike Cancel, this leaves the visibility of gr_MessageBox as it is before
            // launching.
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            Goto_Liveupdate_advanced();
        }

        private void Bt_SaveSetting_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Both save-setting handlers do nothing while main_window_CW is null, so the dialog
            // stays open in that case.
            if (MainData.main_window_CW != null)
            {
                gr_SaveSetting.Visibility = Visibility.Collapsed;
                MainData.main_window_CW._UC_FanSetting.gr_Pop_MessageBox.Visibility = Visibility.Collapsed;

            }
        }

        private void Bt_SaveSetting_Discard_Click(object sender, RoutedEventArgs e)
        {
            if (MainData.main_window_CW != null)
            {
                gr_SaveSetting.Visibility = Visibility.Collapsed;
                MainData.main_window_CW._UC_FanSetting.gr_Pop_MessageBox.Visibility = Visibility.Collapsed;

                // Closes the pop-up settings canvas and reloads the UI from the synced profile,
                // which drops the unsaved edits.
                MainData.main_window_CW.cv_Case_CW_PopSetting.Visibility = Visibility.Collapsed;
                MainData.main_window_CW.UpdateUISyncProfile();
                MainData.main_window_CW._UC_FanSetting.Bt_Case_FanSettint_SyncCWOption();

                // Tells the module to close its full view, then sends this component's name with
                // ";0" as the not-saved alert status.
                DataCenter.Transfer_ToModule("Cooling Wizard", "CloseFull", DataCenter.ComponentName);
                DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", DataCenter.ComponentName + ";0");
            }
        }
    }
}
