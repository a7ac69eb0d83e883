/*
 * Handles the value text boxes and mapping combo boxes of the wireless gamepad control. When a
 * value box loses focus, its text is checked, clamped to 0–100 and pushed into the matching
 * slider. The four vibration sliders are then turned into profile strengths, sent to the device
 * unless InitDeviceGetData is set, and saved. Helper methods move a caret element to the text
 * box's caret position. The M1 and M2 combo box handlers switch which sub-list is visible and,
 * unless the device's GetReturn flag is set, send the current four button mappings, save the
 * profile and report an action string to the SDK.
 */
using HidSharp;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using static UC_Gaming_Gear.UC_GamePad_ForceProW;

namespace UC_Gaming_Gear
{
    /// <summary>
    /// UC_GamePad_ForceProW.xaml 的互動邏輯
    /// </summary>
    public partial class UC_GamePad_ForceProW : UserControl
    {
        #region UI Init and Info Message
        /// <summary>
        /// Runs when a value box loses focus; the box's Tag string picks which caret, slider and
        /// info label it drives. A Tag other than the six listed matches no case in any switch, so
        /// the box only has its text checked, and on the numeric path the strengths are still
        /// recomputed, sent and saved.
        /// </summary>
        private void Slider_Valuebox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // Hide the caret element that belongs to this box now that focus has gone; the
                // MoveCustomCaret_ helpers below are what position these elements.
                switch (textBox.Tag)
                {
                    case "TL":
                        Caret_TL.Visibility = Visibility.Hidden;
                        break;
                    case "TR":
                        Caret_TR.Visibility = Visibility.Hidden;
                        break;
                    case "BL":
                        Caret_BL.Visibility = Visibility.Hidden;
                        break;
                    case "BR":
                        Caret_BR.Visibility = Visibility.Hidden;
                        break;
                    case "DeadZone":
                        Caret_DeadZone.Visibility = Visibility.Hidden;
                        break;
                    case "OuterThreshold":
                        Caret_OuterThreshold.Visibility = Visibility.Hidden;
                        break;
                }

