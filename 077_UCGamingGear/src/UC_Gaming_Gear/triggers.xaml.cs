/*
 * Lets the user set each trigger's range with two range sliders and turns each slider position
 * into a dead-zone value equal to 100 minus the position. Every slider edge change goes through
 * SetTrigger. Unless a load is in progress, it can mirror one trigger's range onto the other, then
 * writes the four values into the view model, saves, refreshes the info panel text and sends the
 * values as SDK actions. Loading runs the other way: stored dead zones become slider positions
 * while GetValueChange is set, so those writes save nothing. Two check boxes pick the mirror
 * direction and disable each other, and a default button resets both ranges.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UC_Gaming_Gear.PELRAVELGamePadModels;

namespace UC_Gaming_Gear
{
    public partial class Triggers : UserControl
    {
        /// <summary>
        /// Set only while UserControl_Loaded writes stored values into the sliders; while true
        /// SetTrigger does nothing, so loading does not save or resend the values it has just read.
        /// </summary>
        public bool GetValueChange = false;
        /// <summary>
        /// Holds LT and RT, whose Deadzone and EdgeDeadzone are what gets saved and sent; it is
        /// also the DataContext for the bindings.
        /// </summary>
        public TriggersViewModel ViewModel {  get; set; }
        /// <summary>
        /// Mirror mode flags, set and cleared only by the sync check box handlers; while one box is
        /// checked the other is disabled, and SetTrigger tests left-to-right first if both were
        /// somehow true.
        /// </summary>
        private bool Trigger_LeftSynctoRight = false;
        private bool Trigger_RightSynctoLeft = false;
        public Triggers()
        {
            InitializeComponent();
            ViewModel = new TriggersViewModel();
            // The view model must exist before the handlers below are attached, since SetTrigger
            // writes into it.
            DataContext = ViewModel;
            //change setting
            LeftTriggerRangeSlider.Handler_LowerValueChange += SetTrigger;
            // All four slider edges share one handler, so moving any edge recomputes, saves and
            // resends all four values, not only the one that changed.
            LeftTriggerRangeSlider.Handler_UpperValueChange += SetTrigger;
            RightTriggerRangeSlider.Handler_LowerValueChange += SetTrigger;
            RightTriggerRangeSlider.Handler_UpperValueChange += SetTrigger;
        }
        public void SetTrigger(object sender, EventArgs e)
        {
            try
            {
                if(!GetValueChange)
                {
                    // Copies the left range onto the right, clamping each edge into the right
                    // slider's allowed range; e.g. with a right AllowedMaximum of 90 and a left
                    // UpperValue of 95, the right UpperValue becomes 90.
                    if(Trigger_LeftSynctoRight)
                    {
                        if (LeftTriggerRangeSlider.UpperValue > RightTriggerRangeSlider.AllowedMaximum)
                        {
                            RightTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.AllowedMaximum;
                        }
                        else if (LeftTriggerRangeSlider.UpperValue < RightTriggerRangeSlider.AllowedMinimum)
                        {
                            RightTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.AllowedMinimum;
                        }
                        else
                        {
                            RightTriggerRangeSlider.UpperValue = LeftTriggerRangeSlider.UpperValue;
                        }

                        if (LeftTriggerRangeSlider.LowerValue < RightTriggerRangeSlider.AllowedMinimum)
                        {
                            RightTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.AllowedMinimum;
                        }
                        else if (LeftTriggerRangeSlider.LowerValue > RightTriggerRangeSlider.AllowedMaximum)
                        {
                            RightTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.AllowedMaximum;
                        }
                        else
                        {
                            RightTriggerRangeSlider.LowerValue = LeftTriggerRangeSlider.LowerValue;
                        }
                    }
                    else if (Trigger_RightSynctoLeft)
                    {
                        // This direction clamps only the upper edge against the maximum and the
                        // lower edge against the minimum, so an upper value below the left minimum
                        // or a lower value above the left maximum is copied unchanged.
                        if (RightTriggerRangeSlider.UpperValue > LeftTriggerRangeSlider.AllowedMaximum)
                        {
                            LeftTriggerRangeSlider.UpperValue = LeftTriggerRangeSlider.AllowedMaximum;
                        }
                        else
                        {
                            LeftTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.UpperValue;
                        }

                        if (RightTriggerRangeSlider.LowerValue < LeftTriggerRangeSlider.AllowedMinimum)
                        {
                            LeftTriggerRangeSlider.LowerValue = LeftTriggerRangeSlider.AllowedMinimum;
                        }
                        else
                        {
                            LeftTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.LowerValue;
                        }
                    }
                    //Set ViewModel Data
                    ViewModel.LT.Deadzone = -Convert.ToInt32(LeftTriggerRangeSlider.UpperValue) + 100;
                    // Slider positions are inverted into dead zones: UpperValue 80 gives Deadzone
                    // 20 and LowerValue 10 gives EdgeDeadzone 90, so the full 0 to 100 range gives
                    // 0 and 100. Convert.ToInt32 rounds a fractional position to the nearest whole
                    // number, with halves going to the even one (80.5 gives 80).
                    ViewModel.LT.EdgeDeadzone = -Convert.ToInt32(LeftTriggerRangeSlider.LowerValue) + 100;
                    ViewModel.RT.Deadzone = -Convert.ToInt32(RightTriggerRangeSlider.UpperValue) + 100;
                    ViewModel.RT.EdgeDeadzone = -Convert.ToInt32(RightTriggerRangeSlider.LowerValue) + 100;
                    // The view model is filled and its save requested before the device entry's
                    // SaveCommand runs, so the command works on the new values.
                    ViewModel.Instance_OnRequestToSave();

                    DataCenter._GC300W.entry.SaveCommand.Execute(null);
                    // Dispatcher.Invoke runs this block synchronously, so the info text and SDK
                    // actions are done before the log line; each action name has the value
                    // appended as decimal text, e.g. Left_StartChangeTo20.
                    this.Dispatcher.Invoke(() =>
                    {
                        DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_StartValue.Text = ViewModel.LT.Deadzone.ToString();
                        DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_EndValue.Text = ViewModel.LT.EdgeDeadzone.ToString();
                        DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_StartValue.Text = ViewModel.RT.Deadzone.ToString();
                        DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_EndValue.Text = ViewModel.RT.EdgeDeadzone.ToString();
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Trigger_Left_StartChangeTo" + ViewModel.LT.Deadzone.ToString());
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Trigger_Left_EndChangeTo" + ViewModel.LT.EdgeDeadzone.ToString());
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Trigger_Right_StartChangeTo" + ViewModel.RT.Deadzone.ToString());
                        DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Trigger_Right_EndChangeTo" + ViewModel.RT.EdgeDeadzone.ToString());
                    });
                    // Logs only the left trigger, recomputing its dead zone and then its edge dead
                    // zone from the slider values formatted with no decimals.
                    DataCenter._MainWindow.ProgramLogMessagePrint("Low : " + (-Convert.ToInt32(LeftTriggerRangeSlider.UpperValue.ToString("F0")) + 100).ToString() + "/Upper : " + (-Convert.ToInt32(LeftTriggerRangeSlider.LowerValue.ToString("F0")) + 100).ToString());
                }
            }
            catch (Exception ex)
            {
                // Errors are logged under the method name and not rethrown; steps after the
                // failing one are skipped, so a save can have run without the SDK actions being
                // sent.
                DataCenter._MainWindow.ErrorLogMessagePrint("SetTrigger", ex);
            }
        }

        /// <summary>
        /// Starts left-to-right mirroring: disables the other box, shows the cover over the right
        /// side, and copies the left range once with the same clamping as SetTrigger, so both sides
        /// match at once without waiting for a slider move.
        /// </summary>
        private void Trigger_Sync_Left_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                Trigger_Sync_Right_checkbox.IsEnabled = false;
                Trigger_Hint_Right_Cover.Visibility = Visibility.Visible;
                Trigger_LeftSynctoRight = true;
                if (LeftTriggerRangeSlider.UpperValue > RightTriggerRangeSlider.AllowedMaximum)
                {
                    RightTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.AllowedMaximum;
                }
                else if (LeftTriggerRangeSlider.UpperValue < RightTriggerRangeSlider.AllowedMinimum)
                {
                    RightTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.AllowedMinimum;
                }
                else
                {
                    RightTriggerRangeSlider.UpperValue = LeftTriggerRangeSlider.UpperValue;
                }

                if (LeftTriggerRangeSlider.LowerValue < RightTriggerRangeSlider.AllowedMinimum)
                {
                    RightTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.AllowedMinimum;
                }
                else if (LeftTriggerRangeSlider.LowerValue > RightTriggerRangeSlider.AllowedMaximum)
                {
                    RightTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.AllowedMaximum;
                }
                else
                {
                    RightTriggerRangeSlider.LowerValue = LeftTriggerRangeSlider.LowerValue;
                }

                //Set ViewModel Data
                ViewModel.LT.Deadzone = -Convert.ToInt32(LeftTriggerRangeSlider.UpperValue) + 100;
                // Same inversion as in SetTrigger, e.g. UpperValue 70 stores Deadzone 30.
                ViewModel.LT.EdgeDeadzone = -Convert.ToInt32(LeftTriggerRangeSlider.LowerValue) + 100;
                ViewModel.RT.Deadzone = -Convert.ToInt32(RightTriggerRangeSlider.UpperValue) + 100;
                ViewModel.RT.EdgeDeadzone = -Convert.ToInt32(RightTriggerRangeSlider.LowerValue) + 100;
                ViewModel.Instance_OnRequestToSave();

                DataCenter._GC300W.entry.SaveCommand.Execute(null);
                
                // Unlike SetTrigger, this sends one sync action rather than the four value
                // actions, and sets the info text directly without Dispatcher.Invoke.
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Trigger_SynctoLeft");
                DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_StartValue.Text = ViewModel.LT.Deadzone.ToString();
                DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_EndValue.Text = ViewModel.LT.EdgeDeadzone.ToString();
                DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_StartValue.Text = ViewModel.RT.Deadzone.ToString();
                DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_EndValue.Text = ViewModel.RT.EdgeDeadzone.ToString();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Left_checkbox_Checked", ex);
            }
        }
        /// <summary>
        /// Only leaves mirror mode; the right slider keeps the copied values, and nothing is saved
        /// or sent here.
        /// </summary>
        private void Trigger_Sync_Left_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                Trigger_Sync_Right_checkbox.IsEnabled = true;
                Trigger_Hint_Right_Cover.Visibility = Visibility.Hidden;
                Trigger_LeftSynctoRight = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Left_checkbox_Unchecked", ex);
            }
        }

        /// <summary>
        /// Same steps as the left handler in the other direction, with the one-sided clamping of
        /// SetTrigger's right-to-left branch.
        /// </summary>
        private void Trigger_Sync_Right_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                Trigger_Sync_Left_checkbox.IsEnabled = false;
                Trigger_Hint_Left_Cover.Visibility = Visibility.Visible;
                Trigger_RightSynctoLeft = true;
                if (RightTriggerRangeSlider.UpperValue > LeftTriggerRangeSlider.AllowedMaximum)
                {
                    LeftTriggerRangeSlider.UpperValue = LeftTriggerRangeSlider.AllowedMaximum;
                }
                else
                {
                    LeftTriggerRangeSlider.UpperValue = RightTriggerRangeSlider.UpperValue;
                }

                if (RightTriggerRangeSlider.LowerValue < LeftTriggerRangeSlider.AllowedMinimum)
                {
                    LeftTriggerRangeSlider.LowerValue = LeftTriggerRangeSlider.AllowedMinimum;
                }
                else
                {
                    LeftTriggerRangeSlider.LowerValue = RightTriggerRangeSlider.LowerValue;

                }

                //Set ViewModel Data
                ViewModel.LT.Deadzone = -Convert.ToInt32(LeftTriggerRangeSlider.UpperValue) + 100;
                ViewModel.LT.EdgeDeadzone = -Convert.ToInt32(LeftTriggerRangeSlider.LowerValue) + 100;
                ViewModel.RT.Deadzone = -Convert.ToInt32(RightTriggerRangeSlider.UpperValue) + 100;
                ViewModel.RT.EdgeDeadzone = -Convert.ToInt32(RightTriggerRangeSlider.LowerValue) + 100;
                ViewModel.Instance_OnRequestToSave();

                DataCenter._GC300W.entry.SaveCommand.Execute(null);

                // The new values are saved before this action is sent, as in the left handler.
                DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Trigger_SynctoRight");
                DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_StartValue.Text = ViewModel.LT.Deadzone.ToString();
                DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_EndValue.Text = ViewModel.LT.EdgeDeadzone.ToString();
                DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_StartValue.Text = ViewModel.RT.Deadzone.ToString();
                DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_EndValue.Text = ViewModel.RT.EdgeDeadzone.ToString();
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Right_checkbox_Checked", ex);
            }
        }

        /// <summary>
        /// Leaves right-to-left mode and re-enables the left box; slider values and saved data stay
        /// as they are.
        /// </summary>
        private void Trigger_Sync_Right_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                Trigger_Sync_Left_checkbox.IsEnabled = true;
                Trigger_Hint_Left_Cover.Visibility = Visibility.Hidden;
                Trigger_RightSynctoLeft = false;
            }
            catch (Exception ex)
            {
                DataCenter._MainWindow.ErrorLogMessagePrint("Trigger_Sync_Right_checkbox_Unchecked", ex);
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // If either trigger model is missing, SyncModel is tried once; if one is still
                // missing the method returns quietly and the sliders keep their current positions.
                if (ViewModel?.LT == null || ViewModel?.RT == null)
                {
                    ViewModel?.SyncModel();
                }

                if (ViewModel?.LT == null || ViewModel?.RT == null)
                {
                    return;
                }

                // Makes SetTrigger ignore the slider writes below; it is cleared after the block
                // and also in the catch, so a failure here cannot leave later slider moves
                // ignored.
                GetValueChange = true;
                this.Dispatcher.Invoke(() =>
                {
                    // Inverse of the mapping in SetTrigger: Deadzone 20 puts UpperValue at 80 and
                    // EdgeDeadzone 90 puts LowerValue at 10.
                    LeftTriggerRangeSlider.UpperValue = -ViewModel.LT.Deadzone + 100;
                    LeftTriggerRangeSlider.LowerValue = -ViewModel.LT.EdgeDeadzone + 100;
                    RightTriggerRangeSlider.UpperValue = -ViewModel.RT.Deadzone + 100;
                    RightTriggerRangeSlider.LowerValue = -ViewModel.RT.EdgeDeadzone + 100;
                    // The info panel is checked for null here, unlike in the other handlers, so
                    // loading works before that panel exists.
                    if (DataCenter._GC300W?.GC300W_INFO != null)
                    {
                        DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_StartValue.Text = ViewModel.LT.Deadzone.ToString();
                        DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_EndValue.Text = ViewModel.LT.EdgeDeadzone.ToString();
                        DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_StartValue.Text = ViewModel.RT.Deadzone.ToString();
                        DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_EndValue.Text = ViewModel.RT.EdgeDeadzone.ToString();
                    }
                });
                GetValueChange = false;
            }
            catch (Exception ex)
            {
                GetValueChange = false;
                DataCenter._MainWindow?.ErrorLogMessagePrint("Triggers-UserControl_Loaded", ex);
            }
        }
        /// <summary>
        /// Lets other code re-read the view model into the sliders; the null event args cause no
        /// trouble because UserControl_Loaded does not read its arguments.
        /// </summary>
        public void UserControl_ReLoaded()
        {
            UserControl_Loaded(this, null);
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            // The trigger hint shows only while the pointer is over the button; leaving hides it
            // again.
            Trigger_Hint.Visibility = Visibility.Visible;
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Trigger_Hint.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resets both triggers to the full range, which maps to Deadzone 0 and EdgeDeadzone 100 on
        /// each side.
        /// </summary>
        private void Button_Trigger_Default_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // GetValueChange is false and a sync flag may still be set here, so SetTrigger can
                // run for each of these writes; the steps below still save and send the final
                // values.
                LeftTriggerRangeSlider.UpperValue = 100;
                LeftTriggerRangeSlider.LowerValue = 0;
                RightTriggerRangeSlider.UpperValue = 100;
                RightTriggerRangeSlider.LowerValue = 0;
                // Unchecking a checked box raises its Unchecked handler, which clears that sync
                // flag, hides its cover and re-enables the opposite box.
                Trigger_Sync_Left_checkbox.IsChecked = false;
                Trigger_Sync_Right_checkbox.IsChecked = false;
                //Set ViewModel Data
                ViewModel.LT.Deadzone = -(int)LeftTriggerRangeSlider.UpperValue + 100;
                // A plain cast truncates rather than rounds, which gives the same result here
                // because the positions set above are whole numbers.
                ViewModel.LT.EdgeDeadzone = -(int)LeftTriggerRangeSlider.LowerValue + 100;
                ViewModel.RT.Deadzone = -(int)RightTriggerRangeSlider.UpperValue + 100;
                ViewModel.RT.EdgeDeadzone = -(int)RightTriggerRangeSlider.LowerValue + 100;
                ViewModel.Instance_OnRequestToSave();

                DataCenter._GC300W.entry.SaveCommand.Execute(null);
                this.Dispatcher.Invoke(() =>
                {
                    DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_StartValue.Text = ViewModel.LT.Deadzone.ToString();
                    DataCenter._GC300W.GC300W_INFO.INFO_LeftTriggerINFO_EndValue.Text = ViewModel.LT.EdgeDeadzone.ToString();
                    DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_StartValue.Text = ViewModel.RT.Deadzone.ToString();
                    DataCenter._GC300W.GC300W_INFO.INFO_RightTriggerINFO_EndValue.Text = ViewModel.RT.EdgeDeadzone.ToString();
                    // Sends a single default action instead of the four per-value actions that
                    // SetTrigger sends.
                    DataCenter._MainWindow.SendActionToSDK("Gampad_FORCEGC300W_Trigger_Default");
                });
            }
            catch
            {

            }
        }
    }
}
