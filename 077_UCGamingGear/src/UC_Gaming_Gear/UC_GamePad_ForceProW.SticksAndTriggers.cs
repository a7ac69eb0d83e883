/*
 * Runs the stick and vibration panels of the gamepad settings control. Stick-invert and vibration
 * handlers edit the active profile entry, which is found by casting the device's Profile to an
 * index into GamePad_Profile. They then push the change to the device, save, and report an action
 * name through SendActionToSDK. Stick handlers pick the left (1) or right (2) stick from whichever
 * stick toggle is checked, and they do nothing while readstick is true, so code can flip check
 * boxes without sending writes twice. Vibration handlers turn four five-step slider positions into
 * strength values, and they skip the device write while InitDeviceGetData is true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace UC_Gaming_Gear
{
    public partial class UC_GamePad_ForceProW : UserControl
    {
        #region //Gamepad Stick

        /// <summary>
        /// Clearing X inversion writes 0 to InvertX for the selected stick, resends that stick with
        /// SetStickValue, saves, and reports the InvertXOff action. If neither stick toggle is
        /// checked, nothing happens. The readstick guard keeps programmatic unchecks, such as the
        /// one in the InvertY Checked handler, away from this path.
        /// </summary>
        private void STICK_InvertX_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Any exception from the profile or device calls is swallowed, so a failed write
            // leaves the check box showing the new state with no message.
            try
            {
                if (readstick == false)
                {
                    // GetValueOrDefault treats an indeterminate (null) IsChecked as false, so only
                    // an explicitly checked left toggle selects stick 1.
                    bool isChecked = STICK_Button_Left.IsChecked.GetValueOrDefault();
                    if (isChecked)
                    {
                        // The profile entry is edited in place before the device and save calls
                        // that follow, and those calls take only the stick number, not the new
                        // value.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.InvertX = 0;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(1);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetLeftInvertXOff");
                    }
                    else if (STICK_Button_Right.IsChecked.GetValueOrDefault())
                    {
                        // The right stick path mirrors the left one with stick number 2. The left
                        // toggle is tested first, so if both toggles were checked only the left
                        // stick would change.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.InvertX = 0;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(2);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetRightInvertXOff");
                    }

                }
            }
            catch { }
        }

        /// <summary>
        /// Checking Y inversion makes X and Y inversion exclusive for the selected stick. It
        /// unchecks the X box, writes InvertX = 0 and InvertY = 1 together, then sends, saves and
        /// reports once.
        /// </summary>
        private void STICK_InvertY_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (readstick == false)
                {
                    bool isChecked = STICK_Button_Left.IsChecked.GetValueOrDefault();
                    if (isChecked)
                    {
                        // With readstick raised around the uncheck, the InvertX Unchecked handler
                        // returns at once. It therefore does not also write InvertX, call
                        // SetStickValue, Save, or send the InvertXOff action. Resetting readstick
                        // to false right afterwards lets later user clicks be handled again.
                        readstick = true;   //避免XY同步時做反向
                        STICK_InvertX_checkbox.IsChecked = false;
                        readstick = false;
                        // InvertX is cleared in the profile here because the suppressed Unchecked
                        // handler did not clear it.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.InvertX = 0;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.InvertY = 1;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(1);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetLeftInvertY");
                    }
                    else if (STICK_Button_Right.IsChecked.GetValueOrDefault())
                    {
                        // This is the same suppression as for the left stick. If the uncheck
                        // throws, readstick stays true after the catch below, and the
                        // readstick-guarded handlers keep returning early until it is reset.
                        readstick = true;//避免XY同步時做反向
                        STICK_InvertX_checkbox.IsChecked = false;
                        readstick = false;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.InvertX = 0;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.InvertY = 1;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(2);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetRightInvertY");
                    }

                }
            }
            catch { }
        }

        /// <summary>
        /// Clearing Y inversion writes only InvertY = 0 for the selected stick and leaves InvertX
        /// as it is, then sends, saves and reports the InvertYOFF action.
        /// </summary>
        private void STICK_InvertY_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (readstick == false)
                {
                    bool isChecked = STICK_Button_Left.IsChecked.GetValueOrDefault();
                    if (isChecked)
                    {
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.InvertY = 0;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(1);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetLeftInvertYOFF");
                    }
                    else if (STICK_Button_Right.IsChecked.GetValueOrDefault())
                    {
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.InvertY = 0;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(2);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetRightInvertYOFF");
                    }
                }
            }
            catch { }
        }

        //====================
        private async void Button_STICK_Default_Click(object sender, RoutedEventArgs e)
        {
            // Restores both sticks to defaults while the loading overlay is shown. The left
            // stick's current Stickmode is reused as the mode for both sticks. The device calls
            // run on a worker thread through Task.Run so the UI keeps responding, and the finally
            // block hides the overlay even when a call throws.
            try
            {
                // The overlay is made visible before any work, so it covers the panel for the
                // whole reset, including the half-second pause on the worker.
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Visible;
                byte sticktemp = 0;
                sticktemp = 0;
                // For example, if the left stick's Stickmode is 2, combo box index 2 is selected
                // and SetStickValue_Default gets 2 for both stick 1 and stick 2. The right stick's
                // own mode is not consulted, and the same byte doubles as the combo box index.
                sticktemp = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Stickmode;
                // Selecting the left toggle and mode on the UI thread before the worker starts
                // makes the panel show the left stick while the defaults are being written.
                STICK_Button_Left.IsChecked = true;
                STICK_ComboBox_Mode.SelectedIndex = sticktemp;
                // The lambda captures sticktemp, which is not changed after this point. The worker
                // runs in this order: write defaults for both sticks, call SetStickmode_98_Single
                // for each, save, read the modes back, pause, then read the values back and report
                // the action.
                await Task.Run(() =>
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue_Default(1, sticktemp);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue_Default(2, sticktemp);
                    // Both SetStickmode_98_Single calls come after the default values and before
                    // Save, so the save follows every write to the device.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickmode_98_Single(1);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickmode_98_Single(2);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickmode(1);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickmode(2);
                    // This blocking sleep runs on the worker thread, not the UI thread, so the
                    // half-second pause only delays the value read-back and the SDK action.
                    Thread.Sleep(500);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(1);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(2);
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_Default");
                });
                // After the await the method is back on the UI thread, so Invoke runs this update
                // directly. It reapplies the left toggle and the saved mode once the read-back has
                // finished, so the panel ends on those values.
                Dispatcher.Invoke(() =>
                {
                    STICK_Button_Left.IsChecked = true;
                    STICK_ComboBox_Mode.SelectedIndex = sticktemp;
                });
            }
            catch
            {

            }
            finally
            {
                // This runs on success and failure alike, because the empty catch swallows errors
                // and this block always hides the overlay.
                DataCenter._MainWindow.UI_Popup_LoadImage.Visibility = Visibility.Collapsed;
            }
        }

        //=======================

        private void CheckBox_LEDSleepMode_Checked(object sender, RoutedEventArgs e)
        {
            // While bSelf is true, the LED sleep check box changes without any pop-up. Otherwise
            // the localized on or off text goes into the main window's message box, and the box is
            // shown.
            if (bSelf)
            {
                return;
            }
            // TryFindResource returns null when the key is missing, and "as string" gives null for
            // a non-string resource, so the message text can end up empty instead of throwing.
            DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_LEDAutoSleepModeOn") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }

        private void CheckBox_LEDSleepMode_Unchecked(object sender, RoutedEventArgs e)
        {
            if (bSelf)
            {
                return;
            }
            DataCenter._MainWindow._content.Text = this.TryFindResource("T_String_LEDAutoSleepModeOff") as string;
            DataCenter._MainWindow.grid_PopMessage.Visibility = Visibility.Visible;
        }


        #endregion


        #region //Vibration

        /// <summary>
        /// Looks up the slider's PART_Track template part and returns its Thumb. It returns null
        /// when the slider is null or when the name does not resolve to a Track in the applied
        /// template.
        /// </summary>
        private Thumb GetThumb(Slider slider)
        {
            if (slider?.Template.FindName("PART_Track", slider) is Track pART_Track)
            {
                return pART_Track.Thumb;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Releasing the left mouse button on a trigger slider applies all four vibration sliders
        /// at once, not just the one that moved. The Preview event tunnels, so it arrives before
        /// the slider handles the release itself.
        /// </summary>
        private void Slider_Trigger_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Thumb_DragCompleted();
        }


        /// <summary>
        /// Each slider position from 0 to 5 maps to a strength of 0, 50, 62, 75, 87 or 100 and to
        /// the matching VibrationLV0 to LV5 label. The switch compares a double against integer
        /// constants, so a fractional position such as 2.5 matches no case and leaves that strength
        /// and label as they were. After all four are mapped, the device write, Save and SDK action
        /// follow, and any exception is logged with its inner exception, source and message.
        /// </summary>
        private void Thumb_DragCompleted()
        {
            try
            {
                #region //Device_Profile .SetVibrationStrength
                // For example, a Slider_LeftImpluseTrigger value of 3 matches case 3, sets
                // LeftImpulseTrigger.VibrationStrength to 75 and shows the VibrationLV3 text.
                double LeftImpulseTrigger_value = Slider_LeftImpluseTrigger.Value;
                switch (LeftImpulseTrigger_value)
                {
                    case 0:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 0;
                        // The caller shown is a mouse handler on the UI thread, so
                        // Dispatcher.Invoke runs the lambda at once and the label is set before
                        // the next slider is read.
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV0");
                        });
                        break;
                    case 1:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 50;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                        });
                        break;
                    case 2:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 62;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV2");
                        });
                        break;
                    case 3:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 75;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV3");
                        });
                        break;
                    case 4:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 87;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV4");
                        });
                        break;
                    case 5:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 100;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV5");
                        });
                        break;
                }
                // The left rumble motor slider uses the same 0 to 5 scale as the triggers, but its
                // label is the element named INFO_LeftImpulseMotorINFO_VibrationStrengthValue.
                double LeftRumbleMotor_value = Slider_LeftRumbleMotor.Value;
                switch (LeftRumbleMotor_value)
                {
                    case 0:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 0;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV0");
                        });
                        break;
                    case 1:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 50;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                        });
                        break;
                    case 2:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 62;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV2");
                        });
                        break;
                    case 3:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 75;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV3");
                        });
                        break;
                    case 4:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 87;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV4");
                        });
                        break;
                    case 5:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 100;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV5");
                        });
                        break;
                }
                // The right trigger uses the same table. For example, position 0 gives strength 0
                // and the VibrationLV0 label.
                double RightImpulseTrigger_value = Slider_RightImpluseTrigger.Value;
                switch (RightImpulseTrigger_value)
                {
                    case 0:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 0;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV0");
                        });
                        break;
                    case 1:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 50;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                        });
                        break;
                    case 2:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 62;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV2");
                        });
                        break;
                    case 3:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 75;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV3");
                        });
                        break;
                    case 4:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 87;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV4");
                        });
                        break;
                    case 5:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 100;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV5");
                        });
                        break;
                }
                // The right rumble motor slider feeds RightRumbleMotor and the label named
                // INFO_RightImpulseMotorINFO_VibrationStrengthValue. Position 5 gives strength
                // 100.
                double RightRumbleMotor_value = Slider_RightRumbleMotor.Value;
                switch (RightRumbleMotor_value)
                {
                    case 0:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 0;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV0");
                        });
                        break;
                    case 1:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 50;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                        });
                        break;
                    case 2:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 62;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV2");
                        });
                        break;
                    case 3:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 75;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV3");
                        });
                        break;
                    case 4:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 87;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV4");
                        });
                        break;
                    case 5:
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 100;
                        Dispatcher.Invoke(() =>
                        {
                            INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV5");
                        });
                        break;
                }

                // While InitDeviceGetData is true, the profile is still updated and saved, but no
                // vibration values reach the device. The arguments go in the order left trigger,
                // right trigger, left rumble, right rumble, which differs from the order the
                // sliders are read above.
                if (InitDeviceGetData == false)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetVibrationValue(
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength);
                }
                // Save and the SDK action run whether or not the device write was skipped.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_Vibration_SetVibration");
                #endregion
            }
            catch (Exception e)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : Thumb_DragCompleted" +
                        "\n\tInnerException : " + e.InnerException +
                        "\n\tSource : " + e.Source + "\n\tMessage : " + e.Message + "\n");
            }
        }



        /// <summary>
        /// Resets all four sliders to position 1 and all strengths to 50, the same pair that case 1
        /// in Thumb_DragCompleted uses, and sets each label to VibrationLV1 directly. Setting a
        /// slider value raises ValueChanged, which updates the numeric boxes, but it does not run
        /// Thumb_DragCompleted, so the strengths are written here explicitly.
        /// </summary>
        private void Button_Trigger_Default_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Position 1 is paired with strength 50 on the lines below. Changing one without
                // the other leaves the slider disagreeing with the stored profile until the next
                // drag.
                int defaultvalue = 1;

                Slider_LeftImpluseTrigger.Value = defaultvalue;
                Slider_LeftRumbleMotor.Value = defaultvalue;
                Slider_RightImpluseTrigger.Value = defaultvalue;
                Slider_RightRumbleMotor.Value = defaultvalue;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 50;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 50;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 50;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 50;
                // The labels are set without Dispatcher.Invoke because a click handler already
                // runs on the UI thread.
                INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");
                INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = (string)this.TryFindResource("T_String_GamingGear_VibrationLV1");

                // Uses the same InitDeviceGetData gate and argument order as Thumb_DragCompleted.
                if (InitDeviceGetData == false)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetVibrationValue(
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength);
                }
                // Save and the SDK action follow even when the device write was skipped.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_VIBRATION_Default");
            }
            catch (Exception em)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : Button_Trigger_Default_Click" +
                                       "\n\tInnerException : " + em.InnerException +
                                       "\n\tSource : " + em.Source + "\n\tMessage : " + em.Message + "\n");
            }

        }
        /// <summary>
        /// Sets the same slider positions and 50 strengths as the default button, then writes and
        /// saves them. It leaves the four labels unchanged and sends no SDK action.
        /// </summary>
        private void Button_Trigger_Basic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int defaultvalue = 1;

                Slider_LeftImpluseTrigger.Value = defaultvalue;
                Slider_LeftRumbleMotor.Value = defaultvalue;
                Slider_RightImpluseTrigger.Value = defaultvalue;
                Slider_RightRumbleMotor.Value = defaultvalue;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 50;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 50;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 50;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 50;

                if (InitDeviceGetData == false)
                {
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetVibrationValue(
                     DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength,
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength);
                }
                // The profile is saved here, but unlike the default button no action name is
                // reported.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
            }
            catch (Exception em)
            {

                DataCenter._MainWindow.ErrorLogMessagePrint("Function : Button_Trigger_Basic_Click" +
                       "\n\tInnerException : " + em.InnerException +
                       "\n\tSource : " + em.Source + "\n\tMessage : " + em.Message + "\n");
            }

        }

        #region Slider.GetValue in Textbox

        /// <summary>
        /// Mirrors the slider position into its value box as text, so position 4 shows "4". The
        /// null check covers ValueChanged firing before the value box field has been set while the
        /// control is being built.
        /// </summary>
        private void Slider_LeftImpluseTrigger_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (Slider_LeftImpluseTrigger_Valuebox != null)
                {
                    Slider_LeftImpluseTrigger_Valuebox.Text = Slider_LeftImpluseTrigger.Value.ToString();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same mirroring for the left rumble motor slider, with the same null check on its value
        /// box.
        /// </summary>
        private void Slider_LeftRumbleMotor_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)

        {
            try
            {
                if (Slider_LeftRumbleMotor_Valuebox != null)
                {
                    Slider_LeftRumbleMotor_Valuebox.Text = Slider_LeftRumbleMotor.Value.ToString();
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same mirroring for the right trigger slider into its own value box.
        /// </summary>
        private void Slider_RightImpluseTrigger_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (Slider_RightImpluseTrigger_Valuebox != null)
                {
                    Slider_RightImpluseTrigger_Valuebox.Text = Slider_RightImpluseTrigger.Value.ToString();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same mirroring for the right rumble motor slider into its own value box.
        /// </summary>
        private void Slider_RightRumbleMotor_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                if (Slider_RightRumbleMotor_Valuebox != null)
                {
                    Slider_RightRumbleMotor_Valuebox.Text = Slider_RightRumbleMotor.Value.ToString();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Marks the input as handled when IsTextAllowed rejects it, which stops that text from
        /// reaching the box. Accepted text passes through unchanged.
        /// </summary>
        private void MyTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }
        #endregion
        #endregion
    }
}
