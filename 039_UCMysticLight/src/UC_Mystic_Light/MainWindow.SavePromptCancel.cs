/*
 * Handles Cancel on the per-key save prompt: clears every per-key modified flag, reverts the
 * chosen toggle button and profile to the current ones, and then sends a lock command to the main
 * UI.
 */
using Newtonsoft.Json;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using File = System.IO.File;
using Window = System.Windows.Window;
using System.Management;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        private void Button_PerKey_PopMessage_IsSaveValue_Cancel_Click(
           object sender, RoutedEventArgs e
       )
        {
            #region CS_DataCenter PerKey_MsgBox Reset

            // Cancel discards the pending per-key changes, so all seven modified flags go back to
            // false.
            DataCenter.bModified_PerKey_Exit = false;
            DataCenter.bModified_PerKey_Close = false;
            DataCenter.bModified_PerKey_OtherFeature = false;
            DataCenter.bModified_PerKey_AllSync = false;
            DataCenter.bModified_PerKey_Tbtn = false;
            DataCenter.bModified_PerKey_Profile = false;
            DataCenter.bModified_PerKey_Port = false;

            // IsStackBtn is true only while AllSync is being unchecked.
            IsStackBtn = true;
            AllSync.IsChecked = false;
            IsStackBtn = false;
            // The chosen toggle button and profile are reset to the current ones.
            ChosenTbtn = CurrentTbtn;
            PerKey_Profile_Chosen = CurrentProfileIndex;
            ShowPopWindow_LeavePage(false);

            #endregion

            #region Transfer To MainUI

            DataCenter.Transfer_ToUI(
                    "MainUI",
                    DataCenter.CMD_MysticLight_LockUI_ML);

            #endregion
        }
    }
}
