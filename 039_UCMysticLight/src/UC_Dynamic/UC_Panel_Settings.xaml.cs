/*
 * Backs a settings panel whose check boxes mirror the string values SW_KEEP, LED_PowerSaveMode and
 * VoiceMLSwitch under the LED registry key. initial reads those values into the boxes and adjusts
 * layout and visibility. Only then does it set bInit, so the Checked and Unchecked handlers that
 * write back to the registry ignore the changes initial itself makes. Each handler disables its
 * box, writes and logs the new value, and re-enables the box on the UI thread after a short delay.
 */
using CS_SYSTEM_TOOLKIT_NET_API;
using System.Windows;
using System.Windows.Controls;

namespace UC_Dynamic
{
    /// <summary>
    /// UC_Panel_Settings.xaml 的互動邏輯
    /// </summary>
    public partial class UC_Panel_Settings : UserControl
    {
        /// <summary>
        /// Stays false until initial finishes. Handlers that check it return early, so loading
        /// stored values into the boxes does not write them back.
        /// </summary>
        private bool bInit;
        
        public UC_Panel_Settings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// bInit stays true after the first call, so on a later call any box whose value changes
        /// also fires its handler and rewrites the registry.
        /// </summary>
        public void initial()
        {
            CheckBox_KeepSwitch.IsChecked = MainData.GetRegKey("LED", "SW_KEEP") == "1";
            MainData.LogMessage.WriteErrLog("Get Reg SW_KEEP: " + (CheckBox_KeepSwitch.IsChecked.Equals(true) ? "1" : "0"));
            CheckBox_VoiceSwitch.IsChecked = MainData.GetRegKey("LED", "VoiceMLSwitch") == "True";
            MainData.LogMessage.WriteErrLog("Get Reg VoiceMLSwitch: " + (CheckBox_VoiceSwitch.IsChecked.Equals(true) ? "True" : "False"));

            string sTemp;
            sTemp = MainData.GetRegKey("LED", "LED_PowerSaveMode");
            // "Disabled" hides the power-save option entirely, moves the voice label and canvas to
            // fixed margins, and leaves the box unchanged. Any other value checks the box only
            // when it is "1".
            if (sTemp == "Disabled")
            {
                canPowerSaveMode.Visibility = Visibility.Hidden;
                lblVoice.Margin = new Thickness(1419, 471, 0, 0);
                canVoice.Margin = new Thickness(1419, 545, 0, 0);
            }
            else
            {
                CheckBox_PowerSaveModeSwitch.IsChecked = sTemp == "1";
            }
            MainData.LogMessage.WriteErrLog("Get Reg LED_PowerSaveMode: " + sTemp);
            
            // The voice command canvas is shown only when the main window's bDQA_Mode flag is
            // true.
            if (MainData.main_window.bDQA_Mode == true)
                canVoiceCMD.Visibility = Visibility.Visible;
            else
                canVoiceCMD.Visibility = Visibility.Hidden;

            // The power-save box is usable only while SW_KEEP is checked; the SW_KEEP handlers
            // keep this rule in step afterwards.
            if (CheckBox_KeepSwitch.IsChecked.Equals(false))
            {
                CheckBox_PowerSaveModeSwitch.IsEnabled = false;
            }
            else
            {
                CheckBox_PowerSaveModeSwitch.IsEnabled = true;
            }

            bInit = true;

        }

        private void CheckBox_KeepSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit) return;

            // The box is disabled during the write and re-enabled about 50 ms later from a pool
            // task via the dispatcher, which blocks rapid repeat clicks.
            CheckBox_KeepSwitch.IsEnabled = false;
            CheckBox_PowerSaveModeSwitch.IsEnabled = true;

