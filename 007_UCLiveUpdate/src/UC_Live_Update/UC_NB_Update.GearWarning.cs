/*
 * Handles the gear-device warning panel's buttons. Cancel clears IsGearDevice and hides the panel
 * and the main UI's pop-up mask. Update queues the same hiding, then starts
 * ExecuteFinalInstallation.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Windows.Media.Animation;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Windows.Storage;
using Windows.Foundation;
using System.Windows.Controls;
using System.Security.Permissions;
using System.Net.NetworkInformation;
using System.Windows;


namespace UC_Live_Update
{
    /// <summary>
    /// UC_NB_Update.xaml 的交互逻辑
    /// </summary>
    public partial class UC_NB_Update : UserControl
    {
        private void btn_Grid_GearWarning_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the flag first means a still-queued Update callback will skip hiding.
            IsGearDevice = false;
            Grid_GearWarning.Visibility = Visibility.Collapsed;
            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void btn_Grid_GearWarning_Update_Click(object sender, RoutedEventArgs e)
        {
            // The callback runs at Background priority after this handler returns, so IsGearDevice
            // is read then, not now.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                    if (IsGearDevice)
                    {
                        Grid_GearWarning.Visibility = Visibility.Collapsed;
                        DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
                    }
                }));

            // Runs whatever the flag's value.
            ExecuteFinalInstallation();
        }

    }
}
