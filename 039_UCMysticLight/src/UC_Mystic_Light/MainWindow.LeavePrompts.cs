/*
 * Shows or hides two confirmation dialogs, one for leaving the page and one for leaving sync with
 * other devices. Each method sets its dialog border's visibility and sends the matching show or
 * hide mask command to "MainUI" through DataCenter, so the dialog and the mask change together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Management;
using System.Windows.Interop;

namespace UC_Mystic_Light
{
    public partial class MainWindow : UserControl
    {
        // UI: show/hide dialog box, [Leave Settings] ?

        public void ShowPopWindow_LeavePage(bool show)
        {
            if (show)
            {
                Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                // Returning here keeps the hide block below from running right after the show.
                return;
            }
            {
                // This block runs only when show is false. Collapsed also removes the border from
                // layout.
                Border_PopWindow_CheckifLeavePage.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }

        // UI: show/hide dialog box, [Leave Sync with other devices] ?

        public void ShowPopWindow_LeaveAllSync(bool show)
        {
            if (show)
            {
                Border_PopWindow_CheckifLeaveAllSync.Visibility = Visibility.Visible;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Show_PopWindow_Mask);
                return;
            }
            {
                Border_PopWindow_CheckifLeaveAllSync.Visibility = Visibility.Collapsed;
                DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
            }
        }
    }
}
