/*
 * Commits typed values from the gamepad page's numeric text boxes when Enter is pressed, and keeps
 * a custom caret in step with the focused box. Each box is told apart by its Tag: TL, TR, BL and
 * BR hold a vibration level from 0 to 5, while DeadZone and OT hold the stick dead zone and outer
 * threshold. On Enter the text is clamped, copied into the matching slider and label, then turned
 * into values in the active profile of the wireless Force Pro device held by the main window, sent
 * to the device and saved. Text that is empty or not an integer is replaced by the slider's
 * current value. The focus and selection handlers only show and place the caret through the
 * matching MoveCustomCaret method.
 */
using CS_CommonAPI;
using SharpDX.XInput;
using System;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static SharpDX.XInput.Controller;
using UserControl = System.Windows.Controls.UserControl;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : UserControl
    {
        /// <summary>
        /// Acts on keys before the text box sees them. Only Back, Delete and Return are acted on;
        /// every other key passes through with Handled left as the event set it. The whole body
        /// sits in a try whose catch is empty, so an exception at any step, such as a failed
        /// Convert or device call, ends the handler silently and keeps whatever changes were made
        /// up to that point.
        /// </summary>
        private void MyTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Back and Delete are left unhandled so the text box still performs its normal
                // deletion.
                if (e.Key == Key.Back || e.Key == Key.Delete)
                {
                    e.Handled = false;
                }
                else if(e.Key == Key.Return)
                {
                    // The sender is cast with as, so a sender that is not a TextBox skips all
                    // work, yet Enter is still marked handled below.
                    TextBox box = sender as TextBox;
                    if (box != null)
                    {
                        // Whitespace-only text counts as empty here and goes to the restore branch
                        // at the end, which rewrites the box from its slider.
                        if ((!string.IsNullOrEmpty(box.Text) && !string.IsNullOrWhiteSpace(box.Text)))
                        {
                            // IsNumeric uses int.TryParse, so text such as "-3" or " 7 " passes
                            // and is clamped next, while "2.5" or "abc" goes to the restore branch
                            // instead.
                            if (IsNumeric(box.Text))
                            {
                                // First of three passes over the same Tag: this one only rewrites
                                // box.Text into range, so the later passes can convert it with
                                // Convert.ToInt32. A tag that matches no case leaves the text
                                // unchanged.
                                switch (box.Tag as string)
                                {
                                    // Vibration boxes accept levels 0 to 5; for example 9 becomes
                                    // "5" and -2 becomes "0", while 3 is left as typed.
                                    case "TL":
                                        int value2;
                                        if (int.TryParse(box.Text, out value2))
                                        {
                                            if (value2 < 0)
                                            {
                                                box.Text = "0";
                                            }
                                            else if (value2 > 5)
                                            {
                                                box.Text = "5";
                                            }
                                        }
                                        else { box.Text = "0"; }
                                        break;

                                    // Same 0 to 5 clamp as the TL case; the second pass pairs this
                                    // box with Slider_RightImpluseTrigger.
                                    case "TR":
                                        int value4;
                                        if (int.TryParse(box.Text, out value4))
                                        {
                                            if (value4 < 0)
                                            {
                                                box.Text = "0";
                                            }
                                            else if (value4 > 5)
                                            {
                                                box.Text = "5";
                                            }
                                        }
                                        else { box.Text = "0"; }
                                        break;
                                    // Same 0 to 5 clamp; the second pass pairs this box with
                                    // Slider_LeftRumbleMotor.
                                    case "BL":
                                        int value6;
                                        if (int.TryParse(box.Text, out value6))
                                        {
                                            if (value6 < 0)
                                            {
                                                box.Text = "0";
                                            }
                                            else if (value6 > 5)
                                            {
                                                box.Text = "5";
                                            }
                                        }
                                        else { box.Text = "0"; }
                                        break;
                                    // Same 0 to 5 clamp; the second pass pairs this box with
                                    // Slider_RightRumbleMotor.
                                    case "BR":
                                        int value8;
                                        if (int.TryParse(box.Text, out value8))
                                        {
                                            if (value8 < 0)
                                            {
                                                box.Text = "0";
                                            }
                                            else if (value8 > 5)
                                            {
                                                box.Text = "5";
                                            }
                                        }
                                        else { box.Text = "0"; }
                                        break;
                                    // Dead zone is clamped to 0 to 50 and then capped at
                                    // STICK_ValueChart.CenterA.X, which Convert.ToInt32 rounds to
                                    // the nearest integer, ties to even. The checks are exclusive,
                                    // so 60 becomes "50" without the CenterA check; with CenterA.X
                                    // at 30, a typed 40 becomes "30" while 25 stays.
                                    case "DeadZone":
                                        int value12;
                                        if (int.TryParse(box.Text, out value12))
                                        {
                                            if (value12 < 0)
                                            {
                                                box.Text = "0";
                                            }
                                            else if (value12 > 50)
                                            {
                                                box.Text = "50";
                                            }
                                            else if (value12 > Convert.ToInt32(STICK_ValueChart.CenterA.X))
                                            {
                                                box.Text = Convert.ToInt32(STICK_ValueChart.CenterA.X).ToString();
                                            }
                                        }
                                        else { box.Text = "0"; }
                                        break;
                                    // Outer threshold is clamped to 70 to 100 and then raised to
                                    // at least STICK_ValueChart.CenterC.X, rounded by
                                    // Convert.ToInt32. With CenterC.X at 85, a typed 80 becomes
                                    // "85", 50 becomes "70" and 120 becomes "100".
                                    case "OT":
                                        int value14;
                                        if (int.TryParse(box.Text, out value14))
                                        {
                                            if (value14 < 70)
                                            {
                                                box.Text = "70";
                                            }
                                            else if (value14 > 100)
                                            {
                                                box.Text = "100";
                                            }
                                            else if (value14 < Convert.ToInt32(STICK_ValueChart.CenterC.X))
                                            {
                                                box.Text = Convert.ToInt32(STICK_ValueChart.CenterC.X).ToString();
                                            }
                                        }
                                        else { box.Text = "0"; }
                                        break;

                                }
                                // Second pass: the clamped text drives the slider and, for
                                // vibration boxes, the matching INFO label; for stick boxes it
                                // moves the chart's XMin or XMax edge instead.
                                switch (box.Tag as string)
                                {
                                    case "TL":
                                        Slider_LeftImpluseTrigger.Value = Convert.ToInt32(box.Text);
                                        // The label receives the same clamped text the box now
                                        // shows.
                                        INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = Convert.ToString(box.Text);
                                        break;
                                    case "TR":
                                        Slider_RightImpluseTrigger.Value = Convert.ToInt32(box.Text);
                                        INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = Convert.ToString(box.Text);
                                        break;
                                    case "BL":
                                        Slider_LeftRumbleMotor.Value = Convert.ToInt32(box.Text);
                                        INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = Convert.ToString(box.Text);
                                        break;
                                    case "BR":
                                        Slider_RightRumbleMotor.Value = Convert.ToInt32(box.Text);
                                        INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = Convert.ToString(box.Text);
                                        break;
                                    case "DeadZone":
                                        // XMin is read back from the slider after assignment, so
                                        // the chart shows the slider's value after any coercion
                                        // the slider applies to Value.
                                        STICK_Slider_DeadZone.Value = Convert.ToInt32(box.Text);
                                        STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                                        break;
                                    case "OT":
                                        STICK_Slider_OuterThreshold.Value = Convert.ToInt32(box.Text);
                                        STICK_ValueChart.XMax = STICK_Slider_OuterThreshold.Value;
                                        break;
                                }
                                // Third pass writes the profile. For any vibration box all four
                                // sliders are read again, not only the edited one, so after Enter
                                // the profile strengths match every vibration slider.
                                switch (box.Tag as string)
                                {
                                    case "TL":
                                    case "TR":
                                    case "BL":
                                    case "BR":
                                        // Each slider level 0 to 5 maps to a strength of 0, 50,
                                        // 62, 75, 87 or 100; for example level 3 stores 75.
                                        // Slider.Value is a double, so a value with no exact case
                                        // match, such as 2.5, leaves the stored strength
                                        // unchanged.
                                        switch (Slider_LeftImpluseTrigger.Value)
                                        {
                                            case 0:
                                                // GamePad_Profile is indexed by the device's current
                                                // Profile cast to int, so only the active profile is
                                                // changed.
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 0;
                                                break;
                                            case 1:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 50;
                                                break;
                                            case 2:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 62;
                                                break;
                                            case 3:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 75;
                                                break;
                                            case 4:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 87;
                                                break;
                                            case 5:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength = 100;
                                                break;
                                        }
                                        // Rumble motors use the same six-step table as the
                                        // triggers.
                                        switch (Slider_LeftRumbleMotor.Value)
                                        {
                                            case 0:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 0;
                                                break;
                                            case 1:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 50;
                                                break;
                                            case 2:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 62;
                                                break;
                                            case 3:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 75;
                                                break;
                                            case 4:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 87;
                                                break;
                                            case 5:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength = 100;
                                                break;
                                        }
                                        switch (Slider_RightImpluseTrigger.Value)
                                        {
                                            case 0:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 0;
                                                break;
                                            case 1:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 50;
                                                break;
                                            case 2:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 62;
                                                break;
                                            case 3:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 75;
                                                break;
                                            case 4:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 87;
                                                break;
                                            case 5:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength = 100;
                                                break;

                                        }
                                        switch (Slider_RightRumbleMotor.Value)
                                        {
                                            case 0:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 0;
                                                break;
                                            case 1:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 50;
                                                break;
                                            case 2:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 62;
                                                break;
                                            case 3:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 75;
                                                break;
                                            case 4:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 87;
                                                break;
                                            case 5:
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength = 100;
                                                break;

                                        }
                                        // While InitDeviceGetData is set, the new strengths stay
                                        // in the profile and are not sent to the device; the
                                        // profile is still saved at the end of the handler.
                                        if (!InitDeviceGetData)
                                        {
                                            // SetVibrationValue takes the strengths in the order
                                            // left trigger, right trigger, left rumble, right
                                            // rumble, which differs from the order they were
                                            // computed above.
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetVibrationValue(DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength
                                                , DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength
                                                , DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength
                                                , DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength);
                                        }
                                        break;
                                    // Both stick boxes share one path that rewrites dead zone and
                                    // outer threshold for both sticks from the two stick sliders,
                                    // so editing either value updates all four settings.
                                    case "DeadZone":
                                    case "OT":
                                        try
                                        {
                                            // The slider doubles are cast to byte, which drops any
                                            // fraction.
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Deadzone = (byte)(STICK_Slider_DeadZone.Value);
                                            // Both sticks receive the outer threshold from the
                                            // outer threshold slider.
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.OuterThreshold = (byte)(STICK_Slider_OuterThreshold.Value);
                                            // Left stick fields are written before
                                            // SetStickValue(1) and right stick fields before
                                            // SetStickValue(2), and each call is followed by Save;
                                            // keep this order if these steps are moved.
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(1);
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                                            STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                                            // The label is filled from the stored byte, so it
                                            // shows the truncated value rather than the slider's
                                            // double.
                                            INFO_LeftStickINFO_DeadZoneValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Deadzone.ToString();

                                            // The right stick's dead zone comes from the same
                                            // slider as the left stick's.
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Deadzone = (byte)(STICK_Slider_DeadZone.Value);
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.OuterThreshold = (byte)(STICK_Slider_OuterThreshold.Value);
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(2);
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                                            STICK_ValueChart.XMin = STICK_Slider_DeadZone.Value;
                                            INFO_RightStickINFO_DeadZoneValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Deadzone.ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            // Errors here are logged through the main window under
                                            // the name of the dead zone drag handler, and the
                                            // handler goes on to the final Save.
                                            DataCenter._MainWindow.ErrorLogMessagePrint($"{nameof(STICK_Slider_DeadZone_PreviewDragOver)}", ex);
                                        }
                                        break;
                                }
                                // Save runs after every numeric commit, including one whose tag
                                // matched no case above.
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                            }
                            else
                            {
                                // Non-numeric text is discarded and the box shows the slider's
                                // current value again; nothing is written to the profile or
                                // device.
                                switch (box.Tag as string)
                                {
                                    case "TL":
                                        box.Text = Slider_LeftImpluseTrigger.Value.ToString();
                                        break;

                                    case "TR":
                                        box.Text = Slider_RightImpluseTrigger.Value.ToString();
                                        break;
                                    case "BL":
                                        box.Text = Slider_LeftRumbleMotor.Value.ToString();
                                        break;

                                    case "BR":
                                        box.Text = Slider_RightRumbleMotor.Value.ToString();
                                        break;
                                    case "DeadZone":
                                        box.Text = STICK_Slider_DeadZone.Value.ToString();
                                        break;

                                    // The OT box is reset to the fixed text "10" rather than read
                                    // from STICK_Slider_OuterThreshold.
                                    case "OT":
                                        box.Text = "10";
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Empty or whitespace text is restored the same way as non-numeric
                            // text.
                            switch (box.Tag as string)
                            {
                                case "TL":
                                    box.Text = Slider_LeftImpluseTrigger.Value.ToString();
                                    break;
                                case "TR":
                                    box.Text = Slider_RightImpluseTrigger.Value.ToString();
                                    break;
                                case "BL":
                                    box.Text = Slider_LeftRumbleMotor.Value.ToString();
                                    break;
                                case "BR":
                                    box.Text = Slider_RightRumbleMotor.Value.ToString();
                                    break;
                                case "DeadZone":
                                    box.Text = STICK_Slider_DeadZone.Value.ToString();
                                    break;

                                case "OT":
                                    box.Text = "10";
                                    break;
                            }
                        }
                    }
                    // Marking Return handled keeps the text box from processing the key further.
                    e.Handled = true;
                }

            }
            catch
            {

            }
        }
        /// <summary>
        /// Returns true when the text holds only the digits 0 to 9: the pattern matches any run of
        /// other characters, so "12" gives true and "1a" or "-1" gives false. An empty string has
        /// nothing to match and gives true. A new Regex is built on each call.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            Regex regex = new Regex("[^0-9]+"); // regex that matches disallowed text
            return !regex.IsMatch(text);
        }
        /// <summary>
        /// Tells whether the text parses as a 32-bit int; a number beyond int's range, such as
        /// "3000000000", fails and counts as non-numeric.
        /// </summary>
        private bool IsNumeric(string text)
        {
            if (int.TryParse(text, out int test)) { return true; }
            return false;
        }
        /// <summary>
        /// Shows the caret element that belongs to the focused box and places it with its
        /// MoveCustomCaret method. The tags handled here are TL, TR, BL, BR, DeadZone and
        /// OuterThreshold; any other tag leaves every caret as it is.
        /// </summary>
        private void Slider_Valuebox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box != null)
            {
                switch (box.Tag as string)
                {
                    case "TL":
                        Caret_TL.Visibility = Visibility.Visible;
                        MoveCustomCaret_TL();
                        break;
                    case "TR":
                        Caret_TR.Visibility = Visibility.Visible;
                        MoveCustomCaret_TR();
                        break;
                    case "BL":
                        Caret_BL.Visibility = Visibility.Visible;
                        MoveCustomCaret_BL();
                        break;
                    case "BR":
                        Caret_BR.Visibility = Visibility.Visible;
                        MoveCustomCaret_BR();
                        break;
                    case "DeadZone":
                        Caret_DeadZone.Visibility = Visibility.Visible;
                        MoveCustomCaret_DZ();
                        break;
                    case "OuterThreshold":
                        Caret_OuterThreshold.Visibility = Visibility.Visible;
                        MoveCustomCaret_OT();
                        break;
                }
            }
        }
        /// <summary>
        /// Repositions the caret when the selection or caret position in a box changes. It only
        /// moves the caret, so the caret is visible only if Slider_Valuebox_GotFocus already showed
        /// it; the tag set is the same as in that handler.
        /// </summary>
        private void Slider_Valuebox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box != null)
            {
                switch (box.Tag as string)
                {
                    case "TL":
                        MoveCustomCaret_TL();
                        break;
                    case "TR":
                        MoveCustomCaret_TR();
                        break;
                    case "BL":
                        MoveCustomCaret_BL();
                        break;
                    case "BR":
                        MoveCustomCaret_BR();
                        break;
                    case "DeadZone":
                        MoveCustomCaret_DZ();
                        break;
                    case "OuterThreshold":
                        MoveCustomCaret_OT();
                        break;
                }
            }
        }
    }
}