                // An empty or whitespace-only box is refilled with its slider's current value, and
                // nothing is sent or saved on this path. DeadZone and OuterThreshold have no case
                // here, so those boxes stay blank.
                if (string.IsNullOrEmpty(textBox.Text) || string.IsNullOrWhiteSpace(textBox.Text))
                {
                    switch (textBox.Tag)
                    {
                        case "TL":
                            textBox.Text = Convert.ToString(Slider_LeftImpluseTrigger.Value);
                            break;
                        case "TR":
                            textBox.Text = Convert.ToString(Slider_RightImpluseTrigger.Value);
                            break;
                        case "BL":
                            textBox.Text = Convert.ToString(Slider_LeftRumbleMotor.Value);
                            break;
                        case "BR":
                            textBox.Text = Convert.ToString(Slider_RightRumbleMotor.Value);
                            break;
                    }
                }
                else
                {
                    // IsNumeric screens the text first; the int parse below then decides the final
                    // value.
                    if (IsNumeric(textBox.Text))
                    {
                        // Clamp to 0..100 by rewriting the text: 150 becomes "100" and -5 becomes
                        // "0", while 42 keeps its text as typed.
                        if (int.TryParse(textBox.Text, out int inputValue))
                        {
                            if (inputValue < 0)
                                textBox.Text = "0";
                            else if (inputValue > 100)
                                textBox.Text = "100";
                        }
                        else
                        {
                            // Text that passes IsNumeric but fails int parsing (for instance a
                            // number beyond the Int32 range, if IsNumeric admits it) is replaced
                            // with 0.
                            textBox.Text = "0";
                        }

                        // Push the checked value into the slider and, for the four vibration
                        // boxes, into the matching info label as well. OuterThreshold has no case
                        // here, so its value is not applied to any slider by this handler.
                        switch (textBox.Tag)
                        {
                            case "TL":
                                Slider_LeftImpluseTrigger.Value = Convert.ToInt32(textBox.Text);
                                INFO_LeftImpulseTriggerINFO_VibrationStrengthValue.Text = Convert.ToString(textBox.Text);
                                break;
                            case "TR":
                                Slider_RightImpluseTrigger.Value = Convert.ToInt32(textBox.Text);
                                INFO_RightImpulseTriggerINFO_VibrationStrengthValue.Text = Convert.ToString(textBox.Text);
                                break;
                            case "BL":
                                Slider_LeftRumbleMotor.Value = Convert.ToInt32(textBox.Text);
                                INFO_LeftImpulseMotorINFO_VibrationStrengthValue.Text = Convert.ToString(textBox.Text);
                                break;
                            case "BR":
                                Slider_RightRumbleMotor.Value = Convert.ToInt32(textBox.Text);
                                INFO_RightImpulseMotorINFO_VibrationStrengthValue.Text = Convert.ToString(textBox.Text);
                                break;
                            case "DeadZone":
                                STICK_Slider_DeadZone.Value = Convert.ToInt32(textBox.Text);
                                // When readstick is true only the slider moves, and
                                // ApplyDeadZoneValue is skipped.
                                if (!readstick)
                                    ApplyDeadZoneValue();
                                break;
                        }

                        // Turn each slider level into a strength in the currently selected
                        // profile: levels 0..5 give 0, 50, 62, 75, 87, 100, about 12.5 more per
                        // step after level 1 with the half dropped (62.5 → 62, 87.5 → 87). A
                        // slider value outside 0..5, or one with a fraction, matches no case and
                        // leaves that strength unchanged. All four sliders are converted on every
                        // call, not only the one that was edited.
                        switch (Slider_LeftImpluseTrigger.Value)
                        {
                            case 0:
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
                        // Same level table for the left rumble motor; for example, slider level 3
                        // stores 75.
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

                        // Same table for the right trigger; for example, level 1 stores 50.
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
                        // Same table for the right rumble motor; level 0 stores 0.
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
                        // The four strengths are read back from the profile that the switches
                        // above just filled and are sent to the device together, so the order of
                        // those switches does not change the result. While InitDeviceGetData is
                        // true nothing is sent, but the profile is still saved below.
                        if (!InitDeviceGetData)
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetVibrationValue(
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftImpulseTrigger.VibrationStrength,
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightImpulseTrigger.VibrationStrength,
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftRumbleMotor.VibrationStrength,
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightRumbleMotor.VibrationStrength);

                        // Save runs on every numeric commit, including DeadZone and unrecognised
                        // tags, and whether or not the device was written.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                    }
                    else
                    {
                        // Non-numeric text is discarded and the box shows its slider's value
                        // again; as with blank text, DeadZone and OuterThreshold boxes are left as
                        // typed.
                        switch (textBox.Tag)
                        {
                            case "TL":
                                textBox.Text = Convert.ToString(Slider_LeftImpluseTrigger.Value);
                                break;
                            case "TR":
                                textBox.Text = Convert.ToString(Slider_RightImpluseTrigger.Value);
                                break;
                            case "BL":
                                textBox.Text = Convert.ToString(Slider_LeftRumbleMotor.Value);
                                break;
                            case "BR":
                                textBox.Text = Convert.ToString(Slider_RightRumbleMotor.Value);
                                break;
                        }
                    }
                }
            }
        }

        #endregion
        #region TOOL

