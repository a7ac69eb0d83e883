/*
 * Refreshes the gamepad page from state held on
 * DataCenter._MainWindow.Device_GamePad_ForceProWireless: stick modes, vibration levels, button
 * mappings, battery, active profile, device edition, calibration status and firmware version.
 * Every method has the (sender, EventArgs) handler shape, reads the device object's fields, and
 * writes WPF controls only inside this.Dispatcher.Invoke. That call runs the work on the UI thread
 * and returns only when it is done. Per-profile settings are read from GamePad_Profile indexed by
 * the device's Profile, so the page shows the active profile. Several methods clear the device's
 * GetReturn flag after refreshing, and two raise their own flags (readstick, GetAutoCalibration)
 * around the control changes they make.
 */
using CommonAPI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading;
using MessageBox = System.Windows.MessageBox;

#pragma warning disable CS0169
#pragma warning disable CS0169

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : UserControl
    {
        #region Method

        /// <summary>
        /// Shows the selected stick's mode in STICK_ComboBox_Mode, labels both sticks' response
        /// curves, and enables the value chart only for custom modes. readstick stays true for the
        /// whole UI update because Dispatcher.Invoke blocks until the lambda finishes. It is set
        /// back to false on both the normal and the exception path.
        /// </summary>
        public void UpdateStickmode(Object sender, System.EventArgs e)
        {
            try
            {
                readstick = true;
                this.Dispatcher.Invoke(() =>
                {
                    // Stickmode is used directly as the combo box position, so mode 3 selects the
                    // fourth item. When neither stick button is checked, the combo box keeps its
                    // current selection.
                    if (STICK_Button_Left.IsChecked == true)
                    {
                        STICK_ComboBox_Mode.SelectedIndex = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Stickmode;
                    }
                    else if (STICK_Button_Right.IsChecked == true)
                    {
                        STICK_ComboBox_Mode.SelectedIndex = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Stickmode;
                    }

                    // The left stick's mode decides whether the value chart is enabled unless the
                    // right stick button is checked, in which case the right stick's mode does. Modes
                    // 5 and 6 are the editable custom curves and enable it, and modes 0 to 4
                    // disable it. A mode outside 0 to 6 changes neither the text nor the chart.
                    switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Stickmode)
                    {
                        case 0:
                            // TryFindResource returns null for a missing key, and as string also
                            // yields null for a non-string resource, so the label text becomes
                            // null rather than throwing.
                            INFO_LeftStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_FPSGamingMode") as string;
                            STICK_ValueChart.IsEnabled = false;
                            break;
                        case 1:
                            INFO_LeftStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_FPSSniperMode") as string;
                            STICK_ValueChart.IsEnabled = false;
                            break;
                        case 2:
                            INFO_LeftStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_InfiltrationMode") as string;
                            STICK_ValueChart.IsEnabled = false;
                            break;
                        case 3:
                            INFO_LeftStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_AcadeFightingMode") as string;
                            STICK_ValueChart.IsEnabled = false;
                            break;
                        case 4:
                            INFO_LeftStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_RacingSportingMode") as string;
                            STICK_ValueChart.IsEnabled = false;
                            break;
                        case 5:
                            INFO_LeftStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_Custom1") as string;
                            STICK_ValueChart.IsEnabled = true;
                            break;
                        case 6:
                            INFO_LeftStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_Custom2") as string;
                            STICK_ValueChart.IsEnabled = true;
                            break;
                    }

                    // The right stick's mode updates its label, and sets the chart only when the
                    // right stick button is checked.
                    switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Stickmode)
                    {
                        case 0:
                            INFO_RightStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_FPSGamingMode") as string;
                            break;
                        case 1:
                            INFO_RightStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_FPSSniperMode") as string;
                            break;
                        case 2:
                            INFO_RightStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_InfiltrationMode") as string;
                            break;
                        case 3:
                            INFO_RightStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_AcadeFightingMode") as string;
                            break;
                        case 4:
                            INFO_RightStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_RacingSportingMode") as string;
                            break;
                        case 5:
                            INFO_RightStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_Custom1") as string;
                            break;
                        case 6:
                            INFO_RightStickINFO_ResponseCurveValue.Text = this.TryFindResource("T_String_GamingGear_Custom2") as string;
                            break;
                    }
                    if (STICK_Button_Right.IsChecked == true)
                    {
                        var rightMode = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Stickmode;
                        // Worked example: left mode 2 disables the chart in the first switch.
                        // Then, with the right button checked and right mode 6, this test passes
                        // and the chart is enabled. A right mode of 9 fails the range test, so the
                        // left stick's result stays.
                        if (rightMode >= 0 && rightMode <= 6)
                        {
                            STICK_ValueChart.IsEnabled = rightMode >= 5;
                        }
                    }
                    // Only the left stick's mode is logged, whichever stick button is checked.
                    DataCenter._MainWindow.ProgramLogMessagePrint("UpdateStickmode : " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Stickmode.ToString());
                });
                readstick = false;
                // GetReturn is cleared only after the UI work completes. The catch path below
                // resets readstick but leaves GetReturn unchanged.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn = false;
            }
            catch (Exception ex)
            {
                readstick = false;
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateStick", ex);
            }
        }

        /// <summary>
        /// Maps each of the four actuators' stored VibrationStrength to a five-step slider position
        /// and a matching level label. The stored values 0, 50, 62, 75, 87 and 100 map to slider
        /// values 0 through 5. Any other stored value leaves that slider and its label unchanged.
        /// </summary>
        public void UpdateVibration(Object sender, System.EventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Example: a right impulse trigger strength of 75 moves
                    // Slider_RightImpluseTrigger to 3 and shows the VibrationLV3 string.
                    switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength)
                    {
                        case 0:
                            Slider_RightImpluseTrigger.Value = 0;
                            // The direct (string) cast yields null for a missing key but throws
                            // InvalidCastException if the resource exists and is not a string.
                            // That exception ends the lambda and reaches the catch below through
                            // Invoke.
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV0");
                            break;
                        case 50:
                            Slider_RightImpluseTrigger.Value = 1;
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                            break;
                        case 62:
                            Slider_RightImpluseTrigger.Value = 2;
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV2");
                            break;
                        case 75:
                            Slider_RightImpluseTrigger.Value = 3;
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV3");
                            break;
                        case 87:
                            Slider_RightImpluseTrigger.Value = 4;
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV4");
                            break;
                        case 100:
                            Slider_RightImpluseTrigger.Value = 5;
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV5");
                            break;
                    }

                    // The left trigger uses the same six-value table, so both triggers show
                    // identical positions for identical stored strengths.
                    switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength)
                    {
                        case 0:
                            Slider_LeftImpluseTrigger.Value = 0;
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV0");
                            break;
                        case 50:
                            Slider_LeftImpluseTrigger.Value = 1;
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                            break;
                        case 62:
                            Slider_LeftImpluseTrigger.Value = 2;
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV2");
                            break;
                        case 75:
                            Slider_LeftImpluseTrigger.Value = 3;
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV3");
                            break;
                        case 87:
                            Slider_LeftImpluseTrigger.Value = 4;
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV4");
                            break;
                        case 100:
                            Slider_LeftImpluseTrigger.Value = 5;
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV5");
                            break;
                    }

                    // RightRumbleMotor's level is written to
                    // INFO_RightImpulseMotorINFO_VibrationStrengthValue, and LeftRumbleMotor's to
                    // the Left counterpart, as the controls are named.
                    switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength)
                    {
                        case 0:
                            Slider_RightRumbleMotor.Value = 0;
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV0");
                            break;
                        case 50:
                            Slider_RightRumbleMotor.Value = 1;
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                            break;
                        case 62:
                            Slider_RightRumbleMotor.Value = 2;
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV2");
                            break;
                        case 75:
                            Slider_RightRumbleMotor.Value = 3;
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV3");
                            break;
                        case 87:
                            Slider_RightRumbleMotor.Value = 4;
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV4");
                            break;
                        case 100:
                            Slider_RightRumbleMotor.Value = 5;
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV5");
                            break;
                    }

                    switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength)
                    {
                        case 0:
                            Slider_LeftRumbleMotor.Value = 0;
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV0");
                            break;
                        case 50:
                            Slider_LeftRumbleMotor.Value = 1;
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                            break;
                        case 62:
                            Slider_LeftRumbleMotor.Value = 2;
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV2");
                            break;
                        case 75:
                            Slider_LeftRumbleMotor.Value = 3;
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV3");
                            break;
                        case 87:
                            Slider_LeftRumbleMotor.Value = 4;
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV4");
                            break;
                        case 100:
                            Slider_LeftRumbleMotor.Value = 5;
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV5");
                            break;
                    }


                    // The log line lists strength, ramping and delay for the right trigger, left
                    // trigger, right motor and left motor, in that order, separated by '/'.
                    // Ramping and delay are only logged here, not shown on the page.
                    DataCenter._MainWindow.ProgramLogMessagePrint("UpdateVibration : "
                        + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength + "/"
                        + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.RampingVibration + "/"
                        + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.DelayedVibration + "/"
                        + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength + "/"
                          + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.RampingVibration + "/"
                            + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.DelayedVibration + "/"
                                + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength + "/"
                            + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.RampingVibration + "/"
                            + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.DelayedVibration + "/"
                             + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength + "/"
                            + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.RampingVibration + "/"
                            + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.DelayedVibration);

                    // GetReturn is cleared inside the dispatcher lambda, so an exception earlier
                    // in the lambda skips it.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn = false;
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateMapping", ex);
            }
        }

        /// <summary>
        /// Logs the four raw mapping values, then fills the M1 to M4 text labels and combo boxes
        /// from them. The log runs before Invoke on the calling thread, so it is written even if
        /// the UI update later fails.
        /// </summary>
        public void UpdateMapping(Object sender, System.EventArgs e)
        {
            try
            {
                DataCenter._MainWindow.ProgramLogMessagePrint("UpdateMapping : "
                    + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1.ToString() + "/"
                    + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2.ToString() + "/"
                    + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3.ToString() + "/"
                    + DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4.ToString());

                this.Dispatcher.Invoke(() =>
                {
                    // GetMappingFunctionString turns each stored mapping value into the label text
                    // shown next to its slot.
                    INFO_Mapping_M1Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1);
                    INFO_Mapping_M2Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2);
                    INFO_Mapping_M3Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3);
                    INFO_Mapping_M4Value.Text = GetMappingFunctionString(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4);



                    // GetMappingComboboxIndex returns a pair: element 0 is the category position
                    // for ComboBox_M1, and element 1 is the item within that category's list.
                    // Category 0 uses the button list, categories 1 and 2 share the stick list,
                    // and any other category sets no sub-list. For example, {1, 4} selects the
                    // second category and the fifth stick item.
                    int[] Index_M1 = GetMappingComboboxIndex(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1);
                    ComboBox_M1.SelectedIndex = Index_M1[0];
                    switch (Index_M1[0])
                    {
                        // The category combo box is set above before the matching sub-list
                        // receives its position.
                        case 0:
                            ComboBox_M1_ButtonMap.SelectedIndex = Index_M1[1];
                            break;
                        case 1:
                        case 2:
                            ComboBox_M1_StickMap.SelectedIndex = Index_M1[1];
                            break;
                    }

                    // The same pattern repeats for M2, M3 and M4, each with its own three combo
                    // boxes.
                    int[] Index_M2 = GetMappingComboboxIndex(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2);
                    ComboBox_M2.SelectedIndex = Index_M2[0];
                    switch (Index_M2[0])
                    {
                        case 0:
                            ComboBox_M2_ButtonMap.SelectedIndex = Index_M2[1];
                            break;
                        case 1:
                        case 2:
                            ComboBox_M2_StickMap.SelectedIndex = Index_M2[1];
                            break;
                    }

                    int[] Index_M3 = GetMappingComboboxIndex(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3);
                    ComboBox_M3.SelectedIndex = Index_M3[0];
                    switch (Index_M3[0])
                    {
                        case 0:
                            ComboBox_M3_ButtonMap.SelectedIndex = Index_M3[1];
                            break;
                        case 1:
                        case 2:
                            ComboBox_M3_StickMap.SelectedIndex = Index_M3[1];
                            break;
                    }

                    int[] Index_M4 = GetMappingComboboxIndex(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4);
                    ComboBox_M4.SelectedIndex = Index_M4[0];
                    switch (Index_M4[0])
                    {
                        case 0:
                            ComboBox_M4_ButtonMap.SelectedIndex = Index_M4[1];
                            break;
                        case 1:
                        case 2:
                            ComboBox_M4_StickMap.SelectedIndex = Index_M4[1];
                            break;
                    }
                });
                // GetReturn is cleared on both the normal and the exception path here.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn = false;
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateMapping", ex);
            }
        }

        /// <summary>
        /// Pushes the Battery value to every Force Pro device card, whether wired or wireless. Both
        /// card types read the same Device_GamePad_ForceProWireless fields. There is no try/catch,
        /// so an exception inside the lambda propagates out of Invoke to the caller.
        /// </summary>
        public void UpdateBattery(Object sender, System.EventArgs e)
        {
            this.Dispatcher.Invoke(() =>
            {
                if (DataCenter._MainWindow.UC_DeviceCardPanel.Children.Count > 0)
                {
                    // foreach casts each child to UC_DeviceCard, so every child of the panel must
                    // be a UC_DeviceCard or the loop throws InvalidCastException. With no
                    // children, nothing happens.
                    foreach (UC_DeviceCard DeviceCard in DataCenter._MainWindow.UC_DeviceCardPanel.Children)
                    {
                        // Only GamePad cards of one of the two Force Pro kinds are updated. Cards
                        // of any other device or gamepad type are skipped.
                        if (DeviceCard.DeviceType == MainWindow.EnumDeviceType.GamePad && DeviceCard.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wired)
                        {
                            // The second SetBattery argument is true only for BatteryStatus 1 or
                            // 2. Status 0, 3 or any other value passes false, with the same
                            // Battery number either way.
                            if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.BatteryStatus == 1 || DataCenter._MainWindow.Device_GamePad_ForceProWireless.BatteryStatus == 2)
                            {
                                DeviceCard.SetBattery(DataCenter._MainWindow.Device_GamePad_ForceProWireless.Battery, true);
                            }
                            else
                            {
                                DeviceCard.SetBattery(DataCenter._MainWindow.Device_GamePad_ForceProWireless.Battery, false);
                            }
                        }
                        else if (DeviceCard.DeviceType == MainWindow.EnumDeviceType.GamePad && DeviceCard.GamePadType == MainWindow.EnumGamePadType.Force_Pro_wireless)
                        {
                            if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.BatteryStatus == 1 || DataCenter._MainWindow.Device_GamePad_ForceProWireless.BatteryStatus == 2)
                            {
                                DeviceCard.SetBattery(DataCenter._MainWindow.Device_GamePad_ForceProWireless.Battery, true);
                            }
                            else
                            {
                                DeviceCard.SetBattery(DataCenter._MainWindow.Device_GamePad_ForceProWireless.Battery, false);
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Selects the active profile in ComboBox_Profile, so the combo box position and the
        /// GamePad_Profile index share one numbering. For example, Profile 2 selects the third
        /// item.
        /// </summary>
        public void UpdateProfile(Object sender, System.EventArgs e)
        {
            try
            {
                // The log is written on the calling thread before the UI is touched, so it appears
                // even if the selection fails.
                DataCenter._MainWindow.ProgramLogMessagePrint("UpdateProfile : " + DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile.ToString());
                this.Dispatcher.Invoke(() =>
                {
                    ComboBox_Profile.SelectedIndex = DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile;
                });
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateProfile", ex);
            }
        }

        /// <summary>
        /// Switches the page between two device editions. A nonzero DeviceVersion shows the STALKER
        /// 2 image and name; zero shows the standard ones. Only one of the two Image controls is
        /// visible at a time, and each branch loads a bitmap only into the control it makes
        /// visible.
        /// </summary>
        public void UpdateDeviceVersion(Object sender, System.EventArgs e)
        {
            try
            {
                if (DataCenter._MainWindow.Device_GamePad_ForceProWireless.DeviceVersion != 0)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        BitmapImage bit3 = new BitmapImage();
                        bit3.BeginInit();
                        // OnLoad reads the whole image into memory at EndInit, so the file is not
                        // kept open afterwards. CacheOption and UriSource must be set between
                        // BeginInit and EndInit.
                        bit3.CacheOption = BitmapCacheOption.OnLoad;
                        // The path is built by plain concatenation, so DataCenter.APIImagePath
                        // must end with a separator for the folder and file name to join
                        // correctly.
                        bit3.UriSource = new Uri(DataCenter.APIImagePath + "GamePad\\ForcePro\\ic_overview_stalker_shadow.png", UriKind.Relative);
                        bit3.EndInit();
                        Device_Image_STALKER2.Stretch = Stretch.Fill;
                        Device_Image_STALKER2.Source = bit3;

                        Device_Image.Visibility = Visibility.Collapsed;
                        Device_Image_STALKER2.Visibility = Visibility.Visible;

                        Device_Name_Textblock.Text = "FORCE PRO WIRELESS STALKER 2 EDITION";
                    });
                    DataCenter._MainWindow.ProgramLogMessagePrint(" STALKER 2 Version "); ;
                }
                else
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        BitmapImage bit3 = new BitmapImage();
                        bit3.BeginInit();
                        bit3.CacheOption = BitmapCacheOption.OnLoad;
                        bit3.UriSource = new Uri(DataCenter.APIImagePath + "GamePad\\ForcePro\\ic_overview.png", UriKind.Relative);
                        bit3.EndInit();
                        Device_Image.Stretch = Stretch.Fill;
                        Device_Image.Source = bit3;

                        Device_Image.Visibility = Visibility.Visible;
                        Device_Image_STALKER2.Visibility = Visibility.Collapsed;

                        Device_Name_Textblock.Text = "FORCE PRO WIRELESS";
                    });
                    DataCenter._MainWindow.ProgramLogMessagePrint(" Normal Version");
                }

                // GetReturn is cleared after either edition is shown. On an exception it stays
                // unchanged.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateDeviceVersion", ex);
            }
        }

        /// <summary>
        /// Reacts to the manual calibration status. Ready and Running are only logged. Success
        /// shows a success canvas for 1.5 seconds, and Fail shows a fail canvas that this method
        /// does not hide again. Any other status value does nothing.
        /// </summary>
        public void UpdateCalibration_Status(Object sender, System.EventArgs e)
        {
            try
            {
                // Calibration_Status is read once, on the calling thread, before any UI work.
                switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.Calibration_Status)
                {
                    case 0x00: // Ready
                        DataCenter._MainWindow.ProgramLogMessagePrint("Calibration_Status : Ready");
                        break;
                    case 0x01: // Running
                        DataCenter._MainWindow.ProgramLogMessagePrint("Calibration_Status : Running");
                        break;
                    case 0x02: // Success
                        this.Dispatcher.Invoke(() =>
                        {
                            // The manual calibration canvas is collapsed first, so of the two only
                            // the result canvas remains visible.
                            if (Manual_Calibration_Canvas.Visibility == Visibility.Visible)
                            {
                                Manual_Calibration_Canvas.Visibility = Visibility.Collapsed;
                            }
                            Manual_Calibration_Success_Canvas.Visibility = Visibility.Visible;
                        });

                        // The pause sits between two separate Invoke calls and runs on the calling
                        // thread. On a background thread, the UI stays free to draw the success
                        // canvas during the 1.5 seconds. On the UI thread, it would freeze the
                        // window for that time.
                        Thread.Sleep(1500);

                        this.Dispatcher.Invoke(() =>
                        {
                            Manual_Calibration_Success_Canvas.Visibility = Visibility.Collapsed;
                        });
                        DataCenter._MainWindow.ProgramLogMessagePrint("Calibration_Status : SUCCESS");
                        break;
                    case 0x03: // Fail
                        this.Dispatcher.Invoke(() =>
                        {
                            if (Manual_Calibration_Canvas.Visibility == Visibility.Visible)
                            {
                                Manual_Calibration_Canvas.Visibility = Visibility.Collapsed;
                            }
                            // Unlike the success case, the fail canvas stays visible after this
                            // method returns.
                            Manual_Calibration_Fail_Canvas.Visibility = Visibility.Visible;
                        });

                        DataCenter._MainWindow.ProgramLogMessagePrint("Calibration_Status : Fail");
                        break;
                }
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateCalibration_Status", ex);
            }
        }

        /// <summary>
        /// Mirrors AutoCalibration_Status in INFO_AutoCalibration_Checkbox: 0 unchecks it, 1 checks
        /// it, and other values leave it alone. GetAutoCalibration is true while the checkbox is
        /// being set and is reset on both the normal and the exception path.
        /// </summary>
        public void UpdateAutoCalibration_Status(Object sender, System.EventArgs e)
        {
            try
            {
                GetAutoCalibration = true;
                switch (DataCenter._MainWindow.Device_GamePad_ForceProWireless.AutoCalibration_Status)
                {
                    case 0x00:
                        this.Dispatcher.Invoke(() =>
                        {
                            INFO_AutoCalibration_Checkbox.IsChecked = false;
                        });

                        break;
                    case 0x01: // Running
                        this.Dispatcher.Invoke(() =>
                        {
                            INFO_AutoCalibration_Checkbox.IsChecked = true;
                        });

                        break;
                }
                GetAutoCalibration = false;
            }
            catch (Exception ex)
            {
                GetAutoCalibration = false;
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateCalibration_Status", ex);
            }
        }

        /// <summary>
        /// Shows the firmware version after the T_String_FWVersion text. GetReturn is not touched
        /// here.
        /// </summary>
        public void UpdateFW(Object sender, System.EventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // If the resource is missing, the cast gives null and string concatenation
                    // treats it as empty, so only FWVersion is shown.
                    Label_Version.Text = (string)this.TryFindResource("T_String_FWVersion") + DataCenter._MainWindow.Device_GamePad_ForceProWireless.FWVersion;
                });
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("UpdateFW", ex);
            }
        }
        #endregion
    }
}
