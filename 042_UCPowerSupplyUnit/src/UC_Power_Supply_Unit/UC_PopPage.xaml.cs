/*
 * Pop-up panel that hides itself when closed and picks its port-information layout from the shared
 * device model when loaded. Closing collapses the hosting Grid and then asks the main UI to hide
 * its pop-up mask, so the overlay and the mask go away together.
 */
using System.Windows;
using System.Windows.Controls;

namespace UC_Power_Supply_Unit
{
    /// <summary>
    /// UC_PopPage.xaml 的互動邏輯
    /// </summary>
    public partial class UC_PopPage : UserControl
    {
        public UC_PopPage()
        {
            InitializeComponent();
        }

        private void bt_Pop_Close_Click(object sender, RoutedEventArgs e)
        {
            // If the parent is not a Grid, the cast gives null and nothing is collapsed, yet the
            // mask message below is still sent.
            Grid win = Parent as Grid;
            if (win != null)
            {
                win.Visibility = Visibility.Collapsed;
            }

            DataCenter.Transfer_ToUI("MainUI", DataCenter.CMD_Hide_PopWindow_Mask);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Model 4 selects "gr_PSUPortInfo_1600ts", 3 selects the 1300ts style, and 2 the 1600t
            // style. Any other value, such as 0 or 1, falls through to the plain "gr_PSUPortInfo"
            // style.
            if (DataCenter.deviceModel == 4)
            {
                this.gr_PortInfo.SetResourceReference(Grid.StyleProperty, "gr_PSUPortInfo_1600ts"); // for 1600W
            }
            else if (DataCenter.deviceModel == 3)
            {
                this.gr_PortInfo.SetResourceReference(Grid.StyleProperty, "gr_PSUPortInfo_1300ts");
            }
            else if (DataCenter.deviceModel == 2)
            {
                this.gr_PortInfo.SetResourceReference(Grid.StyleProperty, "gr_PSUPortInfo_1600t"); // for 1600W
            }
            else
            {
                this.gr_PortInfo.SetResourceReference(Grid.StyleProperty, "gr_PSUPortInfo");
            }
        }
    }
}