        #region Valuebox Function
        /// <summary>
        /// Place the TL caret element at the top-left of the character rect at the text box's caret
        /// index, using those text-box coordinates directly as Canvas offsets.
        /// </summary>
        private void MoveCustomCaret_TL()
        {
            Point downpoint = Slider_LeftImpluseTrigger_Valuebox.GetRectFromCharacterIndex(Slider_LeftImpluseTrigger_Valuebox.CaretIndex).Location;
            // GetRectFromCharacterIndex can return an empty rect with infinite coordinates, for
            // example before layout. Each axis is set only when finite, so the caret keeps its
            // last position on any axis that comes back infinite.
            if (!Double.IsInfinity(downpoint.X))
                Canvas.SetLeft(Caret_TL, downpoint.X);
            if (!Double.IsInfinity(downpoint.Y))
                Canvas.SetTop(Caret_TL, downpoint.Y);
        }
        /// <summary>
        /// Same positioning for the left rumble box and its BL caret.
        /// </summary>
        private void MoveCustomCaret_BL()
        {
            Point downpoint = Slider_LeftRumbleMotor_Valuebox.GetRectFromCharacterIndex(Slider_LeftRumbleMotor_Valuebox.CaretIndex).Location;
            if (!Double.IsInfinity(downpoint.X))
                Canvas.SetLeft(Caret_BL, downpoint.X);
            if (!Double.IsInfinity(downpoint.Y))
                Canvas.SetTop(Caret_BL, downpoint.Y);
        }
        /// <summary>
        /// Same positioning for the right trigger box and its TR caret.
        /// </summary>
        private void MoveCustomCaret_TR()
        {
            Point downpoint = Slider_RightImpluseTrigger_Valuebox.GetRectFromCharacterIndex(Slider_RightImpluseTrigger_Valuebox.CaretIndex).Location;
            if (!Double.IsInfinity(downpoint.X))
                Canvas.SetLeft(Caret_TR, downpoint.X);
            if (!Double.IsInfinity(downpoint.Y))
                Canvas.SetTop(Caret_TR, downpoint.Y);
        }
        /// <summary>
        /// Same positioning for the right rumble box and its BR caret.
        /// </summary>
        private void MoveCustomCaret_BR()
        {
            Point downpoint = Slider_RightRumbleMotor_Valuebox.GetRectFromCharacterIndex(Slider_RightRumbleMotor_Valuebox.CaretIndex).Location;
            if (!Double.IsInfinity(downpoint.X))
                Canvas.SetLeft(Caret_BR, downpoint.X);
            if (!Double.IsInfinity(downpoint.Y))
                Canvas.SetTop(Caret_BR, downpoint.Y);
        }

        /// <summary>
        /// Same positioning for the dead zone box and its caret.
        /// </summary>
        private void MoveCustomCaret_DZ()
        {
            Point downpoint = Slider_DeadZone_Valuebox.GetRectFromCharacterIndex(Slider_DeadZone_Valuebox.CaretIndex).Location;
            if (!Double.IsInfinity(downpoint.X))
                Canvas.SetLeft(Caret_DeadZone, downpoint.X);
            if (!Double.IsInfinity(downpoint.Y))
                Canvas.SetTop(Caret_DeadZone, downpoint.Y);
        }
        /// <summary>
        /// Same positioning for the outer threshold box and its caret.
        /// </summary>
        private void MoveCustomCaret_OT()
{
    Point downpoint = Slider_OuterThreshold_Valuebox.GetRectFromCharacterIndex(Slider_OuterThreshold_Valuebox.CaretIndex).Location;
    if (!Double.IsInfinity(downpoint.X))
        Canvas.SetLeft(Caret_OuterThreshold, downpoint.X);
    if (!Double.IsInfinity(downpoint.Y))
        Canvas.SetTop(Caret_OuterThreshold, downpoint.Y);
}
        #endregion


        #endregion

