/*
 * Shows two LED options stored in the registry under "LED" as check boxes, and writes each change
 * back. initial() loads SW_KEEP and LED_PowerSaveMode into the boxes and only then sets bInit.
 * Until bInit is set, the four Checked/Unchecked handlers return at once. After that, each handler
 * writes "1" or "0" to its key and logs the change. It also disables its own box and re-enables it
 * about 50 ms later on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Threading.Tasks;
using System.Threading;

namespace UC_Mystic_Light
{
    /// <summary>
    /// UC_Panel_Settings.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Settings : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Stays false until initial() finishes, so the handlers below ignore events raised while
        /// the boxes are being loaded.
        /// </summary>
        private bool bInit = false;

        public UC_Panel_Settings()
        {
            InitializeComponent();
        }

        public void initial()
        {
            string sValue = "";

            sValue = MainData.GetRegKey("LED", "SW_KEEP");
            // Any stored value other than "1" leaves the box unchecked.
            CheckBox_KeepSwitch.IsChecked = (sValue == "1");
            MainData.LogMessage.WriteErrLog("Get Reg SW_KEEP: " + (CheckBox_KeepSwitch.IsChecked == true ? "1" : "0"));

            sValue = MainData.GetRegKey("LED", "LED_PowerSaveMode");

            // The value "Disabled" hides the whole power-save area instead of setting the box,
            // which keeps its XAML default state.
            if (sValue == "Disabled")
            {
                this.canPowerSaveMode.Visibility = Visibility.Collapsed;
            }
            else
            {
                CheckBox_PowerSaveModeSwitch.IsChecked = (sValue == "1");
            }
            MainData.LogMessage.WriteErrLog("Get Reg LED_PowerSaveMode: " + sValue);

            // The power-save box can only be changed while SW_KEEP is checked, matching what the
            // keep handlers do on later toggles.
            if (CheckBox_KeepSwitch.IsChecked == false)
            { 
                CheckBox_PowerSaveModeSwitch.IsEnabled = false;
            }
            else
            { 
                CheckBox_PowerSaveModeSwitch.IsEnabled = true;
            }
            // Set last because the IsChecked assignments above can raise Checked/Unchecked, and
            // those events must not write the values straight back to the registry.
            bInit = true;
        }
        private void CheckBox_KeepSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
            {
                return;
            }
            // Disabling the box blocks another toggle until the background task below re-enables
            // it after about 50 ms. The re-enable goes through the dispatcher because WPF controls
            // may only be changed on the UI thread.
            CheckBox_KeepSwitch.IsEnabled = false;
            CheckBox_PowerSaveModeSwitch.IsEnabled = true;
            MainData.SetRegKey("LED", "SW_KEEP", "1");
            MainData.LogMessage.WriteErrLog("Set Reg SW_KEEP: 1");

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(50);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CheckBox_KeepSwitch.IsEnabled = true;
                }));
            });
        }

        private void CheckBox_KeepSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
            {
                return;
            }
            // The message only appears when the main window's enable switch is both visible and
            // checked. SW_KEEP is cleared in every case.
            if ((MainData.main_window.CheckBox_EnableSwitch.Visibility == Visibility.Visible))
            {
                if (MainData.main_window.CheckBox_EnableSwitch.IsChecked == true)
                {
                    MainData.main_window.Show_Message_Style_1(2);
                }
            }
            CheckBox_KeepSwitch.IsEnabled = false;
            // Turning keep off locks the power-save box but leaves the stored LED_PowerSaveMode
            // value as it is.
            CheckBox_PowerSaveModeSwitch.IsEnabled = false;
            MainData.SetRegKey("LED", "SW_KEEP", "0");
            MainData.LogMessage.WriteErrLog("Set Reg SW_KEEP: 0");

            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(50);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CheckBox_KeepSwitch.IsEnabled = true;
                }));
            });
        }
        private void CheckBox_PowerSaveModeSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
            {
                return;
            }
            // Same disable, write, log and delayed re-enable sequence as the keep handlers,
            // applied to LED_PowerSaveMode.
            CheckBox_PowerSaveModeSwitch.IsEnabled = false;
            MainData.SetRegKey("LED", "LED_PowerSaveMode", "1");
            MainData.LogMessage.WriteErrLog("Set Reg LED_PowerSaveMode: 1");
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(50);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CheckBox_PowerSaveModeSwitch.IsEnabled = true;
                }));
            });
        }

        private void CheckBox_PowerSaveModeSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit)
            {
                return;
            }
            // Mirrors the Checked handler, writing "0" instead of "1".
            CheckBox_PowerSaveModeSwitch.IsEnabled = false;
            MainData.SetRegKey("LED", "LED_PowerSaveMode", "0");

            MainData.LogMessage.WriteErrLog("Set Reg LED_PowerSaveMode: 0");
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(50);
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CheckBox_PowerSaveModeSwitch.IsEnabled = true;
                }));
            });
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
