/*
 * Switches the AI cooling feature on or off from a check box and opens the fan customization view.
 * The check box state is kept in the shared DataCenter.ControlGPUSyncFan flag, which is read back
 * on Loaded. Each toggle also enables or disables the radio buttons on the shared
 * DataCenter._CoolingWizard_AI_Cooling control. It then sends the matching on or off command
 * through Transfer_ToUI and the unsaved-state alert through Transfer_ToModule. UpdateFanSpeed
 * writes straight into a text run without the Dispatcher, so callers must already be on the UI
 * thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace RENNEZO_Cooling
{
    /// <summary>
    /// Interaction logic for UC_CoolingWizard_Swich.xaml
    /// </summary>
    public partial class UC_CoolingWizard_Swich : UserControl
    {
        public UC_CoolingWizard_Swich()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the check box from the shared flag each time the control loads, so the
            // switch shows the last stored value.
            CheckBox_Switch.IsChecked = DataCenter.ControlGPUSyncFan;
        }

        private void CheckBox_Switch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CheckBox_Switch.IsChecked.Value == true)
                {
                    DataCenter._CoolingWizard_AI_Cooling.RadioButton_Performance.IsEnabled = true;
                    DataCenter._CoolingWizard_AI_Cooling.RadioButton_Silent.IsEnabled = true;
                    DataCenter._CoolingWizard_AI_Cooling.RadioButton_Customize.IsEnabled = true;
                    btn_Customize.IsEnabled = true;
                    DataCenter.ControlGPUSyncFan = true;
                    tb_Fan.Visibility = Visibility.Visible;
                    {
                        // Reselects the radio button for the stored mode: 0 is Performance, 1 is
                        // Silent and 2 is Customize. Any other value leaves the selection as it
                        // was.
                        if (DataCenter.CurrentMode == 0)
                        {
                            DataCenter._CoolingWizard_AI_Cooling.RadioButton_Performance.IsChecked = true;
                        }
                        else if (DataCenter.CurrentMode == 1)
                        {
                            DataCenter._CoolingWizard_AI_Cooling.RadioButton_Silent.IsChecked = true;
                        }
                        else if (DataCenter.CurrentMode == 2)
                        {
                            DataCenter._CoolingWizard_AI_Cooling.RadioButton_Customize.IsChecked = true;
                        }
                    }
                    DataCenter.Transfer_ToUI("User Scenario", DataCenter.CMD_Control_AI_Cooling_On);
                }
                else
                {
                    DataCenter._CoolingWizard_AI_Cooling.RadioButton_Performance.IsEnabled = false;
                    DataCenter._CoolingWizard_AI_Cooling.RadioButton_Silent.IsEnabled = false;
                    DataCenter._CoolingWizard_AI_Cooling.RadioButton_Customize.IsEnabled = false;
                    btn_Customize.IsEnabled = false;
                    DataCenter.ControlGPUSyncFan = false;
                    tb_Fan.Visibility = Visibility.Hidden;
                    DataCenter.Transfer_ToUI("User Scenario", DataCenter.CMD_Control_AI_Cooling_Off);
                }

                // Runs after either branch has stored the flag. The payload is the component name
                // and 1 or 0 from C_Json.CheckProfile(true), joined by a semicolon, e.g.
                // "<name>;1".
                DataCenter.Transfer_ToModule("Cooling Wizard", "AlertNotSaveStatus", string.Format("{0};{1}", DataCenter.ComponentName, C_Json.CheckProfile(true) ? 1 : 0));
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed. Steps after the failing one are skipped,
                // and the check box keeps its new state.
                DataCenter.Print("CheckBox_Switch_Click : " + ex.Message);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DataCenter.Transfer_ToModule("Cooling Wizard", "ShowFull", DataCenter.ComponentName);

            // A new UC_CW_Customize is built on every click and replaces the one held in
            // DataCenter._CW_Customize before it is placed as child content.
            DataCenter._CW_Customize = new UC_CW_Customize();
            DataCenter._CoolingWizard_AI_Cooling.Canvas_ChildContent.Content = DataCenter._CW_Customize;
            DataCenter._CoolingWizard_AI_Cooling.Grid_UC_FanControl_Setting.Visibility = Visibility.Visible;
            // Showing the settings grid and hiding the main canvas swaps the AI cooling view over
            // to the customize panel.
            DataCenter._CoolingWizard_AI_Cooling.Canvas_Main.Visibility = Visibility.Hidden;

        }

        public void UpdateFanSpeed(int ispeed)
        {
            run_fanspeed.Text = ispeed.ToString();
        }
    }
}
