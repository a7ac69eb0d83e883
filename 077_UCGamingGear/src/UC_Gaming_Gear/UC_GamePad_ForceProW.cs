/*
 * Edits the analog-stick settings of the wireless gamepad from WPF controls: a three-point
 * response-curve chart, dead-zone and outer-threshold sliders with matching text boxes, a mode
 * combo box and invert checkboxes. Each handler writes into the active entry of GamePad_Profile,
 * picked by casting Profile to int. It then pushes that entry to the device with SetStickValue or
 * a stick-mode call, passing 1 for the left stick and 2 for the right. After that it calls Save
 * and reports an action name through SendActionToSDK. The readstick and InitDeviceGetData flags
 * gate those writes, the Left and Right toggle buttons pick which stick a per-stick handler
 * changes, and errors are logged or swallowed so they do not escape the event.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using UC_Gaming_Gear;

namespace UC_Gaming_Gear
{
    public partial class UC_GamePad_ForceProW : UserControl
    {
        /// <summary>
        /// Copies the chart's three control points into the response curve of both sticks, pushes
        /// both sticks, saves, refreshes the info labels and finally calls UpdateStick with the
        /// same sender and arguments. Its event-handler signature lets it be attached to an event
        /// as well as called directly.
        /// </summary>
        public void SetStick(object sender, EventArgs e)
        {
            try
            {
                // While readstick is set, nothing reaches the profile or the device; the only
                // effect is the word "readstick" in the program log, so curve edits made while the
                // flag is up are dropped rather than queued.
                if (!this.readstick)
                {
                    // Chart X goes in unchanged and chart Y is flipped against 100, with the byte
                    // cast dropping any fraction: CenterA at (25.7, 60) stores CurvePoint_1 as
                    // [25, 40]. Index 0 of every curve point holds X and index 1 holds Y.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[0] = (byte)this.STICK_ValueChart.CenterA.X;
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[1] = (byte)(100.0 - this.STICK_ValueChart.CenterA.Y);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[0] = (byte)this.STICK_ValueChart.CenterB.X;
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[1] = (byte)(100.0 - this.STICK_ValueChart.CenterB.Y);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[0] = (byte)this.STICK_ValueChart.CenterC.X;
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[1] = (byte)(100.0 - this.STICK_ValueChart.CenterC.Y);
                    // The right stick receives exactly the same three points as the left, so this
                    // method always leaves both sticks with one shared curve.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_1[0] = (byte)this.STICK_ValueChart.CenterA.X;
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_1[1] = (byte)(100.0 - this.STICK_ValueChart.CenterA.Y);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_2[0] = (byte)this.STICK_ValueChart.CenterB.X;
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_2[1] = (byte)(100.0 - this.STICK_ValueChart.CenterB.Y);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_3[0] = (byte)this.STICK_ValueChart.CenterC.X;
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_3[1] = (byte)(100.0 - this.STICK_ValueChart.CenterC.Y);
                    // The left stick is pushed first, then the calling thread pauses 50 ms before
                    // the right stick is pushed, and Save runs only once both writes have been
                    // issued.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(1);
                    System.Threading.Thread.Sleep(50);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(2);
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                    // Two SDK actions are sent, one per stick, after the save rather than before
                    // it.
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetLeftStick");
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetRightStick");
                    // The dead-zone labels are read back from the profile, not from the slider,
                    // while both outer-threshold labels are set to the literal 100 rather than to
                    // a profile value.
                    this.INFO_LeftStickINFO_DeadZoneValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Deadzone.ToString();
                    this.INFO_LeftStickINFO_OuterThresholdValue.Text = 100.ToString();
                    this.INFO_RightStickINFO_DeadZoneValue.Text = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Deadzone.ToString();
                    this.INFO_RightStickINFO_OuterThresholdValue.Text = 100.ToString();
                    // UpdateStick runs last, after the profile, the device, the SDK and the labels
                    // have all been updated.
                    this.UpdateStick(sender, e);
                }
                else
                {
                    DataCenter._MainWindow.ProgramLogMessagePrint("readstick");
                }
            }
            catch (Exception value)
            {
                // An exception at any step is logged under "SetStick"; fields already written to
                // the profile before the failure keep their new values.
                DataCenter._MainWindow.ErrorLogMessagePrint("SetStick", value);
            }
        }

        /// <summary>
        /// Keeps the dead-zone slider no higher than the X of the chart's first control point, then
        /// mirrors the slider into its value box and into the chart's XMin. Only the screen changes
        /// here; the profile and device are written on mouse release or Enter.
        /// </summary>
        private void STICK_Slider_DeadZone_PreviewDragOver(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Convert.ToInt32 rounds to the nearest whole number, with halves going to the
                // even one: CenterA.X of 30.6 gives a cap of 31, so a slider at 40 is pulled back
                // to 31, while a slider at 25 is left alone.
                bool flag = this.STICK_Slider_DeadZone.Value > (double)Convert.ToInt32(this.STICK_ValueChart.CenterA.X);
                if (flag)
                {
                    this.STICK_Slider_DeadZone.Value = (double)Convert.ToInt32(this.STICK_ValueChart.CenterA.X);
                }
                // The value box may not exist yet when this handler runs; in that case the
                // mirroring is skipped and only the chart is updated.
                bool flag2 = this.Slider_DeadZone_Valuebox != null;
                if (flag2)
                {
                    this.Slider_DeadZone_Valuebox.Text = this.STICK_Slider_DeadZone.Value.ToString();
                }
                // XMin is taken after the cap has been applied, so the chart is never given a
                // value above the first control point's rounded X.
                this.STICK_ValueChart.XMin = this.STICK_Slider_DeadZone.Value;
            }
            catch (Exception value)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Slider_DeadZone_PreviewDragOver", value);
            }
        }

        /// <summary>
        /// The outer-threshold slider is held no lower than the X of the chart's third control
        /// point, rounded the same way: CenterC.X of 79.5 rounds to 80, so a slider at 70 is pushed
        /// up to 80. Unlike the dead-zone case, the chart itself is not changed.
        /// </summary>
        private void STICK_Slider_OuterThreshold_PreviewDragOver(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                bool flag = this.STICK_Slider_OuterThreshold.Value < (double)Convert.ToInt32(this.STICK_ValueChart.CenterC.X);
                if (flag)
                {
                    this.STICK_Slider_OuterThreshold.Value = (double)Convert.ToInt32(this.STICK_ValueChart.CenterC.X);
                }
                // The same null check lets the handler run before the value box exists.
                bool flag2 = this.Slider_OuterThreshold_Valuebox != null;
                if (flag2)
                {
                    this.Slider_OuterThreshold_Valuebox.Text = this.STICK_Slider_OuterThreshold.Value.ToString();
                }
            }
            catch (Exception value)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Slider_OuterThreshold_PreviewDragOver", value);
            }
        }

        /// <summary>
        /// On release of the outer-threshold slider, writes the value to one stick only. Left takes
        /// priority when its toggle is checked, Right is used otherwise, and if neither toggle is
        /// checked nothing is written.
        /// </summary>
        private void STICK_Slider_OuterThreshold_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                bool flag = !this.readstick;
                if (flag)
                {
                    // IsChecked is a nullable bool, so comparing with true treats both false and
                    // null as not checked.
                    bool flag2 = this.STICK_Button_Left.IsChecked == true;
                    if (flag2)
                    {
                        // The byte cast drops the fraction, so a slider value of 87.9 is stored as
                        // 87.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.OuterThreshold = (byte)this.STICK_Slider_OuterThreshold.Value;
                        // The profile field is written before SetStickValue, because the push
                        // sends whatever the profile entry holds for stick 1.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(1);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        this.INFO_LeftStickINFO_OuterThresholdValue.Text = this.STICK_Slider_OuterThreshold.Value.ToString();
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetLeftOuterThreshold");
                    }
                    else
                    {
                        bool flag3 = this.STICK_Button_Right.IsChecked == true;
                        if (flag3)
                        {
                            // Same sequence for the right stick, pushed as stick 2.
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.OuterThreshold = (byte)this.STICK_Slider_OuterThreshold.Value;
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(2);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                            this.INFO_RightStickINFO_OuterThresholdValue.Text = this.STICK_Slider_OuterThreshold.Value.ToString();
                            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetRightOuterThreshold");
                        }
                    }
                }
            }
            catch (Exception value)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Slider_OuterThreshold_PreviewDragOver", value);
            }
        }

        /// <summary>
        /// Dead-zone release goes through only while readstick is clear; this method has no try of
        /// its own because ApplyDeadZoneValue catches and logs its own exceptions.
        /// </summary>
        private void STICK_Slider_DeadZone_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bool flag = !this.readstick;
            if (flag)
            {
                this.ApplyDeadZoneValue();
            }
        }

        /// <summary>
        /// Writes the dead-zone slider value to both sticks whatever the Left and Right toggles
        /// say, pushing and saving each stick in turn, so Save runs twice per call. It is shared by
        /// the slider release and the Enter-key path of the text box.
        /// </summary>
        private void ApplyDeadZoneValue()
        {
            try
            {
                // The byte cast truncates the slider value, for example 12.8 becomes 12.
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Deadzone = (byte)this.STICK_Slider_DeadZone.Value;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(1);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                // The label shows the slider value, not the stored byte.
                this.INFO_LeftStickINFO_DeadZoneValue.Text = this.STICK_Slider_DeadZone.Value.ToString();
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetLeftDeadZone");
                // The right-stick half starts only after the left stick has been pushed and saved;
                // an exception in the left half skips it entirely and is logged under
                // "ApplyDeadZoneValue".
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Deadzone = (byte)this.STICK_Slider_DeadZone.Value;
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(2);
                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                this.INFO_RightStickINFO_DeadZoneValue.Text = this.STICK_Slider_DeadZone.Value.ToString();
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetRightDeadZone");
            }
            catch (Exception value)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("ApplyDeadZoneValue", value);
            }
        }

        /// <summary>
        /// Per-stick variant of the mode change: for the selected stick only, it stores the chart
        /// curve and the combo index, pushes them with SetStickmode_98_Single, saves, reads the
        /// stick back with GetStickValue and then labels the stick from the mode found in the
        /// profile.
        /// </summary>
        private void STICK_ComboBox_Mode_SelectionChanged_back(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // While InitDeviceGetData is true the handler does nothing, so selection changes
                // made while that flag is up are not written back.
                bool initDeviceGetData = this.InitDeviceGetData;
                if (!initDeviceGetData)
                {
                    bool flag = this.STICK_Button_Left.IsChecked == true;
                    if (flag)
                    {
                        // The curve is captured together with the mode, using the same X as-is and
                        // Y flipped against 100 as in SetStick.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[0] = (byte)this.STICK_ValueChart.CenterA.X;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_1[1] = (byte)(100.0 - this.STICK_ValueChart.CenterA.Y);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[0] = (byte)this.STICK_ValueChart.CenterB.X;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_2[1] = (byte)(100.0 - this.STICK_ValueChart.CenterB.Y);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[0] = (byte)this.STICK_ValueChart.CenterC.X;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.CurvePoint_3[1] = (byte)(100.0 - this.STICK_ValueChart.CenterC.Y);
                        // The combo's SelectedIndex is cast straight to a byte and stored as the
                        // stick mode, with no range check.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Stickmode = (byte)this.STICK_ComboBox_Mode.SelectedIndex;
                        // Order matters: push, save, then GetStickValue, and only then is
                        // Stickmode read for the label, so the label follows the profile after the
                        // read-back rather than the combo index.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickmode_98_Single(1);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(1);
                        byte stickmode = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Stickmode;
                        // Modes 0 to 4 are fixed presets and disable the chart; 5 and 6 are the
                        // custom modes and enable it for dragging. Any other value matches no case
                        // and leaves both the label and the chart's enabled state unchanged.
                        switch (stickmode)
                        {
                            case 0:
                                // TryFindResource returns null when the key is missing, and "as
                                // string" also gives null for a non-string resource, so the label
                                // can end up empty instead of throwing.
                                this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_FPSGamingMode") as string);
                                this.STICK_ValueChart.IsEnabled = false;
                                break;
                            case 1:
                                this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_FPSSniperMode") as string);
                                this.STICK_ValueChart.IsEnabled = false;
                                break;
                            case 2:
                                this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_InfiltrationMode") as string);
                                this.STICK_ValueChart.IsEnabled = false;
                                break;
                            case 3:
                                this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_AcadeFightingMode") as string);
                                this.STICK_ValueChart.IsEnabled = false;
                                break;
                            case 4:
                                this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_RacingSportingMode") as string);
                                this.STICK_ValueChart.IsEnabled = false;
                                break;
                            case 5:
                                this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_Custom1") as string);
                                this.STICK_ValueChart.IsEnabled = true;
                                break;
                            case 6:
                                this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_Custom2") as string);
                                this.STICK_ValueChart.IsEnabled = true;
                                break;
                        }
                        // The SDK is told only after the label and chart state are set.
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetLeftStickMode");
                    }
                    else
                    {
                        // The right-stick branch repeats the left one with stick 2 and the
                        // right-stick label.
                        bool flag2 = this.STICK_Button_Right.IsChecked == true;
                        if (flag2)
                        {
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_1[0] = (byte)this.STICK_ValueChart.CenterA.X;
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_1[1] = (byte)(100.0 - this.STICK_ValueChart.CenterA.Y);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_2[0] = (byte)this.STICK_ValueChart.CenterB.X;
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_2[1] = (byte)(100.0 - this.STICK_ValueChart.CenterB.Y);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_3[0] = (byte)this.STICK_ValueChart.CenterC.X;
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.CurvePoint_3[1] = (byte)(100.0 - this.STICK_ValueChart.CenterC.Y);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Stickmode = (byte)this.STICK_ComboBox_Mode.SelectedIndex;
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickmode_98_Single(2);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                            // Read-back for stick 2 happens after its save, as on the left side.
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(2);
                            byte stickmode2 = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Stickmode;
                            switch (stickmode2)
                            {
                                case 0:
                                    this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_FPSGamingMode") as string);
                                    this.STICK_ValueChart.IsEnabled = false;
                                    break;
                                case 1:
                                    this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_FPSSniperMode") as string);
                                    this.STICK_ValueChart.IsEnabled = false;
                                    break;
                                case 2:
                                    this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_InfiltrationMode") as string);
                                    this.STICK_ValueChart.IsEnabled = false;
                                    break;
                                case 3:
                                    this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_AcadeFightingMode") as string);
                                    this.STICK_ValueChart.IsEnabled = false;
                                    break;
                                case 4:
                                    this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_RacingSportingMode") as string);
                                    this.STICK_ValueChart.IsEnabled = false;
                                    break;
                                case 5:
                                    this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_Custom1") as string);
                                    this.STICK_ValueChart.IsEnabled = true;
                                    break;
                                case 6:
                                    this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_Custom2") as string);
                                    this.STICK_ValueChart.IsEnabled = true;
                                    break;
                            }
                            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetRightStickMode");
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets the same mode on both sticks. The device writes, the save and the read-back run on
        /// a worker thread, so the two 500 ms pauses do not freeze the UI. The label refresh below
        /// runs at once from the profile and does not wait for that task.
        /// </summary>
        private void STICK_ComboBox_Mode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                bool initDeviceGetData = this.InitDeviceGetData;
                if (!initDeviceGetData)
                {
                    // The combo index becomes the mode of both sticks in the profile before the
                    // worker starts, so the worker pushes the new mode for each stick. The index
                    // is cast to a byte without any range check.
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Stickmode = (byte)this.STICK_ComboBox_Mode.SelectedIndex;
                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Stickmode = (byte)this.STICK_ComboBox_Mode.SelectedIndex;
                    // Exceptions thrown inside the task do not reach this handler's catch, because
                    // nothing waits on the task.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        // Stick 1, a pause, then stick 2, then Save, then each stick is read back.
                        // The read-back runs after both writes, so it cannot put the old device
                        // mode into the profile before it is sent and saved.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickmode(1);
                        System.Threading.Thread.Sleep(500);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickmode(2);
                        System.Threading.Thread.Sleep(500);
                        // Save runs about one second after the first write, once both 500 ms
                        // pauses have elapsed.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(1);
                        // Each stick is read back separately, left then right, after the single
                        // Save.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GetStickValue(2);
                    });
                    // Each stick's label is chosen from its profile mode. The chart's enabled
                    // state ends up following the right stick, because it is set last.
                    byte stickmode = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Stickmode;
                    // The mapping matches the per-stick handler: 0 to 4 disable the chart, 5 and 6
                    // enable it, and any other value changes nothing.
                    switch (stickmode)
                    {
                        case 0:
                            this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_FPSGamingMode") as string);
                            this.STICK_ValueChart.IsEnabled = false;
                            break;
                        case 1:
                            this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_FPSSniperMode") as string);
                            this.STICK_ValueChart.IsEnabled = false;
                            break;
                        case 2:
                            this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_InfiltrationMode") as string);
                            this.STICK_ValueChart.IsEnabled = false;
                            break;
                        case 3:
                            this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_AcadeFightingMode") as string);
                            this.STICK_ValueChart.IsEnabled = false;
                            break;
                        case 4:
                            this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_RacingSportingMode") as string);
                            this.STICK_ValueChart.IsEnabled = false;
                            break;
                        case 5:
                            this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_Custom1") as string);
                            this.STICK_ValueChart.IsEnabled = true;
                            break;
                        case 6:
                            this.INFO_LeftStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_Custom2") as string);
                            this.STICK_ValueChart.IsEnabled = true;
                            break;
                    }
                    // This SDK action is sent right away on the UI thread, while the worker may
                    // still be writing to the device.
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetLeftStickMode");
                    // The right stick's mode is read from the same profile entry that was set
                    // above.
                    byte stickmode2 = DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Stickmode;
                    switch (stickmode2)
                    {
                        case 0:
                            this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_FPSGamingMode") as string);
                            this.STICK_ValueChart.IsEnabled = false;
                            break;
                        case 1:
                            this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_FPSSniperMode") as string);
                            this.STICK_ValueChart.IsEnabled = false;
                            break;
                        case 2:
                            this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_InfiltrationMode") as string);
                            this.STICK_ValueChart.IsEnabled = false;
                            break;
                        case 3:
                            this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_AcadeFightingMode") as string);
                            this.STICK_ValueChart.IsEnabled = false;
                            break;
                        case 4:
                            this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_RacingSportingMode") as string);
                            this.STICK_ValueChart.IsEnabled = false;
                            break;
                        case 5:
                            this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_Custom1") as string);
                            this.STICK_ValueChart.IsEnabled = true;
                            break;
                        case 6:
                            this.INFO_RightStickINFO_ResponseCurveValue.Text = (base.TryFindResource("T_String_GamingGear_Custom2") as string);
                            this.STICK_ValueChart.IsEnabled = true;
                            break;
                    }
                    // Both SDK actions are sent even though the device writes run on their own
                    // schedule.
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetRightStickMode");
                }
            }
            catch { }
        }

        /// <summary>
        /// Key filter for the dead-zone and outer-threshold text boxes, which are told apart by
        /// their Tag string. Back and Delete pass through, Enter validates and commits, and every
        /// other key is left untouched by this handler.
        /// </summary>
        private void MyTextBox_PreviewKeyDown_STICK(object sender, KeyEventArgs e)
        {
            try
            {
                bool flag = e.Key == Key.Back || e.Key == Key.Delete;
                if (flag)
                {
                    // Handled is cleared so the text box itself still performs the deletion.
                    e.Handled = false;
                }
                else
                {
                    bool flag2 = e.Key == Key.Return;
                    if (flag2)
                    {
                        // A sender that is not a TextBox skips all validation, but Enter is still
                        // marked handled below.
                        TextBox textBox = sender as TextBox;
                        bool flag3 = textBox != null;
                        if (flag3)
                        {
                            // Empty or whitespace-only text falls to the else branch, which
                            // restores the box from its slider. The whitespace test alone would
                            // also cover the empty case.
                            bool flag4 = !string.IsNullOrEmpty(textBox.Text) && !string.IsNullOrWhiteSpace(textBox.Text);
                            if (flag4)
                            {
                                // IsNumeric is checked before int.TryParse; text that passes
                                // IsNumeric but does not parse as an int is replaced with "0".
                                bool flag5 = this.IsNumeric(textBox.Text);
                                if (flag5)
                                {
                                    int num;
                                    bool flag6 = int.TryParse(textBox.Text, out num);
                                    if (flag6)
                                    {
                                        // The value is clamped to 0..100: "150" becomes "100",
                                        // "-5" becomes "0", and "42" is left as typed.
                                        bool flag7 = num < 0;
                                        if (flag7)
                                        {
                                            textBox.Text = "0";
                                        }
                                        else
                                        {
                                            bool flag8 = num > 100;
                                            if (flag8)
                                            {
                                                textBox.Text = "100";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        textBox.Text = "0";
                                    }
                                    // Tag picks which slider takes the value. A missing or unknown
                                    // Tag moves neither slider, but the write to the selected
                                    // stick below still runs.
                                    string text = textBox.Tag as string;
                                    bool flag9 = text != null;
                                    if (flag9)
                                    {
                                        string text2 = text;
                                        string text3 = text2;
                                        if (!(text3 == "DeadZone"))
                                        {
                                            if (text3 == "OuterThreshold")
                                            {
                                                // The outer threshold only moves the slider here;
                                                // the block below writes it to the profile.
                                                this.STICK_Slider_OuterThreshold.Value = (double)Convert.ToInt32(textBox.Text);
                                            }
                                        }
                                        else
                                        {
                                            // The dead-zone value moves the slider and, while
                                            // readstick is clear, is applied to both sticks
                                            // through ApplyDeadZoneValue. That method reads the
                                            // slider back rather than the typed text, so any
                                            // change made to the slider value while it is being
                                            // set carries through.
                                            this.STICK_Slider_DeadZone.Value = (double)Convert.ToInt32(textBox.Text);
                                            bool flag10 = !this.readstick;
                                            if (flag10)
                                            {
                                                this.ApplyDeadZoneValue();
                                            }
                                        }
                                    }
                                    // Regardless of Tag or readstick, the stick chosen by the
                                    // toggles then gets both current slider values, is pushed and
                                    // saved, and the chart's XMin follows the dead zone. For
                                    // example, with Left checked, typing 20 in the dead-zone box
                                    // sets both sticks to 20 and then rewrites the left stick with
                                    // 20 and the current outer threshold.
                                    try
                                    {
                                        bool flag18 = this.STICK_Button_Left.IsChecked == true;
                                        if (flag18)
                                        {
                                            // Both fields are byte casts of the slider values, so
                                            // any fraction is dropped.
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.Deadzone = (byte)this.STICK_Slider_DeadZone.Value;
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.OuterThreshold = (byte)this.STICK_Slider_OuterThreshold.Value;
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(1);
                                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                                            this.STICK_ValueChart.XMin = this.STICK_Slider_DeadZone.Value;
                                        }
                                        else
                                        {
                                            bool flag19 = this.STICK_Button_Right.IsChecked == true;
                                            if (flag19)
                                            {
                                                // Right-stick branch, used only when Left is not
                                                // checked; if neither toggle is checked nothing is
                                                // written here.
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.Deadzone = (byte)this.STICK_Slider_DeadZone.Value;
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.OuterThreshold = (byte)this.STICK_Slider_OuterThreshold.Value;
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(2);
                                                DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                                                this.STICK_ValueChart.XMin = this.STICK_Slider_DeadZone.Value;
                                            }
                                        }
                                    }
                                    catch (Exception value2)
                                    {
                                        DataCenter._MainWindow.ErrorLogMessagePrint("STICK_Slider_DeadZone_PreviewDragOver", value2);
                                    }
                                    // One more Save runs after the block, whether or not the block
                                    // succeeded.
                                    DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                                }
                                else
                                {
                                    // For non-numeric text the box is reset to its slider's
                                    // current value and nothing is written.
                                    string text4 = textBox.Tag as string;
                                    bool flag11 = text4 != null;
                                    if (flag11)
                                    {
                                        string text5 = text4;
                                        string text6 = text5;
                                        if (!(text6 == "DeadZone"))
                                        {
                                            if (text6 == "OuterThreshold")
                                            {
                                                // Restoring from the slider discards what was typed.
                                                textBox.Text = this.STICK_Slider_OuterThreshold.Value.ToString();
                                            }
                                        }
                                        else
                                        {
                                            textBox.Text = this.STICK_Slider_DeadZone.Value.ToString();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Empty or whitespace text is reset from the slider in the same
                                // way.
                                string text7 = textBox.Tag as string;
                                bool flag15 = text7 != null;
                                if (flag15)
                                {
                                    string text8 = text7;
                                    string text9 = text8;
                                    if (!(text9 == "DeadZone"))
                                    {
                                        if (text9 == "OuterThreshold")
                                        {
                                            textBox.Text = this.STICK_Slider_OuterThreshold.Value.ToString();
                                        }
                                    }
                                    else
                                    {
                                        textBox.Text = this.STICK_Slider_DeadZone.Value.ToString();
                                    }
                                }
                            }
                        }
                        // Enter is always marked handled, whether or not the sender was a TextBox,
                        // so the key goes no further.
                        e.Handled = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Checking Invert X makes it exclusive with Invert Y for the selected stick. It unticks Y
        /// on screen, sets InvertY to 0 and InvertX to 1 in the profile, pushes that stick, saves
        /// and reports the action. It does nothing while readstick is set or when neither toggle is
        /// checked.
        /// </summary>
        private void STICK_InvertX_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                bool flag = !this.readstick;
                if (flag)
                {
                    bool flag2 = this.STICK_Button_Left.IsChecked == true;
                    if (flag2)
                    {
                        // readstick is raised only around the programmatic untick, so any handler
                        // here that tests the flag skips its device write for that change. The
                        // flag is lowered again before the profile write below, so this handler's
                        // own write still runs.
                        this.readstick = true;
                        this.STICK_InvertY_checkbox.IsChecked = new bool?(false);
                        this.readstick = false;
                        // InvertY is cleared before InvertX is set, and both fields go to the
                        // device in the one SetStickValue push that follows.
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.InvertY = 0;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].LeftStick.InvertX = 1;
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(1);
                        DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                        // The SDK action is sent after the save.
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetLeftInvertX");
                    }
                    else
                    {
                        bool flag3 = this.STICK_Button_Right.IsChecked == true;
                        if (flag3)
                        {
                            // Right-stick branch, same steps for stick 2, used only when Left is
                            // not checked.
                            this.readstick = true;
                            this.STICK_InvertY_checkbox.IsChecked = new bool?(false);
                            this.readstick = false;
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.InvertY = 0;
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.GamePad_Profile[(int)DataCenter._MainWindow.Device_GamePad_ForceProWireless.Profile].RightStick.InvertX = 1;
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.SetStickValue(2);
                            DataCenter._MainWindow.Device_GamePad_ForceProWireless.Save();
                            // Right-stick SDK action, sent after the save.
                            DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEPRO_STICK_SetRightInvertX");
                        }
                    }
                }
            }
            catch { }
        }
    }
}
