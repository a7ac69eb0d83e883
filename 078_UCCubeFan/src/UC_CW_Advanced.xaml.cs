/*
 * Backs the cooling wizard's advanced panel. Its switch mirrors DataCenter.bMBControl: turning it
 * on disables the wizard's mode radio buttons and the advanced button, reports the unsaved state
 * to the wizard, and sends the new value behind the two-byte CMD_MBControl header. The button
 * hosts the fan-control window inside the wizard's grid and hides the main canvas.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace UC_Cube_Fan
{
    /// <summary>
    /// UC_CW_Advanced.xaml 的互動邏輯
    /// </summary>
    public partial class UC_CW_Advanced : UserControl
    {
        public UC_CW_Advanced()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Shows the current value when the panel loads; the radio buttons are not updated
            // here, only on click.
            CheckBox_Switch.IsChecked = DataCenter.bMBControl;
        }

        private void CheckBox_Switch_Click(object sender, RoutedEventArgs e)
        {
            if (CheckBox_Switch.IsChecked.Value)
            {
                DataCenter._CoolingWizard_Main.RadioButton_Balance.IsEnabled = false;
                DataCenter._CoolingWizard_Main.RadioButton_Silent.IsEnabled = false;
                DataCenter._CoolingWizard_Main.RadioButton_GameMode.IsEnabled = false;
                DataCenter._CoolingWizard_Main.RadioButton_Customize.IsEnabled = false;
                btn_Advanced.IsEnabled = false;
                DataCenter.bMBControl = true;
            }
            else
            {
                DataCenter._CoolingWizard_Main.RadioButton_Balance.IsEnabled = true;
                DataCenter._CoolingWizard_Main.RadioButton_Silent.IsEnabled = true;
                DataCenter._CoolingWizard_Main.RadioButton_GameMode.IsEnabled = true;
                DataCenter._CoolingWizard_Main.RadioButton_Customize.IsEnabled = true;
                btn_Advanced.IsEnabled = true;
                DataCenter.bMBControl = false;
            }

            // Sends "name;1" when CheckProfile(true) finds the mode or MBControl differs from the
            // cached stored slot, and "name;0" otherwise.
            DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", string.Format("{0};{1}",DataCenter.ComponentName, C_Json.CheckProfile(true) ? 1 : 0));

            string sValue = DataCenter.bMBControl ? "1" : "0";
            byte[] buffer = Encoding.UTF8.GetBytes(sValue);
            // The payload is the single byte for "1" or "0", so the command becomes three bytes
            // long.
            Array.Resize<byte>(ref DataCenter.CMD_MBControl, 2 + buffer.Length);
            Array.Copy(buffer, 0, DataCenter.CMD_MBControl, 2, buffer.Length);
            CS_CommonAPI.C_Client.SendData(DataCenter.ComponentID, DataCenter.CMD_MBControl);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToModule("Cooling Wizard", "ShowFull", DataCenter.ComponentName);

            // The window is created once and reused on later clicks, so its fan tables keep their
            // values.
            if (DataCenter._CW_MainWindow == null)
                DataCenter._CW_MainWindow = new CW_MainWindow();

            DataCenter._CoolingWizard_Main.Grid_CW_FanControl_Setting.Children.Add(DataCenter._CW_MainWindow);

            DataCenter._CoolingWizard_Main.Grid_CW_FanControl_Setting.Visibility = Visibility.Visible;
            DataCenter._CoolingWizard_Main.Canvas_Main.Visibility = Visibility.Collapsed;
        }

        private void Checkbox_Info_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
