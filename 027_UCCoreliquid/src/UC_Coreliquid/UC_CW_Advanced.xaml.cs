/*
 * Opens the full fan-control settings of the cooling wizard when the button is clicked.
 * Button_Click reports "ShowFull" to the cooling wizard module, picks the U-series window (iDevice
 * 1) or the other-series window by MainData.iDevice, and creates it only when DataCenter has none
 * cached. It then adds that window to the wizard's settings grid and shows the grid in place of
 * the main canvas.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Resources;

namespace UC_Coreliquid
{
    public partial class UC_CW_Advanced : UserControl
    {
        public UC_CW_Advanced()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {


        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToModule("Cooling Wizard", "ShowFull", DataCenter.ComponentName);

            if (MainData.iDevice == 1)
            {
                // The window is built once and kept in DataCenter, so later clicks reuse the same
                // instance and its state.
                if (DataCenter.cw_main_window == null)
                {
                    DataCenter.cw_main_window = new CW_MainWindow();
                }

                DataCenter._CoolingWizard_Corequid.Grid_CW_FanControl_Setting.Children.Add(DataCenter.cw_main_window);
            }
            else
            {
                if (DataCenter.cw_main_window_s == null)
                {
                    DataCenter.cw_main_window_s = new CW_MainWindow_S();
                }

                DataCenter._CoolingWizard_Corequid.Grid_CW_FanControl_Setting.Children.Add(DataCenter.cw_main_window_s);
            }

            DataCenter._CoolingWizard_Corequid.Grid_CW_FanControl_Setting.Visibility = Visibility.Visible;
            // Collapsing the main canvas leaves the settings grid as the only visible content of
            // the wizard page.
            DataCenter._CoolingWizard_Corequid.Canvas_Main.Visibility = Visibility.Collapsed;
        }
    }
}