            MainData.SetRegKey("LED", "SW_KEEP", "1", Microsoft.Win32.RegistryValueKind.String);
            MainData.LogMessage.WriteErrLog("Set Reg SW_KEEP: 1");
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                System.Threading.Thread.Sleep(50);
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    CheckBox_KeepSwitch.IsEnabled = true;
                }));
            });
        }

        private void CheckBox_KeepSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit) return;

            CheckBox_KeepSwitch.IsEnabled = false;
            // Unchecking SW_KEEP also disables the power-save box, matching the rule in initial;
            // the stored power-save value is left as it was.
            CheckBox_PowerSaveModeSwitch.IsEnabled = false;

            MainData.SetRegKey("LED", "SW_KEEP", "0", Microsoft.Win32.RegistryValueKind.String);
            MainData.LogMessage.WriteErrLog("Set Reg SW_KEEP: 0");
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                System.Threading.Thread.Sleep(50);
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    CheckBox_KeepSwitch.IsEnabled = true;
                }));
            });
        }

        private void CheckBox_PowerSaveModeSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit) return;

            CheckBox_PowerSaveModeSwitch.IsEnabled = false;
            MainData.SetRegKey("LED", "LED_PowerSaveMode", "1", Microsoft.Win32.RegistryValueKind.String);
            MainData.LogMessage.WriteErrLog("Set Reg LED_PowerSaveMode: 1");
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                System.Threading.Thread.Sleep(50);
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    CheckBox_PowerSaveModeSwitch.IsEnabled = true;
                }));
            });
        }

        private void CheckBox_PowerSaveModeSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!bInit) return;

            CheckBox_PowerSaveModeSwitch.IsEnabled = false;
            MainData.SetRegKey("LED", "LED_PowerSaveMode", "0", Microsoft.Win32.RegistryValueKind.String);
            MainData.LogMessage.WriteErrLog("Set Reg LED_PowerSaveMode: 0");
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                System.Threading.Thread.Sleep(50);
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    CheckBox_PowerSaveModeSwitch.IsEnabled = true;
                }));
            });
        }

        private void CheckBox_VoiceSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (!bInit) return;

            CheckBox_VoiceSwitch.IsEnabled = false;
            MainData.SetRegKey("LED", "VoiceMLSwitch", "True", Microsoft.Win32.RegistryValueKind.String);
            MainData.LogMessage.WriteErrLog("Set Reg VoiceMLSwitch: True");
            // Also sets the voice icon in the main window's SettingZone; the Unchecked handler
            // clears it.
            MainData.main_window.SettingZone.icon_Voice.IsChecked = true;
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                // Voice toggles hold the box disabled for 100 ms rather than 50 ms.
                System.Threading.Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    CheckBox_VoiceSwitch.IsEnabled = true;
                }));
            });
        }

        /// <summary>
        /// This handler has no bInit check, so it also runs while initial is loading values
        /// whenever that load clears a checked box, writing "False" and clearing the icon.
        /// </summary>
        private void CheckBox_VoiceSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox_VoiceSwitch.IsEnabled = false;
            MainData.SetRegKey("LED", "VoiceMLSwitch", "False", Microsoft.Win32.RegistryValueKind.String);
            MainData.LogMessage.WriteErrLog("Set Reg VoiceMLSwitch: False");
            MainData.main_window.SettingZone.icon_Voice.IsChecked = false;
            System.Threading.Tasks.Task.Factory.StartNew(() => {
                System.Threading.Thread.Sleep(100);
                Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    CheckBox_VoiceSwitch.IsEnabled = true;
                }));
            });
        }

        private void Button_VoiceInfo_Click(object sender, RoutedEventArgs e)
        {
            canVoiceInfo.Visibility = Visibility.Visible;
        }

        private void Button_VoiceInfo_Close_Click(object sender, RoutedEventArgs e)
        {
            canVoiceInfo.Visibility = Visibility.Hidden;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            VoiceCMDDescript1.Text = this.TryFindResource("StringSettingVoiceCMDDescript1") as string;
            // A resource whose value is "*" is shown as empty text.
            if (VoiceCMDDescript1.Text.Equals("*"))
                VoiceCMDDescript1.Text = string.Empty;
        }
    }
}