        #region UI Event
        /// <summary>
        /// Switches M1 between its button list (index 0), its stick list (index 1) and neither
        /// (index 2), then sends all four mappings. Unlike the other handlers here, it runs without
        /// Dispatcher.Invoke.
        /// </summary>
        private void ComboBox_M1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                    // -1 means no item is selected; in that case nothing is shown, logged or sent.
                    if (ComboBox_M1.SelectedIndex != -1)
                    {
                        switch (ComboBox_M1.SelectedIndex)
                        {
                            case 0:
                                ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M1_ButtonMap.Visibility = Visibility.Visible;
                                ComboBox_M1_StickMap.Visibility = Visibility.Hidden;
                                // The button title is assigned twice in each case and the second
                                // assignment is the one that stays; here both assignments are
                                // Visible.
                                ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M1_StickMap_Title.Visibility = Visibility.Hidden;

                                // Give the button list a default selection. Changing SelectedIndex
                                // raises the list's SelectionChanged event, so if
                                // ComboBox_M1_ButtonMap_SelectionChanged is attached to it, that
                                // handler can send and save on its own before this one does,
                                // because the list is already visible by then.
                                if (ComboBox_M1_ButtonMap.SelectedIndex == -1)
                                    ComboBox_M1_ButtonMap.SelectedIndex = 0;
                                break;
                            case 1:
                                ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M1_ButtonMap.Visibility = Visibility.Hidden;
                                ComboBox_M1_StickMap.Visibility = Visibility.Visible;
                                // Because the later assignment wins, the button title ends up
                                // Hidden in stick mode.
                                ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Hidden;
                                ComboBox_M1_StickMap_Title.Visibility = Visibility.Visible;

                                if (ComboBox_M1_StickMap.SelectedIndex == -1)
                                    ComboBox_M1_StickMap.SelectedIndex = 0;
                                break;
                            // Index 2 collapses the button list and its title so that they take no
                            // layout space, while the stick list and its title are only hidden.
                            case 2:
                                ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M1_ButtonMap.Visibility = Visibility.Collapsed;
                                ComboBox_M1_StickMap.Visibility = Visibility.Hidden;
                                ComboBox_M1_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M1_StickMap_Title.Visibility = Visibility.Hidden;
                                break;
                        }

                        // The log line reports the button list's index, whatever mode M1 is in.
                        DataCenter._MainWindow.ProgramLogMessagePrint("Mapping M1 Selectchange : " + ComboBox_M1_ButtonMap.SelectedIndex.ToString());
                        // GetReturn gates device writes in these handlers. While it is true, only
                        // visibility changes, and nothing is sent, saved or reported to the SDK.
                        if (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn)
                        {
                            // GetMappingUIValue runs first; then the four Mapping_M values are
                            // read from the current profile and sent together, so a change to M1
                            // resends M2–M4 as well.
                            GetMappingUIValue(false, false, false, false, 0, 0);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue(
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                            // The action name ends with M1's mode index; for example, index 1
                            // gives "Gampad_FORCEPRO_Mapping_M1_1".
                            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_Mapping_M1_" + ComboBox_M1.SelectedIndex);
                        }

                    }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with their inner exception, source and message, and are
                // not rethrown.
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ComboBox_M1_SelectionChanged\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// Sends the mappings when a button is picked for M1. All three checks must pass: an item
        /// is selected, the list is visible (M1 is in button mode) and GetReturn is false. The
        /// visibility check keeps this handler from sending while M1 is in another mode.
        /// </summary>
        private void ComboBox_M1_ButtonMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Dispatcher.Invoke runs the body on the control's dispatcher thread and waits for
                // it. An exception thrown inside comes back out of Invoke, so the catch below
                // still logs it.
                Dispatcher.Invoke(() =>
                {
                    if (ComboBox_M1_ButtonMap.SelectedIndex != -1 && ComboBox_M1_ButtonMap.Visibility == Visibility.Visible && !DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn)
                    {
                            GetMappingUIValue(false, false, false, false, 0, 0);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue(
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_Mapping_M1_Button_" + ComboBox_M1_ButtonMap.SelectedIndex);
                    }
                    else
                        DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M1_ButtonMap_SelectionChanged", "ComboBox_M1_ButtonMap.SelectedIndex = -1");
                });

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ComboBox_M1_ButtonMap_SelectionChanged\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        /// <summary>
        /// Stick-list counterpart of the button handler. It is gated the same way by selection,
        /// visibility and GetReturn, and it reports "_Stick_" plus the list index to the SDK.
        /// </summary>
        private void ComboBox_M1_StickMap_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The body runs through Dispatcher.Invoke as well, so its exceptions also reach
                // the catch below.
                Dispatcher.Invoke(() =>
                {
                    if (ComboBox_M1_StickMap.SelectedIndex != -1 && ComboBox_M1_StickMap.Visibility == Visibility.Visible && !DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn)
                    {
                            GetMappingUIValue(false, false, false, false, 0, 0);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue(
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_Mapping_M1_Stick_" + ComboBox_M1_StickMap.SelectedIndex);
                    }
                    else
                        DataCenter._MainWindow.ProgramLogMessagePrint("ComboBox_M1_StickMap_SelectionChanged", "ComboBox_M1_StickMap.SelectedIndex = -1");
                });

            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ComboBox_M1_StickMap_SelectionChanged\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }

        /// <summary>
        /// M2 version of the M1 mode switch, run through Dispatcher.Invoke. It writes no log line
        /// on change, and in mode 2 it hides the button list rather than collapsing it, so the list
        /// keeps its layout space.
        /// </summary>
        private void ComboBox_M2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                        // With no selection (-1), neither visibility nor the device is touched.
                        if (ComboBox_M2.SelectedIndex != -1)
                    {
                        switch (ComboBox_M2.SelectedIndex)
                        {
                            case 0:
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M2_ButtonMap.Visibility = Visibility.Visible;
                                ComboBox_M2_StickMap.Visibility = Visibility.Hidden;
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M2_StickMap_Title.Visibility = Visibility.Hidden;

                                // Setting a default index here raises the button list's
                                // SelectionChanged event before this handler sends anything.
                                if (ComboBox_M2_ButtonMap.SelectedIndex == -1)
                                    ComboBox_M2_ButtonMap.SelectedIndex = 0;
                                break;
                            case 1:
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Visible;
                                ComboBox_M2_ButtonMap.Visibility = Visibility.Hidden;
                                ComboBox_M2_StickMap.Visibility = Visibility.Visible;
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Hidden;
                                ComboBox_M2_StickMap_Title.Visibility = Visibility.Visible;

                                // The stick list likewise gets index 0 as its default when it has
                                // no selection.
                                if (ComboBox_M2_StickMap.SelectedIndex == -1)
                                    ComboBox_M2_StickMap.SelectedIndex = 0;
                                break;
                            case 2:
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Hidden;
                                ComboBox_M2_ButtonMap.Visibility = Visibility.Hidden;
                                ComboBox_M2_StickMap.Visibility = Visibility.Hidden;
                                // Only the button title is collapsed in mode 2; the later
                                // assignment replaces the Hidden set just above.
                                ComboBox_M2_ButtonMap_Title.Visibility = Visibility.Collapsed;
                                ComboBox_M2_StickMap_Title.Visibility = Visibility.Hidden;
                                break;
                        }


                        // Same GetReturn gate as M1: while it is true, only visibility is updated.
                        if (!DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetReturn)
                        {
                            // As for M1, all four profile mappings are resent after
                            // GetMappingUIValue runs, not only M2.
                            GetMappingUIValue(false, false, false, false, 0, 0);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetButtonsValue(
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M1,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M2,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M3,
                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].Mapping_M4);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                            // The action name carries M2's mode index; for example, mode 2 gives
                            // "Gampad_FORCEPRO_Mapping_M2_2".
                            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_Mapping_M2_" + ComboBox_M2.SelectedIndex);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Exceptions from inside the Invoke body end up here and are only logged.
                DataCenter._MainWindow.ErrorLogMessagePrint("Function : ComboBox_M2_SelectionChanged\n\tInnerException : " + ex.InnerException + "\n\tSource : " + ex.Source + "\n\tMessage : " + ex.Message + "\n");
            }
        }
        #endregion
    }
}
